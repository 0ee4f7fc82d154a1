using System;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL
{
	/// <summary>
	/// The connection settings the agent starts with, read from the file a client stores them in.
	/// </summary>
	public class AgentConfig : AgentConfigSettings
	{
		/// <summary>
		/// A file that can't be read is recorded, and the defaults stay.
		/// </summary>
		public void TryLoad(IErrorManager errorManager)
		{
			var fileName = GetDefaultFileName();
			try
			{
				var settings = Load(fileName);
				Port = settings.Port;
				OnlyLocalConnection = settings.OnlyLocalConnection;
				NeedAddExceptionToFirewall = settings.NeedAddExceptionToFirewall;
			}
			catch (Exception ex)
			{
				errorManager.AddError(ErrorSeverityType.Warning, string.Format("The agent settings file {0} could not be read, the defaults are used.\r\n{1}",
					fileName, ErrorManager.PrepareErrorText(ex, string.Empty)));
			}
		}
	}
}
