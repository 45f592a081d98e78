/*
 * Exports Microsoft cloud users and guest users to ITGlue as "MS Cloud User" and "MS Cloud Guest
 * User" flexible assets. Each method opens two bulk queues: a POST queue on the organization's
 * flexible_assets relationship for new records and a PATCH queue for changed ones. Both queues are
 * flushed at the end. Regular users take one of two paths: when field mapping is enabled for their
 * type, a FATMappingHelper built over the user lookups does the work; otherwise the method fetches
 * the existing assets, matches them by trimmed mail trait, builds the JSON by hand and queues a
 * PATCH only when the type manager reports a difference. Guest users always go through a mapping
 * helper, and any user without a best email is skipped.
 */
using ITGlueUtil;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        /// <summary>
        /// Loads per-user lookups from cloudData, then queues creates and updates for every user
        /// that has a best email. The mapping path is used when it is enabled for the MS Cloud User
        /// type; otherwise the manual path runs. ctm, data, azureData and savedServices are not
        /// read here.
        /// </summary>
        private void UpsertMSCloudUsers(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, String[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, ExportOptions options)
        {
            // Jobs for assets that already exist go here. The JSON built for them carries only the
            // asset id, not the organization or type id.
            var updateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            // Jobs for assets not yet in ITGlue go here. They are posted under the organization,
            // so each carries the organization id and type id.
            var newQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            // With mapping enabled, matching, field selection and queuing are all done by
            // FATMappingHelper.CreateRequest, using the lambdas registered below.
            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudUser, itgFatMappingsEnabled, fmslist))
            {
                // All of these lookups are keyed by user id. Only ids that are keys of the
                // display-name dictionary are exported, because the loop below walks those keys.
                Dictionary<String, String> usersIdDisplayNameDict = new Dictionary<String, String>();
                Dictionary<String, String> usersIdGivenNameDict = new Dictionary<String, String>();
                Dictionary<String, String> usersIdSurnameDict = new Dictionary<String, String>();
                Dictionary<String, String> usersIdJobTitleDict = new Dictionary<String, String>();
                Dictionary<String, String> usersIdMailDict = new Dictionary<String, String>();
                Dictionary<String, String> usersEmployeeIdDict = new Dictionary<String, String>();
                Dictionary<String, MicrosoftCloudLoginDate> usersIdLastSignInDate = new Dictionary<String, MicrosoftCloudLoginDate>();
                Dictionary<String, bool> usersIdEnabled = new Dictionary<String, bool>();
                Dictionary<String, String> usersIdUserPrincipalNameDict = new Dictionary<String, String>();

                // The user principal name dictionary is not passed by ref, but the same instance
                // is read later by GetBestEmail, so it holds whatever PopulateUsersTable puts in
                // it.
                MicrosoftCloudReportHelperNA.PopulateUsersTable(cloudData, ref usersIdDisplayNameDict, ref usersIdGivenNameDict, ref usersIdSurnameDict, ref usersIdJobTitleDict, ref usersIdMailDict, ref usersEmployeeIdDict, ref usersIdLastSignInDate, ref usersIdEnabled, true, usersIdUserPrincipalNameDict);

                HashSet<String> usersIdIsAdmin = new HashSet<String>();
                HashSet<String> usersIdIsGlobalAdmin = new HashSet<String>();
                // When admin ids cannot be loaded, both sets are set to null. The Admin and Global
                // Admin lambdas check for null, so every user then reports false instead of
                // failing.
                bool loadedIdToAdmin = MicrosoftCloudReportHelperNA.GetAdminUserIds(cloudData, ref usersIdIsAdmin, ref usersIdIsGlobalAdmin);
                if (!loadedIdToAdmin)
                {
                    usersIdIsAdmin = null;
                    usersIdIsGlobalAdmin = null;
                }

                // The result may be null. The MFA lambda guards against that and yields false.
                HashSet<String> usersIdIsMFA = MicrosoftCloudReportHelperNA.GetMFAUserIds(cloudData);

                // The Display Name lambda captures this variable instead of computing the email
                // itself. The loop assigns it before each CreateRequest, so it must be set first
                // or the contact lookup would use the previous user's email.
                String currentBestEmail = "";
                // Existing assets are matched on the Mail trait. Display Name becomes a contact
                // link: the email is looked up, and AddContactIfNull creates the contact only when
                // ExportContacts allows it. Last Login passes an empty string when the user has no
                // sign-in date.
                FATMappingHelper<String> mappingHelper = new FATMappingHelper<String>("MS Cloud User", fmslist, fatm, organizationId)
                    .WithMatchTrait("Mail", (id) => GetBestEmail(id, usersIdMailDict, usersIdUserPrincipalNameDict))
                    .WithFieldMappingToContactByEmail("Display Name", options.ExportContacts, (id) => currentBestEmail, (email) => { JObject contactObj = null; AddContactIfNull(cloudData, glueHelper, ref contactObj, email, organizationId, options.ExportContacts); return contactObj; })
                    .WithFieldMapping("Given Name", (id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, usersIdGivenNameDict))
                    .WithFieldMapping("Surname", (id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, usersIdSurnameDict))
                    .WithFieldMapping("Job Title", (id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, usersIdJobTitleDict))
                    .WithFieldMapping("Mail", (id) => GetBestEmail(id, usersIdMailDict, usersIdUserPrincipalNameDict))
                    .WithFieldMapping("Admin", (id) => usersIdIsAdmin != null && usersIdIsAdmin.Contains(id))
                    .WithFieldMapping("Global Admin", (id) => usersIdIsGlobalAdmin != null && usersIdIsGlobalAdmin.Contains(id))
                    .WithFieldMapping("MFA Enabled", (id) => usersIdIsMFA != null && usersIdIsMFA.Contains(id))
                    .WithFieldMapping("Enabled", (id) => usersIdEnabled != null && usersIdEnabled.ContainsKey(id) ? usersIdEnabled[id] : false)
                    .WithFieldMapping("Last Login", (id) => GetITGlueDateYYYYMMDD(usersIdLastSignInDate != null && usersIdLastSignInDate.ContainsKey(id) ? usersIdLastSignInDate[id].LoginDate.ToString() : ""));

                foreach (String id in usersIdDisplayNameDict.Keys)
                {
                    currentBestEmail = GetBestEmail(id, usersIdMailDict, usersIdUserPrincipalNameDict);
                    // Users with a null or empty best email are skipped, because Mail is the match
                    // trait and an empty value could not identify an asset.
                    if (!String.IsNullOrEmpty(currentBestEmail))
                    {
                        mappingHelper.CreateRequest(id, newQueue, updateQueue);
                    }
                }
            }
            else
            {
                // A negative id means the type is not installed in ITGlue. In that case it is
                // created from the type manager's definition, and the id is read from the "id"
                // field of the response.
                long msCloudUserTypeId = fatm.GetInstalledTypeId("MS Cloud User");
                if (msCloudUserTypeId < 0)
                {
                    msCloudUserTypeId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudUser))["id"]);
                }
                // Existing assets of this type are fetched once for the organization. Every user
                // is then matched against this array.
                JArray currentMSCloudUsers = glueHelper.GetFlexibleAssetByType(msCloudUserTypeId, organizationId);

                Dictionary<String, String> usersIdDisplayNameDict = new Dictionary<String, String>();
                Dictionary<String, String> usersIdGivenNameDict = new Dictionary<String, String>();
                Dictionary<String, String> usersIdSurnameDict = new Dictionary<String, String>();
                Dictionary<String, String> usersIdJobTitleDict = new Dictionary<String, String>();
                Dictionary<String, String> usersIdMailDict = new Dictionary<String, String>();
                Dictionary<String, String> usersEmployeeIdDict = new Dictionary<String, String>();
                Dictionary<String, MicrosoftCloudLoginDate> usersIdLastSignInDate = new Dictionary<String, MicrosoftCloudLoginDate>();
                Dictionary<String, bool> usersIdEnabled = new Dictionary<String, bool>();
                Dictionary<String, String> usersIdUserPrincipalNameDict = new Dictionary<String, String>();

                MicrosoftCloudReportHelperNA.PopulateUsersTable(cloudData, ref usersIdDisplayNameDict, ref usersIdGivenNameDict, ref usersIdSurnameDict, ref usersIdJobTitleDict, ref usersIdMailDict, ref usersEmployeeIdDict, ref usersIdLastSignInDate, ref usersIdEnabled, true, usersIdUserPrincipalNameDict);

                HashSet<String> usersIdIsAdmin = new HashSet<String>();
                HashSet<String> usersIdIsGlobalAdmin = new HashSet<String>();
                bool loadedIdToAdmin = MicrosoftCloudReportHelperNA.GetAdminUserIds(cloudData, ref usersIdIsAdmin, ref usersIdIsGlobalAdmin);
                if (!loadedIdToAdmin)
                {
                    usersIdIsAdmin = null;
                    usersIdIsGlobalAdmin = null;
                }

                HashSet<String> usersIdIsMFA = MicrosoftCloudReportHelperNA.GetMFAUserIds(cloudData);

                foreach (String id in usersIdDisplayNameDict.Keys)
                {
                    String mail = GetBestEmail(id, usersIdMailDict, usersIdUserPrincipalNameDict);
                    // A whitespace-only email is skipped here. The mapping branch tests only for
                    // null or empty.
                    if (!String.IsNullOrWhiteSpace(mail))
                    {
                        String givenName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, usersIdGivenNameDict);
                        String surname = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, usersIdSurnameDict);
                        String jobTitle = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, usersIdJobTitleDict);
                        // Each flag stays false when its source is null or the user id is absent.
                        // For example, a user missing from the MFA set exports mfa-enabled =
                        // false.
                        bool admin = false;
                        if (usersIdIsAdmin != null)
                            admin = usersIdIsAdmin.Contains(id) ? true : false;
                        bool globalAdmin = false;
                        if (usersIdIsGlobalAdmin != null)
                            globalAdmin = usersIdIsGlobalAdmin.Contains(id) ? true : false;
                        bool mfaEnabled = false;
                        if (usersIdIsMFA != null)
                            mfaEnabled = usersIdIsMFA.Contains(id) ? true : false;
                        bool enabled = false;
                        if (usersIdEnabled != null)
                        {
                            if (usersIdEnabled.ContainsKey(id))
                            {
                                enabled = usersIdEnabled[id] ? true : false;
                            }
                        }
                        // This stays empty when there is no sign-in date; it is passed that way to
                        // GetITGlueDateYYYYMMDD below.
                        string lastLogin = "";
                        if (usersIdLastSignInDate != null)
                        {
                            if (usersIdLastSignInDate.ContainsKey(id))
                            {
                                lastLogin = usersIdLastSignInDate[id].LoginDate.ToString();
                            }
                        }

                        // This is a linear scan over all existing assets for each user, so the
                        // cost grows with users times assets. The first asset whose mail trait
                        // matches is taken.
                        JObject msCloudUser = null;
                        try
                        {
                            foreach (var cmsCloudUser in currentMSCloudUsers)
                            {
                                string cmail = "";
                                try
                                {
                                    // The null-conditional chain leaves cmail null when
                                    // attributes, traits or mail is missing. If indexing throws,
                                    // the error is logged and cmail keeps "", which can never
                                    // equal a non-blank mail.
                                    cmail = cmsCloudUser["attributes"]?["traits"]?["mail"]?.ToString();
                                }
                                catch (Exception exx)
                                {
                                    glueHelper.Errors.Add($"Error searching mail for MS Cloud User: {exx}");
                                }
                                if (cmail != null && cmail.Trim() == mail.Trim())
                                {
                                    msCloudUser = (JObject)cmsCloudUser;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        { }
                        JObject newjson = new JObject();
                        newjson["type"] = "flexible-assets";
                        JObject attributesjson = new JObject();
                        // A create needs the organization and type ids. An update identifies the
                        // asset only by its existing id.
                        if (msCloudUser == null)
                        {
                            attributesjson["organization-id"] = organizationId;
                            attributesjson["flexible-asset-type-id"] = msCloudUserTypeId;
                        }
                        else
                        {
                            attributesjson["id"] = msCloudUser["id"];
                        }
                        JObject traitsjson = new JObject();

                        List<String> contacts = new List<string>();
                        if (!string.IsNullOrWhiteSpace(mail))
                        {
                            // First the contact is looked up by email. AddContactIfNull then gets
                            // a chance to fill it, and as a last step, when ExportContacts is set,
                            // a contact with empty name fields and just the email is created.
                            JObject contactObj = glueHelper.GetContactByEmail(mail, organizationId);
                            AddContactIfNull(cloudData, glueHelper, ref contactObj, mail, organizationId, options.ExportContacts);
                            if (contactObj == null && options.ExportContacts)
                            {
                                contactObj = glueHelper.AddContact("", "", "", "", mail, organizationId);
                            }
                            if (contactObj != null)
                            {
                                contacts.Add(contactObj["id"].ToString());
                            }
                        }

                        // At most one id is ever added, so display-name is set only when a contact
                        // was found or created; otherwise the trait is left out of the JSON.
                        if (contacts.Count == 1)
                        {
                            traitsjson["display-name"] = string.Join(",", contacts);
                        }
                        traitsjson["given-name"] = givenName;
                        traitsjson["surname"] = surname;
                        traitsjson["job-title"] = jobTitle;
                        traitsjson["mail"] = mail;
                        traitsjson["admin"] = admin;
                        traitsjson["global-admin"] = globalAdmin;
                        traitsjson["mfa-enabled"] = mfaEnabled;
                        traitsjson["enabled"] = enabled;
                        // The raw login date string is reformatted for ITGlue here; an empty
                        // string is passed through that conversion too.
                        traitsjson["last-login"] = GetITGlueDateYYYYMMDD(lastLogin);

                        attributesjson["traits"] = traitsjson;
                        newjson["attributes"] = attributesjson;
                        // Unmatched users are always posted. Matched ones are patched only when
                        // IsDifferent reports a change against the fetched asset, which avoids
                        // sending unchanged records.
                        if (msCloudUser == null)
                        {
                            newQueue.AddJob(new BulkJob(newjson));
                        }
                        else
                        {
                            if (fatm.IsDifferent(newjson, msCloudUser))
                            {
                                updateQueue.AddJob(new BulkJob(newjson));
                            }
                        }
                    }
                }
            }

            // Both branches reach this point, and queued jobs are sent here. New assets are
            // flushed before updates.
            newQueue.Flush();
            updateQueue.Flush();
        }

        /// <summary>
        /// Exports guest users through a FATMappingHelper. Unlike UpsertMSCloudUsers, it does not
        /// check whether mapping is enabled and has no manual path. ctm, data, azureData,
        /// savedServices and itgFatMappingsEnabled are not read.
        /// </summary>
        private void UpsertMSCloudGuestUsers(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, String[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, ExportOptions options)
        {
            var updateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            var newQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            // The constructor of MicrosoftCloudGuestUsersValues receives this dictionary.
            // GetGuestUserBestEmail then reads the same instance to choose an email for each guest
            // id.
            Dictionary<String, String> usersIdUserPrincipalNameDict = new Dictionary<String, String>();
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv = new MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues(cloudData, usersIdUserPrincipalNameDict);

            // Captured by the Display Name lambda, as in the user export. It is assigned before
            // each CreateRequest so the contact lookup uses the current guest's email.
            String currentBestEmail = "";
            // Every field getter reads from mcguv for the given guest id. Mail is both the match
            // trait and a mapped field, so matching and output use the same chosen email.
            FATMappingHelper<String> mappingHelper = new FATMappingHelper<String>("MS Cloud Guest User", fmslist, fatm, organizationId)
                .WithMatchTrait("Mail", (id) => GetGuestUserBestEmail(id, mcguv, usersIdUserPrincipalNameDict))
                .WithFieldMappingToContactByEmail("Display Name", options.ExportContacts, (id) => currentBestEmail, (email) => { JObject contactObj = null; AddContactIfNull(cloudData, glueHelper, ref contactObj, email, organizationId, options.ExportContacts); return contactObj; })
                .WithFieldMapping("Given Name", (id) => GetGuestUserGivenName(id, mcguv))
                .WithFieldMapping("Surname", (id) => GetGuestUserSurname(id, mcguv))
                .WithFieldMapping("Job Title", (id) => GetGuestUserJobTitle(id, mcguv))
                .WithFieldMapping("Mail", (id) => GetGuestUserBestEmail(id, mcguv, usersIdUserPrincipalNameDict))
                .WithFieldMapping("Admin", (id) => GetGuestUserIsAdmin(id, mcguv))
                .WithFieldMapping("Global Admin", (id) => GetGuestUserIsGlobalAdmin(id, mcguv))
                .WithFieldMapping("MFA Enabled", (id) => GetGuestUserIsMFA(id, mcguv))
                .WithFieldMapping("Enabled", (id) => GetGuestUserIsEnabled(id, mcguv))
                .WithFieldMapping("Last Login", (id) => GetGuestUserLastLoginItgDateFormatted(id, mcguv));

            // Only ids present as keys of GuestUserIdAndDataDict are exported. Guests with a null
            // or empty best email are skipped below.
            foreach (String id in mcguv.GuestUserIdAndDataDict.Keys)
            {
                currentBestEmail = GetGuestUserBestEmail(id, mcguv, usersIdUserPrincipalNameDict);
                if (!String.IsNullOrEmpty(currentBestEmail))
                {
                    mappingHelper.CreateRequest(id, newQueue, updateQueue);
                }
            }

            // Any create and update jobs still queued are sent here. A run with no guests, or no
            // guests with an email, reaches this point with nothing queued.
            newQueue.Flush();
            updateQueue.Flush();
        }
    }
}
