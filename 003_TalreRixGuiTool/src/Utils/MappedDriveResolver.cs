using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// A path on a mapped network drive as its UNC path, which doesn't depend on the user's logon
    /// session; other paths, and every path under Mono (no mapped drives), stay as they are.
    /// </summary>
    public class MappedDriveResolver
    {
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        public string ResolveToUNC(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix || path.Length < 2 || path[1] != ':')
                return path;
            if (new DriveInfo(path.Substring(0, 1)).DriveType != DriveType.Network)
                return path;
            var remote = new StringBuilder(512);
            int length = remote.Capacity;
            int error = WNetGetConnection(path.Substring(0, 2), remote, ref length);
            if (error != 0)
                throw new Win32Exception(error);
            return remote.ToString().TrimEnd('\\') + path.Substring(2);
        }
    }
}
