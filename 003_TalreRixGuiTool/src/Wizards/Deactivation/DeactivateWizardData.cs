/*
 * Holds the state shared by the deactivation wizard's pages: the environment, the agent and its
 * query executor, the chosen deactivation method, whether the account is anonymous, and the last
 * error.
 */
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Deactivation
{
    class DeactivateWizardData
    {
        public string ErrorMessage;

        public readonly IServiceManager_10 QueryExecutor;
        public readonly AppEnvironment Env;
        public readonly AgentWrapper Agent;
        
        public bool IsAnonymAccount;
        public DeactivationMethod DeactivationMethod;

        public DeactivateWizardData(AppEnvironment env, AgentWrapper agent)
        {
            this.Env = env;
            this.Agent = agent;
            this.QueryExecutor = agent.QueryExecutor;
        }
    }
}
