using ITGlueUtil;
using ITGlueUtil.itglue.Resource;
using ITGlueUtil.itglue.Util.Love;
using Ionic.Zip;
using Ionic.Zlib;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkAssessment.AzureCustomerUsageModel;
using NetworkAssessment.Common.Data;
using NetworkAssessment.Common.Model;
using NetworkAssessment.Common.Network;
using NetworkAssessment.Common.Network.Interface;
using NetworkAssessment.Common.NetworkDetective.Categories.Cloud;
using NetworkAssessment.Common.NetworkDetective.Data;
using NetworkAssessment.Customer;
using NetworkAssessment.Diagram;
using NetworkAssessment.Diagram.DiagramModel;
using NetworkAssessment.Engine;
using NetworkAssessment.Export.Grid;
using NetworkAssessment.Model;
using NetworkAssessment.Network;
using NetworkAssessment.Nmap;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Cis;
using NetworkAssessment.Reports.CSF;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Devices;
using NetworkAssessment.Reports.Security;
using NetworkAssessment.Reports.Security.MXPhishing;
using NetworkAssessment.Reports.Sercon;
using NetworkAssessment.Reports.Ssae;
using NetworkAssessment.Reports.Stride;
using NetworkAssessment.Scanner;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Utilities;
using NetworkAssessment.Utilities.Rendering;
using NLog;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class EvidenceOfCMMCCompliance2
    {

        public const string category = "Evidence of CMMC Compliance";

        private const string pelmevanTextTheyllNeverEnter = "PELMEVANTextThey'llNeverEnter";
        public byte[] GenerateDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiscans, OpenVasBuilder ovb, string[] savedServices)
        {

            MemoryStream ms = new MemoryStream();
            this.GenerateDocument(theme, reportStyle, ms, surveys, ad, sa,wifiscans, ovb, savedServices);

            return ms.ToArray();

        }


    }
}
