/*
 * Builds the cover page of a Word report for the "Modern2" theme as one 8-row, 5-column layout
 * table. AddCoverTable looks at the section's page width and orientation and picks one of four
 * presets. Each preset fills the public layout fields, and SetDerivedValues then computes the
 * rest, so every preset must run before RenderCover. RenderCover reads those fields to build each
 * cell and place it in the grid: the logo, a generated main image, the title, prepared-by and
 * prepared-for blocks, an optional contact footer and the disclaimer. The main image is a bitmap
 * painted in layers: a dark blue stripe, then the splash image, then accent-colored corner
 * triangles. Text that could overflow its area is measured with TextMeasurer first, then truncated
 * or replaced by a shorter form.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using System.Windows.Forms;

namespace NetworkAssessment.style
{
    public class Modern2IndependentSoftStyle : DefaultIndependentSoftStyle
    {
        public const string FONT_ROBOTO = "Roboto";
        public const string FONT_ROBOTO_MEDIUM = "Roboto Medium";
        public const string FONT_OPEN_SANS = "Open Sans";
        public const string FONT_OPEN_SANS_MEDIUM = "Open Sans Medium";
        /// <summary>
        /// The logo is sized twice: in pixels for the image and in points for the layout columns,
        /// and both come from the same 3 x 0.75 inch box.
        /// </summary>
        public static readonly int LOGO_WIDTH_PX = Graphics.InchesToPx(3f);
        public static readonly int LOGO_HEIGHT_PX = Graphics.InchesToPx(0.75f);
        public static readonly int LOGO_WIDTH_PTS = OfficeWordAPIUtil.InchesToPoints(3f);
        /// <summary>
        /// Layout fields are in points, except MainImagePxWidth and MainImagePxHeight, which are
        /// pixel reference sizes for the generated image. A Set...Values preset followed by
        /// SetDerivedValues overwrites them all before each cover render.
        /// </summary>
        public int PageTotalWidth;
        public int PageTotalHeight;
        public int PageVerticalMargin;
        public int PageHorizontalMargin;
        public int LogoXOffset;
        public int TitleAreaWidth;
        public int PreparedForWidth;
        public int PageContentWidth;
        public int MainImageYOffset;
        public int MainImageHeight;
        public int TitleAreaHeight;
        public int FooterContentHeight;
        public int ConfidentialityTextAreaHeight;
        public int CompanyAreaHeight;
        public int MainImagePxWidth;
        public int MainImagePxHeight;
        public static readonly Color COLOR_DARK_BLUE = System.Drawing.Color.FromArgb(6, 31, 62);
        public static readonly RunContentColor RCC_DARK_BLUE = new RunContentColor() {
            Color = new Independentsoft.Office.Word.Color(COLOR_DARK_BLUE)
        };
        public static readonly Color COLOR_LIGHT_BLUE = System.Drawing.Color.FromArgb(49, 148, 203);
        public static readonly RunContentColor RCC_LIGHT_BLUE = new RunContentColor() {
            Color = new Independentsoft.Office.Word.Color(COLOR_LIGHT_BLUE)
        };
        public const string DEFAULT_MSP_NAME = "MSP NAME";
        public const string DEFAULT_MSP_ADDRESS = "MSP ADDRESS";
        public const string DEFAULT_MSP_CITY = "MSP CITY";
        public const string DEFAULT_MSP_STATE = "MSP STATE";
        public const string DEFAULT_MSP_PHONE = "MSP PHONE";
        public const string DEFAULT_MSP_EMAIL = "MSP EMAIL";
        public const string DEFAULT_MSP_WEBSITE_URL = "MSP WEBSITE URL";
        public const string DEFAULT_MSP_FOUNDED_YEAR = "MSP FOUNDED (YEAR)";
        /// <summary>
        /// Placeholder company values. IsDefaultCompanyValue treats an exact, case-sensitive match
        /// with any entry as if the field were blank.
        /// </summary>
        public static string[] DEFAULT_MSP_VALUES = new string[] {
            DEFAULT_MSP_NAME,
            DEFAULT_MSP_ADDRESS,
            DEFAULT_MSP_CITY,
            DEFAULT_MSP_STATE,
            DEFAULT_MSP_PHONE,
            DEFAULT_MSP_EMAIL,
            DEFAULT_MSP_WEBSITE_URL,
            DEFAULT_MSP_FOUNDED_YEAR
        };

        public override string GetThemeName()
        {
            return "Modern2";
        }

        public override Bitmap GetThemeThumbnailImage()
        {
            return Theme.modern2;
        }

        /// <summary>
        /// Both page-width checks sit inside try blocks, so a missing section or page size is
        /// logged and the cover falls back to the Letter preset for the current orientation.
        /// </summary>
        public override void AddCoverTable(WordDocument doc)
        {
            if (IsLandscape)
            {
                bool isLandscapeA4 = false;
                try
                {
                    // Only an exact width of 16839 selects the landscape A4 preset; any other
                    // width uses landscape Letter.
                    if (doc.Body.Section.PageSize.Width == 16839) isLandscapeA4 = true;
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex);
                }

                if (isLandscapeA4)
                {
                    AddCoverTableLandscapeA4(doc);
                }
                else
                {
                    AddCoverTableLandscape(doc);
                }
            }
            else
            {
                bool isPortraitA4 = false;
                try
                {
                    // Only an exact width of 11907 selects the portrait A4 preset; any other width
                    // uses portrait Letter.
                    if (doc.Body.Section.PageSize.Width == 11907) isPortraitA4 = true;
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex);
                }

                if (isPortraitA4)
                {
                    AddCoverTablePortraitA4(doc);
                }
                else
                {
                    AddCoverTablePortrait(doc);
                }
            }
        }

        public void AddCoverTableLandscape(WordDocument doc)
        {
            SetLetterLandscapeValues();
            RenderCover(doc);
        }

        public void AddCoverTableLandscapeA4(WordDocument doc)
        {
            SetA4LandscapeValues();
            RenderCover(doc);
        }

        public void AddCoverTablePortrait(WordDocument doc)
        {
            SetLetterPortraitValues();
            RenderCover(doc);
        }

        public void AddCoverTablePortraitA4(WordDocument doc)
        {
            SetA4PortraitValues();
            RenderCover(doc);
        }

        /// <summary>
        /// The row heights add up to PageTotalHeight, because CompanyAreaHeight is the leftover
        /// height. The column widths add up to PageTotalWidth, with the margins as outer spacer
        /// columns. Columns 1 and 2 together equal TitleAreaWidth, columns 2 and 3 equal
        /// LOGO_WIDTH_PTS, and columns 1 to 3 equal PageContentWidth. For example, with a 612-point
        /// page, 36-point margins and a 216-point logo, LogoXOffset is 324, so the two-column logo
        /// cell ends at the right content edge.
        /// </summary>
        private void RenderCover(WordDocument doc)
        {
            LayoutTableHelper coverSheetLayout = new LayoutTableHelper(8, 5);

            int[] rowHeightsPts = {
                PageVerticalMargin,
                MainImageYOffset,
                MainImageHeight,
                TitleAreaHeight,
                CompanyAreaHeight,
                FooterContentHeight,
                ConfidentialityTextAreaHeight,
                PageVerticalMargin
            };

            int[] columnWidthsPts = {
                PageHorizontalMargin,
                LogoXOffset,
                TitleAreaWidth - LogoXOffset,
                PreparedForWidth,
                PageHorizontalMargin
            };

            Cell logoCell = GetLogoCell();
            // The logo spans columns 2 and 3, whose widths add up to the logo width, so it sits
            // flush with the right margin.
            coverSheetLayout.AddCell(logoCell, 2, 1, 2);

            Cell mainImageCell = GetMainImageCell();
            // The main image spans all five columns, margins included, so it runs the full page
            // width.
            coverSheetLayout.AddCell(mainImageCell, 0, 2, 5);

            Cell title = GetTitleCell();
            coverSheetLayout.AddCell(title, 1, 3, 2);

            Cell companyCell = GetCompanyCell();
            coverSheetLayout.AddCell(companyCell, 1, 4, 2);

            Cell preparedForCell = GetPreparedForCell();
            coverSheetLayout.AddCell(preparedForCell, 3, 4);

            string addressString = GetAddressString();
            // The footer row keeps its FooterContentHeight even when no footer cell is added, so
            // the disclaimer's position does not change.
            if (AnyFooterValuesAreFilled(addressString, Phone, Email, WebsiteUrl))
            {
                Cell footerCell = GetFooterCell(addressString);
                coverSheetLayout.AddCell(footerCell, 1, 5, 3);
            }

            Cell disclaimerCell = GetDisclaimerCell();
            coverSheetLayout.AddCell(disclaimerCell, 1, 6, 3);

            // Widths are passed explicitly and page fitting is off, because the grid already
            // includes the margin columns.
            Table coverTable = coverSheetLayout.Build(TablesHelper.Align.Start,
                                                      fitInPageWidth: false, rowHeightsPts, columnWidthsPts);

            doc.Body.Add(coverTable);

            // The cover section gets zero margins because the grid supplies its own margin rows
            // and columns, which would otherwise be added on top of real page margins.
            PageMargins sPageMargins = new PageMargins()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0,
            };
            OfficeWordAPIUtil.EndSectionWithMargins(doc, sPageMargins);

            IfNotTelbevanSetDocBodySectionToPreserveSecondPageHeadersFooters(doc);
        }

        /// <summary>
        /// Replaces the body's current section with a new one that copies its page size, margins,
        /// header and footer. This happens unless the first report name equals the localized
        /// "Cyberattack Risk Assessment" title. A null or empty ReportName is compared as an empty
        /// string.
        /// </summary>
        public void IfNotTelbevanSetDocBodySectionToPreserveSecondPageHeadersFooters(WordDocument doc)
        {
            string firstReportName = "";
            if (this.ReportName != null && this.ReportName.Count > 0) firstReportName = ReportName[0];
            if (!firstReportName.Equals(IL8NHelper._getstring("Cyberattack Risk Assessment", nameof(TitleCode.S1), "Cyberattack Risk Assessment")))
            {
                Section newSectionPreservingHeadersFooters = new Section();
                newSectionPreservingHeadersFooters.PageSize = doc.Body.Section.PageSize;
                newSectionPreservingHeadersFooters.PageMargins = doc.Body.Section.PageMargins;

                newSectionPreservingHeadersFooters.Header = doc.Body.Header;
                newSectionPreservingHeadersFooters.Footer = doc.Body.Footer;

                doc.Body.Section = newSectionPreservingHeadersFooters;
            }
        }

        /// <summary>
        /// Returns true when at least one of the four values is neither blank nor a placeholder.
        /// The grouped form checks the same thing as testing each value on its own.
        /// </summary>
        public bool AnyFooterValuesAreFilled(string address, string phone, string email, string websiteUrl)
        {
            if (!(IsStringNullOrWhiteSpaceOrDefaultCompanyValue(address) &&
                  IsStringNullOrWhiteSpaceOrDefaultCompanyValue(phone) &&
                  IsStringNullOrWhiteSpaceOrDefaultCompanyValue(email)) ||
                !IsStringNullOrWhiteSpaceOrDefaultCompanyValue(websiteUrl))
                return true;

            return false;
        }

        /// <summary>
        /// The cell always gets exactly one paragraph. It is empty when there is no logo data or
        /// the floating image fails to build, and that failure is only logged.
        /// </summary>
        private Cell GetLogoCell()
        {
            Cell cell = new Cell();

            Paragraph logo_paragraph = new Paragraph();
            if (LogoImage != null && LogoImage.Length > 0)
            {
                try
                {
                    logo_paragraph = InfographicUtil.GetFloatingImagePara(LOGO_WIDTH_PX, LOGO_HEIGHT_PX, LogoImage);
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex);
                }
            }
            cell.Add(logo_paragraph);

            return cell;
        }

        private Cell GetMainImageCell()
        {
            Cell cell = new Cell();
            Paragraph p = GetMainImageParagraph();
            cell.Add(p);
            return cell;
        }

        /// <summary>
        /// Any exception while building or embedding the main image is logged, and an empty
        /// paragraph takes its place, so the cover still renders.
        /// </summary>
        private Paragraph GetMainImageParagraph()
        {
            try
            {
                Bitmap mainDiagram = GetMainImage();
                return InfographicUtil.GetImagePara(MainImagePxWidth, MainImagePxHeight, mainDiagram);
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
                return new Paragraph();
            }
        }

        /// <summary>
        /// The canvas keeps the preset's reference aspect ratio (about 1.36 for 8.5 x 6.25 inches),
        /// and its size follows the splash image. Layer order matters: the stripe is drawn first so
        /// the splash covers it, and the corners are drawn last, over both. The converted splash
        /// image is disposed only after DrawSplashImage has copied from it.
        /// </summary>
        private Bitmap GetMainImage()
        {
            float aspectRatio = (float)MainImagePxWidth / (float)MainImagePxHeight; // ratio of width to height
            ImageConverter ic = new ImageConverter();
            Image splashImage = (Image)ic.ConvertFrom(SplashImage);
            int bmpWidth = GetMainImageBmpWidth(splashImage);
            int bmpHeight = (int)(bmpWidth / aspectRatio);
            Bitmap mainDiagram = new Bitmap(bmpWidth, bmpHeight);

            DrawMainImageStripe(mainDiagram);
            DrawSplashImage(mainDiagram, splashImage);
            DrawMainImageCorners(mainDiagram);

            splashImage.Dispose();
            return mainDiagram;
        }

        private void DrawMainImageStripe(Bitmap canvas)
        {
            // The indent is 1.5 reference inches scaled to the canvas width. The stripe takes the
            // full canvas height and the width left between the two indents.
            int stripeIndent = GetMainImagePixelsFromInches(1.5f, canvas.Width);
            int stripeTopXOffset = stripeIndent;
            int stripeWidth = canvas.Width - 2 * stripeIndent;
            int stripeHeight = canvas.Height;

            InfographicUtil.ScribeParallellogram(canvas, COLOR_DARK_BLUE, stripeWidth, stripeHeight, stripeTopXOffset,
                                                 stripeIndent, 0);
        }

        private void DrawSplashImage(Bitmap canvas, Image splashImage)
        {
            // The splash is copied into a Bitmap and drawn at its own size, centered horizontally.
            // Because GetMainImageBmpWidth never returns less than the splash width, xOffset is
            // never negative.
            using (Bitmap tempSplash = new Bitmap(splashImage))
            {
                int minYOffset = GetMainImageMinOffsetPixels(canvas.Height);
                // The centered offset is normally the larger value, because the canvas leaves at
                // least one reference inch of height spare. The half-inch minimum applies only
                // when rounding shrinks that spare height.
                int yOffset = Math.Max((canvas.Height - tempSplash.Height) / 2, minYOffset);
                int numLeftOfImg = tempSplash.Width;

                int numTopOfImg = yOffset;
                int xOffset = (canvas.Width - numLeftOfImg) / 2;

                Rectangle tgtRect = new Rectangle(xOffset, numTopOfImg, tempSplash.Width, tempSplash.Height);
                Rectangle srcRect = new Rectangle(0, 0, tempSplash.Width, tempSplash.Height);

                InfographicUtil.OverlayCroppedImage(canvas, tempSplash, tgtRect, srcRect);
            }
        }

        /// <summary>
        /// Scales half an inch of the reference height to the actual canvas height. For example,
        /// 0.5 / 6.25 = 0.08, so a 1000-pixel-tall canvas gives 80 pixels.
        /// </summary>
        private int GetMainImageMinOffsetPixels(int mainImageHeight)
        {
            float fraction = Graphics.InchesToPx(0.5f) / (float)MainImagePxHeight;
            return (int)(fraction * mainImageHeight);
        }

        /// <summary>
        /// Converts reference inches to canvas pixels by the ratio of canvas width to
        /// MainImagePxWidth. For example, a canvas twice the reference width turns a 1.5-inch
        /// indent into the pixels for 3 inches.
        /// </summary>
        private int GetMainImagePixelsFromInches(float inches, int mainImageWidth)
        {
            float relativeScale = mainImageWidth / (float)MainImagePxWidth;
            int indentPixels = Graphics.InchesToPx(inches);
            return (int)(indentPixels * relativeScale);
        }

        /// <summary>
        /// The target ratio is the reference width over the reference height minus one inch. A
        /// splash at least that wide keeps its own width. A taller one is widened by the ratio of
        /// the two. Either way, the canvas height from GetMainImage ends up at least splash height
        /// x H / (H - 1 inch). For portrait Letter, H is 6.25 inches, which is about 1.19 times the
        /// splash height.
        /// </summary>
        private int GetMainImageBmpWidth(Image splashImage)
        {
            float desiredXYRatio = (float)MainImagePxWidth / (float)(MainImagePxHeight - Graphics.InchesToPx(1f));
            float splashXYRatio = (float)splashImage.Width / (float)splashImage.Height;
            if (splashXYRatio >= desiredXYRatio) return splashImage.Width;
            else return (int)((desiredXYRatio / splashXYRatio) * splashImage.Width);
        }

        private void DrawMainImageCorners(Bitmap canvas)
        {
            // Each triangle is 3 reference inches wide (scaled) and two thirds of the canvas high.
            // The second one is anchored so that it ends at the bottom-right corner of the canvas.
            int cornerWidth = GetMainImagePixelsFromInches(3f, canvas.Width);
            int cornerHeight = 2 * canvas.Height / 3;

            int secondCornerXOffset = canvas.Width - cornerWidth;
            int secondCornerYOffset = canvas.Height - cornerHeight;

            Color cornerColor = GetCornerAccentColor();

            InfographicUtil.ScribeRightTriangle(canvas, cornerColor, cornerWidth, cornerHeight,
                                                InfographicUtil.Corner.TopLeft, 0, 0);
            InfographicUtil.ScribeRightTriangle(canvas, cornerColor, cornerWidth, cornerHeight,
                                                InfographicUtil.Corner.BottomRight, secondCornerXOffset,
                                                secondCornerYOffset);
        }

        /// <summary>
        /// Uses the theme's primary color when report modernization is on. Otherwise the HTML color
        /// string in AccentColor is parsed, and a parse failure ends up in the catch in
        /// GetMainImageParagraph.
        /// </summary>
        private Color GetCornerAccentColor()
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                return ReportModernUtil.GetThemePrimaryColor().SystemColor;
            }
            else
            {
                return ColorTranslator.FromHtml(AccentColor);
            }
        }

        /// <summary>
        /// Only the second report name is shown, in upper case. With fewer than two names, the
        /// block is still added at full title size but holds no paragraphs.
        /// </summary>
        private Cell GetTitleCell()
        {
            Cell cell = new Cell();

            List<Paragraph> ps = new List<Paragraph>();

            if (ReportName.Count > 1)
            {
                Paragraph reportNameP1 = InfographicUtil.GetParagraphFit(TitleAreaWidth, TitleAreaHeight,
                                                                         ReportName[1].ToUpper(), 70,
                                                                         FONT_ROBOTO, COLOR_DARK_BLUE,
                                                                         HorizontalAlignmentType.Left, true, false,
                                                                         false);
                ps.Add(reportNameP1);
            }

            Table title = InfographicUtil.GetFixedSizeBlock(TitleAreaWidth, TitleAreaHeight, ps);

            cell.Add(title);

            return cell;
        }

        /// <summary>
        /// The cell is left empty when HasValidPreparedBy is false. The company row keeps its
        /// height either way.
        /// </summary>
        private Cell GetCompanyCell()
        {
            Cell cell = new Cell();

            if (HasValidPreparedBy())
            {
                Paragraph preparedBy = InfographicUtil.GetPara(PreparedBy, 50, FONT_ROBOTO_MEDIUM, COLOR_LIGHT_BLUE);
                cell.Add(preparedBy);
            }

            return cell;
        }

        /// <summary>
        /// The client name is cut to at most two lines at the 24-point measuring font. A name that
        /// measures as one line gets an empty paragraph after it, so the date sits at the same
        /// height as it would after two lines. Line counts are taken before truncation, so a long
        /// name gets no spacer.
        /// </summary>
        private Cell GetPreparedForCell()
        {
            const int titleFontSizePts = 24;
            const int dateFontSizePts = 20;
            string preparedForTrimmedToFitInTwoLines = PreparedFor;
            int minimumHeight = CompanyAreaHeight;
            int borderedAreaWidth = PreparedForWidth;
            int numLinesOccupied;
            using (TextMeasurer tm = new TextMeasurer(FONT_OPEN_SANS, titleFontSizePts, true, false))
            {
                numLinesOccupied = tm.MeasureTextLines(preparedForTrimmedToFitInTwoLines, borderedAreaWidth);
                if (numLinesOccupied > 2)
                    preparedForTrimmedToFitInTwoLines =
                        tm.TruncateStringToFitLines(preparedForTrimmedToFitInTwoLines, borderedAreaWidth, 2);
            }

            Cell cell = new Cell();

            Paragraph preparedForText =
                InfographicUtil.GetPara(IL8NHelper._getstring("Defaults", nameof(TitleCode.S2), "Prepared for:"),
                                        titleFontSizePts, FONT_OPEN_SANS, System.Drawing.Color.Black);
            Paragraph clientNameText = InfographicUtil.GetPara(preparedForTrimmedToFitInTwoLines, titleFontSizePts,
                                        FONT_OPEN_SANS, COLOR_LIGHT_BLUE, HorizontalAlignmentType.Left, true);
            // Uses ReportDate when it is set. Otherwise today's date is formatted with DateFormat.
            Paragraph dateText = InfographicUtil.GetPara(ReportDate ?? DateTime.Now.ToString(DateFormat), dateFontSizePts,
                                        FONT_OPEN_SANS, System.Drawing.Color.Black);

            List<Paragraph> paragraphs = new List<Paragraph>();
            paragraphs.Add(preparedForText);
            paragraphs.Add(clientNameText);
            if (numLinesOccupied == 1) paragraphs.Add(new Paragraph());
            paragraphs.Add(dateText);

            Table preparedForSegment =
                InfographicUtil.GetFixedSizeBlock(borderedAreaWidth, minimumHeight, paragraphs);

            cell.Add(preparedForSegment);

            return cell;
        }

        /// <summary>
        /// Each present item is preceded by the light blue separator only if an earlier item is
        /// also present. Blank and placeholder values are skipped. For example, with the address
        /// and email missing, the footer reads "phone | website".
        /// </summary>
        public Cell GetFooterCell(string addressString)
        {
            Cell cell = new Cell();
            cell.VerticalAlignment = VerticalAlignmentType.Bottom;

            Run separator = GetFooterRun(" | ");
            separator.Color = RCC_LIGHT_BLUE;

            Paragraph footerParagraph = new Paragraph();
            footerParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(addressString))
            {
                Run addressRun = GetFooterRun(addressString);
                footerParagraph.Add(addressRun);
            }

            if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(Phone))
            {
                if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(addressString)) footerParagraph.Add(separator);
                Run phoneRun = GetFooterRun(Phone);
                footerParagraph.Add(phoneRun);
            }

            if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(Email))
            {
                if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(addressString) ||
                    !IsStringNullOrWhiteSpaceOrDefaultCompanyValue(Phone)) footerParagraph.Add(separator);
                Run emailRun = GetFooterRun(Email);
                footerParagraph.Add(emailRun);
            }

            if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(WebsiteUrl))
            {
                // The grouped condition is true when any of the address, phone or email is
                // present.
                if (!(IsStringNullOrWhiteSpaceOrDefaultCompanyValue(addressString) &&
                      IsStringNullOrWhiteSpaceOrDefaultCompanyValue(Phone)) ||
                    !IsStringNullOrWhiteSpaceOrDefaultCompanyValue(Email)) footerParagraph.Add(separator);
                Run websiteRun = GetFooterRun(WebsiteUrl);
                footerParagraph.Add(websiteRun);
            }

            // The footer block spans the content width, the same width FooterFitsOnOneLine
            // measures against.
            int borderedAreaWidth = PageTotalWidth - 2 * PageHorizontalMargin;

            Table preparedForSegment =
                InfographicUtil.GetFixedSizeBlock(borderedAreaWidth, FooterContentHeight, new List<Paragraph> { footerParagraph });
            cell.Add(preparedForSegment);
            return cell;
        }

        private Run GetFooterRun(string text)
        {
            // The same font and the size value 24 are used by the TextMeasurer in
            // GetAddressString, so the fit checks match what is rendered.
            Run footerRun = new Run(text);
            footerRun.FontSize = 24;
            footerRun.AsciiFont = FONT_OPEN_SANS_MEDIUM;
            footerRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color(System.Drawing.Color.Black));
            return footerRun;
        }

        /// <summary>
        /// Builds "Address, City, State" and "City, State", then checks whether the whole footer
        /// line fits on one line with each. GetFittedAddressString then picks the longest form that
        /// fits.
        /// </summary>
        public string GetAddressString()
        {
            string addressCityStateString = "";
            string cityStateString = "";
            PopulateAddressCityStateValues(
                ref addressCityStateString,
                ref cityStateString);

            string addressString = "";
            bool addressCityStateStringFitsOnOneLine = false;
            bool cityStateStringFitsOnOneLine = false;
            using (TextMeasurer tm = new TextMeasurer(FONT_OPEN_SANS_MEDIUM, 24))
            {
                addressCityStateStringFitsOnOneLine = FooterFitsOnOneLine(tm, addressCityStateString);
                cityStateStringFitsOnOneLine = FooterFitsOnOneLine(tm, cityStateString);
            }
            addressString = GetFittedAddressString(
                addressCityStateString,
                cityStateString,
                addressCityStateStringFitsOnOneLine,
                cityStateStringFitsOnOneLine);
            return addressString;
        }
        /// <summary>
        /// Blank and placeholder parts are left out before joining. For example, only City C and
        /// State S give "C, S" for both strings, and nothing filled gives two empty strings.
        /// </summary>
        public void PopulateAddressCityStateValues(
            ref string addressCityStateString,
            ref string cityStateString)
        {
            List<string> addressCityStateItems = new List<string>();
            List<string> cityStateItems = new List<string>();

            if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(Address))
            {
                addressCityStateItems.Add(Address);
            }

            if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(City))
            {
                addressCityStateItems.Add(City);
                cityStateItems.Add(City);
            }

            if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(State))
            {
                addressCityStateItems.Add(State);
                cityStateItems.Add(State);
            }

            addressCityStateString = string.Join(", ", addressCityStateItems);
            cityStateString = string.Join(", ", cityStateItems);
        }

        /// <summary>
        /// Order of preference: the full address, then city and state, then the state alone when it
        /// is set, and finally an empty string, which the footer treats as no address.
        /// </summary>
        public string GetFittedAddressString(
            string addressCityStateString,
            string cityStateString,
            bool addressCityStateStringFitsOnOneLine,
            bool cityStateStringFitsOnOneLine)
        {
            using (TextMeasurer tm = new TextMeasurer(FONT_OPEN_SANS_MEDIUM, 24))
            {
                if (addressCityStateStringFitsOnOneLine) return addressCityStateString;
                else if (cityStateStringFitsOnOneLine) return cityStateString;
                else if (!IsStringNullOrWhiteSpaceOrDefaultCompanyValue(State)) return State;
            }
            return "";
        }

        public bool IsDefaultCompanyValue(string input)
        {
            if (DEFAULT_MSP_VALUES.Contains(input)) return true;
            return false;
        }

        public bool IsStringNullOrWhiteSpaceOrDefaultCompanyValue(string input)
        {
            if (string.IsNullOrWhiteSpace(input) || IsDefaultCompanyValue(input)) return true;
            return false;
        }

        /// <summary>
        /// Measures the candidate address joined with phone, email and website as they stand. Blank
        /// or placeholder values and all three separators are still included, so the check assumes
        /// a full line.
        /// </summary>
        private bool FooterFitsOnOneLine(TextMeasurer tm, string addressString)
        {
            string footerWithAddress = addressString + " | " + Phone + " | " + Email + " | " + WebsiteUrl;
            int borderedAreaWidth = PageTotalWidth - 2 * PageHorizontalMargin;
            return tm.MeasureTextLines(footerWithAddress, borderedAreaWidth) < 2;
        }

        private Cell GetDisclaimerCell()
        {
            Cell cell = new Cell();
            Paragraph p = InfographicUtil.GetPara(GetDisclaimerText(), 16, FONT_OPEN_SANS, System.Drawing.Color.Gray);
            int borderedAreaWidth = PageContentWidth;
            Table disclaimerSegment =
                InfographicUtil.GetFixedSizeBlock(borderedAreaWidth, ConfidentialityTextAreaHeight,
                                                  new List<Paragraph> { p });
            cell.Add(disclaimerSegment);
            return cell;
        }

        /// <summary>
        /// The trimmed disclaimer is replaced by its localized form only when it matches the
        /// US-English default text exactly. The disclaimer is then cut to three lines at the
        /// content width, which is the same width the disclaimer block uses.
        /// </summary>
        private string GetDisclaimerText()
        {
            string disclaimerText = Disclaimer.Trim();
            if (disclaimerText == US_IL8NHelper.GetString("Defaults", nameof(TitleCode.S3),
                    ("CONFIDENTIALITY NOTE: The information contained in this report is for the exclusive use of " +
                     "the client specified above and may contain confidential, privileged, and non-disclosable " +
                     "information. If you are not the client or addressee, you are strictly prohibited from " +
                     "reading, photocopying, distributing, or otherwise using this report or its contents in " +
                     "any way.")))
                disclaimerText = IL8NHelper._getstring("Defaults", nameof(TitleCode.S3), Disclaimer);

            int borderedAreaWidth = PageTotalWidth - 2 * PageHorizontalMargin;
            using (TextMeasurer tm = new TextMeasurer(FONT_OPEN_SANS, 16))
            {
                disclaimerText = tm.TruncateStringToFitLines(disclaimerText, borderedAreaWidth, 3);
            }
            return disclaimerText;
        }

        /// <summary>
        /// The pixel reference sizes cover the full page width and are 0.25 inch taller than
        /// MainImageHeight. GetMainImageBmpWidth and the scaling helpers read them as the image's
        /// proportions.
        /// </summary>
        private void SetLetterPortraitValues()
        {
            PageTotalWidth = OfficeWordAPIUtil.letterPageWidthPts;
            PageTotalHeight = OfficeWordAPIUtil.letterPageHeightPts;

            PageVerticalMargin = OfficeWordAPIUtil.InchesToPoints(0.5f);
            PageHorizontalMargin = OfficeWordAPIUtil.InchesToPoints(0.5f);

            TitleAreaWidth = OfficeWordAPIUtil.InchesToPoints(4.9f);
            MainImageYOffset = OfficeWordAPIUtil.InchesToPoints(0.5f);
            MainImageHeight = OfficeWordAPIUtil.InchesToPoints(6f);
            MainImagePxHeight = Graphics.InchesToPx(6.25f);
            MainImagePxWidth = Graphics.InchesToPx(8.5f);
            TitleAreaHeight = OfficeWordAPIUtil.InchesToPoints(1.5f);
            FooterContentHeight = OfficeWordAPIUtil.InchesToPoints(0.5f);
            ConfidentialityTextAreaHeight = OfficeWordAPIUtil.InchesToPoints(0.5f);

            SetDerivedValues();
        }

        private void SetLetterLandscapeValues()
        {
            // Landscape swaps the Letter page dimensions and uses a wider title area and a shorter
            // main image.
            PageTotalWidth = OfficeWordAPIUtil.letterPageHeightPts;
            PageTotalHeight = OfficeWordAPIUtil.letterPageWidthPts;

            PageVerticalMargin = OfficeWordAPIUtil.InchesToPoints(0.5f);
            PageHorizontalMargin = OfficeWordAPIUtil.InchesToPoints(0.5f);

            TitleAreaWidth = OfficeWordAPIUtil.InchesToPoints(5.9f);
            MainImageYOffset = OfficeWordAPIUtil.InchesToPoints(0.5f);
            MainImageHeight = OfficeWordAPIUtil.InchesToPoints(4f);
            MainImagePxHeight = Graphics.InchesToPx(4.25f);
            MainImagePxWidth = Graphics.InchesToPx(11f);
            TitleAreaHeight = OfficeWordAPIUtil.InchesToPoints(1.5f);
            FooterContentHeight = OfficeWordAPIUtil.InchesToPoints(0.5f);
            ConfidentialityTextAreaHeight = OfficeWordAPIUtil.InchesToPoints(0.5f);

            SetDerivedValues();
        }

        private void SetA4PortraitValues()
        {
            // A4 portrait uses a taller main image than Letter portrait, using the longer page.
            PageTotalWidth = OfficeWordAPIUtil.A4PageWidthPts;
            PageTotalHeight = OfficeWordAPIUtil.A4PageHeightPts;

            PageVerticalMargin = OfficeWordAPIUtil.InchesToPoints(0.5f);
            PageHorizontalMargin = OfficeWordAPIUtil.InchesToPoints(0.5f);

            TitleAreaWidth = OfficeWordAPIUtil.InchesToPoints(4.9f);
            MainImageYOffset = OfficeWordAPIUtil.InchesToPoints(0.5f);
            MainImageHeight = OfficeWordAPIUtil.InchesToPoints(6.5f);
            MainImagePxHeight = Graphics.InchesToPx(6.75f);
            MainImagePxWidth = Graphics.InchesToPx(8.27f);
            TitleAreaHeight = OfficeWordAPIUtil.InchesToPoints(1.5f);
            FooterContentHeight = OfficeWordAPIUtil.InchesToPoints(0.5f);
            ConfidentialityTextAreaHeight = OfficeWordAPIUtil.InchesToPoints(0.5f);

            SetDerivedValues();
        }

        private void SetA4LandscapeValues()
        {
            // A4 landscape also shrinks the title and footer rows to leave room for the company
            // area.
            PageTotalWidth = OfficeWordAPIUtil.A4PageHeightPts;
            PageTotalHeight = OfficeWordAPIUtil.A4PageWidthPts;

            PageVerticalMargin = OfficeWordAPIUtil.InchesToPoints(0.5f);
            PageHorizontalMargin = OfficeWordAPIUtil.InchesToPoints(0.5f);

            TitleAreaWidth = OfficeWordAPIUtil.InchesToPoints(5.9f);
            MainImageYOffset = OfficeWordAPIUtil.InchesToPoints(0.5f);
            MainImageHeight = OfficeWordAPIUtil.InchesToPoints(3.75f);
            MainImagePxHeight = Graphics.InchesToPx(4f);
            MainImagePxWidth = Graphics.InchesToPx(11.69f);
            TitleAreaHeight = OfficeWordAPIUtil.InchesToPoints(1.3f);
            FooterContentHeight = OfficeWordAPIUtil.InchesToPoints(0.3f);
            ConfidentialityTextAreaHeight = OfficeWordAPIUtil.InchesToPoints(0.5f);

            SetDerivedValues();
        }

        /// <summary>
        /// Must run after a preset, because it reads the preset's fields. CompanyAreaHeight takes
        /// whatever height is left. For example, with an 11-inch page at 72 points per inch (792),
        /// it is 792 - (72 + 36 + 432 + 108 + 36 + 36) = 72 points.
        /// </summary>
        private void SetDerivedValues()
        {
            LogoXOffset = (PageTotalWidth - (2 * PageHorizontalMargin + LOGO_WIDTH_PTS));
            PreparedForWidth = PageTotalWidth - (2 * PageHorizontalMargin + TitleAreaWidth);
            PageContentWidth = PageTotalWidth - 2 * PageHorizontalMargin;
            CompanyAreaHeight = PageTotalHeight - (2 * PageVerticalMargin + MainImageYOffset + MainImageHeight + TitleAreaHeight + ConfidentialityTextAreaHeight + FooterContentHeight);
        }
    }
}
