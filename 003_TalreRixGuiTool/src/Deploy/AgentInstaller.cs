using System;
using System.Management;
using System.IO;
using System.ComponentModel;


namespace TalreRix.GuiTool.Deploy
{
	/// <summary>
	/// Perform remote and local install operations.
	/// </summary>
	internal class AgentInstaller
	{
		#region Data

		private ManagementScope _msWorkingNamespace;

		#endregion

		#region Properties

		/// <summary>
		/// Obtain the error status (true/false) of the current instance.
		/// </summary>
		public bool WasErrors { get; private set; }

		/// <summary>
		/// Obtain the error message of the current instance, if any.
		/// </summary>
		public string ErrorMessage { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		public AgentInstaller()
		{
		}

		/// <summary>
		/// Starts remote installation process.
		/// </summary>
		/// <param name="remoteMachineName">Remote machine name.</param>
		/// <param name="domainName">Domain name on remote machine.</param>
		/// <param name="username">User name.</param>
		/// <param name="password">User password.</param>
		/// <param name="localmsiPath">Full path to local msi package location.</param>
		/// <param name="installOptions">Install options object.</param>
		public void StartRemoteInstall( string remoteMachineName, string domainName, string username, string password, string localmsiPath, InstallOptions installOptions )
		{
			// Maps the remote C$ share to a free local letter, copies the package there, installs
			// it through WMI from the remote machine's own C: path, then removes the copy.
			var nd = new NetworkDrive();

			try
			{
				// Force lets the mapping replace an existing connection to the share.
				nd.Force = true;

				//Map the drive
				nd.ShareName = @"\\" + remoteMachineName + @"\c$";
				var newLetter = NextDriveLetter();
				nd.LocalDrive = newLetter;
				nd.MapDrive( username, password );

				//Copy the package locally
				string remotemsiPath = newLetter + "\\" + Path.GetFileName( localmsiPath );
				File.Copy( localmsiPath, remotemsiPath, true );

				//Connect to remote computer using WMI
				TimeSpan ts = new TimeSpan( 0, 3, 0 ); //Set connection time-out to be 3 min.
				ConnectRemoteComputer( remoteMachineName, domainName, username, password, ts );

				//Start installation process via WMI
				var packageLocation = "C:\\" + Path.GetFileName( localmsiPath ); //Do not use UNC path here!
				int errorCode = InstallProduct( packageLocation, string.Empty, installOptions.InstallForAllUsers );

				//Allow a little time for the process to complete
				System.Threading.Thread.Sleep( 10000 );

				//Clean up
				File.Delete( remotemsiPath );
				nd.UnMapDrive();

				WasErrors = errorCode != 0;

				if( WasErrors )
					ErrorMessage = this.GetErrorMessage( errorCode );
				else
					ErrorMessage = String.Empty;
			}
			catch( Win32Exception e )
			{
				throw new InstallException( e.Message, e );
			}
			catch( IOException e )
			{
				throw new InstallException( e.Message, e );
			}
			catch( Exception e )
			{
				// Rethrowing this way resets the stack trace; only Win32 and IO failures become
				// InstallException.
				throw e;
			}
			finally
			{
				// The drive may already be unmapped on success, so a failure here is ignored.
				try
				{
					nd.UnMapDrive();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Starts local installation process.
		/// </summary>
		/// <param name="msiFilePath">Msi package location.</param>
		/// <param name="installOptions">Install options.</param>
		public void StartLocalInstall( string msiFilePath, InstallOptions installOptions )
		{
			ConnectionOptions co = new ConnectionOptions();
			co.Impersonation = ImpersonationLevel.Impersonate;
			co.Authentication = AuthenticationLevel.PacketPrivacy;
			co.EnablePrivileges = true;

			// Connects to the local machine, so no user name or password is passed.
			ManagementScope msWorkingNamespace = new ManagementScope( @"\\.\root\CIMV2", co );
			ManagementPath msProductPath = new ManagementPath( "Win32_Product" );
			ManagementClass msProduct = new ManagementClass( msWorkingNamespace, msProductPath, null );

			ManagementBaseObject msbo = null;
			try
			{
				msbo = msProduct.GetMethodParameters( "Install" );
			}
			catch( Exception e )
			{
				throw new InstallException( e.Message, e );
			}

			msbo["AllUsers"] = installOptions.InstallForAllUsers;
			msbo["PackageLocation"] = msiFilePath;

			ManagementBaseObject output;
			try
			{
				output = msProduct.InvokeMethod( "Install", msbo, null );
			}
			catch( Exception e )
			{
				throw new InstallException( e.Message, e );
			}

			// WMI returns ReturnValue as UInt32; it must be unboxed as UInt32 before the cast to
			// int.
			int errorCode = (int)(UInt32)output["ReturnValue"];

			WasErrors = errorCode != 0;

			if( WasErrors )
			{
				ErrorMessage = this.GetErrorMessage( errorCode );
			}
			else
				ErrorMessage = String.Empty;
		}

		/// <summary>
		/// Connects to remote computer using WMI protocol.
		/// </summary>
		/// <param name="computerName">Remote machine name.</param>
		/// <param name="domainName">Domain name of remote machine</param>
		/// <param name="userName">User name.</param>
		/// <param name="password">User password.</param>
		/// <param name="connectionTimeout">Connection timeout.</param>
		private void ConnectRemoteComputer( string computerName, string domainName, string userName,
			string password, TimeSpan connectionTimeout )
		{
			ConnectionOptions co = new ConnectionOptions();
			co.Impersonation = ImpersonationLevel.Impersonate;
			co.Authentication = AuthenticationLevel.Default;
			// Without a domain the account is qualified by the machine name; with one, NTLM
			// authority names the domain.
			if( domainName == null || domainName == string.Empty )
			{
				co.Username = computerName + "\\" + userName;
				co.Authority = null;
			}
			else
			{
				co.Username = userName;
				co.Authority = "NTLMdomain:" + domainName;
			}

			co.Password = password;
			co.Timeout = connectionTimeout;
			co.EnablePrivileges = true;

			this._msWorkingNamespace = new ManagementScope();
			var namespaceString = @"\\" + computerName + @"\root\cimv2";
			this._msWorkingNamespace.Path = new ManagementPath( namespaceString );
			this._msWorkingNamespace.Options = co;

			try
			{
				_msWorkingNamespace.Connect();
			}
			catch( System.Runtime.InteropServices.COMException e )
			{
				// Cleared on failure so InstallProduct cannot use a half-built scope.
				_msWorkingNamespace = null;
				throw new InstallException(
					"Server does not exists or access denied. \nCheck host name and configure firewall options.",
					e );
			}
			catch( System.UnauthorizedAccessException e )
			{
				_msWorkingNamespace = null;
				throw new InstallException(
					"Access denied or timeout expired. \nCheck if username, password and domain are correct and if user is a member of domain Administrators group.",
					e );
			}
		}

		/// <summary>
		/// Perform the actual install process.
		/// </summary>
		/// <param name="msiFilePath">Msi package location.</param>
		/// <param name="installOptions">Install options.</param>
		/// <param name="allUsers">Allow all users?</param>
		/// <returns>Integer error code (0 if there was no error).</returns>
		private int InstallProduct( string msiFilePath, string installOptions, bool allUsers )
		{
			// Requires ConnectRemoteComputer to have succeeded first; a null scope throws
			// NullReferenceException here.
			if( !_msWorkingNamespace.IsConnected )
			{
				throw new InstallException( "Object is not bound to WMI namespace.", null );
			}

			var installPath = new ManagementPath( "Win32_Product" );
			var objWin32P = new ManagementClass( _msWorkingNamespace, installPath, new ObjectGetOptions() );
			try
			{
				// Arguments follow the order of Win32_Product.Install: package location, options,
				// all-users flag.
				object[] installArgs = new object[] { msiFilePath, installOptions, allUsers };
				var methodReturnCode = (UInt32)objWin32P.InvokeMethod( "Install", installArgs );

				return (Int32)methodReturnCode;
			}
			catch( ManagementException e )
			{
				throw new InstallException( "Installation failed. RPC Server Fault Error.", e );
			}
		}

		/// <summary>
		/// Returns a next free drive letter.
		/// </summary>
		/// <returns>Next available drive letter.</returns>
		private string NextDriveLetter()
		{
			DriveInfo[] systemDrives = DriveInfo.GetDrives();

			// Scans from D (68) to Z (90), so A to C are never picked; returns the form "E:"
			// without the trailing backslash.
			for( int c = 68; c <= 90; c++ )
			{
				string testLetter = Convert.ToChar( c ) + @":\";
				int match = 0;
				foreach( DriveInfo d in systemDrives )
				{
					if( d.Name.Equals( testLetter ) )
						match = 1;
				}
				if( match == 0 )
					return testLetter.Substring( 0, 2 );
			}

			// When every letter is taken, the result lacks a colon and the mapping is expected to
			// fail.
			return "z";
		}

		/// <summary>
		/// Maps known error codes to an error message.
		/// </summary>
		/// <param name="errorcode">Error code to map.</param>
		/// <returns>Messages corresponding to known error codes.</returns>
		private string GetErrorMessage( int errorcode )
		{
			// Only codes 2, 3, 1619 and 1620 get their own text; any other code is shown with its
			// number.
			string tmpMessage = null;
			switch( errorcode.ToString() )
			{
				case "2":
					tmpMessage = "The system cannot find the specified file.";
					break;
				case "3":
					tmpMessage = "The system cannot find the path specified.";
					break;
				case "1619":
					tmpMessage = "This installation package could not be opened, please verify that it is accessible.";
					break;
				case "1620":
					tmpMessage = "This installation package could not be opened, please verify that it is a valid MSI package.";
					break;
				default:
					tmpMessage = "Please see... \n\r\n\r http://msdn.microsoft.com/library/default.asp?url=/library/en-us/msi/setup/error_codes.asp \n\r\n\rError code: " + errorcode.ToString();
					break;
			}
			return tmpMessage;
		}

		#endregion
	}

}
