/*
 * Provides the shared base for the cyberattack risk report sections, plus static helpers that turn
 * issue scores and categories into colors, localized labels and Word paragraphs. The constructor
 * stores the report parameters and routes the inherited body renderer to the abstract AddSection,
 * so each subclass supplies only its own content. GetAffectedParagraphs is the main helper. It
 * builds the private AffectedEntityValues for an issue, writes a centered count line in the
 * severity color, then lists the affected items. Each item may be split into two lines and
 * truncated to a measured width, and a closing "additional" line stands in for the items left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using System.Drawing;
using Color = System.Drawing.Color;
using NetworkAssessment.Util.Issues.TELBEVAN;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Reports.Util.GenericReportObjects;

using static NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessment;
using static NetworkAssessment.Issue;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    /// <summary>
    /// Subclasses implement AddSection and may override GetOfficeSection and ShowInToC. Subsections
    /// is optional and may stay null.
    /// </summary>
    public abstract class CyberattackRiskSection : ReportSection
    {
        /// <summary>
        /// Group key passed to every IL8NHelper lookup in this file, and to those in
        /// DetailedFindingsSection.
        /// </summary>
        public const string category = "Cyberattack Risk Assessment";

        public ReportParameters ReportParameters { get; private set; }
        public List<CyberattackRiskSection> Subsections { get; set; }

        public bool HasSubsections
        {
            // Treats a null list and an empty list the same way, so callers need no separate null
            // check.
            get => Subsections != null && Subsections.Any();
        }

        public static readonly Color COLOR_LIGHT_BLUE = System.Drawing.Color.FromArgb(0, 148, 201);
        public static readonly Color COLOR_RED_HIGH = System.Drawing.Color.FromArgb(206, 24, 30);
        public static readonly Color COLOR_YELLOW_MED = System.Drawing.Color.FromArgb(253, 189, 19);
        public static readonly Color COLOR_GREED_LOW = System.Drawing.Color.FromArgb(13, 177, 75);
        public static readonly Color COLOR_GRAY_NA = System.Drawing.Color.FromArgb(134, 136, 138);

        public const string FONT_ROBOTO = "Roboto";
        public const string FONT_ROBOTO_MEDIUM = "Roboto Medium";
        public const string FONT_ROBOTO_LIGHT = "Roboto Light";
        public const string FONT_OPEN_SANS = "Open Sans";
        public const string FONT_OPEN_SANS_MEDIUM = "Open Sans Medium";

        /// <summary>
        /// Produced by GetSeverityByScore: None means a score of exactly zero and NA means a
        /// negative score.
        /// </summary>
        public enum Severity
        {
            High,
            Medium,
            None,
            NA
        }

        public CyberattackRiskSection(ReportParameters reportParameters)
        {
            ReportParameters = reportParameters;
            // Points the inherited body-render delegate at AddSection, so the derived override is
            // what runs through it.
            RenderSectionBodyFunc = AddSection;
        }

        public abstract void AddSection(WordDocument doc);

        public virtual Section GetOfficeSection()
        {
            return ReportParameters.MainSection.Clone();
        }

        public virtual bool ShowInToC()
        {
            return true;
        }

        protected bool CategoryHighOrMediumSeverity(TELBEVANIssueUtil.Category category)
        {
            // Only High and Medium count, so categories rated None or NA produce no detailed
            // subsection.
            Severity severity = ReportParameters.CategorySeverities[category];
            return severity == Severity.High || severity == Severity.Medium;
        }

        /// <summary>
        /// Scores 66 and up give High, 1 to 65 give Medium, 0 gives None and any negative score
        /// gives NA. For example, a score of 65 gives Medium and -1 gives NA.
        /// </summary>
        public static Severity GetSeverityByScore(int score)
        {
            if (score > 65)
            {
                return Severity.High;
            }
            else if (score > 0)
            {
                return Severity.Medium;
            }
            else if (score == 0)
            {
                return Severity.None;
            }
            else
            {
                return Severity.NA;
            }
        }

        /// <summary>
        /// The default branch covers NA, which is shown in gray.
        /// </summary>
        public static Color GetSeverityColor(Severity severity)
        {
            switch (severity)
            {
                case Severity.High:
                    return COLOR_RED_HIGH;
                case Severity.Medium:
                    return COLOR_YELLOW_MED;
                case Severity.None:
                    return COLOR_GREED_LOW;
                default:
                    return COLOR_GRAY_NA;
            }
        }

        /// <summary>
        /// The label is looked up by key in the category group, with the English text as the
        /// fallback. NA falls to the default, "Not Assessed".
        /// </summary>
        public static string GetSeverityString(Severity severity)
        {
            switch (severity)
            {
                case Severity.High:
                    return IL8NHelper._getstring(category, "S25", "High Risk");
                case Severity.Medium:
                    return IL8NHelper._getstring(category, "S26", "Medium Risk");
                case Severity.None:
                    return IL8NHelper._getstring(category, "S27", "No Risk");
                default:
                    return IL8NHelper._getstring(category, "S28", "Not Assessed");
            }
        }

        /// <summary>
        /// Any category not listed returns an empty string rather than a localized name.
        /// </summary>
        public static string GetCategoryString(TELBEVANIssueUtil.Category issueCategory)
        {
            switch (issueCategory)
            {
                case TELBEVANIssueUtil.Category.SystemConfiguration:
                    return IL8NHelper._getstring(category, "S29", "System Configuration");
                case TELBEVANIssueUtil.Category.Application:
                    return IL8NHelper._getstring(category, "S30", "Applications");
                case TELBEVANIssueUtil.Category.EndpointProtection:
                    return IL8NHelper._getstring(category, "S31", "Endpoint Protection");
                case TELBEVANIssueUtil.Category.Patching:
                    return IL8NHelper._getstring(category, "S32", "Patching");
                case TELBEVANIssueUtil.Category.Encryption:
                    return IL8NHelper._getstring(category, "S33", "Encryption");
                case TELBEVANIssueUtil.Category.SensitiveData:
                    return IL8NHelper._getstring(category, "S34", "Sensitive Data");
                case TELBEVANIssueUtil.Category.NetworkVulnerability:
                    return IL8NHelper._getstring(category, "S35", "Network");
                case TELBEVANIssueUtil.Category.UserBehavior:
                    return IL8NHelper._getstring(category, "S36", "User Behavior");
                case TELBEVANIssueUtil.Category.ExternalThreat:
                    return IL8NHelper._getstring(category, "S37", "External Threats");
            }
            return "";
        }

        /// <summary>
        /// Holds the wording and layout rules for one issue's affected-item list. These are the
        /// singular, plural and "additional" labels, an optional Reformat that splits an item into
        /// two lines, and AllowLineBreak (when false, each line is cut to one measured line).
        /// AllowedLines is the most rows the list may use, counting the trailing "additional" row.
        /// </summary>
        private class AffectedEntityValues
        {
            public string AffectedPlural { get; }
            public string AffectedSingle { get; }
            public string Additional { get; }
            public ItemFormatFunc Reformat { get; set; }
            public bool AllowLineBreak { get; set; } = false;
            public int AllowedLines { get; set; } = 5;

            /// <summary>
            /// Receives the raw item and writes the main and secondary lines through the ref
            /// parameters. A secondary line left null is not rendered.
            /// </summary>
            public delegate void ItemFormatFunc(string lineItem, ref string mainLine, ref string secondaryLine);

            enum AffectedEntity
            {
                Computer,
                User,
                Credential,
                Policy,
                Protocol,
                NVT,
                ShortCredential
            }

            /// <summary>
            /// Issue types missing from this map are treated as Computer by GetIssueEntity.
            /// </summary>
            static Dictionary<Issue.TELBEVANIssueType, AffectedEntity> issueAffectedEntities = new Dictionary<TELBEVANIssueType, AffectedEntity>
            {
                { Issue.TELBEVANIssueType.UnrestrictedOutboundTraffic, AffectedEntity.Protocol },
                { Issue.TELBEVANIssueType.UnrestrictedSystemControlPorts, AffectedEntity.Protocol },
                { Issue.TELBEVANIssueType.SecurityExternalVulCritical, AffectedEntity.NVT },
                { Issue.TELBEVANIssueType.SecurityExternalVulMedium, AffectedEntity.NVT },
                { Issue.TELBEVANIssueType.AccountCredentialsPotentiallyCompromised, AffectedEntity.Credential },
                { Issue.TELBEVANIssueType.BrowserPasswords, AffectedEntity.ShortCredential }

            };

            /// <summary>
            /// NVT items may wrap and are capped at 3 rows. ShortCredential uses the credential
            /// labels and may wrap, with the default 5 rows. Credential keeps one-line truncation,
            /// is capped at 3 rows, and splits each item through FormatCredential.
            /// </summary>
            public AffectedEntityValues(TELBEVANIssueDetail issue)
            {
                AffectedEntity entity = GetIssueEntity(issue.IssueType);

                if (entity == AffectedEntity.Computer)
                {
                    AffectedPlural = IL8NHelper._getstring(category, "S45", "computers affected");
                    AffectedSingle = IL8NHelper._getstring(category, "S49", "computer affected");
                    Additional = IL8NHelper._getstring(category, "S46", "additional computers");
                }
                else if (entity == AffectedEntity.User)
                {
                    AffectedPlural = IL8NHelper._getstring(category, "S54", "users affected");
                    AffectedSingle = IL8NHelper._getstring(category, "S55", "user affected");
                    Additional = IL8NHelper._getstring(category, "S56", "additional users");
                }
                else if (entity == AffectedEntity.Policy)
                {
                    AffectedPlural = IL8NHelper._getstring(category, "S57", "policies affected");
                    AffectedSingle = IL8NHelper._getstring(category, "S58", "policy affected");
                    Additional = IL8NHelper._getstring(category, "S59", "additional policies");
                }
                else if (entity == AffectedEntity.Protocol)
                {
                    AffectedPlural = IL8NHelper._getstring(category, "S60", "protocols affected");
                    AffectedSingle = IL8NHelper._getstring(category, "S61", "protocol affected");
                    Additional = IL8NHelper._getstring(category, "S62", "additional protocols");
                }
                else if (entity == AffectedEntity.NVT)
                {
                    AffectedPlural = IL8NHelper._getstring(category, "S63", "NVTs affected");
                    AffectedSingle = IL8NHelper._getstring(category, "S64", "NVT affected");
                    Additional = IL8NHelper._getstring(category, "S65", "additional NVTs");
                    AllowLineBreak = true;
                    AllowedLines = 3;

                }
                else if (entity == AffectedEntity.ShortCredential)
                {
                    AffectedPlural = IL8NHelper._getstring(category, "S66", "credentials affected");
                    AffectedSingle = IL8NHelper._getstring(category, "S67", "credential affected");
                    Additional = IL8NHelper._getstring(category, "S68", "additional credentials");
                    AllowLineBreak = true;
                }
                else if (entity == AffectedEntity.Credential)
                {
                    AffectedPlural = IL8NHelper._getstring(category, "S66", "credentials affected");
                    AffectedSingle = IL8NHelper._getstring(category, "S67", "credential affected");
                    Additional = IL8NHelper._getstring(category, "S68", "additional credentials");
                    AllowedLines = 3;
                    Reformat = new ItemFormatFunc(FormatCredential);
                }
                else
                {
                    AffectedPlural = "";
                    AffectedSingle = "";
                    Additional = "";
                }
            }

            /// <summary>
            /// Splits at the first "pwd:", which begins the second line; for example "x pwd:y"
            /// gives "x " and "pwd:y". The item must contain "pwd:", because IndexOf returns -1
            /// otherwise and Substring then throws ArgumentOutOfRangeException.
            /// </summary>
            private void FormatCredential(string lineItem, ref string mainLine, ref string secondLine)
            {
                int divider = lineItem.IndexOf("pwd:");

                mainLine = lineItem.Substring(0, divider);
                secondLine = lineItem.Substring(divider);
            }

            /// <summary>
            /// Defaults to Computer, so unmapped issue types get the computer labels and the
            /// default layout.
            /// </summary>
            private static AffectedEntity GetIssueEntity(TELBEVANIssueType issueType)
            {
                if(issueAffectedEntities.ContainsKey(issueType))
                {
                    return issueAffectedEntities[issueType];
                }
                return AffectedEntity.Computer;
            }
        }

        /// <summary>
        /// This is a lazy iterator, so paragraphs are produced only as the caller enumerates, in
        /// list order. It yields the count line, then each item with its optional second line, then
        /// the "additional" line if the list was truncated. For example, 7 items with AllowedLines
        /// 5 show 4 items and then "3 additional ...".
        /// </summary>
        public static IEnumerable<Paragraph> GetAffectedParagraphs(TELBEVANIssueDetail issue)
        {
            AffectedEntityValues issueEntity = new AffectedEntityValues(issue);

            // Only a count of exactly one uses the singular label, so zero items reads as "0 ...
            // affected" with the plural.
            string affectedString = issue.AffectedItems.Count == 1 ? 
                issueEntity.AffectedSingle : issueEntity.AffectedPlural;
            
            string countString = issue.AffectedItems.Count.ToString() + " " + affectedString;
            // The count line takes the color of the severity band from GetSeverityByScore, using
            // the issue score.
            Color severityColor = GetSeverityColor(GetSeverityByScore(issue.Score));

            yield return InfographicUtil.GetPara(countString, 22, FONT_OPEN_SANS, severityColor, 
                HorizontalAlignmentType.Center, true);

            // Truncation applies only when the count is strictly greater than the limit, so 5
            // items with a limit of 5 are all shown.
            bool truncateList = issue.AffectedItems.Count > issueEntity.AllowedLines;

            IEnumerable<string> entities = issue.AffectedItems;
            if(truncateList)
            {
                //Show fewer items if there will be a 'more' item
                entities = issue.AffectedItems.Take(issueEntity.AllowedLines - 1);
            }

            Indentation listIndent = new Indentation { Left = OfficeWordAPIUtil.InchesToPoints(0.15f) };
            Indentation secondIndent = new Indentation { Left = OfficeWordAPIUtil.InchesToPoints(0.25f) };

            // Width available for each item name, in points; items that may not wrap are cut to
            // one line of this width.
            int nameSize = OfficeWordAPIUtil.InchesToPoints(1.8f);

            // The measurer is created with the same font and size as the list runs, so the
            // measured widths match the rendered text. It is disposed when the loop ends or when
            // enumeration stops early.
            using (TextMeasurer tm = new TextMeasurer(FONT_OPEN_SANS, 22))
            {
                foreach (string finding in entities)
                {
                    string secondLine;
                    string findingDescription = GetFormattedStringForIssueItem(finding, issueEntity, tm, 
                        nameSize, out secondLine);

                    Paragraph entityPara = GetAffectedEntityListPara(findingDescription);
                    entityPara.Indentation = listIndent;
                    yield return entityPara;

                    // A second line exists only when the entity's Reformat produced one, which
                    // here means credential items.
                    if (!string.IsNullOrEmpty(secondLine))
                    {
                        Paragraph secondLinePara = GetSecondaryAffectedEntityPara(secondLine);
                        secondLinePara.Indentation = secondIndent;
                        yield return secondLinePara;
                    }
                }
            }

            if(truncateList)
            {
                // Because AllowedLines - 1 items were shown, the hidden count is Count -
                // AllowedLines + 1. For example, 7 - 5 + 1 = 3.
                string finalString = (issue.AffectedItems.Count - issueEntity.AllowedLines + 1).ToString() + " " + issueEntity.Additional;
                Paragraph entityPara = GetAffectedEntityListPara(finalString);
                entityPara.Indentation = listIndent;
                yield return entityPara;
            }
        }

        /// <summary>
        /// Reformat runs first, so it splits the full item. When line breaks are not allowed, each
        /// resulting line is then cut to fit one line of lineLength; otherwise both lines are
        /// returned at full length.
        /// </summary>
        private static string GetFormattedStringForIssueItem(string item, AffectedEntityValues issueEntity, 
            TextMeasurer measure, int lineLength, out string secondaryLine)
        {
            string mainLine = item;
            string secondLine = null;

            if (issueEntity.Reformat != null)
            {
                issueEntity.Reformat(item, ref mainLine, ref secondLine);
            }

            if (!issueEntity.AllowLineBreak)
            {
                mainLine = measure.TruncateStringToFitLines(mainLine, lineLength, 1);

                if (!string.IsNullOrEmpty(secondLine))
                {
                    secondLine = measure.TruncateStringToFitLines(secondLine, lineLength, 1);
                }
            }

            secondaryLine = secondLine;
            return mainLine;
        }

        private static Paragraph GetAffectedEntityListPara(string text)
        {
            Paragraph paragraph = new Paragraph();
            // Each list row starts with a Wingdings symbol in its own run, and the item text
            // follows in a separate Open Sans run.
            Symbol symbol = new Symbol("009E", "Wingdings");
            Run run = new Run();

            run.Add(symbol);
            run.FontSize = 22;
            paragraph.Add(run);

            // A non-breaking space separates the symbol from the text, so no line break can fall
            // between them.
            string nbsp = "\xA0";
            Run nameRun = new Run(nbsp + text);
            nameRun.FontSize = 22;
            nameRun.AsciiFont = FONT_OPEN_SANS;
            paragraph.Add(nameRun);

            return paragraph;
        }

        /// <summary>
        /// This paragraph carries no symbol. The caller gives it a deeper indent so it sits under
        /// its main item.
        /// </summary>
        private static Paragraph GetSecondaryAffectedEntityPara(string text)
        {
            Paragraph paragraph = new Paragraph();

            Run nameRun = new Run(text);
            nameRun.FontSize = 22;
            nameRun.AsciiFont = FONT_OPEN_SANS;
            paragraph.Add(nameRun);

            return paragraph;
        }
    }
}
