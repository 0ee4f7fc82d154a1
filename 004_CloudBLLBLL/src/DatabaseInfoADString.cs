/*
 * Same id and name pair, used as the item type of SqlServerInfoADString.Databases.
 */
namespace CloudBLL.BLL
{
    public class DatabaseInfoADString
    {
        public int Id { get; set; }

        public string DatabaseName { get; set; }
    }
}
