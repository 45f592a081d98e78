/*
 * Builds the Evidence of NIST Compliance report in memory: the partial class's GenerateDocument
 * writes into a MemoryStream, and that stream's contents come back as bytes.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment;
using ComplianceMonitor.Core;
using System.IO;
using Independentsoft.Office.Word;
using Independentsoft.Office;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Customization;
using static NetworkAssessment.Issue;
using Utility;
using MindFusion.Charting.Themes;
using MindFusion.Charting;
using NetworkAssessment.Openvas;

namespace NetworkAssessment.Reports.NIST {
	public partial class EvidenceOfNistComplianceReport {

		/// <summary>
		/// Public label for this report's category, readable without an instance.
		/// </summary>
		public const string category = "Evidence of NIST Compliance";

		private const string pelmevanTextTheyllNeverEnter = "PELMEVANTextThey'llNeverEnter";

		public byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<global::NetworkAssessment.Survey.Model.Survey> surveys, NetworkAssessment.SQLite.Data.AssessmentData ad, SecurityAssessment sa, global::NetworkAssessment.Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb) {
			MemoryStream ms = new MemoryStream();
			GenerateDocument(theme, reportStyle, ms, surveys, ad, sa, reportParameterCollection, ovb);
			// ToArray copies the stream's entire contents regardless of its current position, so
			// no rewind is needed after GenerateDocument finishes writing.
			return ms.ToArray();
		}

	}
}
