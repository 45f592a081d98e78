/*
 * Builds sections of a Word change report that compares an old and a new assessment, plus the
 * small table and paragraph helpers those sections use. The domain controller table resolves each
 * controller name to a computer in both datasets, marks differences with NetworkAssessmentDiffer,
 * and lists only controllers that were added or removed. The discovery tasks table lists each task
 * with a coloured check mark and adds one more row when an external vulnerability scan has hosts.
 * Each table follows the same order: create it with BasicTable, add a header row, add body rows,
 * set the text size, then hand it to AddTableMultiOrSingleCountingColumns with the page chunk
 * manager.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Abstractions;
using System.Linq;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using static MindFusion.Diagramming.ActionHandler;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using static NetworkAssessment.SQLite.Data.AssessmentData;
#nullable enable

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	public partial class NetworkFullDetailChangeReport
	{
		public static string NEVER_STRING = Utility.GetNeverDateString();
		public static string ENABLED_STRING = "enabled";
		public static string DISABLED_STRING = "disabled";

		/// <summary>
		/// Resolves each controller name by DNS name, then by name and local domain. Names that
		/// match no computer in either lookup are dropped and never appear. Controllers present in
		/// both assessments are left out, so the table shows only Deleted entries from the old data
		/// and Added entries from the new data.
		/// </summary>
		public static void AddDomainControllersTable ( ref WordDocument assessmentDoc, SqlDomain oldDomain, SqlDomain newDomain, AssessmentData oldData, AssessmentData newData, PageChunkManager pcm )
		{
			Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();

			// Column widths sum to 100, one for each of the three header cells.
			int[] widths = [33, 33, 34];

			Independentsoft.Office.Word.Paragraph[] colNames = new Independentsoft.Office.Word.Paragraph[3];
			colNames[0] = OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( category, "S58", "Change Status" ), HorizontalAlignmentType.Center, true, false, false );
			colNames[1] = OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( category, "S53", "Domain Controller" ), HorizontalAlignmentType.Center, true, false, false );
			colNames[2] = OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( category, "S132", "Status" ), HorizontalAlignmentType.Center, true, false, false );

			OfficeWordAPIUtil.CreateHeaderRow( colNames, widths, "", table );

			bool hasChanged = false;

			// Each dictionary maps a controller name to its status text, and the keys are copied
			// into lists so they can be indexed in the loops below.
			Dictionary<string, string> oldDcs = oldData.GetDomainControllers( oldDomain.id );
			Dictionary<string, string> newDcs = newData.GetDomainControllers( newDomain.id );

			var oldDcsList = new List<string>( oldDcs.Keys );
			var newDcsList = new List<string>( newDcs.Keys );

			var oldComps = new List<Computer>();
			var newComps = new List<Computer>();

			for ( int i = 0; i < oldDcsList.Count; i++ )
			{
				var comp = oldData.GetComputerDetailsByDomainAndDnsName( oldDomain.id, oldDcsList[i] );

				if ( comp == null )
				{
					comp = oldData.GetComputerDetailsByDomainAndNameAndLocalDomain( oldDomain.id, oldDcsList[i] );
				}

				if ( comp != null )
				{
					// Copies the status text from the dictionary onto the computer record, so the
					// status column shows the controller state rather than whatever Status the
					// lookup returned.
					comp.Status = oldDcs[oldDcsList[i]];
					oldComps.Add( comp );
				}
			}

			for ( int i = 0; i < newDcsList.Count; i++ )
			{
				var comp = newData.GetComputerDetailsByDomainAndDnsName( newDomain.id, newDcsList[i] );

				if ( comp == null )
				{
					comp = newData.GetComputerDetailsByDomainAndNameAndLocalDomain( newDomain.id, newDcsList[i] );
				}

				if ( comp != null )
				{
					comp.Status = newDcs[newDcsList[i]];
					newComps.Add( comp );
				}
			}

			// ApplyDifference takes ref object parameters, so the lists are passed through object
			// variables. The loops below read oldComps and newComps, not these variables, so they
			// see only changes made to the list items themselves.
			object oldCompsObject = oldComps;
			object newCompsObject = newComps;
			
			NetworkAssessmentDiffer.ApplyDifference( ref oldCompsObject, ref newCompsObject );

			foreach ( var oldDc in oldComps )
			{
				// Only controllers the differ marked Deleted are listed from the old side.
				if ( ( oldDc != null ) && ( oldDc.DiffStatus == Diffable.DiffStatusOptions.Deleted ) )
				{
					Independentsoft.Office.Word.Paragraph[] cells = new Independentsoft.Office.Word.Paragraph[3];

					cells[0] = OfficeWordAPIUtil.CreateParagraph( oldDc.DiffStatus.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false );
					cells[1] = OfficeWordAPIUtil.CreateParagraph( oldDc.Name ?? "", HorizontalAlignmentType.Center, false, false, false );

					Independentsoft.Office.Word.Run runColor = new Independentsoft.Office.Word.Run();
					Independentsoft.Office.Word.Paragraph par = OfficeWordAPIUtil.CreateParagraph( ( "" ), HorizontalAlignmentType.Center, false, false, false );

					// The comparison is exact and case-sensitive: only the text "offline" is shown
					// in red, and any other status is written with no colour.
					if ( oldDc.Status == "offline" )
					{
						runColor = OfficeWordAPIUtil.CreateRunColor( oldDc.Status ?? "", false, false, false, "red" );
					}
					else
						runColor = OfficeWordAPIUtil.CreateRunColor( oldDc.Status ?? "", false, false, false, "" );

					par.Add( runColor );

					cells[2] = par;

					OfficeWordAPIUtil.CreateRow( cells, widths, table, 1 );

					hasChanged = true;
				}
			}

			foreach ( var newDc in newComps )
			{
				// Mirrors the old-side loop, but lists only controllers marked Added in the new
				// assessment.
				if ( ( newDc != null ) && ( newDc.DiffStatus == Diffable.DiffStatusOptions.Added ) )
				{
					Independentsoft.Office.Word.Paragraph[] cells = new Independentsoft.Office.Word.Paragraph[3];

					cells[0] = OfficeWordAPIUtil.CreateParagraph( newDc.DiffStatus.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false );
					cells[1] = OfficeWordAPIUtil.CreateParagraph( newDc.Name ?? "", HorizontalAlignmentType.Center, false, false, false );

					Independentsoft.Office.Word.Run runColor = new Independentsoft.Office.Word.Run();
					Independentsoft.Office.Word.Paragraph par = OfficeWordAPIUtil.CreateParagraph( ( "" ), HorizontalAlignmentType.Center, false, false, false );

					if ( newDc.Status == "offline" )
					{
						runColor = OfficeWordAPIUtil.CreateRunColor( newDc.Status ?? "", false, false, false, "red" );
					}
					else
						runColor = OfficeWordAPIUtil.CreateRunColor( newDc.Status ?? "", false, false, false, "" );

					par.Add( runColor );

					cells[2] = par;

					OfficeWordAPIUtil.CreateRow( cells, widths, table, 1 );

					hasChanged = true;
				}
			}

			// hasChanged stays false when both controller lists are empty or every resolved
			// controller exists on both sides.
			if ( !hasChanged )
			{
				AddNoChangeRow( table, 3 );

				// Header row with colors unset
				OfficeWordAPIUtil.SetRowColor( table, 0, "white", "tablecolor" );

				// Remove header row since it is empty in this case, but needs to still be there for formatting style
				table.Content.RemoveAt( 0 );
			}
			else
			{
				// Shades the change-status column of body rows only, leaving the header row's
				// colours as they are.
				OfficeWordAPIUtil.SetColumnColorNonHeaders( table, 0, System.Drawing.Color.LightGray );
			}

			OfficeWordAPIUtil.TableTextSize( table );
			// The finished table is passed to the page chunk manager rather than added to the
			// document body directly.
			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns( ref assessmentDoc, pcm, table );
		}

		/// <summary>
		/// Adds a bookmarked "Discovery Tasks" table with a narrow unlabelled check column, a task
		/// name and a description for each discovery task.
		/// </summary>
		public static void AddDiscoveryTasksTable ( ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldAssessment, VulnerabilityScan vulnData, OpenVasBuilder openVasBuilder, int reportType, OpenVasBuilder previousOpenVasBuilder, PageChunkManager pcm )
		{
			OfficeWordAPIUtil.AddBookmark( IL8N.IL8NHelper._getstring( category, "S31", "Discovery Tasks" ), assessmentDoc, null, null );

			Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();

			int[] widths = [5, 35, 60];

			Independentsoft.Office.Word.Paragraph[] colNames = new Independentsoft.Office.Word.Paragraph[3];
			colNames[0] = OfficeWordAPIUtil.CreateParagraph( "", HorizontalAlignmentType.Center, false, false, false );
			colNames[1] = OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( category, "S133", "Task" ), HorizontalAlignmentType.Center, true, false, false );
			colNames[2] = OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( category, "S134", "Description" ), HorizontalAlignmentType.Center, true, false, false );

			OfficeWordAPIUtil.CreateHeaderRow( colNames, widths, "", table );

			// The first argument is true for any reportType above zero, and the old assessment is
			// passed along with it.
			var tasks = networkAssessment.GetDiscoveryTasks( reportType > 0, oldAssessment, false );

			foreach ( var discoveryTask in tasks )
			{
				Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

				Independentsoft.Office.Word.Tables.Cell boolClass = new Independentsoft.Office.Word.Tables.Cell();
				Independentsoft.Office.Word.Tables.Cell task = new Independentsoft.Office.Word.Tables.Cell();
				Independentsoft.Office.Word.Tables.Cell desc = new Independentsoft.Office.Word.Tables.Cell();

				boolClass.Add( OfficeWordAPIUtil.TrueFalseCheck( discoveryTask.discovered ) );
				task.Add( OfficeWordAPIUtil.CreateParagraph( discoveryTask.task, HorizontalAlignmentType.Center, false, false, false ) );
				desc.Add( OfficeWordAPIUtil.CreateParagraph( discoveryTask.description, HorizontalAlignmentType.Center, false, false, false ) );

				row.Add( boolClass );
				row.Add( task );
				row.Add( desc );

				OfficeWordAPIUtil.AddRowToTable( table, row, 1 );

				// The check cell is coloured after the row is added. Any value other than true
				// gets red.
				if ( discoveryTask.discovered == true )
					OfficeWordAPIUtil.SetCellTextColor( boolClass, "green" );
				else
					OfficeWordAPIUtil.SetCellTextColor( boolClass, "red" );
			}

			// This extra row appears only when a scan object exists and has at least one host, and
			// its check is always true and green.
			if ( ( vulnData != null ) && ( vulnData.HostList.Count > 0 ) )
			{
				Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

				Independentsoft.Office.Word.Tables.Cell boolClass = new Independentsoft.Office.Word.Tables.Cell();
				Independentsoft.Office.Word.Tables.Cell task = new Independentsoft.Office.Word.Tables.Cell();
				Independentsoft.Office.Word.Tables.Cell desc = new Independentsoft.Office.Word.Tables.Cell();

				boolClass.Add( OfficeWordAPIUtil.TrueFalseCheck( true ) );
				task.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( category, "S29", "External Security Vulnerabilities" ), HorizontalAlignmentType.Center, false, false, false ) );
				desc.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( category, "S169", "List of Security Holes and Warnings from External Vulnerability Scan" ), HorizontalAlignmentType.Center, false, false, false ) );

				row.Add( boolClass );
				row.Add( task );
				row.Add( desc );

				OfficeWordAPIUtil.AddRowToTable( table, row, 1 );

				OfficeWordAPIUtil.SetCellTextColor( boolClass, "green" );
			}

			OfficeWordAPIUtil.TableTextSize( table );
			OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns( ref assessmentDoc, pcm, table );
		}

		/// <summary>
		/// Collapses each run of two or more spaces into one space, then each run of two or more
		/// line-break characters into one Environment.NewLine. For example, "a   b\r\n\r\nc"
		/// becomes "a b", a newline, then "c". A lone "\r\n" is also two characters, so it is
		/// rewritten to Environment.NewLine.
		/// </summary>
		public static string CleanUpString ( string inStr )
		{
			string outStr = "";

			try
			{
				Regex r2 = new Regex( "[ ]{2,}", RegexOptions.None );

				outStr = r2.Replace( inStr, " " );

				outStr = Regex.Replace( outStr, @"([\r\n|\n]{2,})", Environment.NewLine );
			}
			catch
			{
				outStr = inStr;
			}

			return outStr;
		}

		/// <summary>
		/// Add a single row, spanning all columns, stating that no security groups were added or removed.
		/// </summary>
		public static void AddNoChangeRowSecurityGroups ( Independentsoft.Office.Word.Tables.Table table, int numCols )
		{
			Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

			Independentsoft.Office.Word.Tables.Cell noChangeCell = new Independentsoft.Office.Word.Tables.Cell();

			// GridSpan should equal the table's column count so this one cell covers the full row
			// width.
			noChangeCell.GridSpan = numCols;

			noChangeCell.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( category, "S192", "No Added or Removed Security Groups" ), HorizontalAlignmentType.Center, false, true, false ) );
			row.Add( noChangeCell );

			table.Add( row );
		}

		/// <summary>
		/// Add a single "No Change" row spanning all columns of a table.
		/// </summary>
		public static void AddNoChangeRow ( Independentsoft.Office.Word.Tables.Table table, int totalColumns )
		{
			Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

			Independentsoft.Office.Word.Tables.Cell noChangeCell = new Independentsoft.Office.Word.Tables.Cell();

			// Callers pass the table's column count, for example 3 for the domain controller
			// table, so the cell merges across the whole row.
			noChangeCell.GridSpan = totalColumns;

			noChangeCell.Add( OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring( category, "S51", "No Change" ), HorizontalAlignmentType.Center, false, true, false ) );
			row.Add( noChangeCell );

			table.Add( row );
		}

		/// <summary>
		/// Overload that applies a yellow highlight by default.
		/// </summary>
		public static void AddListParagraph ( string text, int paragraphLevel, bool bold, string color, WordDocument document )
		{
			AddListParagraph( text, paragraphLevel, bold, color, HighlightColor.Yellow, document );
		}

		/// <summary>
		/// Builds one numbered list paragraph and appends it straight to the document body,
		/// bypassing any page chunk manager.
		/// </summary>
		public static void AddListParagraph ( string text, int paragraphLevel, bool bold, string color, HighlightColor highlightColor, WordDocument document )
		{
			Independentsoft.Office.Word.Paragraph paragraph1 = new Independentsoft.Office.Word.Paragraph();
			Independentsoft.Office.Word.Run newRun = OfficeWordAPIUtil.CreateRun( ( text ), bold, false, false );
			// A non-empty colour replaces the plain run with a coloured run. The plain run is then
			// discarded, but its text and bold setting are the same.
			if ( !string.IsNullOrEmpty( color ) )
			{
				newRun = OfficeWordAPIUtil.CreateRunColor( ( text ), bold, false, false, color );
			}
			// A highlight is always set, so callers that want none must pass a value for that
			// themselves.
			newRun.HighlightColor = highlightColor;
			paragraph1.Add( newRun );
			paragraph1.Spacing = new Spacing();
			// Zero space after keeps consecutive list items close together.
			paragraph1.Spacing.After = 0;
			Independentsoft.Office.Word.Numbering.NumberingReference numberingReference1 = new Independentsoft.Office.Word.Numbering.NumberingReference();
			numberingReference1.NumberingLevelID = paragraphLevel;
			// Every list paragraph uses numbering definition 1, and only the level changes with
			// paragraphLevel.
			numberingReference1.NumberingID = 1;
			paragraph1.NumberingReference = numberingReference1;
			document.Body.Add( paragraph1 );
		}
	}

	/// <summary>
	/// Holds per-report settings: the report style, an optional custom template that is null until
	/// assigned, and the id of the last included section, which starts as an empty string.
	/// </summary>
	public class NetworkFullDetailChangeReportVariables2
	{
		public style.IReportStyle _reportStyle;

		public CustomReportTemplate? customReportTemplate = null;

		public string lastIncludedSectionId = "";
	}
}
