/*
 * Builds a multi-sheet Excel workbook from an ExchangeAssessment2 snapshot, covering mailbox
 * sizes, retention policies, OWA logons, distribution list members, mailbox permissions, mobile
 * devices, per-mailbox properties and folder sizes. GenerateAssessmentDocument is the entry point.
 * It rebuilds the shared static cell formats, switches the thread culture, maps server identifiers
 * to editions and registers master formats, then calls each sheet builder in a fixed order before
 * handing the workbook to OfficeApiXlsUtil and saving it. Each builder creates a worksheet, writes
 * a header row and data rows through the AddToSheet overloads, sets column widths and appends the
 * sheet. All formats, lookup maps and counters live in static fields shared by every call.
 */
using NetworkAssessment.Exchange2.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.XPath;
using System.Linq;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using Utility;
using Workbook = Independentsoft.Office.Spreadsheet.Workbook;
using Worksheet = Independentsoft.Office.Spreadsheet.Worksheet;
using Cell = Independentsoft.Office.Spreadsheet.Cell;
using CellFormat = Independentsoft.Office.Spreadsheet.Styles.CellFormat;
using MasterCellFormat = Independentsoft.Office.Spreadsheet.Styles.MasterCellFormat;
using CellAlignment = Independentsoft.Office.Spreadsheet.Styles.CellAlignment;
using Border = Independentsoft.Office.Spreadsheet.Styles.Border;
using CellBorder = Independentsoft.Office.Spreadsheet.Styles.CellBorder;
using PatternFill = Independentsoft.Office.Spreadsheet.Styles.PatternFill;
using Fill = Independentsoft.Office.Spreadsheet.Styles.Fill;
using HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment;
using VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment;
using CellType = Independentsoft.Office.Spreadsheet.CellType;
using BorderColor = Independentsoft.Office.Spreadsheet.Styles.BorderColor;
using ForegroundColor = Independentsoft.Office.Spreadsheet.Styles.ForegroundColor;
using PatternType = Independentsoft.Office.Spreadsheet.Styles.PatternType;
using BorderStyle = Independentsoft.Office.Spreadsheet.Styles.BorderStyle;
using Sheet = Independentsoft.Office.Spreadsheet.Sheet;
using Font = Independentsoft.Office.Spreadsheet.Font;
using DataBarColor = Independentsoft.Office.Spreadsheet.DataBarColor;
using TwoCellAnchor = Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor;
using Column = Independentsoft.Office.Spreadsheet.Column;

namespace NetworkAssessment.Exchange2.Reports
{
    /// <summary>
    /// Every format and helper is a static member, so the class is used without instances and one
    /// report run leaves its formats, edition map and counters in place for the next.
    /// </summary>
    public class ExchangeDetailExcelReport
    {
        public static TwoCellAnchor _mbsaChart;
        public static TwoCellAnchor _patchChart;

        /// <summary>
        /// Fill behind the "Alt" formats, a pale yellow for alternating data rows. The colors below
        /// are the gray header fill, the gray faded text, the blue-gray fill of _formatHeaderVuln
        /// and the light gray of the Wingdings "Gray" formats.
        /// </summary>
        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);
        public static Color fadedColor = Color.FromArgb(153, 153, 153);
        public static Color headerVulnColor = Color.FromArgb(161, 182, 205);
        public static Color dotGrayColor = Color.FromArgb(192, 192, 192);

        public static List<TwoCellAnchor> userCharts = new List<TwoCellAnchor>();
        public static List<TwoCellAnchor> computerCharts = new List<TwoCellAnchor>();

        /// <summary>
        /// GenerateAssessmentDocument resets both on each run: _createTables to false and
        /// _onlySummary to the caller's flag.
        /// </summary>
        public static bool _createTables;
        public static bool _onlySummary;

        /// <summary>
        /// Parsed from data.runDate at the start of each run. When DateTime.Parse under the report
        /// culture throws, the value comes from Utility.GuessDateTimeCulture instead.
        /// </summary>
        public static DateTime _runDate;

        public static Dictionary<string, string> hyperlinks = new Dictionary<string, string>();

        /// <summary>
        /// These CellFormat fields are null until Init runs, and every run of
        /// GenerateAssessmentDocument assigns them again. Any code that reads them must therefore
        /// run after Init.
        /// </summary>
        public static CellFormat _formatLeft;
        public static CellFormat _formatLeftItalic;
        public static CellFormat _formatRight;
        public static CellFormat _formatCenter;
        public static CellFormat _formatTop;

        public static CellFormat _formatCenterRed;
        public static CellFormat _formatLeftRed;
        public static CellFormat _formatLeftRedRight;
        public static CellFormat _formatLeftRedBold;
        public static CellFormat _formatRightRed;

        public static CellFormat _formatAlt;
        public static CellFormat _formatAltItalic;
        public static CellFormat _formatAltRight;
        public static CellFormat _formatAltTop;

        public static CellFormat _formatAltRed;
        public static CellFormat _formatAltRedBold;

        public static CellFormat _formatFade;
        public static CellFormat _formatAltFade;

        public static CellFormat _formatHeader;
        public static CellFormat _formatHeaderVuln;
        public static CellFormat _formatHeaderCenter;

        public static CellFormat _formatWingdings;
        public static CellFormat _formatWingdingsAlt;
        public static CellFormat _formatWingdingsRed;
        public static CellFormat _formatWingdingsAltRed;
        public static CellFormat _formatWingdingsGreen;
        public static CellFormat _formatWingdingsAltGreen;
        public static CellFormat _formatWingdingsGray;
        public static CellFormat _formatWingdingsAltGray;

        public static CellFormat _formatHeaderThick;
        public static CellFormat _formatLeftThick;
        public static CellFormat _formatAltThick;


        public static CellFormat _formatHeaderSub;
        public static CellFormat _formatHeaderSubThick;

        public static CellFormat _formatWingdingsGrayThick;
        public static CellFormat _formatWingdingsAltGrayThick;
        public static CellFormat _formatWingdingsGreenThick;
        public static CellFormat _formatWingdingsAltGreenThick;
        public static CellFormat _formatWingdingsRedThick;
        public static CellFormat _formatWingdingsAltRedThick;


        /// <summary>
        /// Localization category passed as the first argument to every IL8NHelper._getstring call
        /// in this class, together with a string id such as "S2" and English text.
        /// </summary>
        private static string category = "Exchange Detail Excel Report";//IL8N


        /// <summary>
        /// Builds every shared CellFormat through BuildCellFormat. Each one gets a solid fill, a
        /// font, thin black borders on all four sides and no wrapping. The arguments vary the text
        /// color (black, red, faded gray, green, light gray), the fill (white, alternate yellow,
        /// header gray, blue-gray), boldness, alignment and font, with Wingdings for symbol
        /// columns. The "Thick" variants are built the same way and then only their right border is
        /// made thick, which works because BuildCellFormat gives the right side its own Border
        /// object.
        /// </summary>
        public static void Init()
        {
            // _formatHeaderSub and _formatHeaderSubThick start identical, non-bold on the header
            // gray. They differ only after the next line gives the second one a thick right edge.
            _formatHeaderSub = BuildCellFormat(Color.Black, headerRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatHeaderSubThick = BuildCellFormat(Color.Black, headerRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatHeaderSubThick.Border.Right.Style = BorderStyle.Thick;


            _formatHeaderThick = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatLeftThick = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatAltThick = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");

            // Changing only Border.Right leaves the top, left and bottom thin. Those three share
            // one Border instance inside BuildCellFormat, so setting the style on any of them
            // would change all three together.
            _formatHeaderThick.Border.Right.Style = BorderStyle.Thick;
            _formatLeftThick.Border.Right.Style = BorderStyle.Thick;
            _formatAltThick.Border.Right.Style = BorderStyle.Thick;

            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            // The seventh argument turns on italics; only the two Italic formats use that
            // overload.
            _formatLeftItalic = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center,
               HorizontalAlignment.Left, "Calibri", true);
            _formatLeftRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatLeftRedRight = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Right, "Calibri");
            _formatLeftRedBold = BuildCellFormat(Color.Red, Color.White, true, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatCenter = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Calibri");
            _formatCenterRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Calibri");
            _formatRight = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Right, "Calibri");
            _formatRightRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Right, "Calibri");
            _formatTop = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top,
                HorizontalAlignment.Left, "Calibri");
            _formatFade = BuildCellFormat(
                fadedColor, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatAlt = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatAltItalic = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center,
               HorizontalAlignment.Left, "Calibri", true);
            _formatAltRight = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Right, "Calibri");
            _formatAltTop = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Top,
                HorizontalAlignment.Left, "Calibri");
            _formatAltRed = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatAltRedBold = BuildCellFormat(Color.Red, alternateRowColor, true, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");


            _formatAltFade = BuildCellFormat(
                fadedColor, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatHeaderVuln = BuildCellFormat(Color.Black, headerVulnColor, true, VerticalAlignment.Center,
                HorizontalAlignment.Left, "Calibri");
            _formatHeaderCenter = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Calibri");
            // Symbol formats use the Wingdings font with centered text. The green ones are the
            // only bold symbol formats.
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAlt = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRed = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGreen = BuildCellFormat(Color.Green, Color.White, true, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreen = BuildCellFormat(Color.Green, alternateRowColor, true, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGray = BuildCellFormat(dotGrayColor, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGray = BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");

            // These six Thick symbol formats match the plain Wingdings red, green and gray formats
            // argument for argument, until the lines below thicken their right edge.
            _formatWingdingsRedThick = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRedThick = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");

            _formatWingdingsGreenThick = BuildCellFormat(Color.Green, Color.White, true, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreenThick = BuildCellFormat(Color.Green, alternateRowColor, true, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGrayThick = BuildCellFormat(dotGrayColor, Color.White, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGrayThick = BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Center,
                HorizontalAlignment.Center, "Wingdings");

            _formatWingdingsGrayThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltGrayThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsGreenThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltGreenThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsRedThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltRedThick.Border.Right.Style = BorderStyle.Thick;

        }

        /// <summary>
        /// Maps a server identifier (name, id, identity, server name, FQDN, distinguished name or
        /// GUID) to that server's edition, compared case-insensitively. PopulateEditionsDictionary
        /// fills it and AddEditionsToDictionary reads it. Being static, it outlives a single report
        /// run.
        /// </summary>
        static Dictionary<string, string> exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Adds an "ExchangeEdition" entry to a property dictionary by trying its identifying
        /// fields in a fixed order: Fqdn, DistinguishedName, Name, Id, Identity, Server,
        /// ServerName, Guid. The first field whose value is a key of exchangeServerNamesEditions
        /// wins. For example, a mailbox whose Fqdn is unknown but whose Server value is a known
        /// server name gets that server's edition. With no match the dictionary is left as it was;
        /// with a match, any existing ExchangeEdition value is overwritten.
        /// </summary>
        private static void AddEditionsToDictionary(SortedDictionary<string, string> dict)
        {
            // Once this is set, every later check is skipped even if its value also matches. So
            // when two fields point at servers of different editions, the field earlier in the
            // list decides.
            bool edFound = false;
            if (dict.ContainsKey("Fqdn"))
            {
                if (exchangeServerNamesEditions.ContainsKey(dict["Fqdn"]))
                {
                    if (!edFound)
                    {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Fqdn"]];
                        edFound = true;
                    }
                }
            }
            if (dict.ContainsKey("DistinguishedName"))
            {
                if (exchangeServerNamesEditions.ContainsKey(dict["DistinguishedName"]))
                {
                    if (!edFound)
                    {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["DistinguishedName"]];
                        edFound = true;
                    }
                }
            }
            if (dict.ContainsKey("Name"))
            {
                if (exchangeServerNamesEditions.ContainsKey(dict["Name"]))
                {
                    if (!edFound)
                    {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Name"]];
                        edFound = true;
                    }
                }
            }
            if (dict.ContainsKey("Id"))
            {
                if (exchangeServerNamesEditions.ContainsKey(dict["Id"]))
                {
                    if (!edFound)
                    {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Id"]];
                        edFound = true;
                    }
                }
            }
            if (dict.ContainsKey("Identity"))
            {
                if (exchangeServerNamesEditions.ContainsKey(dict["Identity"]))
                {
                    if (!edFound)
                    {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Identity"]];
                        edFound = true;
                    }
                }
            }
            if (dict.ContainsKey("Server"))
            {
                if (exchangeServerNamesEditions.ContainsKey(dict["Server"]))
                {
                    if (!edFound)
                    {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Server"]];
                        edFound = true;
                    }
                }
            }
            if (dict.ContainsKey("ServerName"))
            {
                if (exchangeServerNamesEditions.ContainsKey(dict["ServerName"]))
                {
                    if (!edFound)
                    {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["ServerName"]];
                        edFound = true;
                    }
                }
            }
            if (dict.ContainsKey("Guid"))
            {
                if (exchangeServerNamesEditions.ContainsKey(dict["Guid"]))
                {
                    if (!edFound)
                    {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Guid"]];
                        edFound = true;
                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds exchangeServerNamesEditions from data.exchangeServer, storing each server's
        /// Edition under every identifying field it has. Servers without an Edition key add
        /// nothing. When the server list is empty the method returns without touching the map, so
        /// the map from an earlier call stays in place.
        /// </summary>
        private static void PopulateEditionsDictionary(ExchangeAssessment2 data)
        {
            if (data.exchangeServer.Count > 0)
            {
                //Add all query options to dictionary.
                exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                // A later server overwrites an earlier one for the same identifier (compared
                // case-insensitively). So if two servers share, say, the same Name, the one listed
                // last supplies the edition for that name.
                foreach (SortedDictionary<string, string> stat in data.exchangeServer)
                {
                    if (stat.ContainsKey("Edition"))
                    {
                        if (stat.ContainsKey("Name"))
                        {
                            exchangeServerNamesEditions[stat["Name"]] = stat["Edition"];
                        }
                        if (stat.ContainsKey("Id"))
                        {
                            exchangeServerNamesEditions[stat["Id"]] = stat["Edition"];
                        }
                        if (stat.ContainsKey("Identity"))
                        {
                            exchangeServerNamesEditions[stat["Identity"]] = stat["Edition"];
                        }
                        if (stat.ContainsKey("Server"))
                        {
                            exchangeServerNamesEditions[stat["Server"]] = stat["Edition"];
                        }
                        if (stat.ContainsKey("ServerName"))
                        {
                            exchangeServerNamesEditions[stat["ServerName"]] = stat["Edition"];
                        }
                        if (stat.ContainsKey("Fqdn"))
                        {
                            exchangeServerNamesEditions[stat["Fqdn"]] = stat["Edition"];
                        }
                        if (stat.ContainsKey("DistinguishedName"))
                        {
                            exchangeServerNamesEditions[stat["DistinguishedName"]] = stat["Edition"];
                        }
                        if (stat.ContainsKey("Guid"))
                        {
                            exchangeServerNamesEditions[stat["Guid"]] = stat["Edition"];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renders the workbook into a MemoryStream and returns its bytes. The parameter order
        /// differs from GenerateAssessmentDocument, which takes the style last. Because that method
        /// logs and swallows errors, a failure before saving returns an empty array instead of
        /// throwing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, ExchangeAssessment2 data, bool onlySummary, bool makeReadOnly)
        {
            MemoryStream memoryStream = new MemoryStream();
            GenerateAssessmentDocument(memoryStream, data, onlySummary, makeReadOnly, reportStyle);

            byte[] smallDoc = memoryStream.ToArray();

            return smallDoc;
        }

        /// <summary>
        /// Writes the whole workbook to outStream, and the order of steps matters. Init must run
        /// before any builder uses the static formats, and SetMasterCellFormats must run before
        /// CreateCell assigns format1 or format2. PopulateEditionsDictionary must run before
        /// MailboxDetailsReport adds editions. Any exception, including an unknown culture name in
        /// data.Culture, is logged and the workbook is not saved.
        /// </summary>
        public static void GenerateAssessmentDocument(Stream outStream, ExchangeAssessment2 data, bool onlySummary, bool makeReadOnly, IReportStyle reportStyle)
        {
            // The thread culture is replaced for the run because the "F" and "n2" formatting,
            // DateTime.Parse, double.TryParse and ToShortDateString in the builders all follow it.
            // It is restored after the catch, which runs on success and after a logged failure
            // alike, since the catch swallows every exception.
            var capturedCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                Init();
                _createTables = false;
                _onlySummary = onlySummary;

                // A null or empty data.Culture falls back to en-US. Any other value must be a name
                // CultureInfo accepts; otherwise the constructor throws and the run ends in the
                // outer catch.
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                try
                {
                    // DateTime.Parse uses the culture just set. A date written in another
                    // culture's day and month order can therefore fail here and be handed to
                    // GuessDateTimeCulture.
                    _runDate = DateTime.Parse(data.runDate);
                }
                catch (Exception)
                {
                    _runDate = Utility.GuessDateTimeCulture(data.runDate);
                }

                PopulateEditionsDictionary(data);
                //Create Excel Workbook
                Workbook book = new Workbook();


                // Registers the two master formats and creates format1 and format2, which
                // CreateCell gives to cells. Any cell created through CreateCell before this line
                // would get a null format.
                SetMasterCellFormats(book);


                // Sheets appear in the workbook in this call order, because each builder appends
                // its own sheet at its end. Builders with an outer try/catch drop only their own
                // sheet on failure. MailboxSummary and MailboxRetentionPolicy have no outer catch,
                // so an exception escaping them stops the whole document before it is saved.
                MailboxSummary(book, data);
                MailboxRetentionPolicy(book, data);
                OWAUse(book, data);
                DistributionList(book, data);
                MailboxPermissions(book, data);
                MobileDevicesReport(book, data, reportStyle);
                MailboxDetailsReport(book, data, reportStyle);
                MailboxFoldersReport(book, data);

                int cellFormatCountPrior = cellFormatCount;
                int cellCreateCountPrior = cellCreateCount;

                // CleanWorkbook and SetA4LetterLandscape receive the workbook only after every
                // sheet has been added, so both see all sheets; Save then writes it to the
                // caller's stream.
                OfficeApiXlsUtil.CleanWorkbook(book);

                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle,ref book, true);
                book.Save(outStream);
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + ex);
            }

            Thread.CurrentThread.CurrentCulture = capturedCulture;
        }

        /// <summary>
        /// Adds two master formats to the workbook styles, both black-on-white, left-aligned and
        /// without wrapping. The first one added has thin black borders on all sides; the second,
        /// held in centeredBorderFormat, has no border. The method then creates format1 and format2
        /// with built-in number format ids 1 and 2, which the spreadsheet standard defines as "0"
        /// and "0.00". These are static fields, so each call replaces them for all later CreateCell
        /// calls.
        /// </summary>
        public static void SetMasterCellFormats(Workbook book)
        {
            MasterCellFormat centeredBorderFormat = new MasterCellFormat
            {
                Alignment = new CellAlignment()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    WrapText = false
                },
                Font = new Font()
                {
                    Color = new DataBarColor()
                    {
                        Color = Color.Black
                    }
                },
                Fill = new Fill()
                {
                    Pattern = new PatternFill()
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor()
                        {
                            Color = Color.White
                        }
                    }
                }
            };
            Border border = new Border();

            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;
            // Style is assigned twice; only the second assignment, Thin, takes effect.
            border.Style = BorderStyle.Thin; // looks better

            MasterCellFormat format = new MasterCellFormat
            {
                Alignment = new CellAlignment()
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    WrapText = false
                },
                Font = new Font()
                {
                    Color = new DataBarColor()
                    {
                        Color = Color.Black
                    }
                },
                Fill = new Fill()
                {
                    Pattern = new PatternFill()
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor()
                        {
                            Color = Color.White
                        }
                    }
                },
                Border = new CellBorder()
                {
                    Bottom = border,
                    Left = border,
                    Right = border,
                    Top = border
                },
                ApplyBorder = true
            };

            book.Styles.MasterCellFormats.Add(format);
            book.Styles.MasterCellFormats.Add(centeredBorderFormat);
            format1 = new CellFormat();
            format1.NumberFormatID = 1;
            format2 = new CellFormat();
            format2.NumberFormatID = 2;
        }

        /// <summary>
        /// Writes one row per mailbox that GetQuotaDictionaries reports, ordered from the largest
        /// used size to the smallest. Each row shows quota and used size in MB, percentages, free
        /// space and the database. A quota of zero or less is shown as "Unlimited", with "N/A" for
        /// both percentages.
        /// </summary>
        public static void MailboxSummary(Workbook book, ExchangeAssessment2 data)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S2", "Mailbox Summary"));
            // ExchangeReportLogic2.GetQuotaDictionaries fills these four dictionaries through ref
            // parameters, keyed by the same user name: used size, quota, name fields and database
            // name. The sizes and quotas are converted from bytes to MB below.
            Dictionary<string, long> mailboxSizeList = new Dictionary<string, long>();
            Dictionary<string, long> mailboxQuotaList = new Dictionary<string, long>();
            Dictionary<string, string> mailboxDatabase = new Dictionary<string, string>();
            Dictionary<string, SortedDictionary<string, string>> mailboxNames =
                new Dictionary<string, SortedDictionary<string, string>>();

            ExchangeReportLogic2.GetQuotaDictionaries(data, ref mailboxSizeList, ref mailboxQuotaList,
                ref mailboxNames, ref mailboxDatabase);

            List<string> mailboxesSortedBySize = new List<string>();
            List<long> userSizeListLong = new List<long>();
            
                
                // The size ordering is built in two passes. First each distinct size is collected
                // and sorted ascending; then the sizes are walked from the end, appending every
                // user with that size. Example: sizes a=5, b=9, c=5 give distinct [5, 9], and the
                // walk yields b, then a and c in the dictionary's enumeration order. Each user
                // appears once because each size appears once; the cost grows with users times
                // distinct sizes.
                foreach (string usrname in mailboxSizeList.Keys)
                {
                    long size = mailboxSizeList[usrname];

                    if (!userSizeListLong.Contains(size)) userSizeListLong.Add(size);
                }

                userSizeListLong.Sort();

                for (int k = userSizeListLong.Count - 1; k >= 0; k--)
                {
                    long val = userSizeListLong[k];
                    foreach (string user2 in mailboxSizeList.Keys)
                    {
                        long size = mailboxSizeList[user2];
                        if (val == size) mailboxesSortedBySize.Add(user2);
                    }
                }

            
            int j = 1;
            // Header row 1. "% Used" and "% Free" put a literal percent sign before the localized
            // word, and both "Free" headers use string id S8.
            AddToSheet(ref sheet, j++, new string[]
            {
                IL8NHelper._getstring(category, "S3","User"),
                IL8NHelper._getstring(category, "S4","Full name"),
                IL8NHelper._getstring(category, "S5","Quota (MB)"),
                IL8NHelper._getstring(category, "S6","Used (MB)"),
                "% " + IL8NHelper._getstring(category, "S7","Used"),
                IL8NHelper._getstring(category, "S8","Free"),
                "% " + IL8NHelper._getstring(category, "S8","Free"),
                IL8NHelper._getstring(category, "S51","Mailbox Database")
            }, _formatHeader);

            

            // A failure on one row, such as a user missing from mailboxQuotaList, is written to
            // the console and the row is dropped. j is incremented inside the AddToSheet argument
            // list, so a row that fails before that call leaves no blank line.
            foreach (string userName in mailboxesSortedBySize)
            {
                try
                {
                    string userNameDisplay = userName;
                    string fullname = string.Empty;
                   

                    try
                    {
                        // If the user has no mailboxNames entry or lacks a FirstName or LastName
                        // key, the lookup throws and is swallowed, leaving the full name empty.
                        // When both keys exist they are joined with one space.
                        fullname = mailboxNames[userName]["FirstName"] + " " +
                                   mailboxNames[userName]["LastName"];
                    }
                    catch (Exception)
                    {
                    }

                    string dbs = string.Empty;
                    try
                    {
                        dbs = mailboxDatabase[userName];
                    }
                    catch (Exception)
                    {
                    }

                    long mailboxQuota = mailboxQuotaList[userName];
                    long mailboxSize = mailboxSizeList[userName];

                    // 1048576 is the number of bytes in a MB here, so 1610612736 bytes becomes
                    // 1536.00.
                    double mailboxSizeD = mailboxSize / 1048576.0;

                    string mailboxQuotaS = IL8NHelper._getstring(category, "S10","Unlimited");
                    string remainingS = IL8NHelper._getstring(category, "S10","Unlimited");
                    string percentUsed = IL8NHelper._getstring(category, "S11","N/A");
                    string percentFree = IL8NHelper._getstring(category, "S11","N/A");

                    // Worked example: a quota of 2147483648 and a size of 1610612736 give a quota
                    // of 2048.00 MB, 512.00 MB free, 75.00 percent used and 25.00 percent free.
                    // When the size exceeds the quota, free MB and free percent are clamped to 0,
                    // while the used percent can go past 100.
                    if (mailboxQuota > 0)
                    {
                        double mailboxQuotaD = mailboxQuota / 1048576.0;
                        // "F" gives two decimals in the report culture, so a de-DE report uses a
                        // comma. AddToSheet's TryParse uses that same culture, so these cells are
                        // still typed as numbers.
                        mailboxQuotaS = mailboxQuotaD.ToString("F");
                        double remaining = mailboxQuotaD - mailboxSizeD;
                        if (remaining < 0) remaining = 0;
                        remainingS = remaining.ToString("F");

                        double mailboxPercent = ((double) mailboxSize / (double) mailboxQuota) * 100;
                        double mailboxPercentInv = 100 - mailboxPercent;

                        if (mailboxPercentInv < 0)
                        {
                            percentFree = (0).ToString("F");
                        }
                        else
                            percentFree = mailboxPercentInv.ToString("F");

                        percentUsed = mailboxPercent.ToString("F");

                    }

                    AddToSheet(ref sheet, j++, new string[]
                        {userNameDisplay, fullname, mailboxQuotaS, mailboxSizeD.ToString("F"), percentUsed, remainingS, percentFree, dbs});
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // Widths are set by 1-based column index: 30 for the user column and 18 for each of
            // the other seven.
            SetColumnWidth(ref sheet, 1, 30);
            SetColumnWidth(ref sheet, 2, 18);
            SetColumnWidth(ref sheet, 3, 18);
            SetColumnWidth(ref sheet, 4, 18);
            SetColumnWidth(ref sheet, 5, 18);
            SetColumnWidth(ref sheet, 6, 18);
            SetColumnWidth(ref sheet, 7, 18);
            SetColumnWidth(ref sheet, 8, 18);

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Lists each retention tag with the users whose mailbox retention policy links to it. Only
        /// each user's first mailbox is read, and users without a UserPrincipalName or
        /// RetentionPolicy are skipped. Three lookups are built in turn: user to policy name, user
        /// to that policy's tag links text, and tag name to users.
        /// </summary>
        public static void MailboxRetentionPolicy(Workbook book, ExchangeAssessment2 data)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S13", "Mailbox Retention Policy"));

            SortedDictionary<string, string> mailboxRetentionPolicies = new SortedDictionary<string, string>();
            Dictionary<string, string> userRetentionTags = new Dictionary<string, string>();
            Dictionary<string, int> retentionPolicySummaries = new Dictionary<string, int>();
            SortedDictionary<string, List<string>> retentionNames = new SortedDictionary<string, List<string>>();

            foreach (ExchangeUser2 user in data.users2)
            {
                if (user.mailboxes.Count < 1)
                {
                    continue;
                }

                string userPrincipalName =
                    ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "UserPrincipalName", "");

                if (userPrincipalName == "")
                {
                    continue;
                }

                string mailboxRetentionPolicy =
                    ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "RetentionPolicy", "");

                if (mailboxRetentionPolicy == "")
                {
                    continue;
                }

                // Only the text after the first backslash is kept, so "Org\Default Policy" becomes
                // "Default Policy" for comparison with policy Identity values. A value without a
                // backslash is used unchanged.
                int pos = mailboxRetentionPolicy.IndexOf("\\");

                if (pos >= 0)
                {
                    mailboxRetentionPolicy = mailboxRetentionPolicy.Substring(pos + 1);
                }

                // A user principal name seen a second time keeps its first policy.
                if (!mailboxRetentionPolicies.ContainsKey(userPrincipalName))
                {
                    mailboxRetentionPolicies.Add(
                        userPrincipalName,
                        mailboxRetentionPolicy);
                }
            }

            foreach (string upn in mailboxRetentionPolicies.Keys)
            {
                string pol = mailboxRetentionPolicies[upn];

                if (!string.IsNullOrEmpty(pol))
                {
                    List<SortedDictionary<string, string>> rpList = data.retentionPolicies;

                    // Identity must equal the stripped policy name exactly, including case. A
                    // missing key throws and that policy is skipped. A second matching policy for
                    // the same user makes userRetentionTags.Add throw, so the first match stays.
                    foreach (SortedDictionary<string, string> policy in rpList)
                    {
                        try
                        {
                            string id = policy["Identity"];

                            if (id == pol)
                            {
                                string links = policy["RetentionPolicyTagLinks"];

                                // When the links text contains "ADMultiValuedProperty", the value
                                // is taken from the "EDC-RetentionPolicyTagLinks" key instead.
                                if (links.Contains("ADMultiValuedProperty"))
                                {
                                    links = policy["EDC-RetentionPolicyTagLinks"];
                                }

                                userRetentionTags.Add(upn, links);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // A user belongs to a tag when the tag's Name appears anywhere in the user's links
            // text, as a plain substring test. A retention tag without a Name key throws outside
            // any catch, which ends this method and, through the caller, the whole document.
            foreach (SortedDictionary<string, string> retTag in data.retentionPolicyTags)
            {
                string name = retTag["Name"];

                foreach (string upn in userRetentionTags.Keys)
                {
                    try
                    {
                        string tags = userRetentionTags[upn];


                        if (tags.Contains(name))
                        {
                            if (retentionNames.ContainsKey(name))
                            {
                                retentionNames[name].Add(upn);
                            }
                            else
                            {
                                retentionNames.Add(name, new List<string> { upn });
                            }

                            // The text before the first period of AgeLimitForRetention is taken as
                            // the number of days, so "30.00:00:00" gives "30 Day Deletion Policy".
                            // A value with no period, or one starting with a period, keeps "No
                            // Deletion Policy". Each label is counted in retentionPolicySummaries.
                            string age = retTag["AgeLimitForRetention"];
                            string tagVal = IL8NHelper._getstring(category, "S14", "No Deletion Policy");

                            int ind = age.IndexOf(".");
                            if (ind > 0)
                            {
                                string days = age.Substring(0, ind);
                                tagVal = days + " " + IL8NHelper._getstring(category, "S15", "Day Deletion Policy");
                            }

                            if (retentionPolicySummaries.ContainsKey(tagVal))
                            {
                                retentionPolicySummaries[tagVal]++;
                            }
                            else
                            {
                                retentionPolicySummaries.Add(tagVal, 1);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // Output has one row per tag and user. Tags follow the SortedDictionary's sorted
            // order, and users appear in the order they were added. With no matches, row 1 holds a
            // single message instead of a header.
            if (retentionNames.Count > 0)
            {
                
                    int rcount = 1;
                    AddToSheet(ref sheet, rcount++, new string[]
                    {
                        IL8NHelper._getstring(category, "S16", "Retention Policy"),
                        IL8NHelper._getstring(category, "S17", "Users")
                    }, _formatHeader);
                    foreach (string key in retentionNames.Keys)
                    {
                        List<string> names = retentionNames[key];
                        StringBuilder sb = new StringBuilder();

                        foreach (string name in names)
                        {
                            AddToSheet(ref sheet, rcount++, new string[]
                            {
                                key,
                                name
                            });
                        }
                    }
                
            }
            else
            {
                AddToSheet(ref sheet, 1, new string[]
                    {IL8NHelper._getstring(category, "S18", "No mailboxes with assigned retention policies detected")}
                );
            }

            SetColumnWidth(ref sheet, 1, 59);
            SetColumnWidth(ref sheet, 2, 59);

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Lists each user name with the date of its most recent OWA logon, taken from logon
        /// statistics whose ApplicationId contains "OWA". Entries whose LogonTime cannot be parsed
        /// or that have no UserName are skipped. Any other failure writes the error to the console
        /// and the sheet is not added.
        /// </summary>
        public static void OWAUse(Workbook book, ExchangeAssessment2 data)
        {
            try
            {
                Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S19", "OWA Use"));
                SortedDictionary<string, DateTime> owaListWithDates = new SortedDictionary<string, DateTime>();

                foreach (ExchangeUser2 userdata in data.users2)
                {
                    
                        foreach (SortedDictionary<string, string> logStat in userdata.logonStats)
                        {
                            if (logStat.ContainsKey("ApplicationId"))
                            {
                                // IndexOf(string) uses the current culture's comparison and is
                                // case-sensitive, so a lower-case "owa" does not match.
                                if (logStat["ApplicationId"].IndexOf("OWA") >= 0)
                                {
                                    try
                                    {
                                        DateTime logonTime = DateTime.Parse(logStat["LogonTime"]);
                                        string userName = logStat["UserName"];

                                        // For the same UserName, the later of two logons is kept:
                                        // times T1 < T2 leave T2. The key is the UserName text in
                                        // the statistic, so entries from different user objects
                                        // with the same name merge into one row.
                                        if (owaListWithDates.ContainsKey(userName))
                                        {
                                            if (logonTime > owaListWithDates[userName])
                                            {
                                                owaListWithDates[userName] = logonTime;
                                            }
                                        }
                                        else
                                        {
                                            owaListWithDates.Add(userName, logonTime);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    
                }

                if (owaListWithDates.Count > 0)
                {
                   
                        int rcount = 1;
                        AddToSheet(ref sheet, rcount++, new string[]
                        {
                            IL8NHelper._getstring(category, "S3", "User"),
                            IL8NHelper._getstring(category, "S20", "Logon Time")
                        }, _formatHeader);
                        // Rows come out sorted by user name under the current culture's string
                        // comparison, because the collection is a SortedDictionary with the
                        // default comparer. Only the date part of each logon is written, in the
                        // report culture's short date format.
                        foreach (string key in owaListWithDates.Keys)
                        {
                            DateTime time = owaListWithDates[key];
                            StringBuilder sb = new StringBuilder();

                            AddToSheet(ref sheet, rcount++, new string[]
                            {
                                key,
                                time.ToShortDateString()
                            });
                        }
                    
                }
                else
                {
                    AddToSheet(ref sheet, 1, new string[] { IL8NHelper._getstring(category, "S21", "None Detected") });
                }

                SetColumnWidth(ref sheet, 1, 36);
                SetColumnWidth(ref sheet, 2, 25);
                book.Sheets.Add(sheet);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Writes one row per member of each distribution group: the group's enumeration key, the
        /// group's address, and the member's primary SMTP address and display name. The group
        /// address is PrimarySmtpAddress, or "mail" when that is empty. Groups without members
        /// produce no rows, and any failure drops the whole sheet with the error written to the
        /// console.
        /// </summary>
        public static void DistributionList(Workbook book, ExchangeAssessment2 data)
        {
            try
            {
                int j = 1;
                Worksheet sheet =
                    CreateWorksheet(IL8NHelper._getstring(category, "S22", "Distribution List"));

                IDictionaryEnumerator innerIter = data.distributionGroups.GetEnumerator();

                int r = 1;
                AddToSheet(ref sheet, r++, new string[]
                {
                    IL8NHelper._getstring(category, "S26","Distribution List Name"),
                    IL8NHelper._getstring(category, "S25","Distribution List Email"),
                    IL8NHelper._getstring(category, "S24","Member Primary SMTP Address"),
                    IL8NHelper._getstring(category, "S23","Member Display Name")
                }, _formatHeader);

                j = 1;
                // A fresh enumerator is taken here, so the loop starts from the first group.
                innerIter = data.distributionGroups.GetEnumerator();

                while (innerIter.MoveNext())
                {
                    // The enumeration key is cast to string and written in the group name column;
                    // a non-string key makes the cast throw.
                    string guid = (string)innerIter.Key;
                    ExchangeDistributionGroup2 distroup = (ExchangeDistributionGroup2)innerIter.Value;

                    string distroPrimarySMTp =
                        ExchangeAssessment2.GetDictionaryValue(distroup.groupDictionary, "PrimarySmtpAddress", "");

                    if (distroPrimarySMTp == "")
                    {
                        distroPrimarySMTp =
                            ExchangeAssessment2.GetDictionaryValue(distroup.groupDictionary, "mail", "");
                    }

                    string groupName = guid;

                    foreach (ExchangeDistributionGroupMember member in distroup.memberList)
                    {
                        string primarySmtp = member.primarySmtpAddress;
                        string displayName = member.displayName;

                        bool isDistro = data.IsDistributionList(primarySmtp);

                        AddToSheet(ref sheet, r++, new string[]
                        {
                            groupName,
                            distroPrimarySMTp,
                            primarySmtp,
                            displayName
                        });
                    }

                    j++;
                }

                // Widths run from column 1 up to the number of groups, each 36. Three groups widen
                // columns 1 to 3; with no groups, no width is set.
                SetColumnWidths(ref sheet, 1, data.distributionGroups.Count, 36);

                book.Sheets.Add(sheet);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Writes one row per ActiveSync device across all users. Each row has the user's
        /// DisplayName (or SamAccountName when that is empty), the device model, the last
        /// successful sync as formatted by reportStyle, the applied policy and the synced folder
        /// count. The model and OS tallies only decide whether any device exists. When both are
        /// empty the sheet holds just "None Detected", which also happens when devices exist but
        /// none has a DeviceModel or a non-blank DeviceOS.
        /// </summary>
        public static void MobileDevicesReport(Workbook book, ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            try
            {
                Worksheet sheet =
                    CreateWorksheet(IL8NHelper._getstring(category, "S27", "Mobile Devices"));

                Dictionary<string, int> counts =
                    GetMobileDeviceOsCounts(data);

                Dictionary<string, int> typeCounts =
                    GetMobileDeviceOsTypeCounts(data);

                if (counts.Count == 0 && typeCounts.Count == 0)
                {
                    
                        AddToSheet(ref sheet, 1, new string[]
                            {IL8NHelper._getstring(category, "S21", "None Detected")});
                        book.Sheets.Add(sheet);
                    
                    return;
                }

                int j = 1;
                AddToSheet(ref sheet, j++, new string[]
                {
                    IL8NHelper._getstring(category, "S4","Full name"),
                    IL8NHelper._getstring(category, "S28","Device (Model/OS)"), 
                    IL8NHelper._getstring(category, "S29","Last Sync"),
                    IL8NHelper._getstring(category, "S30","Mobile Policy"),
                    "# " + IL8NHelper._getstring(category, "S31","Folders Synced")
                }, _formatHeader);

                foreach (ExchangeUser2 user in data.users2)
                {
                    try
                    {
                        // Users without device statistics are skipped. A failure inside one user's
                        // block is written to the console: rows already written for that user
                        // stay, and the user's remaining devices are lost.
                        if (user.activeSyncDeviceStats.Count < 1)
                        {
                            continue;
                        }
                        string userNameDisplay =
                            ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "DisplayName", "");
                        if (userNameDisplay == "")
                            userNameDisplay = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "SamAccountName", "");

                        foreach (SortedDictionary<string, string> deviceStat in user.activeSyncDeviceStats)
                        {
                            // Missing keys come back as empty strings through GetDictionaryValue's
                            // third argument, so a device with no model still gets a row.
                            string deviceModel = ExchangeAssessment2.GetDictionaryValue(deviceStat, "DeviceModel", "");

                            string lastSucessSync = ExchangeAssessment2.GetDictionaryValue(deviceStat,
                                "LastSuccessSync", "");
                            string mobilePolicy = ExchangeAssessment2.GetDictionaryValue(deviceStat,
                                "DevicePolicyApplied", "");
                            string foldersSynced = ExchangeAssessment2.GetDictionaryValue(deviceStat,
                                "NumberOfFoldersSynced", "");

                            // The raw LastSuccessSync text goes to
                            // reportStyle.GetDateFormattedWithTime; when the key is absent, an
                            // empty string is passed.
                            AddToSheet(ref sheet, j++, new string[]
                            {
                                userNameDisplay,
                                deviceModel,
                                reportStyle.GetDateFormattedWithTime(lastSucessSync),
                                mobilePolicy,
                                foldersSynced
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                }

                SetColumnWidth(ref sheet, 1, 25);
                SetColumnWidth(ref sheet, 2,23);
                SetColumnWidth(ref sheet, 3, 22);
                SetColumnWidth(ref sheet, 4, 52);
                SetColumnWidth(ref sheet, 5, 27);

                book.Sheets.Add(sheet);
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + ex);
            }
        }

        /// <summary>
        /// Writes one row per folder statistic for each user who has a mailbox and folder
        /// statistics. Each row holds the mailbox's SMTP address and display name, first and last
        /// name, folder path, type, item count and size in MB. The worksheet is created before the
        /// try but added only at the end, so a null data, an empty user list or any exception
        /// leaves the workbook without this sheet.
        /// </summary>
        public static void MailboxFoldersReport(Workbook book, ExchangeAssessment2 data)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S32", "Mailbox Folders"));
            try
            {
                if (data == null || data.users2.Count < 1) return;

                int j = 1;

                AddToSheet(ref sheet, j++, new string[]
                {
                    IL8NHelper._getstring(category, "S41","Mailbox"),
                    IL8NHelper._getstring(category, "S3","User"),
                    IL8NHelper._getstring(category, "S33","First Name"),
                    IL8NHelper._getstring(category, "S34","Last Name"),
                    IL8NHelper._getstring(category, "S35","Folder Path"),
                    IL8NHelper._getstring(category, "S36","Folder Type"),
                    IL8NHelper._getstring(category, "S37","Items"),
                    IL8NHelper._getstring(category, "S38","Size (MB)")
                }, _formatHeader);

                foreach (ExchangeUser2 user in data.users2)
                {
                    
                    if (user.mailboxes.Count < 1)
                    {
                        continue;
                    }

                    string mailboxName = ExchangeAssessment2.GetDictionaryValue(
                        user.mailboxes[0],
                        "DisplayName", "");

                    string mailboxAddress = ExchangeAssessment2.GetDictionaryValue(
                        user.mailboxes[0],
                        "PrimarySmtpAddress", "");

                    if (user.mailboxFolderStats.Count < 1)
                        continue;

                    foreach (SortedDictionary<string, string> fS in user.mailboxFolderStats)
                    {
                        string folderPath = ExchangeAssessment2.GetDictionaryValue(fS, "FolderPath", "");

                        string folderType = ExchangeAssessment2.GetDictionaryValue(fS, "FolderType", "");
                        string itemsInFolder = ExchangeAssessment2.GetDictionaryValue(fS, "ItemsInFolder", "");
                        string folderSize = ExchangeAssessment2.GetDictionaryValue(fS, "FolderSize", "");


                        // How the folder size text is read depends on data.exchangeVersion. For
                        // "exchange2007" every "B" is removed and the rest is parsed. Otherwise
                        // the text that Utility.GetStringBetween returns between "(" and the next
                        // space is trimmed and used; for example, "1.18 MB (1,234,567 bytes)"
                        // gives "1,234,567".
                        if (data.exchangeVersion == "exchange2007")
                        {
                            folderSize = folderSize.Replace("B", "");
                        }
                        else
                        {
                            folderSize = Utility.GetStringBetween(folderSize, "(", " ").Trim();
                        }


                        // A parse failure leaves dSize at 0, so the cell reads "0.00 MB". Under
                        // en-US, "1,234,567" parses because double.TryParse accepts group
                        // separators; 1234567 / 1048576 is about 1.177, rounded to 1.18 and shown
                        // as "1.18 MB". The trailing " MB" keeps AddToSheet from typing the cell
                        // as a number.
                        double dSize = 0;
                        double.TryParse(folderSize, out dSize);
                        dSize = dSize / 1048576.0;
                        dSize = Math.Round(dSize, 2);
                        folderSize = string.Format("{0:n2} MB", dSize);

                        // Get user names for mailbox

                        SortedDictionary<string, string> propertyValues = new SortedDictionary<string, string>();
                        // The user's looked-up properties are rebuilt for every folder row, so
                        // this work repeats once per folder. Entries with blank or "{}" values,
                        // and those whose looked-up name is empty, are left out. A name returned
                        // twice makes Add throw, which ends the sheet through the outer catch.
                        IDictionaryEnumerator iter = user.userDictionary.GetEnumerator();
                        while (iter.MoveNext())
                        {
                            string key = (string)iter.Key;
                            string val = (string)iter.Value;
                            if (val == "" || val == "{}")
                            {
                                continue;
                            }

                            string name = "";

                            string value = "";

                            ExchangeAssessment2.LookupPropertyNameAndValue(key, val, out name, out value);

                            if (name == "")
                            {
                                continue;
                            }
                            propertyValues.Add(name, value);
                        }

                        string firstName = ExchangeAssessment2.GetDictionaryValue(
                            user.userDictionary,
                            "FirstName", "");

                        string lastName = ExchangeAssessment2.GetDictionaryValue(
                            user.userDictionary,
                            "LastName", "");

                        IDictionaryEnumerator iter2 = propertyValues.GetEnumerator();
                        string firstName2 = string.Empty;
                        string lastName2 = string.Empty;

                        // The name columns take the values stored under the looked-up names "First
                        // Name" and "Last Name"; when either is absent, its column stays empty.
                        while (iter2.MoveNext())
                        {
                            string key = (string)iter2.Key;
                            string value = (string)iter2.Value;

                            if (key == "First Name" || key == "Last Name")
                            {
                                if (key == "First Name") firstName2 = value;
                                if (key == "Last Name") lastName2 = value;
                            }

                        }

                        // The column order (address, display name, first name, last name, path,
                        // type, items, size) follows the eight headers written in row 1.
                        AddToSheet(ref sheet, j, new string[]
                        {
                            mailboxAddress,
                            mailboxName,
                            firstName2,
                            lastName2,
                            folderPath,
                            folderType,
                            itemsInFolder,
                            folderSize
                        });
                        j++;
                    }
                }

                SetColumnWidth(ref sheet, 1, 25);
                SetColumnWidth(ref sheet, 2, 26);
                SetColumnWidth(ref sheet, 3, 26);
                SetColumnWidth(ref sheet, 4, 26);
                SetColumnWidth(ref sheet, 5, 22);
                SetColumnWidth(ref sheet, 6,24);
                SetColumnWidth(ref sheet, 7, 13);
                SetColumnWidth(ref sheet, 8, 14);

                book.Sheets.Add(sheet);
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + ex);
            }
        }


        /// <summary>
        /// Builds a wide table with one row per user that has a mailbox and one column per distinct
        /// property label found in any first mailbox or user dictionary. The first pass collects
        /// labels in properties (label to the value the lookup returned) and rproperties (that
        /// value back to the label). The second pass treats each stored value as a key into the
        /// user's first mailbox, then the user dictionary, writing the result from column 3 onward;
        /// a key found in neither gives a blank cell.
        /// </summary>
        public static void MailboxDetailsReport(Workbook book, ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            try
            {
                Worksheet sheet =
                    CreateWorksheet(IL8NHelper._getstring(category, "S40", "Mailbox Details"));

                int j = 1;

                Hashtable properties = new Hashtable();
                Hashtable rproperties = new Hashtable();

                foreach (ExchangeUser2 user in data.users2)
                {
                    SortedDictionary<string, string> mailboxProperties = new SortedDictionary<string, string>();

                    // A null or empty mailbox list skips the user in this pass.
                    if (user.mailboxes == null || user.mailboxes.Count < 1)
                    {
                        continue;
                    }

                    // This must run before the enumerator is taken. It may add an
                    // "ExchangeEdition" entry to the first mailbox, which then goes through the
                    // property scan and output like any other entry; adding it during enumeration
                    // would invalidate the enumerator.
                    AddEditionsToDictionary(user.mailboxes[0]);

                    IDictionaryEnumerator outerIter = user.mailboxes[0].GetEnumerator();

                    while (outerIter.MoveNext())
                    {
                        string key = (string)outerIter.Key;
                        string val = (string)outerIter.Value;

                        if (val == "" || val == "{}")
                        {
                            continue;
                        }

                        string name = "";

                        string value = "";

                        // Blank and "{}" values are skipped before the lookup. A label returned
                        // twice for the same dictionary makes Add throw, which the outer catch
                        // logs, and the sheet is dropped.
                        ExchangeAssessment2.LookupPropertyNameAndValue(key, key, out name, out value);

                        if (name == "")
                        {
                            continue;
                        }
                        mailboxProperties.Add(name, value);
                    }


                    IDictionaryEnumerator innerIter = mailboxProperties.GetEnumerator();
                    int cnt = mailboxProperties.Count;

                    while (innerIter.MoveNext())
                    {
                        string key = (string)innerIter.Key;
                        string val = (string)innerIter.Value;

                        // Each label is registered once across all users, the first user's entry
                        // winning. rproperties.Add throws when two labels carry the same value,
                        // which again ends the sheet.
                        if (!properties.Contains(key))
                        {
                            properties.Add(key, val);
                            rproperties.Add(val, key);
                        }
                    }

                    SortedDictionary<string, string> userProperties = new SortedDictionary<string, string>();
                    IDictionaryEnumerator uiter = user.userDictionary.GetEnumerator();

                    while (uiter.MoveNext())
                    {
                        string key = (string)uiter.Key;
                        string val = (string)uiter.Value;

                        if (val == "" || val == "{}")
                        {
                            continue;
                        }

                        string name = "";

                        string value = "";

                        ExchangeAssessment2.LookupPropertyNameAndValue(key, key, out name, out value);

                        if (name == "")
                        {
                            continue;
                        }
                        userProperties.Add(name, value);
                    }


                    IDictionaryEnumerator uinnerIter = userProperties.GetEnumerator();
                    int ucnt = userProperties.Count;

                    while (uinnerIter.MoveNext())
                    {
                        string key = (string)uinnerIter.Key;
                        string val = (string)uinnerIter.Value;

                        if (!properties.Contains(key))
                        {
                            properties.Add(key, val);
                            rproperties.Add(val, key);
                        }
                    }
                }

                // Row 1, columns 1 and 2, hold the fixed headers; the property labels follow from
                // column 3.
                AddToSheet(ref sheet, 1, new string[]
                {
                    IL8NHelper._getstring(category, "S41","Mailbox"),
                    IL8NHelper._getstring(category, "S3","User")
                }, _formatHeader);


                // Fills row 1 from column 3 up to properties.Count - 1 with empty header cells.
                // The loop below then writes the labels into columns 3 through properties.Count +
                // 2, overwriting those cells. The private single-cell overloads take the column
                // before the row.
                for (int x = 3; x < properties.Count; x++) AddToSheet(ref sheet, x, 1, "", _formatHeader);

                int i = 3;

                // A Hashtable enumerates Keys and Values in the same order. That keeps each label
                // above its own values: column 3 gets the first key here and the first value in
                // the row loop below.
                foreach (string key in properties.Keys)
                {
                    AddToSheet(ref sheet, i++, 1, key, _formatHeader);
                }

                // Data rows start at row 2, because row 1 holds every header.
                j = 2;

                foreach (ExchangeUser2 user in data.users2) //records by userNames
                {
                    if (user.mailboxes.Count < 1)
                    {
                        continue;
                    }
                    string mailboxName = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0],
                        "DisplayName", "");
                    string mailboxAddress = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0],
                        "PrimarySmtpAddress", "");

                    // Every value gets an rproperties entry in this loop, so the ContainsKey test
                    // below passes for each one. q therefore advances once per property and the
                    // columns stay aligned with the header.
                    foreach (string val in properties.Values)
                    {
                        if (user.mailboxes[0].ContainsKey(val))
                            rproperties[val] = user.mailboxes[0][val];
                        else if (user.userDictionary.ContainsKey(val))
                            rproperties[val] = user.userDictionary[val];
                        else rproperties[val] = string.Empty;
                    }

                    // Column 1 gets the SMTP address and column 2 the display name, under the
                    // headers Mailbox and User.
                    AddToSheet(ref sheet, j, new string[] { mailboxAddress, mailboxName });

                    int q = 3;
                    foreach (string val in properties.Values)
                    {
                        if (rproperties.ContainsKey(val))
                            AddToSheet(ref sheet, q++, j, reportStyle.GetDateFormattedWithTime(rproperties[val].ToString()));
                    }

                    j++;
                }

                SetColumnWidth(ref sheet, 1, 29);
                SetColumnWidth(ref sheet, 2, 29);
                // Columns 1 and 2 get width 29, and SetColumnWidths gives width 11 to each column
                // from 3 up to the label count, inclusive.
                SetColumnWidths(ref sheet, 3, properties.Keys.Count, 11);

                book.Sheets.Add(sheet);
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + ex);
            }
        }

        /// <summary>
        /// Writes one row per permission entry on each user's first mailbox, sorted by trustee
        /// through GetSortedList on "User". Missing fields take defaults: IsInherited "FALSE" shows
        /// No, InheritanceType shows "All", and a missing Deny value shows Deny. Only "TRUE" in any
        /// case becomes Yes, and only "FALSE" in any case becomes Allow.
        /// </summary>
        public static void MailboxPermissions(Workbook book, ExchangeAssessment2 data)
        {
            int j = 1;
            try
            {
                Worksheet sheet =
                    CreateWorksheet(IL8NHelper._getstring(category, "S42","Mailbox Permission"));

                AddToSheet(ref sheet, j++, new string[]
                    {
                        IL8NHelper._getstring(category, "S41","Mailbox"),
                        IL8NHelper._getstring(category, "S3","User"),
                        IL8NHelper._getstring(category, "S43","Access Rights"),
                        IL8NHelper._getstring(category, "S44","Is Inherited"),
                        IL8NHelper._getstring(category, "S45","Inherited Type"),
                        IL8NHelper._getstring(category, "S46","Allow/Deny")
                    }, _formatHeader
                );

                foreach (ExchangeUser2 user in data.users2)
                {
                    if (user.mailboxes.Count < 1)
                    {
                        continue;
                    }

                    if (user.mailboxPerms.Count < 1)
                    {
                        continue;
                    }

                    string mailboxName = ExchangeAssessment2.GetDictionaryValue(
                        user.mailboxes[0],
                        "DisplayName", "");

                    string mailboxAddress = ExchangeAssessment2.GetDictionaryValue(
                        user.mailboxes[0],
                        "PrimarySmtpAddress", "");

                    // Users without a mailbox or without permission entries were skipped above, so
                    // the list here always holds at least one entry.
                    List<SortedDictionary<string, string>> mpList =
                        ExchangeAssessment2.GetSortedList(user.mailboxPerms, "User");

                    foreach (SortedDictionary<string, string> perm in mpList)
                    {
                        string userName = ExchangeAssessment2.GetDictionaryValue(perm, "User", "");
                        string accessRights = ExchangeAssessment2.GetDictionaryValue(perm, "AccessRights", "");
                        string b_inherited = ExchangeAssessment2.GetDictionaryValue(perm, "IsInherited", "FALSE");
                        if (b_inherited.ToUpper() == "TRUE") b_inherited = IL8NHelper._getstring(category, "S47", "Yes"); else b_inherited = IL8NHelper._getstring(category, "S48", "No");
                        string inheritanceType = ExchangeAssessment2.GetDictionaryValue(perm, "InheritanceType", "All");
                        string denyAccess = ExchangeAssessment2.GetDictionaryValue(perm, "Deny", "TRUE");
                        if (denyAccess.ToUpper() == "FALSE")
                        {
                            denyAccess = IL8NHelper._getstring(category, "S49", "Allow");
                        }
                        else
                        {
                            denyAccess = IL8NHelper._getstring(category, "S50", "Deny");
                        }
                        // j started at 2 after the header row, and each entry takes the next row;
                        // the six values follow the six headers.
                        AddToSheet(ref sheet, j++, new string[]
                        {
                            mailboxAddress,
                            userName,
                            accessRights,
                            b_inherited,
                            inheritanceType,
                            denyAccess
                        });
                    }
                }

                SetColumnWidth(ref sheet, 1, 25);
                SetColumnWidth(ref sheet, 2, 25);
                SetColumnWidth(ref sheet, 3, 25);
                SetColumnWidth(ref sheet, 4, 25);
                SetColumnWidth(ref sheet, 5, 25);
                SetColumnWidth(ref sheet, 6, 13);
                SetColumnWidth(ref sheet, 7, 14);

                book.Sheets.Add(sheet);
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + ex);
            }
        }

        /// <summary>
        /// cellCreateCount counts CreateCell calls and is static, so it keeps counting across runs.
        /// GenerateAssessmentDocument copies both counters into locals after the sheets are built.
        /// </summary>
        static int cellFormatCount = 0;
        static int cellCreateCount = 0;

        /// <summary>
        /// Tallies devices per non-empty DeviceModel across all users. Keys are compared
        /// case-sensitively, so "Phone" and "phone" are counted separately. MobileDevicesReport
        /// uses the result only to test whether it is empty.
        /// </summary>
        public static Dictionary<string, int> GetMobileDeviceOsCounts(ExchangeAssessment2 data)
        {
            Dictionary<string, int> ms = new Dictionary<string, int>();

            foreach (ExchangeUser2 u in data.users2)
            {
                foreach (SortedDictionary<string, string> astat in u.activeSyncDeviceStats)
                {
                    string DeviceModel = ExchangeAssessment2.GetDictionaryValue(astat, "DeviceModel", "");

                    if (DeviceModel == "") continue;

                    if (!ms.ContainsKey(DeviceModel))
                    {
                        ms.Add(DeviceModel, 1);
                    }
                    else
                    {
                        int val = ms[DeviceModel];
                        val++;
                        ms[DeviceModel] = val;
                    }
                }
            }

            return ms;
        }

        /// <summary>
        /// The same tally keyed by DeviceOS. A value that is blank after trimming is skipped, but
        /// the stored key keeps its original spacing, so " X" and "X" are counted as separate
        /// entries.
        /// </summary>
        public static Dictionary<string, int> GetMobileDeviceOsTypeCounts(ExchangeAssessment2 data)
        {
            Dictionary<string, int> ms = new Dictionary<string, int>();

            foreach (ExchangeUser2 u in data.users2)
            {
                string userName = u.userIndex;

                foreach (SortedDictionary<string, string> astat in u.activeSyncDeviceStats)
                {
                    string DeviceOS = ExchangeAssessment2.GetDictionaryValue(astat, "DeviceOS", "");
                    if (!string.IsNullOrEmpty(DeviceOS.Trim()))
                    {
                        if (!ms.ContainsKey(DeviceOS))
                        {
                            ms.Add(DeviceOS, 1);
                        }
                        else
                        {
                            int val = ms[DeviceOS];
                            val++;
                            ms[DeviceOS] = val;
                        }
                    }
                }
            }

            return ms;
        }

        #region xls helpers

        /// <summary>
        /// These flag enums follow the Windows access-control layout. AceType holds ACE type codes
        /// and AceFlags the inheritance bits. Mask holds access rights: file-specific rights in the
        /// low bits, standard rights from 0x00010000 up, and generic rights in the top four bits.
        /// </summary>
        [System.Flags]
        private enum AceType : int
        {
            AccessAllowed = 0,
            AccessDenied = 1,
            Audit = 2,
        }
        [System.Flags]
        private enum AceFlags : int
        {
            ObjectInheritAce = 1,
            ContainerInheritAce = 2,
            NoPropagateInheritAce = 4,
            InheritOnlyAce = 8,
            InheritedAce = 16,
        }
        /// <summary>
        /// The underlying type is uint because GenericRead, 0x80000000, does not fit in a signed
        /// int.
        /// </summary>
        [System.Flags]
        private enum Mask : uint
        {
            FileReadData = 0x00000001,
            FileWriteData = 0x00000002,
            FileAppendData = 0x00000004,
            FileReadEA = 0x00000008,
            FileWriteEA = 0x00000010,
            FileExecute = 0x00000020,
            FileDeleteChild = 0x00000040,
            FileReadAttributes = 0x00000080,
            FileWriteAttributes = 0x00000100,

            Delete = 0x00010000,
            ReadControl = 0x00020000,
            WriteDac = 0x00040000,
            WriteOwner = 0x00080000,
            Synchronize = 0x00100000,
            AccessSystemSecurity = 0x01000000,
            MaximumAllowed = 0x02000000,

            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000
        }

        /// <summary>
        /// Non-italic shorthand for the full overload below.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold,
            VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment,
                fontName, false);
        }

        /// <summary>
        /// Creates a standalone format: a solid fill in backgroundColor, the given font with text
        /// in foregroundColor, the given alignment, no wrapping, and thin black borders on all
        /// sides. Top, left and bottom share colBorder, while the right side gets colBorderRight,
        /// so callers can thicken the right edge alone, as Init does. Every call creates new
        /// objects, so changing one returned format leaves formats from other calls unchanged.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold,
        VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            PatternFill pFill = new PatternFill();
            pFill.Type = PatternType.Solid;
            pFill.ForegroundColor = new ForegroundColor();
            pFill.ForegroundColor.Color = backgroundColor;
            Fill filler = new Fill();
            filler.Pattern = pFill;

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;

            CellFormat format = new CellFormat
            {
                Fill = filler,
                Font = font
            };

            Border colBorder = new Border();

            colBorder.Color = new BorderColor(Color.Black);
            colBorder.Style = BorderStyle.None;
            // Only the final assignment, Thin, stays in effect; the same holds for colBorderRight
            // below.
            colBorder.Style = BorderStyle.Thin; // looks better

            Border colBorderRight = new Border();

            colBorderRight.Color = new BorderColor(Color.Black);
            colBorderRight.Style = BorderStyle.None;
            colBorderRight.Style = BorderStyle.Thin; // looks better

            format.Border = new CellBorder();
            format.Border.Bottom = colBorder;
            format.Border.Left = colBorder;
            format.Border.Right = colBorderRight;
            format.Border.Top = colBorder;
            format.ApplyBorder = true;

            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            format.Alignment.WrapText = false;

            return format;
        }

        static CellFormat format1;
        static CellFormat format2;

        /// <summary>
        /// use: no formulas, raw text data
        /// </summary>
        public static Cell CreateCell(string text, bool withBorder)
        {
            // Wraps the text in a Cell whose format is format2 when withBorder is true and format1
            // otherwise. Both are set by SetMasterCellFormats, so a call before that leaves the
            // cell's Format null. Every call in this class passes true.
            Cell cell = new Cell(text);

            if (withBorder)
            {
                cell.Format = format2;
            }
            else
            {
                cell.Format = format1;
            }

            cellCreateCount++;
            return cell;
        }

        /// <summary>
        /// The range is inclusive, and a start after the end sets nothing; for example, (3, 2)
        /// changes no column.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int startColumn, int endColumn, int width)
        {
            for (int i = startColumn; i <= endColumn; i++)
                SetColumnWidth(ref sheet, i, width);
        }

        /// <summary>
        /// Adds a Column entry covering the single given column. Calling it twice for the same
        /// column adds two entries.
        /// </summary>
        public static void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            Column sheetColumn = new Column();
            sheetColumn.FirstColumn = column;
            sheetColumn.LastColumn = column;
            sheetColumn.Width = width;

            sheet.Columns.Add(sheetColumn);
        }

        /// <summary>
        /// Writes contents across one row from startColumn, every cell in the given format. Null
        /// entries become "", and all entries are trimmed. Text that parses as a number in the
        /// current culture is typed as Number unless it starts with "+", so "42.50" becomes numeric
        /// while "+44" stays text. The token "!!checkmark-False!!" becomes an empty cell, and
        /// "!!checkmark-True!!" becomes a Wingdings character in _formatWingdings, replacing the
        /// row format.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format, int startColumn)
        {
            int col = startColumn;

            for (int i = 0; i < contents.Length; i++)
            {
                string contents1 = contents[i];
                if (contents1 == null)
                    contents1 = "";
                contents1 = contents1.Trim();

                Cell cell = new Cell(contents1);
                if (!contents1.StartsWith("+"))
                {
                    double val2;
                    if (double.TryParse(contents1, out val2))
                        cell.Type = CellType.Number;
                }
                cell.Format = format;

                if (contents1 == "!!checkmark-False!!")
                {
                    cell.Value = "";
                } else if (contents1 == "!!checkmark-True!!")
                {
                    cell.Format = _formatWingdings;
                    cell.Value = "ü";
                }

                sheet[col++, row] = cell;
            }
        }

        /// <summary>
        /// Row-writing shorthand that starts at column 1; the sheet builders use it for their
        /// header rows.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format)
        {
            AddToSheet(ref sheet, row, contents, format, 1);
        }

        /// <summary>
        /// Excel limits sheet names to 31 characters, so longer localized titles are cut by
        /// OfficeApiXlsUtil before the worksheet is created.
        /// </summary>
        public static Worksheet CreateWorksheet(string title)
        {
            string temp = title;
            temp = OfficeApiXlsUtil.TruncateTo31Chars(temp);
            Worksheet worksheet = new Worksheet(temp);

            return worksheet;
        }

        /// <summary>
        /// Writes a data row from column 1 using CreateCell, so its cells get format2 rather than
        /// one of the Init formats. Unlike the public overload it neither trims nor replaces null,
        /// and a null entry throws at StartsWith. For "!!checkmark-True!!" it sets the font name on
        /// the cell's format object to Wingdings.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                Cell cell = CreateCell(contents[i], true);
                if (!contents[i].StartsWith("+"))
                {
                    double val2;
                    if (double.TryParse(contents[i], out val2))
                        cell.Type = CellType.Number;
                }

                if (contents[i] == "!!checkmark-False!!")
                {
                    cell.Value = "";
                } else if (contents[i] == "!!checkmark-True!!")
                {
                    cell.Format.Font.Name = "Wingdings";
                    cell.Value = "ü";
                }

                sheet[i + 1, row] = cell;

            }
        }

        /// <summary>
        /// Writes one cell at column col and row row, column first, unlike the row-first array
        /// overloads. It turns off wrapping on the passed format and gives the cell that format;
        /// numeric typing and checkmark handling match the other overloads.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int col, int row, string contents, CellFormat format)
        {
            Cell cell = CreateCell(contents, true);
            if (!contents.StartsWith("+"))
            {
                double val2;
                if (double.TryParse(contents, out val2))
                    cell.Type = CellType.Number;
            }

            format.Alignment.WrapText = false;
            cell.Format = format;

            if (contents == "!!checkmark-False!!")
            {
                cell.Value = "";
            } else if (contents == "!!checkmark-True!!")
            {
                cell.Format.Font.Name = "Wingdings";
                cell.Value = "ü";
            }

            sheet[col, row] = cell;
        }

        /// <summary>
        /// Writes one data cell at (col, row) and keeps CreateCell's format2. Numeric typing and
        /// checkmark handling match the other overloads.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int col, int row, string contents)
        {
            Cell cell = CreateCell(contents, true);
            if (!contents.StartsWith("+"))
            {
                double val2;
                if (double.TryParse(contents, out val2))
                    cell.Type = CellType.Number;
            }

            if (contents == "!!checkmark-False!!")
            {
                cell.Value = "";
            } else if (contents == "!!checkmark-True!!")
            {
                cell.Format.Font.Name = "Wingdings";
                cell.Value = "ü";
            }

            sheet[col, row] = cell;
        }

        #endregion
    }
}
