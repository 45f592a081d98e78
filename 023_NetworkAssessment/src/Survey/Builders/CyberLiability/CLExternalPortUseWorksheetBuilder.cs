/*
 * Turns external vulnerability scan results into a port review survey: each scan becomes one
 * category named by its IP, holding one table topic with a row per detected port. Each row starts
 * with the port and protocol label, an empty business justification and "No" in both yes/no
 * columns for the reviewer to change. After all scans are added, every topic is made mandatory and
 * section numbers are filled.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Openvas.OpenVas7;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CyberLiability
{
    public class CLExternalPortUseWorksheetBuilder
    {
        public static NetworkAssessment.Survey.Model.Survey Generate(List<OpenVas7Scan> externalScans)
        {
            NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();
            survey.Name = CyberLiabilityConstants.TITLE_EXTERNALPORTUSEWORKSHEET;
            survey.Instructions = "";
            survey.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            survey.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.CyberLiability;
            // Categories follow the order of externalScans, and an empty list yields a survey with
            // no categories.
            foreach (OpenVas7Scan ovs in externalScans)
            {
                AddIpCategory(survey, ovs);
            }
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        private static void AddIpCategory(NetworkAssessment.Survey.Model.Survey survey, OpenVas7Scan externalScan)
        {
            Category ipCategory = new Category()
            {
                Name = externalScan.ip,
                Id = "clport_use_" + externalScan.ip,
                Enabled = true
            };
            Topic portReviewTopic = new Topic()
            {
                Name = "Port Use and Security Review",
                Id = "CLPORT_USE_TABLE_" + externalScan.ip,
                Style = SurveyHelper.TopicStyle.Table
            };
            portReviewTopic.Instructions = "During the external vulnerability scan, a set of listening ports were detected. In the table below, document the business justification for the ports. Also indicate whether the ports use a secure protocol.";
            portReviewTopic.Table = new InformTable();
            portReviewTopic.Table.Columns = new List<InformTableColumn>();
            // Port is the read-only key column, justification is free text, and the last two
            // columns offer Yes or No. Each row below adds four cells in this order.
            portReviewTopic.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "Port",
                IsKey = true
            });
            portReviewTopic.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Header = "Business Justification",
                IsRequired = false
            });
            portReviewTopic.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Protocol Secure",
                Choices = new List<string> { "Yes", "No" }
            });
            portReviewTopic.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Security Feature Documented",
                Choices = new List<string> { "Yes", "No" }
            });

            portReviewTopic.Table.Rows = new List<InformTableRow>();

            foreach (OpenVas7Port port in externalScan.GetPortList())
            {
                // Ports of zero or below are skipped, so such entries never become rows.
                if (port.Port <= 0)
                    continue;

                InformTableRow row = new InformTableRow();
                row.Cells = new List<InformTableCell>();
                string pro = port.Port.ToString();
                // The protocol suffix is chosen from the description. One containing "udp" in any
                // case, such as "DNS over UDP" for port 53, gives "53/UDP", and any other
                // non-empty description gives, for example, "443/TCP". An empty or null
                // description leaves the bare number "443".
                if (!string.IsNullOrEmpty(port.Description))
                {
                    if (port.Description.ToLower().Contains("udp"))
                        pro += "/UDP";
                    else
                        pro += "/TCP";
                }
                row.Cells.Add(new InformTableCell() { Value = pro });
                row.Cells.Add(new InformTableCell() { Value = "" });
                // Both yes/no columns default to "No", so an unreviewed port reads as not secure
                // and not documented.
                row.Cells.Add(new InformTableCell() { Value = "No" });
                row.Cells.Add(new InformTableCell() { Value = "No" });
                portReviewTopic.Table.Rows.Add(row);
            }

            ipCategory.Topics.Add(portReviewTopic);
            survey.Categories.Add(ipCategory);
        }
    }
}
