/*
 * Groups the report templates kept for one site name. Only the named constructor creates the
 * template list; the parameterless one leaves ClientProgressReportTemplates null, and both leave
 * LastModified null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NetworkAssessment.Util.ClientProgressReports
{
    [Serializable()]
    public class ClientProgressReportSite
    {
        public List<ClientProgressReportTemplate> ClientProgressReportTemplates { get; set; }
        public string SiteName;
        public string LastModified { get; set; }

        public ClientProgressReportSite(string siteName)
        {
            this.SiteName = siteName;
            this.ClientProgressReportTemplates = new List<ClientProgressReportTemplate>();
        }

        public ClientProgressReportSite() { }
    }
}
