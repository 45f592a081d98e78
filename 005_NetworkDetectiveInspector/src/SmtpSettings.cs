/*
 * Gathers SMTP connection settings and sender addresses from either an XML element or a task's
 * site-parameter dictionary, then normalizes them in one shared step. Both Load overloads fill the
 * raw fields and then call FinishLoad. FinishLoad turns the custom-SMTP text into a flag, clears a
 * fixed sentinel credential value and tries to decrypt the username and password. It also parses
 * the port with a fallback of 25 and substitutes fixed sender addresses. Callers should read the
 * public fields only after a Load call.
 */
using System;

namespace NetworkDetectiveInspector
{
    public class SmtpSettings
    {
        /// <summary>
        /// Set directly by the flat-XML branch of Load, or by FinishLoad from useCustomSmtpStr;
        /// nothing in this class ever sets it back to false once it is true.
        /// </summary>
        public bool useCustom = false;
        public string server = "";
        public int port = 25;
        public string security = "";
        public string username = "";
        public string password = "";
        /// <summary>
        /// Raw text holders filled by the Load methods and read only by FinishLoad, which turns
        /// them into port and useCustom.
        /// </summary>
        string smtpPortStr = "";
        string useCustomSmtpStr = "";
        public string alertFrom = "";
        public string alertFromDisplayname = "";
        public string reportFrom = "";
        public string reportFromDisplayname = "";
        public string adminNoticeFrom = "";
        public string adminNoticeFromDisplayname = "";

        public void Load(System.Xml.Linq.XElement root, bool forRps)
        {
            // The TaskSiteParams layout is read only when that element and its usecustomsmtp child
            // both exist and forRps is false; with forRps true the flat element names below are
            // read even if TaskSiteParams is present.
            if (Utility.MyUtility.XnodeExists(root.Element("TaskSiteParams")) && Utility.MyUtility.XnodeExists(root.Element("TaskSiteParams").Element("usecustomsmtp")) && !forRps) //This is from a Rapid Remediation Service, different params format.  forRps check bc above check for XnodeExists is not working for ConcisePolicyScan via service - strange...
            {

                useCustomSmtpStr = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("usecustomsmtp")).Trim().ToLower();
                server = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpaddress")).Trim();
                smtpPortStr = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpport")).Trim();
                security = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpsecurity")).Trim();
                username = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpusername")).Trim();
                password = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtppassword")).Trim();
                alertFrom = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpalertfrom")).Trim();
                reportFrom = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpreportfrom")).Trim();
                alertFromDisplayname = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpalertfromdisplayname")).Trim();
                reportFromDisplayname = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpreportfromdisplayname")).Trim();
                adminNoticeFrom = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpadminnoticefrom")).Trim();
                adminNoticeFromDisplayname = Utility.MyUtility.GetXnodeValue(root.Element("TaskSiteParams").Element("smtpadminnoticefromdisplayname")).Trim();

            }
            else
            {

                // In this layout the flag is set here rather than through useCustomSmtpStr;
                // alertFrom and the admin-notice fields are not read, so FinishLoad gives the
                // empty sender addresses its fixed defaults.
                string temp = Utility.MyUtility.GetXnodeValue(root.Element("UseCustomSmtp")).Trim().ToLower();
                if (temp == "true")
                {
                    useCustom = true;
                }
                server = Utility.MyUtility.GetXnodeValue(root.Element("SmtpAddress")).Trim();
                smtpPortStr = Utility.MyUtility.GetXnodeValue(root.Element("SmtpPort")).Trim();
                security = Utility.MyUtility.GetXnodeValue(root.Element("SmtpSecurity")).Trim();
                username = Utility.MyUtility.GetXnodeValue(root.Element("SmtpUsername")).Trim();
                password = Utility.MyUtility.GetXnodeValue(root.Element("SmtpPassword")).Trim();
                reportFrom = Utility.MyUtility.GetXnodeValue(root.Element("ReportFrom")).Trim();
                reportFromDisplayname = Utility.MyUtility.GetXnodeValue(root.Element("ReportFromDisplayName")).Trim();
            }

            FinishLoad();

        }

        void FinishLoad()
        {
            if (useCustomSmtpStr == "true")
            {
                useCustom = true;
            }
            // A username or password equal to this fixed value is treated as unset and becomes
            // empty, so it is neither decrypted nor used.
            if (username == "3sIwrDpGHz9v5VjZ868dYx==")
            {
                username = "";
            }
            if (password == "3sIwrDpGHz9v5VjZ868dYx==")
            {
                password = "";
            }
            // A decryption failure is swallowed and the field keeps the stored text it was loaded
            // with; the password is handled the same way in its own try, so one failure does not
            // stop the other.
            try
            {
                if (!string.IsNullOrEmpty(username))
                {
                    username = Utility.EncryptionUtil.DecryptFIPS(username);
                }
            }
            catch { }
            try
            {
                if (!string.IsNullOrEmpty(password))
                {
                    password = Utility.EncryptionUtil.DecryptFIPS(password);
                }
            }
            catch { }
            // TryParse writes 0 to port when parsing fails, so the check below supplies 25: "587"
            // gives 587, while "" or "abc" give 0 and then 25, and "-1" also gives 25.
            port = 25;
            Int32.TryParse(smtpPortStr, out port);
            if (port < 1)
            {
                port = 25;
            }
            //set defaults if not set
            if (alertFrom == "" || !useCustom)
            {
                // A sender address is replaced whenever custom SMTP is off, not only when it is
                // empty, so any configured alertFrom is overwritten unless useCustom is true;
                // display names are never defaulted.
                alertFrom = "alert@mailer.example";
            }
            if (reportFrom == "" || !useCustom)
            {
                reportFrom = "report@mailer.example";
            }
            if (adminNoticeFrom == "" || !useCustom)
            {
                adminNoticeFrom = "admin@mailer.example";
            }

        }


        public void Load(Threads.Tasks.Task task)
        {
            // With no site parameters the method returns before FinishLoad, so the fields keep
            // their prior values (on a new instance: port 25, empty senders, useCustom false).
            if (task.siteParameters == null || task.siteParameters.Count < 1) return;

            // Values here are not trimmed, unlike the XML path, so "true " would not enable custom
            // SMTP; absent keys become empty strings, which FinishLoad then defaults.
            useCustomSmtpStr = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "UseCustomSmtp", "").ToLower();
            server = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpAddress", "");
            smtpPortStr = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpPort", "");
            security = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpSecurity", "");
            username = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpUsername", "");
            password = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpPassword", "");
            alertFrom = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpAlertFrom", "");
            alertFromDisplayname = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpAlertFromDisplayName", "");
            reportFrom = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpReportFrom", "");
            reportFromDisplayname = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpReportFromDisplayName", "");
            adminNoticeFrom = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpAdminNoticeFrom", "");
            adminNoticeFromDisplayname = Utility.MyUtility.GetValueFromDictionary(task.siteParameters, "SmtpAdminNoticeFromDisplayName", "");

            FinishLoad();

        }
    }
}
