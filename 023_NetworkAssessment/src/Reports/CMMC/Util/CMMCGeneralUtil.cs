/*
 * Builds the account and port findings used by CMMC reports, mostly by checking scanned directory
 * data in AssessmentData against the answers in a user-review survey. Every survey-based helper
 * first calls OutputUserAccessTable, which turns the first category's topic tables into UserAccess
 * rows. Survey rows are matched to scanned users with the key "UserName/DisplayName". Age checks
 * add 30 or 90 days to GetBestLastLogin and compare the result with the assessment run date. The
 * port helpers all start from GetExternalPort and keep only some of its rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System.Data;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkDetectiveHelper;

namespace NetworkAssessment.Reports.CMMC.Util
{
    public class CMMCGeneralUtil
    {
        public static List<string> GetPotentialGenericAccounts(AssessmentData assessmentData)
        {
            List<string> results = new List<string>();

            foreach (var x in assessmentData.GetDomains())
            {
                var users = assessmentData.GetEnabledUsersForDomain(x.id);

                if (users.Count > 0)
                {
                    foreach (var user in users)
                    {
                        if (IsGeneric(user.UserName, user.DisplayName, user.FirstName, user.LastName))
                            results.Add(x.Name + @"\" + user.UserName);
                    }
                }
            }

            // Local accounts are checked only when IsWorkGroup finds "NoDomain" in the collection
            // arguments.
            if (IsWorkGroup(assessmentData))
            {
                var localAdmin = assessmentData.GetLocalAccountsForDomainWithComputers(-1);
                foreach (var admin in localAdmin)
                {
                    if (IsGeneric(admin.Name, admin.FullName, admin.FirstName, admin.LastName))
                        results.Add(admin.ComputerName + @"\" + admin.Name);
                }
            }

            return results;
        }

        /// <summary>
        /// Holds one row of the user-review worksheet. Every cell is kept as text, and a null cell
        /// becomes an empty string. DomainName comes from the topic id, not from a cell.
        /// </summary>
        public class UserAccess
        {
            public string UserName { get; set; }
            public string DisplayName { get; set; }
            public string IsPrivileged { get; set; }
            public string LastLogin { get; set; }
            public string Status { get; set; }
            public string HasRemoteAccess { get; set; }
            public string Authorised { get; set; }
            public string DomainName { get; set; }
        }

        public static List<string> GetFormerEmployeeWithEnabledAccount(AssessmentData assessmentData, Survey.Model.Survey userReview)
        {
            List<string> formerEmployee = GetFormerEmployeeAccount(userReview);

            List<string> results = new List<string>();

            foreach (var x in assessmentData.GetDomains())
            {
                var domain = x.name;

                foreach(var user in assessmentData.GetEnabledUsersForDomain(x.id))
                {
                    string name = user.UserName + "/" + user.DisplayName;

                    if (!formerEmployee.Contains(name))
                        continue;

                    // A user is added only when its Enabled text is exactly the lower-case word
                    // "enabled".
                    if(user.Enabled == "enabled")
                        results.Add(domain + @"\" + user.UserName);
                }
            }

            return results;
        }

        /// <summary>
        /// The status is compared in upper case, so "former employee" and "Former Employee" both
        /// match. Results use the same "UserName/DisplayName" key that the scanned users are
        /// matched on.
        /// </summary>
        public static List<string> GetFormerEmployeeAccount(Survey.Model.Survey userReview)
        {
            List<string> results = new List<string>();

            List<UserAccess> data = OutputUserAccessTable(userReview);

            foreach (var userAccess in data)
            {
                if (userAccess.Status.ToUpper() == "FORMER EMPLOYEE")
                    results.Add(userAccess.UserName + "/" + userAccess.DisplayName);
            }

            return results;
        }

        /// <summary>
        /// Finds scanned enabled users whose review status is Employee or Third Party but who have
        /// no login within 30 days of the run date. Each one is returned as a two-line "Name:" /
        /// "Last Login:" entry. For example, a last login 45 days before the run date plus 30 days
        /// is still 15 days early, so the user is listed. A last login 20 days before the run date
        /// is not listed.
        /// </summary>
        public static List<string> GetPotentialFormerUsersWithEnabledAccounts(AssessmentData assessmentData, Survey.Model.Survey userReview)
        {
            List<string> results = new List<string>();
            
            List<string> currentUser = GetCurrentUserAccount(userReview);
            string dateFormat = "MMM-dd-yyyy";
            foreach (var x in assessmentData.GetDomains())
            {
                var domain = x.name;
                var enabledUsers = assessmentData.GetEnabledUsersForDomain(x.id);
                foreach (var user in enabledUsers)
                {
                    // Accounts that NdHelper treats as system users in this domain are never
                    // reported.
                    if (NdHelper.IsSystemUser(user.UserName, domain))
                        continue;

                    string name = user.UserName + "/" + user.DisplayName;

                    if (!currentUser.Contains(name))
                        continue;

                    if (user.Enabled == "enabled")
                    {
                        bool expired = false;
                        string lastLogin = "<None>";

                        // If reading or formatting the last login throws, the account counts as
                        // expired, so an account with no usable login is reported.
                        try
                        {
                            if (user.GetBestLastLogin().AddDays(30) < assessmentData.runDate)
                                expired = true;
                            lastLogin = user.GetBestLastLogin().ToString(dateFormat + " h:mm:ss tt");
                        }
                        catch (Exception e)
                        {
                            expired = true;
                        }

                        if (expired)
                        {
                            // Formatting is tried again for the output. If it throws again, the
                            // entry shows "Last Login: <Unknown>" instead of dropping the user.
                            try
                            {
                                results.Add("Name: " + user.DisplayName + Environment.NewLine +
                                            "Last Login: " + user.GetBestLastLogin().ToString(dateFormat + " h:mm:ss tt"));
                            }
                            catch (Exception e)
                            {
                                results.Add("Name: " + user.DisplayName + Environment.NewLine +
                                            "Last Login: <Unknown>");
                            }
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Returns the keys of rows whose status, in upper case, is exactly EMPLOYEE or THIRD
        /// PARTY. Former statuses do not match because the whole string is compared.
        /// </summary>
        public static List<string> GetCurrentUserAccount(Survey.Model.Survey userReview)
        {
            List<string> results = new List<string>();

            List<UserAccess> data = OutputUserAccessTable(userReview);

            foreach (var userAccess in data)
            {
                if (userAccess.Status.ToUpper() == "EMPLOYEE" || userAccess.Status.ToUpper() == "THIRD PARTY")
                    results.Add(userAccess.UserName + "/" + userAccess.DisplayName);
            }

            return results;
        }

        /// <summary>
        /// Returns every non-system row whose Authorised cell, in upper case, is not "YES". An
        /// empty cell or "No" both count as unauthorised. The system-user check gets an empty
        /// domain because worksheet rows are checked without one.
        /// </summary>
        public static List<string> GetUnauthorizedUsers(Survey.Model.Survey userReview)
        {
            List<string> results = new List<string>();

            List<UserAccess> data = OutputUserAccessTable(userReview);

            foreach (var userAccess in data)
            {
                if (NdHelper.IsSystemUser(userAccess.UserName, ""))
                    continue;

                if (userAccess.Authorised.ToUpper() != "YES")
                {
                    results.Add(userAccess.UserName + "/" + userAccess.DisplayName);
                }
            }

            return results;
        }

        /// <summary>
        /// Reports former employees and former third parties whose scanned account logged in
        /// recently. A row qualifies when the last login plus 30 days is on or after the run date.
        /// For example, a login 10 days before the run date is listed, and a login 31 days before
        /// is not.
        /// </summary>
        public static List<string> GetActiveLoginForEmployeeOrThirdParty(AssessmentData assessmentData, Survey.Model.Survey userReview)
        {
            List<string> results = new List<string>();

            List<UserAccess> data = OutputUserAccessTable(userReview);

            foreach (var userAccess in data)
            {
                if (userAccess.Status.ToUpper() == "FORMER THIRD PARTY" || userAccess.Status.ToUpper() == "FORMER EMPLOYEE")
                {
                    int domainId = assessmentData.GetDomainId(userAccess.DomainName);
                    User user = assessmentData.GetUserByDomainAndUserName(domainId, userAccess.UserName);
                    // Any exception while looking up the user or reading its login is swallowed,
                    // and that row adds nothing.
                    try
                    {
                        if (user.GetBestLastLogin().AddDays(30) >= assessmentData.runDate)
                        {
                            results.Add(userAccess.UserName + "/" + userAccess.DisplayName);
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Reports rows marked Third Party whose scanned account's last login plus 30 days falls
        /// before the run date. Rows whose login can't be read are left out here, unlike in
        /// GetPotentialFormerThirdPartyWithEnabledAccount.
        /// </summary>
        public static List<string> GetPotentialFormerThirdPartyAccounts(AssessmentData assessmentData, Survey.Model.Survey userReview)
        {
            List<string> results = new List<string>();
            List<UserAccess> data = OutputUserAccessTable(userReview);

            foreach (var userAccess in data)
            {
                if (userAccess.Status.ToUpper() == "THIRD PARTY")
                {
                    int domainId = assessmentData.GetDomainId(userAccess.DomainName);
                    User user = assessmentData.GetUserByDomainAndUserName(domainId, userAccess.UserName);
                    try
                    {
                        if (user.GetBestLastLogin().AddDays(30) < assessmentData.runDate)
                        {
                            results.Add(userAccess.UserName + "/" + userAccess.DisplayName);
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            return results;
        }

        

        public static List<string> GetFormerThirdPartyWithEnabledAccount(AssessmentData assessmentData, Survey.Model.Survey userReview)
        {
            List<string> formerThirdParty = GetFormerThirdPartyAccount(userReview);

            List<string> results = new List<string>();

            foreach (var x in assessmentData.GetDomains())
            {
                var domain = x.name;

                foreach (var user in assessmentData.GetEnabledUsersForDomain(x.id))
                {
                    string name = user.UserName + "/" + user.DisplayName;

                    if (!formerThirdParty.Contains(name))
                        continue;

                    if (user.Enabled == "enabled")
                        results.Add(domain + @"\" + user.UserName);
                }
            }

            return results;
        }

        /// <summary>
        /// Collects the "UserName/DisplayName" keys of rows whose upper-cased status is FORMER
        /// THIRD PARTY.
        /// </summary>
        public static List<string> GetFormerThirdPartyAccount(Survey.Model.Survey userReview)
        {
            List<string> results = new List<string>();

            List<UserAccess> data = OutputUserAccessTable(userReview);

            foreach (var userAccess in data)
            {
                if (userAccess.Status.ToUpper() == "FORMER THIRD PARTY")
                    results.Add(userAccess.UserName + "/" + userAccess.DisplayName);
            }

            return results;
        }

        public static List<string> GetPotentialFormerThirdPartyWithEnabledAccount(AssessmentData assessmentData, Survey.Model.Survey userReview)
        {
            List<string> formerThirdParty = GetThirdPartyAccount(userReview);

            List<string> results = new List<string>();

            foreach (var x in assessmentData.GetDomains())
            {
                var domain = x.name;

                foreach (var user in assessmentData.GetEnabledUsersForDomain(x.id))
                {
                    string name = user.UserName + "/" + user.DisplayName;

                    if (!formerThirdParty.Contains(name))
                        continue;

                    if (user.Enabled == "enabled")
                    {
                        bool expired = false;
                        string lastLogin = "<None>";
                        
                        // An exception from the login lookup marks the account as expired, so
                        // unreadable logins are reported rather than skipped.
                        try
                        {
                            if (user.GetBestLastLogin().AddDays(30) < assessmentData.runDate)
                                expired = true;
                            lastLogin = user.GetBestLastLogin().ToLongDateString();
                        }
                        catch (Exception e)
                        {
                            expired = true;
                        }

                        if (expired)
                        {
                            results.Add(domain + @"\" + user.UserName);
                        }

                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Collects the keys of rows whose upper-cased status is exactly THIRD PARTY.
        /// </summary>
        public static List<string> GetThirdPartyAccount(Survey.Model.Survey userReview)
        {
            List<string> results = new List<string>();

            List<UserAccess> data = OutputUserAccessTable(userReview);

            foreach (var userAccess in data)
            {
                if (userAccess.Status.ToUpper() == "THIRD PARTY")
                    results.Add(userAccess.UserName + "/" + userAccess.DisplayName);
            }

            return results;
        }


        /// <summary>
        /// Checks every review row, whatever its status, and reports those whose account's last
        /// login is more than 90 days before the run date. For example, 100 days gives 100 - 90 =
        /// 10 days past the limit, so the row is listed; 60 days is not. Rows that throw during
        /// lookup are skipped.
        /// </summary>
        public static List<string> GetPotentialTerminatedUsers(AssessmentData assessmentData, Survey.Model.Survey userReview)
        {
            
            List<string> results = new List<string>();


            List<UserAccess> data = OutputUserAccessTable(userReview);

            foreach (var userAccess in data)
            {
                int domainId = assessmentData.GetDomainId(userAccess.DomainName);
                User user = assessmentData.GetUserByDomainAndUserName(domainId, userAccess.UserName);
                try
                {
                    if (user.GetBestLastLogin().AddDays(90) < assessmentData.runDate)
                    {
                        results.Add(userAccess.UserName + "/" + userAccess.DisplayName);
                    }
                }
                catch (Exception e)
                {

                }
            }
            
            return results;
        }

        /// <summary>
        /// Flags an account as generic when its name is ADMINISTRATOR or ADMIN in any case.
        /// Otherwise it is flagged when the display name has fewer than two space-separated words,
        /// or when its first two words are equal. For example, "Reception" is flagged, and so is
        /// "Test Test". A null or empty name or display name is never flagged.
        /// </summary>
        private static bool IsGeneric(string name, string displayName, string firstName, string lastName)
        {
            bool retVal = false;
            
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(displayName))
                return retVal;
            
            if(name.ToUpper() == "ADMINISTRATOR")
                retVal = true;
            else if (name.ToUpper() == "ADMIN")
                retVal = true;
            else
            {
                // The split is on single spaces only, so "John  Smith" with two spaces gives
                // "John", "" and "Smith". That is not flagged, because the first two words differ.
                string[] names = displayName.Split(new[]{' '});
                if(names.Length < 2)
                    retVal = true;
                else if (names[0] == names[1])
                    retVal = true;
            }

            // When both first and last names are present, a flagged account stays flagged only if
            // the two are identical. For example, display "Reception" with first "Front" and last
            // "Desk" ends as not generic.
            if (retVal && !string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))
            {
                retVal = firstName == lastName;
            }

            return retVal;
        }

        /// <summary>
        /// Reads the recorded collection arguments and returns true when the text contains
        /// "NoDomain". With several rows, only the last row decides the result. Any query or read
        /// failure returns false.
        /// </summary>
        public static bool IsWorkGroup(AssessmentData assessmentData)
        {
            try
            {
                bool retVal = false;

                DataTable table = new DataTable();
                assessmentData.db.GetDataTable("select value from collectionDetails where property='args' ", ref table);

                foreach (DataRow dataRow in table.Rows)
                {
                    string args = SQLiteDatabase.GetStringFromDataRow(dataRow, "value");
                    retVal = args.Contains("NoDomain");
                }

                return retVal;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads only the first category of the review survey and adds one UserAccess per table row
        /// across its topics. Cells 0 to 6 map in order to user name, display name, privileged,
        /// last login, status, remote access and authorised. No categories gives an empty list.
        /// </summary>
        public static List<UserAccess> OutputUserAccessTable(NetworkAssessment.Survey.Model.Survey userReview)
        {
            List<UserAccess> results = new List<UserAccess>();

            List<Category> categories = userReview.Categories;
            if (categories.Count > 0)
            {
                foreach (var topic in categories[0].Topics)
                {
                    var table = topic.Table;
                    foreach (var row in table.Rows)
                    {
                        var userAccess = new UserAccess();
                        userAccess.UserName = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                        userAccess.DisplayName = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                        userAccess.IsPrivileged = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                        userAccess.LastLogin = row.Cells[3].Value == null ? "" : row.Cells[3].Value.ToString();
                        userAccess.Status = row.Cells[4].Value == null ? "" : row.Cells[4].Value.ToString();
                        userAccess.HasRemoteAccess = row.Cells[5].Value == null ? "" : row.Cells[5].Value.ToString();
                        userAccess.Authorised = row.Cells[6].Value == null ? "" : row.Cells[6].Value.ToString();
                        // DomainName is the sixth underscore-separated part (index 5) of the topic
                        // id. For example, "a_b_c_d_e_CORP" gives "CORP".
                        var parts = topic.Id.Split('_').ToList();
                        userAccess.DomainName = parts[5];
                        results.Add(userAccess);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Keeps the port rows whose justification is empty or whitespace only, in the same order
        /// as GetExternalPort.
        /// </summary>
        public static List<ExternalPortClass> CMMC_MissingPortJustificationDisplay(NetworkAssessment.Survey.Model.Survey ExternalPortWorksheet)
        {
            List<ExternalPortClass> AllPortJustification = GetExternalPort(ExternalPortWorksheet);
            List<ExternalPortClass> OutputJustification = new List<ExternalPortClass>();
                foreach(ExternalPortClass i in AllPortJustification)
                {
                    if (string.IsNullOrWhiteSpace(i.Justification))
                    {
                        OutputJustification.Add(i);
                    }
                }
                return OutputJustification;
        }
        
        /// <summary>
        /// Turns every category of the port worksheet into ExternalPortClass rows, unlike the user
        /// table, which reads only the first category. The category name becomes the IP address.
        /// Cells 0 to 2 give the port, the justification and the protocol-security answer.
        /// </summary>
        public static List<ExternalPortClass> GetExternalPort(NetworkAssessment.Survey.Model.Survey ExternalPortWorksheet)
        {
            List<ExternalPortClass> output = new List<ExternalPortClass>();

                foreach (var category in ExternalPortWorksheet.Categories)
                {
                    foreach (var topic in category.Topics)
                    {
                        var table = topic.Table;
                        foreach (var row in table.Rows)
                        {
                            ExternalPortClass data = new ExternalPortClass();


                            data.Ip = category.Name;
                            data.PortNumber = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                            data.Justification = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                            data.ProtocolSecure = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                            string sTemp = "";
                            try
                            {
                                // If reading the fourth cell throws, the exception is swallowed
                                // and sTemp stays empty.
                                if (row.Cells.Count > 2)
                                {
                                    sTemp = row.Cells[3].Value == null ? "" : row.Cells[3].Value.ToString();
                                }
                            }
                            catch (Exception e) { }

                            // A row counts as documented when the fourth cell is exactly "Yes". It
                            // also counts when that cell is anything but "No" and the topic has
                            // attachments. For example, an empty cell with one attachment gives
                            // "Yes", and "No" with attachments gives "No". The comparison is
                            // case-sensitive, so "yes" alone counts only through attachments.
                            bool yes = sTemp.Equals("Yes");
                            bool attach = !sTemp.Equals("No") && topic.Attachments.Count > 0;



                            if (yes | attach)

                                data.Documented = "Yes";
                            else
                                data.Documented = "No";

                            output.Add(data);

                        }
                    }
                }
                return output;
            }

        /// <summary>
        /// Returns the port rows whose Documented value is not "Yes", in GetExternalPort order.
        /// </summary>
        public static List<ExternalPortClass> CMMC_SecurityFeaturesNotDocumented(NetworkAssessment.Survey.Model.Survey ExternalPortWorksheet)
            {

                List<ExternalPortClass> AllPortJustification = GetExternalPort(ExternalPortWorksheet);
                List<ExternalPortClass> OutputJustification = new List<ExternalPortClass>();
                foreach (ExternalPortClass i in AllPortJustification)
                {

                        if(i.Documented != "Yes")
                        {
                            OutputJustification.Add(i);
                        }
                    
                }
                return OutputJustification;
            }

        /// <summary>
        /// Holds an IP address, a port and its mitigation text. Each field starts as an empty
        /// string, and the constructor replaces all three.
        /// </summary>
        public class ExternalPortMitigation
        {
            public string IpAddress = "";
            public string PortNumber = "";
            public string MitigationText = "";

            public ExternalPortMitigation(string ip, string port, string mitigationText)
            {
                IpAddress = ip;
                PortNumber = port;
                MitigationText = mitigationText;
            }
        }
    }
}
