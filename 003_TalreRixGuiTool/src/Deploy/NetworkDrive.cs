using System.ComponentModel;
using System.Runtime.InteropServices;

namespace TalreRix.GuiTool.Deploy
{
	/// <summary>
	/// Maps a network share to a local drive letter through Windows networking (mpr.dll). A
	/// failure throws Win32Exception with the system's error code.
	/// </summary>
	internal class NetworkDrive
	{
		private const int RESOURCETYPE_DISK = 1;

		[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
		private class NETRESOURCE
		{
			public int dwScope;
			public int dwType;
			public int dwDisplayType;
			public int dwUsage;
			public string lpLocalName;
			public string lpRemoteName;
			public string lpComment;
			public string lpProvider;
		}

		[DllImport( "mpr.dll", CharSet = CharSet.Unicode )]
		private static extern int WNetAddConnection2( NETRESOURCE netResource, string password, string username, int flags );

		[DllImport( "mpr.dll", CharSet = CharSet.Unicode )]
		private static extern int WNetCancelConnection2( string name, int flags, bool force );

		/// <summary>
		/// The share, as \\machine\share.
		/// </summary>
		public string ShareName { get; set; }

		/// <summary>
		/// The drive it is mapped to, as "E:".
		/// </summary>
		public string LocalDrive { get; set; }

		/// <summary>
		/// Whether an existing connection to the share is dropped first, and the drive is
		/// unmapped even with files open.
		/// </summary>
		public bool Force { get; set; }

		public void MapDrive( string username, string password )
		{
			if( Force )
				WNetCancelConnection2( ShareName, 0, true );
			var resource = new NETRESOURCE { dwType = RESOURCETYPE_DISK, lpLocalName = LocalDrive, lpRemoteName = ShareName };
			Check( WNetAddConnection2( resource, password, username, 0 ) );
		}

		public void UnMapDrive()
		{
			Check( WNetCancelConnection2( LocalDrive, 0, Force ) );
		}

		private static void Check( int result )
		{
			if( result != 0 )
				throw new Win32Exception( result );
		}
	}
}
