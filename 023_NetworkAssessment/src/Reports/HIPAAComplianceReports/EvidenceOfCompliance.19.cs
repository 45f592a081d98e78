/*
 * Writes the Word report section on Business Associate Agreements for cloud sync folder services,
 * as one part of the class that builds the evidence-of-compliance document. It adds a numbered
 * heading, a bordered regulation excerpt, and then either a one-line notice or a table. The table
 * is built from two compliance issue records (SyncFolderBA and SyncFoldersEphi) and a computer
 * identification survey. The issue records decide which services need an agreement and whether
 * each one is mitigated, and survey tags supply the computer IDs whose names are matched against
 * those records. Everything is appended to the passed document in call order, so it lands wherever
 * the caller has reached.
 */
using Autofac;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using DataTable = System.Data.DataTable;
namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
	public partial class EvidenceOfCompliance
	{
		/// <summary>
		/// Appends the whole section to doc; onsiteSurvey is not read here, and ad is used only to
		/// turn survey computer IDs into names.
		/// </summary>
		private static void BusinessAssociateContractsForSyncFolders(Independentsoft.Office.Word.WordDocument doc, AssessmentData ad, Survey.Model.Survey onsiteSurvey, Survey.Model.Survey computerIdentificationSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
		{

			// The subsection number moves from 4 to 5 when either fax flag held by the class is
			// set, so the heading reads "9.4" or "9.5".
			var sectionSection = 4;
			if (sendeFax || receiveeFax)
			{
				sectionSection = 5;
			}

			OfficeWordAPIUtil.AddBookmark("Business5", doc);
			OfficeWordAPIUtil.AddParagraphStyle(doc, "9." + sectionSection + IL8NHelper._getstring(_category,"S409"," - Business Associate Agreements for Sync folders (DropBox, Box, Google Drive, etc.)"), "Heading 2");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				var para = new Paragraph();
				var title = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S410","§164.308(b)(1): "), true, false, false);
				var title1 = IL8NHelper._getstring(_category, "S411", "Business Associate Agreements and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in ");
				var title2 = IL8NHelper._getstringSectional(_category, "S4110",  "§160.103. The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with ");
				var title3 = IL8NHelper._getstringSectional(_category, "S41100", "§164.314(a)(1) standards.");
				var title4 = title1 + title2 + title3;
				var content = OfficeWordAPIUtil.CreateRun(title4, false, false, false);
				para.Add(title);
				para.Add(content);
				OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { para });

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				var needsBaaSyncFolder = false;
				var isBlanketEPHI = false;
				var needsBaaSyncFolderMaskToBAAAnswer = new Dictionary<string, bool>(); // dropbox => BA Agreement True/False 

				if (ccwIssue != null)
				{
					// When ccwIssue is null both flags stay false, which later selects the "none
					// detected" notice.
					needsBaaSyncFolder = ccwIssue.Exists(x => x.issueCodeId == "SyncFolderBA");
					isBlanketEPHI = ccwIssue.Exists(x => x.issueCodeId == "SyncFoldersEphi");
				}

				if (needsBaaSyncFolder)
				{
					// Every subItem of the SyncFolderBA issue maps to true if the issue as a whole
					// has blanket text or is resolved; otherwise each one maps to whether it has
					// its own mitigation text. Dictionary.Add throws if a subItem appears twice.
					var usingSyncFolders = ccwIssue.Find(x => x.issueCodeId == "SyncFolderBA");
					foreach (var mitigates in usingSyncFolders.subItems)
					{
						if (usingSyncFolders.blanketText != null || usingSyncFolders.resolved)
						{
							needsBaaSyncFolderMaskToBAAAnswer.Add(mitigates.subItem, true);
						}
						else
						{
							needsBaaSyncFolderMaskToBAAAnswer.Add(mitigates.subItem,
								(mitigates.mitigatesText != null));
						}
					}
				}

				// The empty default is only replaced when SyncFoldersEphi exists, and the table
				// branch below runs only in that case, so the default's subItems are never
				// searched.
				var epiblank = new HIPAAIssueUtil.HIPAACCW();
				if (isBlanketEPHI)
				{
					epiblank =
						ccwIssue.Find(x => x.issueCodeId == "SyncFoldersEphi");
				}

				// Maps the integer tag of each survey answer to its response; only the keys are
				// used later, as computer IDs for ad.GetComputerDetails.
				var computerName = new Dictionary<int, string>();
				var isTable = SurveyHelper.IsSurveyTabular(computerIdentificationSurvey);
				if (isTable)
				{
					foreach (
						var topic in
						SurveyHelper.GetTopicsWithStyle(computerIdentificationSurvey,
							SurveyHelper.TopicStyle.Table))
					{
						foreach (var row in SurveyHelper.GetRowsWithResponse(topic, 5))
						{
							if (row.Row.Tags.Count < 1) continue;
							var tag = row.Row.Tags[0].ToString();
							// A tag that is not an integer makes Convert.ToInt32 throw, and the
							// empty catch skips that row; the first response seen for an ID is
							// kept.
							try
							{
								var data = Convert.ToInt32(tag);
								if (!computerName.ContainsKey(data))
								{
									computerName.Add(data, row.Response);
								}
							}
							catch (Exception)
							{
							}
						}
					}
				}
				else
				{
					// Non-tabular surveys store the same ID tag on each topic with id CI_1000, and
					// the selected choice stands in for the row response.
					foreach (var topic in SurveyHelper.GetTopicWithId(computerIdentificationSurvey, "CI_1000"))
					{
						if (topic.Tags.Count < 1) continue;
						var tag = topic.Tags[0];
						try
						{
							var data = Convert.ToInt32(tag);
							if (!computerName.ContainsKey(data))
							{
								computerName.Add(data, topic.GetSelectedChoice());
							}
						}
						catch (Exception)
						{
						}
					}
				}

				var AsterixNote = false;
				// The table is only produced when both issue codes are present; either one alone
				// still prints the "no services detected" line.
				if (!needsBaaSyncFolder || !isBlanketEPHI)
				{
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S412",  "No sync folder services were detected in use."), HorizontalAlignmentType.Center);
				}
				else
				{
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S413",  "The following sync folder services were detected in use:"), HorizontalAlignmentType.Center);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					var dataTable = OfficeWordAPIUtil.BasicTable();
					var sync = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S414",  "Service"), HorizontalAlignmentType.Center, true);
					var computer = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S415",  "Computer"), HorizontalAlignmentType.Center, true);
					var explanomd = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S416",  "Explanation of Use"), HorizontalAlignmentType.Center, true);
					var ephiRisk = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S417",  "ePHI Risk"), HorizontalAlignmentType.Center, true);
					var baaAgreement = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S418",  "BA Agreement"), HorizontalAlignmentType.Center, true);

					var headerRow = new Row();
					headerRow.Add(sync);
					headerRow.Add(computer);
					headerRow.Add(explanomd);
					headerRow.Add(ephiRisk);
					headerRow.Add(baaAgreement);

					OfficeWordAPIUtil.AddHeaderRowToTable(dataTable, headerRow, 0);
					var noBAAAgreement = false;
					// Each known computer gives at most one table row, and a computer whose name
					// matches no SyncFoldersEphi subItem adds nothing.
					foreach (var kv in computerName)
					{
						var computerID = Convert.ToInt32(kv.Key);
						var computer2 = ad.GetComputerDetails(computerID, AssessmentData.ComputerParts.Base);
						var cpuName = "";
						if (computer2 != null)
						{
							cpuName = computer2.Name;
						}

						// Takes the first SyncFoldersEphi subItem whose text contains the computer
						// name; the check below treats a result without a subItem as no match.
						var mitagesName = epiblank.subItems.Find(x => x.subItem.Contains(cpuName));
						var nameCell = new Cell();
						var computerCell = new Cell();
						var ephiRSKCell = new Cell();
						var baaCell = new Cell();
						var sfItem = new Cell();
						if (mitagesName.subItem != null)
						{
							var elements = mitagesName.subItem.Split(' ').ToList();
							// The first space-separated word of the subItem is the service key.
							// For example, "Dropbox PC-7" gives "Dropbox", which must equal a
							// SyncFolderBA subItem to find its agreement answer.
							var baaEntry = needsBaaSyncFolderMaskToBAAAnswer.SingleOrDefault(p => p.Key == elements[0]);
							var mitagesText = mitagesName.mitigatesText != null ? mitagesName.mitigatesText : epiblank.blanketText;
							// With its own or blanket mitigation text, the service is reported as
							// an exception: asterisked name, "ccw" colour, and the text in the
							// explanation column. A row is only written if the service key is in
							// the answer map.
							if (mitagesName.mitigatesText != null || epiblank.blanketText != null)
							{
								if (needsBaaSyncFolderMaskToBAAAnswer.Keys.Contains(elements[0]))
								{
									var paragraph = new Paragraph();
									var nodeText = OfficeWordAPIUtil.CreateRun(baaEntry.Key + " *", true);
									paragraph.Add(nodeText);
									OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "ccw");
									AsterixNote = true;
									nameCell.Add(paragraph);
									computerCell = OfficeWordAPIUtil.CreateCell(cpuName, HorizontalAlignmentType.Center, false, false, false, 20, "", "ccw");
									ephiRSKCell = OfficeWordAPIUtil.CreateCell(mitagesText, HorizontalAlignmentType.Center, false, false, false, 20, "", "ccw");
									// The fourth cell, under the "ePHI Risk" header, is always
									// "Yes"; the agreement answer goes in the last column.
									baaCell = OfficeWordAPIUtil.CreateCell("Yes", HorizontalAlignmentType.Center, false, false, false, 20, "", "ccw");
									// bool.ToString gives "True" or "False", so upper-casing and
									// comparing with "TRUE" maps true to "Yes" and false to "No".
									var baaAnswer = baaEntry.Value.ToString().ToUpper() == "TRUE" ? "Yes" : "No";

                                
									sfItem = OfficeWordAPIUtil.CreateCell(baaAnswer, HorizontalAlignmentType.Center, false, false, false, 20, "", "ccw");
									var sfIrow = new Row();
									sfIrow.Add(nameCell);
									sfIrow.Add(computerCell);
									sfIrow.Add(ephiRSKCell);
									sfIrow.Add(baaCell);
									sfIrow.Add(sfItem);
									OfficeWordAPIUtil.AddRowToTable(dataTable, sfIrow);
									// Colouring runs after the row is added and recolours all of
									// its cells, including the name paragraph coloured separately
									// above.
									OfficeWordAPIUtil.ColorRowText(sfIrow, "ccw");
								}
							}
							else
							{
								// With no mitigation text at all, the row is shown uncoloured
								// except for a red ePHI risk cell, and the closing recommendation
								// is triggered.
								noBAAAgreement = true;
								nameCell = OfficeWordAPIUtil.CreateCell(baaEntry.Key, HorizontalAlignmentType.Center, false, false, false, 20, "");
								computerCell = OfficeWordAPIUtil.CreateCell(cpuName, HorizontalAlignmentType.Center, false, false, false, 20, "");
								ephiRSKCell = OfficeWordAPIUtil.CreateCell(mitagesText, HorizontalAlignmentType.Center, false, false, false, 20, "");
								baaCell = OfficeWordAPIUtil.CreateCell("Yes", HorizontalAlignmentType.Center, false, false, false, 20, "", "red");
								var baaAnswer = baaEntry.Value.ToString().ToUpper() == "TRUE" ? "Yes" : "No";
								// The agreement cell is red only when the answer is not "True", so
								// a recorded agreement stays uncoloured even on an unmitigated
								// row.
								sfItem = OfficeWordAPIUtil.CreateCell(baaAnswer, HorizontalAlignmentType.Center, false, false, false, 20, "", baaEntry.Value.ToString() == "True" ? "" : "red");
								var sfIrow = new Row();
								sfIrow.Add(nameCell);
								sfIrow.Add(computerCell);
								sfIrow.Add(ephiRSKCell);
								sfIrow.Add(baaCell);
								sfIrow.Add(sfItem);
								OfficeWordAPIUtil.AddRowToTable(dataTable, sfIrow);
							}
						}
					}
					// Text size is applied after all rows exist so it covers the header and every
					// data row; the table is added to the body even if only the header row was
					// written.
					OfficeWordAPIUtil.TableTextSize(dataTable);
					doc.Body.Add(dataTable);

					// If the asterix was used add the note about the asterix 
					if (AsterixNote)
					{
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363",  "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, false, false, false, "ccw", true);
					}


					// The red recommendation appears once if any row took the unmitigated path,
					// after the asterisk note.
					if(noBAAAgreement)
					{
						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
						OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S419",  "Cloud-based Sync Folder Services are in use and may pose potential ePHI risk.  It is recommended to not use third-party cloud-based sync folder services on system that have ePHI without a Business Associate Agreement."), HorizontalAlignmentType.Center, true, false, false, "red", false);
					}

				}
		}
	}
}
