/*
 * Builds the HIPAA network share identification worksheet, where each share is marked as having
 * ePHI, having no ePHI, or unknown. Generate creates one category per domain that has shares, plus
 * "No Domain" for domain id -1. AddNetworkSharesToCategory turns each share into a mandatory topic
 * whose instructions hold the share path and whose two tags hold comma-joined trustee names and
 * folder-security rights. Topics and categories are sorted by name before section numbers are
 * filled in.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NetworkAssessment.Survey.Builders.Hipaa
{
	using Survey = NetworkAssessment.Survey.Model.Survey;

	public static class NetworkShareIdentificationBuilder
	{
		/// <summary>
		/// Every topic shares the id "SHARE", so a share is identified by its name, its path and
		/// its tags.
		/// </summary>
		public static void AddNetworkSharesToCategory(ref Category c, List<Share> shares, AssessmentData ad)
		{
			foreach (var share in shares)
			{
				var topic = new Topic
				{
					Name = share.Name,
					Id = "SHARE",
					Instructions = share.Path,
					Checked = false,
					Style = SurveyHelper.TopicStyle.MultipleChoice,
					IsMandatory = true
				};
				topic.Choices.Add(new Choice { Label = "Has ePHI" });
				topic.Choices.Add(new Choice { Label = "No ePHI" });
				topic.Choices.Add(new Choice { Label = "Don't know" });

				// Names are joined with commas and the trailing comma is cut off. Trustees A and B
				// give "A,B", and an empty list gives "".
				var t = new StringBuilder();
				foreach (var trustee in share.TrusteeList)
				{
					t.Append(trustee.Name);
					t.Append(",");
				}

				if (t.Length > 0)
				{
					t.Length -= 1;
				}

				var f = new StringBuilder();
				foreach (var trustee in share.FolderSecurityList)
				{
					f.Append(trustee.Rights);
					f.Append(",");
				}

				if (f.Length > 0)
				{
					f.Length -= 1;
				}

				// Fixed tag order: index 0 holds the trustee names and index 1 holds the folder
				// rights, either of which may be an empty string.
				topic.Tags = new List<string>
				{
					t.ToString(),
					f.ToString()
				};

				c.Topics.Add(topic);

			}
		}

		public static Survey Generate(List<Survey> surveys, AssessmentData ad)
		{
			var survey = new Survey();

			survey.Name = HipaaConstants.TITLE_NETWORKIDENTIFICATION;
			survey.Module = Survey.InFormModule.HIPAA;
			survey.FormType = Survey.InFormType.Mixed;
			foreach (var d in ad.GetDomains())
			{
				var shares = ad.GetSharesForDomain(d.id);
				// Domains without shares get no category.
				if (shares.Count > 0)
				{
					survey.FormType = Survey.InFormType.Mixed;
					var category = new Category
					{
						Enabled = true,
						Name = d.name,
						Id = d.name
					};
					category.Instructions =
						"Indicate if you believe the network share either 1) has ePHI, 2) does not have ePHI, or 3) you are unsure if it does. You must indicate a response for every user to complete this worksheet.";

					AddNetworkSharesToCategory(ref category, shares, ad);


					category.Topics =
						category.Topics.OrderBy(o => o.Name)
							.ToList();

					survey.Categories.Add(category);
				}
			}


			// Domain id -1 gathers the shares with no domain.
			var shareNoDomains = ad.GetSharesForDomain(-1);

			if (shareNoDomains.Count > 0)
			{
				survey.FormType = Survey.InFormType.Mixed;
				var category = new Category
				{
					Enabled = true,
					Name = "No Domain",
					Id = "No Domain"
				};
				category.Instructions =
					"Indicate if you believe the network share either 1) has ePHI, 2) does not have ePHI, or 3) you are unsure if it does. You must indicate a response for every user to complete this worksheet.";

				AddNetworkSharesToCategory(ref category, shareNoDomains, ad);


				category.Topics =
					category.Topics.OrderBy(o => o.Name)
						.ToList();

				survey.Categories.Add(category);
			}


			// Categories are ordered by name, so "No Domain" sorts among the domain names.
			survey.Categories =
				survey.Categories.OrderBy(o => o.Name)
					.ToList();

			// Places this worksheet after the computer identification worksheet (4003).
			survey.SortOrder = 4004;
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

			return survey;
		}
	}
}
