/*
 * Collects the access-control entries of two USB storage driver files under the Windows directory
 * and writes them into an XML report. GetData calls GetFileSecuritySettings once per path, and
 * each call appends a record to the static fileList even when the file is missing. AddXml later
 * turns that list into usb/files/file elements with filename, fileExists and aces children.
 * Because fileList is static and only appended to, calling GetData again adds the same paths a
 * second time.
 */
using System;
using System.Collections.Generic;

using System.Security.AccessControl;
using System.Security.Principal;   

namespace SecurityDetective
{
    static class UsbDetection
    {
        public static List<FileSecuritySettings> fileList = new List<FileSecuritySettings>();

        public static string reportSection = "usb";

        public static void GetFileSecuritySettings(string filename)
        {
            FileSecuritySettings fileSecuritySettings = new FileSecuritySettings();
            fileSecuritySettings.filename = filename;
            // The record is added before the existence check, so a missing file still gets its own
            // file element in the XML.
            fileList.Add(fileSecuritySettings);

            if (System.IO.File.Exists(filename))
            {
                fileSecuritySettings.fileExists = true;
                FileSecurity fileSecurity = System.IO.File.GetAccessControl(filename);
                // Includes both explicit and inherited rules, with identities resolved to
                // NTAccount names.
                AuthorizationRuleCollection authorizationRuleCollection = fileSecurity.GetAccessRules(true, true, typeof(NTAccount));
        
                foreach (FileSystemAccessRule fileSystemAccessRule in authorizationRuleCollection)
                {
                    // A rule that fails to format is skipped, and the remaining rules are still
                    // read.
                    try
                    {
                        FileAce fileAce = new FileAce();
                        fileAce.identity = string.Format("{0}", fileSystemAccessRule.IdentityReference.Value);
                        fileAce.type = string.Format("{0}", fileSystemAccessRule.AccessControlType);
                        fileAce.rights = string.Format("{0}", fileSystemAccessRule.FileSystemRights);
                        fileSecuritySettings.aceList.Add(fileAce);
                    }
                    catch { ;}
                }
            }
            else
            {
                // A missing file is reported only on the console.
                Console.WriteLine("File does not exist: " + filename);
            }

        }

        public static void GetData()
        {
            try
            {
                // Each path is windir plus a backslash-prefixed relative path; if the first call
                // throws, the second is skipped.
                GetFileSecuritySettings(DataCollection.windir + "\\inf\\usbstor.inf");
                GetFileSecuritySettings(DataCollection.windir + "\\inf\\usbstor.PNF");
            }
            catch { ;}
        }

        /// <summary>
        /// Builds one usb element under parentNode; any exception stops output and leaves the
        /// elements built so far in the document.
        /// </summary>
        public static void AddXml(ref System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement parentNode)
        {
            try
            {
                System.Xml.XmlElement userElement;

                System.Xml.XmlElement usbNode = xmlDoc.CreateElement("usb");
                parentNode.AppendChild(usbNode);

                System.Xml.XmlElement filesNode = xmlDoc.CreateElement("files");
                usbNode.AppendChild(filesNode);

                foreach (FileSecuritySettings fileSecuritySettings in fileList)
                {
                    System.Xml.XmlElement fileNode = xmlDoc.CreateElement("file");
                    filesNode.AppendChild(fileNode);

                    System.Xml.XmlElement filenameNode = xmlDoc.CreateElement("filename");
                    fileNode.AppendChild(filenameNode);
                    System.Xml.XmlText filenameText = xmlDoc.CreateTextNode(fileSecuritySettings.filename);
                    filenameNode.AppendChild(filenameText);

                    filenameNode = xmlDoc.CreateElement("fileExists");
                    fileNode.AppendChild(filenameNode);
                    filenameText = xmlDoc.CreateTextNode(fileSecuritySettings.fileExists.ToString() ?? "");
                    filenameNode.AppendChild(filenameText);

                    // filenameNode is reused here as the aces container that each ace element goes
                    // into.
                    filenameNode = xmlDoc.CreateElement("aces");
                    fileNode.AppendChild(filenameNode);

                    foreach (FileAce fileAce in fileSecuritySettings.aceList)
                    {
                        System.Xml.XmlElement aceNode = xmlDoc.CreateElement("ace");
                        filenameNode.AppendChild(aceNode);

                        userElement = xmlDoc.CreateElement("identity");
                        aceNode.AppendChild(userElement);
                        filenameText = xmlDoc.CreateTextNode(fileAce.identity);
                        userElement.AppendChild(filenameText);

                        userElement = xmlDoc.CreateElement("type");
                        aceNode.AppendChild(userElement);
                        filenameText = xmlDoc.CreateTextNode(fileAce.type ?? "");
                        userElement.AppendChild(filenameText);

                        userElement = xmlDoc.CreateElement("rights");
                        aceNode.AppendChild(userElement);
                        filenameText = xmlDoc.CreateTextNode(fileAce.rights ?? "");
                        userElement.AppendChild(filenameText);
                    }
                }
            }
            catch { ;}

        }
    }
}
