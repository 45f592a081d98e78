using System;
using System.Collections.Generic;

using NetworkDetectiveInspector;

using Ionic.Zip;
using Ionic.Zlib;

using Utility;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class NdcWizardSettings
    {
        public static void Run(Cmd cmd, Log log)
        {
            try
            {
                string username = "";
                string password = "";
                string epwd = "";
                string dc = "";
                if (cmd.parameters.ContainsKey("username")) { username = cmd.parameters["username"]; }
                if (cmd.parameters.ContainsKey("password")) { password = cmd.parameters["password"]; }
                if (cmd.parameters.ContainsKey("encpwd")) { epwd = cmd.parameters["encpwd"]; }
                if (cmd.parameters.ContainsKey("dc")) { dc = cmd.parameters["dc"]; }

                // A value in encpwd replaces the plain password; if decryption throws, the error
                // is ignored and the plain password (or "") is kept.
                if (epwd != "")
                {
                    try
                    {
                        password = EncryptionUtil.DecryptFIPS(epwd);
                    }
                    catch { }
                }

                // If any of the three values is empty, the domain lookup is skipped and no
                // "domains" header is added; only the "ipranges" part is appended.
                if (username != "" && password != "" && dc != "")
                {
                    List<Utility.DomainController.DcDomain> domains = Utility.DomainController.DcUtilities.GetDomainsAndOus(username, password, dc, false, true);
                    cmd.result = "domains";
                    foreach (Utility.DomainController.DcDomain domain in domains)
                    {
                        // A domain "corp" with OUs "A" and "B" gives "corp:A,B"; a domain with no
                        // OUs gives "corp:".
                        string result = domain.domainName + ":";
                        for (int i = 0; i < domain.ouList.Count; i++)
                            if (i == 0)
                                result += domain.ouList[i];
                            else
                                result += "," + domain.ouList[i];
                        cmd.result += "\t" + result;
                    }
                }

                cmd.result += Environment.NewLine + "ipranges";
                List<Utility.Network.IpRange> ipRanges = Utility.Network.NetUtilities.BuildIpRangeList();
                foreach (Utility.Network.IpRange range in ipRanges)
                {
                    // Ranges that start with 169.254. or 127.0.0 are left out of the list.
                    if (range.Start.ToString().StartsWith("169.254.") || range.Start.ToString().StartsWith("127.0.0")) { continue; }
                    
                    cmd.result += "\t" + range.Start?.ToString() + "-" + range.End?.ToString();
                }
                        
            }
            catch (Exception ex)
            {
                // An exception in the domain lookup skips the "ipranges" part as well, because
                // both parts share this try.
                cmd.errorList.Add(ex.Message);
            }
        }
    }
}
