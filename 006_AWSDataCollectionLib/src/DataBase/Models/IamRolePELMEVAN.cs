using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("IamRolesPELMEVAN")]
	public class IamRolePELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set RoleID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string RoleID { get; set; }
		public string RoleName { get; set; }
		public string Path { get; set; }
		public string Description { get; set; }
		public DateTime CreateDate { get; set; }
		public string Arn { get; set; }
		public DateTime? RoleLastUsedDate { get; set; }
		public string RoleLastUsedRegion { get; set; }
		public int MaxSessionDuration { get; set; }

	}
}
