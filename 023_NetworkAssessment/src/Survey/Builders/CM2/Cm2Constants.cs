/*
 * Holds the display titles for the CM2 worksheets. The builders below copy these strings into
 * Survey.Name, and the sensitive-data builder also uses one as its category name, so editing a
 * value renames those surveys.
 */
namespace NetworkAssessment.Survey.Builders.CM2
{
   public class Cm2Constants
   {      
     // Title names
      public const string TITLE_USERACCESSREVIEWWORKSHEET = "User Access Review Worksheet";
      public const string TITLE_LOCALUSERACCESSREVIEWWORKSHEET = "Local Computer User Access Review Worksheet";
      public const string TITLE_ASSETINVENTORYWORKSHEET = "Asset Inventory Worksheet";
      public const string TITLE_APPLICATIONINVENTORYWORKSHEET = "Application Inventory Worksheet";
      public const string TITLE_EXTERNALINFORMATIONSYSTEMWORKSHEET = "External Information System Worksheet";
      public const string TITLE_EXTERNALPORTUSEWORKSHEET = "External Port Use Worksheet";
      public const string TITLE_SYSTEMINFORMATIONWORKSHEET = "System Information Worksheet";

      /// <summary>
      /// The titles from here down are separated by a blank line in the list. The sensitive-data,
      /// enterprise-application and external-system titles in the list are the ones the builders in
      /// these files use.
      /// </summary>
      public const string TITLE_FILESHAREIDENTIFICATIONWORKSHEET = "File Share Identification Worksheet";
      public const string TITLE_SENSITIVEDATAASSESSMENTWORKSHEET = "Sensitive Data Assessment Worksheet";
      /// <summary>
      /// The sensitive-data builder uses this one string both as the survey name and as its
      /// category name.
      /// </summary>
      public const string TITLE_DWP_SENSITIVEDATAASSESSMENTWORKSHEET = "Obvenia Workplace Sensitive Data Assessment Worksheet";
      public const string TITLE_ENTERPRISE_APP_INVENTORY_WORKSHEET = "Azure Enterprise Application Inventory Worksheet";
   }
}
