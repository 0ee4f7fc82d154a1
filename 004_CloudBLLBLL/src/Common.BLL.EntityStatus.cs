/*
 * A default EntityStatus is Inactive (0), and Unknown is -1.
 */
namespace CloudBLL.BLL
{
	public enum EntityStatus
	{
		Unknown = -1,
		Inactive = 0,
		Active = 1,
	}
}
