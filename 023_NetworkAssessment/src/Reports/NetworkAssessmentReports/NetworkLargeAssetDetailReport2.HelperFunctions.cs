/*
 * Writes the macOS and Linux hardware sections of a per-computer Word asset report: disk space
 * utilization for both platforms, network adapters for macOS, and system memory for Linux. Every
 * method first resolves its section title and intro text from the custom report template, then
 * writes a Heading 3, an empty paragraph and any intro text before adding content to doc.Body. The
 * disk methods pick a bar chart renderer from the report style's chart quality, then build a
 * seven-column mount point table. While filling that table they collect the row numbers of disks
 * with under 5% free space, and those rows are colored red unless the report is HIPAA. When there
 * is nothing to list, a "None Detected" paragraph is written instead of a table.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using Newtonsoft.Json;
using Independentsoft.Office;
using Independentsoft.Office.Word.DocumentElements.TableClasses;
using Independentsoft.Office.Word.Tables.Collections;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Utility;
using System.Net.NetworkInformation;
using NetworkAssessment.linux;
using Independentsoft.Office.Word.Tables.Lists;
using Table = Independentsoft.Office.Word.Tables.Table;
using System.Web.UI.WebControls;
using TextBox = System.Windows.Forms.TextBox;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	public partial class NetworkLargeAssetDetailReport2
	{
		/// <summary>
		/// Builds the macOS disk section from computer.Disks: an optional chart, then a table with
		/// one row per distinct Filesystem value, with nearly full disks highlighted.
		/// </summary>
		public static void AddMacOsDiskSpaceUtilizationSection(WordDocument doc, Computer computer, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
		{
            string sectionTitle = "";
            string sectionText = "";
            // The template is looked up by the key "Disk Space Utilization" together with the
            // localized heading, and the results come back through the two ref strings.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Disk Space Utilization", IL8NHelper._getstring(category, "S18", "Disk Space Utilization"));

			OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // Holds the Filesystem values already written so that a disk reported twice produces
            // only one row.
            List<string> driveList = new List<string>();

            // One settings object is shared by all three chart branches below.
            ExtraChartSettingsReportModernization bcs = new ExtraChartSettingsReportModernization(true, true, true, -1);

            // With no disks the else branch writes "None Detected" and returns, so neither the
            // chart nor the table appears.
            if (computer.Disks.Count > 0)
            {

                // Only the Legacy, Standard2D and Transparent3D qualities draw a chart; any other
                // value skips the chart, but the table is still built.
                if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    // The image is disposed once its paragraph has been added to the body.
                    System.Drawing.Image bar = ChartsAndGraphs.BarChart(computer.Disks, IL8NHelper._getstring(category, "S90", "Percent Used"), "", bcs);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bar, HorizontalAlignmentType.Center));
                    bar.Dispose();

                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    // The boolean argument is the only difference from the Transparent3D branch
                    // below: false here, true there.
                    System.Drawing.Image bar = ChartsAndGraphs.BarChartBigger(
                        computer.Disks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"),
                        "",
                        false,
                        new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()),
                        bcs);
                    // The image is scaled to width 640 and one third of its own pixel height; for
                    // example, a 900 px tall chart is placed at height 300.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 640, (int)((float)bar.Height / 3.0), HorizontalAlignmentType.Center));
                    bar.Dispose();

                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    System.Drawing.Image bar = ChartsAndGraphs.BarChartBigger(
                        computer.Disks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"),
                        "",
                        true,
                        new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()),
                        bcs);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 640, (int)((float)bar.Height / 3.0), HorizontalAlignmentType.Center));
                    bar.Dispose();
                }


				//make table
				Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
				// The seven widths line up one-to-one with the seven header cells and with the
				// seven cells of each data row.
				int[] columnWidths = { 17, 22, 10, 10, 10, 10, 11 };
				Paragraph[] headerRowPara = new Paragraph[7];
				headerRowPara[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S196", "Mounted On"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S170", "Filesystem"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Capacity"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Used"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[4] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S22", "Used"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Available"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[6] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S24", "Available"),
						   HorizontalAlignmentType.Left, false, false, false);

				// Adds the header row before any data rows, so data rows follow it in the order
				// the loop writes them.
				ReportModernUtil.CreateHeaderRowReportModernization(headerRowPara, columnWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

				// Collects the row numbers to color. j counts only rows actually written, so the
				// first written disk is 1, directly after the header.
				List<int> red = new List<int>();
				int j = 0;
				foreach (Disk disk in computer.Disks)
				{
					// The first disk with a given Filesystem wins. Later duplicates are skipped
					// before j is incremented, so the numbering stays in step with the written
					// rows.
					if (!driveList.Contains(disk.Filesystem))
						driveList.Add(disk.Filesystem); //duplicate
					else
						continue;

					j++;
					// Avail and Total are parsed as plain numbers in GB. No try/catch surrounds
					// these calls, so non-numeric text ends the section with an exception.
					double available = Double.Parse(disk.Avail);
					double total = Double.Parse(disk.Total);

					Paragraph[] listOfNames = new Paragraph[7];
					listOfNames[0] = OfficeWordAPIUtil.CreateParagraph(disk.Drive,
									HorizontalAlignmentType.Left, false, false, false);
					listOfNames[1] = OfficeWordAPIUtil.CreateParagraph(disk.Filesystem,
									HorizontalAlignmentType.Left, false, false, false);
					listOfNames[2] = OfficeWordAPIUtil.CreateParagraph(disk.Total + " " +
						IL8NHelper._getstring(category, "S25", "GB"), HorizontalAlignmentType.Left, false, false, false);
					// The Used column is total minus available, with two decimals; for example,
					// Total "500" and Avail "120" give "380.00 GB".
					listOfNames[3] = OfficeWordAPIUtil.CreateParagraph(((String.Format("{0:0.00} " +
						IL8NHelper._getstring(category, "S25", "GB"), total - available)))
						, HorizontalAlignmentType.Left, false, false, false);
					listOfNames[4] = OfficeWordAPIUtil.CreateParagraph(Utility.GetPercentString(total - available, total),
						HorizontalAlignmentType.Left, false, false, false);
					listOfNames[5] = OfficeWordAPIUtil.CreateParagraph(disk.Avail + IL8NHelper._getstring(category, "S25", "GB"),
						HorizontalAlignmentType.Left, false, false, false);
					listOfNames[6] = OfficeWordAPIUtil.CreateParagraph(Utility.GetPercentString(available, total),
						HorizontalAlignmentType.Left, false, false, false);
					ReportModernUtil.CreateRowReportModernization(listOfNames, columnWidths, table, "1", 1);

					// A disk with under 5% free is marked: 20 available of 500 gives 0.04, so it
					// is added. A total of zero gives Infinity or NaN, which never compares below
					// .05.
					if ((available / total) < .05)
					{
						red.Add(j);
					}
                }

                // In HIPAA mode the collected rows are left uncolored; the table content itself is
                // unchanged.
                if (!isHipaa)
                {
                    foreach (int rowIndex in red)
                    {
                        SetRowColor(table, rowIndex, "red");
                    }
                }


                // The table was built in memory, so the "Mount Points" subheading can be written
                // after the chart and before the table.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S197", "Mount Points"), "Heading 4");
                doc.Body.Add(table);
			}
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    HorizontalAlignmentType.Left, false, true, false);
                return;
            }
		}

		/// <summary>
		/// Writes one two-column table per macOS network adapter, listing its MAC address, type,
		/// IPv4 addresses, subnet mask and CIDR.
		/// </summary>
		public static void AddMacOsNICsSection(WordDocument doc, Computer computer, IReportStyle reportStyle, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
		{
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "MacOs NICs", IL8NHelper._getstring(category, "S310", "NICs"));

			OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // Set inside the loop, so it stays false only when networkList has no entries.
            bool addedNIC = false;
			foreach (MacNetwork mn in computer.macComputer.networkList)
			{
				addedNIC = true;
				string cidr = "";
				// The netmask is seeded from the adapter's subnet masks. GetNetMaskAndCIDR then
				// receives both strings by ref and fills cidr from the IPv4 addresses.
				string netmask = mn.ipV4SubnetMasks;

				AssessmentData.GetNetMaskAndCIDR(mn.ipV4Addresses, ref netmask, ref cidr);

				// A fresh table is created for each adapter, so each one appears as its own block
				// in the document.
				Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

				int[] columnWidths = { 40, 60 };
				// The header shows the BSD device name; for example, "en0" gives "Adapter en0:".
				// The second header cell stays empty.
				string tableName = "Adapter " + mn.bsdDeviceName + ":";
				Paragraph[] headerRowPara = new Paragraph[2];
				headerRowPara[0] = OfficeWordAPIUtil.CreateParagraph(tableName,
						   HorizontalAlignmentType.Left, false, true, false);
				headerRowPara[1] = OfficeWordAPIUtil.CreateParagraph("",
						   HorizontalAlignmentType.Left, false, false, false);

				ReportModernUtil.CreateHeaderRowReportModernization(headerRowPara, columnWidths, "", t, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
				// Each label/value pair goes through AddRowIfNotEmpty and uses the same two widths
				// as the header.
				AddRowIfNotEmpty(t, IL8NHelper._getstring(category, "S220", "Physical Address"), mn.ethernetMacAddress, columnWidths);
				AddRowIfNotEmpty(t, IL8NHelper._getstring(category, "S172", "Type"), mn.type, columnWidths);
				AddRowIfNotEmpty(t, IL8NHelper._getstring(category, "S222", "IP Addresses"), mn.ipV4Addresses, columnWidths);
				AddRowIfNotEmpty(t, IL8NHelper._getstring(category, "S223", "Subnet Mask"), mn.ipV4SubnetMasks, columnWidths);
                AddRowIfNotEmpty(t, IL8NHelper._getstring(category, "S296", "CIDR"), cidr, columnWidths);


                // Text size is applied after all rows exist, so it covers the header and every
                // value row.
                OfficeWordAPIUtil.TableTextSize(t);
				doc.Body.Add(t);
				// Adds spacing so that consecutive adapter tables do not run together.
				OfficeWordAPIUtil.AddEmptyPara(doc);
			}

			// With no adapters the section ends with an empty paragraph and "None Detected".
			if (!addedNIC)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
					HorizontalAlignmentType.Left, false, true, false);
			}

		}

		/// <summary>
		/// Writes the Linux memory section: total RAM, one row per memory bank, and for virtual
		/// machines a summary count of free banks.
		/// </summary>
		public static void AddLinuxSystemMemorySection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
		{
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "System Memory", IL8NHelper._getstring(category, "S166", "System Memory"));

			OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The table and its header are created before the RAM check, but the table is added to
            // the document only in the else branch.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

			int[] columnWidths = { 70, 30 };
			Paragraph[] headerRowPara = new Paragraph[2];
			headerRowPara[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S204", "Memory"),
					   HorizontalAlignmentType.Left, true, false, false);
			headerRowPara[1] = OfficeWordAPIUtil.CreateParagraph("",
					   HorizontalAlignmentType.Left, false, false, false);

			ReportModernUtil.CreateHeaderRowReportModernization(headerRowPara, columnWidths, "", t, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
			// Exact string comparison: only the text "0" counts as no memory, and then no table is
			// written at all.
			if (computer.Ram == "0")
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
					HorizontalAlignmentType.Left, false, true, false);
			}
			else
			{
				LinuxComputer linuxC = computer.linuxComputer;
				// computer.Ram is shown as-is with " MB" appended.
				AddRowIfNotEmpty(t, IL8NHelper._getstring(category, "S217", "Total Memory"), computer.Ram + " MB", columnWidths);

				//if this computer is a virtual machine, only show used banks (those that show up in the output of cmd dmidecode -t memory)
				//and only count the available memory banks
				bool onlyShowAvailableBanks = false;
				// The make/model text is lowercased before the search, so "VIRTUAL" and "Virtual"
				// also switch to summary mode.
				if (computer.MakeModel.ToLower().Contains("virtual"))
				{
					onlyShowAvailableBanks = true;
				}

				int numberOfAvailableBanks = 0;

				foreach (LinuxMemoryBank lmb in linuxC.memoryBanks)
				{
					// Gathers the bank's size and speed, which are later joined with ", "; for
					// example, "8192 MB, 2400 MT/s".
					List<string> ramList = new List<string>();

					//convert gb to mb
					if (lmb.size != "")
					{
						string val = lmb.size;
						try
						{
							// Converts whole gigabytes to megabytes: "8 GB" splits into "8", which
							// becomes 8192 and then "8192 MB". "0 GB" and values that fail
							// TryParse, such as "1.5 GB", keep their original text.
							if (val.ToLower().Contains("gb"))
							{
								string[] valComponents = val.Split(' ');
								int valIntPart = 0;
								if (int.TryParse(valComponents[0], out valIntPart))
								{
									if (valIntPart != 0)
									{
										valIntPart *= 1024;
										val = valIntPart.ToString() + " MB";
									}
								}
							}
						}
						catch
						{
						}

						// Case-sensitive replacement that rewrites "Mb" as "MB"; for example,
						// "4096 Mb" becomes "4096 MB".
						ramList.Add(val.Replace("Mb", "MB"));
					}

					if (lmb.speed != "")
					{
						ramList.Add(lmb.speed);
					}

					// In virtual-machine mode, free banks are only counted here, while in-use
					// banks still get their own rows. On other machines every bank gets a row with
					// its status.
					if (lmb.available && onlyShowAvailableBanks)
					{
						numberOfAvailableBanks++;
					}
					else
					{
						Paragraph[] listOfNames = new Paragraph[2];
						// The label reads "Memory Bank: <name> (Available)" or "Memory Bank:
						// <name> (In Use)", depending on lmb.available.
						Paragraph memoryBankParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Bank:") + " " + lmb.name + " (" + (lmb.available ? IL8NHelper._getstring(category, "S23", "Available") : IL8NHelper._getstring(category, "S121", "In Use")) + ")",
							HorizontalAlignmentType.Left, false, false, false);
						// Indents the bank label so that it sits under the Total Memory row.
						OfficeWordAPIUtil.ParagraphIndentation(memoryBankParagraph, 1);
						listOfNames[0] = memoryBankParagraph;
						listOfNames[1] = OfficeWordAPIUtil.CreateParagraph(String.Join(", ", ramList.ToArray()),
							HorizontalAlignmentType.Left, false, false, false);
						ReportModernUtil.CreateRowReportModernization(listOfNames, columnWidths, t, "", 1);
					}

				}

				// A single summary row replaces the free banks skipped above, with the singular or
				// plural wording chosen by the count.
				if (onlyShowAvailableBanks && numberOfAvailableBanks > 0)
				{
					if (numberOfAvailableBanks == 1)
					{
						Paragraph[] listOfNames = new Paragraph[2];
						listOfNames[0] = OfficeWordAPIUtil.CreateParagraph("1 " + IL8NHelper._getstring(category, "S167", "Memory Bank") + " " + IL8NHelper._getstring(category, "S23", "Available"), HorizontalAlignmentType.Left, false, false, false);
						listOfNames[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
						ReportModernUtil.CreateRowReportModernization(listOfNames, columnWidths, t, "", 1);
					}
					else
					{
						Paragraph[] listOfNames = new Paragraph[2];
						listOfNames[0] = OfficeWordAPIUtil.CreateParagraph(numberOfAvailableBanks.ToString() + " " + IL8NHelper._getstring(category, "S168", "Memory Banks") + " " + IL8NHelper._getstring(category, "S23", "Available"), HorizontalAlignmentType.Left, false, false, false);
						listOfNames[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
						ReportModernUtil.CreateRowReportModernization(listOfNames, columnWidths, t, "", 1);
					}
				}

				// Text size is set after the last row is added, just before the table goes into
				// the body.
				OfficeWordAPIUtil.TableTextSize(t);
				doc.Body.Add(t);
			}
		}

		/// <summary>
		/// Builds the Linux disk section. Its structure matches the macOS version, but it takes its
		/// disks from mount point data when available and drops rows whose numbers cannot be
		/// parsed.
		/// </summary>
		public static void AddLinuxDiskSpaceUtilizationSection(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
		{
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Disk Space Utilization", IL8NHelper._getstring(category, "S18", "Disk Space Utilization"));

			OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // computer.Disks is the default source. When the assessment has Linux data tables, the
            // mount points are converted to Disk objects and used instead.
            List<Disk> disks = computer.Disks;
            if (data.HasLinuxDataTables())
            {
                disks = LinuxMountPointToDiskAdapter.MountPointsAsDisks(computer.linuxComputer.mountPoints);
            }

            // When the chosen list is empty, the else branch writes "None Detected" and returns
            // without a chart or table.
            if (disks.Count > 0)
			{

                // The same chart settings are shared by whichever chart branch below runs.
                ExtraChartSettingsReportModernization bcs = new ExtraChartSettingsReportModernization(true, true, true, -1);

                if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
				{
                    System.Drawing.Image bar = ChartsAndGraphs.BarChart(disks, IL8NHelper._getstring(category, "S90", "Percent Used"), "", bcs);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bar, HorizontalAlignmentType.Center));
					bar.Dispose();

				}
				else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
				{
                    System.Drawing.Image bar = ChartsAndGraphs.BarChartBigger(
						disks,
						IL8NHelper._getstring(category, "S90", "Percent Used"),
						"",
						false,
						new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()),
						bcs);
					// Same scaling as the macOS chart: width 640 and one third of the image
					// height.
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 640, (int)((float)bar.Height / 3.0), HorizontalAlignmentType.Center));
					bar.Dispose();

				}
				else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
				{
                    System.Drawing.Image bar = ChartsAndGraphs.BarChartBigger(
						disks,
						IL8NHelper._getstring(category, "S90", "Percent Used"),
						"",
						true,
						new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()),
						bcs);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 640, (int)((float)bar.Height / 3.0), HorizontalAlignmentType.Center));
					bar.Dispose();
				}



				//make table
				Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

				// Seven widths, one per header and data cell; they differ from the macOS table's
				// widths.
				int[] columnWidths = { 15, 17, 14, 10, 12, 15, 17 };
				Paragraph[] headerRowPara = new Paragraph[7];
				headerRowPara[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S196", "Mounted On"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S170", "Filesystem"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Capacity"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Used"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[4] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S22", "Used"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Available"),
						   HorizontalAlignmentType.Left, false, false, false);
				headerRowPara[6] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S24", "Available"),
						   HorizontalAlignmentType.Left, false, false, false);
				ReportModernUtil.CreateHeaderRowReportModernization(headerRowPara, columnWidths, "", t, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

				List<int> red = new List<int>();
				int j = 0;
				foreach (Disk disk in disks)
				{
					// Any exception in this block, such as a Total or Avail that does not parse,
					// is swallowed. That disk is left out of the table and the loop moves on to
					// the next one.
					try
					{
						j++;
						double available = Double.Parse(disk.Avail);
						double total = Double.Parse(disk.Total);

						Paragraph[] listOfNames = new Paragraph[7];
						listOfNames[0] = OfficeWordAPIUtil.CreateParagraph(disk.Drive,
										HorizontalAlignmentType.Left, false, false, false);
						listOfNames[1] = OfficeWordAPIUtil.CreateParagraph(disk.Filesystem,
										HorizontalAlignmentType.Left, false, false, false);
						listOfNames[2] = OfficeWordAPIUtil.CreateParagraph(disk.Total +
							" " + IL8NHelper._getstring(category, "S25", "GB"), HorizontalAlignmentType.Left, false, false, false);
						listOfNames[3] = OfficeWordAPIUtil.CreateParagraph((String.Format("{0:0.00} " +
							IL8NHelper._getstring(category, "S25", "GB"), total - available))
							, HorizontalAlignmentType.Left, false, false, false);
						// The percentages are computed inline: Total "500" and Avail "120" give (1
						// − 0.24) × 100, shown as "76.00%".
						listOfNames[4] = OfficeWordAPIUtil.CreateParagraph((String.Format("{0:0.00}", (1 - available / total) * 100) + "%"),
							HorizontalAlignmentType.Left, false, false, false);
						listOfNames[5] = OfficeWordAPIUtil.CreateParagraph(disk.Avail + IL8NHelper._getstring(category, "S25", "GB"),
							HorizontalAlignmentType.Left, false, false, false);
						// With the same example values, the free percentage is 0.24 × 100, shown
						// as "24.00%".
						listOfNames[6] = OfficeWordAPIUtil.CreateParagraph(((String.Format("{0:0.00}", available / total * 100) + "%")),
							HorizontalAlignmentType.Left, false, false, false);
						ReportModernUtil.CreateRowReportModernization(listOfNames, columnWidths, t, "", 1);

						// Uses the same under-5%-free rule as the macOS table.
						if ((available / total) < .05)
						{
							red.Add(j);
						}
                    }
					catch (Exception)
                    {
                    }
				}

				// In HIPAA mode the low-space rows are not colored.
				if (!isHipaa)
				{
					foreach (int rowIndex in red)
					{
						SetRowColor(t, rowIndex, "red");
					}
				}

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S197", "Mount Points"), "Heading 4");
                // Unlike the macOS section, an extra empty paragraph separates the "Mount Points"
                // heading from the table.
                OfficeWordAPIUtil.AddEmptyPara(doc);


                doc.Body.Add(t);
			}
            else
            {
                // This message is written when neither computer.Disks nor the converted mount
                // points yielded any entries.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    HorizontalAlignmentType.Left, false, true, false);
                return;
            }
		}
	}

}
