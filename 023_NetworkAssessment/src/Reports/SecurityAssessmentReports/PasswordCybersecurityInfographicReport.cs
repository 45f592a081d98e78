/*
 * Builds a Word infographic that summarizes how the assessed computers comply with password
 * policy. GenerateAssessmentDocument switches the thread culture, configures one of two visual
 * styles chosen by infographicStyle, and calls GetData to sort each computer's password policy
 * rows into four failing buckets. It then turns each bucket into a percentage block with
 * GetInfoBlock, renders the document and saves it to the stream. Each GraphicData bucket divides
 * its own computer count by the TotalComputers of the shared PasswordCybersecurityData parent. The
 * sample list of affected computers is ordered by last login time, which is looked up once
 * classification is done, and the original culture is restored in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.Customization;
using Independentsoft.Office.Word;
using System.Globalization;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using System.IO;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.Issue;
using NetworkAssessment.Reports.Util.Infographics.Renderer;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class PasswordCybersecurityInfographicReport
    {
        /// <summary>
        /// One failing bucket: the names of computers whose policy rows broke one rule, plus a
        /// back-reference to the aggregate that holds the total.
        /// </summary>
        private class GraphicData
        {
            PasswordCybersecurityData _parent;

            public float PercentBad
            {
                get
                {
                    // Worked example: 3 names out of 12 total computers gives 0.25. The total is
                    // read when the property is called, so it reflects every increment GetData
                    // made. With zero computers, float division gives NaN rather than throwing.
                    return (float)Computers.Count / (float)_parent.TotalComputers;
                }
            }
            /// <summary>
            /// Filled only by GetData, which adds every name from each matching policy row through
            /// AddRange.
            /// </summary>
            public List<string> Computers = new List<string>();

            /// <summary>
            /// The parent is stored instead of a copied total because TotalComputers is still zero
            /// when the buckets are created and grows afterwards.
            /// </summary>
            public GraphicData(PasswordCybersecurityData parent)
            {
                _parent = parent;
            }
        }

        /// <summary>
        /// Aggregate built by GetData: a total of assessed computers, four failing buckets, and
        /// last login times for the affected computers.
        /// </summary>
        private class PasswordCybersecurityData
        {
            /// <summary>
            /// Counts every entry of sa.ComputerList, including computers whose policy rows match
            /// no rule, so it is the denominator for all four percentages.
            /// </summary>
            public int TotalComputers = 0;
            public GraphicData PasswordReuse;
            public GraphicData PasswordLength;
            public GraphicData PasswordAge;
            public GraphicData PasswordLockout;

            /// <summary>
            /// Keyed by computer name and filled only by PopulateLoginTimes. A computer whose last
            /// login cannot be parsed gets no entry and so never appears in the sample list.
            /// </summary>
            public Dictionary<string, DateTime> LastLoginTimes = new Dictionary<string, DateTime>();

            /// <summary>
            /// Each bucket receives this instance so that its PercentBad shares the same
            /// TotalComputers.
            /// </summary>
            public PasswordCybersecurityData()
            {
                PasswordReuse = new GraphicData(this);
                PasswordLength = new GraphicData(this);
                PasswordAge = new GraphicData(this);
                PasswordLockout = new GraphicData(this);
            }

            /// <summary>
            /// Collects every computer that failed at least one rule and records when it last
            /// logged in, so GetLatestAffectedComputers can sort them. It must run after all
            /// buckets are filled, because it reads their contents only once.
            /// </summary>
            public void PopulateLoginTimes(AssessmentData ad)
            {
                HashSet<string> hs = new HashSet<string>();
                // Union returns distinct names, so a computer that fails several rules is added
                // once. This matters because Dictionary.Add below throws on a duplicate key.
                foreach (string c in PasswordReuse.Computers.Union(PasswordLength.Computers).Union(PasswordAge.Computers).Union(PasswordLockout.Computers))
                {
                    hs.Add(c);
                }

                //Retrieve all the Computers
                var cHash = ad.GetComputers("id > 0");
                // Each affected name is either matched against the computers stored in the
                // assessment data or given a placeholder time.
                foreach (string computerName in hs)
                {
                    if (!cHash.ContainsKey(computerName))
                    {
                        // Names absent from the stored computers get DateTime.MinValue, which
                        // sorts them after every computer with a real login time.
                        LastLoginTimes.Add(computerName, DateTime.MinValue);
                        continue;
                    }
                    // The id from cHash is used to load only the base details, which include the
                    // LastLogin text.
                    Computer computer = ad.GetComputerDetails(cHash[computerName], AssessmentData.ComputerParts.Base);
                    try
                    {
                        // DateTime.Parse uses the thread culture set by
                        // GenerateAssessmentDocument, so date formats follow data.culture. A parse
                        // failure is swallowed and the computer is left out of the dictionary.
                        LastLoginTimes.Add(computerName, DateTime.Parse(computer.LastLogin));
                    }
                    catch
                    {
                    }
                }
            }

            public List<string> GetLatestAffectedComputers()
            {
                // Sorts by descending login time, so the most recently used computers come first
                // and MinValue placeholders come last.
                return LastLoginTimes.Keys.OrderByDescending(c => LastLoginTimes[c]).ToList();
            }
        }

        /// <summary>
        /// Used only by style 0, as the reference section background.
        /// </summary>
        public static System.Drawing.Color SideBarColor = System.Drawing.Color.FromArgb(255, 149, 0);
        public static System.Drawing.Color BackgroundColor = System.Drawing.Color.FromArgb(255, 245, 232);

        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call in this class. Inside
        /// GetData's inner loop, a local variable with the same name hides it.
        /// </summary>
        public const string category = "Pasword Cybersecurity Infographic Report";

        private const string FONT_SANS_VARIABLE = "Sans variable";
        private const string FONT_FRANKLIN_GOTHIC_BOOK = "Franklin Gothic Book";
        private const string FONT_FRANKLIN_GOTHIC_DEMI_COND = "Franklin Gothic Demi Cond (Headings)";

        /// <summary>
        /// Convenience wrapper around GenerateAssessmentDocument. Failures there are swallowed, so
        /// on error the returned array holds whatever was written before the failure, possibly
        /// nothing.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, AssessmentData data, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, int infographicStyle)
        {
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, data, sa, ms, reportParameterCollection, infographicStyle);
            return ms.ToArray();
        }

        public void GenerateAssessmentDocument(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, AssessmentData data, SecurityAssessment sa, Stream outStream, Issue.ReportParameterCollection reportParameterCollection, int infographicStyle)
        {
            // Captured so the finally block can put it back, because the culture is changed on the
            // shared current thread.
            CultureInfo currCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                // An empty culture falls back to en-US. The choice affects percent formatting in
                // GetInfoBlock and date parsing in PopulateLoginTimes.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);


                //Create our default Style configuration.
                InfographicStyle s = new InfographicStyle();
                // Style 0 uses the rounded rectangle renderer and style 1 uses the FUD renderer.
                // Any other value keeps a bare InfographicStyle and leaves doc as an empty
                // WordDocument, which is still saved.
                if (infographicStyle == 0)
                {
                    s = RoundedRectStyleRenderer.GetDefaultStyle();

                    s.SetHeaderStyle(System.Drawing.Color.FromArgb(68, 84, 106), FONT_FRANKLIN_GOTHIC_DEMI_COND);
                    s.SetTitleStyle(System.Drawing.Color.FromArgb(192, 0, 0), FONT_FRANKLIN_GOTHIC_DEMI_COND);
                    s.SetTextStyle(System.Drawing.Color.FromArgb(38, 38, 38), FONT_FRANKLIN_GOTHIC_BOOK);

                    s.ReferenceSectionBackColor = SideBarColor;
                    
                    s.BackgroundColor = BackgroundColor;

                    // Four block formats are registered. GetInfoBlock produces block sizes of 0, 1
                    // or 2.
                    s.BlockFormatData = new List<InfographicStyle.BlockFormat>();
                    s.BlockFormatData.Add(new InfographicStyle.BlockFormat() { ForeColor = System.Drawing.Color.White, BackColor = System.Drawing.Color.FromArgb(113, 182, 60), AccentColors = new System.Drawing.Color[] { System.Drawing.Color.Black } });
                    s.BlockFormatData.Add(new InfographicStyle.BlockFormat() { ForeColor = System.Drawing.Color.White, BackColor = System.Drawing.Color.FromArgb(237, 110, 10), AccentColors = new System.Drawing.Color[] { System.Drawing.Color.Black } });
                    s.BlockFormatData.Add(new InfographicStyle.BlockFormat() { ForeColor = System.Drawing.Color.White, BackColor = System.Drawing.Color.FromArgb(217, 31, 31), AccentColors = new System.Drawing.Color[] { System.Drawing.Color.Black } });
                    s.BlockFormatData.Add(new InfographicStyle.BlockFormat() { ForeColor = System.Drawing.Color.White, BackColor = System.Drawing.Color.FromArgb(255, 49, 46) });


                }
                else if (infographicStyle == 1)
                {
                    System.Drawing.Color gold = System.Drawing.Color.FromArgb(255, 102, 51);

                    s = FUDStyleRenderer.GetDefaultStyle();
                    s.HeaderTextAccentColor2 = gold;
                    s.ReferenceSectionBackColor = System.Drawing.Color.FromArgb(51, 51, 51);
                    s.ReferenceSectionTitleTextColor = gold;

                    s.BlockFormatData = new List<InfographicStyle.BlockFormat>();
                    s.BlockFormatData.Add(new InfographicStyle.BlockFormat() { ForeColor = System.Drawing.Color.White, BackColor = System.Drawing.Color.FromArgb(113, 182, 60), AccentColors = new System.Drawing.Color[] { System.Drawing.Color.Black } });
                    s.BlockFormatData.Add(new InfographicStyle.BlockFormat() { ForeColor = System.Drawing.Color.White, BackColor = System.Drawing.Color.FromArgb(237, 110, 10), AccentColors = new System.Drawing.Color[] { System.Drawing.Color.Black } });
                    s.BlockFormatData.Add(new InfographicStyle.BlockFormat() { ForeColor = System.Drawing.Color.White, BackColor = System.Drawing.Color.FromArgb(217, 31, 31), AccentColors = new System.Drawing.Color[] { System.Drawing.Color.Black } });
                    // Reuses ReferenceSectionBackColor, so this line must come after that property
                    // is set above.
                    s.BlockFormatData.Add(new InfographicStyle.BlockFormat() { ForeColor = System.Drawing.Color.White, BackColor = s.ReferenceSectionBackColor, AccentColors = new System.Drawing.Color[] { System.Drawing.Color.FromArgb(254, 115, 26) } });
                }

                //Now we setup our Content Data.
                PasswordCybersecurityData cad = GetData(sa, data);

                InfographicContent ac = new InfographicContent();
                // Each text goes through IL8NHelper with a key from S1 to S23 and an English
                // default.
                ac.HeaderTitle = IL8NHelper._getstring(category, "S1", "Password Policies Summary");

                ac.MainTextTitle = IL8NHelper._getstring(category, "S3", "Non-conformance With Password Policy Standards");
                ac.MainText.Add(IL8NHelper._getstring(category, "S4", "Many businesses today continue to leave themselves vulnerable to cyberattacks by failing to maintain and enforce a password rotation policy for their computers."));
                ac.MainText.Add("");
                ac.MainText.Add(IL8NHelper._getstring(category, "S5", "During our assessment of your environment, we analyzed the password rotation policies of your computers and found the following:"));

                // The risk score is the highest-rated issue among the five password and lockout
                // issue types, taken from the report parameters and the assessment.
                ac.RiskScore = InfographicUtil.GetHighestRiskSA(new List<SecurityIssueType>() { SecurityIssueType.AccountLockoutDisabled, SecurityIssueType.PasswordLength,
                    SecurityIssueType.PasswordAge, SecurityIssueType.PasswordHistorySixPasswords, SecurityIssueType.PasswordHistoryNotEnforced },
                       reportParameterCollection, sa);

                ac.RiskCaption = IL8NHelper._getstring(category, "S6", "YOUR RISK");

                InfographicReferenceSection refSec = new InfographicReferenceSection();
                refSec.Title = IL8NHelper._getstring(category, "S7", "Why is this important?");
                refSec.AddText(IL8NHelper._getstring(category, "S8", "According to a recent survey by VPNoverview"), false, false);
                refSec.AddText(IL8NHelper._getstring(category, "S9", ", 66% of businesses still leave themselves at risk with poorly enforced password rotation policies."), true, false);
                refSec.AddText("", true, false);
                refSec.AddText(IL8NHelper._getstring(category, "S10", "According to a recent Verizon Report"), false, false);
                refSec.AddText(IL8NHelper._getstring(category, "S11", ", more than 75% of breaches into businesses are financially motivated and involve successfully logging in to privileged accounts."), true, false);
                // The reference image depends on the style. Other style values leave the section
                // without an image.
                if (infographicStyle == 0)
                {
                    refSec.Image = NetworkAssessment.Properties.Resources.passwordCyberSecurityInfographic_info2;
                }
                else if (infographicStyle == 1)
                {
                    refSec.Image = NetworkAssessment.Properties.Resources.infographics_breaches_credentials_en;
                }

                ac.ReferenceSection = refSec;

                ac.AssessmentResultCaption = IL8NHelper._getstring(category, "S12", "Assessment Result");

                // Block order sets the layout: re-use, age, an optional graphic, length, lockout,
                // then the sample list. The captions describe compliant computers because
                // GetInfoBlock converts the failing share into the passing share.
                ac.Blocks.Add(GetInfoBlock(
                    IL8NHelper._getstring(category, "S13", "Password Re-use"),
                    cad.PasswordReuse.PercentBad, IL8NHelper._getstring(category, "S14", "of sampled computers prevent re-use of at least 6 historical passwords.")));

                ac.Blocks.Add(GetInfoBlock(
                    IL8NHelper._getstring(category, "S17", "Password Age"),
                    cad.PasswordAge.PercentBad, IL8NHelper._getstring(category, "S18", "of sampled computers prevent passwords that are more than 90 days old.")));

                // Only style 0 inserts the decorative graphic, placing it between the age and
                // length blocks.
                if (infographicStyle == 0)
                {
                    ac.Blocks.Add(new SimpleGraphicBlock(NetworkAssessment.Properties.Resources.passwordCyberSecurityInfographic_passwordinfo2));
                }

                ac.Blocks.Add(GetInfoBlock(
                    IL8NHelper._getstring(category, "S15", "Password Length"),
                    cad.PasswordLength.PercentBad, IL8NHelper._getstring(category, "S16", "of sampled computers prevent passwords shorter than 6 characters.")));

                ac.Blocks.Add(GetInfoBlock(
                    IL8NHelper._getstring(category, "S19", "Password Lockout"),
                    cad.PasswordLockout.PercentBad, IL8NHelper._getstring(category, "S20", "of sampled computers prevent entry after too many failed attempts.")));

                // The sample list comes from GetLatestAffectedComputers, ordered by most recent
                // login first.
                ac.Blocks.Add(new DataListBlock(
                    IL8NHelper._getstring(category, "S21", "Sample Affected Computers"),
                    IL8NHelper._getstring(category, "S22", "more"),
                    3, 4,
                    new List<string>[] {
                            cad.GetLatestAffectedComputers()
                    })
                );

                WordDocument doc = new WordDocument();

                if (infographicStyle == 0)
                {
                    // The renderer builds a new document from the content and style, replacing the
                    // empty placeholder created above.
                    doc = new RoundedRectStyleRenderer().Render(ac, s, reportStyle);

                }
                else if (infographicStyle == 1)
                {
                    doc = new FUDStyleRenderer(layout: FUDStyleRenderer.RendererLayout.LeftSidebar).Render(ac, s, reportStyle);
                }

                // Saving happens only after rendering succeeds, so a failure in any earlier step
                // writes nothing to outStream.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Exceptions are written to the console and not rethrown, so callers receive no
                // error signal.
                Console.WriteLine(e.ToString());
            }
            finally
            {
                // Runs on success and on failure, so the caller's thread always leaves with its
                // original culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = currCulture;
            }

        }

        /// <summary>
        /// Counts every assessed computer and sorts its password policy rows into the four failing
        /// buckets, then loads the login times of the affected computers.
        /// </summary>
        private PasswordCybersecurityData GetData(SecurityAssessment sa, AssessmentData data)
        {
            PasswordCybersecurityData cad = new PasswordCybersecurityData();


            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                //Increment the total computers. Even if the are in and error state we need to count them.
                cad.TotalComputers++;

                //Gather Policy and create a list of non - compliant policies.
                Dictionary<string, List<PolicySettingRow>> policies = new Dictionary<string, List<PolicySettingRow>>();
                // Fills policies by reference, keyed by policy setting name, with the rows for
                // this computer's password policy.
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policies);

                foreach (string category in policies.Keys)
                {
                    List<PolicySettingRow> rows = policies[category];
                    foreach (PolicySettingRow row in rows)
                    {
                        // Setting names are compared after upper-casing, so case differences in
                        // the source data do not matter.
                        if (category.ToUpper() == "ENFORCE PASSWORD HISTORY")
                        {
                            // An undefined history setting counts as failing outright.
                            if (row.setting.ToUpper() == "NOT DEFINED")
                            {
                                cad.PasswordReuse.Computers.AddRange(row.computerList);
                            }
                            else
                            {
                                // Only the first space-separated word is parsed. For example, "5
                                // passwords remembered" gives 5, which is below 6 and fails, while
                                // "24 passwords remembered" passes. A non-numeric first word
                                // throws and is caught, leaving the row unclassified.
                                string[] some = row.setting.Split(' ');
                                if (some.Length > 0)
                                {
                                    try
                                    {
                                        int val = Convert.ToInt32(some[0]);
                                        if (val < 6)
                                        {
                                            cad.PasswordReuse.Computers.AddRange(row.computerList);
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        else if (category.ToUpper() == "MINIMUM PASSWORD LENGTH")
                        {
                            // For example, "0 characters" or "4 characters" fails, while "8
                            // characters" passes. Unparseable settings are ignored.
                            string[] some = row.setting.Split(' ');
                            if (some.Length > 0)
                            {
                                try
                                {
                                    int val = Convert.ToInt32(some[0]);
                                    if (val < 6)
                                    {
                                        cad.PasswordLength.Computers.AddRange(row.computerList);
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (category.ToUpper() == "MAXIMUM PASSWORD AGE")
                        {
                            // The comparison is strictly greater than 90, so "90 days" passes and
                            // "180 days" fails.
                            string[] some = row.setting.Split(' ');
                            if (some.Length > 0)
                            {
                                try
                                {
                                    int val = Convert.ToInt32(some[0]);
                                    if (val > 90)
                                    {
                                        cad.PasswordAge.Computers.AddRange(row.computerList);
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (category.ToUpper() == "ACCOUNT LOCKOUT DURATION" || category.ToUpper() == "ACCOUNT LOCKOUT THRESHOLD" ||
                            category.ToUpper() == "RESET ACCOUNT LOCKOUT COUNTER AFTER")
                        {
                            // Any of the three lockout settings reading Disabled or Not Applicable
                            // puts the row's computers in the lockout bucket. Numeric values are
                            // not checked.
                            if (row.setting.ToUpper() == "DISABLED" || row.setting.ToUpper() == "NOT APPLICABLE")
                            {
                                cad.PasswordLockout.Computers.AddRange(row.computerList);
                            }
                        }
                    }
                }
            }

            //Pupulate the computer list for the latest affected computer list.
            cad.PopulateLoginTimes(data);

            return cad;
        }

        /// <summary>
        /// Converts a failing share into a passing percentage and chooses a block size. All passing
        /// gives size 0, more than half passing gives 1, and half or fewer passing gives 2. For
        /// example, percentBad 0.25 gives 0.75 passing and size 1, while 0.5 gives 0.5 passing and
        /// size 2.
        /// </summary>
        private StandardInfoBlock GetInfoBlock(string titleText, float percentBad, string captionText)
        {
            float percentGood = 1 - percentBad;
            int size = 0;
            if (percentGood < 1)
            {
                if (percentGood <= 0.5f)
                {
                    size = 2;
                }
                else
                {
                    size = 1;
                }
            }

            string some;
            // The "Only" qualifier is left out at exactly 0% and 100% and used for every share in
            // between.
            if (percentGood == 1 || percentGood == 0)
            {
                some = "";
            }
            else
            {
                some = IL8NHelper._getstring(category, "S23", "Only");
            }

            // "P0" formats with the current thread culture and no decimals, so 0.75 appears as 75
            // % or 75%, depending on data.culture.
            return new StandardInfoBlock(size, titleText, percentGood.ToString("P0"), captionText, some);
        }

    }
}
