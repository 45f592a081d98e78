/*
 * Compares the application inventories of the two most recent client progress assessments and
 * writes the differences into a Word report. The population method keeps only computers found in
 * both scans. It adds every distinct application name and version to the caller's list, marks each
 * entry with the computers that installed, updated or removed it, and reports how many computers
 * were compared. The table method turns those marked entries into Installed, Updated and Removed
 * rows with counts and percentages of that total, so it must run after the population step. A
 * separate method draws a severity pie chart from vulnerability totals and appends it to the
 * document.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
namespace NetworkAssessment.Reports.ClientProgressReports
{

    public partial class ClientProgressReport
    {


		//category for IL8N:




		public static void PopulateApplicationChangesAppDataListAndTotalComparedComputersOldVersion(WordDocument doc, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, ref List<ApplicationData> currentAndPreviousAppDataList, ref decimal totalComputersCompared)
		{
			// The list must hold at least two assessments, ordered so that the last is the current
			// scan and the one before it is the previous scan; with fewer than two, indexing
			// throws. Results leave through the two ref parameters: the shared list gains entries
			// and computer marks, and the total becomes the number of computers found in both
			// scans.
			ClientProgressAssessment current = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
			ClientProgressAssessment previous = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];
			Dictionary<string, ApplicationAnyOs> currentApps = current.CurrentNetworkScanData.GetMajorAppsAnyOs();
			Dictionary<string, ApplicationAnyOs> previousApps = previous.CurrentNetworkScanData.GetMajorAppsAnyOs();
			// Both locals are fixed at false, so every debug block below writes diagnostic
			// paragraphs only if edited to true.
			bool debug = false;
			bool debugComputerNames = false;
			if (debug)
			{
				AddParaBold(doc, "CURRENT");
			}
			// This loop and the next one only print app names in debug mode; with debug off they
			// have no effect.
			foreach (KeyValuePair<string, ApplicationAnyOs> kvp in currentApps)
			{
				var appName = kvp.Key; //Name
				var appData = kvp.Value; //ApplicationAnyOs

				if (debug)
				{
					AddPara(doc, kvp.Key);
				}
			}
			if (debug)
			{
				AddParaBold(doc, "CURRENT");
			}
			foreach (KeyValuePair<string, ApplicationAnyOs> kvp in previousApps)
			{
				var appName = kvp.Key; //Name
				var appData = kvp.Value; //ApplicationAnyOs

				if (debug)
				{
					AddPara(doc, kvp.Key);
				}
			}
			// Inverts the app-to-computers maps into per-computer lists of (name, version) pairs,
			// so each computer's inventory can be compared pair by pair across scans. Example: app
			// X at version 2 with computerList [A, B] gives A -> [(X, 2)] and B -> [(X, 2)].
			var currentsolution = new Dictionary<string, List<KeyValuePair<string, decimal>>>();
			var previoussolution = new Dictionary<string, List<KeyValuePair<string, decimal>>>();

			foreach (KeyValuePair<string, ApplicationAnyOs> kvp in currentApps)
			{
				foreach (string computerName in kvp.Value.computerList)
				{
					if (currentsolution.ContainsKey(computerName))
					{
						currentsolution[computerName].Add(new KeyValuePair<string, decimal>(kvp.Value.Name, kvp.Value.Version));
					}
					else
					{
						currentsolution.Add(computerName, new List<KeyValuePair<string, decimal>>() { new KeyValuePair<string, decimal>(kvp.Value.Name, kvp.Value.Version) });

					}
				}
			}
			foreach (KeyValuePair<string, ApplicationAnyOs> kvp in previousApps)
			{
				foreach (string computerName in kvp.Value.computerList)
				{
					if (previoussolution.ContainsKey(computerName))
					{
						previoussolution[computerName].Add(new KeyValuePair<string, decimal>(kvp.Value.Name, kvp.Value.Version));
					}
					else
					{
						previoussolution.Add(computerName, new List<KeyValuePair<string, decimal>>() { new KeyValuePair<string, decimal>(kvp.Value.Name, kvp.Value.Version) });
					}
				}
			}
			// Computers present in only one scan cannot be compared, so they are collected here
			// and dropped from both maps. Afterwards both dictionaries have the same keys, which
			// is what lets the later previoussolution[computer] and currentsolution[computer]
			// lookups succeed; this pruning must come before those loops.
			List<string> computersMissingInEitherScan = new List<string>();
			//Find computers that don't exist in both scans
			foreach (KeyValuePair<string, List<KeyValuePair<string,decimal>>> kvp in previoussolution)
			{
				if (currentsolution.ContainsKey(kvp.Key))
				{

				}
				else
				{
					computersMissingInEitherScan.Add(kvp.Key);
					if (debugComputerNames)
					{
						AddParaRedBold(doc, "NOT IN PREVIOUS " + kvp.Key);
					}
				}
			}
			foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kvp in currentsolution)
			{
				if (previoussolution.ContainsKey(kvp.Key))
				{

				}
				else
				{
					computersMissingInEitherScan.Add(kvp.Key);
					if (debugComputerNames)
					{
						AddParaRedBold(doc, "NOT IN CURRENT " + kvp.Key);
					}
				}
			}
			foreach (string computerName in computersMissingInEitherScan)
			{
				while (currentsolution.ContainsKey(computerName))
				{
					currentsolution.Remove(computerName);
				}
				while (previoussolution.ContainsKey(computerName))
				{
					previoussolution.Remove(computerName);
				}
			}
			// Taken after the pruning, so it counts only computers present in both scans; it
			// becomes the denominator for the table's percentages. Example: 40 computers in
			// current, 42 in previous, 38 shared gives 38.
			totalComputersCompared = currentsolution.Count;
			// Adds each distinct (name, version) pair from both scans to the caller's list,
			// skipping pairs that HasApplicationData already finds there, so entries the caller
			// passed in are kept and receive marks too.
			foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kvp in currentsolution)
			{
				foreach (KeyValuePair<string, decimal> suite in kvp.Value)
				{
					string app = suite.Key;
					decimal version = suite.Value;
					ApplicationData ad = new ApplicationData(app, version);
					if (ApplicationData.HasApplicationData(currentAndPreviousAppDataList, app, version))
					{

					}
					else
					{
						currentAndPreviousAppDataList.Add(ad);
					}
				}
			}
			foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kvp in previoussolution)
			{
				foreach (KeyValuePair<string, decimal> suite in kvp.Value)
				{
					string app = suite.Key;
					decimal version = suite.Value;
					ApplicationData ad = new ApplicationData(app, version);
					if (ApplicationData.HasApplicationData(currentAndPreviousAppDataList, app, version))
					{

					}
					else
					{
						currentAndPreviousAppDataList.Add(ad);
					}
				}
			}
			if (debug)
			{
				currentAndPreviousAppDataList = (currentAndPreviousAppDataList.OrderBy(o => o.Name).ToList()); //Sort the list

				AddEmptyPara(doc);
				AddParaBold(doc, "ALL APP NAMES + VERSIONS FOR CURRENT START");
				AddEmptyPara(doc);
				foreach (var ad in currentAndPreviousAppDataList)
				{
					if (ad.Version == -1)
					{
						AddPara(doc, ad.Name);
					}
					else
					{
					}
				}
				AddEmptyPara(doc);
				AddParaBold(doc, "ALL APP NAMES + VERSIONS FOR CURRENT END");
				AddEmptyPara(doc);
			}

			//Find INSTALLED and UPDATES
			foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kvp in currentsolution)
			{
				var computer = kvp.Key;
				foreach (var pair in kvp.Value)
				{
					if (previoussolution[computer].Contains(pair))
					{
						continue;
					}
					else
					{
						//This means either a version of the app does not exist at all on the previous computer (its a new install)
						//OR
						//the version does not match.  Find out if the current version is greater.
						//If the current version is greater than the previous version, then its an UPDATE.
						//Otherwise consider this an INSTALL.
						bool isGreaterVersionThanPrevious = false;
						foreach (var previousApp in previoussolution[computer])
						{
							if (previousApp.Key.Equals(pair.Key))
							{
								if (previousApp.Value != -1)
                                {
									if (pair.Value > previousApp.Value)
									{
										isGreaterVersionThanPrevious = true;
									}
                                }
							}
						}
						// Example: computer A had (X, 1.0) and now has (X, 2.0); 2.0 > 1.0, so A
						// is added to UpdatedComputers of the (X, 2.0) entry. This loop does not
						// stop at the first match.
						if (isGreaterVersionThanPrevious == true)
						{
							//This goes in UPDATE
							foreach (var app in currentAndPreviousAppDataList)
							{
								if (app.Name.Equals(pair.Key))
								{
									if (app.Version.Equals(pair.Value))
									{
										app.UpdatedComputers.Add(computer);
									}
								}
							}
						}
						else
						{
							//This goes in INSTALL
							foreach (var app in currentAndPreviousAppDataList)
							{
								if (app.Name.Equals(pair.Key))
								{
									if (app.Version.Equals(pair.Value))
									{
										app.InstalledComputers.Add(computer);
										break;
									}
								}
							}
						}
					}
				}
			}
			//Find REMOVES
			foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kvp in previoussolution)
			{
				var computer = kvp.Key;
				foreach (var pair in kvp.Value)
				{
					if (currentsolution[computer].Contains(pair))
					{
						continue;
					}
					else
					{
						foreach (var app in currentAndPreviousAppDataList)
						{
							if (app.Name.Equals(pair.Key))
							{
								if (app.Version.Equals(pair.Value))
								{
									app.RemovedComputers.Add(computer);
									break;
								}
							}
						}
					}
				}
			}
			//Remove from REMOVES where computer exists in UPDATE.
			foreach(var applicationData in currentAndPreviousAppDataList)
            {
				foreach(var computerName in applicationData.UpdatedComputers)
                {
					foreach (var app in currentAndPreviousAppDataList)
					{
						if (app.Name.Equals(applicationData.Name))
						{
							if (app.Version < applicationData.Version)
							{
								while (app.RemovedComputers.Contains(computerName))
								{
									app.RemovedComputers.Remove(computerName);
								}
							}
						}
					}
				}
            }
			if (debug)
			{
				currentAndPreviousAppDataList = (currentAndPreviousAppDataList.OrderBy(o => o.Name).ToList()); //Sort the list

				AddEmptyPara(doc);
				AddParaBold(doc, "ALL APP NAMES + VERSIONS + INSTALLED + UPDATED + REMOVED START");
				AddEmptyPara(doc);
				foreach (var ad in currentAndPreviousAppDataList)
				{
					if(ad.InstalledComputers.Count <= 0 && ad.UpdatedComputers.Count <= 0 && ad.RemovedComputers.Count <= 0)
                    {

                    }
                    else
                    {
						if (ad.Version == -1)
						{
							AddPara(doc, ad.Name + "    INSTALLED: " + ad.InstalledComputers.Count + " " + string.Join(", ", ad.InstalledComputers) + "    UPDATED: " + ad.UpdatedComputers.Count + " " + string.Join(", ", ad.UpdatedComputers) + "    REMOVED: " + ad.RemovedComputers.Count + " " + string.Join(", ", ad.RemovedComputers));
						}
						else
						{
							AddPara(doc, ad.Name + "    VERSION: " + ad.Version + "    INSTALLED: " + ad.InstalledComputers.Count + " " + string.Join(", ", ad.InstalledComputers) + "    UPDATED: " + ad.UpdatedComputers.Count + " " + string.Join(", ", ad.UpdatedComputers) + "    REMOVED: " + ad.RemovedComputers.Count + " " + string.Join(", ", ad.RemovedComputers));
						}
					}
					
				}
				AddEmptyPara(doc);
				AddParaBold(doc, "ALL APP NAMES + VERSIONS + INSTALLED + UPDATED + REMOVED END");
				AddEmptyPara(doc);
			}
			// Reassigns the ref parameter to a new list ordered by name, which is the order the
			// caller receives.
			currentAndPreviousAppDataList = (currentAndPreviousAppDataList.OrderBy(o => o.Name).ToList()); //Sort the list

			if (debug)
			{
				AddParaItalics(doc, "CURRENT");
				AddParaItalics(doc, currentsolution.Count.ToString());
				foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kvp in currentsolution)
				{
					AddParaBold(doc, kvp.Key);
					foreach (KeyValuePair<string, decimal> suite in kvp.Value)
					{
						AddPara(doc, suite.Key + " " + suite.Value);
					}
				}

				AddParaItalics(doc, "PREVIOUS");
				AddParaItalics(doc, previoussolution.Count.ToString());
				foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kvp in previoussolution)
				{
					AddParaBold(doc, kvp.Key);
					foreach (KeyValuePair<string, decimal> suite in kvp.Value)
					{
						AddPara(doc, suite.Key + " " + suite.Value);
					}
				}
			}

		}






		/// <summary>
		/// Returns the bare name when Version is -1; otherwise it returns the name, a localized
		/// version label and the number. Example: name X with version 2 gives X, the label, then 2.
		/// </summary>
		public static string GetApplicationDataNameVersionString(ApplicationData appd)
        {
			string str = appd.Name;
			if (appd.Version != -1)
			{
				str = appd.Name + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S79", "    VERSION: ") + appd.Version;
			}
			return str;
		}

		/// <summary>
		/// A null or empty filter includes all applications; a non-empty filter keeps only entries
		/// whose Name is in it. Each entry yields up to three rows, one for each non-empty
		/// Installed, Updated or Removed list.
		/// </summary>
		public static Table GetApplicationChangesTable(WordDocument assessmentDoc, List<ApplicationData> currentAndPreviousAppDataList, decimal totalComparedComputers, List<string> onlyTheseApplicationNames = null)
		{
			List<string> useTheseApplicationNames = new List<string>();
			if (onlyTheseApplicationNames != null)
			{
				useTheseApplicationNames = onlyTheseApplicationNames;
			}


			Table table = OfficeWordAPIUtil.BasicTable();
			// Header and data cells share these widths, 60/10/15/15, so the columns line up.
			int[] widths = new int[4] { 60, 10, 15, 15 };
			Paragraph[] array = new Paragraph[4]
			{
				OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S33", "Major Application"), HorizontalAlignmentType.Left, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S34", "Action"), HorizontalAlignmentType.Center, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S35", "# Computers"), HorizontalAlignmentType.Center, true, false, false),
				OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S36", "% Computers"), HorizontalAlignmentType.Center, true, false, false)
			};
			OfficeWordAPIUtil.CreateHeaderRow(array, widths, "center", table);
			//Create list of rows first:
			var rowlist = new List<ApplicationDataTableRow>();
			foreach (var appd in currentAndPreviousAppDataList)
			{
				if(useTheseApplicationNames.Count > 0)
                {
					if(useTheseApplicationNames.Contains(appd.Name) == false)
                    {
						continue;
                    }
                }
				string appdName = GetApplicationDataNameVersionString(appd);
				
				if (appd.InstalledComputers.Count > 0)
				{
					// Percent of compared computers, formatted with no decimals: 1 of 3 gives
					// 33.33…, shown as "33%". Decimal division by a zero total throws, so the
					// total must be nonzero whenever any list has entries.
					decimal percent = (decimal)appd.InstalledComputers.Count / (decimal)totalComparedComputers * (decimal)100;
					string percentstring = percent.ToString("0") + "%";
					ApplicationDataTableRow row = new ApplicationDataTableRow(appdName, appd.Name, appd.Version, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S37", "Installed"), appd.InstalledComputers.Count, percentstring);
					rowlist.Add(row);
				}
				if (appd.UpdatedComputers.Count > 0)
				{
					decimal percent = (decimal)appd.UpdatedComputers.Count / (decimal)totalComparedComputers * (decimal)100;
					string percentstring = percent.ToString("0") + "%";
					ApplicationDataTableRow row = new ApplicationDataTableRow(appdName, appd.Name, appd.Version, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S38", "Updated"), appd.UpdatedComputers.Count, percentstring);
					rowlist.Add(row);
				}
				if (appd.RemovedComputers.Count > 0)
				{
					decimal percent = (decimal)appd.RemovedComputers.Count / (decimal)totalComparedComputers * (decimal)100;
					string percentstring = percent.ToString("0") + "%";
					ApplicationDataTableRow row = new ApplicationDataTableRow(appdName, appd.Name, appd.Version, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S39", "Removed"), appd.RemovedComputers.Count, percentstring);
					rowlist.Add(row);
				}
			}
			//Sort by num computers descending
			rowlist = rowlist.OrderByDescending(o => o.NumberComputers).ThenBy(n => n.Name).ToList();
			foreach (var record in rowlist)
            {
				Row row = new Row();
				Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(record.NameVersion, HorizontalAlignmentType.Left, false, false, false);
				Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph(record.Action, HorizontalAlignmentType.Center, false, false, false);
				Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph(record.NumberComputers+"", HorizontalAlignmentType.Center, false, false, false);
				Paragraph paragraph4 = OfficeWordAPIUtil.CreateParagraph(record.PercentComputers, HorizontalAlignmentType.Center, false, false, false);

				// Only the first cell gets the thick right border, which separates the name column
				// from the other three.
				var cell = OfficeWordAPIUtil.CreateCell(paragraph, widths[0]);
				RightBorder rightBorder = new RightBorder();  // border right of sev box - used for overall layout because we changed cell widths
				rightBorder.Style = StandardBorderStyle.Thick;
				rightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
				cell.RightBorder = rightBorder;
				var cell2 = OfficeWordAPIUtil.CreateCell(paragraph2, widths[1]);
				var cell3 = OfficeWordAPIUtil.CreateCell(paragraph3, widths[2]);
				var cell4 = OfficeWordAPIUtil.CreateCell(paragraph4, widths[3]);
				row.Add(cell);
				row.Add(cell2);
				row.Add(cell3);
				row.Add(cell4);
				OfficeWordAPIUtil.AddRowToTable(table, row);
			}
			
			// Applied after all rows are added, so the text size covers every row.
			OfficeWordAPIUtil.TableTextSize(table);
			return table;
		}






		/// <summary>
		/// Adds a slice only for severities with a count above zero. The colors list is filled in
		/// the same insertion order as the dictionary, so each slice gets its color. The passed
		/// chartSettings only tints the severity colors; the chart itself is drawn with a new
		/// ChartSettings built from the report style's alpha value.
		/// </summary>
		public static void GetSummaryPieChart(WordDocument doc, IReportStyle _reportStyle, ExtVulData extVulData, string chartTitle, ChartSettings chartSettings)
        {
			// This local category, rather than the one the other methods read, is used to look up
			// these severity labels.
			string category = "Vulnerability Scan Detail";
			Dictionary<string, int> severityCounts = new Dictionary<string, int>();
			List<System.Drawing.Color> colors = new List<System.Drawing.Color>();
			if (extVulData.totalHigh > 0)
			{
				severityCounts.Add(IL8N.IL8NHelper._getstring(category, "S4", "High"), extVulData.totalHigh);
				colors.Add(ChartsAndGraphs.GetSystemDrawingColorFromHexAndChartSettings("FF6700", chartSettings));
			}
			if (extVulData.totalMedium > 0)
			{
				severityCounts.Add(IL8N.IL8NHelper._getstring(category, "S5", "Medium"), extVulData.totalMedium);
				colors.Add(ChartsAndGraphs.GetSystemDrawingColorFromHexAndChartSettings("FFC000", chartSettings));
			}
			if (extVulData.totalLow > 0)
			{
				severityCounts.Add(IL8N.IL8NHelper._getstring(category, "S6", "Low"), extVulData.totalLow);
				colors.Add(ChartsAndGraphs.GetSystemDrawingColorFromHexAndChartSettings("92D050", chartSettings));
			}
			if (extVulData.totalFalsePositive > 0)
			{
				severityCounts.Add(IL8N.IL8NHelper._getstring(category, "S7", "False Positive"), extVulData.totalFalsePositive);
				// False Positive uses a fixed gray instead of going through chartSettings.
				colors.Add(System.Drawing.Color.FromArgb(89, 89, 89));
			}
			// The bitmap is scaled into a centered 533 by 250 image paragraph and disposed once
			// that paragraph has been added to the body.
			Bitmap bitmap = ChartsAndGraphs.PieChartVulnerabilityBigger(severityCounts, colors, chartTitle, false, new ChartSettings(_reportStyle.GetAlphaValue()));
			doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 533, 250, HorizontalAlignmentType.Center));
			bitmap.Dispose();
		}
	}
}
