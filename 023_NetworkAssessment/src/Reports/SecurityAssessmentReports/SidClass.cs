/*
 * Resolves a Windows security identifier to a readable account name by calling the Win32
 * LookupAccountSid function through P/Invoke on the local machine. The SID is serialized to bytes
 * and looked up with small buffers, then retried once with larger buffers if the API reports they
 * were too short. The result is DOMAIN\name, the bare name when no domain comes back, or an error
 * text carrying the Win32 code.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security;
using System.Security.Principal;


namespace NetworkAssessment.Reports.SecurityAssessmentReports 
{
    /// <summary>
    /// A Utility class for getting the string representation of the user from a
    /// security identifier (SID).
    /// </summary>
    public static class SidClass
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the failure code afterwards. Both
        /// counts pass buffer sizes in and get required or written sizes back.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool LookupAccountSid( string lpSystemName,
                                                    [MarshalAs(UnmanagedType.LPArray)] byte[] Sid,
                                                    StringBuilder lpName, ref uint cchName,
                                                    StringBuilder ReferencedDomainName,
                                                    ref uint cchReferencedDomainName,
                                                    out SID_NAME_USE peUse );
        
        /// <summary>
        /// From the system and a SID (security identifier) try to get the user account.
        /// </summary>
        /// <param name="thesid">The sid.</param>
        /// <returns>A string representation of the name of the account.</returns>
        [STAThread]
        public static string GetAccountFromSid(SecurityIdentifier thesid)
        {
            // The API takes the SID in binary form, sized by BinaryLength.
            byte[] rgSid = new byte[thesid.BinaryLength];
            thesid.GetBinaryForm(rgSid, 0);

            // Create buffers
            StringBuilder lpszName = new StringBuilder();
            // A new StringBuilder starts with the default capacity of 16 characters, so short
            // names succeed on the first call.
            uint cchName = (uint)lpszName.Capacity;

            StringBuilder referencedDomainName = new StringBuilder();
            uint cchReferencedDomainName = (uint)referencedDomainName.Capacity;

            SID_NAME_USE sidUse;

            const int NO_ERROR = 0;
            const int ERROR_INSUFFICIENT_BUFFER = 122;

            int err = NO_ERROR;
            
        
            // A null system name makes the local computer perform the lookup.
            if (!LookupAccountSid(null, rgSid, lpszName, ref cchName, referencedDomainName, ref cchReferencedDomainName, out sidUse))
            {
                err = Marshal.GetLastWin32Error();
                // Error 122 means a buffer was too small. The API has then written the required
                // sizes into both counts, so both builders grow to those sizes before the single
                // retry.
                if (err == ERROR_INSUFFICIENT_BUFFER)
                {
                    lpszName.EnsureCapacity((int)cchName);
                    referencedDomainName.EnsureCapacity((int)cchReferencedDomainName);
                    err = NO_ERROR;
                    if (!LookupAccountSid(null, rgSid, lpszName, ref cchName, referencedDomainName, ref cchReferencedDomainName, out sidUse))
                        err = Marshal.GetLastWin32Error();
                }
            }

            // Any other failure, or a failed retry, keeps its code and falls through to the error
            // text.
            if (err == NO_ERROR)
            {
                string result = "";
                if (referencedDomainName.ToString().Length > 0)
                {
                    result = result + referencedDomainName.ToString() + "\\";
                }

                result += lpszName.ToString();

                return result;
            }

            // Failures come back as text rather than an exception, so callers always receive a
            // string.
            return ("Error : " + err.ToString());
        }

        /// <summary>
        /// Account kinds the API reports through peUse, numbered from 1 as in Win32.
        /// </summary>
        private enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }
    }
}
