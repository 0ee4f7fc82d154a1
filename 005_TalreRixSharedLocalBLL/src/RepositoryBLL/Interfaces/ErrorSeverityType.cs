/*
 * Three severity levels, numbered in order: Information 0, Warning 1, Error 2.
 */
namespace TalreRix.RepositoryBLL.Interfaces
{
	public enum ErrorSeverityType
	{
		Information,
		Warning,
		Error
	}
}
