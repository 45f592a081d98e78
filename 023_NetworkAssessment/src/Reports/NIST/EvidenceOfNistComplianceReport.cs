using NetworkAssessment.Reports.Certification;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment;
using ComplianceMonitor.Core;
using System.IO;
using Independentsoft.Office.Word;
using com.independentsoft.office.word.drawing;
using Independentsoft.Office;
using NetworkAssessment.style;
using NetworkAssessment.Security.Microsoft;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Network_Performance.Model;
using Issue;
using Common.Domain.NetworkDevice;
using NetworkAssessment.Secure_Score.Secure_Score_History;
using Utility.Misc;
using NetworkAssessment.Security.SiteSecbox;
using NetworkAssessment.Network_Assessment;
using NetworkAssessment.Reports.Vendor;
using Utility;
using NetworkAssessment.Reports.Performance;
using NetworkAssessment.Reports.Computers;
using NetworkAssessment.Reports.Charting;
using MindFusion.Charting.Themes;
using MindFusion.Charting;
using NetworkAssessment.Vendors.Barracuda;
using NetworkAssessment.Openvas;

namespace NetworkAssessment.Reports.NIST {
	public partial class EvidenceOfNistComplianceReport {

		public const string category = "Evidence of NIST Compliance";

		private const string pelmevanTextTheyllNeverEnter = "PELMEVANTextThey'llNeverEnter";

		public byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<global::NetworkAssessment.Survey.Model.Survey> surveys, NetworkAssessment.SQLite.Data.AssessmentData ad, SecurityAssessment sa, global::Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb) {
			MemoryStream ms = new MemoryStream();
			GenerateDocument(theme, reportStyle, ms, surveys, ad, sa, reportParameterCollection, ovb);
			return ms.ToArray();
		}

	}
}
