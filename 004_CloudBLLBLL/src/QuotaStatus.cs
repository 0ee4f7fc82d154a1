/*
 * Two-state status whose default value, zero, is Inactive rather than Active.
 */
namespace CloudBLL.BLL
{
    public enum QuotaStatus
    {
        Inactive = 0,
        Active = 1
    }
}
