using System;
using System.Data;

namespace NetworkAssessment.SQLite.Data
{
	/// <summary>
	/// Represents one item of gdpr data found in a file
	/// </summary>
    public class GdprDataItem
    {
		/// <summary>
		/// Represents the computer.Id for the matching id
		/// </summary>
        public int ComputerId { get; set; }

		/// <summary>
		/// The file where the gdpr data was found
		/// </summary>
        public string FilePath { get; set; }

		/// <summary>
		/// The offset, or file position, for the data found
		/// </summary>
        public int FilePosition { get; set; }

        public string DataType { get; set; }

		/// <summary>
		/// The country the phone was in
		/// </summary>
        public string Country { get; set; }

		/// <summary>
		/// The search term that the gdpr data was found
		/// </summary>
        public string TriggerTerm { get; set; }

		/// <summary>
		/// The personal data that was found
		/// </summary>
        public string PersonalData { get; set; }

	    public bool Verified { get; set; }

		/// <summary>
		/// Default constructor
		/// </summary>
		public GdprDataItem()
		{
		}

		/// <summary>
		/// Creates a new gdpr data item from the datarow given
		/// </summary>
		/// <param name="row"></param>
		public GdprDataItem(DataRow row)
		{
			// Any failure while reading a column is swallowed, so a bad row leaves the remaining
			// properties at their defaults (0 or null) instead of stopping the load.
			try
			{
				// The columns are read in this order, so if one read throws, every property after
				// it stays at its default; DataType and Verified are never set from the row.
				ComputerId = SQLiteDatabase.GetIntFromDataRow(row, @"computerId");
				FilePath = SQLiteDatabase.GetStringFromDataRow(row, "filename");
				Country = SQLiteDatabase.GetStringFromDataRow(row, "country");
				TriggerTerm = SQLiteDatabase.GetStringFromDataRow(row, "triggerTerm");
				PersonalData = SQLiteDatabase.GetStringFromDataRow(row, "matchValue");
				FilePosition = SQLiteDatabase.GetIntFromDataRow(row, "offset");
			}
			catch (Exception) { }
		}
    }
}
