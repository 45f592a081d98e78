/*
 * Turns OpenVAS scan results into the PCI external port worksheet, with one category per scan
 * named by its IP. Each port with a non-empty description gets a business-justification question
 * and a protocol-security question, each with a follow-up. Generate fills each category through
 * AddExternalIpTopicsToCategory, orders topics and categories, then runs the shared survey
 * finishing steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Windows.Forms;
using NetworkAssessment.SQLite.Data;
using System.Text.RegularExpressions;

namespace NetworkAssessment.Survey.Builders.PCI
{
	public static class ExternalPortSecurityWorksheetBuilder
	{
		/// <summary>
		/// This list is checked against the part of a port description left after GetStringBefore("
		/// "), so an entry like "21/tcp" presets a topic only when that leading part equals it
		/// exactly.
		/// </summary>
		public static List<string> insecurePorts = new List<string>() { "21/tcp", "23/tcp", "5900/tcp", "39720/tcp" };

		public static Model.Survey Generate(List<Model.Survey> surveys, OpenVas7Scan[] scans)
		{
			var survey = new Model.Survey();
			survey.Name = PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET;
			survey.Instructions = "";
			survey.FormType = Model.Survey.InFormType.Mixed;
			survey.Module = Model.Survey.InFormModule.PCI;

			foreach (var scan in scans)
			{
				var category = new Category() { Enabled = true, Name = scan.ip, Id = scan.ip };
				AddExternalIpTopicsToCategory(ref category, scan);

				Func<string, bool> isInteger = s =>
				{
					int output;
					return Int32.TryParse(s, out output);
				};

				// A name that parses wholly as an integer sorts by that number. Any other name
				// gets key 0 and, because OrderBy is stable, keeps its insertion order.
				category.Topics = category.Topics.OrderBy(o => isInteger(o.Name) ? Int32.Parse(Regex.Replace(o.Name, @"[^0-9]", "")) : 0).ToList();

				survey.Categories.Add(category);
			}

			// Sort alphabetically by IP
			survey.Categories = survey.Categories.SortCategoriesByIp();

			// This places the worksheet among the PCI ones: Gate 1 uses 5001 and the post-scan
			// questionnaire uses 5002.
			survey.SortOrder = 5003;

			survey.EnsureSurveyNotEmpty();
			survey.SetAllTopicsMandatory();
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();


			return survey;
		}

		private static void AddExternalIpTopicsToCategory(ref Category c, OpenVas7Scan scan)
		{
			foreach (var port in scan.GetPortList())
			{
				if (port.Description == "") continue;
				string name = port.Description;
				if (name.Contains(" ")) name = name.GetStringBefore(" ");

				var tag = "PORT_" + port.Port.ToString();
				// A description containing udp in any case gets a UDP suffix, and every other
				// description gets TCP. So port 53 described with udp is tagged PORT_53UDP, and
				// the a, b and c tags below extend that string.
				if (port.Description.ToLower().Contains(@"udp"))
				{
					tag += "UDP";
				}
				else
				{
					tag += "TCP";
				}

				//yes/no for business justification
				var jtopic = c.AddYesNoUnknownTopic(port.Description, tag, @"Is there a business justification for the use of this port?", new List<string> { port.Description });
				// The free-form justification follow-up hangs off the first choice of the
				// justification topic and is tagged with the c suffix.
				jtopic.Choices[0].AddFreeFormFollowupTopic(port.Description, tag + "c", "Business Justification", new List<string> { port.Description });

				//add yes/no for insecure protocol
				var ptopic = c.AddYesNoTopic(port.Description + " - Security of Protocol", tag + "a", @"Is the protocol typically considered insecure?", new List<string> { port.Description });
                var ynchoice = ptopic.Choices[0];

                if (insecurePorts.Contains(name))
				{
					ptopic.Response = @"Yes";
				}

				//add yes/no for security features documented
				ynchoice.AddYesNoFollowupTopic(@"", tag + "b", @"Are the security features of the protocol documented?", new List<string> { port.Description });
			}
 		}
	}
}
