/*
 * Builds the NIST compliance evidence lists from survey worksheets and assessment data, and
 * renders text fragments as a formatted Word paragraph. The populate methods walk each worksheet's
 * categories, topics and table rows, read fixed cell positions, and collect de-duplicated names
 * into the lists the caller passes by reference. The two account and device checks then reduce
 * their results to a localized PASS or FAIL string. The paragraph helper is static and builds Word
 * runs on its own, apart from the worksheet data.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.NIST
{
	/// <summary>
	/// Class to generate the Evidence of NIST Compliance report.
	/// </summary>
	/// Strings format: {CATEGORY}.{ID}.{ENGLISH};
	/// {CATEGORY}, {ID} are constants, unchanging
	/// {ENGLISH} refers to the English language version of a string
	public partial class EvidenceOfNistComplianceReport2
	{


        /// <summary>
        /// Appends to the caller's lists without clearing them, so both must be non-null on entry;
        /// a name already present, including one the caller put there, is not added again.
        /// </summary>
        public void PopulateNotDetectedMissingAv(Survey.Model.Survey wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET, ref List<string> notDetected, ref List<string> missingAv)
        {
			if (wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET != null)
			{
				if (wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET.Categories != null)
				{
					foreach (Category category in wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET.Categories)
					{
						if (category.Topics != null)
						{
							foreach (Topic topic in category.Topics)
							{
								if (topic != null)
								{
									if (topic.Style == SurveyHelper.TopicStyle.Table)
									{
										foreach (InformTableRow row in topic.Table.Rows)
										{
											if (row != null)
											{
												// Rows with five or fewer cells are skipped. Only
												// cell 0 (the name) and cell 4 (the status) are
												// used; cells 1 to 3 are read but nothing depends on
												// them.
												if (row.Cells.Count > 4)
												{
													var normal = (row.Cells[0].Value?.ToString() ?? "");
													var removeable = (row.Cells[1].Value?.ToString() ?? "");
													var missing = (row.Cells[2].Value?.ToString() ?? "");
													var gather_attempts = (row.Cells[3].Value?.ToString() ?? "");
													var status = (row.Cells[4].Value?.ToString() ?? "");
													if (!string.IsNullOrEmpty(status))
													{
														// The status must equal one of the two English
														// phrases exactly, case included; any other status
														// leaves the row out of both lists.
														if (status.Equals("Not Detected"))
														{
															if (!notDetected.Contains(normal))
															{
																notDetected.Add(normal);
															}
														}

														if (status.Equals("Verified Not Present"))
														{
															if (!missingAv.Contains(normal))
															{
																missingAv.Add(normal);
															}
														}
													}

												}
											}
										}
									}
								}
							}
						}

					}
				}
			}

			// Sorting happens even when the worksheet is null, so lists passed in with content are
			// still put in order.
			notDetected.Sort();
			missingAv.Sort();
		}

		/// <summary>
		/// Unlike the antivirus method, this one replaces every list argument with a new list, so
		/// whatever the caller passed in is discarded.
		/// </summary>
		public void PopulateTerminatedUsersWithEnabledAccounts(AssessmentData ad, Survey.Model.Survey wsTITLE_USERACCESSREVIEWWORKSHEET, ref List<string> enabledUsers, ref List<string> enabledLocalAccounts, ref List<string> formerUsers, ref List<string> formerThirdParties, ref List<string> formerUsersEnabled, ref List<string> formerThirdPartiesEnabled, ref int totalFormerEnabled, ref string passFailTerminatedUsersWithEnabledAccounts)
		{

			// make a list of all enabled accounts (users and local accounts)

			enabledUsers = new List<string>();
			enabledLocalAccounts = new List<string>();
			foreach (var domain in ad.GetDomains())
            {
				var users = ad.GetEnabledUsersForDomain(domain.id);
				var localAccounts = ad.GetEnabledLocalAccountsForDomain(domain.id);
				foreach (var user in users)
                {
					// Domain users are keyed as "domain/user", and local accounts below as
					// "domain/computer/account". The later matching is an exact string comparison
					// against these keys.
					var title = domain.Name + "/" + user.UserName;
					if (!enabledUsers.Contains(title))
					{
						enabledUsers.Add(title);
					}
                }

				foreach (var localAccount in localAccounts)
				{
					var title = domain.Name + "/" + localAccount.ComputerName + "/" + localAccount.Name;
					if (!enabledLocalAccounts.Contains(title))
					{
						enabledLocalAccounts.Add(title);
					}
				}
			}

			// make list of all former users and former third parties
			formerUsers = new List<string>();
			formerThirdParties = new List<string>();

			if (wsTITLE_USERACCESSREVIEWWORKSHEET != null)
			{
				if (wsTITLE_USERACCESSREVIEWWORKSHEET.Categories != null)
				{
					foreach (Category category in wsTITLE_USERACCESSREVIEWWORKSHEET.Categories)
					{
						foreach (Topic topic in category.Topics)
						{
							if (topic != null)
							{
								if (topic.Table != null)
								{
									foreach (InformTableRow row in topic.Table.Rows)
									{
										if (row != null)
										{
											if (row.Cells != null)
											{
												if (row.Cells.Count > 0)
												{
													var changeStatus = (row.Cells[4].Value?.ToString() ?? "");
													// The worksheet key is "category/name". It matches
													// an enabled user only when the category name equals
													// the domain name, for example "CORP/jsmith" in
													// both. A local account matches only if cell 0 holds
													// "computer/account".
													var name = category.Name + "/" + row.Cells[0].Value?.ToString();
													if (changeStatus.Equals("Former User"))
													{
														if (!formerUsers.Contains(name))
														{
															formerUsers.Add(name);
														}
													}

													if (changeStatus.Equals("Former Third Party"))
													{
														if (!formerThirdParties.Contains(name))
														{
															formerThirdParties.Add(name);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			formerUsersEnabled = new List<string>();
			formerThirdPartiesEnabled = new List<string>();
			foreach (var userEntry in formerUsers)
			{
				// An entry found among enabled users is added here. The local-account list is
				// checked only when the domain-user lookup fails, so each former entry is counted
				// once.
				if (enabledUsers.Contains(userEntry))
				{
					if (!formerUsersEnabled.Contains(userEntry))
					{
						formerUsersEnabled.Add(userEntry);
					}
				}
				else if (enabledLocalAccounts.Contains(userEntry))
				{
					if (!formerUsersEnabled.Contains(userEntry))
					{
						formerUsersEnabled.Add(userEntry);
					}
				}
			}

            foreach (var userEntry in formerThirdParties)
            {
                if (enabledUsers.Contains(userEntry))
                {
                    if (!formerThirdPartiesEnabled.Contains(userEntry))
                    {
                        formerThirdPartiesEnabled.Add(userEntry);
                    }
                }
                else if (enabledLocalAccounts.Contains(userEntry))
                {
                    if (!formerThirdPartiesEnabled.Contains(userEntry))
                    {
                        formerThirdPartiesEnabled.Add(userEntry);
                    }
                }
            }

			// For example, two former users and one former third party still enabled give 3, which
			// yields FAIL below; only a total of 0 gives PASS.
			totalFormerEnabled = formerUsersEnabled.Count + formerThirdPartiesEnabled.Count;
			// The localized text comes from keys S233 and S232, with "PASS" and "FAIL" as the
			// fallback strings.
			passFailTerminatedUsersWithEnabledAccounts = totalFormerEnabled < 1 ? IL8NHelper._getstring(category, "S233", "PASS") : IL8NHelper._getstring(category, "S232", "FAIL");
		}

		/// <summary>
		/// Devices are keyed as "category/name" from cell 0, and are included when cell 9 reads
		/// exactly "Not Authorized".
		/// </summary>
		public void PopulateUnauthorizedDevices(Survey.Model.Survey wsTITLE_ASSETINVENTORYWORKSHEET, ref List<string> notAuthorizedDevices, ref string passFailUnauthorizedDevices)
		{

			notAuthorizedDevices = new List<string>();

			if (wsTITLE_ASSETINVENTORYWORKSHEET != null)
			{
				if (wsTITLE_ASSETINVENTORYWORKSHEET.Categories != null)
				{
					foreach (Category category in wsTITLE_ASSETINVENTORYWORKSHEET.Categories)
					{
						foreach (Topic topic in category.Topics)
						{
							if (topic != null)
							{
								if (topic.Table != null)
								{
									foreach (InformTableRow row in topic.Table.Rows)
									{
										if (row != null)
										{
											if (row.Cells != null)
											{
												if (row.Cells.Count > 0)
												{
													var authorized = (row.Cells[9].Value?.ToString() ?? "");
													var name = category.Name + "/" + row.Cells[0].Value?.ToString();
													if (authorized.Equals("Not Authorized"))
													{
														if (!notAuthorizedDevices.Contains(name))
														{
															notAuthorizedDevices.Add(name);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Any listed device makes the result FAIL; an empty list, including when the worksheet
			// is null, gives PASS.
			passFailUnauthorizedDevices = notAuthorizedDevices.Count < 1 ? IL8NHelper._getstring(category, "S233", "PASS") : IL8NHelper._getstring(category, "S232", "FAIL");
		}

		public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null, List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null)
		{
			// The color object is built once and shared by every run in the paragraph, and only
			// when a non-empty color string is given.
			Color color = null;
			RunContentColor runcolor = null;
			if (!string.IsNullOrEmpty(textColor))
			{
				color = OfficeWordAPIUtil.SetColor(textColor);
				runcolor = new RunContentColor(color);
			}

			var p = new Paragraph();
			// Each fragment becomes one run in the given order. Formatting is chosen by matching
			// the fragment text, so two identical fragments always get the same styling.
			foreach (var fragment in allRuns)
			{
				var r = new Run(fragment);
				if (underlineRuns != null)
				{
					if (underlineRuns.Contains(fragment))
					{
						r.Underline = EvidenceOfNistComplianceReport2.singleUnderline;
					}
				}

				if (italicRuns != null)
				{
					if (italicRuns.Contains(fragment))
					{
						r.Italic = italicOn;
					}
				}

				if (boldRuns != null)
				{
					if (boldRuns.Contains(fragment))
					{
						r.Bold = italicOn;
					}
				}


				// Runs keep their default color when no color string is supplied.
				if (!string.IsNullOrEmpty(textColor))
				{
					r.Color = runcolor;
				}

				p.Add(r);
			}
			// The closing period is added as its own run after all fragments, so it takes none of
			// the underline, italic, bold or color settings.
			p.Add(periodRun);
			return p;

		}


	}
}
