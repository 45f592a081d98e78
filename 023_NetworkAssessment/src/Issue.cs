/*
 * Holds constant strings for the Issue partial class: a category name, database keys for issue
 * title strings, SQL text for finding administrator accounts and non-server computers, dashboard
 * category labels, assessment display names, and two marker values.
 */
using ComplianceMonitor.Core;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Utility;

namespace NetworkAssessment
{
    public partial class Issue
    {
        public const string category = "Issue";

        #region cnv strings
        /// <summary>
        /// The database string data type key for Issues/ Action Plans / Opportunities
        /// </summary>
        private const string GDPRIssueTitles = "GDPR Issus Titile Strings";

        /// <summary>
        /// The database string data type key for Issues/ Action Plans / Opportunities, EN
        /// </summary>
        private const string GDPRIssueTitlesEN = "GDPR Issus Titile Strings - EN";
        #endregion cnv strings

        /// <summary>
        /// Selects every users row whose memberof text contains "domain admin" or
        /// "=Administrators"; SQLite's LIKE ignores ASCII case by default, so "Domain Admins" also
        /// matches.
        /// </summary>
        public const string TooManyDomainAdminsQuery = "select * from users where memberof like '%domain admin%' or memberof like '%=Administrators%'";
        /// <summary>
        /// This is a WHERE-clause fragment with no SELECT. A row with id &gt; 0 is left out when
        /// any of os, osVersionFromRegistry or caption contains both "win" and "server". For
        /// example, an os of "Windows Server 2019" is excluded, while "Windows 10" is kept.
        /// </summary>
        public const string UpToDateEndpointGetComputerIdsQuery = "id > 0 and not ((os like '%win%' and os like '%server%' and os not null) or (osVersionFromRegistry like '%win%' and osVersionFromRegistry like '%server%' and osVersionFromRegistry not null) or (caption like '%win%' and caption like '%server%' and caption not null))";
        /// <summary>
        /// Each dashboard category label shares the "NDPro-Dashboard-" prefix and differs only by
        /// area.
        /// </summary>
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_HARDWARE = "NDPro-Dashboard-Hardware";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_NETWORK = "NDPro-Dashboard-Network";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_MSEXCHANGE = "NDPro-Dashboard-MS Exchange";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_MSCLOUD = "NDPro-Dashboard-MS Cloud";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_MSTEAMS = "NDPro-Dashboard-MS Teams";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_PASSWORDS = "NDPro-Dashboard-Passwords";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_SECURITY = "NDPro-Dashboard-Security";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_SOFTWARE = "NDPro-Dashboard-Software";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_SQL = "NDPro-Dashboard-SQL";
        /// <summary>
        /// Display names for each assessment type.
        /// </summary>
        public const string NAM_STRING = "Network Assessment";
        public const string SAM_STRING = "Security Assessment";
        public const string EAM_STRING = "Exchange Assessment";
        public const string SQLAM_STRING = "SQL Server Assessment";
        public const string MCAM_STRING = "Microsoft Cloud Assessment";
        public const string BDRAM_STRING = "BDR Assessment";
        public const string TELBEVAN_STRING = "Cyberattack Risk Assessment";
        /// <summary>
        /// Paired marker values, KEEP and IGNORE, exposed as public constants.
        /// </summary>
        public const string KEEP = "KEEP";
        public const string IGNORE = "IGNORE";
        #region accountingDictionaries



        








        #endregion accountingDictionaries

    }
}
