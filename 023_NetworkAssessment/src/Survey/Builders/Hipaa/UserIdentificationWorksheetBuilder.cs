/*
 * Turns collected account data into the HIPAA user identification worksheet: a category per
 * domain, one for accounts with no domain and one for local accounts, each holding a mandatory
 * multiple-choice topic per enabled account. Domain users come from two GetSortedUsersForDomain
 * calls per domain, with the last argument false and then true, whose enabled and disabled lists
 * are merged. Non-domain users use the same pair of calls with domain id -1, and local accounts
 * come from GetLocalAccounts. A category is created only when its source list is non-empty, and
 * topics and then categories are sorted by name at the end.
 */
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Util;
using System.Text;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Survey.Builders.Hipaa
{
	/// <summary>
	/// Holds no state; all work happens in Generate, which reads from the AssessmentData passed in.
	/// </summary>
	public static class UserIdentificationWorksheetBuilder
	{
		/// <summary>
		/// Returns a new survey; ad's methods are called directly, so it must not be null.
		/// </summary>
		public static Survey.Model.Survey Generate( List<Survey.Model.Survey> surveys, AssessmentData ad )
		{
			var survey = new Survey.Model.Survey();
			survey.Name = HipaaConstants.TITLE_USERIDENTIFICATION;
			survey.Instructions = "This worksheet is intended to collect information regarding users relationship with the covered entity and if they have authorization to access ePHI. The responses are used for electronic verification and may change over time.";
			survey.FormType = Survey.Model.Survey.InFormType.Mixed;
			survey.Module = Survey.Model.Survey.InFormModule.HIPAA;

			List<User> userEnabled = new List<User>();
			List<User> userDisabled = new List<User>();
			List<User> users = new List<User>(); ;
			List<LocalAccount> localAccountList = new List<LocalAccount>();

			// Process normal domain if any
			foreach ( var domain in ad.GetDomains() )
			{
				List<User> sortedUserEnabled = new List<User>();
				List<User> sortedUserDisabled = new List<User>();

				// Reset for each domain so one domain's users never carry over into the next
				// category.
				users = new List<User>();

				// Fills the two ref lists with this domain's enabled and disabled users; the only
				// difference from the second query is the last argument.
				ad.GetSortedUsersForDomain( domain.id, ref sortedUserEnabled, ref sortedUserDisabled, ad.runDate, false );

				users.AddRange( sortedUserEnabled );
				users.AddRange( sortedUserDisabled );

				// Emptied before the second query so that only its results are appended to users
				// next.
				sortedUserEnabled.Clear();
				sortedUserDisabled.Clear();

				ad.GetSortedUsersForDomain( domain.id, ref sortedUserEnabled, ref sortedUserDisabled, ad.runDate, true );

				users.AddRange( sortedUserEnabled );
				users.AddRange( sortedUserDisabled );

				// This display-name order only decides the order of topics that share a user name,
				// because topics are re-sorted by Name (the user name) after the loop and OrderBy
				// is stable.
				users.Sort( new UserDisplayNameComparer() );

				if ( users.Count > 0 )
				{
					// Name and Id are both the domain name. A domain whose users are all disabled
					// still gets a category, just with no topics.
					Category categoryUsers = new Category { Enabled = true, Name = domain.name, Id = domain.name };

					categoryUsers.Instructions = "Indicate if the user is an employee, vendor, former employee or former vendor. " +
								"Note that employees may also be users who are on contract or have relationships " +
								"(such as privileges) with the covered entity. For active employees and vendors, indicate " +
								"if the user is authorized to access ePHI. You must indicate a response for every user to complete this worksheet.";

					foreach ( var user in users )
					{
						try
						{
							// Only accounts whose Enabled text is "enabled" in any letter case get
							// a topic. If Enabled is null, ToUpper throws, the empty catch
							// swallows it, and the user is included rather than skipped.
							if ( user.Enabled.ToUpper() != "ENABLED" )
							{
								continue;
							}
						}
						catch ( Exception )
						{
						}
						System.Text.StringBuilder details = new System.Text.StringBuilder();
						details.Append( "Name: " ).Append( user.DisplayName ).Append( Environment.NewLine );
						details.Append( "Enabled: " ).Append( user.Enabled ).Append( Environment.NewLine );

						try
						{
							// Last login is shown only if it is later than twenty years before
							// now, which drops default dates such as DateTime.MinValue; an
							// exception leaves the line out.
							DateTime dateLastLogin = user.GetBestLastLogin();

							if ( dateLastLogin > DateTime.Now.AddYears( -20 ) )
							{
								string lastLogin = dateLastLogin.ToString() ?? "";
								details.Append( "Last Login: " ).Append( lastLogin );
							}
						}
						catch
						{
						}

						// Ends the Last Login line when one was written; otherwise it leaves a
						// blank line before Job Title.
						details.Append( Environment.NewLine );
						details.Append( "Job Title: " ).Append( user.Title ).Append( Environment.NewLine );
						details.Append( "Department: " ).Append( user.Department ).Append( Environment.NewLine );
						details.Append( "Company: " ).Append( user.Company ).Append( Environment.NewLine );
						details.Append( "Detected Service Account: " ).Append( user.IsServiceAccount ? "Yes" : "No" ).Append( Environment.NewLine );

						// Every topic in the worksheet shares this Id, so topics are told apart by
						// Name and by the tag list.
						var topic = new Topic
						{
							Name = user.UserName,
							Id = "USERIDENTIFICATION",
							Instructions = details.ToString(),
							Checked = false,
							Style = SurveyHelper.TopicStyle.MultipleChoice
						};

						topic.IsMandatory = true;

						// Fetched again for the tag; unlike the details text, this value is kept
						// even when older than twenty years, and it stays empty only if the call
						// throws.
						string lastLogonTime = "";
						try
						{
							lastLogonTime = user.GetBestLastLogin().ToString();
						}
						catch
						{
						}

						// Setup tag required for roll ups
						var addtag = new List<string>() { user.Id + "", user.Enabled ?? "", "USER", lastLogonTime, domain.name };
						// All three branches use the same five-entry layout: account id, enabled
						// state, source kind ("USER", "NO DOMAIN" or "LOCAL"), last logon text and
						// category name.
						topic.Tags = addtag;

						var choiceEmployeeEphiAccess = new Choice();
						choiceEmployeeEphiAccess.Label = "Employee - ePHI authorization";
						var choiceEmployeeNoEphiAccess = new Choice();
						choiceEmployeeNoEphiAccess.Label = "Employee - no ePHI authorization";
						var choiceVendorEphiAccess = new Choice();
						choiceVendorEphiAccess.Label = "Vendor - ePHI authorization";
						var choiceVendorNoEphiAccess = new Choice();
						choiceVendorNoEphiAccess.Label = "Vendor - no ePHI authorization";
						var choiceFormerEmployee = new Choice();
						choiceFormerEmployee.Label = "Former Employee";
						var choiceFormerVendor = new Choice();
						choiceFormerVendor.Label = "Former Vendor";
						var choiceServiceAccount = new Choice();
						choiceServiceAccount.Label = "Service Account";
						var choiceGenericAccount = new Choice();
						choiceGenericAccount.Label = "Generic Account";

						// The same eight labels are added in the same order for domain, non-domain
						// and local accounts.
						topic.Choices.Add( choiceEmployeeEphiAccess );
						topic.Choices.Add( choiceEmployeeNoEphiAccess );
						topic.Choices.Add( choiceVendorEphiAccess );
						topic.Choices.Add( choiceVendorNoEphiAccess );
						topic.Choices.Add( choiceFormerEmployee );
						topic.Choices.Add( choiceFormerVendor );
						topic.Choices.Add( choiceServiceAccount );
						topic.Choices.Add( choiceGenericAccount );

						// Attempt to pre-populate service accounts.
						if ( user.IsServiceAccount )
						{
							// Uses the exact text of the Service Account choice label, so the two
							// must be changed together.
							topic.Response = "Service Account";
						}

						categoryUsers.Topics.Add( topic );
					}

					// Replaces the loop's list with one sorted by Name, the user name.
					categoryUsers.Topics = categoryUsers.Topics.OrderBy( o => o.Name ).ToList();

					survey.Categories.Add( categoryUsers );
				}
			}

			// now we gotta process non-domain if any
			userEnabled = new List<User>();
			userDisabled = new List<User>();
			users = new List<User>(); ;
			localAccountList = new List<LocalAccount>();

			// Domain id -1 gathers the accounts outside any domain; the same two-query, merge and
			// sort steps as in the domain loop follow.
			ad.GetSortedUsersForDomain(-1, ref userEnabled, ref userDisabled, ad.runDate, false );
			users.AddRange( userEnabled );
			users.AddRange( userDisabled );

			userEnabled.Clear();
			userDisabled.Clear();

			ad.GetSortedUsersForDomain(-1, ref userEnabled, ref userDisabled, ad.runDate, true );
			users.AddRange( userEnabled );
			users.AddRange( userDisabled );

			users.Sort( new UserDisplayNameComparer() );

			if ( users.Count > 0 )
			{
				// Fixed category name; these tags carry "NO DOMAIN" as kind and "No Domain" in
				// place of a domain name.
				Category categoryUsers = new Category { Enabled = true, Name = "No Domain", Id = "No Domain" };
				categoryUsers.Instructions = "Indicate if the user is an employee, vendor, former employee or former vendor. " +
							"Note that employees may also be users who are on contract or have relationships " +
							"(such as privileges) with the covered entity. For active employees and vendors, indicate " +
							"if the user is authorized to access ePHI. You must indicate a response for every user to complete this worksheet.";

				foreach ( var user in users )
				{
					try
					{
						if ( user.Enabled.ToUpper() != "ENABLED" )
						{
							continue;
						}
					}
					catch ( Exception )
					{
					}
					System.Text.StringBuilder details = new System.Text.StringBuilder();
					details.Append( "Name: " ).Append( user.DisplayName ).Append( Environment.NewLine );
					details.Append( "Enabled: " ).Append( user.Enabled ).Append( Environment.NewLine );

					try
					{
						DateTime dateLastLogin = user.GetBestLastLogin();

						if ( dateLastLogin > DateTime.Now.AddYears( -20 ) )
						{
							string lastLogin = dateLastLogin.ToString() ?? "";
							details.Append( "Last Login: " ).Append( lastLogin );
						}
					}
					catch
					{
					}

					details.Append( Environment.NewLine );
					details.Append( "Job Title: " ).Append( user.Title ).Append( Environment.NewLine );
					details.Append( "Department: " ).Append( user.Department ).Append( Environment.NewLine );
					details.Append( "Company: " ).Append( user.Company ).Append( Environment.NewLine );
					details.Append( "Detected Service Account: " ).Append( user.IsServiceAccount ? "Yes" : "No" ).Append( Environment.NewLine );

					var topic = new Topic
					{
						Name = user.UserName,
						Id = "USERIDENTIFICATION",
						Instructions = details.ToString(),
						Checked = false,
						Style = SurveyHelper.TopicStyle.MultipleChoice
					};

					topic.IsMandatory = true;

					string lastLogonTime = "";
					try
					{
						lastLogonTime = user.GetBestLastLogin().ToString();
					}
					catch
					{
					}

					// Setup tag required for roll ups
					var addtag = new List<string>() { user.Id + "", user.Enabled ?? "", "NO DOMAIN", lastLogonTime, "No Domain" };
					topic.Tags = addtag;

					var choiceEmployeeEphiAccess = new Choice();
					choiceEmployeeEphiAccess.Label = "Employee - ePHI authorization";
					var choiceEmployeeNoEphiAccess = new Choice();
					choiceEmployeeNoEphiAccess.Label = "Employee - no ePHI authorization";
					var choiceVendorEphiAccess = new Choice();
					choiceVendorEphiAccess.Label = "Vendor - ePHI authorization";
					var choiceVendorNoEphiAccess = new Choice();
					choiceVendorNoEphiAccess.Label = "Vendor - no ePHI authorization";
					var choiceFormerEmployee = new Choice();
					choiceFormerEmployee.Label = "Former Employee";
					var choiceFormerVendor = new Choice();
					choiceFormerVendor.Label = "Former Vendor";
					var choiceServiceAccount = new Choice();
					choiceServiceAccount.Label = "Service Account";
					var choiceGenericAccount = new Choice();
					choiceGenericAccount.Label = "Generic Account";

					topic.Choices.Add( choiceEmployeeEphiAccess );
					topic.Choices.Add( choiceEmployeeNoEphiAccess );
					topic.Choices.Add( choiceVendorEphiAccess );
					topic.Choices.Add( choiceVendorNoEphiAccess );
					topic.Choices.Add( choiceFormerEmployee );
					topic.Choices.Add( choiceFormerVendor );
					topic.Choices.Add( choiceServiceAccount );
					topic.Choices.Add( choiceGenericAccount );

					// Attempt to pre-populate service accounts.
					if ( user.IsServiceAccount )
					{
						topic.Response = "Service Account";
					}

					categoryUsers.Topics.Add( topic );
				}

				categoryUsers.Topics = categoryUsers.Topics.OrderBy( o => o.Name ).ToList();

				survey.Categories.Add( categoryUsers );
			}

			// Local accounts also we need to get these.
			localAccountList = ad.GetLocalAccounts();

			// Local accounts come from their own list and use their own fields (FullName,
			// Disabled, LastLogon) instead of the User properties.
			if ( localAccountList.Count > 0 )
			{
				// Name and Id both include a trailing space.
				Category categoryUsers = new Category { Enabled = true, Name = "Local Account ", Id = "Local Account " };

				categoryUsers.Instructions = "Indicate if the user is an employee, vendor, former employee or former vendor. " +
							"Note that employees may also be users who are on contract or have relationships " +
							"(such as privileges) with the covered entity. For active employees and vendors, indicate " +
							"if the user is authorized to access ePHI. You must indicate a response for every user to complete this worksheet.";

				foreach ( var localAccount in localAccountList )
				{
					if ( localAccount.Disabled )
					{
						// Do not process disabled accounts.
						continue;
					}

					System.Text.StringBuilder details = new System.Text.StringBuilder();
					details.Append( "Name: " ).Append( localAccount.FullName ).Append( Environment.NewLine );
					// Disabled accounts were skipped above, so this always writes "Enabled".
					details.Append( "Enabled: " ).Append( localAccount.Disabled ? "Disabled" : "Enabled" ).Append( Environment.NewLine );

					string lastLogin = string.Empty;

					try
					{
						// The same twenty-year cutoff as for domain users applies to LastLogon.
						if ( localAccount.LastLogon > DateTime.Now.AddYears( -20 ) )
						{
							lastLogin = localAccount.LastLogon.ToString() ?? "";
							details.Append( "Last Login: " ).Append( lastLogin );
						}
					}
					catch
					{
					}

					details.Append( Environment.NewLine );

					// Starts as the bare account name; the lookup below may prefix it with the
					// computer name.
					string userName = localAccount.Name;
					// We need to get the computers name.
					try
					{
						// The loop keeps the last key returned: with one match "PC01" and account
						// "admin", the topic is named "PC01\admin". With no match or an exception,
						// the bare name remains.
						var computers = ad.GetComputers( "id = " + localAccount.ComputerId );

						foreach ( var computerName in computers.Keys )
						{
							userName = computerName + "\\" + localAccount.Name;
						}
					}
					catch ( Exception )
					{
					}

					var topic = new Topic
					{
						Name = userName,
						Id = "USERIDENTIFICATION",
						Instructions = details.ToString(),
						Checked = false,
						Style = SurveyHelper.TopicStyle.MultipleChoice
					};

					topic.IsMandatory = true;

					// Setup tag required for roll ups

					var addtag = new List<string>() { localAccount.Id + "", localAccount.Disabled ? "disabled" : "enabled", "LOCAL", localAccount.LastLogon.ToString(), "Local Account" };
					// Local tags use lowercase "enabled"/"disabled", always "enabled" here, and
					// format LastLogon with no cutoff.
					topic.Tags = addtag;

					var choiceEmployeeEphiAccess = new Choice();
					choiceEmployeeEphiAccess.Label = "Employee - ePHI authorization";
					var choiceEmployeeNoEphiAccess = new Choice();
					choiceEmployeeNoEphiAccess.Label = "Employee - no ePHI authorization";
					var choiceVendorEphiAccess = new Choice();
					choiceVendorEphiAccess.Label = "Vendor - ePHI authorization";
					var choiceVendorNoEphiAccess = new Choice();
					choiceVendorNoEphiAccess.Label = "Vendor - no ePHI authorization";
					var choiceFormerEmployee = new Choice();
					choiceFormerEmployee.Label = "Former Employee";
					var choiceFormerVendor = new Choice();
					choiceFormerVendor.Label = "Former Vendor";
					var choiceServiceAccount = new Choice();
					choiceServiceAccount.Label = "Service Account";
					var choiceGenericAccount = new Choice();
					choiceGenericAccount.Label = "Generic Account";

					topic.Choices.Add( choiceEmployeeEphiAccess );
					topic.Choices.Add( choiceEmployeeNoEphiAccess );
					topic.Choices.Add( choiceVendorEphiAccess );
					topic.Choices.Add( choiceVendorNoEphiAccess );
					topic.Choices.Add( choiceFormerEmployee );
					topic.Choices.Add( choiceFormerVendor );
					topic.Choices.Add( choiceServiceAccount );
					topic.Choices.Add( choiceGenericAccount );

					// Unlike domain and non-domain users, local accounts get no service-account
					// pre-fill.
					categoryUsers.Topics.Add( topic );
				}

				categoryUsers.Topics = categoryUsers.Topics.OrderBy( o => o.Name ).ToList();

				survey.Categories.Add( categoryUsers );
			}


			// Sorted by Name with the default string comparer, so "Local Account " and "No Domain"
			// fall among the domain names alphabetically rather than last.
			survey.Categories = survey.Categories.OrderBy( o => o.Name ).ToList();
			survey.SortOrder = 4002;
			// Called after both sorts, so the helper sees the final category and topic order.
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
			return survey;
		}
	}
}
