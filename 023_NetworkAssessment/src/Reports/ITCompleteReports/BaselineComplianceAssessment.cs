/*
 * Builds a Word infographic that summarizes baseline compliance assessments supplied as JSON text.
 * GenerateAssessmentDocument chooses colors by style number, ParseData turns the JSON into summary
 * records, and GetBlocks groups those records by standard into lists of at most three percentage
 * blocks. CreatePages wraps each list in a page that carries the same header and reference text,
 * and FUDStyleRenderer renders the pages into the caller's stream. Exceptions are written to the
 * console and swallowed, so the returned bytes can be empty.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.Reports.Util.Infographics.Renderer;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;
using System.Linq;
using System.Threading;


namespace NetworkAssessment.Reports.ITCompleteReports
{
    public class BaselineComplianceAssessment
    {
        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup in this class, so all
        /// localized strings here share one namespace.
        /// </summary>
        public const string category = "Baseline Compliance Infographic";


        /// <summary>
        /// Bucket of assessments for one standard; GetBlocks matches BaseStandard against each
        /// assessment's Name to decide which bucket it joins.
        /// </summary>
        private class AssessmentCategory
        {
            public string BaseStandard;
            public List<RapidBaselineAssessmentSummaryData> Assessments = new List<RapidBaselineAssessmentSummaryData>();
        }

        /// <summary>
        /// Wraps GenerateAssessmentDocument around a fresh MemoryStream and returns its contents;
        /// if generation throws, the catch returns early and the array holds only what was written
        /// before, possibly nothing.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, string rbaData, int infographicStyle)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, rbaData, infographicStyle);
            return outStream.ToArray();
        }

        internal void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, MemoryStream outStream, string rbaData, int infographicStyle)
        {
            var oldCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                var util = new OfficeWordAPIUtil(theme);
                string textFont = "Roboto Medium";
                // The same font is passed for both arguments; the style-number branches below only
                // override colors and block formats on this default.
                InfographicStyle style = FUDStyleRenderer.GetDefaultStyle(textFont, textFont);
                style.TextFont = textFont;

                // Style 0 uses black text on pink backgrounds, with one block format that reuses
                // the reference section color and a white accent; values other than 0 and 1 keep
                // the default style.
                if (infographicStyle == 0)
                {
                    style.TextColor = System.Drawing.Color.Black;
                    style.HeaderTextAccentColor = System.Drawing.Color.Black;
                    style.ReferenceSectionTextColor = System.Drawing.Color.Black;
                    style.HeaderTextColor = System.Drawing.Color.Black;
                    style.BackgroundColor = System.Drawing.Color.FromArgb(245, 185, 175);
                    style.SecondaryBackgroundColor = System.Drawing.Color.FromArgb(250, 229, 229);
                    style.ReferenceSectionBackColor = System.Drawing.Color.FromArgb(228, 72, 84);
                    style.BlockFormatData = new List<InfographicStyle.BlockFormat>()
                        {
                            new InfographicStyle.BlockFormat()
                            {
                                BackColor = style.ReferenceSectionBackColor,
                                ForeColor = System.Drawing.Color.Black,
                                FontOverride = "Roboto",
                                AccentColors = new Color[] { System.Drawing.Color.White }
                            },
                        };
                }
                else if (infographicStyle == 1)
                {
                    // Style 1 keeps the default background and reuses it for the reference section
                    // and the blocks, with white block text and an orange second header accent.
                    style.ReferenceSectionBackColor = style.BackgroundColor;
                    style.HeaderTextAccentColor2 = System.Drawing.Color.FromArgb(231, 120, 22); // yellowish orange



                    style.BlockFormatData = new List<InfographicStyle.BlockFormat>()
                        {
                            new InfographicStyle.BlockFormat()
                            {
                                BackColor = style.BackgroundColor,
                                ForeColor = System.Drawing.Color.White,
                                FontOverride = "Roboto",
                            },
                        };
                }

                var assessments = ParseData(rbaData);
                // GetBlocks returns one block list per group of up to three assessments, and
                // CreatePages turns each list into its own page.
                var infographicBlocks = CreatePages(GetBlocks(assessments));
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();

                //style 1 or style 2
                doc = null;




                // Only style 0 (pink globe header) and style 1 (gray globe header) create a
                // renderer; both use the bottom-row layout with legend.
                if (infographicStyle == 0)
                {
                    doc = new FUDStyleRenderer(false,
                        FUDStyleRenderer.RendererLayout.BottomRowContentWithLegend,
                        false,
                        1,
                        FUDStyleRenderer.HeaderBackground.GlobePink).Render(infographicBlocks, style, reportStyle);
                }
                else if (infographicStyle == 1)
                {
                    doc = new FUDStyleRenderer(false,
                        FUDStyleRenderer.RendererLayout.BottomRowContentWithLegend,
                        false,
                        1,
                        FUDStyleRenderer.HeaderBackground.GlobeGray).Render(infographicBlocks, style, reportStyle);
                }
                // Writes into the caller's stream, which GenerateAssessmentDocumentBytes then
                // reads with ToArray.
                doc.Save(outStream);
            }

            catch (System.Exception ex)
            {
                // Errors are only printed, not rethrown, so callers cannot tell a failed render
                // from a successful one except by the output length.
                Console.WriteLine(ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Makes one page per block list. With no lists, as for empty or unparsable data, it still
        /// returns a single page with the header and reference text and no blocks.
        /// </summary>
        private List<InfographicContent> CreatePages(List<List<IInfographicBlock>> blockLists)
        {
            List<InfographicContent> rc = new List<InfographicContent>();
            if (blockLists.Count == 0)
            {
                rc.Add(CreateInfographicContent(new List<IInfographicBlock>()));
                return rc;
            }

            foreach (var blocks in blockLists)
            {
                rc.Add(CreateInfographicContent(blocks));
            }

            return rc;
        }

        /// <summary>
        /// Every page gets the same localized title, main text and reference section; only Blocks
        /// differ between pages. Each lookup takes the category, a key and the English fallback.
        /// </summary>
        private InfographicContent CreateInfographicContent(List<IInfographicBlock> blocks)
        {

            InfographicContent content = new InfographicContent();
            content.HeaderTitle = IL8NHelper._getstring(category, "S1", "Compliance Baseline");
            content.HeaderSubtitle = IL8NHelper._getstring(category, "S2", "Assessment Summary");
            content.MainText.Add(IL8NHelper._getstring(category, "S3", "IT Policies and Procedures define what steps an organization must take in order to adhere to certain laws, follow industry guidelines, and keep its data safe and private."));
            content.MainText.Add(""); // blank line
            content.MainText.Add(IL8NHelper._getstring(category, "S4", "Well-run organizations track compliance with their all their IT requirements regardless of source, and continuously work to close any gaps."));

            content.ReferenceSection = new InfographicReferenceSection();
            content.ReferenceSection.Title = IL8NHelper._getstring(category, "S5", "Why is this important?");
            content.ReferenceSection.AddText(IL8NHelper._getstring(category, "S6",
                "Lack of compliance leads to a breakdown in data security and privacy. In the event of a breach, organizations that cannot prove they've been compliant with their requirements are subject to lawsuits, audits, costly fines, and the likelihood that their cyber insurance policy claim will be denied."),
                reverseOrder: true,
                createBulletedList: false);
            // Empty entry acts as a blank line between the two reference paragraphs, like the
            // blank MainText line above.
            content.ReferenceSection.AddText("", reverseOrder: true, createBulletedList: false);
            content.ReferenceSection.AddText(IL8NHelper._getstring(category, "S7", "The chart(s) below show where we stand today based on the result of our latest Baseline Compliance Assessment."),
                reverseOrder: true,
                createBulletedList: false);

            content.Blocks = blocks;

            return content;

        }

        /// <summary>
        /// Never returns null: a null deserialization result, such as JSON "null", or any
        /// exception, including on null or malformed input, is turned into an empty list;
        /// exceptions are also passed to ReportLogger.
        /// </summary>
        public List<RapidBaselineAssessmentSummaryData> ParseData(string rbaData)
        {
            try
            {
                var rc = JsonConvert.DeserializeObject<List<RapidBaselineAssessmentSummaryData>>(rbaData, new JsonSerializerSettings() { });
                if (rc != null)
                {
                    return rc;
                }
            }
            catch (System.Exception ex)
            {
                ReportLogger.Log(ex);

            }
            return new List<RapidBaselineAssessmentSummaryData>();

        }

        /// <summary>
        /// The five localized status labels serve both as legend entries and as keys of each
        /// block's fraction dictionary, so both must use the same strings.
        /// </summary>
        public List<List<IInfographicBlock>> GetBlocks(List<RapidBaselineAssessmentSummaryData> assessments)
        {
            var covered = IL8NHelper._getstring(category, "S8", "Covered");
            var partiallyCovered = IL8NHelper._getstring(category, "S9", "Partially Covered");
            var notCovered = IL8NHelper._getstring(category, "S10", "Not Covered");
            var unsure = IL8NHelper._getstring(category, "S11", "Unsure");
            var notAssessed = IL8NHelper._getstring(category, "S12", "Not Assessed");



            var legend = new List<KeyValuePair<string, Color>>();
            legend.Add(new KeyValuePair<string, Color>(covered, System.Drawing.Color.FromArgb(170, 224, 186)));
            legend.Add(new KeyValuePair<string, Color>(partiallyCovered, System.Drawing.Color.FromArgb(245, 230, 145)));
            legend.Add(new KeyValuePair<string, Color>(notCovered, System.Drawing.Color.FromArgb(243, 149, 158)));
            legend.Add(new KeyValuePair<string, Color>(unsure, System.Drawing.Color.FromArgb(203, 203, 201)));
            legend.Add(new KeyValuePair<string, Color>(notAssessed, System.Drawing.Color.FromArgb(254, 254, 254)));


            var categories = new List<AssessmentCategory>();

            // Group all NIST standards
            var nistCategory = new AssessmentCategory() { BaseStandard = "NIST ##Special Category##" };
            // Shared bucket for the two NIST standards; it is dropped later if nothing is added to
            // it.
            categories.Add(nistCategory);

            // Pivot by BaseStandard
            foreach (var assessment in assessments)
            {
                // Assessments that share a Name end up in one bucket. The NIST names never match
                // the shared bucket's BaseStandard here, so they always take the branch below.
                var category = categories.Where(c => c.BaseStandard == assessment.Name).FirstOrDefault();
                if (category != null)
                {
                    category.Assessments.Add(assessment);
                }
                else
                {
                    if (assessment.Name == "NIST 800-171" || assessment.Name == "NIST CSF")
                    {
                        nistCategory.Assessments.Add(assessment);
                    }
                    else
                    {
                        var newCategory = new AssessmentCategory() { BaseStandard = assessment.Name };
                        newCategory.Assessments.Add(assessment);
                        categories.Add(newCategory);
                    }
                }
            }

            // Group the "misc" standards together into one group
            var miscCategories = new List<AssessmentCategory>();
            var keepSeperate = CategoriesToKeepSeperate();
            var miscCategory = new AssessmentCategory();

            // Walks the buckets sorted by BaseStandard. Empty buckets are dropped, buckets with
            // several assessments or a name in the keep-separate set stay on their own, and
            // single-assessment buckets are pooled into one misc group. Example: HIPAA, NIST CSF,
            // NIST 800-171, PCI and SOC 2 with one record each give HIPAA, the NIST pair, then
            // misc holding PCI and SOC 2.
            foreach (var category in categories.OrderBy(c => c.BaseStandard))
            {
                if (category.Assessments.Count > 0)
                {
                    if (category.Assessments.Count == 1 && !keepSeperate.Contains(category.BaseStandard))
                    {
                        miscCategory.Assessments.Add(category.Assessments[0]);
                    }
                    else
                    {
                        miscCategories.Add(category);
                    }
                }
            }

            // The misc group goes last, after all sorted named groups, and only if it has entries.
            if (miscCategory.Assessments.Count > 0)
            {
                miscCategories.Add(miscCategory);
            }


            // Group assessments in lists of 3 max
            var displayCategories = new List<IEnumerable<RapidBaselineAssessmentSummaryData>>();
            // Splits each group into chunks of three; 7 assessments give index 0, 1 and 2 (6 < 7,
            // 9 is not), i.e. chunks of 3, 3 and 1.
            foreach (var category in miscCategories)
            {
                var categoryIndex = 0;
                while (categoryIndex * 3 < category.Assessments.Count)
                {
                    displayCategories.Add(category.Assessments.Skip(categoryIndex * 3).Take(3));
                    categoryIndex++;
                }
            }


            // Assemble into blocks
            var blocks = new List<List<IInfographicBlock>>();
            foreach (var categoryGroup in displayCategories)
            {
                var groupBlock = new List<IInfographicBlock>();
                // Each chunk gets its own list, and so its own page. The list is added before it
                // is filled, so a chunk whose assessments all have zero requirements still yields
                // a page with no blocks.
                blocks.Add(groupBlock); // we create a pagebreak after 3 category percentage blocks

                foreach (var assessment in categoryGroup)
                {
                    string name;
                    // The variant is appended only when it is set and differs from the name, e.g.
                    // "CMMC 2.0 - Level 2" versus plain "HIPAA".
                    if (string.IsNullOrEmpty(assessment.Variant) || assessment.Variant == assessment.Name)
                    {
                        name = assessment.Name;
                    }
                    else
                    {
                        name = assessment.Name + " - " + assessment.Variant;
                    }

                    // Longer names keep their first 42 characters plus "...", which gives exactly
                    // 45 characters.
                    var maxWidth = 45;
                    if (name.Length > maxWidth)
                    {
                        name = name.Substring(0, maxWidth - 3) + "...";
                    }

                    // Every fraction below divides by RequirementCount, so skipping zero here
                    // keeps those divisions defined.
                    if (assessment.RequirementCount == 0)
                    {
                        // Don't show categories that don't have any requirements
                        continue;
                    }

                    // Example: 2 covered of 3 requirements gives 0.6667, so 66.67 rounds to "67%".
                    var coveredPercent = (float)assessment.Covered / (float)assessment.RequirementCount;
                    string percentText = Math.Round(coveredPercent * 100).ToString() + "%";

                    // Each status fraction is its raw count over RequirementCount; 30 covered, 4
                    // partial and 6 not covered of 40 give 0.75, 0.1 and 0.15, with 0 for unsure
                    // and not assessed.
                    groupBlock.Add(new CategoryPercentageBlock(
                        0,
                        name,
                        legend,
                        new Dictionary<string, float>
                        {
                            { covered, (float)assessment.Covered / (float)assessment.RequirementCount },
                            { partiallyCovered, (float)assessment.PartiallyCovered / (float)assessment.RequirementCount },
                            { notCovered, (float)assessment.NotCovered / (float)assessment.RequirementCount },
                            { unsure, (float)assessment.Unsure / (float)assessment.RequirementCount },
                            { notAssessed, (float)assessment.NotAssessed / (float)assessment.RequirementCount },
                        },
                        percentText,
                        covered)
                    );
                }
            }

            return blocks;
        }
        /// <summary>
        /// Standards listed here stay in their own group even with a single assessment; the match
        /// uses the exact assessment Name with the HashSet's default ordinal, case-sensitive
        /// comparison.
        /// </summary>
        private HashSet<string> CategoriesToKeepSeperate()
        {
            return new HashSet<string>()
            {
                "CMMC 2.0",
                "Cyber Insurance Readiness",
                "Essential 8",
                "EU GDPR",
                "UK GDPR",
                "HIPAA",
                "NYS DFS Part 500",
                "UK Cyber Essentials",
            };
        }
    }
}
