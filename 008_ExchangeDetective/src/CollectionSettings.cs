using System;
using System.Collections.Generic;
using System.IO;
using Utility;

namespace ExchangeDetective
{
    /// <summary>
    /// What eddc.exe was asked to do, read from its arguments (the appliance sends them on stdin):
    /// -exchangeversion 2003|2007|2010|2013|2016|2019|365 (left out: read from the server),
    /// -server, -domain, -user, -pwd|-epwd|-epwd2, Exchange Online by certificate: -appid,
    /// -certthumbprint, -organization; -workdir, -outbase, -comment, -guipid, -wmitimeout.
    /// </summary>
    public class CollectionSettings
    {
        public string exchangeVersion = "";
        public string server = "";
        public string domain = "";
        public string user = "";
        public string pwd = "";
        public string pwdError = "";
        public string appId = "";
        public string certThumbprint = "";
        public string organization = "";
        public string workdir = ".";
        public string outbase = "eddc";
        public string comment = "";
        public int guipid = 0;
        public int wmiTimeoutSecs = 60;

        public bool IsOnline { get { return exchangeVersion == "365"; } }

        public static CollectionSettings Parse(List<string> argList)
        {
            CollectionSettings s = new CollectionSettings();
            s.exchangeVersion = MyUtility.ArgGetString(argList, "-exchangeversion", "").Trim().ToLower().Replace("exchange", "");
            s.server = MyUtility.ArgGetString(argList, "-server", "");
            s.domain = MyUtility.ArgGetString(argList, "-domain", "");
            s.user = MyUtility.ArgGetString(argList, "-user", "");
            s.appId = MyUtility.ArgGetString(argList, "-appid", "");
            s.certThumbprint = MyUtility.ArgGetString(argList, "-certthumbprint", "");
            s.organization = MyUtility.ArgGetString(argList, "-organization", "");
            s.workdir = MyUtility.ArgGetString(argList, "-workdir", ".");
            s.outbase = MyUtility.ArgGetString(argList, "-outbase", s.outbase);
            s.comment = MyUtility.ArgGetString(argList, "-comment", "");
            s.guipid = MyUtility.ArgGetInt(argList, "-guipid", 0);
            s.wmiTimeoutSecs = MyUtility.ArgGetInt(argList, "-wmitimeout", 60);

            // Passwords as ssdc takes them: -epwd2 (FIPS), -epwd, then plain -pwd.
            string epwd2 = MyUtility.ArgGetString(argList, "-epwd2", "");
            string epwd = MyUtility.ArgGetString(argList, "-epwd", "");
            try
            {
                if (epwd2 != "") s.pwd = EncryptionUtil.DecryptFIPS(epwd2);
                else if (epwd != "") s.pwd = EncryptionUtil.Decrypt(epwd);
                else s.pwd = MyUtility.ArgGetString(argList, "-pwd", "");
            }
            catch (Exception e) { s.pwdError = "Error decoding password: " + e.Message; }

            if (s.domain == "" && s.user.Contains("\\")) s.domain = s.user.Substring(0, s.user.IndexOf('\\'));
            s.workdir = Path.GetFullPath(s.workdir == "" ? "." : s.workdir);
            return s;
        }

        public string EdfFile { get { return Path.Combine(workdir, outbase + ".edf"); } }
    }
}
