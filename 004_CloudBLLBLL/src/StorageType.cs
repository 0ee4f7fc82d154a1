namespace CloudBLL.BLL
{
    /// <summary>
    /// Unknown at 0 marks a storage kind that has not been set.
    /// </summary>
    public enum StorageType
    {
        Unknown = 0,
        StorageService = 1,
        Azure = 2,
        /// <summary>
        /// The Azure storage (West Europe), the fuller name of Azure.
        /// </summary>
        AzureWeu = Azure
    }
}
