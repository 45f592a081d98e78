using System;
using System.ComponentModel.DataAnnotations.Schema;
using Amazon.IdentityManagement.Model;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("IamManagedPoliciesPELMEVAN")]
	public class IamManagedPolicyPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set PolicyID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string PolicyID { get; set; }
		public string PolicyName { get; set; }
		public string AttachedGroupsByID { get; set; }
		public string AttachedUsersByID { get; set; }
		public string AttachedRolesByID { get; set; }
		public string Path { get; set; }
		public string Description { get; set; }
		public DateTime CreateDate { get; set; }
		public DateTime UpdateDate { get; set; }
	}
}
