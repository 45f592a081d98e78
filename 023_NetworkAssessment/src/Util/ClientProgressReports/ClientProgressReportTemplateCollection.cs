/*
 * Top-level container for the sites and their templates; construction starts an empty site list
 * and stamps LastModified with the current UTC time, formatted by the current culture.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NetworkAssessment.Util.ClientProgressReports
{
    [Serializable()]
    public class ClientProgressReportTemplateCollection
    {
        public List<ClientProgressReportSite> ClientProgressReportSites { get; set; }
        public string LastModified { get; set; }

        public ClientProgressReportTemplateCollection()
        {
            this.ClientProgressReportSites = new List<ClientProgressReportSite>();
            this.LastModified = DateTime.UtcNow.ToString();
        }

        /// <summary>
        /// Compares names with ==, so the match is exact and case-sensitive; returns true at the
        /// first matching site.
        /// </summary>
        public bool containsSite(string siteName)
        {
            foreach (ClientProgressReportSite crs in ClientProgressReportSites)
            {
                if (crs.SiteName == siteName)
                {
                    return (true);
                }
            }

            return (false);
        }
    }
}
