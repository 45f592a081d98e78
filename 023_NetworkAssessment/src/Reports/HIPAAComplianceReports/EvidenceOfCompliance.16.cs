/*
 * Builds section 7 (Email) and section 8 (Wireless) of a Word compliance report, writing
 * paragraphs and tables straight into the shared WordDocument in the order the methods run.
 * Wireless adds its heading and then calls the 8.1, 8.2 and 8.3 subsection writers in that fixed
 * order. Each subsection opens with a bookmark, a heading and a bordered citation block, then adds
 * text chosen from answers in the site interview or the onsite survey. Subsection 8.1 also passes
 * wifi scan results and the exception list to AddWirelessSection. That method merges the scanned
 * networks by SSID, rates each by its encryption type and marks networks covered by an exception.
 */
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NLog;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;
using MindFusion.Gauges.WinForms;
using MindFusion.Gauges;
using System.Drawing.Drawing2D;
using System.Net;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using System.Security.Policy;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// Starts report section 7 with its bookmark and heading, then hands the rest of the
        /// section to ApplicationsAndDataCriticalityAnalysis, passing only the document, the
        /// assessment data and the computer identification survey.
        /// </summary>
        private static void Email(WordDocument doc, AssessmentData ad, global::NetworkAssessment.Survey.Model.Survey onsiteSurvey, ExchangeAssessment2 exchangeData, global::NetworkAssessment.Survey.Model.Survey computerIdentificationSurvey)
        {
            // The bookmark is added before the heading, so it sits at the very start of the
            // section.
            OfficeWordAPIUtil.AddBookmark("Email", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S345", "7 - Email"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            ApplicationsAndDataCriticalityAnalysis(doc, ad, computerIdentificationSurvey);
        }

        #region Wireless Methods

        /// <summary>
        /// Writes subsection 8.1: the citation block, the detected-networks table built by
        /// AddWirelessSection, and a guest wireless statement driven by two onsite survey choices.
        /// </summary>
        private static void WirelessAccessAuthorization(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey siteInterview, global::NetworkAssessment.Survey.Model.Survey onsiteSurvey, List<WifiScan> wifiScans, List<HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddBookmark("Wireless1", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S346", "8.1 - Access Authorization"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The citation is a bold run followed by plain detail text in one paragraph, wrapped
            // in a bordered block; the 8.2 and 8.3 writers open the same way.
            Paragraph fedReqParagraph = new Paragraph();
            Run fedReqHeader = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S347", "§164.308(a)(4)(ii)(B): "), true, false, false);
            Run fedReqDetails = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S348", "Access Authorization - Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism."), false, false, false);

            fedReqParagraph.Add(fedReqHeader);
            fedReqParagraph.Add(fedReqDetails);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { fedReqParagraph });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Stays empty when no topic carries a note; an empty note later splits into a single
            // empty entry.
            string note = string.Empty;

            // The site interview takes precedence, and onsiteSurvey is read for SI_W1002 only when
            // no site interview is supplied. Across matching topics the last non-empty note wins.
            if (siteInterview != null)
            {
                //get answer from site interview
                List<Topic> items = SurveyHelper.GetTopicWithId(siteInterview, "SI_W1002");

                foreach (Topic item in items)
                {
                    if (!string.IsNullOrEmpty(item.GetNote()))
                    {
                        note = item.GetNote();
                    }
                }
            }
            else
            {
                //get answer from onsite survey
                List<Topic> items = SurveyHelper.GetTopicWithId(onsiteSurvey, "SI_W1002");

                foreach (Topic item in items)
                {
                    if (!string.IsNullOrEmpty(item.GetNote()))
                    {
                        note = item.GetNote();
                    }
                }
            }

            var networksList = new List<string>();

            // Each line of the note becomes one entry; e.g. "Office\nClinic" gives two entries.
            // Only '\n' is split on, so a trailing '\r' stays on its line.
            string[] networks = note.Split('\n');
            foreach (string item in networks)
            {
                networksList.Add(item);
            }

            AddWirelessSection(doc, wifiScans, networksList, ccwIssue);

            #region guest wifi

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S349", "Guest Wireless"), HorizontalAlignmentType.Centered, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Both guest flags come only from onsiteSurvey, even when a site interview exists. The
            // ToUpper comparison makes "yes" and "Yes" count too; any other choice leaves a flag
            // false.
            bool guestWiFiNetwork = false;
            bool guestWiFiPHINetwork = false;

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1000").ToUpper() == "YES")
            {
                guestWiFiNetwork = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1001").ToUpper() == "YES")
            {
                guestWiFiPHINetwork = true;
            }

            if (!guestWiFiNetwork)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S350", "We do not offer guest wireless to visitors or patients."), HorizontalAlignmentType.Centered, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S351", "We do offer guest wireless to visitors or patients."), HorizontalAlignmentType.Centered, false, false, false);
            }

            // The same-network check only affects output when guest wireless is offered; if
            // OSS_WIFI1000 is not yes, the OSS_WIFI1001 answer is read but never shown.
            if (guestWiFiNetwork)
            {
                // Add empty line
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                if (!guestWiFiPHINetwork)
                {
                    // Built from three runs so the word "not" gets its own formatting; the
                    // paragraph is added directly to the body rather than through AddParagraph.
                    Paragraph paraGuestWifiYes = new Paragraph();
                    Run runGuestWifi1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S352", "Guest wireless is "), false, false, false);
                    Run runGuestWifiNot = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S353", "not"), false, false, true);
                    Run runGuestWifi2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S354", " on the same network as ePHI."), false, false, false);

                    paraGuestWifiYes.Add(runGuestWifi1);
                    paraGuestWifiYes.Add(runGuestWifiNot);
                    paraGuestWifiYes.Add(runGuestWifi2);

                    doc.Body.Add(paraGuestWifiYes);
                }
                else
                {
                    // Guest wireless sharing the ePHI network is written as a single red sentence.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S355", "Guest wireless is on the same network as ePHI."), HorizontalAlignmentType.Centered, true, false, false, "red", false);
                }
            }

            #endregion guest wifi
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes the intro sentence, the four-column SSID table and, when applicable, the
        /// exception footnote into assessmentDoc. A null wifiScans is treated as no scans and
        /// yields the "No wireless networks detected" row; a null ccwIssue turns off all exception
        /// marking.
        /// </summary>
        public static void AddWirelessSection(WordDocument assessmentDoc, List<WifiScan> wifiScans, List<string> userSpecifiedSsids, List<HIPAACCW> ccwIssue)
        {
            #region check for null

            if (wifiScans == null)
            {
                wifiScans = new List<WifiScan>();
            }

            #endregion check for null
            var wifiNetworksCounted = new List<string>();

            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S357", "The following wireless access points were detected.  Highlighted entries are SSID published by our company.  We discourage the use of all non-company wireless access points."), HorizontalAlignmentType.Centered, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Only the first network seen for each SSID is kept, so the Secured and Security
            // columns show the values from the first scan, interface and list entry that reported
            // that SSID.
            var ssidDictionary = new Dictionary<string, WifiNetwork>();
            foreach (var scan in wifiScans)
            {
                foreach (var wifiInterface in scan.interfaceList)
                {
                    foreach (var wifiNetwork in wifiInterface.networkList)
                    {
                        // The SSID is cleaned before it becomes a key, so raw names differing only
                        // in characters that CleanInvalidXmlChars changes merge into one row.
                        var cleanSsid = OfficeApiUtil.CleanInvalidXmlChars(wifiNetwork.ssid);
                        if (!ssidDictionary.ContainsKey(cleanSsid))
                        {
                            ssidDictionary.Add(cleanSsid, wifiNetwork);
                        }
                    }
                }
            }

            var table = OfficeWordAPIUtil.BasicTable();
            var widths = new int[] { 55, 15, 15, 15 };

            // The header widths add up to 100, matching the 100 given to the single spanning cell
            // used when nothing was detected.
            var ssidCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S358", "SSID"), HorizontalAlignmentType.Centered, true, false, false, 55);
            var securedCellHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S359", "Secured"), HorizontalAlignmentType.Centered, true, false, false, 15);
            var encryptionTypeCellHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S360", "Security"), HorizontalAlignmentType.Centered, true, false, false, 15);
            var riskLevelCellHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S361", "Risk Level"), HorizontalAlignmentType.Centered, true, false, false, 15);

            var headerRow = new Row();
            headerRow.Add(ssidCell);
            headerRow.Add(securedCellHeader);
            headerRow.Add(encryptionTypeCellHeader);
            headerRow.Add(riskLevelCellHeader);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow);

            // One superscript " *" run is created here and appended after the SSID of each row
            // marked as covered by an exception.
            Run starRun = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            starRun.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;
            
            List<string> ssidList = new List<string>();

            foreach (string key in ssidDictionary.Keys)
            {
                ssidList.Add(key);
            }

            // Sorting the keys lists SSIDs alphabetically, independent of scan order.
            ssidList.Sort();

            // Check for flagged wifi items (CCW flags).
            bool CCWFlagged2 = wifiNetworksCounted.Count > 0;
            bool resolvedOrMitigated2 = false;

            if (ccwIssue != null)
            {
                // True only when ccwIssue holds an entry with issueCodeId "InsecureWifi". This
                // guarantees that the Find calls below return that entry and that ccwIssue is not
                // null wherever the flag is tested.
                CCWFlagged2 = ccwIssue.Exists(x => x.issueCodeId == "InsecureWifi");
            }

            // The no-networks row appears only when no SSID was collected. If every collected SSID
            // is empty, the loop skips them all and the table keeps just its header row.
            if (ssidList.Count == 0)
            {
                var tableRow = new Row();
                var networkCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S362", "No wireless networks detected"), HorizontalAlignmentType.Centered, false, true, false, 100);
                networkCell.GridSpan = 4;
                tableRow.Add(networkCell);

                OfficeWordAPIUtil.AddRowToTable(table, tableRow);
            }
            else
            {
                int counter = 0;

                foreach (var ssid in ssidList)
                {
                    var ssidText = ssid;
                    // Reset for each SSID, so a mitigated network does not carry its marking over
                    // to the next row.
                    resolvedOrMitigated2 = false;

                    if (ssid == "")
                    {
                        continue;
                    }

                    if (CCWFlagged2)
                    {
                        HIPAAIssueUtil.HIPAACCW InsecureWifi2 = ccwIssue.Find(x => x.issueCodeId == "InsecureWifi");

                        // A resolved issue, or one with blanket text, covers every SSID. Otherwise
                        // a row is marked only by a sub-item named exactly "Insecure Wireless - "
                        // plus this SSID that has mitigatesText; e.g. for SSID "Lobby", "Insecure
                        // Wireless - Lobby" with mitigatesText set marks the row, and the same
                        // sub-item with null mitigatesText does not.
                        if (InsecureWifi2.resolved || InsecureWifi2.blanketText != null)
                        {
                            resolvedOrMitigated2 = true;
                        }
                        else
                        {
                            resolvedOrMitigated2 = InsecureWifi2.subItems.Exists(x => (x.subItem == "Insecure Wireless - " + ssidText && x.mitigatesText != null));
                        }
                    }

                    // Risk comes from a case-insensitive substring test, with "open" checked
                    // before "wep": "Open" gives High, "WEP" gives Medium, and "WPA2-Personal"
                    // gives Low.
                    string riskLevel;
                    if (ssidDictionary[ssid].encryptionType.ToLower().IndexOf("open") >= 0)
                    {
                        riskLevel = "High";
                    }
                    else if (ssidDictionary[ssid].encryptionType.ToLower().IndexOf("wep") >= 0)
                    {
                        riskLevel = "Medium";
                    }
                    else
                    { riskLevel = "Low"; }

                    var tableRow = new Row();

                    var networkCell = new Cell();
                    // Only High or Medium rows that are covered get the bold SSID with the star; a
                    // covered Low row is shown like any other row.
                    if (resolvedOrMitigated2 && (riskLevel == "High" | riskLevel == "Medium"))
                    {
                        Paragraph paraSpecialText = new Paragraph();
                        Run runComputerDefaultCredentialCCW = OfficeWordAPIUtil.CreateRun(ssidText, true, false, false);
                        paraSpecialText.Add(runComputerDefaultCredentialCCW);

                        paraSpecialText.Add(starRun);

                        networkCell.Add(paraSpecialText);
                    }
                    else
                    {
                        networkCell.Add(OfficeWordAPIUtil.CreateParagraph(ssidText, HorizontalAlignmentType.Centered, true, false, false));
                    }

                    var securedCell = new Cell();
                    // Secured shows Yes or No from securityEnabled, while Security shows the raw
                    // encryptionType text unchanged.
                    securedCell.Add(OfficeWordAPIUtil.CreateParagraph((ssidDictionary[ssid].securityEnabled ? "Yes" : "No"), HorizontalAlignmentType.Centered, true, false, false));

                    var encryptionTypeCell = new Cell();
                    encryptionTypeCell.Add(OfficeWordAPIUtil.CreateParagraph(ssidDictionary[ssid].encryptionType, HorizontalAlignmentType.Centered, true, false, false));

                    var riskLevelCell = new Cell();
                    riskLevelCell.Add(OfficeWordAPIUtil.CreateParagraph(riskLevel, HorizontalAlignmentType.Centered, true, false, false));

                    tableRow.Add(networkCell);
                    tableRow.Add(securedCell);
                    tableRow.Add(encryptionTypeCell);
                    tableRow.Add(riskLevelCell);

                    OfficeWordAPIUtil.AddRowToTable(table, tableRow, 1);

                    // Exception coloring takes precedence over risk coloring, and Low rows are
                    // left uncolored.
                    if (resolvedOrMitigated2 && (riskLevel == "High" | riskLevel == "Medium"))
                    {
                        OfficeWordAPIUtil.ColorRowText(tableRow, "ccw");
                    }
                    else if (riskLevel == "High")
                    {
                        OfficeWordAPIUtil.ColorRowText(tableRow, "high");
                    }
                    else if (riskLevel == "Medium")
                    {
                        OfficeWordAPIUtil.ColorRowText(tableRow, "medium");
                    }

                    counter++;
                }
            }
            // Text size is set once after all rows exist, and only then is the table appended to
            // the body.
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);

            // Add explanation for CCW flags at the end of the section
            bool resolvedOrMitigated3 = false;
            if (ccwIssue != null)
            {
                if (CCWFlagged2)
                {
                    HIPAAIssueUtil.HIPAACCW InsecureWifi2 = ccwIssue.Find(x => x.issueCodeId == "InsecureWifi");

                    if (InsecureWifi2.resolved || InsecureWifi2.blanketText != null)
                    {
                        resolvedOrMitigated3 = true;
                    }
                    else
                    {
                        resolvedOrMitigated3 = InsecureWifi2.subItems.Exists(x => (x.mitigatesText != null));
                    }
                }
            }
            if (CCWFlagged2 && resolvedOrMitigated3)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                // Printed in the "ccw" color so it matches the rows it explains.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Centered, false, false, false, "ccw", true);
            }
        }

        /// <summary>
        /// Writes subsection 8.2, stating how long ago the employee and vendor wireless keys were
        /// changed and highlighting the sentence when the age falls in a listed range.
        /// </summary>
        private static void WirelessAccessEstablishment(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey siteInterview, global::NetworkAssessment.Survey.Model.Survey onsiteSurvey)
        {
            OfficeWordAPIUtil.AddBookmark("Wireless2", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S364", "8.2 - Access Establishment & Modification"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph fedReqParagraph = new Paragraph();
            Run fedReqHeader = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S365", "§164.308(a)(4)(ii)(c): "), true, false, false);
            Run fedReqDetails = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S366", "Implement policies and procedures that, based upon the entity's access authorization policies, establish, document, review, and modify a user's right of access to a workstation, transaction, program, or process."), false, false, false);

            fedReqParagraph.Add(fedReqHeader);
            fedReqParagraph.Add(fedReqDetails);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { fedReqParagraph });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            string note = string.Empty;

            // From the site interview, the last non-empty SI_W1000 note wins, and "<Not Defined>"
            // is used when none exists. From the onsite survey, the Response of the last returned
            // topic is used whether or not it is empty, with no default.
            if (siteInterview != null)
            {
                //get answer from site interview
                List<Topic> items = SurveyHelper.GetTopicWithId(siteInterview, "SI_W1000");

                foreach (Topic item in items)
                {
                    if (!string.IsNullOrEmpty(item.GetNote()))
                    {
                        note = item.GetNote();
                    }
                }

                if (string.IsNullOrEmpty(note))
                {
                    note = "<Not Defined>";
                }
            }
            else
            {
                //get answer from onsite survey
                List<Topic> items = SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSurvey, "SI_W1000");
                foreach (Topic item in items)
                {
                    note = item.Response;
                }
            }

            // All four flags come from onsiteSurvey, regardless of which source supplied the note.
            bool guestWiFiNetwork = false;
            bool PHINetwork = false;
            bool noWiFiNetwork = false;
            bool guestWiFiPHINetwork = false;

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1000").ToUpper() == "YES")
            {
                guestWiFiNetwork = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1002").ToUpper() == "YES")
            {
                PHINetwork = true;
            }

            // Set only when the survey reports neither a guest network nor a network for ePHI.
            if (!guestWiFiNetwork && !PHINetwork)
            {
                noWiFiNetwork = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_WIFI1001").ToUpper() == "YES")
            {
                guestWiFiPHINetwork = true;
            }

            // The list includes the empty string, so an unanswered key age is flagged like an old
            // one. Every listed range starts at 30 days or more.
            List<string> dateRange = new List<string>
                {
                    "", "30-44 days", "45-59 days", "60-89 days", "90+ days"
                };

            // Check for flagged wifi items.
            bool UnchangedWifiPasswords = false;
            // Checked only when an ePHI network exists; e.g. "45-59 days" is flagged, while "<Not
            // Defined>" is not in the list and is not flagged.
            if (PHINetwork)
            {
                if (dateRange.Contains(note))
                {
                    UnchangedWifiPasswords = true;
                }
            }

            // Prepare some settings for highlighting cells as stop (and its Color)
            RunContentColor colorStop = new RunContentColor(OfficeWordAPIUtil.Stop);

            // Start creating the report paragraphs
            if (PHINetwork)
            {
                // Never changed, so highlighting in the default case depends only on
                // UnchangedWifiPasswords.
                bool bHighlightCell = true;
                switch (note)
                {
                    // Reaching this case means PHINetwork is true and the note is "", which is in
                    // dateRange, so this sentence is always written in the stop color.
                    case "":
                        {
                            Paragraph noWifiPassword = new Paragraph();
                            Run noWifiPasswordText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S476", "The time the employee and vendor wireless keys were last changed was not noted."), false, false, false);
                            if (UnchangedWifiPasswords)
                            {
                                noWifiPasswordText.Color = colorStop;
                                noWifiPasswordText.Bold = ExtendedBoolean.False;
                            }
                            noWifiPassword.Add(noWifiPasswordText);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            doc.Body.Add(noWifiPassword);
                            break;
                        }
                    default:
                        {
                            Paragraph paraWifiPassword = new Paragraph();
                            Run runWifiPassword1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S477", "The employee and vendor wireless keys were last changed "), false, false, false);
                            // The note is inserted verbatim, giving e.g. "90+ days ago", or "<Not
                            // Defined> ago" when the site interview had no answer.
                            Run runWifiPassword2 = OfficeWordAPIUtil.CreateRun(note + " ago", true, false, true);
                            Run runWifiPassword3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S144", "."), false, false, false);

                            // All three runs get the stop color with bold cleared, so the whole
                            // sentence reads in one highlight.
                            if (UnchangedWifiPasswords && bHighlightCell)
                            {
                                runWifiPassword1.Color = colorStop;
                                runWifiPassword1.Bold = ExtendedBoolean.False;
                                runWifiPassword2.Color = colorStop;
                                runWifiPassword2.Bold = ExtendedBoolean.False;
                                runWifiPassword3.Color = colorStop;
                                runWifiPassword3.Bold = ExtendedBoolean.False;
                            }
                            
                            paraWifiPassword.Add(runWifiPassword1);
                            paraWifiPassword.Add(runWifiPassword2);
                            paraWifiPassword.Add(runWifiPassword3);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            doc.Body.Add(paraWifiPassword);

                            break;
                        }
                }
            }
            else if (!noWiFiNetwork)
            { 
                // Reached when only guest wireless is reported, so the report says no employee and
                // vendor network exists.
                Paragraph paraNoGuest = new Paragraph();
                Run runNoGuest = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S478", "We do not employ a wireless network for employees and vendors."), false, false, false);
                paraNoGuest.Add(runNoGuest);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(paraNoGuest);
            }


            // Kept as a separate if, yet noWiFiNetwork implies PHINetwork is false and rules out
            // the else-if above, so each case writes exactly one of the three statements.
            if (noWiFiNetwork)
            {
                Paragraph paraNoWifi = new Paragraph();
                Run runNoWifi = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S479", "No wireless networks have been identified as being accessed by computers on the network."), false, false, false);
                paraNoWifi.Add(runNoWifi);

                doc.Body.Add(paraNoWifi);
            }
        }

        /// <summary>
        /// Writes subsection 8.3, stating whether the wireless key was changed after the latest
        /// high risk employee termination, or that no employee and vendor wireless exists.
        /// </summary>
        private static void WirelessWorkforceSecurity(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey siteInterview, global::NetworkAssessment.Survey.Model.Survey onsiteSurvey)
        {
            OfficeWordAPIUtil.AddBookmark("Wireless3", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S370", "8.3 - Workforce Security"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // "45 C.F.R. § 164.308(a)(3)(ii)(C)", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of a workforce member ends or as required by determinations made as specified in paragraph (a)(3)(ii)(b)."
            Paragraph fedReqParagraph = new Paragraph();
            Run fedReqHeader = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S371", "§164.308(a)(3)(ii)(c): "), true, false, false);
            Run fedReqDetails = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S372", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of a workforce member ends or as required by determinations made as specified in paragraph (a)(3)(ii)(b)."), false, false, false);

            fedReqParagraph.Add(fedReqHeader);
            fedReqParagraph.Add(fedReqDetails);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { fedReqParagraph });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            bool guestWiFiPHINetwork = false;

            // The two sources decide the flag differently. With a site interview, any non-empty
            // SI_W1001 note sets it, whatever the text. Otherwise the last non-empty OSS_WIFI1002
            // note decides: "YES" in any case sets it, and any other text clears it.
            if (siteInterview != null)
            {
                //get answer from site interview
                List<Topic> items = SurveyHelper.GetTopicOrFollowupTopicWithId(siteInterview, "SI_W1001");

                // If not null or empty, set to Yes
                foreach (Topic item in items)
                {
                    if (!string.IsNullOrEmpty(item.GetNote()))
                    {
                        guestWiFiPHINetwork = true;
                    }
                }
            }
            else
            {
                //get answer from onsite survey
                List<Topic> items = SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSurvey, "OSS_WIFI1002");

                foreach (Topic item in items)
                {
                    if (!string.IsNullOrEmpty(item.GetNote()))
                    {
                        var note = item.GetNote();

                        if (note.ToUpper() == "YES")
                        {
                            guestWiFiPHINetwork = true;
                        }
                        else
                        {
                            guestWiFiPHINetwork = false;
                        }
                    }
                }
            }

            if (guestWiFiPHINetwork)
            {
                // Read again as the last non-empty SI_W1001 note, taken from the site interview if
                // present and from the onsite survey otherwise.
                string wifiPasswordResult = string.Empty;
                if (siteInterview != null)
                {
                    //get answer from site interview
                    List<Topic> items = SurveyHelper.GetTopicOrFollowupTopicWithId(siteInterview, "SI_W1001");

                    foreach (Topic item in items)
                    {
                        if (!string.IsNullOrEmpty(item.GetNote()))
                        {
                            wifiPasswordResult = item.GetNote();
                        }
                    }
                }
                else
                {
                    //get answer from onsite survey
                    List<Topic> items = SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSurvey, "SI_W1001");

                    foreach (Topic item in items)
                    {
                        if (!string.IsNullOrEmpty(item.GetNote()))
                        {
                            wifiPasswordResult = item.GetNote();
                        }
                    }
                }

                // "NO" is written as the key having been changed, and "YES" as a red sentence
                // saying it has not. The comparison ignores case, and any other answer, including
                // an empty one, adds nothing after the citation block.
                if (wifiPasswordResult.ToUpper() == "NO")
                {
                    Paragraph paraWifiPassword = new Paragraph();
                    Run runWifiPassword1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S373", "The wireless key "), false, false, false);
                    Run runWifiPassword2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S374", "has been changed"), false, false, true);
                    Run runWifiPassword3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S375", " since the latest high risk employee termination."), false, false, false);
                    paraWifiPassword.Add(runWifiPassword1);
                    paraWifiPassword.Add(runWifiPassword2);
                    paraWifiPassword.Add(runWifiPassword3);

                    doc.Body.Add(paraWifiPassword);
                }
                else if (wifiPasswordResult.ToUpper() == "YES")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S376", "The wireless key has not been changed since the latest high risk employee termination."), HorizontalAlignmentType.Centered, true, false, false, "red", false);
                }
            }
            else
            {
                // Written whenever the flag above stayed false, including when no topic had a
                // note.
                Paragraph paraNoGuest = new Paragraph();
                Run runNoGuest = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S472", "We do not provide wireless to employees or vendors."), false, false, false);
                paraNoGuest.Add(runNoGuest);
                
                doc.Body.Add(paraNoGuest);
            }
        }

        /// <summary>
        /// Writes the section 8 heading and then the three subsections in fixed order, with an
        /// empty paragraph between them. Each subsection adds its own bookmark, Wireless1 through
        /// Wireless3, under this section's "Wireless" bookmark.
        /// </summary>
        private static void Wireless(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey siteInterview, global::NetworkAssessment.Survey.Model.Survey onsiteSurvey, List<WifiScan> wifiScans, List<HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddBookmark("Wireless", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S377", "8 - Wireless"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            WirelessAccessAuthorization(doc, siteInterview, onsiteSurvey, wifiScans, ccwIssue);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            WirelessAccessEstablishment(doc, siteInterview, onsiteSurvey);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            WirelessWorkforceSecurity(doc, siteInterview, onsiteSurvey);
        }

        #endregion Wireless Methods
    }
}
