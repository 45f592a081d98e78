using System;
using System.Data;

namespace NetworkAssessment.SQLite.Data
{
	/// <summary>
	/// Represents one item of personally identifiable data found in a file
	/// </summary>
    public class PiiDataItem
    {
		/// <summary>
		/// Represents the computer.Id for the matching id
		/// </summary>
        public int ComputerId { get; set; }
		/// <summary>
		/// Represents the file name that the pii data was found in.
		/// </summary>
        public string FileName { get; set; }
		/// <summary>
		/// Represents the PII type.
		/// </summary>
        public string PiiType { get; set; }
		/// <summary>
		/// Represents the PII found.
		/// </summary>
        public string Pii { get; set; }
		/// <summary>
		/// Default constructor for PiiDataItem object
		/// </summary>
		public PiiDataItem()
		{
		}
		/// <summary>
		/// Function that converts a datarow of all pertinant data and returns a PiiDataItem, Converted.
		/// </summary>
		/// <param name="row"></param>
		public PiiDataItem(DataRow row)
		{
			try
			{
				ComputerId = SQLiteDatabase.GetIntFromDataRow(row, @"computerId");
				FileName = SQLiteDatabase.GetStringFromDataRow(row, "filename");
				PiiType = SQLiteDatabase.GetStringFromDataRow(row, "piiType");
				Pii = SQLiteDatabase.GetStringFromDataRow(row, "pii");
			}
			catch (Exception) { }
		}
    }
}
