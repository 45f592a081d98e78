/*
 * Builds a PCI user identification worksheet as a Mixed-type survey from assessment data. Each
 * domain gets one category of enabled domain users, and a "No Domain" category holds enabled local
 * accounts. Every user becomes a multiple-choice topic with a note of account details, tags for
 * later reporting, and ten user-type choices. The two CDE-access choices get a remote-access
 * yes/no followup, and its first choice carries two further followups. Categories and their topics
 * are sorted by name before the survey is finalized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NLog;

namespace NetworkAssessment.Survey.Builders.PCI
{
    public static class UserIdWorksheetBuilder
    {
        /// <summary>
        /// Reads domains, users, local accounts and computers from ad and returns a new survey
        /// without changing the surveys passed in.
        /// </summary>
        public static NetworkAssessment.Survey.Model.Survey Generate(List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad)
        {
            NetworkAssessment.Survey.Model.Survey s = new NetworkAssessment.Survey.Model.Survey();

            s.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.PCI;
            s.Name = PciConstants.TITLE_USERIDWORKSHEET;
            s.Instructions = "";
            s.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;

            List<LocalAccount> lu;
            List<User> lu2, lu3, users;
            StringBuilder sbNote;
            Survey.Model.Category c;
            Survey.Model.Topic t;
            NetworkAssessment.Survey.Model.Choice bc;
            List<string> tags;

            // One category per domain
            foreach (SqlDomain d in ad.GetDomains())
            {
                lu2 = new List<User>();
                lu3 = new List<User>();
                // Collects users for the domain with the last flag false and then true, merging
                // both output lists of both calls into users.
                ad.GetSortedUsersForDomain(d.id, ref lu2, ref lu3, ad.runDate, false);
                users = new List<User>();
                users.AddRange(lu2);
                users.AddRange(lu3);
                // lu2 and lu3 are reused by ref for the second call, so they are cleared first and
                // users gains only what that call returns.
                lu2.Clear(); lu3.Clear();
                ad.GetSortedUsersForDomain(d.id, ref lu2, ref lu3, ad.runDate, true);

                users.AddRange(lu2);
                users.AddRange(lu3);

                // This display-name order does not survive, because the topics are re-sorted by
                // user name before the category is added.
                users.Sort(new UserDisplayNameComparer());

                // A domain with no users gets no category. If every user is skipped as not
                // enabled, the category is still added with no topics.
                if (users.Count > 0)
                {
                    c = new Survey.Model.Category();
                    c.Enabled = true;
                    c.Name = d.name;
                    c.Id = c.Name;
                    c.Instructions = "";

                    foreach (User u in users)
                    {
                        try
                        {
                            // Only users whose Enabled text is "ENABLED" in any letter case are
                            // kept. If Enabled is null, ToUpper throws, the catch swallows it, and
                            // the user is kept.
                            if (u.Enabled.ToUpper() != "ENABLED")
                                continue;
                        }
                        catch (Exception)
                        {
                        }

                        sbNote = new StringBuilder();
                        sbNote.Append("Name: ").Append(u.DisplayName).Append(Environment.NewLine);
                        sbNote.Append("Enabled: ").Append(u.Enabled).Append(Environment.NewLine);
                        try
                        {
                            DateTime last = u.GetBestLastLogin();
                            // The cutoff leaves out login dates more than 20 years old, such as
                            // unset minimum dates. If GetBestLastLogin throws, the Last Login text
                            // is simply left out.
                            if (last > DateTime.Now.AddYears(-20))
                            {
                                String sLast = last.ToString();
                                sbNote.Append("Last Login: ").Append(sLast);
                            }
                        }
                        catch { }
                        // Always ends the Last Login line, even when no date was written, so the
                        // later fields still start on their own lines.
                        sbNote.Append(Environment.NewLine);
                        sbNote.Append("Job Title: ").Append(u.Title).Append(Environment.NewLine);
                        sbNote.Append("Department: ").Append(u.Department).Append(Environment.NewLine);
                        sbNote.Append("Company: ").Append(u.Company).Append(Environment.NewLine);
                        sbNote.Append("Detected Service Account: ").Append(u.IsServiceAccount ? "Yes" : "No").Append(Environment.NewLine);

                        t = new Survey.Model.Topic();
                        t.Name = u.UserName;
                        // Every topic shares this Id, so the user is identified by Name and Tags
                        // rather than by Id.
                        t.Id = "USERIDENTIFICATION";
                        t.Instructions = "Select user type and access level.";
                        t.Note = sbNote.ToString();
                        t.Checked = false;
                        t.Style = SurveyHelper.TopicStyle.MultipleChoice;

                        // data for external munge and reporting
                        tags = new List<string>() { u.Id.ToString() ?? "", u.Enabled, u.DisplayName, u.UserName, d.name };
                        t.Tags = tags;

                        t.Choices.Add(new Choice() { Label = "Employee - no CDE access" });
                        t.Choices.Add(new Choice() { Label = "Employee - CDE access"});
                        t.Choices.Add(new Choice() { Label = "Employee - POS Terminal Access Only" });
                        t.Choices.Add(new Choice() { Label = "Third Party - no CDE access" });
                        t.Choices.Add(new Choice() { Label = "Third Party - CDE access" });
                        t.Choices.Add(new Choice() { Label = "Third Party - POS Terminal Access Only" });
                        t.Choices.Add(new Choice() { Label = "Former Employee" });
                        t.Choices.Add(new Choice() { Label = "Former Third Party" });
                        t.Choices.Add(new Choice() { Label = "Service Account" });
                        t.Choices.Add(new Choice() { Label = "Generic Account" });

                        for (int k = 0; k < t.Choices.Count; k++)
                        {
                            bc = t.Choices[k];
                            // Matches "Employee - CDE access" and "Third Party - CDE access" only.
                            // The "no CDE access" labels contain "- no CDE", not "- CDE access".
                            if (bc.Label.Contains("- CDE access"))
                            {
                                // Add followups
                                Topic remoteAccessTopic = SurveyHelper.AddYesNoFollowupTopic(bc, "Remote Access to CDE", "REMOTE_ACCESS", "Does the user remotely access the Cardholder Data Environment?", new List<string> { bc.Label, u.Id.ToString() ?? "" });
                                // The first choice of the new yes/no followup is used as the
                                // parent of the authentication-method and components followups.
                                // Each followup is tagged with the choice label and user id.
                                Choice yesChoice = remoteAccessTopic.Choices[0];

                                Topic authMethodTopic = SurveyHelper.AddMultipleChoiceFollowupTopic(yesChoice, "Remote Access Authentication Method", "REMOTE_ACCESS_METHOD", "For remote access to the Cardholder Data Environment, select the type of authentication method.", new List<string> { bc.Label, u.Id.ToString() ?? "" }, new string[] { "Password Only", "Password and Biometric", "Password and Smart Card", "Other Multi-Factor (describe in notes)" });

                                SurveyHelper.AddFreeFormFollowupTopic(yesChoice, "Remote System Components Accessed", "REMOTE_ACCESS_COMPONENTS", "Describe the systems in the CDE that are remotely accessed by this user.", new List<string> { bc.Label, u.Id.ToString() ?? "" });
                            }
                        }

                        c.Topics.Add(t);
                    }
                    
                    // Replaces the display-name order with ordering by topic Name, which here is
                    // the user name.
                    c.Topics = c.Topics.OrderBy(o => o.Name).ToList();
                    s.Categories.Add(c);
                }
            }

            // The "No Domain" category is created only if at least one local account exists, and
            // it can end up empty if all are disabled.
            lu = ad.GetLocalAccounts();
            if (lu.Count > 0)
            {
                string loginTime = string.Empty;
                string userComputerName;

                c = new Survey.Model.Category();
                c.Enabled = true;
                c.Name = "No Domain";
                c.Id = c.Name;
                c.Instructions = "";

                foreach (LocalAccount u in lu)
                {
                    // Because disabled accounts are skipped, the Enabled line below always reads
                    // "Enabled" and the tag always reads "enabled".
                    if (u.Disabled)
                        continue;

                    sbNote = new StringBuilder();
                    sbNote.Append("Name: ").Append(u.FullName).Append(Environment.NewLine);
                    sbNote.Append("Enabled: ").Append(u.Disabled ? "Disabled" : "Enabled").Append(Environment.NewLine);
                    // loginTime is reset for each account so a date from the previous account
                    // never carries over.
                    loginTime = string.Empty;
                    try
                    {
                        // Uses the same 20-year cutoff as domain users to drop unset or very old
                        // logon dates.
                        if (u.LastLogon > DateTime.Now.AddYears(-20))
                        {
                            loginTime = u.LastLogon.ToString() ?? "";
                            sbNote.Append("Last Login: ").Append(loginTime);
                        }
                    }
                    catch { }
                    sbNote.Append(Environment.NewLine);
                    
                    // Falls back to the bare account name when the computer lookup fails or
                    // returns no entries.
                    userComputerName = u.Name;
                    try
                    {
                        // Looks up the account's computer with a filter built from its ComputerId.
                        Dictionary<string, int> computers = ad.GetComputers("id = " + u.ComputerId);

                        foreach (String s2 in computers.Keys)
                            userComputerName = s2 + "\\" + u.Name;
                    }
                    catch (Exception)
                    {
                    }

                    t = new Survey.Model.Topic();
                    t.Name = userComputerName;
                    t.Id = "USERIDENTIFICATION";
                    // Here the account details go into Instructions, whereas domain users keep
                    // them in Note under fixed instruction text.
                    t.Instructions = sbNote.ToString();
                    t.Checked = false;
                    t.Style = SurveyHelper.TopicStyle.MultipleChoice;

                    // data for external munge and reporting
                    tags = new List<string>() { u.Id.ToString() ?? "", u.Disabled ? "disabled" : "enabled", u.FullName, u.Name, "No Domain" };

                    t.Tags = tags;

                    t.Choices.Add(new Choice() { Label = "Employee - no CDE access" });
                    t.Choices.Add(new Choice() { Label = "Employee - CDE access" });
                    t.Choices.Add(new Choice() { Label = "Employee - POS Terminal Access Only" });
                    t.Choices.Add(new Choice() { Label = "Third Party - no CDE access" });
                    t.Choices.Add(new Choice() { Label = "Third Party - CDE access" });
                    t.Choices.Add(new Choice() { Label = "Third Party - POS Terminal Access Only" });
                    t.Choices.Add(new Choice() { Label = "Former Employee" });
                    t.Choices.Add(new Choice() { Label = "Former Third Party" });
                    t.Choices.Add(new Choice() { Label = "Service Account" });
                    t.Choices.Add(new Choice() { Label = "Generic Account" });

                    // Adds the same three-level remote-access followups as for domain users,
                    // tagged with the local account's id.
                    for (int k = 0; k < t.Choices.Count; k++)
                    {
                        bc = t.Choices[k];
                        if (bc.Label.Contains("- CDE access"))
                        {
                            Topic remoteAccessTopic = SurveyHelper.AddYesNoFollowupTopic(bc, "Remote Access to CDE", "REMOTE_ACCESS", "Does the user remotely access the Cardholder Data Environment?", new List<string> { bc.Label, u.Id.ToString() ?? "" });
                            Choice yesChoice = remoteAccessTopic.Choices[0];

                            Topic authMethodTopic = SurveyHelper.AddMultipleChoiceFollowupTopic(yesChoice, "Remote Access Authentication Method", "REMOTE_ACCESS_METHOD", "For remote access to the Cardholder Data Environment, select the type of authentication method.", new List<string> { bc.Label, u.Id.ToString() ?? "" }, new string[] { "Password Only", "Password and Biometric", "Password and Smart Card", "Other Multi-Factor (describe in notes)" });

                            SurveyHelper.AddFreeFormFollowupTopic(yesChoice, "Remote System Components Accessed", "REMOTE_ACCESS_COMPONENTS", "Describe the systems in the CDE that are remotely accessed by this user.", new List<string> { bc.Label, u.Id.ToString() ?? "" });
                        }
                    }

                    c.Topics.Add(t);
                }

                // Orders local-account topics by the computer-qualified name built above.
                c.Topics = c.Topics.OrderBy(o => o.Name).ToList();
                s.Categories.Add(c);
            }

            // Categories are sorted by name, so "No Domain" falls among the domain categories
            // alphabetically rather than last.
            s.Categories = s.Categories.OrderBy(o => o.Name).ToList();
            s.SortOrder = 5007;
            // Finalization runs only after every category is added and sorted.
            SurveyHelper.EnsureSurveyNotEmpty(s);
            SurveyHelper.SetAllTopicsMandatory(s, true);
            // Runs last, after all sorting, so any section numbers it fills follow the final name
            // order.
            s.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return s;
        }
    }
}
