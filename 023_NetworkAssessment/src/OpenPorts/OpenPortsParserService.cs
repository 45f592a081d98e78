/*
 * Turns a scan archive's bytes into a list of per-host open-port entries. The archive is opened
 * once, and that same zip object is passed to every read. Port data is parsed first and creates
 * the entries for the given appliance. The MAC, collection-detail and detailed-results readers
 * then write MAC addresses, a detected date and host names into those same objects in place. The
 * order matters because the later steps only update entries that the first step created, so a host
 * absent from the port data never appears in the result.
 */
using Ionic.Zip;
using NetworkAssessment.OpenPorts.Interfaces;
using NetworkAssessment.OpenPorts.Models;
using NetworkAssessment.OpenPorts.Utils.Interfaces;
using System.Collections.Generic;

namespace NetworkAssessment.OpenPorts
{
    public class OpenPortsParserService : IOpenPortsParserService
    {
        private readonly IZipFileUtil zipFileUtil;
        private readonly IScanDataService scanDataService;
        private readonly IOpenPortsFinderService openPortsFinderService;
        private readonly IMacAddressFinderService macAddressFinderService;
        private readonly IHostNameFinderService hostNameFinderService;
        private readonly ICollectionDetailService collectionDetailService;
        public OpenPortsParserService(IZipFileUtil zipFileUtil, IScanDataService scanDataService, IOpenPortsFinderService openPortsFinderService, IMacAddressFinderService macAddressFinderService, IHostNameFinderService hostNameFinderService, ICollectionDetailService collectionDetailService)
        {
            this.zipFileUtil = zipFileUtil;
            this.scanDataService = scanDataService;
            this.openPortsFinderService = openPortsFinderService;
            this.macAddressFinderService = macAddressFinderService;
            this.hostNameFinderService = hostNameFinderService;
            this.collectionDetailService = collectionDetailService;
        }

        public List<OpenPortsData> GetOpenPorts(byte[] scanBytes, string applianceId)
        {
            ZipFile zip = zipFileUtil.GetZipFile(scanBytes);
            string openPortsDataString = scanDataService.GetOpenPortsDataStringFromScanZip(zipFileUtil, zip);
            // Only this call creates entries; the following setters change the objects in this
            // list without adding or removing any, so an archive with no port data yields an empty
            // list.
            List<OpenPortsData> result = openPortsFinderService.GetOpenPortsData(openPortsDataString, applianceId);
            string macAddressDataString = scanDataService.GetMacAddressDataStringFromScanZip(zipFileUtil, zip);
            macAddressFinderService.SetMacAddress(result, macAddressDataString);
            string collectionDetailDataString = scanDataService.GetCollectionDetailStringFromScanZip(zipFileUtil, zip);
            collectionDetailService.SetOpenPortDetectedDate(result, collectionDetailDataString);
            System.IO.TextReader scanResultTextReader = scanDataService.GetScanResultTextReaderFromScanZip(zipFileUtil, zip);
            hostNameFinderService.SetHostNames(result, scanResultTextReader);
            return result;
        }
    }
}
