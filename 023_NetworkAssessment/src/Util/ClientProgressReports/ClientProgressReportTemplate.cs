/*
 * Describes a report template: its name, the report it was derived from, who created and last
 * changed it and when, all stored as strings, and its list of sections. The parameterless
 * constructor gives each new template a fresh upper-case GUID string; the full constructor uses
 * the guid and section list passed in, keeping the caller's list object rather than a copy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NetworkAssessment.Util.ClientProgressReports
{
    [Serializable()]
    public class ClientProgressReportTemplate
    {
        public string TemplateGuid { get; set; }
        public string TemplateName = "";
        public string DerivedFromReportGuid = "";
        public string CreatedDate = "";
        public string CreatedBy = "";
        public string LastModified = "";
        public string LastModifiedBy = "";
        public List<ClientProgressReportSection> ClientProgressReportSections = new List<ClientProgressReportSection>();

        public ClientProgressReportTemplate()
        {
            this.TemplateGuid = System.Guid.NewGuid().ToString().ToUpper();
        }

        public ClientProgressReportTemplate(string templateName, string derivedFromReportGuid, string createdDate, string createdBy, string lastModified, string lastModifiedBy, string guid, List<ClientProgressReportSection> clientProgressReportSections)
        {
            this.TemplateName = templateName;
            this.DerivedFromReportGuid = derivedFromReportGuid;
            this.CreatedDate = createdDate;
            this.CreatedBy = createdBy;
            this.LastModified = lastModified;
            this.LastModifiedBy = lastModifiedBy;
            this.TemplateGuid = guid;
            this.ClientProgressReportSections = clientProgressReportSections;
        }
    }
}
