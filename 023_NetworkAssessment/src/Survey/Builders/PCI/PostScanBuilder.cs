using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Survey.Builders.PCI
{
	/// <summary>
	/// Builds the post-scan questionnaire covering CDE firewalls and, when scans exist, wireless
	/// networks.
	/// </summary>
	public static class PostScanBuilder
	{
		/// <summary>
		/// Generate the PostScan survey
		/// </summary>
		/// <param name="surveys">The surveys completed so far</param>
		/// <param name="ad">The assessment data</param>
		/// <param name="wifiScans">The wireless scans used to build the wireless access questions</param>
		/// <returns></returns>
		public static Model.Survey Generate(List<Model.Survey> surveys, AssessmentData ad, List<WifiScan> wifiScans)
		{
			var survey = new Model.Survey();
			survey.Name = PciConstants.TITLE_POSTQ;
			survey.Instructions = "";
			survey.FormType = Model.Survey.InFormType.Mixed;
			survey.Module = Model.Survey.InFormModule.PCI;

			AddCdeFirewallCategory(survey);
			AddWirelessAccessCategory(survey, wifiScans);

			survey.SortOrder = 5002;

			survey.EnsureSurveyNotEmpty();
			survey.SetAllTopicsMandatory();
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

			return survey;
		}

		private static void AddCdeFirewallCategory(Model.Survey survey)
		{
			var category = new Model.Category() { Name = "CDE Firewall", Id = "c1", Enabled = true };
			category.Instructions = "";

			var firewalls = category.AddFreeFormTopic(@"Firewall List", "FW_LIST", @"Generate and view the CDE Network Diagram. List the name of each Firewall Device one entry per line.", new List<string>() {""});

			survey.Categories.Add(category);
		}

		/// <summary>
		/// Merges SSIDs from all scans and interfaces, keeping the first network seen for each
		/// trimmed SSID; blank SSIDs all merge into one "&lt;unknown&gt;" entry.
		/// </summary>
		public static List<WifiNetwork> ConsolidateWifiScansSsids(List<WifiScan> wifiScans)
		{			
			var ssidsFound = new List<WifiNetwork>();
			var ssidStrings = new List<string>();

			foreach (var scan in wifiScans)
			{
				foreach (var wlanInterface in scan.interfaceList)
				{
					// Sorting each interface first decides which network wins for a duplicate
					// SSID.
					wlanInterface.SortSsids();

					foreach (var network in wlanInterface.networkList)
					{
						string currentSsid = network.ssid.Trim();
						if (currentSsid == "")
						{
							currentSsid = "<unknown>";
							// The network object itself is renamed so the topic shows "<unknown>"
							// as well.
							network.ssid = "<unknown>";
						}

						if (!ssidStrings.Contains(currentSsid))
						{
							ssidsFound.Add(network);
							ssidStrings.Add(currentSsid);
						}
					}
				}
			}

			// now sorted by encrypted first then public SSIDs
			var wifiComparer = new WifiNetworkComparer();
			ssidsFound.Sort(wifiComparer);

			return ssidsFound;
		}

		private static void AddWirelessAccessCategory(Model.Survey survey, List<WifiScan> wifiScans)
		{
			// There are no wireless networks
			if (null == wifiScans || wifiScans.Count < 1) return;

			var ssidsFound = ConsolidateWifiScansSsids(wifiScans);
			
			var category = new Model.Category() { Name = "Wireless Access", Id = "c1", Enabled = true };
			category.Instructions = "";
			
			// Build list of Topics/YesNoMaybes in this Category
			foreach (var wifiNetwork in ssidsFound)
			{
				string securityEnabledAnswer = wifiNetwork.securityEnabled ? "Yes" : "No";
				// The tags hold the encryption type and a Yes/No for whether security is enabled.
				var topic = category.AddYesNoTopic(wifiNetwork.ssid, "SSID_COMPANY", "Is this SSID provided by your company?", new List<string>() { wifiNetwork.encryptionType, securityEnabledAnswer } );
				topic.Note = "Security: " + wifiNetwork.encryptionType;

				// Choice 0 is taken to be Yes; the CDE question appears only if the SSID is the
				// company's.
				var choice = topic.Choices[0]; // if Yes is selected
				// Add a followup topic (yes/no) asking if wifi is for employees (cde)
				var followupTopic = choice.AddYesNoFollowupTopic("Used in Cardholder Data Environment", "SSID_CDE", "Is " + wifiNetwork.ssid + " used in the Cardholder Data Environment?", new List<string>() { wifiNetwork.ssid });
				
			}

			survey.Categories.Add(category); // Add the category to the new survey
		}
	}
}
