using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Utility.Network
{
    /// <summary>
    /// Files on a Windows share (\\computer\admin$ ...) reached with given credentials: the share
    /// is connected through mpr's WNetAddConnection2 first; where that isn't available the paths
    /// are used as they are.
    /// </summary>
    public static class RemoteIO
    {
        [StructLayout(LayoutKind.Sequential)]
        class NETRESOURCE
        {
            public int dwScope = 0;
            public int dwType = 1; // RESOURCETYPE_DISK
            public int dwDisplayType = 0;
            public int dwUsage = 0;
            public string lpLocalName = null;
            public string lpRemoteName = null;
            public string lpComment = null;
            public string lpProvider = null;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        static extern int WNetAddConnection2(NETRESOURCE netResource, string password, string username, int flags);

        /// <summary>Connects to the share; returns "" or the error.</summary>
        static string Connect(string share, string user, string pwd)
        {
            if (String.IsNullOrEmpty(user)) return "";
            try
            {
                NETRESOURCE nr = new NETRESOURCE();
                nr.lpRemoteName = share;
                int rc = WNetAddConnection2(nr, pwd, user, 0);
                // 1219: already connected with these or other credentials.
                if (rc != 0 && rc != 1219) return new System.ComponentModel.Win32Exception(rc).Message;
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
            return "";
        }

        /// <summary>Copies localFile to share\remoteFolder\remoteName; returns "" or the error.</summary>
        public static string CopyFile(string localFile, string share, string remoteFolder, string remoteName, string user, string pwd)
        {
            string err = Connect(share, user, pwd);
            if (err != "") return err;
            string dir = Path.Combine(share, remoteFolder);
            Directory.CreateDirectory(dir);
            File.Copy(localFile, Path.Combine(dir, remoteName), true);
            return "";
        }

        public static bool FileExists(string share, string path, string user, string pwd)
        {
            if (Connect(share, user, pwd) != "") return false;
            return File.Exists(Path.Combine(share, path));
        }

        /// <summary>The subfolders of share\path, as share\path\name; empty when it can't be read.</summary>
        public static string[] GetDirectories(string share, string path, string user, string pwd)
        {
            if (Connect(share, user, pwd) != "") return new string[0];
            string dir = Path.Combine(share, path);
            return Directory.Exists(dir) ? Array.ConvertAll(Directory.GetDirectories(dir), d => dir + "\\" + Path.GetFileName(d)) : new string[0];
        }
    }
}
