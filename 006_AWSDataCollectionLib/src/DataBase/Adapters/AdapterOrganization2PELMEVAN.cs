/*
 * Copies an AWS Organizations Organization's ID and its management account ID, ARN and email into
 * an OrganizationAccountPELMEVAN, field for field.
 */
using Amazon.Organizations.Model;
using AWSDataCollectionLib.DataBase.Models;

namespace AWSDataCollectionLib.DataBase.Adapters
{
	public static class AdapterOrganization2PELMEVAN
	{
		public static OrganizationAccountPELMEVAN ConvertOrgAccount(Organization org)
		{
			return new OrganizationAccountPELMEVAN
			{
				OrganizationID = org.Id,
				MasterAccountID = org.MasterAccountId,
				MasterAccountARN = org.MasterAccountArn,
				MasterAccountEmail = org.MasterAccountEmail
			};


		}

	}
	
}
