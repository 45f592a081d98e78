/*
 * Reads named text members of a scan archive through IZipFileUtil and turns CSV text into rows.
 * Open-port data comes from nmap.txt, with discovery.results as the fallback. MAC data comes from
 * nmap-stdout.txt and the run date from collectionDetails.txt, both returned trimmed. Host data
 * from detailedresults.csv is returned as a reader for ParseCsvData.
 */
using LumenWorks.Framework.IO.Csv;
using NetworkAssessment.OpenPorts.Interfaces;
using NetworkAssessment.OpenPorts.Utils.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetworkAssessment.OpenPorts
{
    public class ScanDataService : IScanDataService
    {
        public string GetOpenPortsDataStringFromScanZip(IZipFileUtil zipFileUtil, Ionic.Zip.ZipFile zip)
        {
            // Get the string from the nmap.txt file
            string result = zipFileUtil.GetStringFromZipFile(zip, "nmap.txt");

            // Check if the nmap data is empty
            if (string.IsNullOrEmpty(result))
            {
                // If it is, get the data from the discovery.results file
                result = zipFileUtil.GetStringFromZipFile(zip, "discovery.results");
            }

            // Now return the value
            return result;
        }

        /// <summary>
        /// Trimming removes any trailing newline, and SetMacAddress splits on '\n' after it.
        /// </summary>
        public string GetMacAddressDataStringFromScanZip(IZipFileUtil zipFileUtil, Ionic.Zip.ZipFile zip)
        {
            // Get the data from nmap-stdout.txt
            return zipFileUtil.GetStringFromZipFile(zip, "nmap-stdout.txt").Trim();
        }

        /// <summary>
        /// The trailing newline removed here is appended again by CollectionDetailService before it
        /// extracts the date.
        /// </summary>
        public string GetCollectionDetailStringFromScanZip(IZipFileUtil zipFileUtil, Ionic.Zip.ZipFile zip)
        {
            // Get the data from collectionDetails.txt
            return zipFileUtil.GetStringFromZipFile(zip, "collectionDetails.txt").Trim();
        }

        public TextReader GetScanResultTextReaderFromScanZip(IZipFileUtil zipFileUtil, Ionic.Zip.ZipFile zip)
        {
            return zipFileUtil.GetTextReaderFromZipFile(zip, "detailedresults.csv");
        }
        
        /// <summary>
        /// Builds one dictionary per record with the LumenWorks CsvReader, taking the first line as
        /// headers and using them as keys. When two columns share a header, only the first column's
        /// value is kept. A field that throws while it is being read is left out of that row, and
        /// the row is still added.
        /// </summary>
        public List<SortedDictionary<string, string>> ParseCsvData(TextReader textReader)
        {
            List<SortedDictionary<string, string>> result = new List<SortedDictionary<string, string>>();

            // Open the stream that contains the csv string.
            CsvReader csv = new CsvReader(textReader, true);

            // The field count and headers are read once from the header row and then applied to
            // every record.
            int fieldCount = csv.FieldCount;
            string[] headers = csv.GetFieldHeaders();

            while (csv.ReadNextRecord())
            {
                SortedDictionary<string, string> intern = new SortedDictionary<string, string>();
                for (int i = 0; i < fieldCount; i++)
                {
                    try
                    {
                        string key = headers[i];
                        string value = csv[i];
                        if (!intern.ContainsKey(key)) intern.Add(key, value);
                    }
                    catch { }
                }

                result.Add(intern);
            }

            return result;
        }
    }
}
