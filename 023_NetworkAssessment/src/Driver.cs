/*
 * Holds one device driver's details as strings, read by column name from a DataRow through
 * SQLiteDatabase.GetStringFromDataRow or left null by the parameterless constructor.
 */
using System;
using NetworkAssessment.SQLite.Data;
using System.Data;

namespace NetworkAssessment {
    public class Driver {
        public string DeviceName { get; set; }
        public string Description { get; set; }
        public string DeviceClass { get; set; }
        public string Manufacturer { get; set; }
        public string ProviderName { get; set; }
        public string Date { get; set; }
        public string Version { get; set; }
        public string IsSigned { get; set; }
        public string Signer { get; set; }

        public Driver() { }

        public Driver(DataRow row) {
            DeviceName = SQLiteDatabase.GetStringFromDataRow(row, "deviceName");
            Description = SQLiteDatabase.GetStringFromDataRow(row, "description");
            DeviceClass = SQLiteDatabase.GetStringFromDataRow(row, "deviceClass");
            Manufacturer = SQLiteDatabase.GetStringFromDataRow(row, "manufacturer");
            ProviderName = SQLiteDatabase.GetStringFromDataRow(row, "providerName");
            try {
                // The raw driverDate goes through AssessmentData.ConvertLastBootDate and is
                // shortened to a culture-formatted short date. If either step fails, Date stays
                // null and the remaining columns still load.
                Date = AssessmentData.ConvertLastBootDate(SQLiteDatabase.GetStringFromDataRow(row, "driverDate")).ToShortDateString();
            } catch (Exception) {
                // Don't care
            }
            Version = SQLiteDatabase.GetStringFromDataRow(row, "version");
            IsSigned = SQLiteDatabase.GetStringFromDataRow(row, "isSigned");
            Signer = SQLiteDatabase.GetStringFromDataRow(row, "signer");
        }
    }
}
