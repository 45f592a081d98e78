using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	// PELMEVAN means "Ready For Transfer"
	// This class serves as both as a working class, and will serve as the basis for a table in the database
	[Table("CollectionDetails")]
	public class CollectionDetails
	{
		//Since our database does not have an "Index" column"
		//Set Guid as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string Guid { get; set; }

		public string AWSLibCollectorVersion { get; set; }

		public string RunDateLocalTime { get; set; }

		public string RunDateUTC { get; set; }

		public string TimeZone { get; set; }

		public string Culture { get; set; }

		public string Duration { get; set; }

		public bool AuthenticationWorked { get; set; }

	}

}
