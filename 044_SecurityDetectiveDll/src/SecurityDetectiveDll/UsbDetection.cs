/*
 * Records which accounts hold which rights on the two USB storage driver setup files in the
 * Windows inf directory, then writes them into the report. GetData calls GetFileSecuritySettings
 * for each path, which adds an entry to the shared fileList and, if the file exists, one entry per
 * access rule. AddXml later turns fileList into a usb/files tree. Entries build up across calls,
 * since nothing here clears fileList.
 */
using System;
using System.Security.Principal;
using System.Xml;
using DataCollector;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;


namespace SecurityDetectiveDll
{
    static class UsbDetection
    {
        /// <summary>
        /// One entry per path passed to GetFileSecuritySettings, in call order, including paths
        /// that do not exist; a path passed twice appears twice.
        /// </summary>
        public static List<FileSecuritySettings> fileList = new List<FileSecuritySettings>();

        /// <summary>
        /// Holds the same text as the root element name AddXml writes.
        /// </summary>
        public static string reportSection = "usb";

        /// <summary>
        /// The entry is added before the file is checked, so a missing file still appears, with
        /// fileExists not set to true and no ACEs. Exceptions from reading the ACL are not caught
        /// here and leave a partly filled entry in the list.
        /// </summary>
        public static void GetFileSecuritySettings(string filename)
        {
            FileSecuritySettings fileSS = new FileSecuritySettings();
            fileSS.filename = filename;

            fileList.Add(fileSS);

            if (File.Exists(filename))
            {
                fileSS.fileExists = true;

                FileSecurity fSecurity = File.GetAccessControl(filename);
                // Explicit and inherited rules are both included, with identities translated to
                // account names rather than SIDs.
                AuthorizationRuleCollection fArr = fSecurity.GetAccessRules(true, true, typeof(NTAccount));


                FileAce fileAce;
                foreach (FileSystemAccessRule rule in fArr)
                {
                    try
                    {

                        fileAce = new FileAce();
                        // A rule whose fields fail to convert is skipped by the empty catch, and
                        // the rest are still recorded.
                        fileAce.identity = string.Format("{0}", rule.IdentityReference.Value);
                        fileAce.type = string.Format("{0}", rule.AccessControlType);
                        fileAce.rights = string.Format("{0}", rule.FileSystemRights);
                        fileSS.aceList.Add(fileAce);
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                Console.WriteLine("File does not exist: " + filename);
            }


        }

        /// <summary>
        /// Both calls share one try, so if the first file's ACL read throws, the second file is
        /// never examined.
        /// </summary>
        public static void GetData()
        {
            try
            {
                GetFileSecuritySettings(SecurityDetective.windir + "\\inf\\usbstor.inf");
                GetFileSecuritySettings(SecurityDetective.windir + "\\inf\\usbstor.PNF");
            }
            catch
            {
            }
        }


        /// <summary>
        /// Any exception stops the output where it was reached, leaving the elements already
        /// appended in the document.
        /// </summary>
        public static void AddXml(ref XmlDocument xmlDoc, XmlElement parentNode)
        {
            try
            {
                XmlElement rootnode = xmlDoc.CreateElement("usb");
                parentNode.AppendChild(rootnode);

                XmlElement nodeEl = xmlDoc.CreateElement("files");
                rootnode.AppendChild(nodeEl);


                foreach (FileSecuritySettings fssfile in fileList)
                {
                    XmlElement nodeFile = xmlDoc.CreateElement("file");
                    nodeEl.AppendChild(nodeFile);

                    XmlElement nodeFn = xmlDoc.CreateElement("filename");
                    nodeFile.AppendChild(nodeFn);
                    XmlText fnText = xmlDoc.CreateTextNode(fssfile.filename);
                    nodeFn.AppendChild(fnText);

                    nodeFn = xmlDoc.CreateElement("fileExists");
                    nodeFile.AppendChild(nodeFn);
                    // Concatenating the bool with an empty string writes "True" or "False".
                    fnText = xmlDoc.CreateTextNode(fssfile.fileExists + "");
                    nodeFn.AppendChild(fnText);

                    nodeFn = xmlDoc.CreateElement("aces");
                    nodeFile.AppendChild(nodeFn);


                    foreach (FileAce fssfileAce in fssfile.aceList)
                    {
                        XmlElement nodeAce = xmlDoc.CreateElement("ace");
                        nodeFn.AppendChild(nodeAce);

                        XmlElement nodeAceValue = xmlDoc.CreateElement("identity");
                        nodeAce.AppendChild(nodeAceValue);
                        XmlText aceText = xmlDoc.CreateTextNode(fssfileAce.identity);
                        nodeAceValue.AppendChild(aceText);

                        nodeAceValue = xmlDoc.CreateElement("type");
                        nodeAce.AppendChild(nodeAceValue);
                        aceText = xmlDoc.CreateTextNode(fssfileAce.type ?? "");
                        nodeAceValue.AppendChild(aceText);

                        nodeAceValue = xmlDoc.CreateElement("rights");
                        nodeAce.AppendChild(nodeAceValue);
                        aceText = xmlDoc.CreateTextNode(fssfileAce.rights ?? "");
                        nodeAceValue.AppendChild(aceText);
                    }

                }



            }
            catch
            {

            }
        }
    }
}
