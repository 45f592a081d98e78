/*
 * Writes the PCI DSS evidence for requirement 1.1.6, 1.2 and 1.2.1 into a Word document, using
 * answers from the survey list. Each AddReportSection appends a bookmark, a heading and a bordered
 * block of requirement and guidance text, so calling them in sequence sets the report's order. The
 * 1.1.6 section builds one port table per category of the external port worksheet through
 * AddExternalIpTable. That method passes three flags back by ref, and the flags choose the closing
 * verdict paragraphs. The 1.2.1 section needs both the verification survey and the compensating
 * controls worksheet to list unexamined devices and tabulate explicit deny rules.
 */
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Utility;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// Adds the requirement 1.1.6 evidence: open ports per external IP with their justification,
    /// insecure status and whether security features are documented.
    /// </summary>
    public static class DssSection1_1_6
    {
        /// <summary>
        /// Appends content to the end of doc in a fixed order. Only the first survey with the
        /// external port worksheet title is read; the other surveys are ignored.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.1.1.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.1.1.2 Business justification for use of all services, protocols and ports allowed", "Heading41", PciEvidence._defaultFontName);

            // The bordered block shows these paragraphs in the order they are added. The blank
            // paragraphs p2, p4 and p6 act as spacer lines between the requirement texts and the
            // guidance.
            List<Paragraph> p1 = new List<Paragraph>();

            Paragraph p = OfficeApiUtil.GetPCiDssRequirementParagraph("1.1.6", "Documentation and business justification for use of all services, protocols, and ports allowed, including documentation of security features implemented for those protocols considered to be insecure.", PciEvidence._defaultFontName);

            Paragraph p2 = new Paragraph();

            Paragraph p3 = OfficeApiUtil.GetPCiDssRequirementParagraph("1.1.6.a", "Verify that firewall and router configuration standards include a documented list of all services, protocols and ports, including business justification for each- for example, hypertext transfer protocol (HTTP) and Secure Sockets Layer (SSL), Secure Shell (SSH), and Virtual Private Network (VPN) protocols.", PciEvidence._defaultFontName);

            Paragraph p4 = new Paragraph();

            Paragraph p5 = OfficeApiUtil.GetPCiDssRequirementParagraph("1.1.6.b", "Identify insecure services, protocols, and ports allowed; and verify that security features are documented for each service.", PciEvidence._defaultFontName);

            Paragraph p6 = new Paragraph();

            Paragraph p7 = OfficeApiUtil.GetPCiDssGuidanceParagraph("PCI DSS Guidance: Compromises often happen due to unused or insecure service and ports, since these often have known vulnerabilities and many organizations don't patch vulnerabilities for the services, protocols, and ports they don't use (even though the vulnerabilities are still present). By clearly defining and documenting the services, protocols, and ports that are necessary for business, organizations can ensure that all other services, protocols, and ports are disabled or removed. If insecure services, protocols, or ports are necessary for business, the risk posed by use of these protocols should be clearly understood and accepted by the organization, the use of the protocol should be justified, and the security features that allow these protocols to be used securely should be documented and implemented. If these insecure services, protocols, or ports are not necessary for business, they should be disabled or removed.", PciEvidence._defaultFontName);

            p1.Add(p);
            p1.Add(p2);
            p1.Add(p3);
            p1.Add(p4);
            p1.Add(p5);
            p1.Add(p6);
            p1.Add(p7);

            OfficeApiUtil.AddBorderedTextBlock(doc, p1);
            OfficeApiUtil.AddEmptyParagraph(doc);
            OfficeApiUtil.AddParagraph(doc, "The list of open ports discovered during an external scan of the network are documented below along with their business justification.", HorizontalAlignmentType.Both);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // If no survey has this title, the section ends after the introductory sentence, with
            // no tables and no verdict paragraphs.
            Survey.Model.Survey portSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET);

            if (portSurvey != null)
            {
                // The flags start optimistic and AddExternalIpTable only ever sets or clears them,
                // so a finding in any category sticks for the whole section. They are independent:
                // a missing justification alone does not clear allDocumentedAndSecure.
                bool allDocumentedAndSecure = true;
                bool missingJustification = false;
                bool haveInsecure = false;

                for (int i = 0; i < portSurvey.Categories.Count; i++)
                {
                    Survey.Model.Category c = portSurvey.Categories[i];

                    // A blank paragraph separates consecutive IP tables, so none appears before
                    // the first table.
                    if (i != 0) OfficeApiUtil.AddEmptyParagraph(doc);

                    AddExternalIpTable(doc, c, ref allDocumentedAndSecure, ref missingJustification, ref haveInsecure);
                }

                // The red warning about missing justification is independent of the
                // secure/insecure verdict below, so both paths can print together.
                if (missingJustification)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    OfficeApiUtil.AddParagraph(doc, "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately; attention is required.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22, false, false, OfficeApiUtil.redRunColor);
                }

                // This is cleared only when an insecure port's security feature is not answered
                // "Yes". It stays true when no insecure ports exist at all.
                if (allDocumentedAndSecure)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    OfficeApiUtil.AddParagraph(doc, "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22, true);
                }
                else
                {
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    OfficeApiUtil.AddParagraph(doc, "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately; attention is required.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22, false, false, OfficeApiUtil.redRunColor);
                }

                // The extra confirmation appears only when at least one port was marked insecure
                // and every such port had its feature documented. With zero insecure ports, only
                // the general compliance statement is printed.
                if (haveInsecure && allDocumentedAndSecure)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    OfficeApiUtil.AddParagraph(doc, "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22, true);
                }
            }
        }
        /// <summary>
        /// Writes an "External IP Address" line for category c, then a four-column table with one
        /// row per tagged port topic. It sets missingJustification and haveInsecure to true and
        /// clears allDocumentedAndSecure as findings appear, and never resets any of them.
        /// </summary>
        public static void AddExternalIpTable(WordDocument doc, Category c, ref bool allDocumentedAndSecure, ref bool missingJustification, ref bool haveInsecure)
        {
            OfficeApiUtil.AddParagraph(doc, "External IP Address: " + c.Name, HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22, true);

            Table tbl1 = new Table(StandardBorderStyle.DoubleOutset);
            tbl1.Width = new Width(TableWidthUnit.Percent, 100);
            tbl1.CellLeftMargin = new Width(TableWidthUnit.FiftiethsOfAPercent, 50);
            tbl1.CellRightMargin = new Width(TableWidthUnit.FiftiethsOfAPercent, 50);
            tbl1.Layout = TableLayout.Fixed;

            // Column widths are percentages of the full-width table and sum to 100 (20 + 41 + 14 +
            // 25).
            int[] widths1 = { 20, 41, 14, 25 };
            Row r1 = OfficeApiUtil.AddRowToTable(tbl1, new string[] { "Port/Protocol", "Business Justification", "Insecure Protocol", "Security Feature Documented" }, HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22, false, false, widths1);
            OfficeApiUtil.AddTableHeadingRowRepeat(r1);

            HorizontalAlignmentType[] alignments = { HorizontalAlignmentType.Both, HorizontalAlignmentType.Both, HorizontalAlignmentType.Both, HorizontalAlignmentType.Both };
            string[] fontNames = { PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName };
            int[] fontSizes = { 22, 22, 22, 22 };
            // Only the first column (the port/protocol name) is bold in data rows. italicDatas
            // defaults to four false values.
            bool[] boldDatas = { true, false, false, false };
            bool[] italicDatas = new bool[4];

            // All four maps are keyed by topic id. data holds the display name, data2 the
            // justification, data3 the insecure answer and data4 the security-feature status. Only
            // keys in data produce rows, and each row looks up the other three maps by the same
            // key.
            Dictionary<string, string> data = new Dictionary<string, string>();
            Dictionary<string, string> data2 = new Dictionary<string, string>();
            Dictionary<string, string> data3 = new Dictionary<string, string>();
            Dictionary<string, string> data4 = new Dictionary<string, string>();
            foreach (Topic t in c.Topics)
            {
                try
                {
                    // A topic whose id ends in "a" holds the insecure-protocol answer for the port
                    // whose id is the same without that letter. For example, "P12a" maps to "P12".
                    if (t.Id.EndsWith("a"))
                    {
                        string nt = t.Id.Replace("a", "");
                        // The indexer assignment lets this answer replace the empty placeholder
                        // that the port's own topic stored earlier, instead of failing on an
                        // existing key.
                        data3[nt] = t.Response;

                        // This compare is case-sensitive, unlike the "NO" checks elsewhere, which
                        // use ToUpper. Only the exact text "Yes" marks the port insecure.
                        if (t.Response == "Yes")
                        {
                            haveInsecure = true;

                            // Only follow-ups of the first choice are scanned. Among those, the
                            // ones whose id ends in "b" carry the documented answer, and if
                            // several match, the last one wins. An exception on one follow-up is
                            // ignored and the scan continues.
                            foreach (var t2 in t.Choices[0].FollowUpTopics)
                            {
                                try
                                {
                                    if (t2.Id.EndsWith("b"))
                                    {
                                        if (t2.Response == "Yes")
                                        {
                                            data4[nt] = "Documented";
                                        }
                                        else
                                        {
                                            // Any answer other than "Yes", including empty or
                                            // null, counts as undocumented and turns the overall
                                            // verdict red.
                                            data4[nt] = "Undocumented";

                                            allDocumentedAndSecure = false;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        // Port topics without tags are skipped entirely and get no row in the
                        // table.
                        if (t.Tags != null && t.Tags.Count > 0)
                        {
                            string tag = t.Tags[0];

                            // Only lower-case protocol text is uppercased, so "443/tcp" shows as
                            // "443/TCP". Add throws on a duplicate id, and the outer catch logs
                            // that.
                            data.Add(t.Id, t.Name.Replace("tcp", "TCP").Replace("udp", "UDP"));
                            
                            // "No" in any letter case means no justification was given. Otherwise
                            // the justification text is taken from the first follow-up of the
                            // first choice.
                            if (t.Response.ToUpper() == "NO")
                            {
                                data2.Add(t.Id, "No justification provided");
                                missingJustification = true;
                            }
                            else
                            {
                                Topic followUp1 = t.Choices[0].FollowUpTopics[0];

                                if (String.IsNullOrEmpty(followUp1.Response))
                                {
                                    data2.Add(t.Id, "No justification provided");
                                    missingJustification = true;
                                }
                                else
                                {
                                    data2.Add(t.Id, followUp1.Response);
                                }
                            }

                            // Empty placeholders make sure the row lookups below find a key for
                            // ports that have no insecure answer.
                            data3.Add(t.Id, "");
                            data4.Add(t.Id, "");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure logs the exception and abandons the rest of this topic, so entries
                    // already added for it remain in the maps.
                    ReportLogger.Log("Error adding table: " + ex);
                }
            }

            // Rows follow the enumeration order of data, which Dictionary does not guarantee to be
            // insertion order.
            foreach (KeyValuePair<string, string> kp in data)
            {
                Row rx = OfficeApiUtil.AddRowToTable(tbl1, new string[] { kp.Value, data2[kp.Key], data3[kp.Key], data4[kp.Key] }, alignments, fontNames, fontSizes, boldDatas, italicDatas, widths1);

                // Cell indexes are zero-based. Index 1 is the justification column, and 2 and 3
                // are the insecure and documented columns, which turn red together.
                if (data2[kp.Key] == "No justification provided")
                {
                    OfficeApiUtil.SetCellTextColor(rx, 1, System.Drawing.Color.Red);
                }

                if (data4[kp.Key] == "Undocumented")
                {
                    OfficeApiUtil.SetCellTextColor(rx, 2, System.Drawing.Color.Red);
                    OfficeApiUtil.SetCellTextColor(rx, 3, System.Drawing.Color.Red);
                }
            }

            // The table is styled first and becomes part of the document only when it is appended
            // to the body.
            PciEvidence.ApplyBlueTableStyle(tbl1);

            doc.Body.Add(tbl1);
        }
    }

    /// <summary>
    /// Adds the requirement 1.2 introduction: a heading and bordered requirement, guidance and
    /// instruction text, with no survey data.
    /// </summary>
    public static class DssSection1_2
    {
        /// <summary>
        /// The surveys argument is not read, so the output is the same for any input.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.1.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.1.2 Build firewall and router configurations that restrict connections between untrusted networks and the cardholder data environment", "Heading31", PciEvidence._defaultFontName);

            List<Paragraph> p1 = new List<Paragraph>();

            Paragraph p = OfficeApiUtil.GetPCiDssRequirementParagraph("1.2", "Build firewall and router configurations that restrict connections between untrusted networks and any system components in the cardholder data environment.", PciEvidence._defaultFontName);

            Paragraph p2 = new Paragraph();

            Paragraph p3 = OfficeApiUtil.GetPCiDssGuidanceParagraph("PCI DSS Guidance: It is essential to install network protection between the internal, trusted network and any untrusted network that is external and/or out of the entity's ability to control or manage. Failure to implement this measure correctly results in the entity being vulnerable to unauthorized access by malicious individuals or software. For firewall functionality to be effective, it must be properly configured to control and/or limit traffic into and out of the entity's network."
            , PciEvidence._defaultFontName); 
            
            Paragraph p4 = new Paragraph();

            // The instruction is built as a plain paragraph, not through the guidance or
            // requirement helpers, so it carries the formatting passed here.
            Paragraph p5 = OfficeApiUtil.CreateParagraph("Instruction: Note: An \"untrusted network\" is any network that is external to the networks belonging to the entity under review, and/or which is out of the entity's ability to control or manage."
            , HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22, false, false);

            p1.Add(p);
            p1.Add(p2);
            p1.Add(p3);
            p1.Add(p4);
            p1.Add(p5);

            OfficeApiUtil.AddBorderedTextBlock(doc, p1);
        }
    }

    /// <summary>
    /// Adds the requirement 1.2.1 evidence: devices whose firewall configuration could not be
    /// examined, and explicit inbound/outbound deny rules per examined device.
    /// </summary>
    public static class DssSection1_2_1
    {
        /// <summary>
        /// Both the verification survey and the compensating controls worksheet must be present; if
        /// either is missing, only the static text is written.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.1.2.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.1.2.1 Restrict inbound and outbound to that which is necessary for the cardholder data environment", "Heading41", PciEvidence._defaultFontName);

            List<Paragraph> p1 = new List<Paragraph>();

            Paragraph p = OfficeApiUtil.GetPCiDssRequirementParagraph("1.2.1", "Restrict inbound and outbound traffic to that which is necessary for the cardholder data environment, and specifically deny all other traffic.", PciEvidence._defaultFontName);

            Paragraph p2 = OfficeApiUtil.GetPCiDssRequirementParagraph("1.2.1.a", "Examine firewall and router configuration standards to verify that they identify inbound and outbound traffic necessary for the cardholder data environment.", PciEvidence._defaultFontName);

            Paragraph p3 = OfficeApiUtil.GetPCiDssRequirementParagraph("1.2.1.b", "Examine firewall and router configurations to verify that inbound and outbound traffic is limited to that which is necessary for the cardholder data environment.", PciEvidence._defaultFontName);

            Paragraph p4 = OfficeApiUtil.GetPCiDssGuidanceParagraph("This requirement is intended to prevent malicious individuals from accessing the entity's network via unauthorized IP addresses or from using services, protocols, or ports in an unauthorized manner (for example, to send data they've obtained from within your network out to an untrusted server.) Implementing a rule that denies all inbound and outbound traffic that is not specifically needed helps to prevent inadvertent holes that would allow unintended and potentially harmful traffic in or out."
            , PciEvidence._defaultFontName);

            p1.Add(p);
            p1.Add(new Paragraph());
            p1.Add(p2);
            p1.Add(new Paragraph());
            p1.Add(p3);
            p1.Add(new Paragraph());
            p1.Add(p4);

            OfficeApiUtil.AddBorderedTextBlock(doc, p1);
            OfficeApiUtil.AddEmptyParagraph(doc);
            // This statement is printed before any survey data is read, whatever the answers turn
            // out to be.
            OfficeApiUtil.AddParagraph(doc, "Our company employs standards and practices that ensure only necessary traffic inbound and outbound is allowed to the cardholder data environment (CDE).", HorizontalAlignmentType.Both);
            OfficeApiUtil.AddEmptyParagraph(doc);

            Survey.Model.Survey verifySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            Survey.Model.Survey ccwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

            if (verifySurvey != null && ccwSurvey != null)
            {
                // Each "CDEFWCFG" topic stands for one device, and its first tag is used as the
                // device name in the list and in the table.
                List<Topic> fwcfgsTopics = SurveyHelper.GetTopicWithId(verifySurvey, "CDEFWCFG");

                List<string> noDataTopics = new List<string>();
                List<string> haveDataTopics = new List<string>();

                foreach (var t in fwcfgsTopics)
                {
                    // "No" in any letter case means the configuration could not be examined. Any
                    // other answer counts as examined.
                    if (t.Response.ToUpper() == "NO")
                    {
                        noDataTopics.Add(t.Tags[0]);
                    }
                    else
                    {
                        haveDataTopics.Add(t.Tags[0]);
                    }
                }

                if (noDataTopics.Count > 0)
                {
                    OfficeApiUtil.AddParagraph(doc, "We were unable to examine the firewall configurations of the following devices:", HorizontalAlignmentType.Both);

                    foreach (var t in noDataTopics)
                    {
                        // Each unexamined device name is written as a red list item.
                        PciEvidence.AddListParagraph(t, 0, true, "Red", doc);
                    }

                    OfficeApiUtil.AddEmptyParagraph(doc);
                }

                if (haveDataTopics.Count > 0)
                {
                    OfficeApiUtil.AddParagraph(doc, "The following firewall configurations were examined for outbound and inbound deny rules:", HorizontalAlignmentType.Both);

                    Table tbl1 = new Table(StandardBorderStyle.DoubleOutset);
                    tbl1.Width = new Width(TableWidthUnit.Percent, 100);
                    tbl1.CellLeftMargin = new Width(TableWidthUnit.FiftiethsOfAPercent, 50);
                    tbl1.CellRightMargin = new Width(TableWidthUnit.FiftiethsOfAPercent, 50);
                    tbl1.Layout = TableLayout.Fixed;

                    // The three column widths sum to 100 percent of the table width.
                    int[] widths1 = { 34, 33, 33 };
                    Row r1 = OfficeApiUtil.AddRowToTable(tbl1, new string[] { "Firewall", "Explicit Deny Inbound Rule", "Explicit Deny Outbound Rule" }, HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22, false, false, widths1);
                    OfficeApiUtil.AddTableHeadingRowRepeat(r1);

                    HorizontalAlignmentType[] alignments = { HorizontalAlignmentType.Both, HorizontalAlignmentType.Both, HorizontalAlignmentType.Both };
                    string[] fontNames = { PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName };
                    int[] fontSizes = { 22, 22, 22 };
                    // Only the first column, the firewall name, is bold in data rows.
                    bool[] boldDatas = { true, false, false, false };
                    bool[] italicDatas = new bool[4];

                    // Both maps are keyed by a topic's first tag and keep the first topic seen for
                    // each tag, so later duplicates are ignored. inboundData is filled from
                    // CCW_1_2_1_b and outboundData from CCW_1_2_1_a.
                    Dictionary<string, Topic> inboundData = new Dictionary<string, Topic>();
                    Dictionary<string, Topic> outboundData = new Dictionary<string, Topic>();
                    foreach (Topic t in SurveyHelper.GetTopicOrFollowupTopicWithId(ccwSurvey, "CCW_1_2_1_b"))
                    {
                        if (t.Tags != null && t.Tags.Count > 0)
                        {
                            string tag = t.Tags[0];

                            if (!inboundData.ContainsKey(tag))
                            {
                                inboundData.Add(tag, t);
                            }
                        }
                    }

                    foreach (Topic t in SurveyHelper.GetTopicOrFollowupTopicWithId(ccwSurvey, "CCW_1_2_1_a"))
                    {
                        if (t.Tags != null && t.Tags.Count > 0)
                        {
                            string tag = t.Tags[0];

                            if (!outboundData.ContainsKey(tag))
                            {
                                outboundData.Add(tag, t);
                            }
                        }
                    }

                    // Set whenever a "No" deny answer is covered by a compensating control; it
                    // decides whether the footnote is printed.
                    bool atLeastOneCompensating = false;

                    foreach (Topic tt in fwcfgsTopics)
                    {
                        // This uses the same "NO" test as the split above, so the rows correspond
                        // to the devices in haveDataTopics.
                        if (tt.Response.ToUpper() != "NO")
                        {
                            string tag = tt.Tags[0];

                            // Devices with an empty tag get no row.
                            if (tag == "") continue;

                            // Deny answers are matched by id and by this device's tag, and only
                            // the first match of each is used.
                            var explicitInboundDenies = SurveyHelper.GetTopicOrFollowupTopicWithIdAndTag(verifySurvey, "CDEFWCFG-DENYIN", tag);
                            var explicitOutboundDenies = SurveyHelper.GetTopicOrFollowupTopicWithIdAndTag(verifySurvey, "CDEFWCFG-DENYOUT", tag);

                            string r1a = explicitInboundDenies[0].Response;
                            string r1b = explicitOutboundDenies[0].Response;

                            // The columns hold the device tag, the inbound deny answer and the
                            // outbound deny answer.
                            Row rx = OfficeApiUtil.AddRowToTable(tbl1, new string[] { tag, r1a, r1b }, alignments, fontNames, fontSizes, boldDatas, italicDatas, widths1);
                            
                            // A missing inbound deny rule counts as compensated only when the
                            // worksheet has a non-empty response for this tag. If it is
                            // compensated, the cell gets a superscript asterisk; otherwise its
                            // text turns red.
                            if (r1a.ToUpper() == "NO")
                            {
                                bool hasCompensatingControl = false;

                                if (inboundData.ContainsKey(tag))
                                {
                                    var ccw1a = inboundData[tag];

                                    if (!String.IsNullOrEmpty(ccw1a.Response))
                                    {
                                        hasCompensatingControl = true;
                                    }
                                }

                                if (hasCompensatingControl)
                                {
                                    atLeastOneCompensating = true;

                                    try
                                    {
                                        // The asterisk is appended to the first paragraph of cell
                                        // 1. If the cell or paragraph cannot be reached, the cell
                                        // is left unmarked without an error.
                                        Cell cX = rx.Content[1] as Cell;
                                        Paragraph pX = cX.Content[0] as Paragraph;

                                        Run r = OfficeApiUtil.CreateRun("*", PciEvidence._defaultFontName, 22);
                                        r.VerticalAlignment = VerticalAlignment.Superscript;
                                        pX.Add(r);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                else
                                {
                                    OfficeApiUtil.SetCellTextColor(rx, 1, System.Drawing.Color.Red);
                                }
                            }

                            // The outbound check mirrors the inbound one, using outboundData and
                            // column 2.
                            if (r1b.ToUpper() == "NO")
                            {
                                bool hasCompensatingControl = false;

                                if (outboundData.ContainsKey(tag))
                                {
                                    var ccw2a = outboundData[tag];

                                    if (!String.IsNullOrEmpty(ccw2a.Response))
                                    {
                                        hasCompensatingControl = true;
                                    }
                                }

                                if (hasCompensatingControl)
                                {
                                    atLeastOneCompensating = true;

                                    try
                                    {
                                        Cell cX = rx.Content[2] as Cell;
                                        Paragraph pX = cX.Content[0] as Paragraph;

                                        Run r = OfficeApiUtil.CreateRun("*", PciEvidence._defaultFontName, 22);
                                        r.VerticalAlignment = VerticalAlignment.Superscript;
                                        pX.Add(r);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                else
                                {
                                    OfficeApiUtil.SetCellTextColor(rx, 2, System.Drawing.Color.Red);
                                }
                            }
                        }
                    }

                    PciEvidence.ApplyBlueTableStyle(tbl1);

                    doc.Body.Add(tbl1);

                    OfficeApiUtil.AddEmptyParagraph(doc);

                    // The footnote explaining the asterisk is added only when at least one cell
                    // received one.
                    if (atLeastOneCompensating)
                        OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Both);
                }
            }
        }
    }
}
