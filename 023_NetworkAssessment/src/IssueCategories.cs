/*
 * Turns an issue code string of the form "Prefix.Member" into the list of category names stored
 * for it. GetIssueCategoryByIssueCodeId splits the code at each '.', uses the first token to
 * choose one of the enum types nested in Issue, parses the second token into that enum, and passes
 * the value to the matching getter. Each getter reads a static dictionary of this partial class,
 * keyed by that enum, so every caller shares the same lists. Null comes back when the prefix is
 * unknown, the code cannot be parsed, or the parsed value has no dictionary entry.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public partial class IssueCategories
    {
        /// <summary>
        /// Only the first two tokens are used, so "NetworkIssueType.A.B" is looked up as member
        /// "A". Enum.Parse matches names case-sensitively and also accepts numeric text:
        /// "PciIssueType.3" yields the value 3 even if no member has that value, and the getter's
        /// dictionary check then decides the result.
        /// </summary>
        public static List<string> GetIssueCategoryByIssueCodeId(string issueCodeId)
        {
            // Every failure ends up here and returns null. A null issueCodeId throws on Split. A
            // code without a dot, such as "PciIssueType", leaves one token, so reading
            // vetTokens[1] throws. An unknown member name makes Enum.Parse throw.
            try
            {
                string[] vetTokens = issueCodeId.Split('.');

                // Prefix matching is exact and case-sensitive. A prefix with no case, such as
                // "pciissuetype", skips the switch without throwing and reaches the final return
                // null.
                switch (vetTokens[0])
                {
                    case "PciIssueType":
                        // Enum.Parse returns object, so each case casts to the same enum type it
                        // parsed. Supporting a new prefix takes a case here, a getter below and a
                        // dictionary keyed by the new enum.
                        return GetPciIssueTypeCategories((Issue.PciIssueType)Enum.Parse(typeof(Issue.PciIssueType), vetTokens[1]));

                    case "HipaaIssueType":
                        return GetHipaaIssueCategories((Issue.HipaaIssueType)Enum.Parse(typeof(Issue.HipaaIssueType), vetTokens[1]));

                    case "AG_HipaaIssueType":
                        return GetAG_HipaaIssueTypeCategories((Issue.AG_HipaaIssueType)Enum.Parse(typeof(Issue.AG_HipaaIssueType), vetTokens[1]));

                    case "NetworkIssueType":
                        return GetNetworkIssueTypeCategories((Issue.NetworkIssueType)Enum.Parse(typeof(Issue.NetworkIssueType), vetTokens[1]));

                    case "BdrIssueType":
                        return GetBdrIssueTypeCategories((Issue.BdrIssueType)Enum.Parse(typeof(Issue.BdrIssueType), vetTokens[1]));

                    case "SecurityIssueType":
                        return GetSecurityIssueTypeCategories((Issue.SecurityIssueType)Enum.Parse(typeof(Issue.SecurityIssueType), vetTokens[1]));

                    case "ExchangeIssueType":
                        return GetExchangeIssueTypeCategories((Issue.ExchangeIssueType)Enum.Parse(typeof(Issue.ExchangeIssueType), vetTokens[1]));

                    case "GDPRIssueDetailType":
                        return GetGDPRIssueDetailTypeCategories((Issue.GDPRIssueDetailType)Enum.Parse(typeof(Issue.GDPRIssueDetailType), vetTokens[1]));

                    case "UKGDPRIssueDetailType":
                        return GetUKGDPRIssueDetailTypeCategories((Issue.UKGDPRIssueDetailType)Enum.Parse(typeof(Issue.UKGDPRIssueDetailType), vetTokens[1]));

                    case "ISO27001IssueDetailType":
                        return GetISO27001IssueDetailTypeCategories((Issue.ISO27001IssueDetailType)Enum.Parse(typeof(Issue.ISO27001IssueDetailType), vetTokens[1]));

                    case "CyberInsuranceIssueType":
                        return GetCyberInsuranceIssueTypeCategories((Issue.CyberInsuranceIssueType)Enum.Parse(typeof(Issue.CyberInsuranceIssueType), vetTokens[1]));

                    case "NistIssueType":
                        return GetNistIssueTypeCategories((Issue.NistIssueType)Enum.Parse(typeof(Issue.NistIssueType), vetTokens[1]));

                    case "CMMCLevel1IssueType":
                        return GetCMMCLevel1IssueTypeCategories((Issue.CMMCLevel1IssueType)Enum.Parse(typeof(Issue.CMMCLevel1IssueType), vetTokens[1]));

                    case "CMMCLevel2IssueType":
                        return GetCMMCLevel2IssueTypeCategories((Issue.CMMCLevel2IssueType)Enum.Parse(typeof(Issue.CMMCLevel2IssueType), vetTokens[1]));

                    case "CMMCLevel3IssueType":
                        return GetCMMCLevel3IssueTypeCategories((Issue.CMMCLevel3IssueType)Enum.Parse(typeof(Issue.CMMCLevel3IssueType), vetTokens[1]));

                    case "SQLIssueType":
                        return GetSQLIssueTypeCategories((Issue.SQLIssueType)Enum.Parse(typeof(Issue.SQLIssueType), vetTokens[1]));

                    case "MicrosoftCloudIssueType":
                        return GetMicrosoftCloudIssueTypeCategories((Issue.MicrosoftCloudIssueType)Enum.Parse(typeof(Issue.MicrosoftCloudIssueType), vetTokens[1]));

                    case "TELBEVANIssueType":
                        return GetTELBEVANIssueTypeCategories((Issue.TELBEVANIssueType)Enum.Parse(typeof(Issue.TELBEVANIssueType), vetTokens[1]));

                    case "DataSecurityIssueType":
                        return GetDataSecurityIssueTypeCategories((Issue.DataSecurityIssueType)Enum.Parse(typeof(Issue.DataSecurityIssueType), vetTokens[1]));
                }
            }
            catch (Exception)
            {
            }

            // Reached for an unmatched prefix and after any caught exception, so a caller cannot
            // tell a malformed code from a valid code that has no categories.
            return null;
        }

        /// <summary>
        /// Returns the list instance held in the dictionary, not a copy, so a caller that changes
        /// the list also changes what later lookups return.
        /// </summary>
        public static List<string> GetPciIssueTypeCategories(Issue.PciIssueType issueType)
        {
            // A missing key gives null rather than an empty list. The same holds for every getter
            // below.
            if (PciIssueTypeCategoriesDict.ContainsKey(issueType))
                return PciIssueTypeCategoriesDict[issueType];

            return null;
        }

        /// <summary>
        /// Follows the same pattern as the other getters. The dispatcher calls it for the
        /// "HipaaIssueType" prefix, even though its name leaves out the word Type.
        /// </summary>
        public static List<string> GetHipaaIssueCategories(Issue.HipaaIssueType issueType)
        {
            if (HipaaIssueTypeCategoriesDict.ContainsKey(issueType))
                return HipaaIssueTypeCategoriesDict[issueType];

            return null;
        }

        /// <summary>
        /// Only the "AG_HipaaIssueType" prefix reaches this lookup, which reads a dictionary
        /// separate from the one used for "HipaaIssueType".
        /// </summary>
        public static List<string> GetAG_HipaaIssueTypeCategories(Issue.AG_HipaaIssueType issueType)
        {
            if (AG_HipaaIssueTypeCategoriesDict.ContainsKey(issueType))
                return AG_HipaaIssueTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetNetworkIssueTypeCategories(Issue.NetworkIssueType issueType)
        {
            if (NetworkIssueTypeCategoriesDict.ContainsKey(issueType))
                return NetworkIssueTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetBdrIssueTypeCategories(Issue.BdrIssueType issueType)
        {
            if (BdrIssueTypeCategoriesDict.ContainsKey(issueType))
                return BdrIssueTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetSecurityIssueTypeCategories(Issue.SecurityIssueType issueType)
        {
            if (SecurityIssueTypeCategoriesDict.ContainsKey(issueType))
                return SecurityIssueTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetExchangeIssueTypeCategories(Issue.ExchangeIssueType issueType)
        {
            if (ExchangeIssueTypeCategoriesDict.ContainsKey(issueType))
                return ExchangeIssueTypeCategoriesDict[issueType];

            return null;
        }

        /// <summary>
        /// The parameter is a GDPRIssueDetailType value even though it is named issueType. The
        /// dispatcher reaches this getter through the "GDPRIssueDetailType" prefix.
        /// </summary>
        public static List<string> GetGDPRIssueDetailTypeCategories(Issue.GDPRIssueDetailType issueType)
        {
            if (GDPRIssueDetailTypeCategoriesDict.ContainsKey(issueType))
                return GDPRIssueDetailTypeCategoriesDict[issueType];

            return null;
        }

        /// <summary>
        /// Reached through the "UKGDPRIssueDetailType" prefix. Its dictionary is separate from the
        /// one used by the GDPR getter above.
        /// </summary>
        public static List<string> GetUKGDPRIssueDetailTypeCategories(Issue.UKGDPRIssueDetailType issueType)
        {
            if (UKGDPRIssueDetailTypeCategoriesDict.ContainsKey(issueType))
                return UKGDPRIssueDetailTypeCategoriesDict[issueType];

            return null;
        }

        /// <summary>
        /// Reached through the "ISO27001IssueDetailType" prefix and keyed by that detail enum.
        /// </summary>
        public static List<string> GetISO27001IssueDetailTypeCategories(Issue.ISO27001IssueDetailType issueType)
        {
            if (ISO27001IssueDetailTypeCategoriesDict.ContainsKey(issueType))
                return ISO27001IssueDetailTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetCyberInsuranceIssueTypeCategories(Issue.CyberInsuranceIssueType issueType)
        {
            if (CyberInsuranceIssueTypeCategoriesDict.ContainsKey(issueType))
                return CyberInsuranceIssueTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetNistIssueTypeCategories(Issue.NistIssueType issueType)
        {
            if (NistIssueTypeCategoriesDict.ContainsKey(issueType))
                return NistIssueTypeCategoriesDict[issueType];

            return null;
        }

        /// <summary>
        /// The three CMMC getters each read their own dictionary. The dispatcher picks one of them
        /// by the exact prefix "CMMCLevel1IssueType", "CMMCLevel2IssueType" or
        /// "CMMCLevel3IssueType".
        /// </summary>
        public static List<string> GetCMMCLevel1IssueTypeCategories(Issue.CMMCLevel1IssueType issueType)
        {
            if (CMMCLevel1IssueTypeCategoriesDict.ContainsKey(issueType))
                return CMMCLevel1IssueTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetCMMCLevel2IssueTypeCategories(Issue.CMMCLevel2IssueType issueType)
        {
            if (CMMCLevel2IssueTypeCategoriesDict.ContainsKey(issueType))
                return CMMCLevel2IssueTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetCMMCLevel3IssueTypeCategories(Issue.CMMCLevel3IssueType issueType)
        {
            if (CMMCLevel3IssueTypeCategoriesDict.ContainsKey(issueType))
                return CMMCLevel3IssueTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetSQLIssueTypeCategories(Issue.SQLIssueType issueType)
        {
            if (SQLIssueTypeCategoriesDict.ContainsKey(issueType))
                return SQLIssueTypeCategoriesDict[issueType];

            return null;
        }

        public static List<string> GetMicrosoftCloudIssueTypeCategories(Issue.MicrosoftCloudIssueType issueType)
        {
            if (MicrosoftCloudIssueTypeCategoriesDict.ContainsKey(issueType))
                return MicrosoftCloudIssueTypeCategoriesDict[issueType];

            return null;
        }

        /// <summary>
        /// Reached only through the exact prefix "TELBEVANIssueType". As with the others, a parsed
        /// value without an entry gives null.
        /// </summary>
        public static List<string> GetTELBEVANIssueTypeCategories(Issue.TELBEVANIssueType issueType)
        {
            if (TELBEVANIssueTypeCategoriesDict.ContainsKey(issueType))
                return TELBEVANIssueTypeCategoriesDict[issueType];

            return null;
        }

        /// <summary>
        /// Reached through the "DataSecurityIssueType" prefix, the last case in the dispatcher's
        /// switch.
        /// </summary>
        public static List<string> GetDataSecurityIssueTypeCategories(Issue.DataSecurityIssueType issueType)
        {
            if (DataSecurityIssueTypeCategoriesDict.ContainsKey(issueType))
                return DataSecurityIssueTypeCategoriesDict[issueType];

            return null;
        }
    }
}
