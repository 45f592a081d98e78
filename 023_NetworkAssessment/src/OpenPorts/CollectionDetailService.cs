/*
 * Stamps every open-port entry with the scan run date from the collection-details text, marking
 * the parsed time as UTC and writing it in the sortable "u" pattern; empty text or a date that
 * fails to parse leaves every entry unchanged, since the body sits inside one catch.
 */
using NetworkAssessment.OpenPorts.Interfaces;
using NetworkAssessment.OpenPorts.Models;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.OpenPorts
{
    public class CollectionDetailService : ICollectionDetailService
    {
        public void SetOpenPortDetectedDate(List<OpenPortsData> openPortsDataList, string macAddressDataString)
        {
            try
            {
                if (string.IsNullOrEmpty(macAddressDataString))
                {
                    return;
                }

                // ScanDataService trims this text, so a newline is added back to give a
                // runDateFormatted value on the final line the "\n" end marker passed below.
                macAddressDataString += "\n";

                // Get the date string
                string date = Utility.GetStringBetween(macAddressDataString, "runDateFormatted:", "\n").Trim();

                // Loop through the list and set the detected to the date string
                foreach (var openPortsData in openPortsDataList)
                {
                    openPortsData.DetectedDate = DateTime.SpecifyKind(DateTime.Parse(date), DateTimeKind.Utc).ToString("u");
                }
            }
            catch { }
        }
    }
}
