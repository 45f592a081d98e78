/*
 * Builds an Excel workbook that reports, for each scanned computer, the sensitive data found on
 * it, its missing critical patches, its anti-virus and anti-spyware state, and an estimated breach
 * liability. GenerateAssessmentDocument adds up PII file and card entry counts to choose between a
 * detailed mode and a large-data mode. It then builds a RiskData, whose constructor turns
 * assessment data into ComputerDetail rows, each with CardDetail entries. It writes four sheets
 * from that object in a fixed order and saves them to the output stream. The thread culture is
 * switched to the assessment's culture while the workbook is built. If the detailed mode runs out
 * of memory, one retry is made in large-data mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Microsoft.Win32;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using static NetworkAssessment.SQLite.Data.AssessmentData;

namespace NetworkAssessment.Reports.SecurityAssessmentReports;


public class DataBreachLiabilityReportExcel
{
    /// <summary>
    /// Adds to the caller's counter the number of detected values across every file and data type,
    /// except values under the "DOB" key. The counter is increased, not reset, so callers start it
    /// at zero. Example: file A holding {Visa: 3 values, DOB: 2 values} and file B holding {SSN: 1
    /// value} add 4.
    /// </summary>
    public static void AddValuesToSensitiveDataCount(SortedDictionary<string, System.Collections.Generic.SortedDictionary<string, List<String>>> sensitiveData, ref int _iSensitiveDataCount)
    {
        foreach (SortedDictionary<string, List<string>> pii_types in sensitiveData.Values)
        {
            foreach (KeyValuePair<string, List<string>> kvp in pii_types)
            {
                // Ordinal, case-sensitive comparison, so only a key spelled exactly "DOB" is left
                // out of the count.
                if (!kvp.Key.Equals("DOB"))
                {
                    _iSensitiveDataCount += kvp.Value.Count;
                }
            }
        }

        
    }
    
    /// <summary>
    /// Resource category passed to IL8NHelper._getstring for every localized label in this class.
    /// </summary>
    private static string category = "DataBreach";
    
    /// <summary>
    /// Holds the report totals and one ComputerDetail per computer. The four-argument constructor
    /// works per detected value. The six-argument constructor works from database-wide counts and
    /// per-file data, which is what large-data mode uses.
    /// </summary>
    public class RiskData
    {
        public long SensitiveDataTotal
        {
            get;
            private set;
        }
        public decimal PotentialLiabilityTotal
        { 
            get;
            private set;
        }

        public List<ComputerDetail> ComputerDetails
        {
            get;
            private set;
        }

        /// <summary>
        /// Visits each computer from GetSortedComputersDataBreach in key order. For each one it
        /// counts that computer's non-DOB values, prices them with ComputeLiability and adds both
        /// to the totals, so each total equals the sum of its rows.
        /// </summary>
        public RiskData(ReportTheme theme, AssessmentData data, string[] savedservices, NetworkAssessment.Issue.ReportParameterCollection reportParameterCollection )
        {
            // Computer name mapped to id; because the dictionary is sorted, report rows come out
            // in name order.
            SortedDictionary<string, int> computers = data.GetSortedComputersDataBreach(true);
            // Missing critical patch counts keyed by IP address string; they are matched against
            // each computer's addresses below.
            Dictionary<string, int> missing_patches = DataBreachLiabilityUtil.GetMissingCriticalPatchesSummaryDictionary(data);
            List<IssueDetail> issuedetails = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, null, null, savedservices, reportParameterCollection);
            // Any computer id in this list gets AntivirusAntyspy set to false.
            List<int> id_without_av_and_as = DataBreachLiabilityUtil.GetComputerIdsWithoutAntiVirusAndAntiSpyware(issuedetails);


            SensitiveDataTotal = 0;
            PotentialLiabilityTotal = 0;
            // Every computer gets a row, even one with no sensitive data, whose count and
            // liability then come from a zero count.
            ComputerDetails = new List<ComputerDetail>(computers.Count);

            foreach (KeyValuePair<string, int> kvp in computers)
            {
                string computerName = kvp.Key;
                int computerId = kvp.Value;
                global::NetworkAssessment.Computer c = data.GetComputerDetails(computerId, ComputerParts.Nics | ComputerParts.Base);

                System.Collections.Generic.SortedDictionary<string, System.Collections.Generic.SortedDictionary<string, List<string>>> sensitive_files = 
                data.GetSensitiveDataForComputerId(computerId);

                int sensitive_data_count = 0;

                // A fresh zero counter for each computer keeps the per-row count limited to that
                // computer's own values.
                AddValuesToSensitiveDataCount(sensitive_files, ref sensitive_data_count);
            

                SensitiveDataTotal += sensitive_data_count;

                // Liability is computed per computer from its count and the theme. The total is
                // the plain sum of these per-row figures.
                decimal potential_liability = DataBreachLiabilityUtil.ComputeLiability(sensitive_data_count, theme);
                PotentialLiabilityTotal += potential_liability;
                int missing_critical_patches_count = 0;
                // A null address list becomes an empty string. Splitting that yields one empty
                // entry, which adds patches only if the summary has an empty-string key.
                string ip_address_string = c.IpAddresses ?? "";
                foreach (string ipaddress in ip_address_string.Split(','))
                {
                    if (missing_patches.ContainsKey(ipaddress))
                    {
                        missing_critical_patches_count += missing_patches[ipaddress];
                    }
                }

                var AV_Security_Centers = new List<SecurityCenter>();
                var AS_Security_Centers = new List<SecurityCenter>();
                var FW_Security_Centers = new List<SecurityCenter>();
                var UAC_Security_Centers = new List<SecurityCenter>();
                // The call fills four lists. Only the first anti-virus and the first anti-spyware
                // entries feed the row.
                data.GetEndpointSoftware(computerId, ref AV_Security_Centers, ref AS_Security_Centers, ref FW_Security_Centers, ref UAC_Security_Centers, savedservices);
                

                List<CardDetail> carddetails = new List<CardDetail>();

                foreach(string filename in sensitive_files.Keys)
                {
                    SortedDictionary<string, List<string>> card_types = sensitive_files[filename];
                    // Last-modified is looked up once per file and shared by every value found in
                    // that file.
                    string last_modified = data.GetSensitiveDataFileLastModified(computerId, filename);    
                    foreach (string cardtype in card_types.Keys) {
                        // One CardDetail per detected value, including DOB values. The details
                        // sheet filters DOB rows out when writing.
                        carddetails.AddRange(card_types[cardtype].Select(cd => new CardDetail{ CardType = cardtype, Detail = cd, FileLocation = filename, FileModified = last_modified}));
                    }
                }
                
                // Each AV/AS flag is true only when its first entry's string equals "true",
                // compared case-insensitively. When no entry exists, the name is empty and the
                // flags are false.
                ComputerDetails.Add(new()
                {
                    Computer = computerName,
                    IPAddress = ip_address_string,
                    SensitiveDataCount = sensitive_data_count,

                    PotentialLiability = potential_liability,
                    MissingPatches = missing_critical_patches_count,
                    AntivirusAntyspy = !(id_without_av_and_as.Contains(computerId)),
                    AVName = AV_Security_Centers.Count > 0 ? AV_Security_Centers.FirstOrDefault().Name: "",
                    AVEnable  = AV_Security_Centers.Count > 0 ? "true".EqualsIgnoreCase(AV_Security_Centers.FirstOrDefault().IsEnabled) : false,
                    AVCurrent = AV_Security_Centers.Count > 0 ? "true".EqualsIgnoreCase(AV_Security_Centers.FirstOrDefault().UpToDate) : false,
                    ASName = AS_Security_Centers.Count > 0 ? AS_Security_Centers.FirstOrDefault().Name: "",
                    ASEnable = AS_Security_Centers.Count > 0 ? "true".EqualsIgnoreCase(AS_Security_Centers.FirstOrDefault().IsEnabled) : false,
                    ASCurrent = AS_Security_Centers.Count > 0 ? "true".EqualsIgnoreCase(AS_Security_Centers.FirstOrDefault().UpToDate) : false,


                    OS = c.Os?.Caption ,
                    CardDetails = carddetails
                });
                
                
            }
        }

        // DOB is excluded and counts total across computers
        public RiskData(ReportTheme theme, AssessmentData data, string[] savedservices, NetworkAssessment.Issue.ReportParameterCollection reportParameterCollection, long cardEntriesCount, SortedDictionary<int, SortedDictionary<string, List<string>>> computerIdsAndFilenamesAndPiiTypes)
        {
            // Unlike the per-computer constructor, the totals here come from database-wide figures
            // rather than row sums. The computer list, patch summary and AV/AS id list are still
            // gathered the same way.
            SortedDictionary<string, int> computers = data.GetSortedComputersDataBreach(true);
            Dictionary<string, int> missing_patches = DataBreachLiabilityUtil.GetMissingCriticalPatchesSummaryDictionary(data);
            List<IssueDetail> issuedetails = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, null, null, savedservices, reportParameterCollection);
            List<int> id_without_av_and_as = DataBreachLiabilityUtil.GetComputerIdsWithoutAntiVirusAndAntiSpyware(issuedetails);


            SensitiveDataTotal = 0;
            PotentialLiabilityTotal = 0;

            long pii_file_count_exc_dob = data.GetPiiFilesCountExceptDOB();
            // Example: 1,500,000 PII files excluding DOB plus 700,000 card entries gives a
            // SensitiveDataTotal of 2,200,000.
            long sensitive_data_count = pii_file_count_exc_dob + cardEntriesCount;

            SensitiveDataTotal = sensitive_data_count;

            // Total liability is computed once for the whole assessment. The helpers below split
            // it across computers.
            PotentialLiabilityTotal = DataBreachLiabilityUtil.GetPotentialLiabilityTotalMonetaryValue(data, theme);


            long sensTotal = 0;
            // sensTotal is filled by reference here and then passed to the next two calls, so this
            // call has to run first.
            SortedDictionary<int, SortedDictionary<string, int>> computerIdsAndSensitiveDataFileScoringDict = 
                DataBreachLiabilityReport2.GetComputerIdsAndSensitiveDataFileScoringDict(ref sensTotal, computerIdsAndFilenamesAndPiiTypes);
            SortedDictionary<int, SortedDictionary<string,decimal>> computerIdsAndSensitiveDataFilePartialMoneyLiabilityDict = 
                DataBreachLiabilityReport2.GetComputerIdsAndSensitiveDataFilePartialMoneyLiabilityDict(sensTotal, 
                    computerIdsAndFilenamesAndPiiTypes, PotentialLiabilityTotal);
            // Per-computer share of PotentialLiabilityTotal, worked out from sensTotal and each
            // computer's files and PII types.
            SortedDictionary<int, decimal> computerIdsAndComputerPartialMoneyLiabilityDict =
                DataBreachLiabilityReport2.GetComputerIdsAndComputerPartialMoneyLiabilityDict(sensTotal, 
                    computerIdsAndFilenamesAndPiiTypes, PotentialLiabilityTotal);


            ComputerDetails = new List<ComputerDetail>(computers.Count);


            foreach (KeyValuePair<string, int> kvp in computers)
            {
                string computerName = kvp.Key;
                int computerId = kvp.Value;
                global::NetworkAssessment.Computer c = data.GetComputerDetails(computerId, ComputerParts.Nics | ComputerParts.Base);


                int missing_critical_patches_count = 0;
                string ip_address_string = c.IpAddresses ?? "";
                foreach (string ipaddress in ip_address_string.Split(','))
                {
                    if (missing_patches.ContainsKey(ipaddress))
                    {
                        missing_critical_patches_count += missing_patches[ipaddress];
                    }
                }

                var AV_Security_Centers = new List<SecurityCenter>();
                var AS_Security_Centers = new List<SecurityCenter>();
                var FW_Security_Centers = new List<SecurityCenter>();
                var UAC_Security_Centers = new List<SecurityCenter>();
                data.GetEndpointSoftware(computerId, ref AV_Security_Centers, ref AS_Security_Centers, ref FW_Security_Centers, ref UAC_Security_Centers, savedservices);
                

                List<CardDetail> carddetails = new List<CardDetail>();

                
                int pii_files_count = 0;
                SortedDictionary<string, List<string>> file_names = new SortedDictionary<string, List<string>>();
                // A computer with no entry in the map gets zero files, no detail rows and, unless
                // the liability map has it, zero liability.
                if (computerIdsAndFilenamesAndPiiTypes.ContainsKey(computerId))
                {
                    
                    file_names = computerIdsAndFilenamesAndPiiTypes[computerId];
                    pii_files_count = file_names.Keys.Count;
                }
                decimal liability = 0;
                if (computerIdsAndComputerPartialMoneyLiabilityDict.ContainsKey(computerId))
                {
                    liability = computerIdsAndComputerPartialMoneyLiabilityDict[computerId];
                }
                foreach (KeyValuePair<string, List<string>> kvp2 in file_names)
                {
                    string filename = kvp2.Key;
                    List<string> pii_types_list = kvp2.Value;
                    // Sorting happens in place, so the lists inside the caller's dictionary end up
                    // sorted as well.
                    pii_types_list.Sort();
                    // One detail row per file with its types joined. Example: ["SSN", "DOB",
                    // "Visa"] becomes "DOB, SSN, Visa". Individual values are not loaded on this
                    // path, so Detail stays empty.
                    string types_delim_comma = string.Join(", ", pii_types_list);

                    CardDetail card = new CardDetail();
                    card.CardType = types_delim_comma;
                    card.Detail = "";
                    card.FileLocation = filename;
                    card.FileModified = data.GetSensitiveDataFileLastModified(computerId, filename);
                    carddetails.Add(card);
                }
                
                
                // In this mode the sheets show SensitiveDataFiles in column E instead of
                // SensitiveDataCount.
                ComputerDetails.Add(new()
                {
                    Computer = computerName,
                    IPAddress = ip_address_string,
                    SensitiveDataCount = 0,
                    SensitiveDataFiles = pii_files_count,
                    PotentialLiability = liability,
                    MissingPatches = missing_critical_patches_count,
                    AntivirusAntyspy = !(id_without_av_and_as.Contains(computerId)),
                    AVName = AV_Security_Centers.Count > 0 ? AV_Security_Centers.FirstOrDefault().Name: "",
                    AVEnable  = AV_Security_Centers.Count > 0 ? "true".EqualsIgnoreCase(AV_Security_Centers.FirstOrDefault().IsEnabled) : false,
                    AVCurrent = AV_Security_Centers.Count > 0 ? "true".EqualsIgnoreCase(AV_Security_Centers.FirstOrDefault().UpToDate) : false,
                    ASName = AS_Security_Centers.Count > 0 ? AS_Security_Centers.FirstOrDefault().Name: "",
                    ASEnable = AS_Security_Centers.Count > 0 ? "true".EqualsIgnoreCase(AS_Security_Centers.FirstOrDefault().IsEnabled) : false,
                    ASCurrent = AS_Security_Centers.Count > 0 ? "true".EqualsIgnoreCase(AS_Security_Centers.FirstOrDefault().UpToDate) : false,
                    OS = c.Os?.Caption ,
                    CardDetails = carddetails
                });
                
                
            }
        }

        
    }

    /// <summary>
    /// One computer's row data, shared by the scan summary, potential liability and sensitive data
    /// details sheets.
    /// </summary>
    public class ComputerDetail
    {
        public string Computer
        {
            get; set;
        }
        public string IPAddress
        {
            get; set;
        }
        public int MissingPatches
        {
            get; set;
        }

        /// <summary>
        /// True unless the computer's id was listed as lacking both anti-virus and anti-spyware;
        /// written as "X" when true.
        /// </summary>
        public bool AntivirusAntyspy
        {
            get; set;
        }

        public int SensitiveDataCount
        {
            get; set;
        }

        /// <summary>
        /// Number of distinct files holding sensitive data. Only the large-data constructor sets
        /// it.
        /// </summary>
        public int SensitiveDataFiles
        {
            get; set;
        }

        public decimal PotentialLiability { get; set; }

        public List<CardDetail> CardDetails { get; set; }

        public string OS { get; internal set; }
        public string AVName { get; internal set; }
        public bool AVEnable { get; internal set; }
        public bool AVCurrent { get; internal set; }
        public string ASName { get; internal set; }
        public bool ASEnable { get; internal set; }
        public bool ASCurrent { get; internal set; }
    }

    /// <summary>
    /// One row of the sensitive data details sheet. CardType holds a single type in detailed mode
    /// and a comma-joined type list in large-data mode.
    /// </summary>
    public class CardDetail
    {
        public string FileLocation { get; set; }
        public string CardType { get; set; }
        public string Detail { get; set; }
        public string FileModified { get; set; }
    }


    /// <summary>
    /// The two symbols that SetWorkbookCurrencyFormat handles with escaped letters instead of
    /// placing them as written.
    /// </summary>
    public static string[] GetCurrencySymbolSpecialCases()
    {
        string[] specialCases = new string[] {"CHF", "RM"};
        return specialCases;
    }

    /// <summary>
    /// Symbols that SetWorkbookCurrencyFormat puts unchanged in front of the number pattern.
    /// </summary>
    public static string[] GetCurrencySymbolRegularCases()
    {
        string[] regularCases = new string[]{"$", "€", "£", "¥", "र", "ZAR", "R", "kr."};
        return regularCases;
    }

    /// <summary>
    /// Adds a master cell format whose number format ID is 1, the ID that currencyformat and bold1
    /// point to. CHF and RM are matched case-insensitively. Other symbols need an exact match in
    /// the regular list. No format is added when none of these cases matches.
    /// </summary>
    public static void SetWorkbookCurrencyFormat(ReportTheme theme, ref Independentsoft.Office.Spreadsheet.Workbook workbook)
    {
        string[] regularCases = GetCurrencySymbolRegularCases();
        if (theme.CurrencySymbol.Equals("CHF", StringComparison.InvariantCultureIgnoreCase))
        {
            MasterCellFormat currencyFormat = new Independentsoft.Office.Spreadsheet.Styles.MasterCellFormat();
            // In Excel format codes H is an hour code, so it is escaped; the C# literal produces
            // C\HF.
            currencyFormat.NumberFormat = new NumberFormat(1, "C\\HF #,##0.00");
            workbook.Styles.MasterCellFormats.Add(currencyFormat);
        }
        else if (theme.CurrencySymbol.Equals("RM", StringComparison.InvariantCultureIgnoreCase))
        {
            MasterCellFormat currencyFormat = new Independentsoft.Office.Spreadsheet.Styles.MasterCellFormat();
            // M is a month/minute code in Excel format codes, so it is escaped as R\M.
            currencyFormat.NumberFormat = new NumberFormat(1, "R\\M #,##0.00");
            workbook.Styles.MasterCellFormats.Add(currencyFormat);
        }
        else if (regularCases.Contains(theme.CurrencySymbol))
        {
            MasterCellFormat currencyFormat = new Independentsoft.Office.Spreadsheet.Styles.MasterCellFormat();
            // Example: with "$", a value of 1234.5 displays as "$ 1,234.50".
            currencyFormat.NumberFormat = new NumberFormat(1, theme.CurrencySymbol + " #,##0.00");
            workbook.Styles.MasterCellFormats.Add(currencyFormat);
        }
        
    }
    
    /// <summary>
    /// XML namespace of the WordprocessingML main document part.
    /// </summary>
    public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>
    /// Buffers the whole workbook in a MemoryStream and returns its bytes. A MemoryStream is
    /// seekable, so the SetLength call in the retry path works on it.
    /// </summary>
    public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, string[] savedServices, NetworkAssessment.Issue.ReportParameterCollection reportParameterCollection)
    {
        var ms = new MemoryStream();
        GenerateAssessmentDocument(theme, reportStyle, data, ms, savedServices, reportParameterCollection);
        return ms.ToArray();
    }
    
    public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, Stream outStream, string[] savedservices, NetworkAssessment.Issue.ReportParameterCollection reportParameterCollection)
    {

        
        bool useLargeDataAlternateOutput = false;
        long cardcount = 0;

        // Above 2,000,000 combined entries, large-data mode is chosen before any work starts.
        // Example: 1,800,000 PII files plus 300,000 card entries is 2,100,000, which selects
        // large-data mode. A total of exactly 2,000,000 stays in detailed mode.
        const long LARGE_CUTOFF = 2000000;

        long pii_files_count = data.GetPiiFilesCount();
        cardcount = data.GetCardPanFilesEntriesCount();
        long sensitive_data_count_total = pii_files_count + cardcount;
        if (sensitive_data_count_total > LARGE_CUTOFF)
        {
            useLargeDataAlternateOutput = true;
        }

        // The caller's culture is saved so it can be restored after the loop.
        System.Globalization.CultureInfo in_curCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
        

        // The assessment's culture, or en-US when none is stored, applies to formatting done on
        // this thread while the workbook is built.
        if (string.IsNullOrEmpty(data.culture))
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        else
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

        // Cell format that refers to the currency number format registered by
        // SetWorkbookCurrencyFormat.
        CellFormat currencyformat = new CellFormat();
        currencyformat.NumberFormatID = 1;

        // bold1 uses the currency format at 12pt bold for the total liability. bold2 is 14pt bold
        // for the title, labels and sensitive data count.
        CellFormat bold1 = new CellFormat();
        bold1.NumberFormatID = 1;
        bold1.Font = new Font();
        bold1.Font.Size = 12;
        bold1.Font.Bold = true;

        CellFormat bold2 = new CellFormat();
        bold2.ApplyFont = true;
        bold2.Font = new Font();
        bold2.Font.Size = 14;
        bold2.Font.Bold = true;


        // The loop runs at most twice: a first pass, then one retry in large-data mode after an
        // OutOfMemoryException. Every other outcome reaches the break at the end.
        int repeat = 0;
        while (repeat < 2)
        {
            repeat++;
            RiskData rd;

            // RiskData is rebuilt on each pass, so a retry after switching modes uses the
            // six-argument constructor.
            if (useLargeDataAlternateOutput)
            {
                var computerIdsAndSensitiveDataFilenamesAndTypes = data.GetComputerIdsAndSensitiveDataFilenamesAndTypes(false);
                rd = new(theme, data, savedservices, reportParameterCollection, cardcount, computerIdsAndSensitiveDataFilenamesAndTypes);
            } else
            {
                rd = new(theme, data, savedservices, reportParameterCollection);
            }
            

            // A new workbook on each pass means nothing from a failed attempt carries over.
            Workbook workbook = new Workbook();
            SetWorkbookCurrencyFormat(theme, ref workbook);
            try
            {
            Worksheet worksheet = new Worksheet();
            worksheet["A1"] = new Cell(IL8NHelper._getstring(category, "S4", "Risk Summary"));
            worksheet["A1"].Format = bold2;
            worksheet["B3"] = new Cell(IL8NHelper._getstring(category, "S10", "Sensitive Data Count"));
            worksheet["B3"].Format = bold2;
            // The count is stored as a float, which represents whole numbers exactly only up to
            // 16,777,216.
            worksheet["C3"] = new Cell((float)rd.SensitiveDataTotal);
            worksheet["C3"].Format = bold2;
            worksheet["B5"] = new Cell(IL8NHelper._getstring(category, "S5", "Total Potential Liability"));
            worksheet["B5"].Format = bold2;
            worksheet["C5"] = new Cell((double)rd.PotentialLiabilityTotal);
            worksheet["C5"].Format = bold1;
            ((Independentsoft.Office.Spreadsheet.Sheet)worksheet).Name = IL8NHelper._getstring(category, "S4", "Risk Summary");
            Column column = new Column();
            column.FirstColumn = 1;
            column.LastColumn = 3;
            column.Width = 25;
            worksheet.Columns.Add(column);


            workbook.Sheets.Add(worksheet);

            Worksheet worksheet2 = new Worksheet();
            worksheet2["A1"] = new Cell(IL8NHelper._getstring(category, "S6", "Computer"));
            worksheet2["B1"] = new Cell(IL8NHelper._getstring(category, "S7", "IP Address"));
            worksheet2["C1"] = new Cell(IL8NHelper._getstring(category, "S8", "Missing Critical Patches"));
            worksheet2["D1"] = new Cell(IL8NHelper._getstring(category, "S9", "Anti-virus/ Anti-spyware"));
            // In large-data mode, column E shows the number of files rather than the number of
            // values.
            if (!useLargeDataAlternateOutput)
            {
                worksheet2["E1"] = new Cell(IL8NHelper._getstring(category, "S10", "Sensitive Data Count"));
                worksheet2["F1"] = new Cell(IL8NHelper._getstring(category, "S33", "Potential Liability") + " (" + theme.CurrencySymbol + ")");
            } else
            {
                worksheet2["E1"] = new Cell(IL8NHelper._getstring(category, "S52", "Sensitive Data Files"));
                worksheet2["F1"] = new Cell(IL8NHelper._getstring(category, "S33", "Potential Liability") + " (" + theme.CurrencySymbol + ")");
            }
            int rowindex = 2;


            // One row per computer in RiskData order, starting under the header at row 2.
            foreach (ComputerDetail cd in rd.ComputerDetails)
            {
                worksheet2["A" + rowindex.ToString()] = new Cell(cd.Computer);
                worksheet2["B" + rowindex.ToString()] = new Cell(cd.IPAddress);
                worksheet2["C" + rowindex.ToString()] = new Cell(cd.MissingPatches);
                worksheet2["D" + rowindex.ToString()] = new Cell(cd.AntivirusAntyspy ? "X" : "");
                if (!useLargeDataAlternateOutput)
                {
                    worksheet2["E" + rowindex.ToString()] = new Cell(cd.SensitiveDataCount);
                } else
                {
                    worksheet2["E" + rowindex.ToString()] = new Cell(cd.SensitiveDataFiles);
                }
                worksheet2["F" + rowindex.ToString()] = new Cell((double)cd.PotentialLiability);
                worksheet2["F" + rowindex.ToString()].Format = currencyformat;
                rowindex++;
            }

            // The filter covers the header and the data rows. With no computers, rowindex stays at
            // 2 and the range is A1:F1.
            worksheet2.AutoFilter = new AutoFilter("A1:F" + (rowindex - 1).ToString());
            
            // Column A is 25 wide, B is 50 to fit comma-separated address lists, and C through F
            // are 25.
            column = new Column();
            column.FirstColumn = 1;
            column.LastColumn = 1;
            column.Width = 25;
            worksheet2.Columns.Add(column);
            column = new Column();
            column.FirstColumn = 2;
            column.LastColumn = 2;
            column.Width = 50;
            worksheet2.Columns.Add(column);
            column = new Column();
            column.FirstColumn = 3;
            column.LastColumn = 6;
            column.Width = 25;
            worksheet2.Columns.Add(column);
            ((Independentsoft.Office.Spreadsheet.Sheet)worksheet2).Name = IL8NHelper._getstring(category, "S41", "Scan Summary");
            
            workbook.Sheets.Add(worksheet2);
            // The sheets end up in this order: Risk Summary, Scan Summary, Potential Liability,
            // Sensitive Data Details.
            AddPotentialLiabilitySheet(ref workbook, useLargeDataAlternateOutput, theme, rd, currencyformat);

            Worksheet worksheet3 = new Worksheet();
            worksheet3["A1"] = new Cell(IL8NHelper._getstring(category, "S6", "Computer"));
            worksheet3["B1"] = new Cell(IL8NHelper._getstring(category, "S24", "Operating System"));
            worksheet3["C1"] = new Cell(IL8NHelper._getstring(category, "S7", "IP Address"));
            worksheet3["D1"] = new Cell(IL8NHelper._getstring(category, "S46", "Anti-virus Name"));
            worksheet3["E1"] = new Cell(IL8NHelper._getstring(category, "S47", "Anti-virus Enabled"));
            worksheet3["F1"] = new Cell(IL8NHelper._getstring(category, "S48", "Anti-virus Current"));
            worksheet3["G1"] = new Cell(IL8NHelper._getstring(category, "S49", "Anti-spyware Name"));
            worksheet3["H1"] = new Cell(IL8NHelper._getstring(category, "S50", "Anti-spyware Enabled"));
            worksheet3["I1"] = new Cell(IL8NHelper._getstring(category, "S42", "Anti-spyware Current"));
            worksheet3["J1"] = new Cell(IL8NHelper._getstring(category, "S43", "File Location"));
            worksheet3["K1"] = new Cell(IL8NHelper._getstring(category, "S53", "File Last Modified"));
            worksheet3["L1"] = new Cell(IL8NHelper._getstring(category, "S44", "Detected Data Type"));
            // Column M, which holds individual values, exists only in detailed mode.
            if (!useLargeDataAlternateOutput)
            {
                worksheet3["M1"] = new Cell(IL8NHelper._getstring(category, "S45", "Card Details"));
            }
            
            rowindex = 2;

            // Writes one row per CardDetail and repeats the computer's columns on each row.
            foreach (ComputerDetail cd in rd.ComputerDetails)
            {
                foreach (CardDetail card in cd.CardDetails)
                {
                    // In detailed mode every DOB value is skipped. In large-data mode only a file
                    // whose sole type is DOB matches, because CardType there is the joined list;
                    // "DOB, SSN" is still written.
                    if (card.CardType.Equals("DOB"))
                    {
                        continue; // skip DOB
                    }
                    worksheet3["A" + rowindex.ToString()] = new Cell(cd.Computer);
                    worksheet3["B" + rowindex.ToString()] = new Cell(cd.OS);
                    worksheet3["C" + rowindex.ToString()] = new Cell(cd.IPAddress);
                    worksheet3["D" + rowindex.ToString()] = new Cell(cd.AVName);
                    worksheet3["E" + rowindex.ToString()] = new Cell(cd.AVEnable ? "X" : "");
                    worksheet3["F" + rowindex.ToString()] = new Cell(cd.AVCurrent ? "X" : "");
                    worksheet3["G" + rowindex.ToString()] = new Cell(cd.ASName);
                    worksheet3["H" + rowindex.ToString()] = new Cell(cd.ASEnable ? "X" : "");
                    worksheet3["I" + rowindex.ToString()] = new Cell(cd.ASCurrent ? "X" : "");
                    worksheet3["J" + rowindex.ToString()] = new Cell(card.FileLocation);
                    // The modified date is turned from its stored string into a date cell by
                    // GetDateCell.
                    worksheet3["K" + rowindex.ToString()] = OfficeExcelAPIUtil.GetDateCell(card.FileModified);
                    worksheet3["L" + rowindex.ToString()] = new Cell(card.CardType);
                    if (!useLargeDataAlternateOutput)
                    {
                        worksheet3["M" + rowindex.ToString()] = new Cell(card.Detail);
                    }
                    rowindex++;
                }
            }
            ((Independentsoft.Office.Spreadsheet.Sheet)worksheet3).Name = IL8NHelper._getstring(category, "S15", "Sensitive Data Details");

            column = new Column();
            column.FirstColumn = 1;
            column.LastColumn = 9;
            column.Width = 30;
            worksheet3.Columns.Add(column);
            column = new Column();
            column.FirstColumn = 10;
            column.LastColumn = 12;
            column.Width = 60;
            worksheet3.Columns.Add(column);

            workbook.Sheets.Add(worksheet3);

            // The workbook is cleaned and then set to A4/Letter landscape before saving, so both
            // steps show up in the saved output.
            OfficeApiXlsUtil.CleanWorkbook(workbook);

            
            OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);

            
            workbook.Save(outStream);
            } catch(OutOfMemoryException oome)
            {
                // An out-of-memory error in large-data mode has no further fallback. It is logged
                // and the loop ends without truncating the stream.
                if (useLargeDataAlternateOutput)
                {
                    Console.WriteLine(oome.ToString());
                    break;
                }
                
                // After an out-of-memory error in detailed mode, the stream is truncated so the
                // retry starts from an empty stream, and the next pass uses large-data mode.
                // SetLength needs a seekable stream.
                useLargeDataAlternateOutput = true;
                outStream.SetLength(0);
                continue;
            }
            catch (Exception swallow)
            {
                // Any other exception is written to the console and then reaches the final break.
                // Nothing is rethrown, so the caller gets whatever the stream holds.
                Console.WriteLine(swallow.ToString());
            }

            
            
            break;
        }
        // Restores the culture saved before the loop.
        System.Threading.Thread.CurrentThread.CurrentCulture = in_curCulture;
    }

    
    /// <summary>
    /// Writes the same columns as the scan summary but only for computers with non-zero liability,
    /// and appends the sheet to the given workbook. Example: liabilities of 0, 120.50 and 0 produce
    /// one data row and the filter A1:F2.
    /// </summary>
    public static void AddPotentialLiabilitySheet(ref Independentsoft.Office.Spreadsheet.Workbook workbook, bool useLargeDataAlternateOutput, ReportTheme theme, RiskData rd, CellFormat currencyformat)
    {
        Worksheet worksheet2 = new Worksheet();
            worksheet2["A1"] = new Cell(IL8NHelper._getstring(category, "S6", "Computer"));
            worksheet2["B1"] = new Cell(IL8NHelper._getstring(category, "S7", "IP Address"));
            worksheet2["C1"] = new Cell(IL8NHelper._getstring(category, "S8", "Missing Critical Patches"));
            worksheet2["D1"] = new Cell(IL8NHelper._getstring(category, "S9", "Anti-virus/ Anti-spyware"));
            if (!useLargeDataAlternateOutput)
            {
                worksheet2["E1"] = new Cell(IL8NHelper._getstring(category, "S10", "Sensitive Data Count"));
                worksheet2["F1"] = new Cell(IL8NHelper._getstring(category, "S33", "Potential Liability") + " (" + theme.CurrencySymbol + ")");
            } else
            {
                worksheet2["E1"] = new Cell(IL8NHelper._getstring(category, "S52", "Sensitive Data Files"));
                worksheet2["F1"] = new Cell(IL8NHelper._getstring(category, "S33", "Potential Liability") + " (" + theme.CurrencySymbol + ")");
            }
            int rowindex = 2;


            foreach (ComputerDetail cd in rd.ComputerDetails)
            {

                // Exact decimal comparison: only a liability of exactly zero is left out.
                if (cd.PotentialLiability == 0)
                {
                    continue;
                }

                worksheet2["A" + rowindex.ToString()] = new Cell(cd.Computer);
                worksheet2["B" + rowindex.ToString()] = new Cell(cd.IPAddress);
                worksheet2["C" + rowindex.ToString()] = new Cell(cd.MissingPatches);
                worksheet2["D" + rowindex.ToString()] = new Cell(cd.AntivirusAntyspy ? "X" : "");
                if (!useLargeDataAlternateOutput)
                {
                    worksheet2["E" + rowindex.ToString()] = new Cell(cd.SensitiveDataCount);
                } else
                {
                    worksheet2["E" + rowindex.ToString()] = new Cell(cd.SensitiveDataFiles);
                }
                worksheet2["F" + rowindex.ToString()] = new Cell((double)cd.PotentialLiability);
                worksheet2["F" + rowindex.ToString()].Format = currencyformat;
                rowindex++;
            }

            // When every computer has zero liability, the filter covers only the header, A1:F1.
            worksheet2.AutoFilter = new AutoFilter("A1:F" + (rowindex - 1).ToString());
            
            Column column = new Column();
            column.FirstColumn = 1;
            column.LastColumn = 1;
            column.Width = 25;
            worksheet2.Columns.Add(column);
            column = new Column();
            column.FirstColumn = 2;
            column.LastColumn = 2;
            column.Width = 50;
            worksheet2.Columns.Add(column);
            column = new Column();
            column.FirstColumn = 3;
            column.LastColumn = 6;
            column.Width = 25;
            worksheet2.Columns.Add(column);
            ((Independentsoft.Office.Spreadsheet.Sheet)worksheet2).Name = IL8NHelper._getstring(category, "S33", "Potential Liability");
            
            workbook.Sheets.Add(worksheet2);
    }
}
