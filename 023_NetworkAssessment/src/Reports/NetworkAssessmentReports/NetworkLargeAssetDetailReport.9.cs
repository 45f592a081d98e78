/*
 * Writes per-computer security and patch sections into a Word report, each method appending
 * headings, paragraphs and tables to the end of doc.Body in the order it is called. The four
 * security methods take one shared list of SecurityCenter entries and keep only those whose from
 * tag matches their source: "sc" for the Security Center firewall section, "sv" for the three
 * service sections. Each then prints a scan-failure message when WMI did not work, an empty-result
 * message when nothing matched, or a table with a header row and labelled value rows per entry.
 * The two patch methods read their title and intro from the custom report template, fetch patch
 * data from AssessmentData and pass any result to AddPatchStatusTable, falling back to a "no
 * missing patches" line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.linux;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.SQLite.Data.AssessmentData;


namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport
    {
		//Security Center
		public static void AddSecurityCenterFirewallSection(WordDocument doc, Computer computer, 
			        								   AssessmentData data, List<SecurityCenter> list,
												   PageChunkManager pcm )
		{
			// The heading is written before any checks, so it appears even when the computer could
			// not be scanned or has no firewall entries.
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S155", "Firewall"), HorizontalAlignmentType.Center,false, true,true);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			//get a list of firewall data from list
			List<SecurityCenter> firewall_list = new List<SecurityCenter>();
			// Only entries tagged "sc" belong here; the comparison is ordinal and case-sensitive,
			// so "SC" would be skipped. The input list itself is not modified.
			foreach(SecurityCenter item in list)
			{
			    if (item.from == "sc")
			    {
				    firewall_list.Add(item);
			    }
			}

			// The WMI check comes before the count check, so a computer whose scan failed reports
			// "Unable to scan" even if the list holds "sc" entries.
			if (!computer.WmiWorks)
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
			}
			else if (firewall_list.Count < 1)
			{
				// Reached only when WMI worked but no entry carried the "sc" tag.
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S179", "No firewalls reported by Security Center"), HorizontalAlignmentType.Center, false, true, false);
			}
			else
			{
				// One table collects every firewall entry: each entry adds its own header row
				// followed by its value rows, so two entries give header, rows, header, rows in a
				// single table, with columns at 30% and 70%.
				Table table = OfficeWordAPIUtil.BasicTable();
				int[] cellsWidthPercent = new int[] { 30, 70 };
				foreach (SecurityCenter item in firewall_list)
				{
				    // Windows Firewall is matched by name ignoring case, so "Windows Firewall" and
				    // "WINDOWS FIREWALL" both take this branch and get per-profile rows; any other
				    // name gets the generic Enabled and Up-to-date rows instead.
				    if(item.Name.ToLower() == "windows firewall")
					{
						// Profile settings come from a separate Windows firewall record for this
						// computer, not from the Security Center entry. When that record is null
						// or Installed is not "true" (ignoring case), nothing is added for this
						// entry, not even its header row.
						WindowsFirewall winFirewall = data.GetWindowsFirewall(computer.Id);
						if(winFirewall != null)
						{
							if(winFirewall.Installed.ToLower() == "true")
							{
								// The header cell holds the logo run followed by the localized
								// title and spans the row through GridSpan.
								var cell = new Cell();
								var para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center,false);
								var run =  OfficeWordAPIUtil.SecurityCenter_Logo();
								var run1 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S231", "Windows Firewall"),true);
								para.Add(run);
								para.Add(run1);
								cell.Add(para);
								cell.GridSpan = 3;
								var header = new Row();
								header.Add(cell);
								OfficeWordAPIUtil.AddHeaderRowToTable(table, header);


								//table
								//column size 30% and 70%


								// ***************Enabled*****************
								Paragraph[] paragraph_installed = new Paragraph[2];
								paragraph_installed[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center);
								OfficeWordAPIUtil.ParagraphIndentation(paragraph_installed[0], 1);
								// Enabled is taken from the Security Center entry, while the three
								// profile rows below read the Windows firewall record.
								paragraph_installed[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(item.IsEnabled), HorizontalAlignmentType.Center);
								OfficeWordAPIUtil.CreateRow(paragraph_installed, cellsWidthPercent, table, "", 1);


								//***************Domain Setting*****************
								Paragraph[] paragraph_domain_setting = new Paragraph[2];
								paragraph_domain_setting[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S233", "Domain Setting"), HorizontalAlignmentType.Center);
								OfficeWordAPIUtil.ParagraphIndentation(paragraph_domain_setting[0], 1);
								// Domain, Private and Public rows share one pattern: an indented
								// label in the first cell and the GetOnOrOff text of the matching
								// profile flag in the second.
								paragraph_domain_setting[1] = OfficeWordAPIUtil.CreateParagraph(GetOnOrOff(winFirewall.DomainSettingOn), HorizontalAlignmentType.Center);
								OfficeWordAPIUtil.CreateRow(paragraph_domain_setting, cellsWidthPercent, table, "", 1);


								// ***************Private Setting*****************
								Paragraph[] paragraph_private_setting = new Paragraph[2];
								paragraph_private_setting[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S234", "Private Setting"), HorizontalAlignmentType.Center);
								OfficeWordAPIUtil.ParagraphIndentation(paragraph_private_setting[0], 1);
								paragraph_private_setting[1] = OfficeWordAPIUtil.CreateParagraph(GetOnOrOff(winFirewall.PrivateSettingOn), HorizontalAlignmentType.Center);
								OfficeWordAPIUtil.CreateRow(paragraph_private_setting, cellsWidthPercent, table, "", 1);

								
								//***************Public Setting*****************
								Paragraph[] paragraph_public_setting = new Paragraph[2];
								paragraph_public_setting[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S235", "Public Setting"), HorizontalAlignmentType.Center);
								OfficeWordAPIUtil.ParagraphIndentation(paragraph_public_setting[0], 1);
								paragraph_public_setting[1] = OfficeWordAPIUtil.CreateParagraph(GetOnOrOff(winFirewall.PublicSettingOn), HorizontalAlignmentType.Center);
								OfficeWordAPIUtil.CreateRow(paragraph_public_setting, cellsWidthPercent, table, "", 1);
							}
						}
					}else{
						// A non-Windows firewall is titled with its product name exactly as
						// reported, not with a localized label.
						Cell cell2 = new Cell();
						var para2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center,false);
						var run2 =  OfficeWordAPIUtil.SecurityCenter_Logo();
						var run3 = OfficeWordAPIUtil.CreateRun(" " + item.Name,false);
						para2.Add(run2);
						para2.Add(run3);
						cell2.Add(para2);
						cell2.GridSpan = 3;
						var header2 = new Row();
						header2.Add(cell2);
						OfficeWordAPIUtil.AddHeaderRowToTable(table, header2);

						// ***************Enabled*****************
						Paragraph[] paragraph_enabled = new Paragraph[2];
						paragraph_enabled[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center);
						OfficeWordAPIUtil.ParagraphIndentation(paragraph_enabled[0], 1);
						paragraph_enabled[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(item.IsEnabled), HorizontalAlignmentType.Center);
						OfficeWordAPIUtil.CreateRow(paragraph_enabled, cellsWidthPercent, table, "", 1);

						// ***************Up-to-date*****************
						Paragraph[] paragraph_uptodate = new Paragraph[2];
						// Only non-Windows firewalls get an Up-to-date row; the Windows Firewall
						// branch writes none.
						paragraph_uptodate[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Up-to-date"), HorizontalAlignmentType.Center);
						OfficeWordAPIUtil.ParagraphIndentation(paragraph_uptodate[0], 1);
						paragraph_uptodate[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(item.UpToDate), HorizontalAlignmentType.Center);
						OfficeWordAPIUtil.CreateRow(paragraph_uptodate, cellsWidthPercent, table, "", 1);
					}
				}
				// Text size is applied once after every entry's rows are in place, then the
				// finished table is appended to the body.
				OfficeWordAPIUtil.TableTextSize(table);
				doc.Body.Add(table);
			}
		}

		//Services 3 areas
		//1. Antivirus
		public static void AddSevicesAntivirusSection(WordDocument doc, Computer computer,
			        								   AssessmentData data, List<SecurityCenter> list,
												   PageChunkManager pcm )
		{
			// Same layout as the Security Center firewall section: heading, blank paragraph, then
			// either a message or a table.
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S101", "Antivirus"), HorizontalAlignmentType.Center, false, true, true);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			//get a list of service data from list
			List<SecurityCenter> av_list = new List<SecurityCenter>();
			// Antivirus rows are the "sv" entries of the shared list; every other tag, including
			// "sc", is left out.
			foreach(SecurityCenter item in list)
			{
				if (item.from == "sv")
				{
					av_list.Add(item);
				}
			}

			// Checked before the count, so a failed WMI scan wins over an empty list.
			if (!computer.WmiWorks)
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
			}
			else if (av_list.Count < 1)
			{
				// Shown only when WMI worked but no "sv" entries exist.
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S180", "No antivirus services found that were not already in Security Center"), HorizontalAlignmentType.Center, false, true, false);
			}
			else
			{
				Table table = OfficeWordAPIUtil.BasicTable();
				int[] cellsWidthPercent = new int[] { 30, 70 };
				// Each entry becomes a header row with the logo and its name, followed by a single
				// Enabled row; services get no Up-to-date row.
				foreach (SecurityCenter item in av_list)
				{
					string antivirusName = item.Name;

					Cell cell = new Cell();
					var para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center,false);
					var run =  OfficeWordAPIUtil.SecurityCenter_Logo();
					var run1 = OfficeWordAPIUtil.CreateRun(" " + antivirusName,true);
					para.Add(run);
					para.Add(run1);
					cell.Add(para);
					cell.GridSpan = 3;
					var header = new Row();
					header.Add(cell);
					OfficeWordAPIUtil.AddHeaderRowToTable(table, header);
					Paragraph[] paragraph_enabled = new Paragraph[2];
					paragraph_enabled[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center);
					OfficeWordAPIUtil.ParagraphIndentation(paragraph_enabled[0], 1);
					paragraph_enabled[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(item.IsEnabled), HorizontalAlignmentType.Center);
					OfficeWordAPIUtil.CreateRow(paragraph_enabled, cellsWidthPercent, table, "", 1);
				}
				OfficeWordAPIUtil.TableTextSize(table);
				doc.Body.Add(table);
			}

		}

		//2. Antispyware
		public static void AddSevicesAntispywareSection(WordDocument doc, Computer computer,
			        								   AssessmentData data, List<SecurityCenter> list,
												   PageChunkManager pcm )
		{
			// Same heading, check order and table shape as the antivirus section.
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S102", "Antispyware"), HorizontalAlignmentType.Center, false, true, true);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			//get a list of service data from list
			List<SecurityCenter> as_list = new List<SecurityCenter>();
			// Filters on the same "sv" tag as the antivirus and firewall service sections, so all
			// three receive the same entries from a given list.
			foreach(SecurityCenter item in list)
			{
				if (item.from == "sv")
				{
					as_list.Add(item);
				}
			}

			if (!computer.WmiWorks)
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
			}
			else if (as_list.Count < 1)
			{
				// Shown only when WMI worked but no "sv" entries exist.
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S181", "No antispyware services found that were not already in Security Center"), HorizontalAlignmentType.Center, false, true, false);
			}
			else
			{
				Table table = OfficeWordAPIUtil.BasicTable();
				int[] cellsWidthPercent = new int[] { 30, 70 };
				foreach (SecurityCenter item in as_list)
				{
					string antivirusName = item.Name;

					Cell cell = new Cell();
					
					var para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center,false);
					var run =  OfficeWordAPIUtil.SecurityCenter_Logo();
					var run1 = OfficeWordAPIUtil.CreateRun(" " + antivirusName,true);
					para.Add(run);
					para.Add(run1);
					cell.Add(para);
					cell.GridSpan = 3;
					var header = new Row();
					header.Add(cell);
					OfficeWordAPIUtil.AddHeaderRowToTable(table, header);

					Paragraph[] paragraph_enabled = new Paragraph[2];
					paragraph_enabled[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Enabled"), HorizontalAlignmentType.Center);
					OfficeWordAPIUtil.ParagraphIndentation(paragraph_enabled[0], 1);
					paragraph_enabled[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(item.IsEnabled), HorizontalAlignmentType.Center);
					OfficeWordAPIUtil.CreateRow(paragraph_enabled, cellsWidthPercent, table, "", 1);
				}
				OfficeWordAPIUtil.TableTextSize(table);
				doc.Body.Add(table);
			}
		}

		//3. Firewall
		public static void AddSevicesFirewallSection(WordDocument doc, Computer computer,
			        								   AssessmentData data, List<SecurityCenter> list,
												   PageChunkManager pcm )
		{
			// Heading and blank paragraph are written before filtering, as in the other sections.
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S155", "Firewall"), HorizontalAlignmentType.Center,false, false, true);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			//get a list of service data from list
			List<SecurityCenter> fs_list = new List<SecurityCenter>();
			foreach(SecurityCenter item in list)
			{
				if (item.from == "sv")
				{
					fs_list.Add(item);
				}
			}

			if (!computer.WmiWorks)
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true, false);
			}
			else if (fs_list.Count < 1)
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S182", "No firewall services found that were not already in Security Center"), HorizontalAlignmentType.Center, false, true, false);
			}
			else
			{
				Table table = OfficeWordAPIUtil.BasicTable();
				int[] cellsWidthPercent = new int[] { 30, 70 };
				// One header row and one Enabled row per entry, all collected in a single table
				// that is sized and appended after the loop.
				foreach (SecurityCenter item in fs_list)
				{
					string antivirusName = item.Name;

					Cell cell = new Cell();
					var para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center,false);
					var run =  OfficeWordAPIUtil.SecurityCenter_Logo();
					var run1 = OfficeWordAPIUtil.CreateRun(" " + antivirusName,true);
					para.Add(run);
					para.Add(run1);
					cell.Add(para);
					cell.GridSpan = 3;
					var header = new Row();
					header.Add(cell);
					OfficeWordAPIUtil.AddHeaderRowToTable(table, header);


					Paragraph[] paragraph_enabled = new Paragraph[2];
					paragraph_enabled[0] = OfficeWordAPIUtil.CreateParagraph("Enabled", HorizontalAlignmentType.Center);
					OfficeWordAPIUtil.ParagraphIndentation(paragraph_enabled[0], 1);
					paragraph_enabled[1] = OfficeWordAPIUtil.CreateParagraph(GetYesOrNo(item.IsEnabled), HorizontalAlignmentType.Center);
					OfficeWordAPIUtil.CreateRow(paragraph_enabled, cellsWidthPercent, table, "", 1);
				}
				OfficeWordAPIUtil.TableTextSize(table);
				doc.Body.Add(table);
			}
		}

		//Patch status here
		public static void AddPatchStatusSection(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables )
        {
            string patchStatus = "";
            string patchStatusText = "";
			
			// Fills patchStatus and patchStatusText from the custom report template for the
			// section named "Patch Status", passing the localized title along; both locals start
			// empty so the ref arguments are assigned before the call.
			global::NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,ref patchStatus, ref patchStatusText, "Patch Status", IL8NHelper._getstring(category, "S27", "Patch Status"));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The title from the template becomes a Heading 3, and the optional intro text follows
            // it.
            OfficeWordAPIUtil.AddParagraphStyle(doc, patchStatus, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, patchStatusText);

			long start0 = DateTime.Now.Ticks;
            // Two separate sources are read: MBSA output looked up by the computer object, and a
            // patch summary from Windows Updates looked up by the computer's Id. Either may be
            // null.
            Msba mbsaUpdates = data.GetMbsaUpdatesOutputForComputer(computer);
            long stop0 = DateTime.Now.Ticks;

            Msba mbsaPatchSummaryFromWindowsUpdates = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer.Id);
			long stop1 = DateTime.Now.Ticks;
            
            bool patchesFound = false;
            // Each non-null source gets its own Heading 4 and its own table from
            // AddPatchStatusTable, with MBSA always first.
            if (mbsaUpdates != null)
            {
                patchesFound = true;                
                OfficeWordAPIUtil.AddParagraphStyle(doc, "MBSA", "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                AddPatchStatusTable(doc, mbsaUpdates, isHipaa, pcm);
            }

            long nhr1 = DateTime.Now.Ticks;
            if (mbsaPatchSummaryFromWindowsUpdates != null)
            {
                // The extra blank paragraph separates the two tables only when the MBSA table was
                // written above; with Windows Updates alone, its heading follows the section intro
                // directly.
                if (mbsaUpdates != null)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }                
                patchesFound = true;                
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S236", "Windows Updates"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                AddPatchStatusTable(doc, mbsaPatchSummaryFromWindowsUpdates, isHipaa, pcm);
            }
            long nhr2 = DateTime.Now.Ticks;

            // patchesFound stays false only when both sources are null, giving the single "No
            // missing patches detected." line. The returned data is not inspected, so a non-null
            // result is treated as found whatever it holds.
            if (!patchesFound)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("WindowsPatch", "S20", "No missing patches detected."), HorizontalAlignmentType.Center, false, true, false);
            }

            // Two blank paragraphs close the Windows patch section.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);            
            
			long stopAll = DateTime.Now.Ticks;
			TimeSpan d0 = new TimeSpan(stop0 - start0);
			TimeSpan d1 = new TimeSpan(stop1 - stop0);
			TimeSpan d2 = new TimeSpan(nhr1 - stop1);
			TimeSpan d3 = new TimeSpan(nhr2 - nhr1);
			TimeSpan d4 = new TimeSpan(stopAll - nhr2);
        }


		//Linux Patch status here
		public static void AddLinuxPatchStatusSection(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables )
        {
            string patchStatus = "";
            string patchStatusText = "";
			
			// Uses the same template lookup and heading layout as the Windows patch section, so
			// both share the "Patch Status" title and intro.
			global::NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,ref patchStatus, ref patchStatusText, "Patch Status", IL8NHelper._getstring(category, "S27", "Patch Status"));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, patchStatus, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, patchStatusText);

            long start0 = DateTime.Now.Ticks;
			// Linux package patch rows for this computer are converted to Msba records so that the
			// same AddPatchStatusTable renders them.
			List<LinuxCompPkgPatchData> linuxCompPkgPatchData = data.GetLinuxPatches(computer.Id);
			// From the converted collection, the first record whose Computer equals this
			// computer's Name (ordinal, case-sensitive) is kept, and no match gives null. For
			// example, records for "web01" and "db01" with computer.Name "db01" select the db01
			// record; with computer.Name "DB01" neither matches.
			Msba mbsaUpdates = LinuxCompPkgPatchDataAdapter.ToMsbaCollection(linuxCompPkgPatchData).Where(mbsa => mbsa.Computer == computer.Name).FirstOrDefault();
            long stop0 = DateTime.Now.Ticks;

            long stop1 = DateTime.Now.Ticks;

            bool patchesFound = false;

            // Unlike the Windows section, no Heading 4 is written here; the table follows the
            // section intro directly.
            if (mbsaUpdates != null)
            {                
                patchesFound= true;

				Table table = AddPatchStatusTable(doc, mbsaUpdates, isHipaa, pcm);
            }

			long nhr1 =  DateTime.Now.Ticks;
            long nhr2 = DateTime.Now.Ticks;
            // patchesFound is false only when no converted record matched the computer name.
            if (!patchesFound)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("WindowsPatch", "S20", "No missing patches detected."), HorizontalAlignmentType.Center, false, true, false);
            }

            // A single blank paragraph closes the Linux section, where the Windows section writes
            // two.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            
			long stopAll = DateTime.Now.Ticks;
			TimeSpan d0 = new TimeSpan(stop0 - start0);
			TimeSpan d1 = new TimeSpan(stop1 - stop0);
			TimeSpan d2 = new TimeSpan(nhr1 - stop1);
			TimeSpan d3 = new TimeSpan(nhr2 - nhr1);
			TimeSpan d4 = new TimeSpan(stopAll - nhr2);
        }



	}
}
