using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Threading;
using Utility;

namespace NetworkDetectiveInspector
{
    /// <summary>
    /// Sends the agent's e-mails: through the site's own SMTP server when it has custom settings,
    /// else through the back end's mail relay. A result containing "sent" means success.
    /// </summary>
    public static class SmtpHelper
    {
        public static string SendEmailWrapper(string from, List<string> to, List<string> cc, List<string> bcc, string subject, string body, byte[] attachment, string attachmentName, string indent, SmtpSettings smtp, Log log, string fromName)
        {
            return SendEmailWrapper(from, to, cc, bcc, subject, body, attachment, attachmentName, indent, smtp, log, 3, 5000, fromName);
        }

        public static string SendEmailWrapper(string from, List<string> to, List<string> cc, List<string> bcc, string subject, string body, byte[] attachment, string attachmentName, string indent, SmtpSettings smtp, Log log, int tries, int sleepMs, string fromName)
        {
            if (smtp == null || !smtp.useCustom)
            {
                return SendEmailViaWs(from, fromName, to, cc, bcc, subject, body, attachment, attachmentName);
            }

            string status = "";
            for (int i = 1; i <= tries; i++)
            {
                if (i > 1) Thread.Sleep(sleepMs);
                try
                {
                    using (MailMessage m = new MailMessage())
                    {
                        m.From = string.IsNullOrEmpty(fromName) ? new MailAddress(from) : new MailAddress(from, fromName);
                        foreach (string s in to) m.To.Add(s);
                        if (cc != null) foreach (string s in cc) m.CC.Add(s);
                        if (bcc != null) foreach (string s in bcc) m.Bcc.Add(s);
                        m.Subject = subject;
                        m.Body = body;
                        if (attachment != null) m.Attachments.Add(new Attachment(new MemoryStream(attachment), attachmentName));

                        using (SmtpClient client = new SmtpClient(smtp.server, smtp.port))
                        {
                            string security = (smtp.security ?? "").ToLower();
                            client.EnableSsl = security.Contains("ssl") || security.Contains("tls");
                            if (smtp.username != "") client.Credentials = new NetworkCredential(smtp.username, smtp.password);
                            client.Send(m);
                        }
                    }
                    status = "Email sent to " + string.Join(";", to.ToArray()) + ".";
                    log?.Write(indent + status);
                    return status;
                }
                catch (Exception ex)
                {
                    status = "Email failed (attempt " + i.ToString() + "): " + ex.Message;
                    log?.Write(indent + status);
                }
            }
            return status;
        }

        /// <summary>Sends through the back end's relay; the relay's answer is the status.</summary>
        public static string SendEmailViaWs(string from, string fromName, List<string> to, List<string> cc, List<string> bcc, string subject, string body, byte[] attachment, string attachmentName)
        {
            try
            {
                string result = Work.GetFmitNaWs().SendEmail(string.IsNullOrEmpty(fromName) ? from : fromName + " <" + from + ">", string.Join(";", to.ToArray()),
                    cc == null ? "" : string.Join(";", cc.ToArray()), bcc == null ? "" : string.Join(";", bcc.ToArray()), subject, body, attachment, attachmentName ?? "");
                return string.IsNullOrEmpty(result) ? "Email sent via web service." : result;
            }
            catch (Exception ex)
            {
                return "Email via web service failed: " + ex.Message;
            }
        }
    }
}
