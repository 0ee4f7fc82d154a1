/*
 * Outcome flag; default(ResultType) is Unknown, neither Success nor Fail.
 */
namespace CloudBLL.BLL
{
    public enum ResultType
    {
        Unknown = 0,
        Success = 1,
        Fail = 2
    }
}
