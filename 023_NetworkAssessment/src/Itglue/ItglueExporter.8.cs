/*
 * Exports missing Windows patch findings from assessment data to IT Glue as flexible assets, and
 * supplies helpers for key-value lookup, date formatting, guest-user fields and contact creation.
 * UpsertMissingWindowsPatch takes one of two paths: a mapping helper when FAT mappings are enabled
 * for this asset type, or a direct path that builds the JSON payloads itself. Both paths fill the
 * same two bulk queues, new records for POST and changed ones for PATCH, and flush the queues once
 * at the end. The guest-user getters look up one dictionary by id and return an empty string or
 * false when the id is absent. AddContactIfNull creates an IT Glue contact only when none was
 * passed in and contact export is on, after searching the cloud database for the email address.
 */
using Independentsoft.Office.Odf;
using ITGlueUtil;
using MindFusion.Diagramming;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;


namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        #region Helper methods
        /// <summary>
        /// Runs per organization. Nothing is sent until the final Flush calls, so every issue for
        /// every computer is queued first and then sent in bulk.
        /// </summary>
        private void UpsertMissingWindowsPatch(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            // Updates go to the shared flexible_assets endpoint. Creations go to the
            // organization's relationships endpoint, so new assets are attached to organizationId.
            BulkJobQueue putQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            BulkJobQueue postQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            long workstationTypeId = ctm.GetInstalledTypeId("Computer");

            // The mapping path delegates matching, field building and queueing to
            // FATMappingHelper. The else branch does the same work by hand against the installed
            // "Missing Windows Patch" type.
            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.MissingWindowsPatch,
                itgFatMappingsEnabled, fmslist))
            {
                // Configurations are fetched once and reused for every issue to resolve the
                // Computer field to an IT Glue configuration.
                JArray uploadedDocuments = glueHelper.GetConfigurations(organizationId, false);

                // The mapping lambdas close over this variable rather than a copy. Each call to
                // CreateRequest therefore reads whichever computer was assigned for the current
                // summary, so the assignment must happen before that summary's issues are
                // processed.
                Computer currentComputer = null;

                // Initialize the mapping helper
                var fatMappingHelper =
                    new FATMappingHelper<MbsaIssue>("Missing Windows Patch", fmslist, fatm, organizationId)
                        .WithMatchTrait("Issue", (mwp) => mwp.Issue, false)
                        .WithMatchTagTraitByName("Computer", (mwp) => currentComputer.Name, false)
                        .WithFieldMapping("Issue", (mwp) => mwp.Issue)
                        .WithFieldMappingToConfiguration("Computer", ctm, uploadedDocuments, (mwp) => currentComputer, (mwp) => data.GetDomainNameForComputerId(currentComputer.Id, false))
                        .WithFieldMapping("Result", (mwp) => mwp.Score)
                        .WithFieldMapping("Assessment", (mwp) => mwp.Result);


                var mbsaList = data.GetMbsaPatchSummaryFromWindowsUpdates(-1);

                // Get computers
                var computers = data.GetActiveComputers(0);

                // Each summary holds one computer's name and its list of issues. The computer is
                // matched to the active computers by exact name before its issues are queued.
                foreach (var mbsa in mbsaList)
                {
                    // A computer with no issues produces no assets.
                    if (mbsa.IssueList.Count < 1)
                    {
                        continue;
                    }


                    // Match computer once
                    currentComputer = computers.FirstOrDefault(c => c.Name == mbsa.Computer);

                    // Create documents
                    foreach (MbsaIssue mwp in mbsa.IssueList)
                    {
                        // Issues without a score are skipped here and in the direct path, so both
                        // paths export the same set of issues.
                        if (mwp.Score == null)
                        {
                            continue;
                        }

                        // Decides between creating and updating, and adds the request to postQueue
                        // or putQueue itself.
                        fatMappingHelper.CreateRequest(mwp, postQueue, putQueue);
                    }
                }
            }
            else
            {
                // A negative id means the type is not installed yet. In that case the type is
                // created from its definition, and the new id is read from the response's "id"
                // field.
                long missingWindowsPatchTypeId = fatm.GetInstalledTypeId("Missing Windows Patch");
                if (missingWindowsPatchTypeId < 0)
                {
                    missingWindowsPatchTypeId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.MissingWindowsPatch))["id"]);
                }

                // Get existing missing windows patches from IT Glue
                JArray missingWindowsPatches = glueHelper.GetFlexibleAssetByType(missingWindowsPatchTypeId, organizationId);

                // Loaded once so that each issue can be matched to a configuration without a
                // further request.
                JArray uploadedDocuments = glueHelper.GetConfigurations(organizationId, false);

                var mbsaList = data.GetMbsaPatchSummaryFromWindowsUpdates(-1);

                // Get computers
                var computers = data.GetActiveComputers(0);

                // Same iteration as the mapping path, but the matching, payload building and
                // change detection are done inline.
                foreach (var mbsa in mbsaList)
                {
                    if (mbsa.IssueList.Count < 1)
                    {
                        continue;
                    }

                    // Create documents
                    foreach (MbsaIssue issue in mbsa.IssueList)
                    {
                        // Issues with a null score are left out of IT Glue entirely.
                        if (issue.Score == null)
                        {
                            continue;
                        }

                        JObject existingMissingWindowsPatch = null;

                        try
                        {
                            // An existing asset matches when its name equals the issue text and
                            // the first value of its "computer" trait has the computer name in
                            // upper case. The comparison is case-sensitive, so a stored name in
                            // any other case does not match and the issue is posted as new.
                            existingMissingWindowsPatch =
                                missingWindowsPatches.FirstOrDefault(j =>
                                    j["attributes"]?["name"]?.ToString() == issue.Issue && j["attributes"]?["traits"]?[
                                        "computer"]?["values"]?[0]?["name"]?.ToString() == mbsa.Computer.ToUpper()) as JObject;
                        }
                        catch (Exception ex)
                        {
                            // A search failure is recorded in glueHelper.Errors rather than
                            // thrown. The match stays null, so the issue is then posted as a new
                            // asset.
                            glueHelper.Errors.Add(
                                $"Error searching Missing Windows Patch for '{issue.Issue}' with computer name '{mbsa.Computer}': {ex}");
                        }

                        JObject uploadedDocument = null;
                        // The configuration is matched on upper-cased computer name plus domain.
                        // Any failure here leaves uploadedDocument null, which only drops the
                        // computer trait from the payload.
                        try
                        {
                            string domainName = data.GetDomainNameForComputerWithName(mbsa.Computer, computers);
                            uploadedDocument = ctm.GetMatchingComputer(uploadedDocuments, null, null, mbsa.Computer.ToUpper(), domainName);
                        }
                        catch (Exception ex)
                        {
                        }

                        // The body is a JSON:API-style resource object: a "type" and an
                        // "attributes" object holding "traits".
                        JObject data1 = new JObject();
                        data1["type"] = "flexible-assets";

                        JObject attributes = new JObject();

                        // A new asset needs its organization and type ids. An existing one is
                        // addressed only by its id, which the PATCH endpoint uses to find it.
                        if (existingMissingWindowsPatch == null)
                        {
                            attributes["organization-id"] = organizationId;
                            attributes["flexible-asset-type-id"] = missingWindowsPatchTypeId;
                        }
                        else
                        {
                            attributes["id"] = existingMissingWindowsPatch["id"];
                        }

                        JObject traits = new JObject();
                        traits["issue"] = issue.Issue;
                        // The computer trait holds the configuration's id as a string. It is
                        // omitted entirely when no configuration matched.
                        if (uploadedDocument != null)
                        {
                            traits["computer"] = uploadedDocument["id"].ToString();
                        }

                        traits["result"] = issue.Score;
                        traits["assessment"] = issue.Result;

                        attributes["traits"] = traits;

                        data1["attributes"] = attributes;

                        if (existingMissingWindowsPatch == null)
                        {
                            // POST flexible asset
                            postQueue.AddJob(new BulkJob(data1));
                        }
                        else
                        {
                            // An unchanged asset is not re-sent. A PATCH is queued only when
                            // IsDifferent reports that the built payload differs from the stored
                            // asset.
                            if (fatm.IsDifferent(data1, existingMissingWindowsPatch))
                            {
                                putQueue.AddJob(new BulkJob(data1));
                            }
                        }
                    }
                }
            }

            // Both queues are flushed on either path, creations before updates.
            postQueue.Flush();
            putQueue.Flush();
        }

        /// <summary>
        /// Scans the list in order and returns the value of the first entry whose key equals key
        /// exactly, compared case-sensitively. An absent key gives an empty string, the same result
        /// as a key stored with an empty value.
        /// </summary>
        public string GetKvpValue(List<KeyValuePair<string, string>> kvpList, string key)
        {
            foreach (var kvp in kvpList)
            {
                if (kvp.Key.Equals(key))
                {
                    return kvp.Value;
                }
            }

            return "";
        }


        /// <summary>
        /// Parses with the current culture and rewrites the date as year-month-day, dropping any
        /// time part. Null, empty and unparseable input is returned unchanged, because the parse
        /// exception is swallowed.
        /// </summary>
        public string GetITGlueDateYYYYMMDD(string dateString)
        {
            if (!string.IsNullOrEmpty(dateString))
            {
                try
                {
                    return DateTime.Parse(dateString).ToString("yyyy-MM-dd");
                }
                catch (Exception ex)
                {
                    // Ignore
                }
            }

            return dateString;
        }

        /// <summary>
        /// Prefers the user's mail address. Only when that is null, empty or whitespace does it
        /// fall back to the user principal name from the second dictionary.
        /// </summary>
        private string GetBestEmail(string id, Dictionary<string, string> usersIdMailDict,
            Dictionary<string, string> usersIdUserPrincipalNameDict
        )
        {
            var email = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, usersIdMailDict);
            if (string.IsNullOrWhiteSpace(email))
            {
                email = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, usersIdUserPrincipalNameDict);
            }

            return email;
        }

        /// <summary>
        /// Works like GetBestEmail but reads one guest record. Mail is used unless it is blank,
        /// otherwise the user principal name, which may itself be blank. An unknown id returns an
        /// empty string.
        /// </summary>
        private string GetGuestUserBestEmail(string id, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv,
            Dictionary<string, string> usersIdUserPrincipalNameDict)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData gd;
            if (mcguv.GuestUserIdAndDataDict.ContainsKey(id))
            {
                gd = mcguv.GuestUserIdAndDataDict[id];
                string email = gd.Mail;
                if (string.IsNullOrWhiteSpace(email))
                {
                    email = gd.UserPrincipalName;
                }

                return email;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the guest's given name, or an empty string when the id is not in
        /// GuestUserIdAndDataDict.
        /// </summary>
        private string GetGuestUserGivenName(string id, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData gd;
            if (mcguv.GuestUserIdAndDataDict.ContainsKey(id))
            {
                gd = mcguv.GuestUserIdAndDataDict[id];
                return gd.GivenName;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same lookup as the given-name getter, returning the surname.
        /// </summary>
        private string GetGuestUserSurname(string id, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData gd;
            if (mcguv.GuestUserIdAndDataDict.ContainsKey(id))
            {
                gd = mcguv.GuestUserIdAndDataDict[id];
                return gd.Surname;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same lookup, returning the job title, or an empty string for an unknown id.
        /// </summary>
        private string GetGuestUserJobTitle(string id, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData gd;
            if (mcguv.GuestUserIdAndDataDict.ContainsKey(id))
            {
                gd = mcguv.GuestUserIdAndDataDict[id];
                return gd.JobTitle;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The boolean getters default to false for an unknown id, so such a guest is reported as
        /// not an admin, not a global admin, without MFA and not enabled.
        /// </summary>
        private bool GetGuestUserIsAdmin(string id, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData gd;
            if (mcguv.GuestUserIdAndDataDict.ContainsKey(id))
            {
                gd = mcguv.GuestUserIdAndDataDict[id];
                return gd.IsAdmin;
            }
            else
            {
                return false;
            }
        }

        private bool GetGuestUserIsGlobalAdmin(string id, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData gd;
            if (mcguv.GuestUserIdAndDataDict.ContainsKey(id))
            {
                gd = mcguv.GuestUserIdAndDataDict[id];
                return gd.IsGlobalAdmin;
            }
            else
            {
                return false;
            }
        }

        private bool GetGuestUserIsMFA(string id, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData gd;
            if (mcguv.GuestUserIdAndDataDict.ContainsKey(id))
            {
                gd = mcguv.GuestUserIdAndDataDict[id];
                return gd.IsMFA;
            }
            else
            {
                return false;
            }
        }

        private bool GetGuestUserIsEnabled(string id, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData gd;
            if (mcguv.GuestUserIdAndDataDict.ContainsKey(id))
            {
                gd = mcguv.GuestUserIdAndDataDict[id];
                return gd.IsEnabled;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the sign-in date already formatted for IT Glue export by the guest record, or an
        /// empty string when the guest is unknown.
        /// </summary>
        private string GetGuestUserLastLoginItgDateFormatted(string id, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData gd;
            if (mcguv.GuestUserIdAndDataDict.ContainsKey(id))
            {
                gd = mcguv.GuestUserIdAndDataDict[id];
                return gd.LastSigninDateFormattedForItgExport;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal; for
        /// example it's becomes it''s. Null input returns null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Fills _joContactExisting through ref with the contact returned by AddContact, using the
        /// local name and job title for the given email address.
        /// </summary>
        private void AddContactIfNull(CloudData cloudData, ITGlueHelper glueHelper, ref JObject _joContactExisting,
            string techmail, long organizationId, bool exportContacts)
        {
            // Both conditions are evaluated because this is a non-short-circuit &. Nothing happens
            // when a contact was already supplied or exportContacts is false.
            if (_joContactExisting == null & exportContacts)
            {
                // Any database or AddContact exception below is swallowed. The ref value then
                // stays null, or keeps a contact already assigned before the failure.
                if (cloudData != null)
                {
                    // check in user db
                    try
                    {
                        DataTable uTbl = new DataTable();
                        // The first lookup is user rows labelled 'Users', matched on mail. Because
                        // of limit 1, the loop below runs at most once.
                        cloudData.db.GetDataTable("select * from user where Label = 'Users' and mail = '" + EscapeSqlValue(techmail) +
                                                  "' limit 1", ref uTbl);
                        if (uTbl.Rows.Count > 0)
                        {
                            foreach (DataRow dr in uTbl.Rows)
                            {
                                string usergivenName = SQLiteDatabase.GetStringFromDataRow(dr, "GivenName");
                                string userSurname = SQLiteDatabase.GetStringFromDataRow(dr, "SurName");
                                string userDisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                                string userJobTitle = SQLiteDatabase.GetStringFromDataRow(dr, "JobTitle");
                                _joContactExisting = glueHelper.AddContact(usergivenName, userSurname, userDisplayName,
                                    userJobTitle, techmail, organizationId);
                            }
                        }
                        else
                        {
                            // Reached only when no user has that mail. The same lookup is then
                            // tried against organization contacts.
                            DataTable uTbl2 = new DataTable();
                            cloudData.db.GetDataTable("select * from orgcontact where mail = '" + EscapeSqlValue(techmail) + "' limit 1",
                                ref uTbl2);
                            if (uTbl2.Rows.Count > 0)
                            {
                                foreach (DataRow dr in uTbl2.Rows)
                                {
                                    string usergivenName = SQLiteDatabase.GetStringFromDataRow(dr, "GivenName");
                                    string userSurname = SQLiteDatabase.GetStringFromDataRow(dr, "SurName");
                                    string userDisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                                    string userJobTitle = SQLiteDatabase.GetStringFromDataRow(dr, "JobTitle");
                                    _joContactExisting = glueHelper.AddContact(usergivenName, userSurname,
                                        userDisplayName, userJobTitle, techmail, organizationId);
                                }
                            }
                            else
                            {
                                // The last fallback treats techmail as a user principal name. If
                                // this also finds nothing, no contact is created and the ref value
                                // stays null.
                                DataTable uTbl3 = new DataTable();
                                cloudData.db.GetDataTable(
                                    "select * from user where Label = 'Users' and userprincipalname = '" + EscapeSqlValue(techmail) +
                                    "' limit 1", ref uTbl3);
                                if (uTbl3.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in uTbl3.Rows)
                                    {
                                        string usergivenName = SQLiteDatabase.GetStringFromDataRow(dr, "GivenName");
                                        string userSurname = SQLiteDatabase.GetStringFromDataRow(dr, "SurName");
                                        string userDisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                                        string userJobTitle = SQLiteDatabase.GetStringFromDataRow(dr, "JobTitle");
                                        _joContactExisting = glueHelper.AddContact(usergivenName, userSurname,
                                            userDisplayName, userJobTitle, techmail, organizationId);
                                    }
                                }

                                // else if can't find email, not a big deal, email wasn't used in doc anyway
                            }
                        }
                    }
                    catch (Exception uex)
                    {
                    }
                }
            }
        }

        #endregion
    }
}
