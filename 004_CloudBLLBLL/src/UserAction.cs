/*
 * Actions numbered in spaced groups; no member is zero, so default(UserAction) is unnamed.
 */
namespace CloudBLL.BLL
{
    public enum UserAction
    {
        Download = 10,
        Activation = 20,
        Registration = 21,
        Installation = 22,
        AgentExecute = 30,
        Uninstall = 50,
        Trial = 60,
        Purchase = 61,
    }
}
