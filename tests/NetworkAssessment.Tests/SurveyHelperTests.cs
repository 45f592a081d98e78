using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using Xunit;
using SurveyModel = NetworkAssessment.Survey.Model.Survey;

namespace NetworkAssessment.Tests
{
    // J023.9 and J023.8: a worksheet pre-filled by its builder from an external scan (one row per open port, sorted,
    // with the protocol; NVTs without a port left out), answered, saved and loaded back with its answers.
    public class SurveyHelperTests
    {
        [Fact]
        public void BuiltWorksheetSurvivesSaveAndLoad()
        {
            var scan = new OpenVas7Scan { ip = "203.0.113.5" };
            scan.nvtList.Add(new OpenVas7Nvt { port = 443, portDisplay = "443/tcp" });
            scan.nvtList.Add(new OpenVas7Nvt { port = 161, portDisplay = "161/udp" });
            scan.nvtList.Add(new OpenVas7Nvt { port = -1, portDisplay = "general/tcp" });
            SurveyModel survey = CLExternalPortUseWorksheetBuilder.Generate(new List<OpenVas7Scan> { scan });
            survey.Categories[0].Topics[0].Table.Rows[1].Cells[1].Value = "VPN portal";

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            SurveyHelper.SaveSurvey(file, survey);
            SurveyModel loaded = SurveyHelper.LoadSurvey(file);
            File.Delete(file);

            Assert.Equal(survey.Name, loaded.Name);
            Topic topic = Assert.Single(Assert.Single(loaded.Categories).Topics);
            Assert.Equal("CLPORT_USE_TABLE_203.0.113.5", topic.Id);
            Assert.True(topic.IsMandatory);
            Assert.Equal(new object[] { "161/UDP", "443/TCP" }, topic.Table.Rows.Select(r => r.Cells[0].Value));
            Assert.Equal("VPN portal", topic.Table.Rows[1].Cells[1].Value);
            Assert.Equal(new[] { "Yes", "No" }, topic.Table.Columns[2].Choices);
        }
    }
}
