/*
 * Data behind a database-selection step: agent list, connection settings, initial database name
 * and SQL server actor; SelectedAgent has no setter, so the agent changes only through
 * ChangeAgent.
 */
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards
{
    public interface ISelectDbWizardData
    {
        AgentListStore Agents { get; set; }
        ConnectionSettings ConnectionSettings { get; set; }
        string InitialDatabaseName { get; set; }
        AgentWrapper SelectedAgent { get; }

        void ChangeAgent(AgentWrapper agent);

        SqlServerItem SqlServerActor { get; set; }
        bool SavePassword { get; set; }
    }
}
