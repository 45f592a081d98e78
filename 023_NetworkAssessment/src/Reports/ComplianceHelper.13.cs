/*
 * Builds a Word table for one survey category that lists flagged ports with their business
 * justification, insecure-protocol answer and whether a security feature is documented. Each
 * method walks the category's topics once and fills four dictionaries keyed by topic id. It then
 * emits one row per flagged port topic, coloring missing justifications and undocumented features
 * red. The three ref flags only ever move one way (haveInsecure and missingJustification to true,
 * allDocumentedAndSecure to false), so the caller must set them first and they accumulate over
 * every category passed in. The two methods share this logic and differ in column widths and in
 * the helpers that build the table.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
        /// <summary>
        /// Appends a heading, an empty paragraph, the table and a trailing empty paragraph to the
        /// body, in that order. A port row needs an entry for its id in all four dictionaries, so
        /// the justification and the empty placeholders are stored along with the port, and the
        /// output loop can index them directly.
        /// </summary>
        public static void AddExternalIpTable(WordDocument doc, Category c, ref bool allDocumentedAndSecure, ref bool missingJustification, ref bool haveInsecure, Survey.Model.Survey.InFormModule module)
        {
            string key = "Section1_1_6";

            string externalIp = IL8NHelper._getstring(key, "S14", "External IP Address:");
            string portProtocol = IL8NHelper._getstring(key, "S15", "Port/Protocol");
            string justification = IL8NHelper._getstring(key, "S16", "Business Justification");
            string protocol = IL8NHelper._getstring(key, "S17", "Insecure Protocol");
            string feature = IL8NHelper._getstring(key, "S18", "Security Feature Documented");
            string documented = IL8NHelper._getstring(key, "S19", "Documented");
            string undocumented = IL8NHelper._getstring(key, "S20", "Undocumented");
            string noJust = IL8NHelper._getstring(key, "S21", "No justification provided");
            string yes = IL8NHelper._getstring(key, "S22", "yes");
            string no = IL8NHelper._getstring(key, "S23", "no");
            string noEntries = IL8NHelper._getstring(key, "S24", "No entries.");

            if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                key = "Section1_1_6";

                externalIp = IL8NHelper._getstring(key, "S14", "External IP Address:");
                portProtocol = IL8NHelper._getstring(key, "S15", "Port/Protocol");
                justification = IL8NHelper._getstring(key, "S16", "Business Justification");
                protocol = IL8NHelper._getstring(key, "S17", "Insecure Protocol");
                feature = IL8NHelper._getstring(key, "S18", "Security Feature Documented");
                documented = IL8NHelper._getstring(key, "S19", "Documented");
                undocumented = IL8NHelper._getstring(key, "S20", "Undocumented");
                noJust = IL8NHelper._getstring(key, "S21", "No justification provided");
                yes = IL8NHelper._getstring(key, "S22", "yes");
                no = IL8NHelper._getstring(key, "S23", "no");
            }

            // The heading joins the localized label and the category name with a space, e.g. label
            // "External IP Address:" and category name X give "External IP Address: X".
            OfficeWordAPIUtil.AddParagraphStyle(doc, externalIp + " " + c.Name, "Heading 3");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = OfficeWordAPIUtil.BasicTable();

            // The four widths add up to 100; entry i is used for the header cell and for every
            // data cell of column i, so the columns line up.
            int[] columnWidths = new int[] { 20, 41, 14, 25 };

            Cell cellPort = OfficeWordAPIUtil.CreateCell(portProtocol, HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "center");
            Cell cellJustification = OfficeWordAPIUtil.CreateCell(justification, HorizontalAlignmentType.Center, true, false, false, columnWidths[1], "center");
            Cell cellInsecureProtocol = OfficeWordAPIUtil.CreateCell(protocol, HorizontalAlignmentType.Center, true, false, false, columnWidths[2], "center");
            Cell cellFeatureDocumented = OfficeWordAPIUtil.CreateCell(feature, HorizontalAlignmentType.Center, true, false, false, columnWidths[3], "center");

            var r1 = new Row();

            r1.Add(cellPort);
            r1.Add(cellJustification);
            r1.Add(cellInsecureProtocol);
            r1.Add(cellFeatureDocumented);

            // The header goes in at row index 0; data rows later use index 1.
            Row headerRow = OfficeWordAPIUtil.AddHeaderRowToTable(table, r1, 0);
            OfficeWordAPIUtil.RowAddMargin(headerRow);

            // All four maps share the topic id as key; problemPorts alone decides which rows
            // appear, and the other three are looked up with the same key.
            var problemPorts = new Dictionary<string, string>();
            var justifications = new Dictionary<string, string>();
            var protocols = new Dictionary<string, string>();
            var features = new Dictionary<string, string>();

            // A topic either carries the insecure-protocol answer for an id (id ending in "a") or,
            // if it has tags, describes a flagged port; topics with neither are skipped. An
            // exception from one topic is logged and the loop goes on with the next, keeping
            // whatever that topic had already stored.
            foreach (var topic in c.Topics)
            {
                try
                {
                    if (topic.Id.EndsWith("a"))
                    {
                        // Replace strips every "a", not only the last one, so the key matches the
                        // port topic's id only if that id has no other "a"; e.g. "p7a" gives "p7".
                        string ip = topic.Id.Replace("a", "");

                        // The indexer overwrites the empty placeholder the port topic stored
                        // earlier; the raw response becomes the Insecure Protocol cell text.
                        protocols[ip] = topic.Response;

                        // Only the response is lowercased, so a match needs the localized yes
                        // value itself to be lower case. Any other answer leaves the features
                        // entry for this id unchanged.
                        if (topic.Response.ToLower() == yes)
                        {
                            haveInsecure = true;
                            // Only the first choice's follow-ups are scanned; if several ids end
                            // in "b", the last one decides the value. A failure in one follow-up
                            // is swallowed so the rest are still read.
                            foreach (var topicFeature in topic.Choices[0].FollowUpTopics)
                            {
                                try
                                {
                                    if (topicFeature.Id.EndsWith("b"))
                                    {
                                        if (topicFeature.Response.ToLower() == yes)
                                        {
                                            features[ip] = documented;
                                        }
                                        else
                                        {
                                            features[ip] = undocumented;
                                            // One undocumented feature in any category clears the
                                            // flag for the whole run, since nothing here sets it
                                            // back to true.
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
                    else if (topic.Tags != null && topic.Tags.Count > 0)
                    {
                        string value = topic.Tags[0];

                        // Add throws on a repeated id, which the outer catch logs. Lowercase "tcp"
                        // and "udp" in the name are upper-cased, e.g. "443/tcp" becomes "443/TCP".
                        problemPorts.Add(topic.Id, topic.Name.Replace("tcp", "TCP").Replace("udp", "UDP"));

                        // A "no" answer, or any other answer whose first follow-up on the first
                        // choice has a null or empty response, records the noJust text and sets
                        // missingJustification; otherwise that follow-up's text is the
                        // justification.
                        if (topic.Response.ToLower() == no)
                        {
                            justifications.Add(topic.Id, noJust);
                            missingJustification = true;
                        }
                        else
                        {
                            Topic child = topic.Choices[0].FollowUpTopics[0];

                            if (String.IsNullOrEmpty(child.Response))
                            {
                                justifications.Add(topic.Id, noJust);
                                missingJustification = true;
                            }
                            else
                            {
                                justifications.Add(topic.Id, child.Response);
                            }
                        }

                        // The empty placeholders let the output loop look up ports that have no
                        // matching "a" topic. Because these calls use Add, they expect the port
                        // topic to come before its "a" topic. If the "a" topic came first, Add
                        // throws here and the catch logs it.
                        protocols.Add(topic.Id, "");
                        features.Add(topic.Id, "");
                    }
                }
                catch (Exception ex)
                {
                    // The exception text, including its stack trace, goes to the report log, and
                    // the table is still produced from what was collected.
                    ReportLogger.Log("Error adding table: " + ex);
                }
            }

            // Each flagged port gets one data row. The cells are colored after the row has been
            // added to the table.
            foreach (KeyValuePair<string, string> va in problemPorts)
            {
                Cell cellPortValue = OfficeWordAPIUtil.CreateCell(va.Value, HorizontalAlignmentType.Center, false, false, false, columnWidths[0]);
                Cell cellJustificationValue = OfficeWordAPIUtil.CreateCell(justifications[va.Key], HorizontalAlignmentType.Center, false, false, false, columnWidths[1]);
                Cell cellInsecureProtocolValue = OfficeWordAPIUtil.CreateCell(protocols[va.Key], HorizontalAlignmentType.Center, false, false, false, columnWidths[2]);
                Cell cellFeatureDocumentedValue = OfficeWordAPIUtil.CreateCell(features[va.Key], HorizontalAlignmentType.Center, false, false, false, columnWidths[3]);

                var r2 = new Row();

                r2.Add(cellPortValue);
                r2.Add(cellJustificationValue);
                r2.Add(cellInsecureProtocolValue);
                r2.Add(cellFeatureDocumentedValue);

                OfficeWordAPIUtil.AddRowToTable(table, r2, 1);

                // Red text is chosen by comparing the cell text with the localized noJust string,
                // so a justification typed with exactly that text is also marked red.
                if (justifications[va.Key] == noJust)
                {
                    OfficeWordAPIUtil.ColorCellText(cellJustificationValue, "red");
                }
                // An undocumented feature marks both the protocol answer and the feature cell red;
                // Documented and the empty placeholders stay plain.
                if (features[va.Key] == undocumented)
                {
                    OfficeWordAPIUtil.ColorCellText(cellInsecureProtocolValue, "red");
                    OfficeWordAPIUtil.ColorCellText(cellFeatureDocumentedValue, "red");
                }
            }

            // A count of one means only the header row is present. A single no-entries row is
            // added then, so the table is never left with only a header.
            if (table.Content.Count == 1)
            {
                OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(table, OfficeWordAPIUtil.DefaultTableFontSize, noEntries);
            }

            // Styling runs only after all rows, including any no-entries row, are in place.
            OfficeWordAPIUtil.ApplyTableStyle(table, 0, true);

            // The table is added to the body only once it is complete, below the heading and empty
            // paragraph written earlier.
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
        /// <summary>
        /// Repeats AddExternalIpTable's topic walk, dictionaries, coloring and flag updates. Only
        /// the table creation, header and data rows go through the ReportModernUtil helpers with
        /// OfficeWordAPIUtil.ReportModernizationTableType, with other widths and no margin or style
        /// call.
        /// </summary>
        public static void AddExternalIpTableReportModernization(WordDocument doc, Category c, ref bool allDocumentedAndSecure, ref bool missingJustification, ref bool haveInsecure, Survey.Model.Survey.InFormModule module)
        {
            string key = "Section1_1_6";

            string externalIp = IL8NHelper._getstring(key, "S14", "External IP Address:");
            string portProtocol = IL8NHelper._getstring(key, "S15", "Port/Protocol");
            string justification = IL8NHelper._getstring(key, "S16", "Business Justification");
            string protocol = IL8NHelper._getstring(key, "S17", "Insecure Protocol");
            string feature = IL8NHelper._getstring(key, "S18", "Security Feature Documented");
            string documented = IL8NHelper._getstring(key, "S19", "Documented");
            string undocumented = IL8NHelper._getstring(key, "S20", "Undocumented");
            string noJust = IL8NHelper._getstring(key, "S21", "No justification provided");
            string yes = IL8NHelper._getstring(key, "S22", "yes");
            string no = IL8NHelper._getstring(key, "S23", "no");
            string noEntries = IL8NHelper._getstring(key, "S24", "No entries.");

            if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                key = "Section1_1_6";

                externalIp = IL8NHelper._getstring(key, "S14", "External IP Address:");
                portProtocol = IL8NHelper._getstring(key, "S15", "Port/Protocol");
                justification = IL8NHelper._getstring(key, "S16", "Business Justification");
                protocol = IL8NHelper._getstring(key, "S17", "Insecure Protocol");
                feature = IL8NHelper._getstring(key, "S18", "Security Feature Documented");
                documented = IL8NHelper._getstring(key, "S19", "Documented");
                undocumented = IL8NHelper._getstring(key, "S20", "Undocumented");
                noJust = IL8NHelper._getstring(key, "S21", "No justification provided");
                yes = IL8NHelper._getstring(key, "S22", "yes");
                no = IL8NHelper._getstring(key, "S23", "no");
            }

            OfficeWordAPIUtil.AddParagraphStyle(doc, externalIp + " " + c.Name, "Heading 3");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // These widths also add up to 100 and give the port and protocol columns a little more
            // room than the first layout.
            int[] columnWidths = new int[] { 23, 39, 16, 22 };

            Cell cellPort = OfficeWordAPIUtil.CreateCell(portProtocol, HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "center");
            Cell cellJustification = OfficeWordAPIUtil.CreateCell(justification, HorizontalAlignmentType.Center, true, false, false, columnWidths[1], "center");
            Cell cellInsecureProtocol = OfficeWordAPIUtil.CreateCell(protocol, HorizontalAlignmentType.Center, true, false, false, columnWidths[2], "center");
            Cell cellFeatureDocumented = OfficeWordAPIUtil.CreateCell(feature, HorizontalAlignmentType.Center, true, false, false, columnWidths[3], "center");

            var r1 = new Row();

            r1.Add(cellPort);
            r1.Add(cellJustification);
            r1.Add(cellInsecureProtocol);
            r1.Add(cellFeatureDocumented);

            // The header row goes in at index 0 with the same table type used at creation; no
            // margin call follows, unlike the first method.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, r1, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            var problemPorts = new Dictionary<string, string>();
            var justifications = new Dictionary<string, string>();
            var protocols = new Dictionary<string, string>();
            var features = new Dictionary<string, string>();

            // Same classification as above: "a" ids fill the protocol and feature answers under
            // the id with every "a" removed, and tagged topics add a port with its justification
            // and empty placeholders. Port topics must come before their "a" topic for the indexer
            // overwrite to take effect.
            foreach (var topic in c.Topics)
            {
                try
                {
                    if (topic.Id.EndsWith("a"))
                    {
                        string ip = topic.Id.Replace("a", "");

                        protocols[ip] = topic.Response;

                        if (topic.Response.ToLower() == yes)
                        {
                            haveInsecure = true;
                            foreach (var topicFeature in topic.Choices[0].FollowUpTopics)
                            {
                                try
                                {
                                    if (topicFeature.Id.EndsWith("b"))
                                    {
                                        if (topicFeature.Response.ToLower() == yes)
                                        {
                                            features[ip] = documented;
                                        }
                                        else
                                        {
                                            features[ip] = undocumented;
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
                    else if (topic.Tags != null && topic.Tags.Count > 0)
                    {
                        string value = topic.Tags[0];

                        problemPorts.Add(topic.Id, topic.Name.Replace("tcp", "TCP").Replace("udp", "UDP"));

                        if (topic.Response.ToLower() == no)
                        {
                            justifications.Add(topic.Id, noJust);
                            missingJustification = true;
                        }
                        else
                        {
                            Topic child = topic.Choices[0].FollowUpTopics[0];

                            if (String.IsNullOrEmpty(child.Response))
                            {
                                justifications.Add(topic.Id, noJust);
                                missingJustification = true;
                            }
                            else
                            {
                                justifications.Add(topic.Id, child.Response);
                            }
                        }

                        protocols.Add(topic.Id, "");
                        features.Add(topic.Id, "");
                    }
                }
                catch (Exception ex)
                {
                    ReportLogger.Log("Error adding table: " + ex);
                }
            }

            foreach (KeyValuePair<string, string> va in problemPorts)
            {
                Cell cellPortValue = OfficeWordAPIUtil.CreateCell(va.Value, HorizontalAlignmentType.Center, false, false, false, columnWidths[0]);
                Cell cellJustificationValue = OfficeWordAPIUtil.CreateCell(justifications[va.Key], HorizontalAlignmentType.Center, false, false, false, columnWidths[1]);
                Cell cellInsecureProtocolValue = OfficeWordAPIUtil.CreateCell(protocols[va.Key], HorizontalAlignmentType.Center, false, false, false, columnWidths[2]);
                Cell cellFeatureDocumentedValue = OfficeWordAPIUtil.CreateCell(features[va.Key], HorizontalAlignmentType.Center, false, false, false, columnWidths[3]);

                var r2 = new Row();

                r2.Add(cellPortValue);
                r2.Add(cellJustificationValue);
                r2.Add(cellInsecureProtocolValue);
                r2.Add(cellFeatureDocumentedValue);

                // Data rows use index 1 and the same table type as the header.
                ReportModernUtil.AddRowToTableReportModernization(table, r2, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                if (justifications[va.Key] == noJust)
                {
                    OfficeWordAPIUtil.ColorCellText(cellJustificationValue, "red");
                }
                if (features[va.Key] == undocumented)
                {
                    OfficeWordAPIUtil.ColorCellText(cellInsecureProtocolValue, "red");
                    OfficeWordAPIUtil.ColorCellText(cellFeatureDocumentedValue, "red");
                }
            }

            // An empty result still gets the no-entries row, added through the shared
            // OfficeWordAPIUtil helper rather than a ReportModernUtil one.
            if (table.Content.Count == 1)
            {
                OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(table, OfficeWordAPIUtil.DefaultTableFontSize, noEntries);
            }

            // Unlike the first method, no ApplyTableStyle call is made before the table is added
            // to the body.
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

    }
}
