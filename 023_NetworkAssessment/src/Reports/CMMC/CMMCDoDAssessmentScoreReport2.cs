/*
 * Produces the NIST SP 800-171 DoD assessment score report by passing every input to
 * CMMCDoDAssessmentScoreReport. The output is either written to a stream the caller supplies or
 * gathered into a byte array. The class also holds shared constants: the report category,
 * six-digit RGB hex colours written without a leading '#', and string keys that name cell styles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Openvas;

namespace NetworkAssessment.Reports.CMMC
{
	public partial class CMMCDoDAssessmentScoreReport2
	{
		public const string category = "NIST SP 800-171 DoD Assessment Score Report";

		public const string TOPICIDTBD = "TOPICIDTBD";

		/// <summary>
		/// Colours are two hex digits each for red, green and blue. For example, "0070C0" has no
		/// red, 0x70 green and 0xC0 blue.
		/// </summary>
		public const string lightBlueHex = "548DD4";

		public const string blueHex = "0070C0";

		public const string redHighlightHex = "FFC7CE";

		public const string greenHighlightHex = "C7EFCE";

		public const string yellowHighlightHex = "FFFF99";

		public const string grayHighlightHex = "D9D9D9";

		public const string orangeHighlightHex = "FFB765";

		public const string CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER = "CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER";
		public const string CALCULATE_NUMERIC_HEX_VCENTER = "CALCULATE_NUMERIC_HEX_VCENTER";

		public const string CALCULATE_TEXT_HEX_VCENTER = "CALCULATE_TEXT_HEX";
		public const string BOLD_BLACK_VCENTER = "BOLD_BLACK_VCENTER";
		public const string BLUEHEX_WHITETEXT_BOLD_VCENTER = "BLUEHEX_WHITETEXT_BOLD_VCENTER";
		public const string CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER = "CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER";
		public const string WHITEBG_BLACKTEXT = "WHITEBG_BLACKTEXT";
		public const string LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER = "LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER";
		public const string GREENBG_GREENTEXT_BOLD = "GREENBG_GREENTEXT_BOLD";
		public const string REDBG_REDTEXT_BOLD = "REDBG_REDTEXT_BOLD";
		public const string YELLOWBG_BROWNTEXT_BOLD = "YELLOWBG_BROWNTEXT_BOLD";
		public const string GRAYBG_BLACKTEXT_BOLD = "GRAYBG_BLACKTEXT_BOLD";
		public const string ORANGEBG_BROWNTEXT_BOLD = "ORANGEBG_BROWNTEXT_BOLD";

		//Instead of saving the report to filepath, saves returns the (byte[]) bytes and returns it
		public Byte[] GenerateDocumentBytes(ReportTheme theme,  IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiscans, OpenVasBuilder ovb, string[] savedServices)
		{
			// The memory stream grows as the report is written, so the report size never has to be
			// known in advance.
			MemoryStream ms = new MemoryStream();
			GenerateDocument(theme, reportStyle, ms, surveys, ad, sa, wifiscans, ovb, savedServices);

			// ToArray copies everything written, whatever the stream's current position, so the
			// generator does not need to rewind the stream.
			return ms.ToArray();
		}

		// Same report as the first version, which holds the full generator.
		public void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiScans, OpenVasBuilder ovb, string[] savedServices)
		{
			// Each call builds a new CMMCDoDAssessmentScoreReport, so no state carries over
			// between calls. Every argument is passed along unchanged and in the same order.
			new CMMCDoDAssessmentScoreReport().GenerateDocument(theme, reportStyle, outStream, surveys, ad, sa, wifiScans, ovb, savedServices);
		}
	}
}
