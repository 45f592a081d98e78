/*
 * Builds one five-column row of a detailed computer table in a Word report and fills it from a
 * Computer record, the saved assessment data and a list of product serials.
 * AddDetailedComputerTableRow appends the row to the caller's table first. It then writes name,
 * OS, CPU and RAM into the four narrow cells and stacks each available detail section into the
 * wide fifth cell as heading-and-value paragraphs. Labels come from IL8NHelper with English
 * fallbacks, ports and endpoint security come from AssessmentData, and event logs and security
 * summaries go through helpers of the same partial class. Any exception ends the fill, goes to the
 * console, and leaves the row in the table as far as it got.
 */
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;

	using Independentsoft.Office;
	using Independentsoft.Office.Charts;
	using Independentsoft.Office.Word.Tables;
	using Independentsoft.Office.Word;
	using Independentsoft.Office.Drawing;

	using MindFusion.Diagramming;
	using MindFusion.Diagramming.Export;

	using NetworkAssessment.Reports.Util;
	using NetworkAssessment.SQLite.Data;
	using NetworkAssessment.style;


	using NetworkAssessment.IL8N;

	//*************************************************************************
	// NetworkLargeFullDetail2 Class

	public partial class NetworkLargeFullDetail2
	{


	#region Methods


		/// <summary>
		/// The first column's text comes from computerName rather than from a Computer field. The
		/// row argument is not read here, and savedServices is only passed on to
		/// GetEndpointSoftware. Sections of the fifth cell appear in a fixed order, and most are
		/// skipped when their source is blank or empty.
		/// </summary>
		public static void AddDetailedComputerTableRow( string computerName, Computer computer, List<ProductSerialKey>productSerialList, Table table, AssessmentData data, int row, string[] savedServices, IReportStyle reportStyle )
		{
			try {
				// Widths of the five cells in display order, given in Dxa units. They sum to 100
				// and give the detail column 59 of that.
				int[] colWidth = { 11, 14, 10, 6, 59 };

				// Every cell gets FitText on and its width from colWidth. Only the fifth cell ever
				// receives more than one paragraph.
				Cell cell1 = new Cell()
				{
					Width = new Width( TableWidthUnit.Dxa, colWidth[0] ),
					FitText = ExtendedBoolean.On,
				};

				Cell cell2 = new Cell()
				{
					Width = new Width( TableWidthUnit.Dxa, colWidth[1] ),
					FitText = ExtendedBoolean.On,
				};

				Cell cell3 = new Cell()
				{
					Width = new Width( TableWidthUnit.Dxa, colWidth[2] ),
					FitText = ExtendedBoolean.On,
				};
				
				Cell cell4 = new Cell()
				{
					Width = new Width( TableWidthUnit.Dxa, colWidth[3] ), 
					FitText = ExtendedBoolean.On,
				};

				Cell cell5 = new Cell()
				{
					Width = new Width( TableWidthUnit.Dxa, colWidth[4] ), 
					FitText = ExtendedBoolean.On,
				};

				Row r = new Row( new Cell[] {cell1, cell2, cell3, cell4, cell5 });
				

				//add one row to a table report
				ReportModernUtil.AddRowToTableReportModernization( table, r, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "" ); 

				// The name and OS text are written as they are, left aligned in the "tabletext"
				// style used by every value paragraph in this row.
				Paragraph parCell1 = OfficeWordAPIUtil.CreateParagraph( computerName, HorizontalAlignmentType.Left, false, false, false, "tabletext" );
				Paragraph parCell2 = OfficeWordAPIUtil.CreateParagraph( computer.osBestValue, HorizontalAlignmentType.Left, false, false, false, "tabletext" );

				// The processor text prefers ProcessorName and falls back to Cpu only when
				// ProcessorName is null or empty.
				String cpu = computer.Cpu;
				if ( !String.IsNullOrEmpty(computer.ProcessorName) )
				{
					cpu = computer.ProcessorName;
				}

				Paragraph parCell3 = OfficeWordAPIUtil.CreateParagraph( cpu, HorizontalAlignmentType.Left, false, false, false, "tabletext" );
				
				// RAM stays empty for "0" or "". Otherwise it gets " MB" only if something remains
				// after trimming: "4096" becomes "4096 MB", while "  " is written as is with no
				// unit.
				String ram  = "";
				if ( computer.Ram != "0" && computer.Ram != "" )
				{
					ram = computer.Ram;

					if ( ram.Trim().Length > 0 )
						ram += " MB";
				}
				
				Paragraph parCell4 = OfficeWordAPIUtil.CreateParagraph( ram, HorizontalAlignmentType.Left, false, false, false, "tabletext" );
				

				cell1.Add( parCell1 );
				cell2.Add( parCell2 );
				cell3.Add( parCell3 );
				cell4.Add( parCell4 );

				// Tracks whether the fifth cell got content, but only some sections set it. Memory
				// banks, CPUs, slots, NICs, security, Mac and Linux sections leave it alone. When
				// it is still false at the end, one empty paragraph is added.
				Boolean wroteAnything = false;
				
				// Each log block writes a localised heading, then hands the raw log text, the
				// computer's time zone and the report style to AddComputerSummaryLogLinesToCell,
				// which writes the lines into the fifth cell.
				if ( computer.SystemEventLog.Trim().Length > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S281", "Last 5 System Error Msgs" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					AddComputerSummaryLogLinesToCell(computer.SystemEventLog, computer.TimeZone, reportStyle, cell5);
					wroteAnything = true;
				}
				
				if ( computer.ApplicationEventLog.Trim().Length > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S282", "Last 5 Application Error Msgs" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					AddComputerSummaryLogLinesToCell(computer.ApplicationEventLog, computer.TimeZone, reportStyle, cell5);
					wroteAnything = true;
				}
				
				// Scheduled tasks go through the same log-line helper as the two event logs, so
				// they get the same time-zone handling.
				if ( computer.ScheduledTasks.Trim().Length > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S283", "Scheduled Tasks" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					AddComputerSummaryLogLinesToCell(computer.ScheduledTasks, computer.TimeZone, reportStyle, cell5);
					wroteAnything = true;
				}

				string[] ips = computer.IpAddresses.Split( ',' );
				List<Port> comPortList = new List<Port>();
				// Addresses are tried in order, and the loop stops at the first one that has
				// listening ports. Each query replaces comPortList, so an empty list after the
				// loop means no address had any.
				foreach ( string ip in ips )
				{
					// first, see if this customer has any port scans
					comPortList = data.GetListeningPortsForComputerByIp( ip );

					if ( comPortList.Count > 0 )
					{
						break;
					}
				}

				// The heading is written whenever ports exist, but a port is listed only if
				// GetDescription returns a non-empty string. A list of ports with no descriptions
				// therefore leaves a bare heading.
				if ( comPortList.Count > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S59", "Remote Listening Ports" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					foreach ( Port port in comPortList )
					{
						// A fresh run is made for each port and swapped for a red one when
						// IsInsecure is true. The description is then added to whichever run was
						// kept.
						Run r1 = OfficeWordAPIUtil.CreateRunColor( "", false, false, false, "" );

						if ( port.IsInsecure() )
							r1 = OfficeWordAPIUtil.CreateRunColor( "", false, false, false, "red" );

						if ( port.GetDescription() != String.Empty )
						{
							string temp = port.GetDescription();

							r1.AddText( temp );

							Paragraph pt = new Paragraph();
							pt.Add( r1 );

							cell5.Add( pt );
						}
					}

					wroteAnything = true;
				}

				// Each disk line shows the drive, the total, the free space and the used share
				// from Utility.GetPercentString(total - avail, total). With Total "100" and Avail
				// "25", the used part is 75 of 100.
				if ( computer.Disks.Count > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S284", "Disk Capacity" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );

					foreach ( Disk disk in computer.Disks )
					{
						double avail = Convert.ToDouble( disk.Avail );
						double total = Convert.ToDouble( disk.Total );
						string temp = disk.Drive + "   " + disk.Total + " GB, " + disk.Avail + " " + IL8NHelper._getstring( "Full Detail Report", "S286", "GB free" ) + ", " + Utility.GetPercentString( total - avail, total ) + " " + IL8NHelper._getstring( "Full Detail Report", "S339", "used" );

						// Lines are black unless the low-space test below swaps in a red run.
						Run r1 = OfficeWordAPIUtil.CreateRunColor( "", false, false, false, "black" );
						// And let's go ahead and do the shading
						if ( avail < 5 && (avail / total) < .05 ) // If the disk is less than 5% free and less than 5 gigs we flag it as a problem
						{
							r1 = OfficeWordAPIUtil.CreateRunColor( "", false, false, false, "red" );
						}

						r1.AddText( temp );

						Paragraph p = new Paragraph();
						p.Add( r1 );

						cell5.Add( p );
					}

					wroteAnything = true;
				}

				// The single-value fields that follow each write a heading and a value paragraph
				// only when the value is non-blank after trimming, and each sets wroteAnything.
				if ( computer.ServiceTag.Trim().Length > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S287", "Service Tag" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.ServiceTag, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					wroteAnything = true;
				}

				if ( computer.CpuCount.Trim().Length > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S288", "CPU Count" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.CpuCount, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					wroteAnything = true;
				}

				if ( computer.CpuCoreCount.Trim().Length > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S289", "CPU Core Count" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.CpuCoreCount, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					wroteAnything = true;
				}
				
				if ( computer.WindowsKey.Trim().Length > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S290", "Windows Key" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.WindowsKey, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					wroteAnything = true;
				}

				// Each serial is written as the product name, a tab and the serial. The key is
				// appended in parentheses only when it is not the empty string.
				if ( productSerialList.Count > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S456", "Other License Keys" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					foreach ( ProductSerialKey productSerial in productSerialList )
					{
						string temp = productSerial.productName + "\t" + productSerial.serial;
						if ( productSerial.key != "" )
							temp += " (" + productSerial.key + ")";
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( temp, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					}
					wroteAnything = true;
				}

				if ( computer.MakeModel.Trim().Length > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S291", "Make and Model" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.MakeModel, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					wroteAnything = true;
				}

				if ( computer.MemoryBanks.Count > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S292", "Memory Banks" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					// Virtual detection is a case-insensitive substring test of MakeModel for
					// "virtual". It decides whether free slots are listed one by one or only
					// counted.
					Boolean isVMWare = false;
					if (computer.MakeModel.ToLower().Contains("virtual"))
						isVMWare = true; // It's a VMWare vitual machine! It claims to have a lot of ram slots that really don't exist.

					Int32 availableCount = 0;
					foreach ( MemoryBank memoryBank in computer.MemoryBanks )
					{
						// The inner try keeps one bad bank from ending the row. If converting
						// Available throws, that bank is skipped silently and the loop goes on to
						// the next.
						try
						{
							Boolean isAvailable = Convert.ToBoolean( memoryBank.Available );
							// On virtual machines, free slots are counted instead of listed, and
							// the loop moves on. Occupied slots are still written in full.
							if ( isAvailable && isVMWare )
							{
								availableCount++;
								continue;
							}

							String text = String.Empty;
							if ( isAvailable )
							{
								text = IL8NHelper._getstring( "Full Detail Report", "S293", "<slot available>" );
							}
							else
							{
								// Occupied slots join name, form, detail, size and speed with
								// fixed separators, ending in " MHz".
								text = memoryBank.Name + " : " + memoryBank.Form + "-" + memoryBank.Detail + "-" + memoryBank.Size + "-" + memoryBank.Speed + " MHz";
							}

							cell5.Add( OfficeWordAPIUtil.CreateParagraph( text, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						}
						catch
						{

						}
					}

					// Three counted free slots produce "Additional 3 virtual memory slots". A
					// count of one uses the singular wording, and zero writes nothing.
					if ( isVMWare && availableCount > 0 ) // VMWare was handled a little differently
					{
						String text = "";

						if (availableCount == 1)
						{
							text = IL8NHelper._getstring("Full Detail Report", "S476", "Additional") + " 1 " + IL8NHelper._getstring("Full Detail Report", "S477", "virtual memory slot");
						}
						else
						{
							text = IL8NHelper._getstring("Full Detail Report", "S476", "Additional") + " " + availableCount.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S477", "virtual memory slots");
						}

						cell5.Add(OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, false, true, false, "tabletext"));
					}
				}

				// CPUs, system slots and NICs each list one paragraph per entry under a heading.
				// Their fields are joined as they are, with no blank checks.
				if ( computer.Cpus.Count > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S294", "CPUs" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );

					foreach ( Cpu cpu2 in computer.Cpus )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( cpu2.Name + " : " + cpu2.Tag + "-" + cpu2.Cores, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					}
				}

				if ( computer.SystemSlots.Count > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S295", "System Slots" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );

					foreach ( SystemSlot systemSlot in computer.SystemSlots )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( systemSlot.Name + " : " + systemSlot.Slot + "-" + systemSlot.Usage + "-" + systemSlot.Status, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					}
				}

				if ( computer.Nics.Count > 0 )
				{
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S296", "NICs" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );

					foreach ( Nic nic in computer.Nics )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( nic.MacAddress + " : " + nic.IpAddresses + "-" + nic.ServiceName + "-" + nic.Caption, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					}
				}

				// OS fields are read only when Os exists. Each one is written only when non-blank
				// after trimming.
				if ( computer.Os != null )
				{
					if ( computer.Os.Dep.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S297", "DEP" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.Os.Dep, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}

					if ( computer.Os.Manufacturer.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S298", "OS Manufacturer" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.Os.Manufacturer, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}

					if ( computer.Os.OsVersion.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S299", "OS Version" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.Os.OsVersion, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}

					if ( computer.Os.Caption.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S300", "OS Caption" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.Os.Caption, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}

					if ( computer.Os.OsArchitecture.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S448", "OS Architecture" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.Os.OsArchitecture, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}

					if ( computer.Os.VirtualMemory.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S301", "OS Virtual Memory" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.Os.VirtualMemory, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}

					if ( computer.Os.SystemDir.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S302", "OS System Directory" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.Os.SystemDir, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}

					if ( computer.Os.WindowsDir.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S303", "OS Windows Directory" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.Os.WindowsDir, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}

					if ( computer.Os.InstallDate.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S168", "OS Install Date" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						// The install date goes through the report style's formatter, which also
						// converts its time zone, instead of being shown as the stored string.
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( reportStyle.GetDateFormattedWithTimeAndConvertTimeZone( computer.Os.InstallDate), HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}
					if ( computer.Os.PaeEnabled.Trim().Length > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S449", "PAE Enabled" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( computer.Os.PaeEnabled, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
						wroteAnything = true;
					}
				}
				
				List<SecurityCenter> endpointA_V_List = new List<SecurityCenter>();
				List<SecurityCenter> endpointA_S_List = new List<SecurityCenter>();
				List<SecurityCenter> endpointF_W_List = new List<SecurityCenter>();
				List<SecurityCenter> asrs = new List<SecurityCenter>();
				// GetEndpointSoftware fills the lists passed by ref for this computer's Id, with
				// savedServices passed along. GetSecurityProductDetails then reduces each list to
				// one string.
				data.GetEndpointSoftware( computer.Id, ref endpointA_V_List, ref endpointA_S_List, ref endpointF_W_List, ref asrs, savedServices );

				string activeA_V_Prods = GetSecurityProductDetails( endpointA_V_List );
				string activeA_S_Prods = GetSecurityProductDetails( endpointA_S_List );
				string activeF_W_Prods = GetSecurityProductDetails( endpointF_W_List );

				// If any of the three strings is not "N/A", all three lines are written. A
				// category with nothing found then shows its "N/A" text beside the others.
				if ( activeA_V_Prods != "N/A" || activeA_S_Prods != "N/A" || activeF_W_Prods != "N/A" )
				{
					AddComputerDetailItem( cell5, IL8NHelper._getstring( "Full Detail Report", "S306", "Active Anti-virus" ) + ": ", activeA_V_Prods );
					AddComputerDetailItem( cell5, IL8NHelper._getstring( "Full Detail Report", "S307", "Active Anti-spyware" ) + ": ", activeA_S_Prods );
					AddComputerDetailItem( cell5, IL8NHelper._getstring( "Full Detail Report", "S308", "Active Firewall" ) + ": ", activeF_W_Prods );
				}

				// Once macComputer exists, the Mac details are written with no blank checks. They
				// are grouped under hardware, software, power-on self-test and firewall
				// subheadings with indented label lines, so empty values still get their labelled
				// line.
				if ( computer.macComputer != null )
				{
					MacComputer macComputer = computer.macComputer;

					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S309", "Mac OS Specific" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S310", "Hardware Overview" ), HorizontalAlignmentType.Left, false, true, false, "tabletext"  ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S311", "Model Name" ) + ": " + macComputer.hardware.modelName, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S312", "Model Identifier" ) + ": " + macComputer.hardware.modelIdentifier, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S313", "Processor Name" ) + ": " + macComputer.hardware.processorName, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S450", "Processor Speed" ) + ": " + macComputer.hardware.processorSpeed, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S314", "Number Of Processors" ) + ": " + macComputer.hardware.numberOfProcessors, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S451", "Total Number Of Cores" ) + ": " + macComputer.hardware.totalNumberOfCores, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S315", "L2 Cache" ) + ": " + macComputer.hardware.l2Cach, HorizontalAlignmentType.Left, false, false, false, "tabletext"  ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S316", "Memory" ) + ": " + macComputer.hardware.memory, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S317", "Bus Speed" ) + ": " + macComputer.hardware.busSpeed, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S318", "Boot ROM Version" ) + ": " + macComputer.hardware.bootROMVersion, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S319", "SMC Version (system)" ) + ": " + macComputer.hardware.smcVersion, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S320", "Serial Number (system)" ) + ": " + macComputer.hardware.serialNumber, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S321", "Hardware UUID" ) + ": " + macComputer.hardware.hardwareUUID, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S322", "Software Overview" ), HorizontalAlignmentType.Left, false, true, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S323", "System Version" ) + ": " + macComputer.software.systemVersion, HorizontalAlignmentType.Left, false, false, false, "tabletext"  ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S324", "Kernel Version" ) + ": " + macComputer.software.kernelVersion, HorizontalAlignmentType.Left, false, false, false, "tabletext"  ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S325", "Boot Volume" ) + ": " + macComputer.software.bootVolume, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S326", "Boot Mode" ) + ": " + macComputer.software.bootMode, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S327", "Secure Virtual Memory" ) + ": " + macComputer.software.secureVirtualMemory, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S328", "64-bit Kernel and Extensions" ) + ": " + macComputer.software.sixtyFourBitKernelAndExtensions, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S329", "Power On Self-Test" ), HorizontalAlignmentType.Left, false, true, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S330", "Last Run" ) + ": " + macComputer.diagnostics.lastRun, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S331", "Result" ) + ": " + macComputer.diagnostics.result, HorizontalAlignmentType.Left, false, false, false, "tabletext"  ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S332", "Firewall Settings" ), HorizontalAlignmentType.Left, false, true, false, "tabletext" ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S333", "Mode" ) + ": " + macComputer.firewall.mode, HorizontalAlignmentType.Left, false, false, false, "tabletext"  ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S334", "Firewall Logging" ) + ": " + macComputer.firewall.firewallLogging, HorizontalAlignmentType.Left, false, false, false, "tabletext"  ) );
					cell5.Add( OfficeWordAPIUtil.CreateParagraph( "   " + IL8NHelper._getstring( "Full Detail Report", "S335", "Stealth Mode" ) + ": " + macComputer.firewall.stealthMode, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
				}

				// The Linux block is appended after any Windows and Mac sections, so one row can
				// show both when both are present.
				if ( computer.linuxComputer != null )
				{
					// Linux memory banks use the same virtual-slot counting and the same MakeModel
					// test as the banks above, but show only name and size.
					linux.LinuxComputer linuxComputer = computer.linuxComputer;
					if ( linuxComputer.memoryBanks.Count > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S292", "Memory Banks" ) + ":", HorizontalAlignmentType.Left, true, true, false, "tabletext" ) );
						Boolean isVMWare = false;
						if (computer.MakeModel.ToLower().Contains("virtual"))
							isVMWare = true; // It's a VMWare vitual machine! It claims to have a lot of ram slots that really don't exist.

						Int32 availableCount = 0;
						foreach ( linux.LinuxMemoryBank memoryBank in linuxComputer.memoryBanks )
						{
							try
							{
								if ( memoryBank.available && isVMWare )
								{
									availableCount++;
									continue;
								}

								String text = String.Empty;
								if ( memoryBank.available )
								{
									text = IL8NHelper._getstring( "Full Detail Report", "S293", "<slot available>" );
								}
								else
								{
									text = memoryBank.name + " : " + memoryBank.size;
								}

								cell5.Add( OfficeWordAPIUtil.CreateParagraph( text, HorizontalAlignmentType.Left, false, false, false, "tabletext" ) );
							}
							catch
							{

							}
						}

						if ( isVMWare && availableCount > 0 ) // VMWare was handled a little differently
						{
							String text = "";

							if (availableCount == 1)
							{
								text = IL8NHelper._getstring("Full Detail Report", "S476", "Additional") + " 1 " + IL8NHelper._getstring("Full Detail Report", "S477", "virtual memory slot");
							}
							else
							{
								text = IL8NHelper._getstring("Full Detail Report", "S476", "Additional") + " " + availableCount.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S477", "virtual memory slots");
							}

							cell5.Add(OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, false, true, false, "tabletext"));
						}
					}

					// This heading uses the CreateParagraph overload without a style name. The
					// loopback interface "lo" is skipped, so a machine with only "lo" gets a
					// heading and no entries.
					if ( linuxComputer.nics.Count > 0 )
					{
						cell5.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( "Full Detail Report", "S296", "NICs" ) + ":", HorizontalAlignmentType.Left, true, true, false ) );

						foreach ( linux.LinuxNic nic in linuxComputer.nics )
						{
							if ( nic.name == "lo" )
							{
								continue;
							}

							cell5.Add( OfficeWordAPIUtil.CreateParagraph( nic.macAddress + " : " + nic.ip + "/" + nic.netmask + "-" + nic.name, HorizontalAlignmentType.Left, false, false, false, "tabletext"  ) );
						}
					}

					// activeF_W_Prods is reused here, and every enabled firewall overwrites it.
					// With two enabled firewalls, only the later one in the list is shown. This
					// line is added even if the security block above already wrote an Active
					// Firewall line.
					activeF_W_Prods = "";
					foreach ( linux.LinuxFirewall firewall in linuxComputer.firewalls )
					{
						// The enabled text is lower-cased before comparing, so "True" and "TRUE"
						// both count as enabled.
						if ( firewall.enabled.ToLower() == "true" )
						{
							activeF_W_Prods = firewall.name + " " + firewall.version;
						}
					}

					if ( activeF_W_Prods != "" )
					{
						AddComputerDetailItem( cell5, IL8NHelper._getstring( "Full Detail Report", "S308", "Active Firewall" ) + ": ", activeF_W_Prods );
					}
				}

				// Keeps the fifth cell from having no paragraph at all, since a WordprocessingML
				// table cell must contain at least one.
				if ( !wroteAnything )
					cell5.Add( new Paragraph() );

				
			}
			catch ( Exception ex )
			{
				// The exception text only goes to the console. The method returns normally, and
				// the caller can't tell that the row is incomplete.
				System.Console.WriteLine( ex.ToString() );
			}
		}


	#endregion

	}
}
