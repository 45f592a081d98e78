/*
 * Builds the HIPAA security exception worksheet, a survey of free-form topics that ask the client
 * to justify findings such as generic accounts, stale or never-expiring passwords, missing
 * anti-virus, weak group policy and unprotected ePHI. Generate makes the worksheet by delegating
 * its content to HIPAACompensatingControlWorksheet.Generate, then sets its name and sort order.
 * The public helpers read answered worksheets, which come either as tabular surveys (Table topics
 * whose rows carry cells and tags) or as one topic per item with choices. GetComputersFromSurveys
 * feeds GetLogonEventDictionary, whose user-to-computer map feeds GetAccessTopics. The private
 * builders each return one Category of FreeForm topics, and AddCategory keeps a category only when
 * it has topics.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.Survey.Builders.Hipaa.BrivoLor
{
    using Survey = global::NetworkAssessment.Survey.Model.Survey;

    /// <summary>
    /// Holds only static methods and keeps no state between calls, so every list or dictionary a
    /// method works on is either created inside it or passed in by the caller.
    /// </summary>
    public class SecurityExceptionWorksheetBuilder
    {
        /// <summary>
        /// Returns each ePHI computer as "&lt;category id&gt;\&lt;topic name&gt;", in first-seen
        /// order and without duplicates. A Table topic counts when any of its rows has more than
        /// five cells and cell 5 reads exactly "Has ePHI". Any other topic counts when one of its
        /// selected choices is labelled "Has ePHI". With category id CORP and topic PC01 the entry
        /// is "CORP\PC01", the form GetLogonEventDictionary splits back apart.
        /// </summary>
        public static List<string> GetComputersFromSurveys( List<Survey> computerSurveys )
        {
            List<string> computers = new List<string>();
            // Surveys, categories and topics are walked in the order given, so the returned list
            // follows that order.
            foreach( Survey survey in computerSurveys )
            {
                foreach( Category category in survey.Categories )
                {
                    // The category id, not its display name, becomes the prefix of every computer
                    // name built below.
                    string categoryName = category.Id;
                    foreach( Topic top in category.Topics )
                    {
                        if( top.Style == SurveyHelper.TopicStyle.Table )
                        {
                            // A Table topic with no table or no rows contributes nothing rather
                            // than throwing.
                            if( top.Table != null && top.Table.Rows != null )
                            {
                                foreach( InformTableRow row in top.Table.Rows )
                                {
                                    // Rows of five cells or fewer cannot hold the ePHI column at
                                    // index 5 and are skipped; a null cell value reads as an empty
                                    // string, so it never matches.
                                    if( row.Cells != null && row.Cells.Count > 5 )
                                    {
                                        String entry = row.Cells[5].Value?.ToString() ?? "";
                                        // The comparison is exact and case-sensitive, so "has
                                        // ephi" would not count.
                                        if( entry == "Has ePHI" )
                                        {
                                            // The name comes from the topic, not the row, so
                                            // several ePHI rows under one topic all yield the same
                                            // entry and the Contains check keeps just one.
                                            String computerName = categoryName + "\\" + top.Name;
                                            if( !computers.Contains( computerName ) )
                                            {
                                                computers.Add( computerName );
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-table topics are matched on the selected choice label; choices
                            // that are not selected are ignored even when labelled "Has ePHI".
                            foreach( Choice choice in top.Choices )
                            {
                                if( choice.Selected )
                                {
                                    if( choice.Label == "Has ePHI" )
                                    {
                                        String computerName = categoryName + "\\" + top.Name;
                                        if( !computers.Contains( computerName ) )
                                        {
                                            computers.Add( computerName );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return computers;
        }

        /// <summary>
        /// Appends user ids to the five caller-owned lists instead of returning a result, so
        /// callers pass the lists in and read them afterwards; an id already present in a list is
        /// not added again. Table rows are read by cell 0 (account name), cell 4 (classification)
        /// and Tags (0 = id, 2 = scope). Non-table topics use their own name, selected choices and
        /// Tags the same way. Conversion and index failures are swallowed per row, so a malformed
        /// row is skipped for that purpose and the scan continues.
        /// </summary>
        public static void GetUserIdsFromSurveys( List<Survey> userSurveys, List<int> userids, List<int> adminids, List<int> localFormerEmployeeIds, List<int> formerVendorIds,
                                                  List<int> localFormerVendorIds )
        {
            foreach( Survey survey in userSurveys )
            {
                foreach( Category category in survey.Categories )
                {
                    string categoryName = category.Id;
                    foreach( Topic top in category.Topics )
                    {
                        if( top.Style == SurveyHelper.TopicStyle.Table )
                        {
                            if( top.Table != null && top.Table.Rows != null )
                            {
                                foreach( InformTableRow row in top.Table.Rows )
                                {
                                    // The administrator check needs only cell 0; a row whose tags
                                    // are missing throws inside the try and is simply not recorded
                                    // as an administrator.
                                    if( row.Cells != null && row.Cells.Count > 0 )
                                    {
                                        try
                                        {
                                            String accountName = row.Cells[0].Value?.ToString() ?? "";
                                            int userId = Convert.ToInt32( row.Tags[ 0 ] );
                                            // The account name is upper-cased first, so
                                            // "Administrator" and "administrator" both match,
                                            // while a name such as "Administrator2" does not.
                                            if( accountName.ToUpper() == "ADMINISTRATOR" )
                                            {
                                                try
                                                {
                                                    if( !adminids.Contains( userId ) )
                                                    {
                                                        adminids.Add( userId );
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                        catch( Exception )
                                        {
                                        }
                                    }

                                    // The classification at cell 4 needs at least five cells and a
                                    // non-empty tag list. This block runs independently of the
                                    // administrator check above, so one row can feed both adminids
                                    // and userids.
                                    if( row.Cells != null && row.Cells.Count > 4 && row.Tags != null && row.Tags.Count > 0 )
                                    {
                                        String entry = row.Cells[4].Value?.ToString() ?? "";
                                        // Any classification other than the two ePHI-authorization
                                        // labels, including an empty cell or "Former Employee",
                                        // puts the id into userids when its scope tag is USER;
                                        // rows scoped LOCAL or NO DOMAIN are left out.
                                        if( entry != "Employee - ePHI authorization" && entry != "Vendor - ePHI authorization" )
                                        {
                                            try
                                            {
                                                // Tags[2] is read with only Count > 0 guaranteed; a
                                                // row with fewer than three tags throws here and the
                                                // catch skips it.
                                                string accountDomain = row.Tags[ 2 ]?.ToString() ?? "";
                                                int userId = Convert.ToInt32( row.Tags[ 0 ] );
                                                if( !userids.Contains( userId ) && accountDomain == "USER" )
                                                {
                                                    userids.Add( userId );
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else if( entry == "Former Employee" )
                                        {
                                            if( row.Tags != null && row.Tags.Count > 2 )
                                            {
                                                try
                                                {
                                                    int userId = Convert.ToInt32( row.Tags[ 0 ] );
                                                    string accountDomain = row.Tags[ 2 ]?.ToString() ?? "";
                                                    if( !localFormerEmployeeIds.Contains( userId ) && accountDomain == "LOCAL" )
                                                    {
                                                        localFormerEmployeeIds.Add( userId );
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                        else if( entry == "Former Vendor" )
                                        {
                                            if( row.Tags != null && row.Tags.Count > 2 )
                                            {
                                                try
                                                {
                                                    int userId = Convert.ToInt32( row.Tags[ 0 ] );
                                                    string accountDomain = row.Tags[ 2 ]?.ToString() ?? "";
                                                    if( !formerVendorIds.Contains( userId ) && accountDomain == "USER" )
                                                    {
                                                        formerVendorIds.Add( userId );
                                                    }

                                                    if( !localFormerVendorIds.Contains( userId ) && accountDomain == "LOCAL" )
                                                    {
                                                        localFormerVendorIds.Add( userId );
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For a non-table topic the topic itself names the account, so an
                            // ADMINISTRATOR topic (any case) contributes its Tags[0] id to
                            // adminids.
                            if( top.Name.ToUpper() == "ADMINISTRATOR" )
                            {
                                if( top.Tags != null && top.Tags.Count > 0 )
                                {
                                    try
                                    {
                                        int userId = Convert.ToInt32( top.Tags[ 0 ] );
                                        if( !adminids.Contains( userId ) )
                                        {
                                            adminids.Add( userId );
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            // Every selected choice is tested, so a topic with several selected
                            // choices is evaluated once per choice; the Contains guards keep its
                            // id from being added twice.
                            foreach( Choice choice in top.Choices )
                            {
                                if( choice.Selected )
                                {
                                    // Same rule as for table rows: a selected choice other than
                                    // the two ePHI-authorization labels adds the id to userids
                                    // when Tags[2] is USER.
                                    if( choice.Label != "Employee - ePHI authorization" && choice.Label != "Vendor - ePHI authorization" )
                                    {
                                        // Non-table topics need at least three tags before any
                                        // conversion, so short tag lists are skipped without
                                        // raising an exception.
                                        if( top.Tags != null && top.Tags.Count > 2 )
                                        {
                                            try
                                            {
                                                int userId = Convert.ToInt32( top.Tags[ 0 ] );
                                                string accountDomain = top.Tags[ 2 ];
                                                if( !userids.Contains( userId ) && accountDomain == "USER" )
                                                {
                                                    userids.Add( userId );
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    else if( choice.Label == "Former Employee" )
                                    {
                                        if( top.Tags != null && top.Tags.Count > 2 )
                                        {
                                            try
                                            {
                                                int userId = Convert.ToInt32( top.Tags[ 0 ] );
                                                string accountDomain = top.Tags[ 2 ];
                                                if( !localFormerEmployeeIds.Contains( userId ) && accountDomain == "LOCAL" )
                                                {
                                                    localFormerEmployeeIds.Add( userId );
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    else if( choice.Label == "Former Vendor" )
                                    {
                                        if( top.Tags != null && top.Tags.Count > 2 )
                                        {
                                            try
                                            {
                                                int userId = Convert.ToInt32( top.Tags[ 0 ] );
                                                string accountDomain = top.Tags[ 2 ];
                                                if( !formerVendorIds.Contains( userId ) && accountDomain == "USER" )
                                                {
                                                    formerVendorIds.Add( userId );
                                                }

                                                if( !localFormerVendorIds.Contains( userId ) && accountDomain == "LOCAL" )
                                                {
                                                    localFormerVendorIds.Add( userId );
                                                }
                                            }
                                            catch
                                            {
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

        /// <summary>
        /// Turns the user-to-computer map from GetLogonEventDictionary into POTENTIALUSERS topics:
        /// one for each computer name found for each computer id in a requested user's list. Users
        /// with no entry in the map produce no topics. The topic name is "&lt;user
        /// domain&gt;\&lt;user name&gt; accessing &lt;computer domain&gt;\&lt;computer name&gt;",
        /// and Tags hold the user id followed by the computer id.
        /// </summary>
        public static List<Topic> GetAccessTopics( Dictionary<int, List<int>> logonEventDictionary, List<int> userids, AssessmentData ad )
        {
            List<Topic> accessTopics = new List<Topic>();
            // Users are processed in the order of userids, so topics are grouped by user in that
            // order.
            foreach( int userId in userids )
            {
                // The user record and its domain name are looked up once per user id, before that
                // user's computer list is walked.
                User user = ad.GetUserById( userId );
                string userDomain = ad.GetDomainNameForUserId( userId );
                List<int> computerIds = new List<int>();
                if( logonEventDictionary.ContainsKey( userId ) )
                {
                    computerIds = logonEventDictionary[ userId ];
                }

                // The list is used as built, so a computer id that appears twice (two logon events
                // on the same machine) yields two topics.
                foreach( int id in computerIds )
                {
                    // GetComputers takes a where-clause fragment and returns name-to-id pairs;
                    // each name returned for this id becomes its own topic.
                    Dictionary<string, int> dictionary = ad.GetComputers( "id = " + id.ToString() );

                    foreach( string computerName in dictionary.Keys )
                    {
                        // The computer's domain is resolved from the computer id, separately from
                        // the user's domain.
                        string computerDomain = ad.GetDomainNameForComputerId( id, false );
                        Topic accessTopic = new Topic()
                        {
                            Id = "POTENTIALUSERS",
                            Name = userDomain + "\\" + user.UserName + " accessing " + computerDomain + "\\" + computerName, Instructions = "Enter reason the user access is not a security risk.",
                            Style = SurveyHelper.TopicStyle.FreeForm,
                            Tags = new List<string>() { userId.ToString() ?? "", id.ToString() ?? "" }
                        };

                        accessTopics.Add( accessTopic );
                    }
                }
            }

            return accessTopics;
        }

        /// <summary>
        /// Heuristic for accounts that do not look tied to one person. An empty name or display
        /// name returns false at once. ADMINISTRATOR or ADMIN (any case) is generic; otherwise the
        /// display name is split on single spaces and counts as generic when it has one part or its
        /// first two parts are equal (case-sensitive). A generic verdict is then replaced by
        /// firstName == lastName whenever both are non-empty, while a non-generic verdict is never
        /// changed.
        /// </summary>
        private static bool IsGeneric( string name, string displayName, string firstName, string lastName )
        {
            bool generic = false;
            if( string.IsNullOrEmpty( name ) || string.IsNullOrEmpty( displayName ) )
            {
                return generic;
            }

            if( name.ToUpper() == "ADMINISTRATOR" )
            {
                generic = true;
            }
            else if( name.ToUpper() == "ADMIN" )
            {
                generic = true;
            }
            else
            {
                // Split(' ') keeps empty parts: "Reception" gives one part and is generic, "John
                // Smith" gives two different parts and is not, and "Reception " with a trailing
                // space gives "Reception" and "" and is not generic either.
                string[] dnParts = displayName.Split( ' ' );
                if( dnParts.Length < 2 )
                {
                    generic = true;
                }
                else if( dnParts[ 0 ] == dnParts[ 1 ] )
                {
                    generic = true;
                }
            }

            if( generic )
            {
                // Worked case: display name "Desk Desk" has equal parts and is generic, but first
                // name "Front" with last name "Desk" turns the result false. Name "admin" with
                // first and last both "Admin" stays true, and with either name empty it also stays
                // true.
                if( !string.IsNullOrEmpty( firstName ) && !string.IsNullOrEmpty( lastName ) )
                {
                    generic = ( firstName == lastName );
                }
            }

            return generic;
        }

        /// <summary>
        /// Produces the security exception worksheet by passing the inputs, in that method's
        /// parameter order, to HIPAACompensatingControlWorksheet.Generate, then overwriting the
        /// title with HipaaConstants.TITLE_SECURITYEXCEPTION and the sort order with 4005. The
        /// survey returned is the one that call built.
        /// </summary>
        public static Survey Generate( List<Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans,
                                       string[] savedServices )
        {
            List<Survey> computerSurveys = new List<Survey>();
            List<Survey> shareSurveys = new List<Survey>();
            List<Survey> userSurveys = new List<Survey>();

            Survey worksheet = HIPAACompensatingControlWorksheet.Generate( ad, sa, wifiScans, surveys, openVasBuilder, savedServices );
            // Name and SortOrder are set after the call, so they replace whatever the delegated
            // generator assigned.
            worksheet.Name = HipaaConstants.TITLE_SECURITYEXCEPTION;
            worksheet.SortOrder = 4005;
            return worksheet;
        }

        /// <summary>
        /// Appends the category only when it has at least one topic, so a builder that found
        /// nothing leaves no empty section in the survey.
        /// </summary>
        private static void AddCategory( Survey survey, Category category )
        {
            if( category.Topics.Count > 0 )
            {
                survey.Categories.Add( category );
            }
        }

        /// <summary>
        /// Builds category c1 of GENERIC topics for domain and local accounts that look generic. It
        /// first reads the user identification worksheet for accounts classified Service Account or
        /// Generic Account. It then lists every enabled domain user that IsGeneric or that
        /// classification marks as generic, skipping classified service accounts, and finally adds
        /// each LOCAL generic account by its computer. Domain topics carry Tags [user id, USER] and
        /// local ones [local account id, LOCAL].
        /// </summary>
        private static Category GetPotentialGenericAccounts( AssessmentData ad, Dictionary<int, List<int>> logonEventDictionary, Survey userIdentificationWorksheet )
        {
            Category category = new Category()
            {
                Enabled = true,
                Name = "Potential Generic Accounts",
                Id = "c1"
            };

            // serviceAccountUserIds and serviceAccountNames are parallel lists, as are
            // domainGenericIds and genericAccountNames. Each pair is appended together and only
            // when the id is new, so index i in one list names the entry at index i in the other.
            List<int> serviceAccountUserIds = new List<int>();
            List<int> domainGenericIds = new List<int>();
            List<int> localGenericUserIds = new List<int>();
            List<string> serviceAccountNames = new List<string>();
            List<string> genericAccountNames = new List<string>();

            // IsSurveyTabular decides which of the two worksheet layouts to read; both branches
            // fill the same five lists.
            bool tabular = SurveyHelper.IsSurveyTabular( userIdentificationWorksheet );

            if( tabular )
            {
                // A null worksheet or category list reads as no classifications, leaving only the
                // IsGeneric heuristic to select domain users.
                if( userIdentificationWorksheet != null && userIdentificationWorksheet.Categories != null )
                {
                    foreach( Category cat in userIdentificationWorksheet.Categories )
                    {
                        if( cat.Topics != null )
                        {
                            foreach( Topic topic in cat.Topics )
                            {
                                if( topic.Style == SurveyHelper.TopicStyle.Table )
                                {
                                    if( topic.Table != null && topic.Table.Rows != null )
                                    {
                                        foreach( InformTableRow row in topic.Table.Rows )
                                        {
                                            if( row.Cells != null && row.Cells.Count > 4 )
                                            {
                                                // Cell 4 holds the user classification and cell 0
                                                // the account name, which is stored next to the id
                                                // for the name check further down.
                                                string selection = row.Cells[ 4 ].Value?.ToString() ?? "";
                                                string userName = row.Cells[ 0 ].Value?.ToString() ?? "";
                                                if( selection == "Service Account" && row.Tags.Count > 0 )
                                                {
                                                    int id = Convert.ToInt32( row.Tags[ 0 ] );
                                                    if( !serviceAccountUserIds.Contains( id ) )
                                                    {
                                                        serviceAccountUserIds.Add( id );
                                                        serviceAccountNames.Add( userName );
                                                    }
                                                }

                                                if( selection == "Generic Account" && row.Tags.Count > 0 )
                                                {
                                                    int id = Convert.ToInt32( row.Tags[ 0 ] );
                                                    // Generic rows whose scope tag (index 2) is LOCAL go
                                                    // only to localGenericUserIds, and the continue
                                                    // skips the domain lists. That list has no duplicate
                                                    // guard, so a repeated local row produces a repeated
                                                    // topic.
                                                    if( row.Tags.Count > 2 )
                                                    {
                                                        if( row.Tags[ 2 ].ToString() == "LOCAL" )
                                                        {
                                                            localGenericUserIds.Add( id );
                                                            continue;
                                                        }
                                                    }

                                                    // Rows with fewer than three tags, or with a scope
                                                    // other than LOCAL, are treated as domain generic
                                                    // accounts.
                                                    if( !domainGenericIds.Contains( id ) )
                                                    {
                                                        domainGenericIds.Add( id );
                                                        genericAccountNames.Add( userName );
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
            else
            {
                // Non-tabular layout: each USERIDENTIFICATION topic is one account, its Response
                // is the classification and its Name the account name.
                foreach( Topic topic in SurveyHelper.GetTopicWithId( userIdentificationWorksheet, "USERIDENTIFICATION" ) )
                {
                    // Response must equal the classification text exactly, with no case folding.
                    if( topic.Response == "Service Account" && topic.Tags.Count > 0 )
                    {
                        int id = Convert.ToInt32( topic.Tags[ 0 ] );
                        if( !serviceAccountUserIds.Contains( id ) )
                        {
                            serviceAccountUserIds.Add( id );
                            serviceAccountNames.Add( topic.Name );
                        }
                    }

                    if( topic.Response == "Generic Account" && topic.Tags.Count > 0 )
                    {
                        int id = Convert.ToInt32( topic.Tags[ 0 ] );
                        if( topic.Tags.Count > 2 )
                        {
                            if( topic.Tags[ 2 ] == "LOCAL" )
                            {
                                localGenericUserIds.Add( id );
                                continue;
                            }
                        }

                        if( !domainGenericIds.Contains( id ) )
                        {
                            domainGenericIds.Add( id );
                            genericAccountNames.Add( topic.Name );
                        }
                    }
                }
            }

            // Only enabled users of each domain are considered; a domain with none is skipped.
            foreach( SqlDomain domain in ad.GetDomains() )
            {
                List<User> users = ad.GetEnabledUsersForDomain( domain.id );
                if( users.Count > 0 )
                {
                    foreach( User user in users )
                    {
                        // A user is exempt only when both the id and the stored account name match
                        // a classified service account; a matching id under a different name is
                        // still tested.
                        int index = serviceAccountUserIds.IndexOf( user.Id );
                        if( index >= 0 && serviceAccountNames[ index ] == user.UserName )
                        {
                            continue;
                        }

                        int xindex = domainGenericIds.IndexOf( user.Id );
                        // Either test makes a topic: the IsGeneric heuristic, or a Generic Account
                        // classification whose stored name equals the current user name. Example:
                        // user "scanner" with display name "Scanner" has a one-part display name
                        // and so is generic, unless first and last names are both present and
                        // differ.
                        if( IsGeneric( user.UserName, user.DisplayName, user.FirstName, user.LastName ) || ( xindex >= 0 && genericAccountNames[ xindex ] == user.UserName ) )
                        {
                            string name = domain.name + "\\" + user.UserName;
                            // The topic is named "<domain name>\<user name>", starts with Checked
                            // false, and its Tags mark it as a domain (USER) account.
                            Topic topic = new Topic() {
                                Name = name,
                                Id = "GENERIC",
                                Instructions = "Enter reason the Generic account is not a security risk.",
                                Checked = false,
                                Style = SurveyHelper.TopicStyle.FreeForm,
                                Tags = new List<string>() { user.Id.ToString() ?? "", "USER" }
                            };

                            category.Topics.Add( topic );
                        }
                    }
                }
            }

            // Computer names are fetched once as an id-to-name map and reused for every local
            // account below.
            var computerNames = ad.GetAllComputerNames();
            foreach( int id in localGenericUserIds )
            {
                LocalAccount localUser = ad.GetLocalAccountById( id );
                // A local id with no matching account is logged and skipped rather than stopping
                // the category.
                if( localUser == null )
                {
                    ReportLogger.Log( "Error getting genric local account.  No account matching id: " + id.ToString() );
                    continue;
                }

                // Local accounts are shown as "<computer>\<account>" when their computer id is in
                // the map, otherwise as the bare account name.
                string computerName = computerNames.ContainsKey( localUser.ComputerId ) ? computerNames[ localUser.ComputerId ] + "\\" + localUser.Name : localUser.Name;
                Topic topic = new Topic() {
                    Name = computerName,
                    Id = "GENERIC",
                    Instructions = "Enter reason the Generic account is not a security risk.",
                    Checked = false,
                    Style = SurveyHelper.TopicStyle.FreeForm,
                    Tags = new List<string>() { localUser.Id.ToString() ?? "", "LOCAL" }
                };
                category.Topics.Add( topic );
            }

            return category;
        }

        /// <summary>
        /// Builds category c2 from GetAccessTopics, so its topics are the POTENTIALUSERS entries
        /// for the given user ids and the computers each one logged on to, as recorded in
        /// logonEventDictionary.
        /// </summary>
        private static Category GetPotentialEphiAccessCategory( AssessmentData ad, List<string> computers, List<int> userids, Dictionary<int, List<int>> logonEventDictionary )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Potential ePHI Access",
                Id = "c2"
            };

            // short domain name to name
            Dictionary<string, string> shortToLongNames = new Dictionary<string, string>();
            foreach( SqlDomain domain in ad.GetDomains() )
            {
                if( !shortToLongNames.ContainsKey( domain.ShortName ) )
                {
                    shortToLongNames.Add( domain.ShortName, domain.name );
                }
            }

            // The access topics keep the order GetAccessTopics returns: by userids order, then by
            // each user's computer list.
            List<Topic> accessTopics = GetAccessTopics( logonEventDictionary, userids, ad );
            category.Topics.AddRange( accessTopics );

            return category;
        }

        /// <summary>
        /// Maps each user id to the ids of the computers where logon events were recorded for it,
        /// reading events only for the computers named in the list. One entry is added per event,
        /// so the lists keep repeats and the order in which events were returned.
        /// </summary>
        public static Dictionary<int, List<int>> GetLogonEventDictionary( AssessmentData ad, List<string> computers )
        {
            List<LogonEvent> logonEvents = new List<LogonEvent>();
            foreach( string computerDisplayName in computers )
            {
                // assumes the computer display name is NED group + "\\" + computer name
                String[] splits = computerDisplayName.Split( '\\' );
                // Example: "CORP\PC01" yields OU "CORP" and computer "PC01"; "PC01" alone yields
                // an empty OU; "A\B\C" uses only "A" and "B".
                string ouName = "";
                string computerName = "";
                if( splits.Length > 1 )
                {
                    ouName = splits[ 0 ];
                    computerName = splits[ 1 ];
                }
                else if( splits.Length == 1 )
                {
                    computerName = splits[ 0 ];
                }

                List<LogonEvent> events = new List<LogonEvent>();
                // Events for each computer are gathered into a fresh list through the ref
                // parameter and then appended, so the combined list follows the order of the input
                // names.
                ad.GetLogonEventsForComputer( ouName, computerName, ref events );
                logonEvents.AddRange( events );
            }

            // User ids become keys in the order they are first seen among the events.
            Dictionary<int, List<int>> logonEventDictionary = new Dictionary<int, List<int>>();
            foreach( LogonEvent ev in logonEvents )
            {
                // The user is resolved from the logon event id, one lookup per event; all events
                // that resolve to the same id share one list.
                int userId = ad.GetUserIdFromLogonEventId( ev.Id );
                if( !logonEventDictionary.ContainsKey( userId ) )
                {
                    logonEventDictionary.Add( userId, new List<int>() );
                }

                logonEventDictionary[ userId ].Add( ev.ComputerId );
            }

            return logonEventDictionary;
        }

        /// <summary>
        /// Builds the Potential ePHI Share Access category, which has no Id set. It needs at least
        /// one share survey and one user survey and reads only the first of each. Shares marked Has
        /// ePHI are collected by name, users with any "no ePHI" classification are collected by
        /// account name, and every trustee of an ePHI share whose name ends with one of those
        /// account names becomes an SE_1401 topic.
        /// </summary>
        private static Category GetPotentialEphiShareAccessCategory( AssessmentData ad, List<Survey> shareSurveys, List<Survey> userSurveys )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Potential ePHI Share Access"
            };

            // With either survey list empty the category is returned with no topics.
            if( shareSurveys.Count > 0 && userSurveys.Count > 0 )
            {
                Survey shareWorkSheet = shareSurveys[ 0 ];
                Survey userWorkSheet = userSurveys[ 0 ];
                List<string> ephiShareNames = new List<string>();
                // The share worksheet is either tabular, with the ePHI answer in cell 2 of a row,
                // or one SHARE topic per share with a selected choice.
                bool shareTabular = SurveyHelper.IsSurveyTabular( shareWorkSheet );
                if( shareTabular )
                {
                    foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( shareWorkSheet, SurveyHelper.TopicStyle.Table ) )
                    {
                        if( topic.Table != null && topic.Table.Rows != null )
                        {
                            foreach( InformTableRow row in topic.Table.Rows )
                            {
                                if( row.Cells != null && row.Cells.Count > 2 )
                                {
                                    string phi = row.Cells[ 2 ].ToString();
                                    if( phi == "Has ePHI" )
                                    {
                                        // The topic name is used as the share name; several ePHI
                                        // rows under one topic add that name more than once, and
                                        // each copy is processed later.
                                        ephiShareNames.Add( topic.Name );
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach( Topic topic in SurveyHelper.GetTopicWithId( shareWorkSheet, "SHARE" ) )
                    {
                        if( topic.GetSelectedChoice() == "Has ePHI" )
                        {
                            ephiShareNames.Add( topic.Name );
                        }
                    }
                }

                // genericUserNames holds bare account names without a domain, and trustees are
                // later matched against them by suffix.
                List<string> genericUserNames = new List<string>();
                List<string> groupNames = new List<string>();
                Dictionary<int, List<Group>> groupDictionary = new Dictionary<int, List<Group>>();
                bool tabular = SurveyHelper.IsSurveyTabular( userWorkSheet );
                if( tabular )
                {
                    foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( userWorkSheet, SurveyHelper.TopicStyle.Table ) )
                    {
                        foreach( InformTableRow row in topic.Table.Rows )
                        {
                            if( row.Cells != null && row.Cells.Count > 4 )
                            {
                                string selection = row.Cells[ 4 ].ToString();
                                // The classification is upper-cased and searched for "NO EPHI"
                                // anywhere, so "Employee - no ePHI authorization" and "Vendor - no
                                // ePHI authorization" both qualify.
                                if( selection.ToUpper().Contains( "NO EPHI" ) )
                                {
                                    if( row.Tags.Count > 0 )
                                    {
                                        try
                                        {
                                            int userId = Convert.ToInt32( row.Tags[ 0 ] );
                                            User user = ad.GetUserById( userId );
                                            genericUserNames.Add( user.UserName );
                                            List<Group> groups = new List<Group>();
                                            // Groups are fetched once per domain and cached in
                                            // groupDictionary, so users from the same domain reuse
                                            // one GetGroupsForDomain result.
                                            if( groupDictionary.ContainsKey( user.DomainId ) )
                                            {
                                                groups = groupDictionary[ user.DomainId ];
                                            }
                                            else
                                            {
                                                groups = ad.GetGroupsForDomain( user.DomainId );
                                                groupDictionary.Add( user.DomainId, groups );
                                            }

                                            foreach( Group group in groups )
                                            {
                                                foreach( User gu in group.Members )
                                                {
                                                    if( gu.Id == userId )
                                                    {
                                                        // Each group that lists the user as a member is
                                                        // recorded once as "<OU in upper case>\<group
                                                        // name>".
                                                        string groupName = group.Ou.ToUpper() + "\\" + group.Name;
                                                        if( !groupNames.Contains( groupName ) )
                                                        {
                                                            groupNames.Add( groupName );
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch( Exception ex )
                                        {
                                            // A failed id conversion or lookup is logged and only
                                            // that row is skipped.
                                            ReportLogger.Log( "Error adding category: " + ex );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach( Topic topic in SurveyHelper.GetTopicWithId( userWorkSheet, "USERIDENTIFICATION" ) )
                    {
                        // Non-tabular user worksheet: the selected choice of each
                        // USERIDENTIFICATION topic plays the part of cell 4.
                        if( topic.GetSelectedChoice().ToUpper().Contains( "NO EPHI" ) )
                        {
                            if( topic.Tags.Count > 0 )
                            {
                                try
                                {
                                    int userId = Convert.ToInt32( topic.Tags[ 0 ] );
                                    User user = ad.GetUserById( userId );
                                    genericUserNames.Add( user.UserName );
                                    List<Group> groups = new List<Group>();
                                    if( groupDictionary.ContainsKey( user.DomainId ) )
                                    {
                                        groups = groupDictionary[ user.DomainId ];
                                    }
                                    else
                                    {
                                        groups = ad.GetGroupsForDomain( user.DomainId );
                                        groupDictionary.Add( user.DomainId, groups );
                                    }

                                    foreach( Group group in groups )
                                    {
                                        foreach( User gu in group.Members )
                                        {
                                            if( gu.Id == userId )
                                            {
                                                string groupName = group.Ou.ToUpper() + "\\" + group.Name;
                                                if( !groupNames.Contains( groupName ) )
                                                {
                                                    groupNames.Add( groupName );
                                                }
                                            }
                                        }
                                    }
                                }
                                catch( Exception ex )
                                {
                                    ReportLogger.Log( "Error adding category: " + ex );
                                }
                            }
                        }
                    }
                }

                foreach( string shareName in ephiShareNames )
                {
                    // Each ePHI share name is resolved to its share record; unknown names and
                    // shares without a trustee list add nothing.
                    Share share = ad.GetShareForSharename( shareName );
                    if( share != null && share.TrusteeList != null )
                    {
                        foreach( Trustee trustee in share.TrusteeList )
                        {
                            bool found = false;
                            foreach( string name in genericUserNames )
                            {
                                // Matching is a case-sensitive suffix test, so trustee "CORP\jdoe"
                                // matches account name "jdoe"; the first match ends the search for
                                // that trustee.
                                if( trustee.Name.EndsWith( name ) )
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if( found )
                            {
                                // The topic is named "<trustee> access to <share name>" and gets
                                // no Tags.
                                Topic topic = new Topic() {
                                    Name = trustee.Name + " access to " + share.Name, Id = "SE_1401",
                                    Instructions = "Enter reason the user access to the share is not a security risk.", Style = SurveyHelper.TopicStyle.FreeForm
                                };
                                category.Topics.Add( topic );
                            }
                        }
                    }
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c4 with up to three fixed topics: SE_371 when the domains table is empty
        /// (a workgroup), SE_372 when logon events are not audited, and SE_373 when the password
        /// policy is not fully consistent.
        /// </summary>
        private static Category GetAuditControlsCategory( AssessmentData ad, SecurityAssessment sa )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Audit Controls",
                Id = "c4"
            };

            int count = 0;
            // GetCountFromTable fills count by reference; the empty filter counts all rows of
            // domains.
            ad.db.GetCountFromTable( "domains", "", ref count );
            if( count == 0 )
            {
                Topic topic = new Topic() {
                    Name = "Activity Logging in Workgroup Environment", Id = "SE_371",
                    Instructions = "Audit controls are required even in a workgroup environment.  Please enter below the alternative method used to achieve activity logging.  Leave blank if no method is currently implemented.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add( topic );
            }

            if( category != null )
            {
                bool noAuditLogonEvents = false;
                // Audit policy rows are grouped by policy name, and only the "AUDIT LOGON EVENTS"
                // group (any case) is tested.
                Dictionary<string, List<PolicySettingRow>> policyDictionary = sa.GetAuditPolicyRows();
                foreach( string policyName in policyDictionary.Keys )
                {
                    List<PolicySettingRow> rows = policyDictionary[ policyName ];
                    foreach( PolicySettingRow row in rows )
                    {
                        if( policyName.ToUpper() == "AUDIT LOGON EVENTS" )
                        {
                            // A single row reading NO AUDITING or NOT ENABLED is enough; the three
                            // breaks then leave the row loop and the policy loop at once.
                            if( row.setting.ToUpper() == "NO AUDITING" || row.setting.ToUpper() == "NOT ENABLED" )
                            {
                                noAuditLogonEvents = true;
                                break;
                            }
                        }

                        if( noAuditLogonEvents )
                        {
                            break;
                        }
                    }

                    if( noAuditLogonEvents )
                    {
                        break;
                    }
                }

                if( noAuditLogonEvents )
                {
                    Topic topic = new Topic() {
                        Name = "Alternative Activity Logging Method", Id = "SE_372",
                        Instructions =
                            "User level auditing is required. Please enter below the alternative method used to achieve activity logging. Leave blank if no method is currently implemented.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };

                    category.Topics.Add( topic );
                }

                // GetPolicyConsistency must contain a "Password Policy" key, because the indexer
                // throws when it is missing and this method does not catch that. Any value other
                // than exactly 100, whether 99 or 0, adds SE_373.
                Dictionary<string, int> consistencyDictionary = sa.GetPolicyConsistency();
                int consistency = consistencyDictionary[ "Password Policy" ];
                if( consistency != 100 )
                {
                    Topic topic = new Topic() {
                        Name = "Inconsistent Password Policy", Id = "SE_373",
                        Instructions = "Explain why having inconsistent password policies in the environment is required for proper operation and does not present a security risk.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };

                    category.Topics.Add( topic );
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c5 of FORMERUSERS topics for enabled accounts with no activity in the
        /// last 30 days. Accounts that the user worksheet classifies as service, employee, vendor
        /// or generic are exempt, recorded separately by scope tag: USER, NO DOMAIN or LOCAL.
        /// Domain users are checked against the USER list and local accounts against the LOCAL
        /// list.
        /// </summary>
        private static Category GetPotentialFormerEnabledUserCategory( AssessmentData ad, Survey userIdentificationWorksheet )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Potential Former Employee and Former Vendors with Enabled Accounts",
                Id = "c5"
            };
            // exceptionIds holds USER-scope ids, noDomainIds NO DOMAIN ones and localIds LOCAL
            // ones; each id enters a list once.
            List<int> exceptionIds = new List<int>();
            List<int> noDomainIds = new List<int>();
            List<int> localIds = new List<int>();
            bool tabular = SurveyHelper.IsSurveyTabular( userIdentificationWorksheet );
            if( tabular )
            {
                foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( userIdentificationWorksheet, SurveyHelper.TopicStyle.Table ) )
                {
                    if( topic.Table != null && topic.Table.Rows != null )
                    {
                        foreach( InformTableRow row in topic.Table.Rows )
                        {
                            if( row.Cells != null && row.Cells.Count > 4 )
                            {
                                string entry = row.Cells[ 4 ].Value.ToString();
                                // Only these six classifications exempt an account; any other
                                // value, such as "Former Employee" or a blank cell, leaves the
                                // account to be tested for inactivity.
                                if( entry == "Service Account" ||
                                    entry == "Employee - ePHI authorization" ||
                                    entry == "Employee - no ePHI authorization" ||
                                    entry == "Vendor - ePHI authorization" ||
                                    entry == "Vendor - no ePHI authorization" ||
                                    entry == "Generic Account" )
                                {
                                    int userId = Convert.ToInt32( row.Tags[ 0 ] );
                                    string userDomain = row.Tags[ 2 ].ToString();
                                    // The scope tag at index 2 decides which list receives the id;
                                    // a scope other than these three exempts nothing.
                                    if( userDomain == "USER" && !exceptionIds.Contains( userId ) )
                                    {
                                        exceptionIds.Add( userId );
                                    }
                                    else if( userDomain == "NO DOMAIN" && !noDomainIds.Contains( userId ) )
                                    {
                                        noDomainIds.Add( userId );
                                    }
                                    else if( userDomain == "LOCAL" && !localIds.Contains( userId ) )
                                    {
                                        localIds.Add( userId );
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The non-tabular layout reads the same six classifications from Response and the
                // scope from Tags[2].
                foreach( Topic topic in SurveyHelper.GetTopicWithId( userIdentificationWorksheet, "USERIDENTIFICATION" ) )
                {
                    if( topic.Response == "Service Account" ||
                        topic.Response == "Employee - ePHI authorization" ||
                        topic.Response == "Employee - no ePHI authorization" ||
                        topic.Response == "Vendor - ePHI authorization" ||
                        topic.Response == "Vendor - no ePHI authorization" ||
                        topic.Response == "Generic Account" )
                    {
                        int userId = Convert.ToInt32( topic.Tags[ 0 ] );
                        string userDomain = topic.Tags[ 2 ];
                        if( userDomain == "USER" && !exceptionIds.Contains( userId ) )
                        {
                            exceptionIds.Add( userId );
                        }
                        else if( userDomain == "NO DOMAIN" && !noDomainIds.Contains( userId ) )
                        {
                            noDomainIds.Add( userId );
                        }
                        else if( userDomain == "LOCAL" && !localIds.Contains( userId ) )
                        {
                            localIds.Add( userId );
                        }
                    }
                }
            }

            // Domain users already in exceptionIds are skipped before any date check.
            foreach( SqlDomain domain in ad.GetDomains() )
            {
                string domainName = domain.name;
                foreach( User user in ad.GetEnabledUsersForDomain( domain.id ) )
                {
                    if( exceptionIds.Contains( user.Id ) )
                    {
                        continue;
                    }

                    // Enabled must equal lower-case "enabled" exactly, in addition to coming from
                    // the enabled-users query.
                    if( user.Enabled == "enabled" )
                    {
                        bool inactive = false;
                        try
                        {
                            // Inactive means the best last login plus 30 days falls before the run
                            // date: a login 45 days before the run is inactive, one 20 days before
                            // is not. If GetBestLastLogin throws, the account is treated as
                            // inactive.
                            if( user.GetBestLastLogin().AddDays( 30 ) < ad.runDate )
                            {
                                inactive = true;
                            }
                        }
                        catch( Exception )
                        {
                            inactive = true;
                        }

                        if( inactive )
                        {
                            string name = domainName + "\\" + user.UserName;
                            // Tags hold the user id, the Enabled text and the scope USER.
                            Topic topic = new Topic() {
                                Name = name,
                                Instructions = "This account was found to not have activity in the last 30 days.  Enter reason the user account has been inactive is not a security risk.",
                                Id = "FORMERUSERS",
                                Style = SurveyHelper.TopicStyle.FreeForm,
                                Tags = new List<string>() { user.Id.ToString() ?? "", user.Enabled ?? "", "USER" }
                            };
                            category.Topics.Add( topic );
                        }
                    }
                }
            }

            // Local accounts come from one call covering all computers.
            List<LocalAccount> localAccounts = ad.GetLocalAccounts();
            foreach( LocalAccount localAccount in localAccounts )
            {
                // The local exemption uses the LOCAL list only; an id recorded under USER does not
                // exempt a local account.
                if( localIds.Contains( localAccount.Id ) )
                {
                    continue;
                }

                // Disabled local accounts are never reported.
                if( localAccount.Disabled == false )
                {
                    bool inactive = false;
                    try
                    {
                        // The same 30-day rule applies to LastLogon, and an exception again counts
                        // as inactive.
                        if( localAccount.LastLogon.AddDays( 30 ) < ad.runDate )
                        {
                            inactive = true;
                        }
                    }
                    catch( Exception )
                    {
                        inactive = true;
                    }

                    if( inactive )
                    {
                        // One topic is added for each computer name GetComputers returns for the
                        // account's computer id, named "<computer>\<account>".
                        foreach( string computerName in ad.GetComputers( "id = " + localAccount.ComputerId ).Keys )
                        {
                            string name = computerName + "\\" + localAccount.Name;
                            Topic topic = new Topic() {
                                Name = name,
                                Instructions = "This account was found to not have activity in the last 30 days.  Enter reason the user account has been inactive is not a security risk.",
                                Id = "FORMERUSERS",
                                Style = SurveyHelper.TopicStyle.FreeForm,
                                Tags = new List<string>() { localAccount.Id.ToString() ?? "", localAccount.Disabled ? "disabled" : "enabled", "LOCAL" }
                            };
                            category.Topics.Add( topic );
                        }
                    }
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c6 with a NEVEREXPIRE topic for every enabled domain user whose password
        /// is set never to expire, except accounts the user worksheet classifies as Service
        /// Account.
        /// </summary>
        private static Category GetUserAccountsThatNeverExpireCategory( AssessmentData ad, Survey userIdentificationWorksheet )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "User Accounts with Passwords Set to Never Expire",
                Id = "c6"
            };
            List<int> exceptionIds = new List<int>();
            // Both layouts collect only service account ids; no other classification exempts an
            // account from this check.
            bool tabular = SurveyHelper.IsSurveyTabular( userIdentificationWorksheet );
            if( tabular )
            {
                foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( userIdentificationWorksheet, SurveyHelper.TopicStyle.Table ) )
                {
                    if( topic.Table != null && topic.Table.Rows != null )
                    {
                        foreach( InformTableRow row in topic.Table.Rows )
                        {
                            if( row.Cells != null && row.Cells.Count > 4 )
                            {
                                string entry = row.Cells[ 4 ].ToString();
                                // Only Service Account exempts here; generic, employee or vendor
                                // accounts still get a topic.
                                if( entry == "Service Account" )
                                {
                                    if( row.Tags.Count > 0 )
                                    {
                                        int userId = Convert.ToInt32( row.Tags[ 0 ] );
                                        if( !exceptionIds.Contains( userId ) )
                                        {
                                            exceptionIds.Add( userId );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach( Topic topic in SurveyHelper.GetTopicWithId( userIdentificationWorksheet, "USERIDENTIFICATION" ) )
                {
                    if( topic.Response == "Service Account" && topic.Tags.Count > 0 )
                    {
                        int userId = Convert.ToInt32( topic.Tags[ 0 ] );
                        if( !exceptionIds.Contains( userId ) )
                        {
                            exceptionIds.Add( userId );
                        }
                    }
                }
            }

            // Every domain's enabled users are checked, and the topic name is "<domain>\<user>".
            foreach( SqlDomain domain in ad.GetDomains() )
            {
                string domainName = domain.name;
                foreach( User user in ad.GetEnabledUsersForDomain( domain.id ) )
                {
                    if( exceptionIds.Contains( user.Id ) )
                    {
                        continue;
                    }

                    // PwdExpires is a string; only "FALSE" and "False" match, so "false" or any
                    // other text is treated as an expiring password.
                    if( user.PwdExpires == "FALSE" || user.PwdExpires == "False" )
                    {
                        string name = domainName + "\\" + user.UserName;
                        // Unlike most topics here, Tags put the domain id first and the user id
                        // second.
                        Topic topic = new Topic() {
                            Name = name,
                            Instructions = "This account has password set to never expire.  Enter reason the user account is not a security risk.",
                            Id = "NEVEREXPIRE",
                            Style = SurveyHelper.TopicStyle.FreeForm,
                            Tags = new List<string>() { domain.id.ToString() ?? "", user.Id.ToString() ?? "" }
                        };
                        category.Topics.Add( topic );
                    }
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c7 from the onsite surveys. The two answers are OR-ed across all
        /// surveys, so at most one topic of each kind is added: SE_DC100 when any survey says a
        /// data center is used, and SE_DC101 when one is used but no survey reports a BAA. Survey A
        /// answering YES to OSS_DC1000 and survey B answering YES to OSS_DC1001 give only SE_DC100.
        /// </summary>
        private static Category GetDataCenterCategory( List<Survey> onsiteSurveys )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Data Center",
                Id = "c7"
            };

            // found and baaFound persist across the survey loop, so an answer in one survey
            // combines with answers in others.
            bool found = false;
            bool baaFound = false;
            foreach( Survey survey in onsiteSurveys )
            {
                // Answers compare case-insensitively with YES; any other choice counts as no.
                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_DC1000" ).ToUpper() == "YES" )
                {
                    found = true;
                }

                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_DC1001" ).ToUpper() == "YES" )
                {
                    baaFound = true;
                }
            }

            if( found )
            {
                Topic topic = new Topic() {
                    Name = "Data Center Information", Id = "SE_DC100", Instructions = "Enter the contact information for the data center(s) below.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add( topic );
            }

            if( found && !baaFound )
            {
                Topic topic = new Topic() {
                    Name = "Lack of Business Associate Agreement with Data Center", Id = "SE_DC101",
                    Instructions = "Explain why a BAA is not needed for the Data Center or leave blank if no reason exists.", Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add( topic );
            }

            return category;
        }

        /// <summary>
        /// Builds category c8. For each listed product, every computer on which AssessmentData
        /// finds one of the product's application or service names gets its own SE_RA100 topic.
        /// After all of those, each product that was found gets one SE_RA101 topic asking whether a
        /// BAA exists.
        /// </summary>
        private static Category GetRemoteAccessCloudServiceCategory( AssessmentData ad )
        {
            // Keys are the product names shown in topics; values are the lower-case names passed
            // to GetComputerIdsWithApplicationOrService. A further product is one more entry here.
            Dictionary<string, List<string>> productNameToAppNamesDictionary = new Dictionary<string, List<string>>();
            productNameToAppNamesDictionary.Add( "LogMeIn", new List<string>() { "logmein" } );
            productNameToAppNamesDictionary.Add( "TeamViewer", new List<string>() { "teamviewer" } );
            productNameToAppNamesDictionary.Add( "ScreenConnect", new List<string>() { "screenconnect" } );
            productNameToAppNamesDictionary.Add( "Join.Me", new List<string>() { "join.me" } );

            Category category = new Category() {
                Enabled = true,
                Name = "Remote Access Cloud Services",
                Id = "c8"
            };

            // productsFound records each product once, in the order the products are checked.
            List<string> productsFound = new List<string>();
            foreach( string productName in productNameToAppNamesDictionary.Keys )
            {
                List<int> computerIdsFound = ad.GetComputerIdsWithApplicationOrService( productNameToAppNamesDictionary[ productName ] );
                if( computerIdsFound.Count > 0 )
                {
                    productsFound.Add( productName );
                    foreach( int computerId in computerIdsFound )
                    {
                        // The fragment "id=<n>" filters GetComputers to a single id.
                        Dictionary<string, int> computerDictionary = ad.GetComputers( "id=" + computerId.ToString() );
                        string computerName = string.Empty;
                        // The loop keeps the last returned name; if none is returned the
                        // workstation name stays empty in the topic text.
                        foreach( string name in computerDictionary.Keys )
                        {
                            computerName = name;
                        }
                        // Tags hold the computer id and the product name, for example "12" and
                        // "TeamViewer".
                        Topic topic = new Topic() {
                            Name = productName + " on Workstation " + computerName + " - Explanation of Use",
                            Instructions = "Enter the purpose for using the service below.", Id = "SE_RA100",
                            Style = SurveyHelper.TopicStyle.FreeForm,
                            Tags = new List<string>() { computerId.ToString() ?? "", productName }
                        };
                        category.Topics.Add( topic );
                    }
                }
            }

            // BAA topics come after every per-computer topic, one per product that had at least
            // one computer.
            foreach( string name in productsFound )
            {
                Topic topic = new Topic() {
                    Name = name + " - Business Associate Agreement",
                    Instructions = "Enter YES if you have a BAA, NO otherwise. If a BAA is not required, enter NA.", Id = "SE_RA101",
                    Style = SurveyHelper.TopicStyle.FreeForm,
                    Tags = new List<string>() { name }
                };
                category.Topics.Add( topic );
            }

            return category;
        }

        /// <summary>
        /// Builds category c9 with the same two-stage pattern as the remote access category, for
        /// sync-folder products: an SE_SF100 topic per computer running the product, then one
        /// SE_SF101 BAA topic per product found.
        /// </summary>
        private static Category GetCloudBaseSyncFolderCategory( AssessmentData ad )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Cloud-based Sync Folder Services",
                Id = "c9"
            };

            // Only DropBox is listed; further products would be extra entries in this dictionary.
            Dictionary<string, List<string>> productNameToAppNamesDictionary = new Dictionary<string, List<string>>();
            productNameToAppNamesDictionary.Add( "DropBox", new List<string>() { "dropbox" } );

            List<string> productsFound = new List<string>();
            foreach( string productName in productNameToAppNamesDictionary.Keys )
            {
                List<int> computerIdsFound = ad.GetComputerIdsWithApplicationOrService( productNameToAppNamesDictionary[ productName ] );
                if( computerIdsFound.Count > 0 )
                {
                    productsFound.Add( productName );
                    foreach( int computerId in computerIdsFound )
                    {
                        // The name lookup mirrors the remote access category: the last key wins,
                        // and the name is empty when none is returned.
                        Dictionary<string, int> computerDictionary = ad.GetComputers( "id=" + computerId.ToString() );
                        string computerName = string.Empty;
                        foreach( string name in computerDictionary.Keys )
                        {
                            computerName = name;
                        }
                        Topic topic = new Topic() {
                            Name = productName + " on Workstation " + computerName + " - Explanation of Use",
                            Instructions = "Enter the purpose for using the service below.", Id = "SE_SF100",
                            Style = SurveyHelper.TopicStyle.FreeForm,
                            Tags = new List<string>() { computerId.ToString() ?? "", productName }
                        };
                        category.Topics.Add( topic );
                    }
                }
            }

            foreach( string name in productsFound )
            {
                Topic topic = new Topic() {
                    Name = name + " - Business Associate Agreement",
                    Instructions = "Enter YES if you have a BAA, NO otherwise. If a BAA is not required, enter NA.", Id = "SE_SF101",
                    Style = SurveyHelper.TopicStyle.FreeForm,
                    Tags = new List<string>() { name }
                };
                category.Topics.Add( topic );
            }

            return category;
        }

        /// <summary>
        /// Builds category c10. Unlike the data center category, answers are not combined: every
        /// onsite survey answering YES to OSS_FW1000 adds its own SE_FW100 topic, so two such
        /// surveys give two identical topics.
        /// </summary>
        private static Category GetExternalFirewallCategory( List<Survey> onsiteSurveys )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "External Firewall",
                Id = "c10"
            };

            foreach( Survey survey in onsiteSurveys )
            {
                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_FW1000" ).ToUpper() == "YES" )
                {
                    Topic topic = new Topic() {
                        Name = "Firewall Model", Id = "SE_FW100", Instructions = "Enter the firewall brand and model numbers (one per line)", Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    category.Topics.Add( topic );
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c11, adding one SE_TP1003 topic per onsite survey that answers YES to
        /// OSS_TP1003.
        /// </summary>
        private static Category GetOfficeEnvironmentCategory( List<Survey> onsiteSurveys )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Office Environment",
                Id = "c11"
            };

            foreach( Survey survey in onsiteSurveys )
            {
                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_TP1003" ).ToUpper() == "YES" )
                {
                    Topic topic = new Topic() {
                        Name = "Retired/Decommissioned/Failed Systems or Storage Devices", Id = "SE_TP1003",
                        Instructions = "Enter reason the retired/decommissioned/failed systems or storage devices do not present a security risk.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    category.Topics.Add( topic );
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c12. For each onsite survey it adds SE_WIFI1001 when both the
        /// guest-wireless and same-network questions are YES, then one SE_WIFI1002 topic per open
        /// or WEP network seen in the WiFi scans. With no onsite surveys the category stays empty
        /// even if scans found insecure networks.
        /// </summary>
        private static Category GetWirelessCategory( List<Survey> onsiteSurveys, List<WifiScan> wifiScans )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Wireless",
                Id = "c12"
            };

            // guestWifi and sameNetwork are reset for each survey, so both YES answers must come
            // from the same survey.
            foreach( Survey survey in onsiteSurveys )
            {
                bool guestWifi = false;
                bool sameNetwork = false;
                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_WIFI1000" ).ToUpper() == "YES" )
                {
                    guestWifi = true;
                }

                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_WIFI1001" ).ToUpper() == "YES" )
                {
                    sameNetwork = true;
                }

                // & on two bools gives the same result as && here: both flags must be true.
                if( guestWifi & sameNetwork )
                {
                    Topic topic = new Topic() {
                        Name = "Guest Wireless on Same Network as ePHI", Id = "SE_WIFI1001",
                        Instructions = "Enter reason having the guest wireless access on the same network as ePHI does not pose a security risk.", Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    category.Topics.Add( topic );
                }

                // The SSID list is rebuilt from all scans inside the survey loop, so each onsite
                // survey adds its own set of insecure-network topics; with two surveys an open
                // SSID "Guest" gives two topics.
                List<string> insecureSSIDNames = new List<string>();
                foreach( WifiScan scan in wifiScans )
                {
                    foreach( WifiInterface wifiInterface in scan.interfaceList )
                    {
                        foreach( WifiNetwork network in wifiInterface.networkList )
                        {
                            // encryptionType is lower-cased and searched for "open" or "wep"
                            // anywhere, so "Open", "WEP-104" or "wep" all qualify. Every matching
                            // network is listed, so an SSID seen by several interfaces or scans
                            // appears each time.
                            if( network.encryptionType.ToLower().IndexOf( "open" ) >= 0 ||
                                network.encryptionType.ToLower().IndexOf( "wep" ) >= 0 )
                            {
                                insecureSSIDNames.Add( network.ssid );
                            }
                        }
                    }
                }

                foreach( string name in insecureSSIDNames )
                {
                    Topic topic = new Topic() {
                        Name = "Insecure Wireless - " + name, Id = "SE_WIFI1002",
                        Instructions = "Enter reason insecure wireless access through this SSID does not pose a security risk. Indicate if your staff is properly trained not to connect to this SSID.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    category.Topics.Add( topic );
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c13. Per onsite survey it checks whether an electronic fax service is
        /// used for sending (OSS_FAX1000) and for receiving (OSS_FAX1001), and whether any of five
        /// BAA questions for each is answered YES. A service in use with no YES adds SE_FAX1000 or
        /// SE_FAX1001.
        /// </summary>
        private static Category GetFaxCategory( List<Survey> onsiteSurveys )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Fax",
                Id = "c13"
            };

            foreach( Survey survey in onsiteSurveys )
            {
                // All four flags are reset per survey, so a BAA answered in one survey does not
                // cover a service named in another.
                bool eFaxService = false;
                bool eFaxBAA = false;
                bool efaxReceivingService = false;
                bool faxReceivingBAA = false;
                // The upper-cased choice only needs to contain "ELECTRONIC FAX SERVICE", so any
                // choice text that includes the phrase counts.
                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_FAX1000" ).ToUpper().Contains( "ELECTRONIC FAX SERVICE" ) )
                {
                    eFaxService = true;
                }

                // BAA answers are spread over topics OSS_FAX1000BA_0 to OSS_FAX1000BA_4, and a YES
                // on any one of them counts.
                for( int index = 0; index < 5; index++ )
                {
                    if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_FAX1000BA_" + index.ToString() ).ToUpper() == "YES" )
                    {
                        eFaxBAA = true;
                    }
                }

                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_FAX1001" ).ToUpper().Contains( "ELECTRONIC FAX SERVICE" ) )
                {
                    efaxReceivingService = true;
                }

                // Same five-topic scan for the receiving service, OSS_FAX1001BA_0 to
                // OSS_FAX1001BA_4.
                for( int index = 0; index < 5; index++ )
                {
                    if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_FAX1001BA_" + index.ToString() ).ToUpper() == "YES" )
                    {
                        faxReceivingBAA = true;
                    }
                }

                if( eFaxService && !eFaxBAA )
                {
                    Topic topic = new Topic() {
                        Name = "Lack of Business Associate Agreement with eFax Sending Service", Id = "SE_FAX1000",
                        Instructions = "Explain why a BAA is not needed for the eFax Sending Service or leave blank if no reason exists.", Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    category.Topics.Add( topic );
                }

                if( efaxReceivingService && !faxReceivingBAA )
                {
                    Topic topic = new Topic() {
                        Name = "Lack of Business Associate Agreement with eFax Receiving Service", Id = "SE_FAX1001",
                        Instructions = "Explain why a BAA is not needed for the eFax Receiving Service or leave blank if no reason exists.", Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    category.Topics.Add( topic );
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c15 with SE_EPP1000 topics for every included computer whose anti-virus
        /// or anti-spyware is missing, disabled or out of date. Security Center products and
        /// service products are loaded for all computers up front and then read by computer id.
        /// GetEndpointSoftware sorts each computer's software into lists: firsts drives the
        /// anti-virus topics and seconds the anti-spyware topics. All topics share the Id and the
        /// "&lt;local domain&gt;\&lt;computer&gt;" name, and Tags[1] carries the specific finding
        /// text.
        /// </summary>
        private static Category GetEndpointProtectionCategory( AssessmentData ad, string[] savedServices )
        {
            // Both maps are loaded once and keyed by computer id; the loop below only reads them.
            Dictionary<int, Dictionary<string, List<SecurityCenter>>> securityCenterProducts = ad.GetSecurityCenterProducts();
            Dictionary<int, SortedDictionary<string, ServiceProduct>> serviceProducts = ad.GetAllSecurityCenterServiceProducts();

            Category category = new Category() {
                Enabled = true,
                Name = "Endpoint Protection",
                Id = "c15"
            };

            if( ad != null )
            {
                long t1 = DateTime.Now.Ticks;
                // The filter "id > 0" selects every computer with a positive id.
                List<int> computerIds = ad.GetComputerIds( "id > 0" );
                long t2 = DateTime.Now.Ticks;
                TimeSpan testDs = new TimeSpan( t2 - t1 );
                foreach( int computerId in computerIds )
                {
                    long dt1 = DateTime.Now.Ticks;
                    Computer computer = ad.GetComputerDetails( computerId, AssessmentData.ComputerParts.Base );
                    long dt2 = DateTime.Now.Ticks;
                    // Computers for which Include returns false for the run date are skipped
                    // entirely.
                    bool include = computer.Include( ad.runDate );
                    long dt3 = DateTime.Now.Ticks;
                    if( !include )
                    {
                        continue;
                    }

                    // The topic name prefix is the computer's LocalDomain, not an OU taken from a
                    // worksheet.
                    string ouName = computer.LocalDomain;
                    bool wmiWorks = computer.WmiWorks;
                    string computerName = computer.Name;

                    List<SecurityCenter> firsts = new List<SecurityCenter>();
                    List<SecurityCenter> seconds = new List<SecurityCenter>();
                    List<SecurityCenter> thirds = new List<SecurityCenter>();
                    List<SecurityCenter> backups = new List<SecurityCenter>();

                    long dt4 = DateTime.Now.Ticks;
                    Dictionary<string, List<SecurityCenter>> productDictionary = new Dictionary<string, List<SecurityCenter>>();
                    // A computer absent from the Security Center map gets a dictionary with four
                    // empty lists under the same keys, so GetEndpointSoftware still receives all
                    // four keys.
                    if( securityCenterProducts.ContainsKey( computerId ) )
                    {
                        productDictionary = securityCenterProducts[ computerId ];
                    }
                    else
                    {
                        productDictionary.Add( "s", new List<SecurityCenter>() );
                        productDictionary.Add( "v", new List<SecurityCenter>() );
                        productDictionary.Add( "f", new List<SecurityCenter>() );
                        productDictionary.Add( "b", new List<SecurityCenter>() );
                    }

                    SortedDictionary<string, ServiceProduct> serviceProductDictionary = new SortedDictionary<string, ServiceProduct>();
                    // A computer with no service products passes an empty sorted dictionary
                    // instead.
                    if( serviceProducts.ContainsKey( computerId ) )
                    {
                        serviceProductDictionary = serviceProducts[ computerId ];
                    }

                    // The four lists are filled through ref parameters; only firsts and seconds
                    // are checked below.
                    ad.GetEndpointSoftware( computerId, ref firsts, ref seconds, ref thirds, ref backups, productDictionary, serviceProductDictionary, savedServices );
                    long dt5 = DateTime.Now.Ticks;

                    // A missing product counts only when WMI works on the computer; with no WMI
                    // data, an empty list adds nothing.
                    if( firsts.Count == 0 & wmiWorks )
                    {
                        Topic topic = new Topic() {
                            Name = ouName + "\\" + computerName, Id = "SE_EPP1000",
                            Instructions = "Anti-virus is not installed on this computer.  Please explain why this does not pose a security risk.", Style = SurveyHelper.TopicStyle.FreeForm
                        };
                        topic.Tags = new List<string>() { computerId.ToString() ?? "", "Anti-virus is not installed." };
                        category.Topics.Add( topic );
                    }
                    else if( firsts.Count > 0 )
                    {
                        bool enabled = false;
                        bool updated = false;
                        // Each flag is any-of: one enabled entry and one up-to-date entry (True or
                        // N/A) are enough, even when they are different products. A lone entry
                        // with IsEnabled "True" and UpToDate "False" adds only the not-updated
                        // topic.
                        foreach( SecurityCenter s in firsts )
                        {
                            if( s.IsEnabled == "True" )
                            {
                                enabled = true;
                            }

                            if( s.UpToDate == "True" || s.UpToDate == "N/A" )
                            {
                                updated = true;
                            }
                        }

                        // Not enabled and not updated are separate topics, so one computer can get
                        // both, each with its own Tags text.
                        if( !enabled )
                        {
                            Topic topic = new Topic() {
                                Name = ouName + "\\" + computerName, Id = "SE_EPP1000",
                                Instructions = "Anti-virus is not enabled on this computer.  Please explain why this does not pose a security risk.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            topic.Tags = new List<string>() { computerId.ToString() ?? "", "Anti-virus is not enabled." };
                            category.Topics.Add( topic );
                        }

                        if( !updated )
                        {
                            Topic topic = new Topic() {
                                Name = ouName + "\\" + computerName, Id = "SE_EPP1000",
                                Instructions = "Anti-virus is not up-to-date on this computer.  Please explain why this does not pose a security risk.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            topic.Tags = new List<string>() { computerId.ToString() ?? "", "Anti-virus is not updated." };
                            category.Topics.Add( topic );
                        }

                        long dt6 = DateTime.Now.Ticks;

                        TimeSpan gci = new TimeSpan( dt2 - dt1 );
                        TimeSpan faw = new TimeSpan( dt3 - dt2 );
                        TimeSpan gesd = new TimeSpan( dt4 - dt3 );
                        TimeSpan gesc = new TimeSpan( dt5 - dt4 );
                        TimeSpan gess = new TimeSpan( dt6 - dt5 );
                    }

                    // The anti-spyware checks repeat the anti-virus rules on seconds, so a
                    // computer can collect up to four SE_EPP1000 topics in total.
                    if( seconds.Count == 0 & wmiWorks )
                    {
                        Topic topic = new Topic() {
                            Name = ouName + "\\" + computerName, Id = "SE_EPP1000",
                            Instructions = "Anti-spyware is not installed on this computer.  Please explain why this does not pose a security risk.",
                            Style = SurveyHelper.TopicStyle.FreeForm
                        };
                        topic.Tags = new List<string>() { computerId.ToString() ?? "", "Anti-spyware is not installed." };
                        category.Topics.Add( topic );
                    }
                    else if( seconds.Count > 0 )
                    {
                        bool enabled = false;
                        bool updated = false;
                        foreach( SecurityCenter s in seconds )
                        {
                            if( s.IsEnabled == "True" )
                            {
                                enabled = true;
                            }

                            if( s.UpToDate == "True" || s.UpToDate == "N/A" )
                            {
                                updated = true;
                            }
                        }

                        if( !enabled )
                        {
                            Topic topic = new Topic() {
                                Name = ouName + "\\" + computerName, Id = "SE_EPP1000",
                                Instructions = "Anti-spyware is not enabled on this computer.  Please explain why this does not pose a security risk.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            topic.Tags = new List<string>() { computerId.ToString() ?? "", "Anti-spyware is not enabled." };
                            category.Topics.Add( topic );
                        }

                        if( !updated )
                        {
                            Topic topic = new Topic() {
                                Name = ouName + "\\" + computerName, Id = "SE_EPP1000",
                                Instructions = "Anti-spyware is not up-to-date on this computer.  Please explain why this does not pose a security risk.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            topic.Tags = new List<string>() { computerId.ToString() ?? "", "Anti-spyware is not updated." };
                            category.Topics.Add( topic );
                        }
                    }
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c16: each onsite survey that uses a free hosted email service
        /// (OSS_EMAIL1000 YES) without a YES to its BAA question OSS_EMAIL1000BA adds one SE_MISC1
        /// topic.
        /// </summary>
        private static Category GetMiscellaneousCategory( List<Survey> onsiteSurveys )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Miscellaneous",
                Id = "c16"
            };

            foreach( Survey survey in onsiteSurveys )
            {
                bool hostedService = false;
                bool baa = false;
                // Answers compare case-insensitively with YES; a missing or different answer
                // counts as no.
                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_EMAIL1000" ).ToUpper() == "YES" )
                {
                    hostedService = true;
                }

                if( SurveyHelper.GetSelectedChoiceForTopicWithId( survey, "OSS_EMAIL1000BA" ).ToUpper() == "YES" )
                {
                    baa = true;
                }

                if( hostedService && !baa )
                {
                    Topic topic = new Topic() {
                        Name = "Use of Free Hosted Email", Id = "SE_MISC1", Instructions = "Explain why use of free hosted email does not pose a security risk in this environment.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    category.Topics.Add( topic );
                }
            }

            return category;
        }


        /// <summary>
        /// Builds the Group Policy Exceptions category, which sets neither Id nor Enabled. It reads
        /// the password and account lockout policy rows of every assessed computer and keeps six
        /// flags across all of them, then adds SE_GPE1 to SE_GPE6 topics for the failed checks. One
        /// failing computer is enough to flag the environment, except for complexity, whose topic
        /// appears only when no computer reports it ENABLED.
        /// </summary>
        private static Category GetGroupPolicyCategory( SecurityAssessment sa )
        {
            Category category = new Category() {
                Name = "Group Policy Exceptions"
            };

            // The four password flags start true and turn false on a failing value; the lockout
            // and complexity flags start false and turn true on a match. No flag is ever reset, so
            // a result from one computer holds for all the rest.
            bool passwordHistorySettingFound = true;
            bool passwordHistoryPwdFound = true;
            bool passwordMinLengthFound = true;
            bool passwordMaxAgeFound = true;
            bool accountLockoutFound = false;
            bool passwordComplexityFound = false;

            // Every computer in the security assessment is read; no ePHI filter applies here.
            foreach( ComputerSecurityAssessment computerSecurityAssessment in sa.ComputerList )
            {
                // Each computer gets a fresh dictionary that both GetPolicySettingRows calls add
                // to by reference, so password and lockout rows are examined together.
                Dictionary<string, List<PolicySettingRow>> dictionary = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows( computerSecurityAssessment.computerName, computerSecurityAssessment.passwordPolicy, ref dictionary );
                sa.GetPolicySettingRows( computerSecurityAssessment.computerName, computerSecurityAssessment.accountLockoutPolicy, ref dictionary );
                foreach( string policyName in dictionary.Keys )
                {
                    List<PolicySettingRow> rows = dictionary[ policyName ];
                    foreach( PolicySettingRow row in rows )
                    {
                        if( policyName.ToUpper() == "ENFORCE PASSWORD HISTORY" )
                        {
                            // NOT DEFINED marks password history as unset (SE_GPE2); otherwise the
                            // leading number is the remembered count.
                            if( row.setting.ToUpper() == "NOT DEFINED" )
                            {
                                passwordHistorySettingFound = false;
                                // break leaves only this policy's row loop; other policies and
                                // other computers are still read.
                                break;
                            }
                            else
                            {
                                // The first space-separated token is parsed: "5 passwords
                                // remembered" gives 5, below 6, so SE_GPE3 follows, while "24
                                // passwords remembered" passes. A non-numeric first token throws
                                // and is ignored, leaving the flag unchanged.
                                string[] splits = row.setting.Split( ' ' );
                                if( splits.Length > 0 )
                                {
                                    try
                                    {
                                        int n = Convert.ToInt32( splits[ 0 ] );
                                        if( n < 6 )
                                        {
                                            passwordHistoryPwdFound = false;
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else if( policyName.ToUpper() == "MINIMUM PASSWORD LENGTH" )
                        {
                            string[] splits = row.setting.Split( ' ' );
                            if( splits.Length > 0 )
                            {
                                try
                                {
                                    // A minimum length under 8 fails: "7 characters" flags
                                    // SE_GPE4, "8 characters" does not, and "Not Defined" cannot
                                    // be parsed and is ignored.
                                    int n = Convert.ToInt32( splits[ 0 ] );
                                    if( n < 8 )
                                    {
                                        passwordMinLengthFound = false;
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if( policyName.ToUpper() == "MAXIMUM PASSWORD AGE" )
                        {
                            string[] splits = row.setting.Split( ' ' );
                            if( splits.Length > 0 )
                            {
                                try
                                {
                                    int n = Convert.ToInt32( splits[ 0 ] );
                                    // Maximum age fails above 90 or at 0: "42 days" passes, while
                                    // "120 days" and "0" both flag SE_GPE5.
                                    if( n > 90 || n == 0 )
                                    {
                                        passwordMaxAgeFound = false;
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if( policyName.ToUpper() == "ACCOUNT LOCKOUT DURATION" ||
                                 policyName.ToUpper() == "ACCOUNT LOCKOUT THRESHOLD" ||
                                 policyName.ToUpper() == "RESET ACCOUNT LOCKOUT COUNTER AFTER" )
                        {
                            // Any of the three lockout settings reading DISABLED, NOT APPLICABLE
                            // or "0" marks lockout as off and adds SE_GPE6.
                            if( row.setting.ToUpper() == "DISABLED" ||
                                row.setting.ToUpper() == "NOT APPLICABLE" ||
                                row.setting == "0" )
                            {
                                accountLockoutFound = true;
                                break;
                            }
                        }
                        else if( policyName.ToUpper() == "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS" )
                        {
                            // A single ENABLED complexity row anywhere clears SE_GPE1; this is the
                            // only check whose topic requires every computer to fail.
                            if( row.setting.ToUpper() == "ENABLED" )
                            {
                                passwordComplexityFound = true;
                                break;
                            }
                        }
                    }
                }
            }

            // Topics are added in a fixed order: complexity, history unset, history count, length,
            // age, lockout.
            if( !passwordComplexityFound )
            {
                Topic topic = new Topic() {
                    Id = "SE_GPE1", Instructions = "Explain if an alternative policy or means for ensuring complex passwords is employed.",
                    Name = "Default Policy - Password Complexity Not Enabled", Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add( topic );
            }

            if( !passwordHistorySettingFound )
            {
                Topic topic = new Topic() {
                    Id = "SE_GPE2", Instructions = "Explain if an alternative policy or means for ensuring password history requirement is employed.",
                    Name = "Default Policy - Password History Not Enabled", Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add( topic );
            }

            if( !passwordHistoryPwdFound )
            {
                Topic topic = new Topic() {
                    Id = "SE_GPE3", Instructions = "Explain if an alternative policy or means for ensuring password history requirement is employed.",
                    Name = "Default Policy - Password History less than Six Passwords", Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add( topic );
            }

            if( !passwordMinLengthFound )
            {
                Topic topic = new Topic() {
                    Id = "SE_GPE4", Instructions = "Explain if an alternative policy or means for ensuring password length requirement is employed.",
                    Name = "Default Policy - Password Length Too Short", Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add( topic );
            }

            if( !passwordMaxAgeFound )
            {
                Topic topic = new Topic() {
                    Id = "SE_GPE5", Instructions = "Explain if an alternative policy or means for ensuring password age requirement is employed.",
                    Name = "Default Policy - Password Age Not Enforced", Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add( topic );
            }

            if( accountLockoutFound )
            {
                Topic topic = new Topic() {
                    Id = "SE_GPE6", Instructions = "Explain if an alternative policy or means for ensuring account lockout requirement is employed.",
                    Name = "Default Policy - Account Lockout Not Enabled", Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add( topic );
            }

            return category;
        }

        /// <summary>
        /// Builds the Potential Generic User Access to ePHI Share category (no Id set), with a
        /// POTENTIALGENERICWITHEPHI topic for each share path on an ePHI computer that a generic
        /// domain user can reach. It gathers service account ids, the enabled users IsGeneric flags
        /// outside that list, and the upper-cased names of computers marked Has ePHI. For each user
        /// it then checks share and folder permissions granted to the user, a group in its
        /// GroupList, Everyone or Authenticated Users. Effective rights are allows minus denies,
        /// and a share counts only when both levels leave something.
        /// </summary>
        private static Category GetPotentialGenericUserAccessToEphiShareCategory( AssessmentData data, Survey computerIdentificationWorksheet, Survey userIdentificationWorksheet )
        {
            Category category = new Category() {
                Name = "Potential Generic User Access to ePHI Share"
            };

            bool tabular = SurveyHelper.IsSurveyTabular( userIdentificationWorksheet );
            bool ephiTabular = SurveyHelper.IsSurveyTabular( computerIdentificationWorksheet );

            List<int> serviceAccountIds = new List<int>();
            // Service accounts come from the user worksheet in either layout and are removed
            // before the generic test.
            if( tabular )
            {
                foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( userIdentificationWorksheet, SurveyHelper.TopicStyle.Table ) )
                {
                    if( topic.Table != null && topic.Table.Rows != null )
                    {
                        foreach( InformTableRow row in topic.Table.Rows )
                        {
                            if( row.Cells != null && row.Cells.Count > 4 )
                            {
                                string selection = row.Cells[ 4 ].Value.ToString();
                                if( selection == "Service Account" && row.Tags.Count > 0 )
                                {
                                    int id = Convert.ToInt32( row.Tags[ 0 ] );
                                    if( !serviceAccountIds.Contains( id ) )
                                    {
                                        serviceAccountIds.Add( id );
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach( Topic topic in SurveyHelper.GetTopicWithId( userIdentificationWorksheet, "USERIDENTIFICATION" ) )
                {
                    if( topic.Response == "Service Account" && topic.Tags.Count > 0 )
                    {
                        int id = Convert.ToInt32( topic.Tags[ 0 ] );
                        if( !serviceAccountIds.Contains( id ) )
                        {
                            serviceAccountIds.Add( id );
                        }
                    }
                }
            }

            List<User> users = new List<User>();
            foreach( SqlDomain domain in data.GetDomains() )
            {
                List<User> enabledUsers = data.GetEnabledUsersForDomain( domain.id );
                if( enabledUsers.Count > 0 )
                {
                    foreach( User user in enabledUsers )
                    {
                        if( serviceAccountIds.Contains( user.Id ) )
                        {
                            continue;
                        }

                        // Unlike category c1, only the IsGeneric heuristic selects users here; a
                        // Generic Account classification alone does not.
                        if( IsGeneric( user.UserName, user.DisplayName, user.FirstName, user.LastName ) )
                        {
                            users.Add( user );
                        }
                    }
                }
            }

            List<string> ephiComputerNames = new List<string>();
            // ePHI computers come from cell 5 (tabular) or from CI_1000 topics with the Has ePHI
            // choice. In both, Tags[0] is the computer id, and the names GetComputers returns are
            // stored upper-cased so the share host comparison ignores case.
            if( ephiTabular )
            {
                foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( computerIdentificationWorksheet, SurveyHelper.TopicStyle.Table ) )
                {
                    if( topic.Table != null && topic.Table.Rows != null )
                    {
                        foreach( InformTableRow row in topic.Table.Rows )
                        {
                            if( row.Cells != null && row.Cells.Count > 5 )
                            {
                                string selection = row.Cells[ 5 ].Value.ToString();
                                // Rows without tags are skipped before any conversion; conversion
                                // or lookup failures inside the try skip just that row.
                                if( row.Tags.Count == 0 )
                                {
                                    continue;
                                }

                                try
                                {
                                    if( selection != "Has ePHI" )
                                    {
                                        continue;
                                    }

                                    int computerId = Convert.ToInt32( row.Tags[ 0 ] );
                                    Dictionary<string, int> dictionary = data.GetComputers( " id = " + computerId.ToString() );
                                    foreach( string computerName in dictionary.Keys )
                                    {
                                        if( !ephiComputerNames.Contains( computerName.ToUpper() ) )
                                        {
                                            ephiComputerNames.Add( computerName.ToUpper() );
                                        }
                                    }
                                }
                                catch( Exception )
                                {
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach( Topic topic in SurveyHelper.GetTopicWithId( computerIdentificationWorksheet, "CI_1000" ) )
                {
                    if( topic.Tags.Count == 0 )
                    {
                        continue;
                    }

                    try
                    {
                        if( topic.GetSelectedChoice() != "Has ePHI" )
                        {
                            continue;
                        }

                        int computerId = Convert.ToInt32( topic.Tags[ 0 ] );
                        Dictionary<string, int> dictionary = data.GetComputers( " id = " + computerId.ToString() );
                        foreach( string computerName in dictionary.Keys )
                        {
                            if( !ephiComputerNames.Contains( computerName.ToUpper() ) )
                            {
                                ephiComputerNames.Add( computerName.ToUpper() );
                            }
                        }
                    }
                    catch( Exception )
                    {
                    }
                }
            }

            // domainUsers and generalUserComputers share the user id as key, and a user enters
            // both only once it has at least one qualifying share.
            Dictionary<int, User> domainUsers = new Dictionary<int, User>();
            Dictionary<int, List<string>> generalUserComputers = new Dictionary<int, List<string>>();
            Dictionary<int, List<Share>> ephiShareDictionary = new Dictionary<int, List<Share>>();

            foreach( User user in users )
            {
                // Any exception while handling one user drops that user's remaining shares but
                // leaves other users unaffected.
                try
                {
                    // A user whose name contains ADMINISTRATOR in any case is left out here, even
                    // when IsGeneric flagged it.
                    if( user.UserName.ToUpper().Contains( "ADMINISTRATOR" ) )
                    {
                        continue;
                    }

                    // Shares are loaded once per domain and cached by domain id.
                    if( !ephiShareDictionary.ContainsKey( user.DomainId ) )
                    {
                        ephiShareDictionary.Add( user.DomainId, data.GetSharesForDomain( user.DomainId ) );
                    }

                    List<Share> shares = ephiShareDictionary[ user.DomainId ];
                    foreach( Share share in shares )
                    {
                        // The host is the first segment of the share name after removing "\\":
                        // "\\PC01\Data" becomes "PC01\Data" and yields host PC01, which must be in
                        // the ePHI list.
                        string good = share.Name;
                        good = good.Replace( @"\\", "" );
                        string[] splits = good.Split( '\\' );
                        if( splits.Length == 0 )
                        {
                            continue;
                        }

                        string sn = splits[ 0 ];
                        // Shares hosted on computers not marked Has ePHI are skipped before any
                        // permission is read.
                        if( !ephiComputerNames.Contains( sn.ToUpper() ) )
                        {
                            continue;
                        }

                        List<string> allows = new List<string>();
                        List<string> denys = new List<string>();
                        foreach( Trustee t in share.TrusteeList )
                        {
                            bool inScope = false;
                            string n = t.Name.ToLower();
                            // Trustee names are lower-cased before the tests. A name ending in
                            // "\<user name>", a name contained in user.GroupList, or the Everyone
                            // or Authenticated Users principals put the entry in scope.
                            if( n.EndsWith( @"\" + user.UserName ) )
                            {
                                inScope = true;
                            }
                            else if( user.GroupList.Contains( n ) )
                            {
                                inScope = true;
                            }
                            else if( n == "everyone" || n == @"nt authority\authenticated users" )
                            {
                                inScope = true;
                            }

                            if( inScope )
                            {
                                uint am = 0;
                                // A mask that does not parse leaves am at 0. Enum.Format with "g"
                                // renders the mask through
                                // SecuritySharePermissionByUserReport.Mask, and the text is split
                                // into right names on commas after spaces are removed.
                                uint.TryParse( t.AccessMask, out am );
                                string maskString = Enum.Format( typeof( SecuritySharePermissionByUserReport.Mask ), am, "g" );
                                List<string> rights = maskString.Replace( " ", string.Empty ).Split( ',' ).ToList();

                                // Entries with AceType "0" add to the allow list and every other
                                // type to the deny list; each list holds each right once.
                                if( t.AceType == "0" )
                                {
                                    foreach( string right in rights )
                                    {
                                        if( !allows.Contains( right ) )
                                            allows.Add( right );
                                    }
                                }
                                else
                                {
                                    foreach( string right in rights )
                                    {
                                        if( !denys.Contains( right ) )
                                            denys.Add( right );
                                    }
                                }
                            }
                        }

                        // Share-level effective rights are allows minus denies, and because each
                        // list is duplicate-free, one Remove per denied right suffices. Example:
                        // allow Read and Change, deny Change leaves Read; if every allowed right
                        // is denied, the share is skipped.
                        List<string> real = new List<string>( allows );
                        foreach( string right in denys )
                        {
                            if( real.Contains( right ) )
                                real.Remove( right );
                        }

                        // With no effective share right left, the share is skipped and its folder
                        // permissions are not read.
                        if( real.Count < 1 )
                        {
                            continue;
                        }

                        List<string> allow2s = new List<string>();
                        List<string> deny2s = new List<string>();
                        string specialRights = "";
                        // Folder security repeats the scope test on Identity. Rights that parse as
                        // an integer are kept as a raw value; named rights are split like the
                        // share mask into allow or deny lists by Type.
                        foreach( FolderSecurity fs in share.FolderSecurityList )
                        {
                            bool inScope = false;
                            string id = fs.Identity.ToLower();
                            if( id.EndsWith( @"\" + user.UserName ) )
                            {
                                inScope = true;
                            }
                            else if( user.GroupList.Contains( id ) )
                            {
                                inScope = true;
                            }
                            else if( id == "everyone" || id == @"nt authority\authenticated users" )
                            {
                                inScope = true;
                            }

                            if( inScope )
                            {
                                string rs = fs.Rights;
                                int n = 0;
                                if( int.TryParse( rs, out n ) )
                                {
                                    // Only the first numeric right is kept; later numeric values
                                    // for the same share are ignored.
                                    if( specialRights == "" )
                                        specialRights = rs;
                                }
                                else
                                {
                                    foreach( string right in rs.Replace( " ", string.Empty ).Split( ',' ) )
                                    {
                                        if( fs.Type == "Allow" )
                                        {
                                            if( !allow2s.Contains( right ) )
                                                allow2s.Add( right );
                                        }
                                        else
                                        {
                                            if( !deny2s.Contains( right ) )
                                                deny2s.Add( right );
                                        }
                                    }
                                }
                            }
                        }

                        List<string> real2 = new List<string>( allow2s );
                        foreach( string right in deny2s )
                        {
                            if( real2.Contains( right ) )
                                real2.Remove( right );
                        }

                        // With no named folder rights left, the share still counts if a numeric
                        // right was seen: "-1" is shown as FullControl and any other value as
                        // "Special (<value>)".
                        if( real2.Count < 1 )
                        {
                            if( specialRights == "" )
                            {
                                continue;
                            }
                            else
                            {
                                if( specialRights == "-1" )
                                    real2.Add( "FullControl" );
                                else
                                    real2.Add( "Special (" + specialRights + ")" );
                            }
                        }
                        string folderRight = String.Join( ", ", real2.ToArray() );

                        // Only shares with a non-empty Path are recorded; the user is remembered
                        // in domainUsers so its record is available when topics are built.
                        if( share.Path != "" )
                        {
                            int userId = user.Id;
                            if( !domainUsers.ContainsKey( userId ) )
                            {
                                domainUsers.Add( userId, user );
                            }

                            if( !generalUserComputers.ContainsKey( userId ) )
                            {
                                generalUserComputers.Add( userId, new List<string>() );
                            }

                            // The entry reads "<path> on <computer name>", or "on <IP addresses>"
                            // when the computer has no name; with no computer id, or neither
                            // value, it is the bare path. Example: "D:\Data on PC01".
                            string computerName = share.Path;
                            if( share.ComputerId > 0 )
                            {
                                Computer computer = data.GetComputerDetails( share.ComputerId, AssessmentData.ComputerParts.Base );
                                if( !string.IsNullOrEmpty( computer.Name ) )
                                {
                                    computerName = computerName + " on " + computer.Name;
                                }
                                else if( !string.IsNullOrEmpty( computer.IpAddresses ) )
                                {
                                    computerName = computerName + " on " + computer.IpAddresses;
                                }
                            }

                            // A user who reaches several qualifying shares collects one entry per
                            // share.
                            generalUserComputers[ userId ].Add( computerName );
                        }
                    }
                }
                catch( Exception )
                {
                }
            }

            // One topic per recorded entry, named "<domain>\<user> access to <entry>", with Tags
            // holding the user id and the entry.
            foreach( int userId in generalUserComputers.Keys )
            {
                User user = domainUsers[ userId ];
                List<string> computerNames = generalUserComputers[ userId ];
                string domainName = data.GetDomainNameForUserId( userId );
                foreach( string computerName in computerNames )
                {
                    Topic topic = new Topic() {
                        Id = "POTENTIALGENERICWITHEPHI", Name = domainName + "\\" + user.UserName + " access to " + computerName,
                        Instructions = "Enter reason generic user access to the share is not a security risk.", Style = SurveyHelper.TopicStyle.FreeForm,
                        Tags = new List<string>() { user.Id.ToString() ?? "", computerName }
                    };
                    category.Topics.Add( topic );
                }
            }

            return category;
        }

        /// <summary>
        /// Builds category c17 with an SE_ScreenLockoutTurnedOff topic for each assessed computer
        /// that has a screensaver that is not secured. Each topic is named "&lt;computer&gt; /
        /// &lt;IP addresses&gt; / &lt;OS&gt;". Any exception is logged and the topics added so far
        /// are kept.
        /// </summary>
        private static Category GetAutomaticScreenLockCategory( SecurityAssessment sa )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Automatic screen lock not turned on",
                Id = "c17"
            };

            try
            {
                List<string> computerNames = new List<String>();
                List<ComputerSecurityAssessment> computersWithIssues = new List<ComputerSecurityAssessment>();
                // Every assessed computer is examined; no ePHI filter applies here.
                foreach( ComputerSecurityAssessment a in sa.ComputerList )
                {
                    // Computers with no screensaver are not reported; only a present screensaver
                    // with isScreenSaverSecure false counts.
                    if( a.screensaver )
                    {
                        if( !a.isScreenSaverSecure )
                        {
                            computerNames.Add( a.computerName );
                            computersWithIssues.Add( a );
                        }
                    }
                }

                if( computersWithIssues.Count > 0 )
                {
                    foreach( ComputerSecurityAssessment assessment in computersWithIssues )
                    {
                        String name = assessment.computerName + " / " + assessment.ipAddresses + " / " + assessment.os;

                        Topic topic = new Topic() {
                            Name = name, Id = "SE_ScreenLockoutTurnedOff",
                            Instructions = "Explain why automatic screen lock not turned on does not pose a security risk in this environment.", Style = SurveyHelper.TopicStyle.FreeForm
                        };
                        category.Topics.Add( topic );
                    }
                }
            }
            catch( Exception ex )
            {
                ReportLogger.Log( ex );
            }

            return category;
        }

        /// <summary>
        /// Builds category c18 with an SE_EphiNotBackedUp topic for each ePHI computer whose backup
        /// software is missing or not enabled, named by the computer's name. ePHI computer ids come
        /// from the computer identification worksheet in either layout. Exceptions are logged and
        /// the topics already added stay in the category.
        /// </summary>
        private static Category GetEphiNotBackedUpCategory( AssessmentData data, Survey computerIdentificationWorksheet, string[] savedServices )
        {
            bool ephiTabular = SurveyHelper.IsSurveyTabular( computerIdentificationWorksheet );

            Category category = new Category() {
                Enabled = true,
                Name = "Workstations with ePHI not backed up",
                Id = "c18"
            };

            try
            {
                bool tabular = true;
                List<int> computerIds = new List<int>();
                if( ephiTabular )
                {
                    foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( computerIdentificationWorksheet, SurveyHelper.TopicStyle.Table ) )
                    {
                        if( topic.Table != null && topic.Table.Rows != null )
                        {
                            foreach( InformTableRow row in topic.Table.Rows )
                            {
                                if( row.Cells != null && row.Cells.Count > 5 )
                                {
                                    string selection = row.Cells[ 5 ].Value.ToString();
                                    if( row.Tags.Count == 0 )
                                    {
                                        continue;
                                    }

                                    try
                                    {
                                        if( selection != "Has ePHI" )
                                        {
                                            continue;
                                        }

                                        int computerId = Convert.ToInt32( row.Tags[ 0 ] );
                                        // Ids are deduplicated so each computer is examined once.
                                        if( !computerIds.Contains( computerId ) )
                                        {
                                            computerIds.Add( computerId );
                                        }
                                    }
                                    catch( Exception )
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach( Topic topic in SurveyHelper.GetTopicWithId( computerIdentificationWorksheet, "CI_1000" ) )
                    {
                        if( topic.Tags.Count == 0 )
                        {
                            continue;
                        }

                        try
                        {
                            if( topic.GetSelectedChoice() != "Has ePHI" )
                            {
                                continue;
                            }

                            int computerId = Convert.ToInt32( topic.Tags[ 0 ] );
                            if( !computerIds.Contains( computerId ) )
                            {
                                computerIds.Add( computerId );
                            }
                        }
                        catch( Exception )
                        {
                        }
                    }
                }

                List<Computer> computersWithIssues = new List<Computer>();
                foreach( int id in computerIds )
                {
                    List<SecurityCenter> firsts = new List<SecurityCenter>();
                    List<SecurityCenter> seconds = new List<SecurityCenter>();
                    List<SecurityCenter> thirds = new List<SecurityCenter>();
                    List<SecurityCenter> backups = new List<SecurityCenter>();
                    // This GetEndpointSoftware overload takes no product dictionaries; only the
                    // backups list is inspected afterwards.
                    data.GetEndpointSoftware( id, ref firsts, ref seconds, ref thirds, ref backups, savedServices );

                    // No backup entry at all adds the computer once. Otherwise each backup entry
                    // whose IsEnabled is not TRUE (any case) adds it again, so two disabled backup
                    // products yield two topics with the same name.
                    if( backups.Count == 0 )
                    {
                        computersWithIssues.Add( data.GetComputerDetails( id, AssessmentData.ComputerParts.Base ) );
                    }
                    else
                    {
                        foreach( SecurityCenter back in backups )
                        {
                            if( back.IsEnabled.ToUpper() != "TRUE" )
                            {
                                computersWithIssues.Add( data.GetComputerDetails( id, AssessmentData.ComputerParts.Base ) );
                            }
                        }
                    }
                }

                if( computersWithIssues.Count > 0 )
                {
                    List<string> computerNames = new List<string>();
                    // Topic names use computer.Name only, without address or OS.
                    foreach( Computer computer in computersWithIssues )
                    {
                        String name = computer.Name;

                        Topic topic = new Topic() {
                            Name = name, Id = "SE_EphiNotBackedUp",
                            Instructions = "Explain why ePHI not backed up does not pose a security risk in this environment.", Style = SurveyHelper.TopicStyle.FreeForm
                        };
                        category.Topics.Add( topic );
                    }
                }
            }
            catch( Exception ex )
            {
                ReportLogger.Log( ex );
            }

            return category;
        }

        /// <summary>
        /// Builds category c19. When more than 10 users exist and over 30 percent of them match the
        /// administrator query, every matching user gets an SE_TooManyDomainAdmins topic named
        /// "&lt;name&gt; / &lt;display name&gt;". Errors are logged and the category is returned as
        /// far as it got.
        /// </summary>
        private static Category GetTooManyDomainAdminsCategory( AssessmentData data )
        {
            Category category = new Category() {
                Enabled = true,
                Name = "Significantly high number of Domain Administrators",
                Id = "c19"
            };

            try
            {
                int domainAdministratorCount = 0;
                int totalUserCount = 0;

                DataTable result = new DataTable();
                // SQLite's LIKE is case-insensitive for ASCII letters, so memberof values
                // containing "Domain Admins" match the first pattern and values containing
                // "=Administrators" match the second.
                String sql = "select * from users where memberof like '%domain admin%' or memberof like '%=Administrators%'";
                data.db.GetDataTable( sql, ref result );
                domainAdministratorCount = result.Rows.Count;

                // The total counts rows of users with id >= 0.
                data.db.GetCountFromTable( "users", "id >= 0 ", ref totalUserCount );
                // Environments with 10 users or fewer are never flagged, whatever the ratio.
                if( totalUserCount > 10 )
                {
                    try
                    {
                        if( totalUserCount > 0 && domainAdministratorCount > 0 )
                        {
                            // more than 30% is too many
                            decimal percent = ( Convert.ToDecimal( domainAdministratorCount ) / Convert.ToDecimal( totalUserCount ) ) * 100;
                            // The percentage is computed in decimal, so 4 administrators out of 12
                            // users is 33.3 percent, above 30, and flags all 4; 3 of 12 is 25
                            // percent and flags none.
                            if( percent > 30 )
                            {
                                List<string> issues = new List<string>();
                                foreach( DataRow row in result.Rows )
                                {
                                    string userName = SQLiteDatabase.GetStringFromDataRow( row, "name" );
                                    string displayName = SQLiteDatabase.GetStringFromDataRow( row, "displayname" );

                                    String name = userName + " / " + displayName;

                                    Topic topic = new Topic() {
                                        Name = name, Id = "SE_TooManyDomainAdmins",
                                        Instructions = "Explain why this domain administrator does not pose a security risk in this environment.", Style = SurveyHelper.TopicStyle.FreeForm
                                    };
                                    category.Topics.Add( topic );
                                }
                            }
                        }
                    }
                    catch( Exception )
                    {
                    }
                }
            }
            catch( Exception ex )
            {
                ReportLogger.Log( "Error determining issue: " + ex );
            }

            return category;
        }

        /// <summary>
        /// Builds category c20 for ePHI computers whose object access auditing is off. It collects
        /// upper-cased ePHI computer names from the computer identification worksheet and checks
        /// the AUDIT OBJECT ACCESS rows of each matching security assessment. For each failing name
        /// it adds an SE_EphiComputerWithoutObjectLogging topic per computer record found under
        /// that name. Exceptions are logged and the partial category is returned.
        /// </summary>
        private static Category GetEphiComputerWithoutObjectLoggingCategory( Survey computerIdentificationWorksheet, AssessmentData data, SecurityAssessment sa )
        {
            bool tabular = SurveyHelper.IsSurveyTabular( computerIdentificationWorksheet );

            Category category = new Category() {
                Enabled = true,
                Name = "Computer with ePHI does not have object level auditing on",
                Id = "c20"
            };

            try
            {
                List<string> ephiComputerNames = new List<string>();
                // Same ePHI-name collection as the generic share category: cell 5 or CI_1000,
                // Tags[0] as the id, names upper-cased and kept once.
                if( tabular )
                {
                    foreach( Topic topic in SurveyHelper.GetTopicsWithStyle( computerIdentificationWorksheet, SurveyHelper.TopicStyle.Table ) )
                    {
                        if( topic.Table != null && topic.Table.Rows != null )
                        {
                            foreach( InformTableRow row in topic.Table.Rows )
                            {
                                if( row.Cells != null && row.Cells.Count > 5 )
                                {
                                    string selection = row.Cells[ 5 ].Value.ToString();
                                    if( row.Tags.Count == 0 )
                                    {
                                        continue;
                                    }

                                    try
                                    {
                                        if( selection != "Has ePHI" )
                                        {
                                            continue;
                                        }

                                        int computerId = Convert.ToInt32( row.Tags[ 0 ] );
                                        Dictionary<string, int> dictionary = data.GetComputers( " id = " + computerId.ToString() );
                                        foreach( string computerName in dictionary.Keys )
                                        {
                                            if( !ephiComputerNames.Contains( computerName.ToUpper() ) )
                                            {
                                                ephiComputerNames.Add( computerName.ToUpper() );
                                            }
                                        }
                                    }
                                    catch( Exception )
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach( Topic topic in SurveyHelper.GetTopicWithId( computerIdentificationWorksheet, "CI_1000" ) )
                    {
                        if( topic.Tags.Count == 0 )
                        {
                            continue;
                        }

                        try
                        {
                            if( topic.GetSelectedChoice() != "Has ePHI" )
                            {
                                continue;
                            }

                            int computerId = Convert.ToInt32( topic.Tags[ 0 ] );
                            Dictionary<string, int> dictionary = data.GetComputers( " id = " + computerId.ToString() );
                            foreach( string computerName in dictionary.Keys )
                            {
                                if( !ephiComputerNames.Contains( computerName.ToUpper() ) )
                                {
                                    ephiComputerNames.Add( computerName.ToUpper() );
                                }
                            }
                        }
                        catch( Exception )
                        {
                        }
                    }
                }

                bool policyConfigured = true;
                List<string> computerNames = new List<string>();
                foreach( ComputerSecurityAssessment computerSecurityAssessment in sa.ComputerList )
                {
                    // The assessment's computer name is upper-cased to match the stored ePHI
                    // names, so the comparison ignores case.
                    if( !ephiComputerNames.Contains( computerSecurityAssessment.computerName.ToUpper() ) )
                    {
                        continue;
                    }

                    Dictionary<string, List<PolicySettingRow>> dictionary = new Dictionary<string, List<PolicySettingRow>>();
                    if( computerSecurityAssessment != null )
                    {
                        // When auditpol output was captured, it is passed to GetPolicySettingRows
                        // as an extra argument; otherwise only the audit policy is used.
                        if( string.IsNullOrEmpty( computerSecurityAssessment.auditpolOutput ) )
                        {
                            sa.GetPolicySettingRows( computerSecurityAssessment.computerName, computerSecurityAssessment.auditPolicy, ref dictionary );
                        }
                        else
                        {
                            sa.GetPolicySettingRows( computerSecurityAssessment.computerName, computerSecurityAssessment.auditPolicy, ref dictionary,
                                                     computerSecurityAssessment.auditpolOutput );
                        }
                    }

                    foreach( string policyName in dictionary.Keys )
                    {
                        List<PolicySettingRow> rows = dictionary[ policyName ];
                        foreach( PolicySettingRow row in rows )
                        {
                            if( policyName.ToUpper() == "AUDIT OBJECT ACCESS" )
                            {
                                // A NO AUDITING or NOT ENABLED row records the computer once and
                                // sets policyConfigured false for the whole run.
                                if( row.setting.ToUpper() == "NO AUDITING" || row.setting.ToUpper() == "NOT ENABLED" )
                                {
                                    if( !computerNames.Contains( computerSecurityAssessment.computerName ) )
                                    {
                                        computerNames.Add( computerSecurityAssessment.computerName );
                                    }

                                    policyConfigured = false;
                                }
                            }
                        }
                    }
                }

                // Topics are built only after all assessments are read, from the de-duplicated
                // list of failing names.
                if( !policyConfigured )
                {
                    List<string> name2 = new List<string>();
                    foreach( string computerName in computerNames )
                    {
                        // Single quotes are doubled so a name such as LAB'1 stays one SQL string
                        // literal. Each computer id found under that name gets a topic named
                        // "<name> / <IP addresses> / <OS>".
                        Dictionary<string, int> dictionary = data.GetComputers( " name like '" + computerName.Replace( "'", "''" ) + "' " );
                        foreach( int computerId in dictionary.Values )
                        {
                            Computer computer = data.GetComputerDetails( computerId, AssessmentData.ComputerParts.Base );
                            String name = computer.Name + " / " + computer.IpAddresses + " / " + computer.osBestValueNoOsVersion;
                            Topic topic = new Topic() {
                                Name = name, Id = "SE_EphiComputerWithoutObjectLogging",
                                Instructions = "Explain why this computer with ePHI not having object level auditing on does not pose a security risk in this environment.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            category.Topics.Add( topic );
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                ReportLogger.Log( ex );
            }

            return category;
        }
    }
}
