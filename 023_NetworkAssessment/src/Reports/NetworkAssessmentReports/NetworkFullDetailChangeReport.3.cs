/*
 * Builds the change-comparison sections of a Word assessment report that sets an older assessment
 * against a newer one: the table of contents, Active Directory computers, per-domain group policy
 * and OU lists, an FSMO roles table and a DHCP servers table. Each comparison method pulls the
 * matching collection from both AssessmentData snapshots and passes the old list first and the new
 * list second to NetworkAssessmentDiffer.ApplyDifference, then reads each item's DiffStatus.
 * Deleted items come from the old list and Added items from the new list. Each Changed item in the
 * new list is paired with its old counterpart found by IndexOf and printed new first, then old.
 * Table builders fall back to AddNoChangeRow when nothing differs and hand the table to the
 * PageChunkManager, while the list builders write list paragraphs straight into the document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {


        /// <summary>
        /// Writes the table of contents through the non-modernized builder, then adds a page break
        /// registered with pcm so the next section starts on a new page. doc is passed on without
        /// ref, so the builder works on the same document object but cannot replace the caller's
        /// reference.
        /// </summary>
        public static void TableOfContents(ref WordDocument doc, AssessmentData newData, VulnerabilityScan vulnData,
            AssessmentData oldData,
            OpenVasBuilder openVasBuilder, int reportType, OpenVasBuilder previousOpenVasBuilder,
            NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables, PageChunkManager pcm)
        {
            NetworkFullDetailChangeReport2.TableOfContentsNonModernized(doc, newData, vulnData, oldData, openVasBuilder, reportType, previousOpenVasBuilder, networkFullDetailChangeReportVariables);
            OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
        }





        /// <summary>
        /// Emits the Active Directory computers subsection only when the custom report template
        /// includes it; otherwise nothing is written and subSectionCount keeps its value. count and
        /// dc are taken by ref but only read here: count forms the heading number and dc prefixes
        /// the bookmark name.
        /// </summary>
        public static void ActiveDirectoryComputers(ref WordDocument doc,
            AssessmentData newData, AssessmentData oldData, SqlDomain domain, SqlDomain oldDomain,
            ref int count, ref int subSectionCount, ref int dc, IReportStyle reportStyle, NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables, PageChunkManager pcm)
        {
            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Active Directory Computers"))
            {
                string title = "";
                string text = "";
                // title and text start empty and are filled from the template; the last argument
                // is the built-in wording handed to the helper alongside the template.
                CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref title, ref text, "Active Directory Computers", NetworkLargeFullDetail2.GetActiveDirectoryComputersString());

                // With count 3, subSectionCount 2 and the default title, the heading reads "3.2 -
                // " followed by the section title.
                OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subSectionCount + " - " + title, "Heading 2");
                // The bookmark name is dc followed by "ComputersinDomain", for example
                // "0ComputersinDomain" for dc 0, so names stay distinct only while callers pass
                // distinct dc values.
                OfficeWordAPIUtil.AddBookmark(dc + "ComputersinDomain", doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

                AddComputersTable(ref doc, domain, newData, oldDomain, oldData, reportStyle, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                // Incremented only after the section is written, so the next included subsection
                // takes the following number.
                subSectionCount++;
            }
        }

		/// <summary>
		/// Lists group policy changes per OU for one domain pair. The first pass only decides
		/// whether any GPO differs: OUs that were themselves added or removed do not count, and OUs
		/// present only in the old data are never visited. When something differs, every OU of the
		/// new domain is listed, including those without GPO changes.
		/// </summary>
		public static void AddGroupPolicyList(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
		{
			bool anyChanges = false;
			List<Ou> newOus = newData.GetOusForDomain(newDomain.id);
			List<Ou> oldOus = oldData.GetOusForDomain(oldDomain.id);
			// The lists are boxed because ApplyDifference takes ref object parameters; newOus and
			// oldOus still refer to the same list objects, so their items' DiffStatus values are
			// what the loops below read.
			object s1 = oldOus;
			object s2 = newOus;
			NetworkAssessmentDiffer.ApplyDifference(ref s1, ref s2);

			foreach(Ou o in newOus)
			{
				// OUs are matched through IndexOf, which relies on the Ou type's equality, so a
				// new OU finds its old counterpart only when the two compare equal.
				if(oldOus.IndexOf(o) >= 0)
				{
					var oldOu = oldOus[oldOus.IndexOf(o)];
					foreach(var gpo in oldOu.GroupPolicies)
					{
						// A deleted GPO under a matched OU, or an added or changed GPO in any new
						// OU, is enough to print the whole list.
						if(gpo.DiffStatus == Diffable.DiffStatusOptions.Deleted)
						{
							anyChanges = true;
						}
					}
				}

				foreach(var gpo in o.GroupPolicies)
				{
					if(gpo.DiffStatus == Diffable.DiffStatusOptions.Added)
					{
						anyChanges = true;
					}
					else if(gpo.DiffStatus == Diffable.DiffStatusOptions.Changed)
					{
						anyChanges = true;
					}

				}
			}

			if(anyChanges)
			{

				// The domain name sits at level 0, OU lines at level 1 and GPO lines at level 2.
				AddListParagraph(newDomain.Name ?? "", 0, true, "Black", assessmentDoc);

				foreach(Ou o in newOus)
				{
					string textToDisplay = o.Name;
					// num counts GPOs whose Enabled string is exactly "True"; any other text,
					// including "true", counts as disabled because string equality is
					// case-sensitive.
					int num = 0;
					foreach(GroupPolicy gpo in o.GroupPolicies)
					{
						if(gpo.Enabled == "True") 
						{num += 1;}
					}
					// With the default strings, an OU "Sales" holding 3 GPOs of which 2 are
					// enabled shows as "Sales (3-GPO, 2-Enabled)"; an OU with no GPOs shows its
					// bare name.
					if(o.GroupPolicies.Count > 0)
					{
						textToDisplay += " (" + o.GroupPolicies.Count.ToString() + "-" + IL8NHelper._getstring(category, "S45", "GPO") + ", " + num.ToString() + "-" + IL8NHelper._getstring(category, "S46", "Enabled") + ")";
					}
					AddListParagraph(textToDisplay, 1, true, "Black", assessmentDoc);

					// Deleted GPOs exist only in the old OU's list, so they are read from there
					// and listed before added and changed ones.
					if(oldOus.IndexOf(o) >= 0)
					{
						var oldOu = oldOus[oldOus.IndexOf(o)];
						foreach(var gpo in oldOu.GroupPolicies)
						{
							if(gpo.DiffStatus == Diffable.DiffStatusOptions.Deleted)
							{
								// Enabled GPOs are written with the third argument true and in
								// green, disabled ones with it false and in black; the added and
								// changed entries below follow the same rule.
								if(gpo.Enabled == "True") AddListParagraph(gpo.DisplayName + " (" + IL8NHelper._getstring(category, "S47", "Deleted") + ")", 2, true, "Green", assessmentDoc);
								else AddListParagraph(gpo.DisplayName + " (" + IL8NHelper._getstring(category, "S47", "Deleted") + ")", 2, false, "Black", assessmentDoc);
							}
						}
					}

					foreach(var gpo in o.GroupPolicies)
					{
						if(gpo.DiffStatus == Diffable.DiffStatusOptions.Added)
						{
							if(gpo.Enabled == "True") AddListParagraph(gpo.DisplayName + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")", 2, true, "Green", assessmentDoc);
							else AddListParagraph(gpo.DisplayName + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")", 2, false, "Black", assessmentDoc);
						}
					}

					foreach(var gpo in o.GroupPolicies)
					{
						if(gpo.DiffStatus == Diffable.DiffStatusOptions.Changed)
						{
							// This relies on a Changed GPO being present both in a matching old OU
							// and in that OU's GPO list, each found by equality; the pair is
							// written new first, then old, each coloured by its own Enabled value.
							var oldOu = oldOus[oldOus.IndexOf(o)];
							var oldGpo = oldOu.GroupPolicies[oldOu.GroupPolicies.IndexOf(gpo)];
							if(gpo.Enabled == "True") AddListParagraph(gpo.DisplayName + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ")", 2, true, "Green", assessmentDoc);
							else AddListParagraph(gpo.DisplayName + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ")", 2, false, "Black", assessmentDoc);

							if(oldGpo.Enabled == "True") AddListParagraph(oldGpo.DisplayName + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ")", 2, true, "Green", assessmentDoc);
							else AddListParagraph(oldGpo.DisplayName + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ")", 2, false, "Black", assessmentDoc);
						}
					}
				}
			}
			else
			{
				// When no GPO differs, only this centered "No Change" paragraph is written,
				// without the domain line.
				OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S51", "No Change"),
				HorizontalAlignmentType.Center, false, true, false);
			}
			
		}

        /// <summary>
        /// Lists OUs that were deleted, added or changed for one domain pair under the new domain's
        /// name; unchanged OUs are left out. Unlike the group policy list, the domain line is
        /// always written, even when nothing differs. Here firstOus holds the new data and
        /// secondOus the old.
        /// </summary>
        public static void AddOuList(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
        {
            List<Ou> firstOus = newData.GetOusForDomain(newDomain.id);
            List<Ou> secondOus = oldData.GetOusForDomain(oldDomain.id);

            // Old list first and new second, the same order every caller in this class uses.
            var s1 = (object)secondOus;
            var s2 = (object)firstOus;
            NetworkAssessmentDiffer.ApplyDifference(ref s1, ref s2);

            AddListParagraph(newDomain.Name ?? "", 0, true, "Black", assessmentDoc);

            // Both lists are sorted after the diff so entries appear in Ou sort order; the lookups
            // below go through IndexOf and equality, so the reordering does not affect them.
            secondOus.Sort();
            firstOus.Sort();

            foreach (Ou current in secondOus)
            {
                if (current.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    string textToDisplay = current.Name;
                    // Deleted and Added entries show the raw enum name rather than a localized
                    // string, e.g. "Finance (Deleted) " followed by the count description.
                    textToDisplay += " (" + current.DiffStatus + ") ";
                    string countDescription = current.GetCountDescription();
                    textToDisplay += countDescription;
                    // A non-empty count description gives a line with the third argument true and
                    // a red highlight; an empty one gives a plain line.
                    if (countDescription != string.Empty)
                    {
                        AddListParagraph(textToDisplay, 1, true, "Black", HighlightColor.Red, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(textToDisplay, 1, false, "Black", assessmentDoc);
                    }
                }
            }
            foreach (Ou current in firstOus)
            {
                if (current.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    string textToDisplay = current.Name;
                    textToDisplay += " (" + current.DiffStatus + ") ";
                    string countDescription = current.GetCountDescription();
                    textToDisplay += countDescription;
                    if (countDescription != string.Empty)
                    {
                        AddListParagraph(textToDisplay, 1, true, "Black", HighlightColor.Red, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(textToDisplay, 1, false, "Black", assessmentDoc);
                    }
                }
            }
            foreach (Ou current in firstOus)
            {
                if (current.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old counterpart is fetched by IndexOf without a check, so a Changed OU
                    // must also be in the old list; the new line is written before the old one.
                    Ou ounot = secondOus[secondOus.IndexOf(current)];
                    string textToDisplay = current.Name;
                    textToDisplay += " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ") ";
                    string countDescription = current.GetCountDescription();
                    textToDisplay += countDescription;
                    if (countDescription != string.Empty)
                    {
                        AddListParagraph(textToDisplay, 1, true, "Black", HighlightColor.Red, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(textToDisplay, 1, false, "Black", assessmentDoc);
                    }

                    string textToDisplayot = ounot.Name;
                    textToDisplayot += " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ") ";
                    string countDescriptionot = ounot.GetCountDescription();
                    textToDisplayot += countDescriptionot;
                    if (countDescriptionot != string.Empty)
                    {
                        AddListParagraph(textToDisplayot, 1, true, "Black", HighlightColor.Red, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(textToDisplayot, 1, false, "Black", assessmentDoc);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a four-column table of FSMO role changes, each column a quarter of the width,
        /// holding change status, role, domain controller and best-practice value. Here
        /// firstFsmoRoles is the old data and secondFsmoRoles the new.
        /// </summary>
        public static void AddFsmoRolesTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = { 25, 25, 25, 25 };
            Paragraph[] headers =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"),
                    HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Role"),
                    HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S53", "Domain Controller"),
                    HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S54", "Best Practice"),
                    HorizontalAlignmentType.Center, true, false, false),
            };
            // The header row is added first, so it is the first entry of the table content, which
            // the no-change branch below removes.
            OfficeWordAPIUtil.CreateHeaderRow(headers, columnWidths, "", table);

            bool anyChanges = false;
            var firstFsmoRoles = oldData.GetFsmoRolesForDomain(oldDomain.id);
            var secondFsmoRoles = newData.GetFsmoRolesForDomain(newDomain.id);

            {
                // The inner block only scopes the boxed references; the typed lists above still
                // point at the same list objects.
                var s1 = (object)firstFsmoRoles;
                var s2 = (object)secondFsmoRoles;
                NetworkAssessmentDiffer.ApplyDifference(ref s1, ref s2);
            }

            foreach (FsmoRole current in firstFsmoRoles)
            {
                if (current.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Paragraph[] rowPHeaders =
                    {
                        OfficeWordAPIUtil.CreateParagraph(current.DiffStatus.ToString(), HorizontalAlignmentType.Center,
                            false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(current.Role, HorizontalAlignmentType.Center, false, false,
                            false),
                        OfficeWordAPIUtil.CreateParagraph(current.DomainController, HorizontalAlignmentType.Center,
                            false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(current.BestPractice.ToString(),
                            HorizontalAlignmentType.Center, false, false, false)
                    };
                    OfficeWordAPIUtil.CreateRow(rowPHeaders, columnWidths, table, 1);
                    anyChanges = true;
                }
            }
            foreach (FsmoRole current in secondFsmoRoles)
            {
                if (current.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Paragraph[] rowPHeaders =
                    {
                        OfficeWordAPIUtil.CreateParagraph(current.DiffStatus.ToString(), HorizontalAlignmentType.Center,
                            false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(current.Role, HorizontalAlignmentType.Center, false, false,
                            false),
                        OfficeWordAPIUtil.CreateParagraph(current.DomainController, HorizontalAlignmentType.Center,
                            false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(current.BestPractice.ToString(),
                            HorizontalAlignmentType.Center, false, false, false)
                    };
                    OfficeWordAPIUtil.CreateRow(rowPHeaders, columnWidths, table, 1);
                    anyChanges = true;
                }
            }

            for (int i = 0; i < secondFsmoRoles.Count; i++)
            {
                var current = secondFsmoRoles[i];

                if (current.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // A Changed role with no equal entry in the old list is skipped and produces
                    // no row.
                    if (firstFsmoRoles.IndexOf(current) > -1)
                    {
                        var currentot = firstFsmoRoles[firstFsmoRoles.IndexOf(current)];
                        Paragraph[] rowPHeaders =
                        {
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center,
                                false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(current.Role, HorizontalAlignmentType.Center, false, false,
                                false),
                            OfficeWordAPIUtil.CreateParagraph(current.DomainController, HorizontalAlignmentType.Center,
                                false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(current.BestPractice.ToString(),
                                HorizontalAlignmentType.Center, false, false, false)
                        };
                        // Each changed role gives two rows, new then old, so both values appear
                        // together.
                        OfficeWordAPIUtil.CreateRow(rowPHeaders, columnWidths, table, 1);

                        Paragraph[] rowPHeadersot =
                        {
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center,
                                false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(currentot.Role, HorizontalAlignmentType.Center, false, false,
                                false),
                            OfficeWordAPIUtil.CreateParagraph(currentot.DomainController, HorizontalAlignmentType.Center,
                                false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(currentot.BestPractice.ToString(),
                                HorizontalAlignmentType.Center, false, false, false)
                        };
                        OfficeWordAPIUtil.CreateRow(rowPHeadersot, columnWidths, table, 1);
                        anyChanges = true;
                    }
                }
            }

            // With no changes, the no-change row is added and then the first content entry, where
            // the header row was placed, is removed. Otherwise the status column below the header
            // is shaded light gray.
            if (!anyChanges)
            {
                AddNoChangeRow(table, 4);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
        }

        /// <summary>
        /// Builds a three-column DHCP server change table with widths 25, 25 and 50 for the whole
        /// assessment rather than for one domain. Rows are built from Row and Cell objects directly
        /// because the error column holds one paragraph per event log entry. The change status is
        /// appended to the IP cell as the IP text followed by " (Added)" or a similar label, and
        /// every label here is localized.
        /// </summary>
        public static void AddDhcpTable(ref WordDocument assessmentDoc, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = { 25, 25, 50 };
            Paragraph[] headers =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "IP Addresses"),
                    HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S56", "Server Name"), HorizontalAlignmentType.Center,
                    true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S57", "Errors (last 24 hours)"),
                    HorizontalAlignmentType.Center, true, false, false),
            };
            OfficeWordAPIUtil.CreateHeaderRow(headers, columnWidths, "", table);

            bool anyChanges = false;
            // first holds the old servers and second the new ones, as in the FSMO table.
            var firstDhcpServers = oldData.GetDhcpServers();
            var secondDhcpServers = newData.GetDhcpServers();

            {
                var s1 = (object)firstDhcpServers;
                var s2 = (object)secondDhcpServers;
                NetworkAssessmentDiffer.ApplyDifference(ref s1, ref s2);
            }

            foreach (Dhcp current in firstDhcpServers)
            {
                if (current.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    anyChanges = true;
                    // Cells are filled and then added to the row in IP, name, errors order,
                    // matching the header columns.
                    Row newRow = new Row();
                    Cell ipcell = new Cell();
                    ipcell.Add(OfficeWordAPIUtil.CreateParagraph(current.Ip + " (" + IL8NHelper._getstring(category, "S47", "Deleted") + ")",
                            HorizontalAlignmentType.Center, false, false,
                            false));
                    Cell nameCell = new Cell();
                    nameCell.Add(OfficeWordAPIUtil.CreateParagraph(current.Name,
                            HorizontalAlignmentType.Center, false, false,
                            false));
                    Cell errorCell = new Cell();

                    try
                    {
                        // Each event becomes "Date Time Eventid Message", passed through
                        // CleanUpString and stripped of tabs. Any exception while reading entries
                        // is swallowed, so the cell keeps the lines already added.
                        foreach (Event diditem in current.EventlogEntries)
                        {
                            string item = diditem.Date + " " + diditem.Time + " " + diditem.Eventid + " " +
                                          diditem.Message;
                            item = CleanUpString(item);
                            item = item.Replace("\t", string.Empty);
                            errorCell.Add(OfficeWordAPIUtil.CreateParagraph(item,
                                HorizontalAlignmentType.Center, false, false,
                                false));
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    // An empty entry list still gets one empty paragraph, since WordprocessingML
                    // requires every table cell to contain at least one paragraph.
                    if (current.EventlogEntries.Count < 1)
                    {
                        errorCell.Add(OfficeWordAPIUtil.CreateParagraph("",
                                HorizontalAlignmentType.Center, false, false,
                            false));
                    }

                    newRow.Add(ipcell);
                    newRow.Add(nameCell);
                    newRow.Add(errorCell);
                    table.Add(newRow);
                }
            }
            foreach (Dhcp current in secondDhcpServers)
            {
                if (current.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    anyChanges = true;
                    Row newRow = new Row();
                    Cell ipcell = new Cell();
                    ipcell.Add(OfficeWordAPIUtil.CreateParagraph(current.Ip + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")",
                            HorizontalAlignmentType.Center, false, false,
                            false));
                    Cell nameCell = new Cell();
                    nameCell.Add(OfficeWordAPIUtil.CreateParagraph(current.Name,
                            HorizontalAlignmentType.Center, false, false,
                            false));
                    Cell errorCell = new Cell();
                    try
                    {
                        foreach (Event diditem in current.EventlogEntries)
                        {
                            string item = diditem.Date + " " + diditem.Time + " " + diditem.Eventid + " " +
                                          diditem.Message;
                            item = CleanUpString(item);
                            item = item.Replace("\t", string.Empty);
                            errorCell.Add(OfficeWordAPIUtil.CreateParagraph(item,
                                HorizontalAlignmentType.Center, false, false,
                                false));
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                    if (current.EventlogEntries.Count < 1)
                        errorCell.Add(OfficeWordAPIUtil.CreateParagraph("",
                                HorizontalAlignmentType.Center, false, false,
                            false));
                    newRow.Add(ipcell);
                    newRow.Add(nameCell);
                    newRow.Add(errorCell);
                    table.Add(newRow);
                }
            }
            foreach (Dhcp current in secondDhcpServers)
            {
                if (current.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    anyChanges = true;
                    // The old counterpart is fetched by IndexOf without a check, so a Changed
                    // server must be present in the old list.
                    Dhcp currentot = firstDhcpServers[firstDhcpServers.IndexOf(current)];

                    Row newRow = new Row();
                    Cell ipcell = new Cell();
                    ipcell.Add(OfficeWordAPIUtil.CreateParagraph(current.Ip + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ")",
                            HorizontalAlignmentType.Center, false, false,
                            false));
                    Cell nameCell = new Cell();
                    nameCell.Add(OfficeWordAPIUtil.CreateParagraph(current.Name,
                            HorizontalAlignmentType.Center, false, false,
                            false));
                    Cell errorCell = new Cell();
                    try
                    {
                        foreach (Event diditem in current.EventlogEntries)
                        {
                            string item = diditem.Date + " " + diditem.Time + " " + diditem.Eventid + " " +
                                          diditem.Message;
                            item = CleanUpString(item);
                            item = item.Replace("\t", string.Empty);
                            errorCell.Add(OfficeWordAPIUtil.CreateParagraph(item,
                                HorizontalAlignmentType.Center, false, false,
                                false));
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                    if (current.EventlogEntries.Count < 1)
                        errorCell.Add(OfficeWordAPIUtil.CreateParagraph("",
                                HorizontalAlignmentType.Center, false, false,
                            false));
                    newRow.Add(ipcell);
                    newRow.Add(nameCell);
                    newRow.Add(errorCell);
                    table.Add(newRow);

                    // The variables are reused for the second row, which shows the old server's
                    // IP, name and event entries under the Changed-Old label.
                    newRow = new Row();
                    ipcell = new Cell();
                    ipcell.Add(OfficeWordAPIUtil.CreateParagraph(currentot.Ip + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ")",
                            HorizontalAlignmentType.Center, false, false,
                            false));
                    nameCell = new Cell();
                    nameCell.Add(OfficeWordAPIUtil.CreateParagraph(currentot.Name,
                            HorizontalAlignmentType.Center, false, false,
                            false));
                    errorCell = new Cell();
                    try
                    {
                        foreach (Event diditem in currentot.EventlogEntries)
                        {
                            string item = diditem.Date + " " + diditem.Time + " " + diditem.Eventid + " " +
                                          diditem.Message;
                            item = CleanUpString(item);
                            item = item.Replace("\t", string.Empty);
                            errorCell.Add(OfficeWordAPIUtil.CreateParagraph(item,
                                HorizontalAlignmentType.Center, false, false,
                                false));
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                    if (currentot.EventlogEntries.Count < 1)
                        errorCell.Add(OfficeWordAPIUtil.CreateParagraph("",
                                HorizontalAlignmentType.Center, false, false,
                            false));
                    newRow.Add(ipcell);
                    newRow.Add(nameCell);
                    newRow.Add(errorCell);

                    table.Add(newRow);
                }
            }
            // Same no-change handling as the FSMO table, with three columns; otherwise the IP
            // column below the header is shaded light gray.
            if (!anyChanges)
            {
                AddNoChangeRow(table, 3);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);

            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
        }
    }
}
