using Ionic.Zip;
using NetworkAssessment.OpenPorts.Utils.Interfaces;
using System;
using System.IO;
using System.Linq;

namespace NetworkAssessment.OpenPorts.Utils
{
    public class ZipFileUtil : IZipFileUtil
    {
        public ZipFile GetZipFile(byte[] bytes)
        {
            ZipFile zip = ZipFile.Read(new System.IO.MemoryStream(bytes));
            return zip;
        }

        /// <summary>
        /// Returns "" when the entry is missing or cannot be read, and never returns null.
        /// </summary>
        public string GetStringFromZipFile(ZipFile zip, string filePath)
        {
            string result = "";
            StreamReader reader = null;
            try {
                // Entry names must match exactly, including any folder path.
                if (zip.EntryFileNames.Contains(filePath))
                {
                    //use a stream reader to get the contents of the file to string
                    reader = new StreamReader(zip[filePath].OpenReader());
                    result = reader.ReadToEnd();
                }
            } 
            catch { 
            } 
            finally { 
                if (reader != null) {
                    reader.Close(); 
                }
            }

            return result;
        }

        /// <summary>
        /// Since GetStringFromZipFile never returns null, this always returns a reader, over an
        /// empty string when the entry is missing.
        /// </summary>
        public TextReader GetTextReaderFromZipFile(ZipFile zip, string filePath)
        {
            TextReader reader = null;

            // Try to get the data from that file
            try
            {
                // Get the string data from that file
                string csvFileContent = GetStringFromZipFile(zip, filePath);
                // Try to get the data from that contents
                reader = new StringReader(csvFileContent);

            }
            catch { }

            return reader;
        }
    }
}
