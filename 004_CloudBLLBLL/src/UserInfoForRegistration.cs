/*
 * Serializable registration data: company, first and last name, email, password, time zone id,
 * country id and the friend-link key the account was registered by.
 */
namespace CloudBLL.BLL
{
    [System.Serializable]
    public class UserInfoForRegistration
    {
        public string CompanyName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string TimeZoneId { get; set; }
        public int CountryId { get; set; }
        public string RegisteredByFriendLinkKey { get; set; }
    }
}
