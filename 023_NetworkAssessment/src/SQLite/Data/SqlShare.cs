/*
 * Describes a network share, with its trustees and folder security entries, and tells whether it
 * is a hidden administrative share from its name and path. SqlShareComparer orders shares by name
 * and then by path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkDetectiveHelper;
using System.Text.RegularExpressions;

namespace NetworkAssessment.SQLite.Data
{
    public class SqlShare
    {
        /// <summary>
        /// Each entry starts with a backslash, so only a whole final segment matches: \\host\ADMIN$
        /// matches, \\host\MYADMIN$ does not; the suffix test ignores case.
        /// </summary>
        private static string[] HiddenAdminShares = { @"\ADMIN$", @"\IPC$", @"\PRINT$", @"\FAX$" };


        public List<Trustee> trusteeList = new List<Trustee>();
        public List<FolderSecurity> folderSecurityList = new List<FolderSecurity>();
        public string type = "";
        public string name = "";
        public string path = "";
        public int id = -1;

        
        public bool IsHiddenAdminShare()
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            else if (IsVolumeAdminShare())
            {
                return true;
            }
            else if (HiddenAdminShares.Any(s => name.EndsWith(s, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        public bool IsVolumeAdminShare()
        {
            if (string.IsNullOrEmpty(name) ||
                string.IsNullOrEmpty(path))
            {
                return false;
            }

            // Matches a backslash, one letter and a dollar sign at the end of the name, then
            // checks that letter against the path, e.g. name \\HOST\C$ with path c:\ is true, but
            // with path C:\Data it is false.
            Match match = Regex.Match(name.ToUpper(), @"\\[A-Z]\$$");
            if (match.Success)
            {
                char volume = match.Value[1];
                return path.ToUpper().Equals($"{volume}:\\");
            }

            return false;
        }

    }

    public class SqlShareComparer : IComparer<SqlShare>
    {
        public int Compare(SqlShare x, SqlShare y)
        {
            try
            {
                if (x.name != y.name)
                    return String.Compare(x.name, y.name);

                if (x.path != y.path)
                    return String.Compare(x.path, y.path);
            }
            catch
            {
                // Any exception, such as a null share, makes the two shares compare as equal.
                return 0;
            }

            return 0;
        }
    }

}
