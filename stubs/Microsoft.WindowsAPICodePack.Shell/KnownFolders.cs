// Stand-in for Microsoft.WindowsAPICodePack.Shell (not served): the known folders of the current user that
// FileScannerEngine reads, found through the environment (Documents) and the user profile (Downloads).
using System;
using System.IO;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public interface IKnownFolder
    {
        string Path { get; }
    }

    public static class KnownFolders
    {
        private class KnownFolder : IKnownFolder
        {
            private readonly Func<string> path;
            public KnownFolder(Func<string> path) { this.path = path; }
            public string Path { get { return path(); } }
        }

        public static IKnownFolder Documents
        {
            get { return new KnownFolder(() => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)); }
        }

        public static IKnownFolder Downloads
        {
            get { return new KnownFolder(() => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads")); }
        }
    }
}
