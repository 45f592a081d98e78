/*
 * Builds the default look of Word reports with the Independentsoft Office library: page sizes, the
 * cover page, and page headers and footers, plus the text and branding values those parts print.
 * Callers set the report properties (PreparedFor, PreparedBy, images, Disclaimer, Footer,
 * ReportName, RunDate, AccentColor) and the paper size, then call a cover method and one of the
 * header/footer setters on a WordDocument. The cover can be built in code, as a two-cell table in
 * landscape or as stacked paragraphs in portrait. It can also come from a Word template whose
 * placeholder texts, accent-colored rectangles and first two pictures are rewritten before its
 * blocks are appended to the main document. Header/footer setters choose between a legacy layout,
 * a vulnerability-scan executive summary layout and, when report modernization is switched on, a
 * theme-colored layout, while a lazily built en-US helper spots the stock confidentiality note so
 * it can be swapped for its translation.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.HeaderFooter;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.VulScan;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Color = Independentsoft.Office.Word.Color;
//this class is the basic starting point for all defaut reporting styles. 
namespace NetworkAssessment.style
{
    /// <summary>
    /// Concrete report style whose overrides give the default look; apart from the shared en-US
    /// helper, all of its settings and report values are held per instance.
    /// </summary>
    public class DefaultIndependentSoftStyle : IReportStyle
    {        
        /// <summary>
        /// Chooses between A4 and Letter sizes; the constructor sets Letter, and every value other
        /// than A4 yields the Letter sizes in the page size getters.
        /// </summary>
        private IReportStyle.PaperSize _reportPaperSize;
        /// <summary>
        /// Static, so once built, one en-US helper is shared by every instance of this class and of
        /// any subclass.
        /// </summary>
        private static IL8N.IL8NHelper _enUSCheck;
        /// <summary>
        /// Built on first access and loaded with the en_US resource; the cover and template code
        /// use it only to read the untranslated confidentiality note and compare it with
        /// Disclaimer.
        /// </summary>
        protected IL8N.IL8NHelper US_IL8NHelper
        {
            get
            {
                if (_enUSCheck == null)
                {
                    _enUSCheck = new IL8N.IL8NHelper();
                    _enUSCheck.SetIL8NIniFile(IL8N.IL8NResource.en_US.ToString(), null, null);
                }
                return _enUSCheck;
            }
        }

        public override IReportStyle.PaperSize GetReportPaperSize()
        {
            return _reportPaperSize;
        }

        public override void SetReportPaperSize(IReportStyle.PaperSize paperSize)
        {
            this._reportPaperSize = paperSize;
        }

        /* Landscape Page Size values:
         * Property	    A4	         Letter
         * Height           11907 twips	12240 twips
         * Width	   16839 twips	15840 twips
         */
        public const int PAGESIZE_LANDSCAPE_A4_WIDTH = 16839;
        public const int PAGESIZE_LANDSCAPE_A4_HEIGHT = 11907;
        /// <summary>
        /// A twip is 1/1440 inch, so the Letter values give 15840 / 1440 = 11 inches and 12240 /
        /// 1440 = 8.5 inches; the A4 pair is the same sheet in both orientation tables with width
        /// and height swapped.
        /// </summary>
        public const int PAGESIZE_LANDSCAPE_LETTER_WIDTH = 15840;
        public const int PAGESIZE_LANDSCAPE_LETTER_HEIGHT = 12240;

        /* Portrait Page Size values:
         * Property	   A4	        Letter
         * Height          16839 twips	15840 twips
         * Width           11907 twips	12240 twips
         */
        public const int PAGESIZE_PORTRAIT_A4_WIDTH = 11907;
        public const int PAGESIZE_PORTRAIT_A4_HEIGHT = 16839;
        public const int PAGESIZE_PORTRAIT_LETTER_WIDTH = 12240;
        public const int PAGESIZE_PORTRAIT_LETTER_HEIGHT = 15840;
        /// <summary>
        /// Starts at Legacy and changes only through SetChartQuality.
        /// </summary>
        private IReportStyle.ChartQuality _chartQuality = IReportStyle.ChartQuality.Legacy;

        public override IReportStyle.ChartQuality GetChartQuality()
        {
            return _chartQuality;
        }

        public override void SetChartQuality(IReportStyle.ChartQuality chartQuality)
        {
            _chartQuality = chartQuality;
        }

        /// <summary>
        /// Holds a 0-255 alpha value once SetAlphaValue has run; until then the starting 100 is
        /// returned as is.
        /// </summary>
        private int _chartAlphaValue = 100;
        /// <summary>
        /// Section name for IL8NHelper lookups; it holds the same text as the "Defaults" literal
        /// passed in the other lookups of this class.
        /// </summary>
        private static string category = "Defaults";
        /// <summary>
        /// Looks blank but is not whitespace, so string.IsNullOrWhiteSpace and Trim keep it and a
        /// paragraph holding only this character still takes up a full line.
        /// </summary>
        public const string NON_WHITESPACE_BLANK_CHARACTER = "⠀";

        public override int GetAlphaValue()
        {
            return _chartAlphaValue;
        }

        /// <summary>
        /// Expects TRANSPARENCY percent NOT ALPHA percent, will automatically convert for alpha to transparency value.
        /// </summary>
        /// <param name="transparencyPercent"></param>
        public override void SetAlphaValue(int transparencyPercent)
        {
            // Values below 0 or above 100 are ignored and the previous alpha value stays in place.
            if (transparencyPercent < 0 || transparencyPercent > 100)
            {
                return;
            }
            if (transparencyPercent >= 0 && transparencyPercent <= 255)
            {
                //convert the transparency percent value of 0-100 back to the legacy alpha value.
                int x = 100 - transparencyPercent;
                // Worked example: 25 percent transparency gives x = 75, then 75 * 255 / 100.0 =
                // 191.25, truncated to 191; 0 percent gives 255 and 100 percent gives 0.
                _chartAlphaValue = (int)(x * 255 / 100.0f);
            }
        }

        
        /// <summary>
        /// Text color for the cover titles, prepared-for and prepared-by lines, RGB 89, 89, 89.
        /// </summary>
        protected Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        /// <summary>
        /// Every text and image property starts empty rather than null, so the Length checks, Trim
        /// calls and the loop over ReportName in the cover methods work before anything is set;
        /// AccentColor and RunDate are not set here and stay null until assigned.
        /// </summary>
        public DefaultIndependentSoftStyle()
        {
            PreparedFor = "";
            PreparedBy = "";
            SplashImage = new byte[0];
            LogoImage = new byte[0];
            HeaderImage = new byte[0];
            Disclaimer = "";
            Footer = "";
            ReportName = new List<string>();
            IsLandscape = false;
            HeaderPadding = 0;
            _reportPaperSize = IReportStyle.PaperSize.Letter;
        }

        //this sets landscaep vs. portrait mode
        public override PageSize GetLandscapePageSize()
        {
            // Only A4 gets the A4 size; Letter and any other paper size value fall through to
            // Letter below.
            if (_reportPaperSize == IReportStyle.PaperSize.A4)
            {
                // A4 landscape puts the 16839-twip long edge across and the 11907-twip edge down,
                // the reverse of the portrait values.
                return new PageSize(
                    16839, 11907,
                    PageOrientation.Landscape,
                    9);
            }
            // Letter landscape: 15840 by 12240 twips, that is 11 by 8.5 inches.
            return new PageSize(
                    15840, 12240,
                    PageOrientation.Landscape,
                    9);
        }
        
        //this sets landscaep vs. portrait mode
        public override PageSize GetPortraitPageSize()
        {
            // Portrait uses the landscape numbers swapped, so A4 is 11907 wide by 16839 high and
            // Letter is 12240 by 15840.
            if (_reportPaperSize == IReportStyle.PaperSize.A4)
            {
                return new PageSize(
                    11907, 16839,
                    PageOrientation.Portrait,
                    9);
            }
            return new PageSize(
                    12240, 15840,
                    PageOrientation.Portrait,
                    9);
        }
        
        //This is used to color alernating rows for network detective modular breakout. deps code.
        public override string GetAlternateRowColor()
        {
            // Six hex digits of RGB with no leading hash sign.
            return "FFFFDC";
        }


        //gets table size
        public override string GetTableRowFontSize()
        {
            // Returned as a string rather than a number; callers put it into the document as
            // given.
            return "18";
        }

        /**
         *     .NET expects a font name to be specified with 'Times New Roman' vs. w:val="TimesNewRoman".
         *     Note the inconsistent capitalization and spaces also. Anything installed on the machine on 
         *     which you are converting works for conversion. An asterisk is the only wild-card that works -- which I confirmed at http://msdn.microsoft.com/en-us/library/system.drawing.text.fontcollection.aspx
         *      
         */
        public override string GetDefaultFontName()
        {
            // The same shared font name that SetRunFonts writes into every run of a cover
            // template.
            return OfficeWordAPIUtil.DefaultFontName;
        }

        public override string GetThemeName()
        {
            return "Classic";
        }

        public override Bitmap GetThemeThumbnailImage()
        {
            return Theme.default_small;
        }

        public override Size GetThemeSplashPreferredSize()
        {
            // Matches the 600 by 384 size that both code-built cover layouts use when they place
            // SplashImage.
            return new Size(600, 384);
        }
        
        public virtual Size GetThemeLogoPreferredSize()
        {
            // Zero size; it is virtual, so a derived style can return a real preferred logo size.
            return new Size(0, 0);
        }

        public override System.Drawing.Color GetThemeDefaultAccentColor()
        {
            return System.Drawing.Color.White;
        }

        //define stuff for report
        public override string PreparedFor { get; set; }
        public override string PreparedBy { get; set; }
        public override byte[] SplashImage { get; set; }
        public override byte[] LogoImage { get; set; }
        public override byte[] HeaderImage { get; set; }
        public override string Disclaimer { get; set; }
        public override string Footer { get; set; }
        public override List<string> ReportName { get; set; }
        public override bool IsLandscape { get; set; }
        public override float HeaderPadding { get; set; }
        public override string AccentColor { get; set; }
        public override string RunDate { get; set; }


        //Create cover page.
        //this is the most basic cover header
        public override void AddCoverTable(WordDocument doc)
        {
            // IsLandscape picks the layout; both paths add their content to the end of doc.Body.
            if (IsLandscape)
                AddCoverTableLandscape(doc);
            else
                AddCoverTablePortrait(doc);
        }

        public void AddCoverTableLandscape(WordDocument doc)
        {
            // Borderless, full-width table that puts the splash image and the title block side by
            // side.
            Table coverTable = new Table(StandardBorderStyle.NoBorder);
            coverTable.Width = new Width(TableWidthUnit.Pct, 100);

            Row coverTableRow = new Row();

            Run imageRun = new Run();
            // Without a splash image the run stays empty, so the left cell keeps its 60 percent
            // width but shows nothing.
            if (SplashImage != null && SplashImage.Length != 0)
            {
                // Scaled to 600 by 384, the size GetThemeSplashPreferredSize reports.
                DrawingObject logoImg = Graphics.GetPicture(SplashImage, 600, 384);
                imageRun.Add(logoImg);
            }

            Paragraph imageParagraph = new Paragraph();
            imageParagraph.Add(imageRun);

            Cell cell1 = new Cell();
            // The 60 and 40 percent cell widths add up to the full table width set above.
            cell1.Width = new Width(TableWidthUnit.Pct, 60);
            cell1.Add(imageParagraph);

            Cell cell2 = new Cell();
            cell2.Width = new Width(TableWidthUnit.Pct, 40);
            // Two blank paragraphs push the title lines down inside the right cell.
            cell2.AddEmptyParagraph(2);
            // Each ReportName entry becomes its own centered line; an empty list adds no title
            // lines at all.
            foreach(string reportLine in ReportName)
                cell2.AddParagraph(reportLine, HorizontalAlignmentType.Center, GetDefaultFontName(), 36, false, false, _gray65);
            cell2.AddParagraph(PreparedFor, HorizontalAlignmentType.Center, GetDefaultFontName(), 36, true, false, _gray65);
            cell2.AddEmptyParagraph();
            // Adds either the prepared-by label and name or two blank placeholder lines, keeping
            // the cell height the same.
            AddCoverTableLandscapePreparedBy(cell2);

            coverTableRow.Add(cell1);
            coverTableRow.Add(cell2);

            coverTable.Add(coverTableRow);
            doc.Body.Add(coverTable);
            doc.AddEmptyParagraph(2);
            // The stock note is read through the en-US helper, so the comparison below works
            // whatever language is active.
            string noteString = US_IL8NHelper.GetString("Defaults", "S3", "CONFIDENTIALITY NOTE: The information contained in this report is for the exclusive use of the client specified above and may contain confidential, privileged, and non-disclosable information. If you are not the client or addressee, you are strictly prohibited from reading, photocopying, distributing, or otherwise using this report or its contents in any way.");
            // When Disclaimer, trimmed, still equals the English stock note, the S3 text for the
            // current language is printed with Disclaimer as fallback; any other text is printed
            // exactly as written.
            if (Disclaimer.Trim() == noteString)
            {
                doc.AddParagraph(IL8NHelper._getstring("Defaults", "S3", Disclaimer), HorizontalAlignmentType.Left, GetDefaultFontName(), 20, false, false);
            }
            else
            {
                doc.AddParagraph(Disclaimer, HorizontalAlignmentType.Left, GetDefaultFontName(), 20, false, false);
            }
            doc.AddEmptyParagraph(1);
            // The scan date line is left out when RunDate is null, empty or the literal N/A.
            if (string.IsNullOrEmpty(RunDate))
            {
                /* Do nothing. */
            } else if (RunDate.Equals("N/A"))
            {
                /* Do nothing. */
            } else {
                // GetDateFormatted turns the raw RunDate into display text, joined to the
                // translated label with one space.
                doc.AddParagraph(IL8NHelper._getstring("Defaults", "S4", "Scan Date:") + " " + this.GetDateFormatted(RunDate), HorizontalAlignmentType.Left, this.GetDefaultFontName(), 20, false, false);
            }
        }

        public void AddCoverTablePortrait(WordDocument doc)
        {
            Run imageRun = new Run();
            // Same splash handling as the landscape cover, but the image sits in a centered
            // paragraph of its own instead of a table cell.
            if (SplashImage != null && SplashImage.Length != 0)
            {
                var splashImage = Graphics.GetPicture(SplashImage, 600, 384);
                imageRun.Add(splashImage);
            }

            Paragraph imageParagraph = new Paragraph();
            // Centered because the portrait layout has no table cell to place the image in.
            imageParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            imageParagraph.Add(imageRun);

            doc.Body.Add(imageParagraph);

            foreach (string reportLine in ReportName)
                doc.AddParagraph(reportLine, HorizontalAlignmentType.Center, GetDefaultFontName(), 36, false, false, _gray65);
            // Portrait prints a separate prepared-for label above the name; the landscape cell
            // prints the name alone.
            doc.AddParagraph(IL8N.IL8NHelper._getstring(category, "S2", "Prepared for: "), HorizontalAlignmentType.Center, GetDefaultFontName(), 24, false, false, _gray65);
            doc.AddParagraph(PreparedFor, HorizontalAlignmentType.Center, GetDefaultFontName(), 36, true, false, _gray65);
            doc.AddEmptyParagraph();
            AddCoverTablePortraitPreparedBy(doc);
            // Five blank paragraphs separate the title block from the disclaimer text.
            doc.AddEmptyParagraph(5);
            string noteString = US_IL8NHelper.GetString("Defaults", "S3", "CONFIDENTIALITY NOTE: The information contained in this report is for the exclusive use of the client specified above and may contain confidential, privileged, and non-disclosable information. If you are not the client or addressee, you are strictly prohibited from reading, photocopying, distributing, or otherwise using this report or its contents in any way.");
            // Same stock-note check as the landscape cover: an unchanged English note is swapped
            // for its translation.
            if (Disclaimer.Trim() == noteString)
            {
                doc.AddParagraph(IL8NHelper._getstring("Defaults", "S3", Disclaimer), HorizontalAlignmentType.Left, GetDefaultFontName(), 20, false, false);
            }
            else
            {
                doc.AddParagraph(Disclaimer, HorizontalAlignmentType.Left, GetDefaultFontName(), 20, false, false);
            }
            doc.AddEmptyParagraph(1);
            // Unlike the landscape path, this line is added without checking RunDate, so the label
            // is printed even when RunDate is empty or N/A.
            doc.AddParagraph(IL8NHelper._getstring("Defaults", "S4", "Scan Date:") + " " + this.GetDateFormatted(RunDate), HorizontalAlignmentType.Left, this.GetDefaultFontName(), 20, false, false);
        }

        /// <summary>
        /// Adds the label and name when HasValidPreparedBy holds; otherwise it adds two
        /// blank-character lines in the same size and boldness, so the cover keeps the same height
        /// either way.
        /// </summary>
        public void AddCoverTablePortraitPreparedBy(WordDocument doc)
        {
            if (HasValidPreparedBy())
            {
                doc.AddParagraph(IL8N.IL8NHelper._getstring(category, "S1", "Prepared by:"), HorizontalAlignmentType.Center, GetDefaultFontName(), 24, false, false, _gray65);
                doc.AddParagraph(PreparedBy, HorizontalAlignmentType.Center, GetDefaultFontName(), 24, true, false, _gray65);
            } else
            {
                doc.AddParagraph(DefaultIndependentSoftStyle.NON_WHITESPACE_BLANK_CHARACTER, HorizontalAlignmentType.Center, GetDefaultFontName(), 24, false, false, _gray65);
                doc.AddParagraph(DefaultIndependentSoftStyle.NON_WHITESPACE_BLANK_CHARACTER, HorizontalAlignmentType.Center, GetDefaultFontName(), 24, true, false, _gray65);
            }
        }

        /* You could reference AddCoverTableLandscape and AddCoverTablePortrait code above for
         * code comments. */
        public void AddCoverTableLandscapePreparedBy(Cell cell2)
        {
            // Same choice as the portrait version, but both paragraphs go into the right-hand cell
            // of the landscape cover table.
            if (HasValidPreparedBy())
            {
                cell2.AddParagraph(IL8N.IL8NHelper._getstring(category, "S1", "Prepared by:"), HorizontalAlignmentType.Center, GetDefaultFontName(), 24, false, false, _gray65);
                cell2.AddParagraph(PreparedBy, HorizontalAlignmentType.Center, GetDefaultFontName(), 24, true, false, _gray65);
            } else
            {
                cell2.AddParagraph(DefaultIndependentSoftStyle.NON_WHITESPACE_BLANK_CHARACTER, HorizontalAlignmentType.Center, GetDefaultFontName(), 24, false, false, _gray65);
                cell2.AddParagraph(DefaultIndependentSoftStyle.NON_WHITESPACE_BLANK_CHARACTER, HorizontalAlignmentType.Center, GetDefaultFontName(), 24, true, false, _gray65);
            }
        }

        /// <summary>
        /// Sets both the ASCII and the high-ANSI font slots, so template text in either character
        /// range uses the default font.
        /// </summary>
        internal void SetRunFonts(Run runField)
        {
            runField.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
            runField.HighAnsiFont = OfficeWordAPIUtil.DefaultFontName;
        }

        /// <summary>
        /// Replaces the whole Value of one text element, not just the bracketed token, so any other
        /// words in the same element are lost when a placeholder is found.
        /// </summary>
        internal void ReplacePlaceholderText(Text textElement, bool addSpaceBeforePreparedByPreparedFor, bool includePhone, bool includeAbstractAddressFax, string abstractText, string fax, ref string disclaimerText)
        {
            // Text elements with a null Value are skipped before any Contains call.
            if (textElement.Value is null) { return; }
            // The else-if chain replaces at most one placeholder per element, checked in this
            // order; [MINORNAME] needs at least two ReportName entries and [MAJORNAME] at least
            // one, otherwise the token stays. [REPORTDATE] uses ReportDate, or the current time
            // formatted with DateFormat when ReportDate is null.
            if (textElement.Value.Contains("[MINORNAME]") && ReportName.Count > 1) { textElement.Value = ReportName[1]; }
            else if (textElement.Value.Contains("[MAJORNAME]") && ReportName.Count > 0) { textElement.Value = ReportName[0]; }
            else if (textElement.Value.Contains("[PREPAREDBY]")) { SetPreparedByValue(ref textElement,addSpaceBeforePreparedByPreparedFor); }
            else if (textElement.Value.Contains("[PREPAREDFOR]")) { textElement.Value = addSpaceBeforePreparedByPreparedFor ? " " + PreparedFor : PreparedFor; }
            else if (textElement.Value.Contains("[REPORTDATE]")) { textElement.Value = ReportDate ?? DateTime.Now.ToString(DateFormat); }
            else if (textElement.Value.Contains("[DISCLAIMER]")) { ReplaceDisclaimerPlaceholder(ref textElement, ref disclaimerText); }
            else if (textElement.Value.Contains("[SCANDATE]")) { SetTextElementScanDate(ref textElement); }
            else if (textElement.Value.Contains("[PBLOCAL]")) { SetPreparedByLabel(ref textElement); }
            else if (textElement.Value.Contains("[PFLOCAL]")) { textElement.Value = IL8N.IL8NHelper._getstring("Defaults", "S2", "Prepared for:"); }
            // These checks run after the chain on the possibly updated Value, and only when the
            // caller asks for them.
            if (includePhone)
            {
                if (textElement.Value.Contains("[PHONE]")) { textElement.Value = Phone; } 
            }
            // AddCoverTableByTemplate passes false here, so in that path [ABSTRACT], [ADDRESS] and
            // [FAX] are left as written.
            if (includeAbstractAddressFax)
            {
                if (textElement.Value.Contains("[ABSTRACT]")) { textElement.Value = abstractText; }
                else if (textElement.Value.Contains("[ADDRESS]")) { textElement.Value = Address; }
                else if (textElement.Value.Contains("[FAX]")) { textElement.Value = fax; }
            }
        }

        /// <summary>
        /// Fills a [DISCLAIMER] element and hands the text it ends up with back through
        /// disclaimerText.
        /// </summary>
        internal void ReplaceDisclaimerPlaceholder(ref Text textElement, ref string disclaimerText)
        {
            
            string noteString = US_IL8NHelper.GetString("Defaults", "S3", "CONFIDENTIALITY NOTE: The information contained in this report is for the exclusive use of the client specified above and may contain confidential, privileged, and non-disclosable information. If you are not the client or addressee, you are strictly prohibited from reading, photocopying, distributing, or otherwise using this report or its contents in any way.");
            // With a null Disclaimer the element keeps its placeholder text, and that placeholder
            // is what disclaimerText receives.
            if (Disclaimer is not null)
            {
                // Matching the English stock note swaps in the translated note; any custom text is
                // used trimmed.
                if (Disclaimer.Trim() == noteString)
                {
                    textElement.Value = IL8NHelper._getstring("Defaults", "S3", Disclaimer);
                } else
                {
                    textElement.Value = Disclaimer.Trim();
                }
            }
            disclaimerText = textElement.Value;
        }

        /// <summary>
        /// Recolors VML rectangles from a cover template; rectangles with any other fill color are
        /// left untouched.
        /// </summary>
        internal void UpdateRectangleColors(Independentsoft.Office.Vml.Rectangle rectangleElement)
        {
            //done to fix a legacy template.
            //if the accent color value is set and is not the default 9bbb59 green...that is set by legacy template
            //then we want to replace the accent color value with the passed in value from the server/acc/cust
            if ((!string.IsNullOrEmpty(rectangleElement.FillColor)) && rectangleElement.FillColor.Contains("9bbb59"))
            {
                //we want to set the color to be what it was defined as, but now if it was 9bbb59 then we need to set it to this
                //if it was not 9bbb59 then leave it the way it was found.
                rectangleElement.FillColor = AccentColor;
                // With modernization on, the theme primary color overwrites the AccentColor set
                // just above; ColorTranslator.ToHtml gives a #RRGGBB string, or a color name for
                // named colors.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    //if the report modern 2020 is enabled
                    rectangleElement.FillColor = ColorTranslator.ToHtml(ReportModernUtil.GetThemePrimaryColor().SystemColor);
                }
            }
        }

        internal void ReplaceLogoAndSplashImages(WordDocument coverDoc)
        {
            
            //at the end we want to pull the logo from the client and replace the logo and images from the cover template.
            //but only if its set.
            int counter = 0;
            // Pictures are counted in the order GetPictures returns them: the first gets
            // LogoImage, the second SplashImage, and any later ones keep their template image.
            foreach (IPicture img in coverDoc.GetPictures())
            {
                //our pptx logo image is always the first image shape, and always the splash is the second image. 
                //if someone adds more shapes...like to rotate the logo should still be the [0] slot.
                if (counter == 0)
                {
                    if (LogoImage != null && LogoImage.Length != 0)
                    { 
                        /* Set cover page logo image. */
                        img.Buffer = LogoImage;
                    } else {
                        // A transparent 1x1 image stands in for a missing logo, so the template's
                        // own sample picture does not show.
                        img.Buffer = IReportStyle.GetTransparent1x1ImageBytes();
                    }
                } else if (counter == 1)
                {
                    if (SplashImage != null && SplashImage.Length != 0)
                    {
                        /* Set cover page image. */
                        img.Buffer = SplashImage;
                    } else
                    {
                        img.Buffer = IReportStyle.GetTransparent1x1ImageBytes();
                    }
                }
                counter++;
            }
        }

        internal void AddContentToMainDocument(WordDocument mainDoc, WordDocument coverDoc)
        {
            // Appends each top-level block of the cover document in order after whatever mainDoc
            // already holds, so the cover comes first only when mainDoc is still empty.
            foreach (IBlockContent block in coverDoc.Body.Content)
            {
                mainDoc.Body.Content.Add((IBlockElement)block);
            }
        }

        /* This method is also used to set up AccentColor, LogoImage, and SplashImage if provided. */
        public void AddCoverTableByTemplate(WordDocument mainDoc, byte[] docTemplate)
        {
            // The template bytes are read through a MemoryStream, and every edit is made on
            // coverDoc before its blocks are added to mainDoc.
            using (MemoryStream ms = new MemoryStream(docTemplate))
            {
                WordDocument coverDoc = new WordDocument(ms);
                string disclaimerText = string.Empty;
                // Runs get the default font and their text placeholders replaced; VML rectangles
                // get their fill color checked; other content elements are left alone.
                foreach (IContentElement ice in coverDoc.GetContentElements())
                {
                    if (ice is Run runField)
                    {
                        SetRunFonts(runField);
                        foreach (IContentElement ice2 in runField.GetContentElements())
                        {
                            if (ice2 is Text textElement)
                            {
                                // No leading space is added, and the phone, abstract, address and
                                // fax placeholders are not filled in this path.
                                ReplacePlaceholderText(textElement, false, false, false, "", "", ref disclaimerText);
                            }
                        }
                    } else if (ice is Independentsoft.Office.Vml.Rectangle rectangleElement)
                    {
                        UpdateRectangleColors(rectangleElement);
                    }
                }
                // Images are swapped after the text pass and before the content is copied, so the
                // copied blocks already carry the new pictures.
                ReplaceLogoAndSplashImages(coverDoc);
                AddContentToMainDocument(mainDoc, coverDoc);
            }
        }

        //Footer with WordFormat
        //This sets the note on the bottom
        public override void SetHeadersAndFooters(WordDocument doc, string reportName, string moduleName)
        {
            // Footer text falls back to the translated PROPRIETARY & CONFIDENTIAL note only when
            // Footer is exactly empty.
            string footertxt = "";
            if (Footer == "") footertxt = IL8N.IL8NHelper._getstring("Defaults", "S5", "PROPRIETARY & CONFIDENTIAL"); else footertxt = Footer;
            Run footerstr = new Run(footertxt);
            Paragraph larr = new Paragraph();
            larr.Add(footerstr);
            larr.HorizontalTextAlignment = HorizontalAlignmentType.Left;
            //get page total
            Page page = new Page();
            // PAGE and NUMPAGES fields are computed by Word, so the right cell reads PAGE, the
            // current page, OF and the page count on every page.
            SimpleField simpleField = new SimpleField(page);
            NumberOfPages numberOfPages = new NumberOfPages();
            SimpleField simpleField2 = new SimpleField(numberOfPages);
            // The label runs carry the spaces around the numbers, giving text such as PAGE 3 OF
            // 12.
            Run rrarr = new Run(IL8N.IL8NHelper._getstring("Defaults", "S6", "PAGE") + " ");
            Run rrarr2 = new Run(" " + IL8N.IL8NHelper._getstring("Defaults", "S7", "OF") + " ");
            Paragraph parr = new Paragraph();
            parr.Add(rrarr);
            parr.Add(simpleField);
            parr.Add(rrarr2);
            parr.Add(simpleField2);
            parr.HorizontalTextAlignment = HorizontalAlignmentType.Right;

            // Footer table: left cell with the footer note, right cell with the page numbering,
            // and the same left and right cell margins as the header table below.
            Table tbl = OfficeWordAPIUtil.BasicTable();
            tbl.CellLeftMargin = new Width(TableWidthUnit.Point, 80);
            tbl.CellRightMargin = new Width(TableWidthUnit.Point, 80);
            tbl.Width = new Width(TableWidthUnit.Pct, 100);

            Row rarr = new Row();
            Cell par1 = new Cell();
            Cell par2 = new Cell();
            rarr.Add(par1);
            rarr.Add(par2);
            OfficeWordAPIUtil.AddRowToTable(tbl, rarr);
            par1.Add(larr);
            par2.Add(parr);
            OfficeWordAPIUtil.SetRowColor(rarr, "white");

            Footer footer = new Footer();
            footer.Add(tbl);
            doc.Body.Footer = footer;
            // Both header/footer setters in this class turn the first-page switch off and still
            // attach empty header and footer objects of type First.
            doc.Body.FirstPageHeadersAndFooters = ExtendedBoolean.False;
            Footer footer2 = new Footer();
            footer2.Type = HeaderFooterType.First;
            doc.Body.FirstPageFooter = footer2;
            //This is the legacy modular header. product name, service name. 
            Header header2 = new Header();
            header2.Type = HeaderFooterType.First;
            doc.Body.FirstPageHeader = header2;

            //header
            Run run4 = new Run();
            // HeaderImage is scaled to 192 by 48; without one, the left header cell holds an empty
            // paragraph.
            if (HeaderImage != null && HeaderImage.Length != 0)
            {
                DrawingObject sonorous = Graphics.GetPicture(HeaderImage, 192, 48);
                run4.Add(sonorous);
            }
            // Borderless, full-width header table; its first row holds the logo cell and the name
            // cell.
            Table table = new Table(StandardBorderStyle.NoBorder);
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 80);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 80);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            Cell cell = new Cell();
            Cell cell2 = new Cell();

            Paragraph paragraph = new Paragraph();
            paragraph.Add(run4);
            cell.Add(paragraph);

            Paragraph paragraph2 = new Paragraph();
            paragraph2.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            paragraph2.VerticalTextAlignment = VerticalTextAlignment.Center;
            // The right cell holds the report name above the module name, both right aligned.
            Run run5 = new Run(reportName);
            paragraph2.Add(run5);
            Paragraph paragraph3 = new Paragraph();
            paragraph3.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            paragraph3.VerticalTextAlignment = VerticalTextAlignment.Center;
            Run run6 = new Run(moduleName);
            paragraph3.Add(run6);

            cell2.Add(paragraph2);
            cell2.Add(paragraph3);

            cell2.VerticalAlignment = VerticalAlignmentType.Top;

            Row row = new Row();
            row.Add(cell);
            row.Add(cell2);
            table.Content.Add(row);

            //the legacy modular header has two rows. one row is the image and text, we always want the second row 
            //so its always blank to allow for the page to be padded nicely.
            Run headerrun = new Run("");
            Paragraph paragraph4 = new Paragraph();
            paragraph4.Add(headerrun);

            Cell cell4 = new Cell();
            cell4.Add(paragraph4);

            Row row2 = new Row();
            row2.Add(cell4);
            table.Content.Add(row2);

            Header header = new Header();
            header.Add(table);
            doc.Body.Header = header;
        }

        /*Footer = logo, date, page number
         * Header = name of report, prepared by
         */
        //This sets the first page header and footer. The first page has a template branded image on it- otherwise the user can select to make the first page ANY page they want.
        public override void SetHeadersAndFootersVulScanExecutiveSummary(WordDocument doc, string reportName, IReportStyle reportStyle, ReportTheme theme, string pageNumberText = "")
        {
            // Builds the executive summary footer from a logo on the left and the date with page
            // numbers on the right, and a header with the report name on the left and PreparedBy
            // on the right.
            Paragraph headerParagraph = new Paragraph();
            Run headerRun = new Run();

            if (HeaderImage != null && HeaderImage.Length != 0)
            {
                // A smaller logo than in the other layouts: 96 by 24 instead of 192 by 48.
                DrawingObject headerImg = Graphics.GetPicture(HeaderImage, 96, 24);
                headerRun.Add(headerImg);
            }
            headerParagraph.Add(headerRun);
            
            headerParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;

            // The current time is moved to the report's time zone by the passed reportStyle, then
            // formatted with DateFormat in the IL8N helper's current culture.
            DateTime timeCurrent = reportStyle.ConvertTimeZone(System.DateTime.Now, null);
            string dateString = timeCurrent.ToString(DateFormat, IL8NHelper
                .GetInstance().CurrentCulture); //This should be US for this report

            // The tab after the date separates it from the page number that follows in the same
            // paragraph.
            Run dateRun = new Run(dateString + "\t");
            dateRun.FontSize = 22;
            dateRun.AsciiFont = "Roboto";
            dateRun.Color = VulScanExecutiveSummaryReport.RCC_GRAY;
            //adding madatory resetting of Stlye attrib to avoid Word's IrresponsibleAutoFormat01 ErrorWarning 
            dateRun.StyleName = "";

            //page number logic
            SimpleField pageNumberField = new SimpleField("PAGE");

            SimpleField totalPageCountField = new SimpleField("NUMPAGES"); //total page count
            // OF is lowercased here, so the right cell reads the date, then text such as 3 of 12.
            Run ofRun = new Run(" " + IL8NHelper._getstring("Defaults", "S7", "OF").ToLower() + " ");

            //add date of email and page number
            Paragraph headerPageNumberParagraph = new Paragraph();
            headerPageNumberParagraph.Add(dateRun);
            headerPageNumberParagraph.Add(pageNumberField);
            headerPageNumberParagraph.Add(ofRun); //"of"
            headerPageNumberParagraph.Add(totalPageCountField);
            headerPageNumberParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            headerPageNumberParagraph.VerticalTextAlignment = VerticalTextAlignment.Center;

            //Header footer...build a table
            Table table = OfficeWordAPIUtil.BasicTable();
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 80);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 80);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            //row and cell one, empty except for logo cell 1 empty
            Row row = new Row();
            Cell cell = new Cell();
            Cell cell2 = new Cell();
            row.Add(cell);
            row.Add(cell2);
            OfficeWordAPIUtil.AddRowToTable(table,row);
            cell.Add(headerParagraph);
            cell.VerticalAlignment = VerticalAlignmentType.Center;
            cell2.Add(headerPageNumberParagraph); //date page
            cell2.VerticalAlignment = VerticalAlignmentType.Center;
            OfficeWordAPIUtil.SetRowColor(row,"white");

            Footer footer = new Footer();
            // The gray line table and the one-pixel paragraph go above the table in the footer and
            // below the table in the header, so a line separates body text from both.
            Table dreckstabelle = OfficeWordAPIUtil.GetHorizontalGrayLineSpacerTable();            
            Paragraph onepxpara = OfficeWordAPIUtil.GetOnePixelVerticalParagraph();
            footer.Add(dreckstabelle);
            footer.Add(onepxpara);
            footer.Add(table);            
            doc.Body.Footer = footer;
            doc.Body.FirstPageHeadersAndFooters = ExtendedBoolean.False;
            Footer footer2 = new Footer();
            footer2.Type = HeaderFooterType.First;
            doc.Body.FirstPageFooter = footer2;
            Header header2 = new Header();
            header2.Type = HeaderFooterType.First;
            doc.Body.FirstPageHeader = header2;

            //compose header
            Table table3 = new Table(StandardBorderStyle.NoBorder);
            table3.CellLeftMargin = new Width(TableWidthUnit.Point, 80);
            table3.CellRightMargin = new Width(TableWidthUnit.Point, 80);
            table3.Width = new Width(TableWidthUnit.Pct, 100);
            // cell3 holds the report name and cell4 holds PreparedBy, both set in Roboto at size
            // 24 in the RCC_BLACK color.
            Cell cell3 = new Cell();
            Cell cell4 = new Cell();

            //Top row... report name
            Paragraph paragraph3 = new Paragraph();
            paragraph3.HorizontalTextAlignment = HorizontalAlignmentType.Left;
            paragraph3.VerticalTextAlignment = VerticalTextAlignment.Center;
            Run run7 = new Run(reportName);
            run7.StyleName = ""; //forceStyleAutoFormatHere
            paragraph3.Add(run7);
            //font to rroboto
            paragraph3 = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph3, 24);
            paragraph3 = OfficeWordAPIUtil.ChangeParagraphFont(paragraph3, "Roboto");
            paragraph3 = OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph3, VulScanExecutiveSummaryReport.RCC_BLACK);
            cell3.Add(paragraph3);
            //spacermaker
            Paragraph paragraph4 = new Paragraph();
            // Spacer paragraph with exact line spacing and extra space after, adding a small gap
            // below the report name.
            Spacing spacing = new Spacing();
            spacing.Before = 0;
            spacing.After = 128; //64=4pts
            spacing.LineRule = LineSpacingRule.Exact;
            spacing.Line = 1;//8= 2pts, how high the row containing the para is, 1 == just bigger than the font, don't think we need 2
            paragraph4.Spacing=spacing;
            cell3.Add(paragraph4);
            cell3.VerticalAlignment = VerticalAlignmentType.Top;
            cell3.Add(paragraph4);

            //bottom row
            Paragraph preparedBy = new Paragraph();
            // PreparedBy is printed even when empty here; this header does not use
            // HasValidPreparedBy.
            preparedBy.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            preparedBy.VerticalTextAlignment = VerticalTextAlignment.Bottom;
            Run runPB = new Run(PreparedBy);
            runPB.StyleName = ""; //forceStyleAutoFormatHere
            preparedBy.Add(runPB);
            preparedBy = OfficeWordAPIUtil.ChangeParagraphFontSize(preparedBy, 24);
            preparedBy = OfficeWordAPIUtil.ChangeParagraphFont(preparedBy, "Roboto");
            preparedBy = OfficeWordAPIUtil.ChangeParagraphTextColor(preparedBy, VulScanExecutiveSummaryReport.RCC_BLACK);
            cell4.Add(preparedBy);
            cell4.VerticalAlignment = VerticalAlignmentType.Bottom;

            Row row3 = new Row();
            row3.Add(cell3);
            row3.Add(cell4);
            table3.Content.Add(row3);

            Header header = new Header();
            header.Add(table3);
            header.Add(onepxpara);
            header.Add(dreckstabelle);
            doc.Body.Header = header;
        }

        //This sets the first page header and footer. The first page has a template branded image on it- otherwise the user can select to make the first page ANY page they want.
        public override void SetHeadersAndFootersReportModernization(WordDocument doc, string reportNameUnused, string moduleNameUnused, IReportStyle reportStyle, ReportTheme theme, string pageNumberText = "")
        {
            //If the report modernization feature is enabled we produce the modern header and footer here, otherwise the legacy ones.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Text color chosen to read well on the theme primary color; it is used for the
                // footer text, the page numbers and the company info paragraphs.
                Color backColor = ReportModernUtil.GetBestReadableColorAgainstBackground(ReportModernUtil.GetThemePrimaryColor());
                // A paragraph style named FooterPN with that color is registered on the document
                // and applied to the page-number paragraph.
                Independentsoft.Office.Word.Styles.Style newstyle = new Independentsoft.Office.Word.Styles.Style(); //ParagraphStyle
                newstyle.ID = "FooterPN";
                newstyle.Name = "FooterPN";
                newstyle.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
                newstyle.RunProperties.Color = new RunContentColor(backColor);
                doc.StyleDefinitions.Styles.Add(newstyle);

                string footertxt = "";
                // Same fallback as the legacy footer: only an exactly empty Footer gets the
                // translated default note.
                if (Footer == "") footertxt = IL8N.IL8NHelper._getstring("Defaults", "S5", "PROPRIETARY & CONFIDENTIAL"); else footertxt = Footer;
                Run footerRun = new Run(footertxt);
                //modernization
                footerRun.Color = new RunContentColor(backColor);
                Paragraph footerParagraph = new Paragraph();
                footerParagraph.Add(footerRun);
                footerParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;

                //Page Numbering
                Page page = new Page();
                // Same PAGE and NUMPAGES field pair as the legacy footer, colored through the
                // FooterPN style.
                SimpleField simpleField = new SimpleField(page);
                NumberOfPages numberOfPages = new NumberOfPages();
                SimpleField simpleField2 = new SimpleField(numberOfPages);
                Run pageRun = new Run(IL8N.IL8NHelper._getstring("Defaults", "S6", "PAGE") + " ");
                Run ofRun = new Run(" " + IL8N.IL8NHelper._getstring("Defaults", "S7", "OF") + " ");
                
                Paragraph pageNumberParagraph = new Paragraph();
                pageNumberParagraph.Add(pageRun);
                pageNumberParagraph.Add(simpleField);
                pageNumberParagraph.Add(ofRun);
                pageNumberParagraph.Add(simpleField2);
                pageNumberParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                pageNumberParagraph.StyleName = "FooterPN";

                // Footer table from the modernization helper; its row is added with the theme
                // primary color as background.
                Table footerBoderTable = ReportModernUtil.BasicTableReportModernization("bottom border gray");
                //row and cell one, empty except for logo cell 1 empty
                Row row = new Row();
                Cell cell = new Cell();
                Cell cell2 = new Cell();
                cell.Add(footerParagraph);
                cell2.Add(pageNumberParagraph);
                row.Add(cell);
                row.Add(cell2);
                ReportModernUtil.AddRowToTableWithBackColorFooterReportModernization(footerBoderTable, row, ReportModernUtil.GetThemePrimaryColor());

                Footer footer = new Footer();
                footer.Add(footerBoderTable);
                doc.Body.Footer = footer;
                doc.Body.FirstPageHeadersAndFooters = ExtendedBoolean.False;
                Footer footer2 = new Footer();
                footer2.Type = HeaderFooterType.First;
                doc.Body.FirstPageFooter = footer2;
                Header header = new Header();
                header.Type = HeaderFooterType.First;
                doc.Body.FirstPageHeader = header;

                //header white logo to the left of a black/dark tone background/theme accent color
                Run imageRun = new Run();
                if (HeaderImage != null && HeaderImage.Length != 0)
                {
                    DrawingObject headerImage = Graphics.GetPicture(HeaderImage, 192, 48);
                    imageRun.Add(headerImage);
                }
                // Three header cells: company info, the centered logo, and the prepared-for, scan
                // date and page details; their widths of 33, 34 and 33 percent add up to 100.
                Table table = ReportModernUtil.BasicTableReportModernization("header");
                //row and cell one, empty except for logo cell 1 empty

                int imageColWidth = 33;  //33%
                int textColWidth =  34;  //34%
                int contactWidth =  33;  //33%

                Cell cell3 = new Cell();
                Cell cell4 = new Cell();
                Cell cell5 = new Cell();
                cell3.Width = new Width(TableWidthUnit.Pct, imageColWidth);
                cell4.Width = new Width(TableWidthUnit.Pct, textColWidth);
                cell5.Width = new Width(TableWidthUnit.Pct, contactWidth);

                // Each company paragraph starts empty and is replaced only when its value passes
                // the check below.
                Paragraph pCompanyName = new Paragraph();
                Paragraph pPhone = new Paragraph();
                Paragraph pEmail = new Paragraph();
                Paragraph pWebsiteUrl = new Paragraph();
                // An instance of the modern style is created only to use its check that rejects
                // null, blank or default company values.
                Modern2IndependentSoftStyle modernStyle = new Modern2IndependentSoftStyle();
                if (!modernStyle.IsStringNullOrWhiteSpaceOrDefaultCompanyValue(reportStyle.CompanyName))
                {
                    pCompanyName = OfficeWordAPIUtil.CreateParagraph(reportStyle.CompanyName,HorizontalAlignmentType.Left, true,false,false, backColor);
                }

                if (!modernStyle.IsStringNullOrWhiteSpaceOrDefaultCompanyValue(reportStyle.Phone))
                {
                    pPhone = OfficeWordAPIUtil.CreateParagraph(reportStyle.Phone, HorizontalAlignmentType.Left, true,false,false, backColor);
                }

                if (!modernStyle.IsStringNullOrWhiteSpaceOrDefaultCompanyValue(reportStyle.Email))
                {
                    pEmail = OfficeWordAPIUtil.CreateParagraph(reportStyle.Email, HorizontalAlignmentType.Left, true, false, false, backColor);
                }

                if (!modernStyle.IsStringNullOrWhiteSpaceOrDefaultCompanyValue(reportStyle.WebsiteUrl))
                {
                    //Work with both "Website URL with or without http:// or https:// up front.
                    string displayUrl = reportStyle.WebsiteUrl.Trim();
                    string linkUrlReplace = reportStyle.WebsiteUrl.Trim();
                    if (!(displayUrl.ToLower().StartsWith("http://") || displayUrl.ToLower().StartsWith("https://")))
                    {
                        linkUrlReplace = "https://" + displayUrl;
                    }
                    //Replacing http with https.
                    if (displayUrl.ToLower().StartsWith("http://"))
                    {
                        string tempWebsiteUrl = "https://" + linkUrlReplace.Substring(7);
                        displayUrl = tempWebsiteUrl;
                        linkUrlReplace = tempWebsiteUrl;
                    }

                    Hyperlink link = new Hyperlink();
                    link.Target = linkUrlReplace;
                    Run r = new Run(displayUrl);
                    r.Color = new RunContentColor(ReportModernUtil.GetBestReadableLinkColorAgainstBackground(ReportModernUtil.GetThemePrimaryColor()));

                    // The pattern allows only ASCII letters, digits and URL punctuation including
                    // %; a display text with a space or any other character gets no hyperlink and
                    // is added as plain colored text.
                    Regex regex = new Regex(@"^[ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789\-._~:\/?#\[\]\@\!\$\&\'\(\)\*\+\,\;\=\%]*$");
                    if (regex.IsMatch(displayUrl))
                    {
                        link.Add(r);
                        pWebsiteUrl.Add(link);
                    }
                    else
                    {
                        pWebsiteUrl.Add(r);
                    }
                }
                // Fills the company info cell in the order name, website, phone, email, which
                // differs from the order the paragraphs were built in.
                bool companyInfoCellValueAdded = PopulateCompanyInfoCellAndReturnTrueIfAnyAdded(cell3, reportStyle, modernStyle, pCompanyName, pWebsiteUrl, pPhone, pEmail);

                Paragraph logoParagraph = new Paragraph();
                logoParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;

                logoParagraph.Add(imageRun);
                cell4.Add(logoParagraph);
                cell4.VerticalAlignment = VerticalAlignmentType.Center;

                // The prepared-for label and value are always added, and the value is taken from
                // the passed reportStyle rather than this instance.
                cell5.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S2", "Prepared for: "), HorizontalAlignmentType.Left, true, false, false));
                cell5.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.PreparedFor, HorizontalAlignmentType.Left, true, false, false));
                // The scan date block follows the same null, empty and N/A rule as the landscape
                // cover; the Scan Date label is dropped when pageNumberText is given, leaving only
                // the date above the page text.
                if (string.IsNullOrEmpty(RunDate))
                {
                    /* Do nothing. */
                } else if (RunDate.Equals("N/A"))
                {
                    /* Do nothing. */
                } else {
                    /* Text("Scan Date"):*/
                    if(string.IsNullOrEmpty(pageNumberText))
                    {
                        cell5.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Defaults", "S4", "Scan Date:"), HorizontalAlignmentType.Left, true, false, false));
                    }
                    /* Scan date value. */
                    cell5.Add(OfficeWordAPIUtil.CreateParagraph(this.GetDateFormatted(RunDate), HorizontalAlignmentType.Left, true, false, false));
                }

                /* Page number, e.g. "Page 33 of 45". */
                if (!string.IsNullOrEmpty(pageNumberText))
                {
                    cell5.Add(OfficeWordAPIUtil.CreateParagraph(pageNumberText, HorizontalAlignmentType.Left, true, false, false));
                }

                // The right cell text is colored to read on the theme secondary color, which
                // becomes that cell's background below.
                Color headerContentAccentColor = ReportModernUtil.GetBestReadableColorAgainstBackground(ReportModernUtil.GetThemeSecondaryColor());
                OfficeWordAPIUtil.ColorCellText(cell5, headerContentAccentColor);
               
                //for the right side of the header section a left border line between 50% and the rest
                Independentsoft.Office.Word.LeftBorder lb = new Independentsoft.Office.Word.LeftBorder();
                // White dot-dash left border that separates the details cell from the logo cell.
                lb.Style = StandardBorderStyle.DotDash;
                lb.Color = OfficeWordAPIUtil.WhiteTextColor;
                lb.Width = 25;
                cell5.LeftBorder = lb;

                Row row2 = new Row();
                row2.Add(cell3);
                row2.Add(cell4);
                row2.Add(cell5);

                // Backgrounds in cell order: primary color for company info only when something
                // was added, white behind the logo, secondary behind the details.
                Color col1 = GetCompanyInfoCellColor(companyInfoCellValueAdded);
                Color col2 = OfficeWordAPIUtil.WhiteTextColor;
                Color col3 = ReportModernUtil.GetThemeSecondaryColor();

                List<Color> colors = new List<Color>();
                colors.Add(col1);
                colors.Add(col2);
                colors.Add(col3);
                // All four margins are given as 150 for every cell of the row.
                OfficeWordAPIUtil.AddRowToTableWithBackColorsWithMargins(table, row2, colors, 150, 150, 150, 150);
                OfficeWordAPIUtil.TableTextSize(table);

                Header headerhead = new Header();
                headerhead.Add(table);

                //blank paragraph needs to be here otherwise there is left side indentation for the header which throws off the header...added at the end.
                Run headerrun = new Run("");
                Paragraph paragraph5 = new Paragraph();
                paragraph5.Add(headerrun);
                headerhead.Add(paragraph5);
                doc.Body.Header = headerhead;
            } else {
                // Without modernization the legacy layout is used, and reportStyle, theme and
                // pageNumberText play no part.
                SetHeadersAndFooters(doc, reportNameUnused, moduleNameUnused);
            }
        }

        /// <summary>
        /// Adds each company paragraph whose source value passes the same check used when building
        /// it, so empty paragraphs never reach the cell; returns whether any was added.
        /// </summary>
        public static bool PopulateCompanyInfoCellAndReturnTrueIfAnyAdded(Cell c, IReportStyle reportStyle,
            Modern2IndependentSoftStyle m,
            Paragraph pCompanyName, Paragraph pWebsiteUrl, Paragraph pPhone, Paragraph pEmail)
        {
            //default
            bool added = false;
            if (!m.IsStringNullOrWhiteSpaceOrDefaultCompanyValue(reportStyle.CompanyName))
            {
                c.Add(pCompanyName);
                added = true;
            }
            if (!m.IsStringNullOrWhiteSpaceOrDefaultCompanyValue(reportStyle.WebsiteUrl))
            {
                c.Add(pWebsiteUrl);
                added = true;
            }
            if (!m.IsStringNullOrWhiteSpaceOrDefaultCompanyValue(reportStyle.Phone))
            {
                c.Add(pPhone);
                added = true;
            }
            if (!m.IsStringNullOrWhiteSpaceOrDefaultCompanyValue(reportStyle.Email))
            {
                c.Add(pEmail);
                added = true;
            }
            return added;
        }

        /// <summary>
        /// White when nothing was added, so no primary-colored block shows without content.
        /// </summary>
        public static Color GetCompanyInfoCellColor(bool companyInfoCellValueAdded)
        {
            if (companyInfoCellValueAdded)
            {
                return ReportModernUtil.GetThemePrimaryColor();
            } else
            {
                return OfficeWordAPIUtil.WhiteTextColor;
            }
        }

        //When you have a color background behind a set of word phrases you may need to adjust it so the text is still readable. This method takes that into account.
        //if this is a legacy default style then the color that was chosen is the accent value...the selected accent color for the reports.
        public void FixUnreadableText(IContentElement ice, List<string> stringsAccentColorBackground)
        {
            // First, get the accent color of the report we are working with.
            string accentColorOfReport = this.AccentColor;
            // With modernization on, the theme primary color replaces AccentColor as the
            // background the text is checked against.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                //instead of no report modernization color, we use the modern 2020 theme color.
                accentColorOfReport = ColorTranslator.ToHtml(ReportModernUtil.GetThemePrimaryColor().SystemColor);
            }
            //This should also work for user added colors. not something hardcoded.

            if (ice is Paragraph par)
            {
                // Only a Paragraph element is handled, and only its direct Run children; anything
                // else passed in is left as is.
                foreach (var elm in par.Content)
                {
                    if (elm is Run r)
                    {
                        string tmpRunText = OfficeWordAPIUtil.TextFromRun(r);
                        bool stringForMatch = false;
                        // A run qualifies when its text contains any of the given strings.
                        foreach (string s in stringsAccentColorBackground)
                        {
                            if (tmpRunText.Contains(s))
                            {
                                stringForMatch = true;
                            }
                        }
                        if (stringForMatch)
                        {
                            //string comparison against r.Color.Color was not reliable,
                            //so we need to convert those to system colors to see if we need to flip them or not based on what we find.
                            System.Drawing.Color colorInDocAsReportSeesIt = r.Color.Color.SystemColor;
                            // Both colors are turned into System.Drawing colors, since comparing
                            // the color strings directly did not give reliable matches.
                            System.Drawing.Color accentColorOfReportSystemColor = System.Drawing.ColorTranslator.FromHtml(accentColorOfReport);

                            bool colorMatchesAccentColorOfReport = ReportModernUtil.ColorMatchesColorWithTolerance(colorInDocAsReportSeesIt, accentColorOfReportSystemColor, 10);
                            bool colorIsWhite = ReportModernUtil.ColorMatchesColorWithTolerance(colorInDocAsReportSeesIt, System.Drawing.Color.White, 10);
                            // Matching is done with a tolerance of 10 rather than exactly; a run
                            // colored like the background or white is recolored.
                            if (
                                    colorIsWhite || 
                                    colorMatchesAccentColorOfReport
                                )
                            {
                                //if the run is colored with the report accent color,
                                //or if its colored white,
                                //then we must apply the fix on them.
                                //if we don't then the report will have unreadable text
                                //because at the end of the day...the report accent color can look good in one place...
                                //but if the text is overlaid on top of that color, then its no good.

                                //if it was white then now it could be unreadable on the new accent color.
                                System.Drawing.Color t2 = ReportModernUtil.GetBestReadableColorAgainstBackground(accentColorOfReportSystemColor); //if this was black
                                // The run gets whichever color reads best on the accent, so text
                                // that would vanish into the background becomes readable.
                                r.Color = new RunContentColor(new Color(t2));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills [SCANDATE] with the label and date, preferring RunDateFormatted when
        /// HasRunDateFormatted is set; with only RunDate, a null, empty or N/A value gives empty
        /// text so the line disappears.
        /// </summary>
        public void SetTextElementScanDate(ref Text textElement)
        {
            if (HasRunDateFormatted)
            {
                textElement.Value = IL8N.IL8NHelper._getstring("Defaults", "S4", "Scan Date:") + " " + this.GetDateFormatted(this.RunDateFormatted);
            } else
            {
                if (string.IsNullOrEmpty(RunDate))
                {
                    textElement.Value = "";
                } else if (RunDate.Equals("N/A"))
                {
                    textElement.Value = "";
                } else {
                    textElement.Value = IL8N.IL8NHelper._getstring("Defaults", "S4", "Scan Date:") + " " + this.GetDateFormatted(this.RunDate);
                }
            }
        }

        /// <summary>
        /// Label counterpart of SetPreparedByValue: both fall back to the blank character under the
        /// same HasValidPreparedBy test, so label and name vanish together.
        /// </summary>
        public void SetPreparedByLabel(ref Text textElement)
        {
            if (HasValidPreparedBy())
            {
                textElement.Value = IL8N.IL8NHelper._getstring("Defaults", "S1", "Prepared by:");
            } else
            {
                textElement.Value = DefaultIndependentSoftStyle.NON_WHITESPACE_BLANK_CHARACTER;
            }
        }

        /// <summary>
        /// With a valid name, addSpaceBefore puts one space ahead of it; otherwise the blank
        /// character is used and the flag has no effect.
        /// </summary>
        public void SetPreparedByValue(ref Text textElement, bool addSpaceBefore)
        {
            if (HasValidPreparedBy())
            {
                if (addSpaceBefore)
                {
                    textElement.Value =  " " + PreparedBy;
                } else
                {
                    textElement.Value = PreparedBy;
                }
            } else
            {
                textElement.Value = DefaultIndependentSoftStyle.NON_WHITESPACE_BLANK_CHARACTER;
            }
        }

        /// <summary>
        /// False for null, empty or whitespace-only PreparedBy and for the literal PreparedBy in
        /// any letter case, so "preparedby" counts as not set.
        /// </summary>
        public bool HasValidPreparedBy()
        {
            return !(string.IsNullOrWhiteSpace(PreparedBy) || PreparedBy.Equals("PreparedBy", StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
