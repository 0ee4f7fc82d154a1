/*
 * Holds the dashboard's UI state: the agent store, the selected tab (starting at Backup) and the
 * selected instance or database. SetCurrentObj replaces null with an Unknown placeholder and
 * returns true only when IsEqualTo finds the new selection different.
 */
using UMS.SharedTypes;

namespace TalreRix.GuiTool.Engine.Dashboard
{
    public class DashboardModel
    {
        public readonly AgentListStore Agents;
        public DashboardTab SelectedTab;
        public InstanceAndDb SelectedObj { get; private set; }
        
        public DashboardModel(AgentListStore agents)
        {
            Agents = agents;
            SelectedTab = DashboardTab.Backup;
            SelectedObj = new InstanceAndDb(SelectedObjectType.Unknown, null, null);
        }

        public bool SetCurrentObj(InstanceAndDb item)
        {
            if (item == null)
            {
                item = new InstanceAndDb(SelectedObjectType.Unknown, null, null);
            }
            if (item.IsEqualTo(SelectedObj))
            {
                return false;
            }
            SelectedObj = item;
            return true;
        }
    }
}
