using System;

namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// Encapsulates last operation status results
	/// </summary>
	[Flags]
	public enum AgentConnectionMsgType
	{
		/// <summary>
		/// Success
		/// </summary>
		Success                          = 0x00000,
		/// <summary>
		/// Unknon error
		/// </summary>
		UnknownError                     = 0x00001,
		/// <summary>
		/// Need update SpSet procedure
		/// </summary>
		NeedUpdateSpSet                  = 0x00002,
		/// <summary>
		/// Suggest update SpSet procedure
		/// </summary>
		SuggestUpdateSpSet               = 0x00004,
		/// <summary>
		/// Need update Agent service
		/// </summary>
		NeedUpdateAgent                  = 0x00008,
		/// <summary>
		/// Need update Management Console application
		/// </summary>
		NeedUpdateConsole                = 0x00010,
		/// <summary>
		/// Agent is stopped
		/// </summary>
		AgentIsStopped                   = 0x00020,
		/// <summary>
		/// Sql Account is denied to connect Agent remotely
		/// </summary>
		RemoteConnectionIsDenied         = 0x00040,
		/// <summary>
		/// Agent is not installed
		/// </summary>
		NeedInstallAgent                 = 0x00080,
		/// <summary>
		/// SpSet is not installed
		/// </summary>
		NeedInstallSpSet                 = 0x00100,
		/// <summary>
		/// Agent is not activated on the server
		/// </summary>
		AgentNotActivated                = 0x00200,
		/// <summary>
		/// Agent is running under local account, which is not supported
		/// </summary>
		RemoteControlNotSupported        = 0x00400,
		/// <summary>
		/// Agent starting proccess was fauled
		/// </summary>
		AgentIsStartFailed               = 0x00800,
		/// <summary>
		/// Agent DB is not accessible (not found/dettached)
		/// </summary>
		AgentNotAccessible               = 0x01000,
		/// <summary>
		/// Agent wants to suggest Management Console update
		/// </summary>
		SuggestUpdateConsole             = 0x02000,
		/// <summary>
		/// Console wants to suggest Agent update
		/// </summary>
		SuggestUpdateAgent               = 0x04000,
		/// <summary>
		/// Agent on maintanance
		/// </summary>
		OnMaintanance                    = 0x08000,
		/// <summary>
		/// Agent does not support in-parallel connections
		/// </summary>
		MultiAccountConnectionIsDenied   = 0x10000,
		/// <summary>
		/// Agent on the server is deactivated
		/// </summary>
		AgentIsDeactivated               = 0x20000,
		/// <summary>
		/// Account is blocked
		/// </summary>
		AccountIsBlocked                 = 0x40000,
		/// <summary>
		/// Agent is running without trial registry key [SafeMode]
		/// </summary>
		SafeMode                         = 0x80000
	}
}
