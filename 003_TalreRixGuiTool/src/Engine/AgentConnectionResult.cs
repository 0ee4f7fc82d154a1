namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// What connecting to an agent found: the messages (flags) for the user and an error text.
    /// </summary>
    public class AgentConnectionResult
    {
        /// <summary>
        /// The messages that leave the agent unusable; the others (suggestions, activation state)
        /// let the GUI work with it.
        /// </summary>
        private const AgentConnectionMsgType BLOCKING =
            AgentConnectionMsgType.UnknownError | AgentConnectionMsgType.NeedUpdateSpSet |
            AgentConnectionMsgType.NeedUpdateAgent | AgentConnectionMsgType.NeedUpdateConsole |
            AgentConnectionMsgType.AgentIsStopped | AgentConnectionMsgType.RemoteConnectionIsDenied |
            AgentConnectionMsgType.NeedInstallAgent | AgentConnectionMsgType.NeedInstallSpSet |
            AgentConnectionMsgType.RemoteControlNotSupported | AgentConnectionMsgType.AgentIsStartFailed |
            AgentConnectionMsgType.AgentNotAccessible | AgentConnectionMsgType.OnMaintanance |
            AgentConnectionMsgType.MultiAccountConnectionIsDenied | AgentConnectionMsgType.SafeMode;

        public AgentConnectionMsgType MsgType { get; private set; }

        public string ErrorMessage { get; private set; }

        public AgentConnectionResult()
        {
        }

        public AgentConnectionResult(string error)
        {
            AddSomeError(error);
        }

        public bool CanConnect
        {
            get { return (MsgType & BLOCKING) == 0 && string.IsNullOrEmpty(ErrorMessage); }
        }

        public void AddMessage(AgentConnectionMsgType msgType)
        {
            MsgType |= msgType;
        }

        public void AddSomeError(string error)
        {
            ErrorMessage = error;
            MsgType |= AgentConnectionMsgType.UnknownError;
        }
    }
}
