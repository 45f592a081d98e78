namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    using System.IO;
    using System.Linq;
    using Independentsoft.Office.Spreadsheet;
    using Independentsoft.Office.Spreadsheet.Styles;
    using Newtonsoft.Json.Linq;
    using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
    using NetworkAssessment.Reports.Util.Excel;

    /// <summary>
    /// Evidence report for Compliance Manager GRC.
    /// </summary>
    public class EvidenceComplianceReport {
        /// <summary>
        /// JSON object we received for evidence data.
        /// </summary>
        private EvidenceCollection EvidenceData { get; }

        /// <summary>
        /// Product for which evidence was collected.
        /// </summary>
        private K1Product EvidenceProduct { get; }

        private readonly ExcelTableIdTracker tableIdTracker;

        /// <summary>
        /// Constructs a compliance report worksheet.
        /// </summary>
        /// <param name="evidenceDataJson"> evidence data collection. </param>
        /// <param name="product"> product for which evidence was collected. </param>
        public EvidenceComplianceReport(JToken evidenceDataJson, K1Product product) {
            EvidenceData = evidenceDataJson.ToObject<EvidenceCollection>();
            EvidenceProduct = product;
            Book = new Workbook();
            tableIdTracker = new ExcelTableIdTracker();
        }

        #region Excel Styles

        /// <summary>
        /// Workbook for the evidence report.
        /// </summary>
        /// <value> Evidence report as an Excel Workbook. </value>
        private Workbook Book { get; }

        /// <summary>
        /// Holds a collection of standard header and cell formats for Excel worksheets.
        /// </summary>
        private readonly StandardExcelFormats Formats = new StandardExcelFormats();

        /// <summary>
        /// Title format.
        /// </summary>
        private readonly CellFormat titleFormat = new CellFormat() {
            Font = new Font() {
                Size = 20,
                Bold = true
            },
        };

        /// <summary>
        /// Bold format.
        /// </summary>
        private readonly CellFormat boldFormat = new CellFormat() {
            Font = new Font() {
                Bold = true
            },
        };
        #endregion

        /// <summary>
        /// Returns the bytes of a generated evidence report XLS file.
        /// </summary>
        /// <returns> bytes for the report file. </returns>
        public byte[] GenerateReport() {
            CreateSummaryWorksheet();
            CreateDetailWorksheet();

            MemoryStream reportStream = new MemoryStream();
            Book.Save(reportStream);
            return reportStream.ToArray();
        }

        /// <summary>
        /// Creates the Summary worksheet.
        /// </summary>
        private void CreateSummaryWorksheet() {
            Worksheet sheet = new Worksheet("Summary");
            WorksheetHelper wsHelper = new WorksheetHelper(sheet);

            AddRow(sheet, 25);
            AddRow(sheet, 26);

            // Write title
            wsHelper.WriteCell(new Cell($"{EvidenceProduct.Name} {EvidenceData.EvidenceType.Name}"), titleFormat);
            wsHelper.Newline(2);
            
            // Write evidence type name
            wsHelper.WriteCell(new Cell("Evidence Type Name"), boldFormat);
            wsHelper.Newline(1);

            wsHelper.WriteCell(new Cell(EvidenceData.EvidenceType.Name));
            wsHelper.Newline(1);

            // Write current coverage
            wsHelper.WriteCell(new Cell("Current Coverage"), boldFormat);
            wsHelper.Newline(1);

            wsHelper.WriteCell(new Cell(EvidenceData.Evidence.CurrentCoverage));
            wsHelper.Newline(1);

            // Write total coverage
            wsHelper.WriteCell(new Cell("Total Coverage"), boldFormat);
            wsHelper.Newline(1);

            wsHelper.WriteCell(new Cell(EvidenceData.Evidence.TotalCoverage));
            wsHelper.Newline(2);

            AddMetricTable(wsHelper);

            Book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Draws the metric table on the provided worksheet helper.
        /// </summary>
        /// <param name="wsHelper"> the worksheet helper to use to draw the table. </param>
        private void AddMetricTable(WorksheetHelper wsHelper) {
            // Combine the metric type data with the evidence metric data
            var joinedMetricData = EvidenceData.EvidenceMetricType.Select(x => 
                new EvidenceMetric {
                    Name = x.Name,
                    Description = x.Description,
                    Value = EvidenceData.EvidenceMetric.FirstOrDefault(y => y.K1EvidenceMetricTypeId == x.Id).Value.ToString()
                });

            // Write data to evidence metrics table
            var evidenceMetricTableHelper = new ExcelTableHelper<EvidenceMetric>(tableIdTracker)
                .WithHeaderFormat(Formats.HeaderFormat)
                .WithRowFormat(Formats.RowFormat, Formats.AltRowFormat)
                .AddColumn(new ExcelTableHelper<EvidenceMetric>.Column {
                    Header = "Evidence Metric Name",
                    Width = 47,
                    Selector = (EvidenceMetric metric) => metric.Name
                })
                .AddColumn(new ExcelTableHelper<EvidenceMetric>.Column {
                    Header = "Evidence Metric Description",
                    Width = 32,
                    Selector = (EvidenceMetric metric) => metric.Description
                })
                .AddColumn(new ExcelTableHelper<EvidenceMetric>.Column {
                    Header = "Total",
                    Width = 18,
                    Selector = (EvidenceMetric metric) => metric.Value,
                    Type = CellType.Number
                });
            evidenceMetricTableHelper.Write(wsHelper, joinedMetricData);
        }

        /// <summary>
        /// Adds a row with the provided height to the provided worksheet.
        /// </summary>
        /// <param name="sheet"> sheet to add a Row to. </param>
        /// <param name="height"> height of the Row to add. </param>
        private static void AddRow(Worksheet sheet, int height) {
            Row row = new Row();
            row.Height = height;
            row.HasCustomHeight = true;
            sheet.Rows.Add(row);
        }

        /// <summary>
        /// Creates a worksheet for each evidence detail type.
        /// </summary>
        private void CreateDetailWorksheet() {
            for (int i = 0; i < EvidenceData.EvidenceDetailType.Count(); ++i) {
                if (EvidenceData.EvidenceDetailType.ElementAt(i) is K1EvidenceDetailType detailType) {
                    var title = OfficeApiXlsUtil.TruncateTo28Chars(detailType.Title);
                    Worksheet sheet = new Worksheet(title);
                    WorksheetHelper wsHelper = new WorksheetHelper(sheet);

                    AddRow(sheet, 25);

                    // Write title
                    wsHelper.WriteCell(new Cell($"{EvidenceProduct.Name} {detailType.Title}"), titleFormat);
                    wsHelper.Newline(3);

                    AddDetailTable(wsHelper, detailType);

                    Book.Sheets.Add(sheet);
                }
            }
        }

        /// <summary>
        /// Draws the evidence details table on to the provided worksheet helper.
        /// </summary>
        /// <param name="wsHelper"> worksheet helper to use to draw the table. </param>
        /// <param name="detailType"> information about the detail entry to render. </param>
        private void AddDetailTable(WorksheetHelper wsHelper, K1EvidenceDetailType detailType) {
            var details = EvidenceData.EvidenceDetail
                .Where(x => x.K1EvidenceDetailTypeId == detailType.Id)
                .Select(x => x.Evidence.ToArray())
                .ToList();
            var evidenceDetailTableHelper = new ExcelTableHelper<string[]>(tableIdTracker)
                .WithHeaderFormat(Formats.HeaderFormat)
                .WithRowFormat(Formats.RowFormat, Formats.AltRowFormat);
            int count = 0;
            foreach (string header in detailType.Headers) {
                int i = count;
                evidenceDetailTableHelper.AddColumn(new ExcelTableHelper<string[]>.Column {
                    Header = header,
                    Width = CMGRCUtil.GetWidth(details, count, header.Length),
                    Selector = (string[] evidence) => string.IsNullOrEmpty(evidence[i]) ? "" : evidence[i]
                });
                count++;
            }

            evidenceDetailTableHelper.Write(wsHelper, details);
        }
    }

    /// <summary>
    /// Datatype for holding the JSON information for the 
    /// list of evidence metric type name and associated
    /// evidence metric values.
    /// </summary>
    internal struct EvidenceMetric {
        /// <summary>
        /// Evidence Metric Name.
        /// </summary>
        /// <value> evidence metric name. </value>
        internal string Name { get; set; }

        /// <summary>
        /// Evidence Metric Value.
        /// </summary>
        /// <value> evidence metric value. </value>
        internal string Value { get; set; }

        /// <summary>
        /// Evidence Metric Description.
        /// </summary>
        /// <value> evidence metric description. </value>
        internal string Description { get; set; }
    }
}
