using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("RDSReservedDBInstancesPELMEVAN")]
	public class RDSReservedDBInstancePELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set ReservedDBInstanceId as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string ReservedDBInstanceId { get; set; }
		public string ProductDescription { get; set; }
		public string DBInstanceClass { get; set; }
		public string OfferingType { get; set; }
		public string State { get; set; }
		public bool MultiAZ { get; set; }
		public DateTime StartTime { get; set; }
		public int DurationInSeconds { get; set; }
		public int DBInstanceCount { get; set; }
	}
}
