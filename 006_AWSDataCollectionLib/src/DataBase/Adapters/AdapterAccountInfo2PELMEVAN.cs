/*
 * Maps an AWS Account ContactInformation object onto an AccountInfoPELMEVAN row. Most fields are
 * copied as they are, up to three address lines are folded into one Address string, and every row
 * gets the same fixed contact type.
 */
using Amazon.Account.Model;
using AWSDataCollectionLib.DataBase.Models;

namespace AWSDataCollectionLib.DataBase.Adapters
{
	public static class AdapterAccountInfo2PELMEVAN
	{
		/// <summary>
		/// Written into ContactType of every converted row, so changing it changes all later
		/// conversions.
		/// </summary>
		private static string CONTACT_TYPE = "Primary";

		public static AccountInfoPELMEVAN ConvertAccount(ContactInformation contactInformation) 
		{
			// Address traced: "1 Main St", null, "Suite 2" gives "1 Main St" + "" + ", Suite 2" =
			// "1 Main St, Suite 2"; a null AddressLine1 concatenates as empty.
			return new AccountInfoPELMEVAN
			{
				FullName = contactInformation.FullName,
				Address = contactInformation.AddressLine1 + AddAddressPart(contactInformation.AddressLine2) + AddAddressPart(contactInformation.AddressLine3) ,
				City = contactInformation.City,
				State = contactInformation.StateOrRegion,
				PostalCode = contactInformation.PostalCode,
				CountryCode = contactInformation.CountryCode,
				PhoneNumber = contactInformation.PhoneNumber,
				CompanyName = contactInformation.CompanyName,
				WebsiteUrl = contactInformation.WebsiteUrl,
				ContactType = CONTACT_TYPE
			};
		}
		private static string AddAddressPart (string addressPart)
		{
			// Null or empty lines add nothing, so missing lines leave no stray comma.
			if (string.IsNullOrEmpty(addressPart))
				return "";
			else
				return ", " + addressPart;
		}
	}
	
}
