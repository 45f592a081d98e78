using System;
using System.Data;

namespace NetworkAssessment.SQLite.Data
{
	/// <summary>
	/// Represents one item of credit card (PAN) data found in a file
	/// </summary>
	public class PanDataItem
	{
		/// <summary>
		/// Represents the sqlite primary key for this table
		/// </summary>
		public int Id { get; set; }
		/// <summary>
		/// Represents the computer.Id for the matching id in the panDataItem table
		/// </summary>
		public int ComputerId { get; set; }
		/// <summary>
		/// Represents the internal panFileId of the name and file this pan data item is from. This matches panFiles.Id
		/// </summary>
		public int PanFileId { get; set; }
		/// <summary>
		/// Represents the file name that the pan file with credit card data was found in.
		/// </summary>
		public string FileName { get; set; }
		/// <summary>
		/// Represents the PAN file credit card type.
		/// </summary>
		public string CardType { get; set; }
		/// <summary>
		/// Represents the PAN card number found.
		/// </summary>
		public string CardNumber { get; set; }
		/// <summary>
		/// Represents the count of how many matching PAN versions of the item were found for this computerId, FileName, CardType, CardNumber combination.
		/// </summary>
		public int Count { get; set; }
		/// <summary>
		/// Default constructor for PanDataItem object
		/// </summary>
		public PanDataItem()
		{
		}
		/// <summary>
		/// Function that converts a datarow of all pertinant data and returns a PanDataItem, Converted.
		/// </summary>
		/// <param name="row"></param>
		public PanDataItem(DataRow row)
		{
			try {
				Id = SQLiteDatabase.GetIntFromDataRow(row, @"id");
				ComputerId = SQLiteDatabase.GetIntFromDataRow(row, @"computerId");
				PanFileId = SQLiteDatabase.GetIntFromDataRow(row, @"panFileId");
				FileName = SQLiteDatabase.GetStringFromDataRow(row, "filename");
				CardType = SQLiteDatabase.GetStringFromDataRow(row, "cardType");
				CardNumber = SQLiteDatabase.GetStringFromDataRow(row, "cardNumber");
				Count = SQLiteDatabase.GetIntFromDataRow(row, "count");
			}
			catch (Exception) { }
		}
	}
}
