/*
 * Lists the databases on an instance, returning a string and handing back the list through an out
 * parameter; one overload also takes a login and password.
 */
using System.Collections.Generic;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.UiHelpers.DbRetriver
{
    public interface IDbRetriver
    {
        string GetDatabases(string instance, out List<LiveDbProperties> databases);
        string GetDatabases(string instance, string login, string password, out List<LiveDbProperties> databases);
    }
}
