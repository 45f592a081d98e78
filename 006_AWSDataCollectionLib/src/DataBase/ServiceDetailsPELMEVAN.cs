using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase
{
	// PELMEVAN means "Ready For Transfer"
	// This class serves as both as a working class, and will serve as the basis for a table in the database

	[Table("ServiceDetailsPELMEVAN")]
	public class ServiceDetailsPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set ServiceName as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string ServiceName { get; set; }
		public string Region { get; set; }
		public bool Enabled { get; set; }
	}
}
