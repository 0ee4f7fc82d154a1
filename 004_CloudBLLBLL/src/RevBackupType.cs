/*
 * Backup kinds stored as byte, so each value fits one byte.
 */
namespace CloudBLL.BLL
{
    public enum RevBackupType : byte
    {
        Unknown = 0,
        Full = 1,
        Differential = 2,
        TransactionLog = 3  
    }
}
