namespace CloudBLL.BLL
{
    public enum CreatedByType
    {
        /// <summary>
        /// Automatic operation.
        /// </summary>
        System = 1,
        /// <summary>
        /// Numbered implicitly 2, with Customer 3; there is no 0, so the default value matches no
        /// member.
        /// </summary>
        Admin,
        /// <summary>
        /// User's operation.
        /// </summary>
        Customer
    }
}
