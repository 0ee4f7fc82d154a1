/*
 * Database id paired with its name; item type of SqlServerInfoAD.Databases.
 */
namespace CloudBLL.BLL
{
    public class DatabaseInfoAD
    {
        public int Id { get; set; }

        public string DatabaseName { get; set; }
    }
}
