using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// What the agent answers on its Remoting channel.
	/// </summary>
	public interface IServiceManager_10
	{
		/// <summary>
		/// Answers in every access mode; outside Normal, Error holds the safe-mode message.
		/// </summary>
		ServiceQueryResult<HandshakeInfo> Handshake();

		/// <summary>
		/// Value is null when the option has never been set.
		/// </summary>
		ServiceQueryResult<string> GetOption(int configurationItemId);

		ServiceQueryResult SetOption(int configurationItemId, string value);

		/// <summary>
		/// Stores the connection settings; the agent opens its channel with them at its next start.
		/// </summary>
		ServiceQueryResult SetConfigSettings(AgentConfigSettings settings);
	}
}
