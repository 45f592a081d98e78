/*
 * Holds one row of a sensitive data assessment table as ten strings. The constructor reads cells 0
 * through 8 of an InformTableRow in a fixed order, takes the domain from the category's Id, and
 * passes all ten values to SetValues. SetValues can also be called directly to fill or overwrite a
 * row. Every field starts as an empty string.
 */
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Survey.Builders.CM2
{
    /// <summary>
    /// Class to represent a row of the Sensitive Data Assessment Worksheet table.
    /// </summary>
    public class SensitiveDataAssessmentWorksheetTableRow
    {
        public string DeviceName = "";
        public string DeviceType = "";
        public string IpAddresses = "";
        public string WifiAccessDetected = "";
        public string FileScanPerformed = "";
        public string EphiDataFilesDetected = "";
        public string GdprDataFilesDetected = "";
        public string PciDataFilesDetected = "";
        public string AuthorizedToStoreSensitiveData = "";
        public string Domain = "";

        public SensitiveDataAssessmentWorksheetTableRow(InformTableRow tRow, Category cat)
        {
            // Cell positions are hard-coded, so a table whose columns come in a different order
            // puts values into the wrong fields.
            string deviceName = tRow.GetInformRowCellString(0);
            string deviceType = tRow.GetInformRowCellString(1);
            string ipAddresses = tRow.GetInformRowCellString(2);
            string wifiAccessDetected = tRow.GetInformRowCellString(3);
            string fileScanPerformed = tRow.GetInformRowCellString(4);
            string ephiDataFilesDetected = tRow.GetInformRowCellString(5);
            string gdprDataFilesDetected = tRow.GetInformRowCellString(6);
            string pciDataFilesDetected = tRow.GetInformRowCellString(7);
            string authorizedToStoreSensitiveData = tRow.GetInformRowCellString(8);
            // Domain does not come from a cell; it is the Id of the category that holds the table.
            string domain = cat.Id;

            SetValues(deviceName, deviceType, ipAddresses, wifiAccessDetected, fileScanPerformed, ephiDataFilesDetected, gdprDataFilesDetected, pciDataFilesDetected, authorizedToStoreSensitiveData, domain);
        }

        /// <summary>
        /// Set values directly.
        /// </summary>
        public void SetValues(string deviceName, string deviceType, string ipAddressees, string wifiAccessDetected, string fileScanPerformed, string ephiDataFileDetected, string gdprDataFilesDetected, string pciDataFilesDetected, string authorizedToStoreSensitiveData, string domain)
        {
            // SetValues assigns all ten fields in parameter order, so a direct caller must pass
            // the values in the same order the constructor does.
            DeviceName = deviceName;
            DeviceType = deviceType;
            IpAddresses = ipAddressees;
            WifiAccessDetected = wifiAccessDetected;
            FileScanPerformed = fileScanPerformed;
            EphiDataFilesDetected = ephiDataFileDetected;
            GdprDataFilesDetected = gdprDataFilesDetected;
            PciDataFilesDetected = pciDataFilesDetected;
            AuthorizedToStoreSensitiveData = authorizedToStoreSensitiveData;
            Domain = domain;
        }
    }
}
