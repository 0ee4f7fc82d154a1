namespace TalreRix.GuiTool.Wizards.Activation
{
    /// <summary>
    /// State shared by the pages of the activation wizard: the answers given and the service's
    /// refusal, if any.
    /// </summary>
    public class ActivateWizardData
    {
        /// <summary>
        /// The e-mail of the account this console last activated an agent under; the e-mail
        /// fields start with it.
        /// </summary>
        public string MasterEmail;

        public bool HasAccount = true;

        /// <summary>
        /// Without an account: register one, or activate the agent under an account of its own.
        /// </summary>
        public bool RegisterAccount = true;

        /// <summary>
        /// The account's e-mail as given (signing in, registering, restoring the password).
        /// </summary>
        public string Email;

        /// <summary>
        /// Null once the agent is activated.
        /// </summary>
        public string ErrorMessage;
    }
}
