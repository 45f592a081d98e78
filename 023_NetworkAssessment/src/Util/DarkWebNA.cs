using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Util
{
    public class DarkWebNA
    {
        /// <summary>
        /// Error is both the starting value and the result GetCompromisedPasswordsType returns when
        /// no idAgent row deserializes into either known shape.
        /// </summary>
        public enum CompromisedPasswordsType {Error, IdAgent, DarkNetScout}; 

        /// <summary>
        /// One record in the bare-array shape of the idAgent "results" JSON;
        /// GetCompromisedPasswordsDarkNetScout deserializes these with Newtonsoft and then rebuilds
        /// each one through the constructor, so the stored password ends up masked.
        /// </summary>
        public class DarkNetScoutEntry
        {
            public string Email { get; set; }
            public string EmailDomain { get; set; }
            public string LastDocId { get; set; }
            public string LastPostDate { get; set; }
            public string LastCompromiseDate { get; set; }
            public string Source { get; set; }
            public string Password { get; set; }

            /// <summary>
            /// The password must not be null, because Contains is called on it before any masking.
            /// </summary>
            public DarkNetScoutEntry(string email, string emailDomain, string password, string sha1, string theSourceDate, string theSourceCategory, string lastCompromiseDate)
            {
                Email = email;
                EmailDomain = emailDomain;
                Password = password;
                // MaskPassword always returns exactly 15 characters and at least 11 of them are
                // '*', so a value that is 15 long and holds a '*' is taken as already masked and
                // kept. This stops an entry that is rebuilt from stored data from being masked a
                // second time, which would cut the visible prefix down to a single character.
                if ((Password.Contains('*')) && (Password.Length == 15))
                {
                    // already masked
                }
                else
                {
                    Password = MaskPassword(password);
                }

                // sha1 is stored as LastDocId and the source date as LastPostDate;
                // GetDarkWebOutputs later copies these into Sha1OrLastDocId and CompromiseDate,
                // and LastPostDate is the field that latest-breach lookups and the per-domain
                // sampling parse as a date.
                LastDocId = sha1;
                LastPostDate = theSourceDate;
                Source = theSourceCategory;
                LastCompromiseDate = lastCompromiseDate;
            }

            /// <summary>
            /// Keeps a short prefix and pads with '*' so every result is 15 characters and the real
            /// length stays hidden. Examples: "secret123" (9 chars) gives "secr" plus 11 stars,
            /// "abc" gives "a" plus 14 stars, and "x" or "" gives 15 stars. A null argument throws
            /// on Length.
            /// </summary>
            public static string MaskPassword(string orig)
            {
                string ret = "";
                if (orig.Length > 4)
                {
                    ret += orig.Substring(0, 4);
                    for (int i = 0; i < 11; i++)
                    {
                        ret += "*";
                    }
                    return ret;
                }
                else
                {
                    if (orig.Length > 1)
                    {
                        ret += orig.Substring(0, 1);
                        for (int i = 0; i < 14; i++)
                        {
                            ret += "*";
                        }
                        return ret;
                    } else
                    {
                        return "***************";
                    }
                }
            }
        }
        /// <summary>
        /// Common row shape that both idAgent formats, the separate table and the JSON parser are
        /// turned into; Matches defines when two rows count as the same record.
        /// </summary>
        public class DarkWebOutput
        {
            public string Email = "";
            public string EmailDomain = "";
            public string Password = "";
            /// <summary>
            /// Holds the sha1 from IdAgentEntry, the LastDocId from DarkNetScoutEntry, or "N/A" for
            /// rows built by the JSON parser.
            /// </summary>
            public string Sha1OrLastDocId = "";
            /// <summary>
            /// Kept as text, not a DateTime. The parser writes the "u" format or "N/A", and the
            /// sorters and latest-date readers parse it with DateTime.Parse, skipping or failing on
            /// values that do not parse.
            /// </summary>
            public string CompromiseDate = "";
            public string Source = "";
            /// <summary>
            /// Origin flags for rows from the JSON parser: compromise list, livesearch list, or
            /// both. GetDarkWebOutputFrom encodes them, and the seven-argument constructor decodes
            /// them.
            /// </summary>
            public bool FromDarkWebIdCompromise = false;
            public bool FromDarkWebIdLivesearch = false;
            public bool FromDarkWebIdBothCompromiseAndLivesearch = false;

            public DarkWebOutput(string email, string emaildomain, string password, string sha1OrLastDocId, string compromiseDate, string source)
            {
                Email = email;
                EmailDomain = emaildomain;
                // The password is stored after NetworkAssessmentUtil.CleanXml, so Matches compares
                // the cleaned value, not the one passed in.
                Password = NetworkAssessmentUtil.CleanXml(password);
                Sha1OrLastDocId = sha1OrLastDocId;
                CompromiseDate = compromiseDate;
                Source = source;
            }

            /// <summary>
            /// fromObject is the code made by GetDarkWebOutputFrom. The checks are substring tests,
            /// so "CL" sets all three flags and "" sets none; a null fromObject throws on the first
            /// Contains.
            /// </summary>
            public DarkWebOutput(string email, string emaildomain, string password, string sha1OrLastDocId, string compromiseDate, string source, string fromObject)
            {
                Email = email;
                EmailDomain = emaildomain;
                Password = NetworkAssessmentUtil.CleanXml(password);
                Sha1OrLastDocId = sha1OrLastDocId;
                CompromiseDate = compromiseDate;
                Source = source;
                if (fromObject.Contains("C"))
                {
                    FromDarkWebIdCompromise = true;
                }
                if (fromObject.Contains("L"))
                {
                    FromDarkWebIdLivesearch = true;
                }
                // Checked on its own, after the single-letter tests, so a "CL" row also has
                // FromDarkWebIdCompromise and FromDarkWebIdLivesearch set.
                if (fromObject.Contains("CL"))
                {
                    FromDarkWebIdBothCompromiseAndLivesearch = true;
                }
            }


            /// <summary>
            /// Two rows match when email, password, sha1-or-doc-id, compromise date and source are
            /// all equal under a current-culture, case-insensitive comparison. EmailDomain and the
            /// origin flags are not compared, so rows that differ only in those count as
            /// duplicates. Every de-duplication in this class goes through this method.
            /// </summary>
            public bool Matches(DarkWebOutput other)
            {
                if (!other.Email.Equals(Email, StringComparison.CurrentCultureIgnoreCase))
                    return false;
                if (!other.Password.Equals(Password, StringComparison.CurrentCultureIgnoreCase))
                    return false;
                if (!other.Sha1OrLastDocId.Equals(Sha1OrLastDocId, StringComparison.CurrentCultureIgnoreCase))
                    return false;
                if (!other.CompromiseDate.Equals(CompromiseDate, StringComparison.CurrentCultureIgnoreCase))
                    return false;
                if (!other.Source.Equals(Source, StringComparison.CurrentCultureIgnoreCase))
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Object shape of an idAgent "results" value: "list" holds the entries and "total" is the
        /// count that GetCompromisedPasswordsTotalIdAgent adds up.
        /// </summary>
        public class IdAgentObject
        {
            public string self { get; set; }
            public List<IdAgentEntry> list { get; set; }

            public int total { get; set; }
        }

        /// <summary>
        /// One entry of IdAgentObject.list. Unlike DarkNetScoutEntry, the constructor cleans the
        /// password with CleanXml but does not mask it.
        /// </summary>
        public class IdAgentEntry
        {
            public string email { get; set; }
            public string emaildomain { get; set; }
            public string password { get; set; }
            public string sha1 { get; set; }
            public string SourceDate { get; set; }
            public string UpdateDate { get; set; }
            public string CreationDate { get; set; }
            public long passwordstatus_id { get; set; }
            public long severity_id { get; set; }
            public long sourcecategory_id { get; set; }
            public string sourcecategory { get; set; }
            public string passwordstatusname { get; set; }

            public IdAgentEntry(string Email, string EmailDomain, string Password, string Sha1, string theSourceDate, string theSourceCategory)
            {
                email = Email;
                emaildomain = EmailDomain;
                password = NetworkAssessmentUtil.CleanXml(Password);
                sha1 = Sha1;
                SourceDate = theSourceDate;
                sourcecategory = theSourceCategory;
            }
        }

        public static List<DarkWebOutput> GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(AssessmentData assessmentData)
        {
            if (assessmentData.HasDwidTable())
            {
                // Copied into a new list so the idAgent rows appended below go into a list this
                // method owns.
                List<DarkWebOutput> orig = new List<DarkWebOutput>(assessmentData.GetDarkWebOutputs());
                string[] domainsToCheckDwid = assessmentData.GetDomainsToCheckDwid();

                HashSet<string> domainsToCheckDwidSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string dcd in domainsToCheckDwid)
                {
                    // Leading '@' characters are removed and then whitespace, so "@a.com" and
                    // "a.com" give the same key; the HashSet uses OrdinalIgnoreCase, so case does
                    // not matter either.
                    domainsToCheckDwidSet.Add(dcd.TrimStart('@').Trim());
                }
                List<DarkWebOutput> idAgentDarkNet = GetDarkWebOutputsFromIdAgentDarkNet(assessmentData);
                foreach (DarkWebOutput dwoIdAgentDarkNet in idAgentDarkNet)
                {
                    // The same '@' and whitespace trimming is applied to the row's domain so it is
                    // compared on the same terms as the keys in the set.
                    if (!domainsToCheckDwidSet.Contains(dwoIdAgentDarkNet.EmailDomain.TrimStart('@').Trim()))
                    {
                        orig.Add(dwoIdAgentDarkNet);
                    }
                }
                return orig;

            }
            else
            {
                return GetDarkWebOutputsFromIdAgentDarkNet(assessmentData);
            }
        }
        public static string[] GetUniqueEmailDomainsDarkWebIdToLower(List<DarkWebOutput> darkWebOutputsDarkWebId)
        {
            string[] ret = darkWebOutputsDarkWebId.Select(o => o.EmailDomain).Distinct().ToArray();
            ret = GetStringArrayAfterRemovingStartingAtSymbol(ret);

            string[] ret2 = ret.Select(s => s.ToLowerInvariant()).ToArray();
            return ret2;
        }

        public static string[] GetStringArrayAfterRemovingStartingAtSymbol(string[] orig)
        {
            string[] ret = orig;
            for (int i = 0; i < ret.Length; i++)
            {
                if (ret[i].StartsWith("@"))
                {
                    ret[i] = ret[i].Substring(1);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads both idAgent JSON shapes from the database and merges them into one list with
        /// GetDarkWebOutputs. The IdAgent rows come first, so when a DarkNetScout row matches one
        /// of them, the IdAgent version is the one kept.
        /// </summary>
        public static List<DarkWebOutput> GetDarkWebOutputsFromIdAgentDarkNet(AssessmentData assessmentData)
        {

            List<DarkWebOutput> darkWebOutputs = new List<DarkWebOutput>();
            List<IdAgentEntry> compromisedPasswordsIdAgent = new List<IdAgentEntry>();
            List<DarkNetScoutEntry> compromisedPasswordsDarkNetScout = new List<DarkNetScoutEntry>();
            compromisedPasswordsIdAgent = DarkWebNA.GetCompromisedPasswordsIdAgent(assessmentData);
            compromisedPasswordsDarkNetScout = DarkWebNA.GetCompromisedPasswordsDarkNetScout(assessmentData);

            darkWebOutputs = DarkWebNA.GetDarkWebOutputs(compromisedPasswordsIdAgent, compromisedPasswordsDarkNetScout);

            return darkWebOutputs;
        }

        /// <summary>
        /// Linear scan with Matches. Calling it once per insert, as the merge methods do, makes
        /// building a list of n rows take O(n²) comparisons.
        /// </summary>
        public static bool DarkWebOutputsHas(List<DarkWebOutput> darkWebOutputs, DarkWebOutput thedwo)
        {
            foreach (DarkWebOutput dwo in darkWebOutputs)
            {
                if (dwo.Matches(thedwo))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first row that matches, or null when none does; the JSON parser calls it in
        /// a loop to find and remove every matching row.
        /// </summary>
        public static DarkWebOutput DarkWebOutputsGetMatch(List<DarkWebOutput> darkWebOutputs, DarkWebOutput thedwo)
        {
            foreach (DarkWebOutput dwo in darkWebOutputs)
            {
                if (dwo.Matches(thedwo))
                    return dwo;
            }
            return null;
        }
        /// <summary>
        /// Turns each entry into a DarkWebOutput with the six-argument constructor, so no origin
        /// flag is set, and skips any row that Matches one already added, whether it came from the
        /// same list or the other one. DarkNetScout's LastDocId, LastPostDate and Source become
        /// Sha1OrLastDocId, CompromiseDate and Source.
        /// </summary>
        public static List<DarkWebOutput> GetDarkWebOutputs(List<IdAgentEntry> compromisedPasswordsIdAgent, List<DarkNetScoutEntry> compromisedPasswordsDarkNetScout)
        {
            List<DarkWebOutput> dwos = new List<DarkWebOutput>();

            foreach (IdAgentEntry ie in compromisedPasswordsIdAgent)
            {
                DarkWebOutput thedwo = new DarkWebOutput(ie.email, ie.emaildomain, ie.password, ie.sha1, ie.SourceDate, ie.sourcecategory);
                if (!DarkWebOutputsHas(dwos, thedwo))
                {
                    dwos.Add(thedwo);
                }
            }
            foreach (DarkNetScoutEntry de in compromisedPasswordsDarkNetScout)
            {
                DarkWebOutput thedwo = new DarkWebOutput(de.Email, de.EmailDomain, de.Password, de.LastDocId, de.LastPostDate, de.Source);
                if (!DarkWebOutputsHas(dwos, thedwo))
                {
                    dwos.Add(thedwo);
                }
            }

            return dwos;
        }

        /// <summary>
        /// Parses a top-level JSON object whose property values may each hold a "compromises" array
        /// and a "livesearch" array. Each entry with a non-empty password becomes a masked
        /// DarkWebOutput. When a new row Matches earlier ones, the earlier ones are removed and the
        /// new row's flags record that both lists held it. Errors are caught at the entry, array
        /// and document levels, so bad input yields fewer rows or an empty list, never an
        /// exception.
        /// </summary>
        public static List<DarkWebOutput> GetDarkWebOutputs(string json)
        {
            List<DarkWebOutput> dwos = new List<DarkWebOutput>();
            string consoleout = "";
            string consoleout2 = "";
            List<string> existingpasswords = new List<string>();
            List<string> compromise2 = new List<string>();
            string mylog = "";
            int numerrors = 0;
            bool report = false;

            // A null or empty json skips parsing but still reaches the sort below and returns an
            // empty list.
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    // If the top-level JSON is not an object, this throws and the outer catch ends
                    // parsing with an empty list.
                    var jsonobj = JsonConvert.DeserializeObject<JObject>(json.ToString());
                    foreach (var prop in jsonobj.Children().OfType<JProperty>())
                    {
                        string topkey = prop.Name;
                        JToken topvalue = prop.Value;
                        try
                        {
                            // A property without "compromises" gives a null token, Children then
                            // throws, and the catch after this block skips straight to the
                            // "livesearch" part of the same property.
                            JToken chlist = topvalue["compromises"];
                            // A child that is not a JSON object fails the JObject cast outside the
                            // per-entry try, so the rest of this property's compromises are
                            // skipped by the surrounding catch.
                            foreach (JObject obj in chlist.Children())
                            {
                                try
                                {
                                    string email = "";
                                    string email_domain = "";
                                    string password = "N/A";
                                    int occurred = 0;
                                    string theCompromiseType = "";
                                    try
                                    {
                                        // A missing "search_value" gives a null email, which makes
                                        // the Contains call below throw; the per-entry catch then
                                        // drops this entry.
                                        email = (string)obj["search_value"];
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }
                                    if (report)
                                    {
                                        mylog = topkey + email;
                                    }
                                    if (email.Contains("@"))
                                    {
                                        int i = email.IndexOf('@');
                                        string email_domainsub = email.Substring(i);
                                        email_domain = email_domainsub;
                                    }
                                    try
                                    {
                                        password = (string)obj["password"];
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }
                                    // Entries without a password are dropped, so only leaked
                                    // credentials that include a password become rows.
                                    if (string.IsNullOrEmpty(password))
                                    {
                                        if (report)
                                        {
                                            existingpasswords.Add(email);
                                        }
                                        continue;
                                    }
                                    // Masked to 15 characters here, so Matches compares masked
                                    // values and two different passwords with the same first four
                                    // characters count as one.
                                    password = DarkNetScoutEntry.MaskPassword(password);
                                    string sha1OrLastDocId = "N/A";
                                    try
                                    {
                                        // "occurred" is read as Unix seconds. If the read fails,
                                        // occurred stays 0, which gives 1970-01-01 00:00:00Z
                                        // below.
                                        occurred = (int)obj["occurred"];
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }
                                    DateTime occurredDateTime = GetDateTimeFromUnixEpochTimeSeconds(occurred);
                                    // The "u" format writes universal sortable time ending in "Z",
                                    // so 0 seconds gives "1970-01-01 00:00:00Z". This text is what
                                    // the en-US DateTime.Parse in the final sort reads back.
                                    string occurredString = occurredDateTime.ToString("u");

                                    string compromiseDate = occurredString;
                                    try
                                    {
                                        theCompromiseType = (string)obj["source"];
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }
                                    DarkWebOutput thedwo = new DarkWebOutput(email, email_domain, password, sha1OrLastDocId, compromiseDate, theCompromiseType);
                                  
                                    if (report)
                                    {
                                        consoleout += email + " " + email_domain + " " + password + " " + sha1OrLastDocId + " " + compromiseDate + " " + theCompromiseType + Environment.NewLine;
                                    }

                                    bool emailAlreadyExisted = false;
                                    bool livesearchAlreadyProcessed = false;

                                    // Every earlier row that Matches is removed, not only the
                                    // first. If any of them came from livesearch, alone or with
                                    // both flags, the new row is marked as found in both lists;
                                    // otherwise it stays a compromise row. Because compromises are
                                    // handled before livesearch within a property, this case
                                    // arises when a later top-level property repeats a row, or
                                    // when the compromises array repeats one of its own.
                                    if (DarkWebOutputsHas(dwos, thedwo))
                                    {
                                        emailAlreadyExisted = true;
                                        DarkWebOutput thedwo2 = DarkWebOutputsGetMatch(dwos, thedwo);
                                        while (thedwo2 != null)
                                        {
                                            if (thedwo2.FromDarkWebIdLivesearch)
                                            {
                                                livesearchAlreadyProcessed = true;
                                            }
                                            if (thedwo2.FromDarkWebIdBothCompromiseAndLivesearch)
                                            {
                                                livesearchAlreadyProcessed = true;
                                            }

                                            dwos.Remove(thedwo2);
                                            if (report)
                                            {
                                                compromise2.Add(thedwo.Email);
                                            }
                                            thedwo2 = DarkWebOutputsGetMatch(dwos, thedwo);
                                        }
                                        if (livesearchAlreadyProcessed)
                                        {
                                            thedwo.FromDarkWebIdBothCompromiseAndLivesearch = true;
                                        }
                                        else
                                        {
                                            thedwo.FromDarkWebIdCompromise = true;
                                        }
                                    }
                                    // A row seen for the first time is marked as coming from the
                                    // compromise list.
                                    if (!emailAlreadyExisted)
                                    {
                                        thedwo.FromDarkWebIdCompromise = true;
                                    }
                                    // Added in every case, so each set of matching rows collapses
                                    // into this one newest row carrying the combined flags.
                                    dwos.Add(thedwo);
                                }
                                catch (Exception exc)
                                {
                                    string tst = "";
                                }
                            }
                        }
                        catch (Exception e)
                        {
                        }
                        try
                        {
                            // Same flow as the compromise branch, but the email comes from
                            // "email", the domain from "domain", and the date from
                            // "timeline.found". A missing "livesearch" key throws on Children and
                            // is caught below.
                            JToken chlist = topvalue["livesearch"];
                            foreach (JObject obj in chlist.Children())
                            {
                                try
                                {
                                    string email = "";
                                    string email_domain = "";
                                    string password = "N/A";
                                    string theCompromiseType = "";
                                    try
                                    {
                                        email = (string)obj["email"];
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }

                                    if (report)
                                    {
                                        mylog = topkey + email;
                                    }

                                    try
                                    {
                                        email_domain = (string)obj["domain"];
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }
                                    // A bare domain with a dot gets a leading '@' to match the
                                    // compromise form: "example.com" becomes "@example.com". One
                                    // without a dot, such as "localhost", stays as it is. A null
                                    // domain throws here and the entry is dropped.
                                    if (!email_domain.Contains("@"))
                                    {
                                        if (email_domain.Contains("."))
                                        {
                                            email_domain = "@" + email_domain;
                                        }
                                    }
                                    try
                                    {
                                        password = (string)obj["password"];
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }
                                    if (string.IsNullOrEmpty(password))
                                    {
                                        if (report)
                                        {
                                            existingpasswords.Add(email);
                                        }
                                        continue;
                                    }
                                    if (!string.IsNullOrEmpty(password))
                                    {
                                        password = DarkNetScoutEntry.MaskPassword(password);
                                    }

                                    string sha1OrLastDocId = "N/A";
                                    string compromiseDate = "N/A";

                                    // compromiseDate stays "N/A" when "timeline" is missing, or
                                    // when "found" is missing or cannot be cast to DateTime. Such
                                    // rows later make the en-US parse in the final sort fail.
                                    try
                                    {
                                        var sourceObj = obj["timeline"];
                                        if (sourceObj != null)
                                        {
                                            compromiseDate = ((DateTime)sourceObj["found"]).ToString("u");
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }
                                    string theSourceCategory = "N/A";

                                    try
                                    {
                                        theCompromiseType = (string)obj["source"];
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }
                                    string compromiseType = "";
                                    try
                                    {
                                        compromiseType = (string)obj["compromiseType"];
                                    }
                                    catch (Exception)
                                    {
                                        numerrors++;
                                    }

                                    // The stored source prefers "source", then "compromiseType",
                                    // and stays "N/A" when both are null or empty.
                                    if (!string.IsNullOrEmpty(theCompromiseType))
                                    {
                                        theSourceCategory = theCompromiseType;
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(compromiseType))
                                        {
                                            theSourceCategory = compromiseType;
                                        }
                                    }

                                    DarkWebOutput thedwo = new DarkWebOutput(email, email_domain, password, sha1OrLastDocId, compromiseDate, theSourceCategory);
                                    
                                    if (report)
                                    {
                                        consoleout += email + " " + email_domain + " " + password + " " + sha1OrLastDocId + " " + compromiseDate + " " + theSourceCategory + Environment.NewLine;
                                    }

                                    bool emailAlreadyExisted = false;
                                    bool compromiseAlreadyProcessed = false;

                                    // Mirror of the compromise branch: an earlier compromise-only
                                    // or both-lists row among those removed makes this row a
                                    // both-lists row; otherwise it is a livesearch row.
                                    if (DarkWebOutputsHas(dwos, thedwo))
                                    {
                                        emailAlreadyExisted = true;
                                        DarkWebOutput thedwo2 = DarkWebOutputsGetMatch(dwos, thedwo);
                                        while (thedwo2 != null)
                                        {
                                            if (thedwo2.FromDarkWebIdCompromise)
                                            {
                                                compromiseAlreadyProcessed = true;
                                            }
                                            if (thedwo2.FromDarkWebIdBothCompromiseAndLivesearch)
                                            {
                                                compromiseAlreadyProcessed = true;
                                            }

                                            dwos.Remove(thedwo2);
                                            if (report)
                                            {
                                                compromise2.Add(thedwo.Email);
                                            }
                                            thedwo2 = DarkWebOutputsGetMatch(dwos, thedwo);
                                        }
                                        if (compromiseAlreadyProcessed)
                                        {
                                            thedwo.FromDarkWebIdBothCompromiseAndLivesearch = true;
                                        }
                                        else
                                        {
                                            thedwo.FromDarkWebIdLivesearch = true;
                                        }
                                    }
                                    // A row seen for the first time is marked as coming from the
                                    // livesearch list.
                                    if (!emailAlreadyExisted)
                                    {
                                        thedwo.FromDarkWebIdLivesearch = true;
                                    }

                                    dwos.Add(thedwo);

                                }
                                catch (Exception exc)
                                {
                                    string stest = "";
                                }
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
                catch (Exception exc)
                {
                    string stest = "";
                }
            }
            try
            {
                // Sorts newest compromise date first, then by domain, email and password, reading
                // dates as en-US. A single row whose date does not parse, such as "N/A", makes the
                // whole sort throw; the exception is logged and the list keeps its insertion
                // order, since the assignment never happens.
                dwos = dwos.OrderByDescending(q => DateTime.Parse(q.CompromiseDate, new CultureInfo("en-US"))).ThenBy(o => o.EmailDomain).ThenBy(p => p.Email).ThenBy(r => r.Password).ToList();
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }

            if (report)
            {
                foreach (DarkWebOutput dwo in dwos)
                {
                    string email = dwo.Email;
                    string email_domain = dwo.EmailDomain;
                    string password = dwo.Password;
                    string sha1OrLastDocId = dwo.Sha1OrLastDocId;
                    string compromiseDate = dwo.CompromiseDate;
                    string theSourceCategory = dwo.Source;


                    consoleout2 += email + " " + email_domain + " " + password + " " + sha1OrLastDocId + " " + compromiseDate + " " + theSourceCategory + Environment.NewLine;
                }
            }

            return dwos;
        }

        /// <summary>
        /// Null-safe wrapper: a null AssessmentData reports no table instead of throwing.
        /// </summary>
        public static bool HasDwidTable(AssessmentData assessmentData)
        {
            if (assessmentData != null)
            {
                if (assessmentData.HasDwidTable())
                {
                	return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Null-safe wrapper over the AssessmentData check for either table.
        /// </summary>
        public static bool HasDwidOrIdAgentTable(AssessmentData assessmentData)
        {
            if (assessmentData != null)
            {
                if (assessmentData.HasDwidOrIdAgentTable())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A null AssessmentData counts as no error; otherwise the result is whatever
        /// AssessmentData reports.
        /// </summary>
        public static bool DwidScanErrored(AssessmentData assessmentData)
        {
            if (assessmentData != null)
            {
                
                return assessmentData.DwidScanErrored();
            }
            return false;
        }

        /// <summary>
        /// Inverse of the seven-argument constructor. The both-lists flag is checked first, so a
        /// row with all three flags gives "CL". A row with no flag set, as made by the six-argument
        /// constructor, gives "".
        /// </summary>
        public static string GetDarkWebOutputFrom(DarkWebOutput dwo)
        {
            if (dwo.FromDarkWebIdBothCompromiseAndLivesearch)
            {
                return "CL";
            }
            else if (dwo.FromDarkWebIdCompromise)
            {
                return "C";
            }
            else if (dwo.FromDarkWebIdLivesearch)
            {
                return "L";
            }
            return "";
        }

        /// <summary>
        /// Scans every idAgent row. The first row that deserializes as IdAgentObject settles the
        /// answer and ends the loop. A row that deserializes only as a DarkNetScoutEntry list sets
        /// DarkNetScout but the scan goes on, so a later IdAgentObject row still wins. If nothing
        /// deserializes, the result is Error. Parse failures of either shape are swallowed.
        /// </summary>
        public static CompromisedPasswordsType GetCompromisedPasswordsType(AssessmentData assessmentData)
        {
            CompromisedPasswordsType cpt = CompromisedPasswordsType.Error;

            if (assessmentData != null)
            {
                DataTable dt = new DataTable();
                assessmentData.db.GetDataTable("select results from idAgent", ref dt);

                foreach (DataRow dr in dt.Rows)
                {
                    string theResults = SQLiteDatabase.GetStringFromDataRow(dr, "results");
                    if (!string.IsNullOrEmpty(theResults))
                    {
                        try
                        {
                            // Newtonsoft throws when a JSON array is read into this object type,
                            // so array-shaped rows fall through to the list attempt below.
                            IdAgentObject iao = JsonConvert.DeserializeObject<IdAgentObject>(theResults);
                            if (iao != null)
                            {
                                cpt = CompromisedPasswordsType.IdAgent;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            List<DarkNetScoutEntry> cpts = JsonConvert.DeserializeObject<List<DarkNetScoutEntry>>(theResults);
                            if (cpts != null)
                            {
                                cpt = CompromisedPasswordsType.DarkNetScout;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                
            }
            return cpt;
        }

        /// <summary>
        /// Adds the "total" field of every object-shaped row, so the result is the sum the source
        /// reported, not a count of de-duplicated entries. Array-shaped rows and rows that fail to
        /// parse add nothing, and a database error returns the sum reached so far.
        /// </summary>
        public static int GetCompromisedPasswordsTotalIdAgent(AssessmentData assessmentData)
        {
            int ret = 0;
            try
            {

                if (assessmentData != null)
                {
                    DataTable dt = new DataTable();
                    assessmentData.db.GetDataTable("select results from idAgent", ref dt);

                    foreach (DataRow dr in dt.Rows)
                    {
                        string theResults = SQLiteDatabase.GetStringFromDataRow(dr, "results");
                        if (!string.IsNullOrEmpty(theResults))
                        {
                            try
                            {
                                IdAgentObject iao = JsonConvert.DeserializeObject<IdAgentObject>(theResults);
                                if (iao != null)
                                {
                                    ret += iao.total;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }
        /// <summary>
        /// Counts the elements of every array-shaped row, without de-duplication. Object-shaped
        /// rows fail to deserialize into a list and are skipped, and a database error returns the
        /// count reached so far.
        /// </summary>
        public static int GetCompromisedPasswordsTotalDarkNetScout(AssessmentData assessmentData)
        {
            int ret = 0;
            try
            {

                if (assessmentData != null)
                {
                    DataTable dt = new DataTable();
                    assessmentData.db.GetDataTable("select results from idAgent", ref dt);

                    foreach (DataRow dr in dt.Rows)
                    {
                        string theResults = SQLiteDatabase.GetStringFromDataRow(dr, "results");
                        if (!string.IsNullOrEmpty(theResults))
                        {
                            try
                            {
                                List<DarkNetScoutEntry> compromisedPasswordsIdAgent = JsonConvert.DeserializeObject<List<DarkNetScoutEntry>>(theResults);
                                if (compromisedPasswordsIdAgent != null)
                                {
                                    ret += compromisedPasswordsIdAgent.Count;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// AssessmentData must not be null here, since HasDwidTable is called on it directly. With
        /// the separate table, its row count is the total; otherwise the totals are the list
        /// lengths of both idAgent readers added together.
        /// </summary>
        public static int GetCompromisedPasswordsTotal(AssessmentData assessmentData)
        {
            int compromisedPasswordsTotal = 0;
            if (assessmentData.HasDwidTable())
            {
                compromisedPasswordsTotal = assessmentData.GetDarkWebIdTableRowCount();
            }
            else
            {
                int cpti = GetCompromisedPasswordsIdAgent(assessmentData).Count;
                int cptdn = GetCompromisedPasswordsDarkNetScout(assessmentData).Count;
                compromisedPasswordsTotal = cpti + cptdn;
            }
            return compromisedPasswordsTotal;
        }

        /// <summary>
        /// True when either table exists. Otherwise each collectionDetails "args" value is split on
        /// whitespace and searched for a token starting with "-idagen", ignoring case, so
        /// "-idagent" counts. foundIt is overwritten for each row, so only the last row decides. A
        /// database error or a null value stops the scan and returns the result so far.
        /// </summary>
        public static bool hasDarkWebScan(AssessmentData assessmentData)
        {
            bool foundIt = false;
            if (assessmentData.HasDwidOrIdAgentTable())
            {
                return true;
            }
            try
            {
                DataTable dt = new DataTable();
                assessmentData.db.GetDataTable("select value from collectionDetails where property='args'", ref dt);

                foreach (DataRow dr in dt.Rows)
                {
                    string value = SQLiteDatabase.GetStringFromDataRow(dr, "value");

                    string[] arstemp = value.Split();
                    bool foundit2 = false;
                    foreach (string sttemp in arstemp)
                    {
                        if (sttemp.StartsWith("-idagen", StringComparison.CurrentCultureIgnoreCase))
                        {
                            foundit2 = true;
                        }
                    }
                    foundIt = foundit2;
                }
            }
            catch (Exception exc)
            {

            }
            return foundIt;
        }

        /// <summary>
        /// Returns the largest SourceDate that DateTime.Parse accepts under the current culture.
        /// Unparseable dates are skipped, and with no parseable date the result is
        /// default(DateTime), year 1, which the scoring method treats as an old breach.
        /// </summary>
        public static DateTime GetCompromisedPasswordsLatestBreachDateIdAgent(AssessmentData assessmentData)
        {
            DateTime latestTime = default(DateTime);
            List<IdAgentEntry> compromisedPasswordsIdAgent = DarkWebNA.GetCompromisedPasswordsIdAgent(assessmentData);
            foreach (IdAgentEntry entry in compromisedPasswordsIdAgent)
            {
                try
                {
                    DateTime valdt = DateTime.Parse(entry.SourceDate);
                    if (valdt > latestTime)
                    {
                        latestTime = valdt;
                    }
                }
                catch (Exception exc)
                {
                }
            }
            return latestTime;
        }
        /// <summary>
        /// Same as the IdAgent version but reads LastPostDate; returns default(DateTime) when
        /// nothing parses.
        /// </summary>
        public static DateTime GetCompromisedPasswordsLatestBreachDateDarkNetScout(AssessmentData assessmentData)
        {
            DateTime latestTime = default(DateTime);
            List<DarkNetScoutEntry> compromisedPasswordsDarkNetScout = DarkWebNA.GetCompromisedPasswordsDarkNetScout(assessmentData);
            foreach (DarkNetScoutEntry entry in compromisedPasswordsDarkNetScout)
            {
                try
                {
                    DateTime valdt = DateTime.Parse(entry.LastPostDate);
                    if (valdt > latestTime)
                    {
                        latestTime = valdt;
                    }
                }
                catch (Exception exc)
                {
                }
            }
            return latestTime;
        }

        /// <summary>
        /// Works over the merged list, so the separate table's rows and any idAgent rows added for
        /// other domains are both considered. Rows dated "N/A" fail to parse and are skipped.
        /// </summary>
        public static DateTime GetCompromisedPasswordsLatestBreachDateDarkWebId(AssessmentData assessmentData)
        {
            DateTime latestTime = default(DateTime);
            List<DarkWebOutput> compromisedPasswordsIdAgent = DarkWebNA.GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(assessmentData);
            foreach (DarkWebOutput entry in compromisedPasswordsIdAgent)
            {
                try
                {
                    DateTime valdt = DateTime.Parse(entry.CompromiseDate);
                    if (valdt > latestTime)
                    {
                        latestTime = valdt;
                    }
                }
                catch (Exception exc)
                {
                }
            }
            return latestTime;
        }

        /// <summary>
        /// Keeps at most Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT entries per EmailDomain, the
        /// ones with the newest LastPostDate, each group ordered by email. The entries are the
        /// caller's own objects, not copies, so the date rewrites below change them in place.
        /// </summary>
        public static List<DarkNetScoutEntry> GetFiveEntriesPerDomainDarkNetScout(List<DarkNetScoutEntry> origlist)
        {
            List<DarkNetScoutEntry> retval = new List<DarkNetScoutEntry>();
            Dictionary<string, string> LastPostDates = new Dictionary<string, string>();
            retval.AddRange(origlist);
            // An entry whose LastPostDate does not parse has its original text saved under
            // EmailDomain + Email and is given the minimum DateTime as text, so the per-group sort
            // below can parse it and places it last. Two such entries with the same domain and
            // email make Dictionary.Add throw.
            foreach (DarkNetScoutEntry entry in retval)
            {
                bool hasValidDate = false;
                try
                {
                    DateTime valdt = DateTime.Parse(entry.LastPostDate);
                    hasValidDate = true;
                }
                catch (Exception exc)
                {
                    
                }

                if (!hasValidDate)
                {
                    LastPostDates.Add(entry.EmailDomain + entry.Email, entry.LastPostDate);
                    entry.LastPostDate = default(DateTime).ToString();
                }
            }

            Dictionary<string, List<DarkNetScoutEntry>> domainsToEntries = new Dictionary<string, List<DarkNetScoutEntry>>();
            foreach (DarkNetScoutEntry entry in retval)
            {
                if (!domainsToEntries.ContainsKey(entry.EmailDomain))
                {
                    List<DarkNetScoutEntry> newdomainslist = new List<DarkNetScoutEntry>();
                    newdomainslist.Add(entry);
                    domainsToEntries.Add(entry.EmailDomain, newdomainslist);
                } else
                {
                    domainsToEntries[entry.EmailDomain].Add(entry);
                }
            }

            Dictionary<string, List<DarkNetScoutEntry>> sampleDomainsToEntries = new Dictionary<string, List<DarkNetScoutEntry>>();
            foreach (KeyValuePair<string, List<DarkNetScoutEntry>> domainEntry in domainsToEntries)
            {

                // Every LastPostDate parses by now because unparseable ones were replaced above,
                // so this sort cannot throw on dates.
                List<DarkNetScoutEntry> domainEntryDomainEntriesSorted = domainEntry.Value.OrderByDescending(o => DateTime.Parse(o.LastPostDate)).ToList();
                // Example: with a limit of 5 and a group of 7, the 5 newest are kept; for each
                // kept entry whose date was replaced, the saved text is written back before it is
                // added.
                if (domainEntryDomainEntriesSorted.Count > Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT)
                {
                    List<DarkNetScoutEntry> mostRecentDomainEntriesList = new List<DarkNetScoutEntry>();
                    for (int i = 0; i < Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT; i++)
                    {
                        if (LastPostDates.ContainsKey(domainEntryDomainEntriesSorted[i].EmailDomain + domainEntryDomainEntriesSorted[i].Email))
                        {
                            domainEntryDomainEntriesSorted[i].LastPostDate = LastPostDates[domainEntryDomainEntriesSorted[i].EmailDomain + domainEntryDomainEntriesSorted[i].Email];
                        }
                        mostRecentDomainEntriesList.Add(domainEntryDomainEntriesSorted[i]);
                    }
                    // The kept entries are re-sorted by email, so the output shows each domain's
                    // newest entries in alphabetical order, not date order.
                    mostRecentDomainEntriesList = mostRecentDomainEntriesList.OrderBy(o => o.Email).ToList();
                    sampleDomainsToEntries.Add(domainEntry.Key, mostRecentDomainEntriesList);
                }
                else
                {
                    List<DarkNetScoutEntry> mostRecentDomainEntriesList = new List<DarkNetScoutEntry>();
                    mostRecentDomainEntriesList.AddRange(domainEntryDomainEntriesSorted);
                    mostRecentDomainEntriesList = mostRecentDomainEntriesList.OrderBy(o => o.Email).ToList();
                    sampleDomainsToEntries.Add(domainEntry.Key, mostRecentDomainEntriesList);
                }
            }
            // Flattens the groups in the enumeration order of the dictionary; within each group
            // the order is the email order set above.
            List<DarkNetScoutEntry> retval2 = new List<DarkNetScoutEntry>();
            foreach (KeyValuePair<string, List<DarkNetScoutEntry>> domainEntry in sampleDomainsToEntries)
            {
                foreach (DarkNetScoutEntry entry in domainEntry.Value)
                {
                    retval2.Add(entry);
                }
            }
            return retval2;
        }

        /// <summary>
        /// Same sampling as GetFiveEntriesPerDomainDarkNetScout, applied to DarkWebOutput rows and
        /// their CompromiseDate. Rows dated "N/A" are saved and parked at the minimum date, and the
        /// caller's row objects are changed in place.
        /// </summary>
        public static List<DarkWebOutput> GetFiveEntriesPerDomainIdDarkWebOutput(List<DarkWebOutput> origlist)
        {
            List<DarkWebOutput> retval = new List<DarkWebOutput>();
            Dictionary<string, string> CompromiseDates = new Dictionary<string, string>();
            retval.AddRange(origlist);
            foreach (DarkWebOutput entry in retval)
            {
                bool hasValidDate = false;
                try
                {
                    DateTime valdt = DateTime.Parse(entry.CompromiseDate);
                    hasValidDate = true;
                }
                catch (Exception exc)
                {

                }
                if (!hasValidDate)
                {
                    CompromiseDates.Add(entry.EmailDomain + entry.Email, entry.CompromiseDate);
                    entry.CompromiseDate = default(DateTime).ToString();
                }
            }

            Dictionary<string, List<DarkWebOutput>> domainsToEntries = new Dictionary<string, List<DarkWebOutput>>();
            foreach (DarkWebOutput entry in retval)
            {
                if (!domainsToEntries.ContainsKey(entry.EmailDomain))
                {
                    List<DarkWebOutput> newdomainslist = new List<DarkWebOutput>();
                    newdomainslist.Add(entry);
                    domainsToEntries.Add(entry.EmailDomain, newdomainslist);
                } else
                {
                    domainsToEntries[entry.EmailDomain].Add(entry);
                }
            }

            Dictionary<string, List<DarkWebOutput>> sampleDomainsToEntries = new Dictionary<string, List<DarkWebOutput>>();
            foreach (KeyValuePair<string, List<DarkWebOutput>> domainEntry in domainsToEntries)
            {

                // Dates were made parseable by the first loop, so this sort runs without the en-US
                // culture the parser's final sort uses; the current culture reads both the parked
                // minimum dates and the original values.
                List<DarkWebOutput> domainEntryDomainEntriesSorted = domainEntry.Value.OrderByDescending(o => DateTime.Parse(o.CompromiseDate)).ToList();
                if (domainEntryDomainEntriesSorted.Count > Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT)
                {
                    List<DarkWebOutput> mostRecentDomainEntriesList = new List<DarkWebOutput>();
                    for (int i = 0; i < Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT; i++)
                    {
                        if (CompromiseDates.ContainsKey(domainEntryDomainEntriesSorted[i].EmailDomain + domainEntryDomainEntriesSorted[i].Email))
                        {
                            domainEntryDomainEntriesSorted[i].CompromiseDate = CompromiseDates[domainEntryDomainEntriesSorted[i].EmailDomain + domainEntryDomainEntriesSorted[i].Email];
                        }
                        mostRecentDomainEntriesList.Add(domainEntryDomainEntriesSorted[i]);
                    }
                    mostRecentDomainEntriesList = mostRecentDomainEntriesList.OrderBy(o => o.Email).ToList();
                    sampleDomainsToEntries.Add(domainEntry.Key, mostRecentDomainEntriesList);
                }
                else
                {
                    List<DarkWebOutput> mostRecentDomainEntriesList = new List<DarkWebOutput>();
                    mostRecentDomainEntriesList.AddRange(domainEntryDomainEntriesSorted);
                    mostRecentDomainEntriesList = mostRecentDomainEntriesList.OrderBy(o => o.Email).ToList();
                    sampleDomainsToEntries.Add(domainEntry.Key, mostRecentDomainEntriesList);
                }
            }
            List<DarkWebOutput> retval2 = new List<DarkWebOutput>();
            foreach (KeyValuePair<string, List<DarkWebOutput>> domainEntry in sampleDomainsToEntries)
            {
                foreach (DarkWebOutput entry in domainEntry.Value)
                {
                    retval2.Add(entry);
                }
            }
            return retval2;
        }

        /// <summary>
        /// Same sampling again for IdAgentEntry, keyed by the lowercase emaildomain and email
        /// properties and ordered by SourceDate.
        /// </summary>
        public static List<IdAgentEntry> GetFiveEntriesPerDomainIdAgent(List<IdAgentEntry> origlist)
        {
            List<IdAgentEntry> retval = new List<IdAgentEntry>();
            Dictionary<string, string> SourceDates = new Dictionary<string, string>();
            retval.AddRange(origlist);
            foreach (IdAgentEntry entry in retval)
            {
                bool hasValidDate = false;
                try
                {
                    DateTime valdt = DateTime.Parse(entry.SourceDate);
                    hasValidDate = true;
                }
                catch (Exception exc)
                {

                }
                if (!hasValidDate)
                {
                    SourceDates.Add(entry.emaildomain + entry.email, entry.SourceDate);
                    entry.SourceDate = default(DateTime).ToString();
                }
            }

            Dictionary<string, List<IdAgentEntry>> domainsToEntries = new Dictionary<string, List<IdAgentEntry>>();
            foreach (IdAgentEntry entry in retval)
            {
                if (!domainsToEntries.ContainsKey(entry.emaildomain))
                {
                    List<IdAgentEntry> newdomainslist = new List<IdAgentEntry>();
                    newdomainslist.Add(entry);
                    domainsToEntries.Add(entry.emaildomain, newdomainslist);
                } else
                {
                    domainsToEntries[entry.emaildomain].Add(entry);
                }
            }

            Dictionary<string, List<IdAgentEntry>> sampleDomainsToEntries = new Dictionary<string, List<IdAgentEntry>>();
            foreach (KeyValuePair<string, List<IdAgentEntry>> domainEntry in domainsToEntries)
            {

                List<IdAgentEntry> domainEntryDomainEntriesSorted = domainEntry.Value.OrderByDescending(o => DateTime.Parse(o.SourceDate)).ToList();
                if (domainEntryDomainEntriesSorted.Count > Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT)
                {
                    List<IdAgentEntry> mostRecentDomainEntriesList = new List<IdAgentEntry>();
                    for (int i = 0; i < Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT; i++)
                    {
                        if (SourceDates.ContainsKey(domainEntryDomainEntriesSorted[i].emaildomain + domainEntryDomainEntriesSorted[i].email))
                        {
                            domainEntryDomainEntriesSorted[i].SourceDate = SourceDates[domainEntryDomainEntriesSorted[i].emaildomain + domainEntryDomainEntriesSorted[i].email];
                        }
                        mostRecentDomainEntriesList.Add(domainEntryDomainEntriesSorted[i]);
                    }
                    mostRecentDomainEntriesList = mostRecentDomainEntriesList.OrderBy(o => o.email).ToList();
                    sampleDomainsToEntries.Add(domainEntry.Key, mostRecentDomainEntriesList);
                }
                else
                {
                    List<IdAgentEntry> mostRecentDomainEntriesList = new List<IdAgentEntry>();
                    mostRecentDomainEntriesList.AddRange(domainEntryDomainEntriesSorted);
                    mostRecentDomainEntriesList = mostRecentDomainEntriesList.OrderBy(o => o.email).ToList();
                    sampleDomainsToEntries.Add(domainEntry.Key, mostRecentDomainEntriesList);
                }
            }
            List<IdAgentEntry> retval2 = new List<IdAgentEntry>();
            foreach (KeyValuePair<string, List<IdAgentEntry>> domainEntry in sampleDomainsToEntries)
            {
                foreach(IdAgentEntry entry in domainEntry.Value)
                {
                    retval2.Add(entry);
                }
            }
            return retval2;

        }

        /// <summary>
        /// Reads every idAgent row as a bare DarkNetScoutEntry array; rows in the object shape or
        /// with bad JSON are skipped. Each entry is rebuilt with the row's "domain" column as its
        /// EmailDomain, in place of any domain inside the JSON, and the constructor masks its
        /// password. The result is sorted by domain, then email.
        /// </summary>
        public static List<DarkNetScoutEntry> GetCompromisedPasswordsDarkNetScout(AssessmentData assessmentData)
        {
            List<DarkNetScoutEntry> retval = new List<DarkNetScoutEntry>();
            if (assessmentData != null)
            {
                DataTable dt = new DataTable();
                assessmentData.db.GetDataTable("select domain, results from idAgent", ref dt);

                foreach (DataRow dr in dt.Rows)
                {
                    string domain = SQLiteDatabase.GetStringFromDataRow(dr, "domain");
                    string theResults = SQLiteDatabase.GetStringFromDataRow(dr, "results");
                    if (!string.IsNullOrEmpty(theResults))
                    {
                        try
                        {
                            List<DarkNetScoutEntry> compromisedPasswordsIdAgent = JsonConvert.DeserializeObject<List<DarkNetScoutEntry>>(theResults);
                            if (compromisedPasswordsIdAgent != null)
                            {
                                foreach (DarkNetScoutEntry ie in compromisedPasswordsIdAgent)
                                {
                                    DarkNetScoutEntry ine = new DarkNetScoutEntry(ie.Email, domain, ie.Password, ie.LastDocId, ie.LastPostDate, ie.Source, ie.LastCompromiseDate);
                                    if (!retval.Contains(ine))
                                    {
                                        retval.Add(ine);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            List<DarkNetScoutEntry> retval2 = retval.OrderBy(o => o.EmailDomain).ThenBy(o => o.Email).ToList();
            return retval2;

        }

        /// <summary>
        /// Reads every idAgent row in the IdAgentObject shape; array-shaped rows, bad JSON and
        /// objects without a "list" are skipped by the catch. Each entry is rebuilt through the
        /// constructor, which cleans the password but does not mask it, and the result is sorted by
        /// emaildomain, then email.
        /// </summary>
        public static List<IdAgentEntry> GetCompromisedPasswordsIdAgent(AssessmentData assessmentData)
        {
            List<IdAgentEntry> retval = new List<IdAgentEntry>();
            if (assessmentData != null)
            {
                DataTable dt = new DataTable();
                assessmentData.db.GetDataTable("select domain, results from idAgent", ref dt);

                foreach (DataRow dr in dt.Rows)
                {
                    string domain = SQLiteDatabase.GetStringFromDataRow(dr, "domain");
                    string theResults = SQLiteDatabase.GetStringFromDataRow(dr, "results");
                    if (!string.IsNullOrEmpty(theResults))
                    {
                        try
                        {
                            IdAgentObject compromisedPasswordsIdAgent = JsonConvert.DeserializeObject<IdAgentObject>(theResults);
                            if (compromisedPasswordsIdAgent != null)
                            {
                                foreach (IdAgentEntry ie in compromisedPasswordsIdAgent.list)
                                {
                                    string email = ie.email;
                                    string emaildomain = ie.emaildomain;
                                    string password = ie.password;
                                    string sha1 = ie.sha1;
                                    string sourceDate = ie.SourceDate;
                                    IdAgentEntry ine = new IdAgentEntry(email, emaildomain, password, sha1, sourceDate, ie.sourcecategory);
                                    if (!retval.Contains(ine))
                                    {
                                        retval.Add(ine);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            List<IdAgentEntry> retval2 = retval.OrderBy(o => o.emaildomain).ThenBy(o => o.email).ToList();
            return retval2;
        }


        /// <summary>
        /// Turns Unix seconds into a UTC DateTime: 0 gives midnight of 1970-01-01 UTC and 86400
        /// gives one day later. The int parameter limits the range to about 68 years either side of
        /// the epoch.
        /// </summary>
        public static DateTime GetDateTimeFromUnixEpochTimeSeconds(int seconds)
        {
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dateTime = dateTime.AddSeconds(seconds);
            return dateTime;
        }
        /// <summary>
        /// Builds the report's text lines, one per distinct email and password pair, newest
        /// compromise first. Without the separate table, each domain is capped at
        /// Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT lines; with it, every line is kept.
        /// </summary>
        public static List<string> GetCompromisedPasswordsIssueSamCmmcTelbevanLineItems(AssessmentData assessmentData)
        {
            List<string> retval = new List<string>();
            var compromisedPasswordsIdAgent = DarkWebNA.GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(assessmentData);

            DateTime latestBreachDate = DarkWebNA.GetCompromisedPasswordsIssueSamCmmcTelbevanLatestBreachDateTime(assessmentData);
            Dictionary<string, int> domainsToCount = new Dictionary<string, int>();
            try
            {
                // Same ordering as the JSON parser's final sort. If any CompromiseDate fails the
                // en-US parse, the error is logged and the merged order is used instead.
                compromisedPasswordsIdAgent = compromisedPasswordsIdAgent.OrderByDescending(q => DateTime.Parse(q.CompromiseDate, new CultureInfo("en-US"))).ThenBy(o => o.EmailDomain).ThenBy(p => p.Email).ThenBy(r => r.Password).ToList();
            }
            catch (Exception exc)
            {
                ReportLogger.Log(exc);
            }
            foreach (DarkWebOutput entry in compromisedPasswordsIdAgent)
            {
                // The whole line, with the separator from IL8NHelper, is the de-duplication key,
                // so rows that differ only in date, source or domain produce one line.
                string entryemail = entry.Email + IL8NHelper._getstring("Issue", "S892", "   password: ") + entry.Password;
                if (!retval.Contains(entryemail))
                {
                    string domain = entry.EmailDomain;
                    int domainCount = 0;
                    // Counts lines per domain. The first line for a domain records 1; a later one
                    // is skipped once the count has reached the limit and no separate table
                    // exists. With a limit of 5, a domain with 8 distinct lines keeps its 5
                    // newest.
                    if (domainsToCount.TryGetValue(domain, out domainCount))
                    {
                        if (HasDwidTable(assessmentData) == false)
                        {
                            if (domainCount >= Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT)
                            {
                                continue;
                            }
                        }
                        domainsToCount[domain] += 1;
                    }
                    else
                    {
                        domainsToCount.Add(domain, 1);
                    }

                    retval.Add(entryemail);
                }
            }
            return retval;
        }
        /// <summary>
        /// With the separate table, the latest date comes from the merged outputs; otherwise it is
        /// the later of the IdAgent and DarkNetScout latest dates. Each source gives
        /// default(DateTime) when it has no parseable date, so with no data the result is year 1.
        /// </summary>
        public static DateTime GetCompromisedPasswordsIssueSamCmmcTelbevanLatestBreachDateTime(AssessmentData assessmentData)
        {
            DateTime latestTime = default(DateTime);
            if (HasDwidTable(assessmentData))
            {
            	latestTime = GetCompromisedPasswordsLatestBreachDateDarkWebId(assessmentData);
            }
            else
            {
            	DateTime latestIdAgent = default(DateTime);
            	DateTime latestDarkNetScout = default(DateTime);
            	latestIdAgent = DarkWebNA.GetCompromisedPasswordsLatestBreachDateIdAgent(assessmentData);
            	latestDarkNetScout = DarkWebNA.GetCompromisedPasswordsLatestBreachDateDarkNetScout(assessmentData);
            	if (latestIdAgent > latestDarkNetScout)
            	{
            	    latestTime = latestIdAgent;
            	}
            	else
            	{
                	latestTime = latestDarkNetScout;
            	}
            }

            return latestTime;
        }

        /// <summary>
        /// Sets Probability, Score and Severity from how many calendar years separate
        /// latestBreachDate from today. A risk-score override for the issue's IssueCodeId replaces
        /// the fixed values, and a breach dated in a later year than today matches no tier and
        /// leaves issueDetail unchanged.
        /// </summary>
        public static void SetCompromisedPasswordIssueDetailSamScoreProbabilitySeverity(ref SecurityIssueDetail issueDetail, Issue.ReportParameterCollection reportParameterCollection, DateTime latestBreachDate)
        {
            bool foundOverride = false;
            int scoreOverrideValue = 100;
            int probabilityOverrideValue = 100;
            int severityOverrideValue = 100;
            if (reportParameterCollection != null)
            {
                if (reportParameterCollection.RiskScoreOverrideList != null)
                {
                    if (reportParameterCollection.RiskScoreOverrideList.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(issueDetail.IssueCodeId))
                        {
                            // The override list is parsed into a map from issue code to integer
                            // values. An override is used only when the issue has a code, the map
                            // has that code, and its array holds at least three values.
                            Dictionary<string, int[]> RiskScoreOverrideDict = OverridesNA.GetRiskScoreOverrideDictFromStringList(reportParameterCollection.RiskScoreOverrideList);
                            if (RiskScoreOverrideDict.ContainsKey(issueDetail.IssueCodeId))
                            {
                                int[] riskScoreValues = RiskScoreOverrideDict[issueDetail.IssueCodeId];
                                if (riskScoreValues != null)
                                {
                                    if (riskScoreValues.Length > 2)
                                    {
                                        foundOverride = true;
                                        // Index 0 is probability and index 2 is severity, both on
                                        // the 1-2-3 scale and converted by OverridesNA; index 1 is
                                        // the score, used as it stands.
                                        int probabilityOverrideValue123 = riskScoreValues[0];
                                        int scoreOverrideValue100 = riskScoreValues[1];
                                        int severityOverrideValue123 = riskScoreValues[2];

                                        int probabilityOverrideValue100 = OverridesNA.GetConvertedProbabilitySeverityValueFrom123(probabilityOverrideValue123);
                                        int severityOverrideValue100 = OverridesNA.GetConvertedProbabilitySeverityValueFrom123(severityOverrideValue123);

                                        probabilityOverrideValue = probabilityOverrideValue100;
                                        scoreOverrideValue = scoreOverrideValue100;
                                        severityOverrideValue = severityOverrideValue100;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (foundOverride)
            {
                // Same year as today: the override values are used unchanged.
                if (DateTime.Today.Year == latestBreachDate.Year)
                {
                    issueDetail.Probability = probabilityOverrideValue;
                    issueDetail.Score = scoreOverrideValue;
                    issueDetail.Severity = severityOverrideValue;
                }
                else if ((DateTime.Today.AddYears(-1).Year == latestBreachDate.Year))
                {
                    issueDetail.Probability = probabilityOverrideValue;
                    // Previous year: the score is cut to 90% and truncated, then raised to at
                    // least 1. An override score of 80 gives 72, and 1 gives 0.9, truncated to 0,
                    // then clamped to 1.
                    issueDetail.Score = (int)(scoreOverrideValue * 0.9); 
                    if (issueDetail.Score < 1)
                    {
                    	issueDetail.Score = 1;
                    }
                    issueDetail.Severity = severityOverrideValue;
                }
                else if (!(DateTime.Today.AddYears(-2).Year < latestBreachDate.Year))
                {
                    issueDetail.Probability = probabilityOverrideValue;
                    issueDetail.Score = (int)(scoreOverrideValue * 0.5);
                    if (issueDetail.Score < 1)
                    {
                    	issueDetail.Score = 1;
                    }
                    issueDetail.Severity = severityOverrideValue;
                }
            }
            else
            {
                // Without an override the tiers are fixed: same year gives 100, 100, 100; previous
                // year gives probability 75 and score 90; older gives probability 30 and score 50,
                // with severity 100 in all three.
                if (DateTime.Today.Year == latestBreachDate.Year)
                {
                    issueDetail.Probability = 100;
                    issueDetail.Score = 100;
                    issueDetail.Severity = 100;
                }
                else if ((DateTime.Today.AddYears(-1).Year == latestBreachDate.Year))
                {
                    issueDetail.Probability = 75;
                    issueDetail.Score = 90;
                    issueDetail.Severity = 100;
                }
                else if (!(DateTime.Today.AddYears(-2).Year < latestBreachDate.Year))
                {
                    issueDetail.Probability = 30;
                    issueDetail.Score = 50;
                    issueDetail.Severity = 100;
                }
            }

        }

        /// <summary>
        /// Accepts one or more dot-terminated labels of 1 to 63 letters, digits or hyphens that do
        /// not start or end with a hyphen, followed by a final label of 2 to 6 letters.
        /// "example.com" passes, while "localhost", "-a.com", "a.community" and anything with a
        /// leading '@' fail. A null argument throws.
        /// </summary>
        public static bool IsValidDomain(string domainString)
        {
            string pattern = @"^((?!-)[A-Za-z0-9-]{1,63}(?<!-)\.)+[A-Za-z]{2,6}$";
            Regex validationRegex = new Regex(pattern);
            if (validationRegex.IsMatch(domainString))
                return true;
            else
                return false;
        }

        /// <summary>
        /// True only when the user's name is a key in the dictionary and lastSet is strictly
        /// earlier than the stored compromise time; an equal time or a missing user gives false.
        /// Whether names match with or without case depends on the comparer the caller gave the
        /// dictionary.
        /// </summary>
        public static bool PasswordLastSetBeforeLastCompromiseDate(Dictionary<string, DateTime> userNamePasswordCompromiseDateTimeDict, User user, DateTime lastSet)
        {
            bool ret = false;

            if (userNamePasswordCompromiseDateTimeDict.ContainsKey(user.UserName))
            {
                if (lastSet < userNamePasswordCompromiseDateTimeDict[user.UserName])
                {
                    ret = true;
                }
            }
            return ret;
        }
    }
}
