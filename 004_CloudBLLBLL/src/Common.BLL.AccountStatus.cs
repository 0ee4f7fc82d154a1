/*
 * Unknown is -1, so a default AccountStatus is Pending (0), not Unknown.
 */
namespace CloudBLL.BLL
{
	public enum AccountStatus
	{
		Unknown = -1,
		Pending = 0,
		Active = 1,
		Approved = 2,
		Rejected = 3,
		Disabled = 4,
		EmailVerification = 5
	}
}
