using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Utility;

namespace ExchangeDetective
{
    /// <summary>
    /// The Exchange session, held in a powershell.exe child process (an out-of-process runspace)
    /// that Ctrl-C can end. Exchange 2010 and later: a remote session from the server's
    /// /PowerShell endpoint is imported; 2007 has none, so its snap-in is loaded (eddc then runs on
    /// the Exchange server); Exchange Online: the ExchangeOnlineManagement module connects with
    /// the application's certificate.
    /// </summary>
    public class PowerShellExchangeShell : IExchangeShell
    {
        Runspace runspace;
        int pid = 0;

        public string Connect(CollectionSettings s)
        {
            runspace = RunspaceFactory.CreateOutOfProcessRunspace(new TypeTable(new string[0]));
            runspace.Open();

            using (PowerShell ps = PowerShell.Create())
            {
                ps.Runspace = runspace;
                foreach (PSObject o in ps.AddScript("$PID").Invoke()) pid = (int)o.BaseObject;
                ps.Commands.Clear();
                if (s.IsOnline)
                {
                    ps.AddScript("param($appId, $thumb, $org) Import-Module ExchangeOnlineManagement -ErrorAction Stop; " +
                        "Connect-ExchangeOnline -AppId $appId -CertificateThumbprint $thumb -Organization $org -ShowBanner:$false -ErrorAction Stop")
                        .AddArgument(s.appId).AddArgument(s.certThumbprint).AddArgument(s.organization);
                }
                else if (s.exchangeVersion == "2007")
                {
                    ps.AddScript("Add-PSSnapin Microsoft.Exchange.Management.PowerShell.Admin -ErrorAction Stop");
                }
                else
                {
                    PSCredential cred = s.user == "" ? null : new PSCredential(s.user, MyUtility.GetSecureString(s.pwd));
                    ps.AddScript("param($uri, $cred) " +
                        "$s = if ($cred) { New-PSSession -ConfigurationName Microsoft.Exchange -ConnectionUri $uri -Credential $cred -Authentication Kerberos -ErrorAction Stop } " +
                        "else { New-PSSession -ConfigurationName Microsoft.Exchange -ConnectionUri $uri -Authentication Kerberos -ErrorAction Stop }; " +
                        "Import-PSSession $s -DisableNameChecking -AllowClobber -ErrorAction Stop | Out-Null")
                        .AddArgument("http://" + s.server + "/PowerShell/").AddArgument(cred);
                }
                ps.Invoke();
                if (ps.Streams.Error.Count > 0) return ps.Streams.Error[0].ToString();
            }
            return "";
        }

        public List<List<KeyValuePair<string, string>>> Invoke(string script, List<string> errors)
        {
            List<List<KeyValuePair<string, string>>> rows = new List<List<KeyValuePair<string, string>>>();
            try
            {
                using (PowerShell ps = PowerShell.Create())
                {
                    ps.Runspace = runspace;
                    ps.AddScript(script);
                    Collection<PSObject> results = ps.Invoke();
                    foreach (ErrorRecord er in ps.Streams.Error) errors.Add(er.ToString());
                    foreach (PSObject o in results)
                    {
                        if (o == null) continue;
                        List<KeyValuePair<string, string>> row = new List<KeyValuePair<string, string>>();
                        foreach (PSPropertyInfo p in o.Properties)
                        {
                            string value;
                            try { value = ToText(p.Value); } catch { value = ""; }
                            row.Add(new KeyValuePair<string, string>(p.Name, value));
                        }
                        rows.Add(row);
                    }
                }
            }
            catch (Exception e) { errors.Add(e.Message); }
            return rows;
        }

        /// <summary>A value as text; a list (multi-valued property) as its items joined by ", ".</summary>
        static string ToText(object v)
        {
            if (v == null) return "";
            PSObject pso = v as PSObject;
            if (pso != null)
            {
                if (pso.BaseObject is PSCustomObject) return pso.ToString();
                v = pso.BaseObject;
            }
            if (v is string) return (string)v;
            IEnumerable list = v as IEnumerable;
            if (list == null) return v.ToString();
            List<string> items = new List<string>();
            foreach (object item in list) items.Add(ToText(item));
            return String.Join(", ", items.ToArray());
        }

        public void Close()
        {
            try { if (runspace != null) runspace.Close(); } catch { }
            runspace = null;
        }

        public void Kill()
        {
            if (pid > 0) MyUtility.KillProcessByPid(pid);
        }
    }
}
