/*
 * Whether an actor is local or remote, with Unknown as zero.
 */
namespace TalreRix.GuiTool.Wizards
{
    public enum ActorType
    {
        Unknown = 0,
        Local = 1,
        Remote = 2
    }
}
