using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using NetworkAssessment.OpenPorts.Utils.Interfaces;

namespace NetworkAssessment.OpenPorts.Interfaces
{
    public interface IScanDataService
    {
        string GetOpenPortsDataStringFromScanZip(IZipFileUtil zipFileUtil, ZipFile zip);
        string GetMacAddressDataStringFromScanZip(IZipFileUtil zipFileUtil, ZipFile zip);
        string GetCollectionDetailStringFromScanZip(IZipFileUtil zipFileUtil, ZipFile zip);
        TextReader GetScanResultTextReaderFromScanZip(IZipFileUtil zipFileUtil, ZipFile zip);
        List<SortedDictionary<string, string>> ParseCsvData(TextReader textReader);
    }
}
