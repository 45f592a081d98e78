/*
 * Loads a scan result, either an .ndf/.zip file turned into XML or a SQLite database, and shows
 * each computer's WMI and remote-registry access in the grid, with per-domain, non-AD and server
 * totals in the left summary panel. Both loaders pass every computer through AddComputerToTable,
 * which counts it, applies the current radio-button filter and adds a row tagged with its
 * Computer, and they also remember the computer and its info text in computerList. RefreshTable
 * later rebuilds the grid from that dictionary alone, so a filter change does not reread the file.
 * Printing is a page-by-page state machine: ResetPrintValues must run before a print job, and
 * printDocument1_PrintPage resumes from the fields it left behind on the previous page. Saving
 * writes the summary controls' text first and then the grid rows.
 */
using NetworkAssessmentParser;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace DataCollectorGuiV2.ResultSummary
{
    public partial class ResultsSummaryForm : Form
    {
        /// <summary>
        /// Position of the next summary control in summaryPanel; each domain control pushes
        /// summaryY down by summarySpacing, so the third domain lands at y = 4 + 2 × 300 = 604.
        /// </summary>
        int summaryX = 2;
        int summaryY = 4;
        int summarySpacing = 300;

        /// <summary>
        /// Symbol styles for the access columns; they use the Wingdings font so the single
        /// characters written by SetCellSymbol show as symbols rather than letters.
        /// </summary>
        DataGridViewCellStyle greenStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle redStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle blueStyle = new DataGridViewCellStyle();

        /// <summary>
        /// Name of the loaded file, drawn under the title on the first printed page; only the
        /// fallback decrypt path in LoadNdf sets it.
        /// </summary>
        string baseFileName;
        /// <summary>
        /// Index into GeneralSummaryResults.domainSummaryList of the next domain block to print; it
        /// survives between PrintPage calls so a page break resumes at the right domain.
        /// </summary>
        private int domainSummaryIndex = 0;

        /// <summary>
        /// Fonts for the printed report, built in the constructor from the grid's font family.
        /// </summary>
        Font sectionFont;
        Font normalFont;
        Font normalBoldFont;
        Font headerFont;
        Font headerFont2;

        /// <summary>
        /// Print progress carried across PrintPage calls: the next grid row, the page count, which
        /// sections are still to draw and the y position inside the general summary.
        /// ResetPrintValues puts all of them back to their starting values.
        /// </summary>
        int printRow = 0;
        int printPageNum = 0;
        bool printAccessibilitySection = true;
        bool printHeadingSection = true;
        bool printGeneralSection = true;
        int generalSummaryY = 150;
        bool printNonAdSection = true;
        bool printServerSection = true;

        /// <summary>
        /// Shared text layouts for printing: all three center text vertically and trim with an
        /// ellipsis, differing only in horizontal alignment.
        /// </summary>
        StringFormat leftFormat;
        StringFormat rightFormat;
        StringFormat centerFormat;

        /// <summary>
        /// Drag state for moving the borderless window by its top panel or title label.
        /// </summary>
        bool mouseDown;
        Point lastLocation;

        /// <summary>
        /// Static fields initialize in textual order, so dbpwd already holds its value when
        /// extraDbParams concatenates it below; assigning dbpwd later does not change
        /// extraDbParams.
        /// </summary>
        public static string dbpwd = "DB_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// SQLite connection options appended after the Data Source part of the connection string;
        /// this variant carries no Password entry.
        /// </summary>
        public static string extraDbParamsNoPwd = "FailIfMissing=True; Connection Timeout=120;"
            + "Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";


        public static string extraDbParams = "FailIfMissing=True; Connection Timeout=120;"
            + "Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;"
            + "Password=" + dbpwd;

        /// <summary>
        /// Grid row under the last right-click, passed by reference to the hit-test helper; -1
        /// means no row, and contextMenuStrip1_Opening then leaves both search items disabled.
        /// </summary>
        int selectedRow = -1;

        /// <summary>
        /// refreshing stops RefreshTable from running again while a rebuild is under way; fullRadio
        /// and notFullRadio are the filter flags AddComputerToTable reads, and both false means
        /// show all rows.
        /// </summary>
        bool refreshing = false;
        bool fullRadio = false;
        bool notFullRadio = false;

        public ResultsSummaryForm()
        {
            // InitializeComponent must run first, because the lines below read the Icon, the Text
            // and dgv.Font it sets up.
            InitializeComponent();
            
            // The form has no system border, so the icon and caption are copied into the custom
            // title bar.
            this.iconPictureBox.Image = (Image)this.Icon.ToBitmap();
            titleLabel.Text = this.Text;

            greenStyle.ForeColor = Color.DarkGreen;
            greenStyle.Font = new Font("Wingdings", 20);
            greenStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            redStyle.ForeColor = Color.DarkRed;
            redStyle.Font = new Font("Wingdings", 20);
            redStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            blueStyle.ForeColor = Color.DarkBlue;
            blueStyle.Font = new Font("Wingdings", 12);
            blueStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            leftFormat = new StringFormat();
            leftFormat.Alignment = StringAlignment.Near;
            leftFormat.LineAlignment = StringAlignment.Center;
            leftFormat.Trimming = StringTrimming.EllipsisCharacter;

            rightFormat = new StringFormat();
            rightFormat.Alignment = StringAlignment.Far;
            rightFormat.LineAlignment = StringAlignment.Center;
            rightFormat.Trimming = StringTrimming.EllipsisCharacter;

            centerFormat = new StringFormat();
            centerFormat.Alignment = StringAlignment.Center;
            centerFormat.LineAlignment = StringAlignment.Center;
            centerFormat.Trimming = StringTrimming.EllipsisCharacter;

            sectionFont = new Font(dgv.Font.FontFamily.Name, 12, FontStyle.Bold);
            headerFont = new Font(dgv.Font.FontFamily.Name, 12, FontStyle.Bold);
            headerFont2 = new Font(dgv.Font.FontFamily.Name, 10, FontStyle.Italic);
            normalBoldFont = new Font(dgv.Font.FontFamily.Name, 10, FontStyle.Bold);
            normalFont = new Font(dgv.Font.FontFamily.Name, 10, FontStyle.Regular);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Swaps only the displayed value: a case-insensitive "yes" or "no" becomes a single
        /// Wingdings symbol in the green or red style, and any other text or a non-string value is
        /// left as it is. The cell's stored value stays "yes" or "no", which is what CloneDgv
        /// copies for printing.
        /// </summary>
        private void SetCellSymbol(DataGridViewCell cell, DataGridViewCellFormattingEventArgs e)
        {
            string val = e.Value as string;

            if (val == null)
                return;

            switch (val.ToLower())
            {
                case "yes":
                    e.Value = "ü";
                    cell.Style = greenStyle;
                    break;
                case "no":
                    e.Value = "û";
                    cell.Style = redStyle;
                    break;
            }
        }

        /// <summary>
        /// Applies the symbol substitution only to the three access columns, chosen by column name,
        /// so renaming those columns in the designer turns the symbols off. Any exception from the
        /// cell lookup is swallowed and the value is shown unchanged.
        /// </summary>
        private void dgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                DataGridViewCell cell = dgv[e.ColumnIndex, e.RowIndex];
                if (dgv.Columns[e.ColumnIndex].Name.Equals("FullyColumn")
                    || dgv.Columns[e.ColumnIndex].Name.Equals("WmiColumn")
                    || dgv.Columns[e.ColumnIndex].Name.Equals("RegistryColumn"))
                {
                    SetCellSymbol(cell, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads a scan file into the grid and summary panel. Every failure is reported through
        /// errMsg instead of being thrown: "" means success, and any exception's message is copied
        /// into it. Two routes are tried in turn, the helper's XML builder and then a manual
        /// read-and-decrypt.
        /// </summary>
        public void LoadNdf(string filename, ref string errMsg)
        {
            errMsg = "";
            try
            {
                if (File.Exists(filename) == false)
                {
                    errMsg = "In file '" + filename + "' does not exist.";
                    return;
                }

                // The helper is handed a lowercased path, with a .zip name mapped to the .ndf name
                // beside it; for example "Scan.ZIP" becomes "scan.ndf".
                string tryS3dbFile = filename.ToLower();
                if (tryS3dbFile.EndsWith(".zip"))
                    tryS3dbFile = tryS3dbFile.Replace(".zip", ".ndf");
                
                XmlDocument xdoc = null;
                xdoc = NetworkDetectiveHelper.NdHelper.BuildNdfXmlDocFromFile(tryS3dbFile);
                // A non-null document from the helper finishes the load here, and the manual path
                // below is skipped.
                if (xdoc != null)
                {
                    ParseXml(xdoc);
                    dgv.Sort(ComputerColumn, ListSortDirection.Ascending);
                    return;
                }

                FileInfo fi = new FileInfo(filename);
                baseFileName = fi.Name;

                // data stays null for a name ending in neither .zip nor .ndf; GetString then
                // throws, and the outer catch turns that into errMsg.
                byte[] data = null;
                if (filename.EndsWith(".zip"))
                {
                    FileInfo fi2 = new FileInfo(filename);
                    string ndfInsideZip = fi2.Name.Replace(".zip", ".ndf");
                    // The archive entry read is the zip's own file name with .zip replaced by
                    // .ndf.
                    data = Utility.Zip.Read(filename, ndfInsideZip);
                }
                else if (filename.EndsWith(".ndf"))
                {
                    data = File.ReadAllBytes(filename);
                }

                // The bytes are first decoded as UTF-8 and decrypted; a decrypt failure is
                // swallowed and leaves temp8 empty, which the <Root> check below treats as a miss.
                string contents8 = Encoding.UTF8.GetString(data);
                string temp8 = "";
                try
                {
                    temp8 = Utility.EncryptionUtil.Decrypt(contents8);
                }
                catch 
                {
                }

                // No <Root> tag after the UTF-8 attempt means the bytes are decoded again as
                // UTF-16 (Encoding.Unicode) and decrypted once more.
                if (temp8.IndexOf("<Root>") == -1)
                {
                    string contents16 = Encoding.Unicode.GetString(data);
                    temp8 = "";
                    try
                    {
                        temp8 = Utility.EncryptionUtil.Decrypt(contents16);
                    }
                    catch 
                    {
                    }
                }

                // A <Root> tag is the only test that the decrypted text is a usable document;
                // without it nothing is added to the grid.
                if (temp8.IndexOf("<Root>") == -1)
                {
                    errMsg = "Could not find NDF Root.";
                    return;
                }


                xdoc = new XmlDocument();
                xdoc.LoadXml(temp8);


                ParseXml(xdoc);
                // Rows are added in parser order, so sorting by computer name here gives the grid
                // its initial order.
                dgv.Sort(ComputerColumn, ListSortDirection.Ascending);
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
        }

        /// <summary>
        /// Turns the parsed assessment into grid rows, one summary control per domain, one non-AD
        /// control and one servers control, stacked down summaryPanel. The same counts are copied
        /// into the static GeneralSummaryResults, which the print code reads.
        /// </summary>
        private void ParseXml(XmlDocument xdoc)
        {
            NetworkAssessment na = NetworkAssessmentParser.Parser.ParseDoc(xdoc);

            foreach (Domain d in na.Domains)
            {
                // Counters start at zero for each domain, and AddComputerToTable raises them
                // through ref, so each domain's control and DomainSummary show that domain only.
                DomainResultControl drc = new DomainResultControl(d.Name);

                int totalCount = d.Computers.Count;
                int accessCount = 0;
                int noAccessCount = 0;
                int issueReg = 0;
                int issueWmi = 0;
                


                foreach (Computer computer in d.Computers)
                {
                    // Info text joins the domain name with any non-empty description and location,
                    // e.g. domain "CORP", description "Front desk", empty location gives "CORP |
                    // Front desk".
                    string info = d.Name;
                    if (computer.Description != "")
                        info += " | " + computer.Description;
                    if (computer.Location != "")
                        info += " | " + computer.Location;

                    AddComputerToTable(computer, computer.IpAddresses, info, ref accessCount, ref noAccessCount,
                        ref issueReg, ref issueWmi);

                    // Dictionary.Add throws if the same Computer instance is added a second time;
                    // the entry is what RefreshTable later rebuilds rows from.
                    computerList.Add(computer, info);
                }

                drc.SetComputerValues(totalCount, accessCount, noAccessCount, issueWmi, issueReg);
                
                drc.SetAdValues(d.DnsRecords.Count, d.ExchangeServers.Count, d.GroupPolicies.Count,
                    d.Groups.Count, d.Ous.Count, d.Printers.Count, d.ServiceAccounts.Count,
                    d.Services.Count, d.Users.Count, d.Controllers.Count);


                // general summary results
                DomainSummary ds = new DomainSummary();
                ds.name = d.Name;
                ds.computersAccessible = accessCount;
                ds.computersNonAccessible = noAccessCount;
                ds.computersTotal = totalCount;
                ds.dnsRecords = d.DnsRecords.Count;
                ds.domainControllers = d.Controllers.Count;
                ds.exchangeServers = d.ExchangeServers.Count;
                ds.groupPolicies = d.GroupPolicies.Count;
                ds.groups = d.Groups.Count;
                ds.issueReg = issueReg;
                ds.issueWmi = issueWmi;
                ds.ous = d.Ous.Count;
                ds.printers = d.Printers.Count;
                ds.serviceAccounts = d.ServiceAccounts.Count;
                ds.services = d.Services.Count;
                ds.users = d.Users.Count;
                // Appended to a static list that nothing in this form clears;
                // PrintFormattedGeneralSummary walks the whole list.
                GeneralSummaryResults.domainSummaryList.Add(ds);


                // Placed at the current summaryY, which then moves down by summarySpacing for the
                // next control.
                drc.Location = new Point(summaryX, summaryY);
                summaryY += summarySpacing;
                summaryPanel.Controls.Add(drc);
            }


           
            // add non-ad computers
            foreach (ScanRecord sc in na.ScanRecords)
            {
                // These counters are local to each scan record and are thrown away, so non-AD
                // machines add rows but change no domain totals.
                int accessCount = 0;
                int noAccessCount = 0;
                int issueReg = 0;
                int issueWmi = 0;

                // Only records flagged NonAd ("true" in any case) that have a WindowsComputer
                // become rows, labelled "network" in the info column.
                if (sc.NonAd.ToLower() == "true")
                {
                    if (sc.WindowsComputer != null)
                    {
                        AddComputerToTable(sc.WindowsComputer, sc.Ip, "network", ref accessCount, ref noAccessCount,
                            ref issueWmi, ref issueReg);

                        computerList.Add(sc.WindowsComputer, "network");
                    }
                }
            }

            // The non-AD control takes a fixed 60-unit slot before the servers control below it.
            NonAdResultControl nonAdRc = new NonAdResultControl();
            nonAdRc.SetValues(na.GetNonAdServerCountWithWindowsComputer(), na.GetPrinterCount());
            nonAdRc.Location = new Point(summaryX, summaryY);
            summaryY += 60;
            summaryPanel.Controls.Add(nonAdRc);

            // The same counts go into GeneralSummaryResults for the printed general summary.
            GeneralSummaryResults.nonAdComputers = na.GetNonAdServerCountWithWindowsComputer();
            GeneralSummaryResults.nonAdPrinters = na.GetPrinterCount();

            ServersResultControl serverRc = new ServersResultControl();
            serverRc.SetValues(na.SqlServers.Count, na.GetWebPortsCount(), na.GetTimeServerCount(), na.GetExchangeServerCount());
            serverRc.Location = new Point(summaryX, summaryY);
            summaryY += summarySpacing;
            summaryPanel.Controls.Add(serverRc);

            GeneralSummaryResults.serversExchange = na.GetExchangeServerCount();
            GeneralSummaryResults.serversSql = na.SqlServers.Count;
            GeneralSummaryResults.serversTime = na.GetTimeServerCount();
            GeneralSummaryResults.serversWeb = na.GetWebPortsCount();
        }

        /// <summary>
        /// Classifies one computer, raises the caller's counters and adds a grid row unless the
        /// current filter hides it. Full access needs WMI and either remote-registry or
        /// WMI-registry access: WmiWorked true with only WmiRegistryWorks gives "yes" in all three
        /// columns, while WmiWorked false with RemoteRegistryWorked true gives "no", "no", "yes"
        /// and raises noAccessCount and issueWmi.
        /// </summary>
        private void AddComputerToTable(Computer computer, 
            string ip, string info, ref int accessCount, ref int noAccessCount,
            ref int issueReg, ref int issueWmi)
        {
            string fully = "no";
            string wmi = "yes";
            string reg = "yes";

            if (computer.WmiWorked && (computer.RemoteRegistryWorked || computer.WmiRegistryWorks))
            {
                accessCount++;
                fully = "yes";
            }
            else
                noAccessCount++;

            if (!computer.RemoteRegistryWorked && !computer.WmiRegistryWorks)
            {
                reg = "no";
                issueReg++;
            }

            if (!computer.WmiWorked)
            {
                wmi = "no";
                issueWmi++;
            }

            // The filter is checked after counting, so the counters include rows that are hidden.
            if (fullRadio && fully == "no")
                return;

            if (notFullRadio && fully == "yes")
                return;

            // A computer with an empty name is listed by its IP text; the name is shown in upper
            // case.
            string compName = computer.Name;
            if (compName == "")
                compName = ip;

            dgv.Rows.Add(new object[] { compName.ToUpper(), info, fully, wmi, reg });
            // The row's Tag holds the Computer so the context menu can check which protocols
            // failed for a clicked row.
            dgv.Rows[dgv.Rows.Count - 1].Tag = computer;
        }

        /// <summary>
        /// All three radio buttons rebuild the grid from the stored computers; the labels beside
        /// them just check the matching button.
        /// </summary>
        private void allRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RefreshTable();
        }

        private void fullRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RefreshTable();
        }

        private void notFullRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RefreshTable();
        }

        /// <summary>
        /// Rebuilds every grid row from computerList under the current filter and re-sorts by name.
        /// The counters here are throwaway, so the summary panel keeps the totals from the load.
        /// </summary>
        private void RefreshTable()
        {
            if (refreshing)
                return;
            refreshing = true;

            // reload

            fullRadio = false;
            notFullRadio = false;

            if (fullRadioButton.Checked)
                fullRadio = true;
            else if (notFullRadioButton.Checked)
                notFullRadio = true;


            lock (computerList)
            {


                dgv.Rows.Clear();
                int accessCount = 0;
                int noAccessCount = 0;
                int issueReg = 0;
                int issueWmi = 0;

                IDictionaryEnumerator myEnumerator = computerList.GetEnumerator();
                while (myEnumerator.MoveNext())
                {
                    Computer computer = (Computer)myEnumerator.Key;
                    string info = (string)myEnumerator.Value;

                    AddComputerToTable(computer, computer.IpAddresses, info, ref accessCount, ref noAccessCount, ref issueReg, ref issueWmi);
                }
                dgv.Sort(ComputerColumn, ListSortDirection.Ascending);
            }

            refreshing = false;
        }

        private void copySelectedCellsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utility.MyUtility.CopySelectedCellsToClipboard(dgv);
        }

        private void dgv_MouseDown(object sender, MouseEventArgs e)
        {
            Utility.MyUtility.DgvHitTestForCell(dgv, e, ref selectedRow);
        }

        /// <summary>
        /// Resets the print progress fields before the dialog, so a new job starts at page one and
        /// the first domain.
        /// </summary>
        private void printButton_Click(object sender, EventArgs e)
        {
            ResetPrintValues();
            printDialog1.ShowDialog();
        }

        /// <summary>
        /// Draws one header cell as a light-gray box with a black border, using the grid column's
        /// width and the grid's header height, with the header text trimmed by an ellipsis.
        /// </summary>
        private void AddPrintHeaderColumn(DataGridView grid, System.Drawing.Printing.PrintPageEventArgs e, int columnIndex, StringFormat stringFormat, int x, int y)
        {
            int w = grid.Columns[columnIndex].Width;
            int h = grid.ColumnHeadersHeight;

            e.Graphics.FillRectangle(Brushes.LightGray, new Rectangle(x, y, w, h));
            e.Graphics.DrawRectangle(Pens.Black, x, y, w, h); //draw border
            e.Graphics.DrawString(grid.Columns[columnIndex].HeaderText, grid.Font, Brushes.Black, new RectangleF(x, y, w, h),
                stringFormat); //draw text
        }

        /// <summary>
        /// Builds a separate grid holding cloned columns and the raw cell values, so print widths
        /// and heights can be changed without resizing the grid on screen.
        /// </summary>
        private DataGridView CloneDgv(DataGridView orgDgv)
        {
            DataGridView dataGridView = new DataGridView();
            foreach (DataGridViewColumn column in orgDgv.Columns)
                dataGridView.Columns.Add(column.Clone() as DataGridViewColumn);

            DataGridViewRow row = new DataGridViewRow();

            for (int index = 0; index < orgDgv.Rows.Count; index++)
            {
                // Each row is built from a clone of the new grid's row and filled, cell by cell in
                // column order, with the source row's raw values.
                row = (DataGridViewRow)dataGridView.Rows[index].Clone();
                int intColIndex = 0;
                foreach (DataGridViewCell cell in orgDgv.Rows[index].Cells)
                {
                    row.Cells[intColIndex].Value = cell.Value;
                    intColIndex++;
                }
                dataGridView.Rows.Add(row);
            }
            return dataGridView;
        }

        /// <summary>
        /// Draws one bordered cell sized to its column width and row height; any exception, such as
        /// a null value, is swallowed and the cell is left undrawn.
        /// </summary>
        private void AddPrintRow(DataGridView grid, System.Drawing.Printing.PrintPageEventArgs e, int columnIndex, int rowIndex,
            StringFormat stringFormat, int x, int y)
        {
            try
            {
                if (grid.Columns[columnIndex] == null || grid.Rows[rowIndex] == null)
                    return;

                e.Graphics.DrawRectangle(Pens.Black, x, y, grid.Columns[columnIndex].Width, grid.Rows[rowIndex].Height);

                e.Graphics.DrawString(grid.Rows[rowIndex].Cells[columnIndex].Value.ToString(), grid.Font, Brushes.Black,
                    new RectangleF(x, y, grid.Columns[columnIndex].Width,
                    grid.Rows[rowIndex].Height), stringFormat);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called once per page and resumes where the last call stopped, using the print fields.
        /// The heading and general summary fill the first page or pages; the call that finishes
        /// them still asks for one more page, so the accessibility table always starts on a fresh
        /// page.
        /// </summary>
        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            printPageNum++;

            if (printGeneralSection)
            {
                if (printHeadingSection)
                {
                    // The heading is centered across the full paper width, not the margin bounds.
                    int width = printDocument1.DefaultPageSettings.PaperSize.Width;

                    e.Graphics.DrawString("Network Detective - Results Summary", headerFont, Brushes.Black, new RectangleF(0, 50, width, 50), centerFormat);
                    e.Graphics.DrawString(baseFileName, headerFont2, Brushes.Black, new RectangleF(0, 70, width, 50), centerFormat);
                    e.Graphics.DrawString("General Summary", sectionFont, Brushes.Black, new RectangleF(50, 120, 400, 50), leftFormat);
                    printHeadingSection = false;
                }

                PrintFormattedGeneralSummary(e);

                e.HasMorePages = true;
                return;
            }

            if (printAccessibilitySection)
            {
                e.Graphics.DrawString("Computer Accessiblity", sectionFont, Brushes.Black, new RectangleF(50, 50, 400, 50), leftFormat);
                printAccessibilitySection = false;
            }

            // Print layout uses fixed widths of 232, 367 and 55 for each of the three access
            // columns, 764 units in all from x = 50, regardless of the on-screen widths.
            DataGridView mydgv = CloneDgv(dgv);
            mydgv.Size = new Size(784, dgv.Size.Height);
            mydgv.ColumnHeadersHeight = 47;
            mydgv.Columns[0].Width = 232;
            mydgv.Columns[1].Width = 367;
            mydgv.Columns[2].Width = 55;
            mydgv.Columns[3].Width = 55;
            mydgv.Columns[4].Width = 55;

            int startX = 50;
            int startY = 100;
            int XPos = startX;
            int YPos = startY;

            
            for (int j = 0; j < dgv.ColumnCount; j++)
            {
                AddPrintHeaderColumn(mydgv, e, j, leftFormat, XPos, YPos);
                XPos += mydgv.Columns[j].Width;
            }

            // Rows start at 125, and YPos moves down by the row height before a row is drawn, so
            // the first row's top sits at 125 plus its own height.
            startY = 125;
            XPos = startX;
            YPos = startY;
            while (printRow < mydgv.Rows.Count)
            {
                // A page ends once YPos passes MarginBounds.Height + 50; with a margin height of
                // 900, rows go on until YPos exceeds 950, and printRow keeps the next row for the
                // following page.
                if (YPos > e.MarginBounds.Height + 50)
                {
                    e.HasMorePages = true;
                    return;
                }
                else
                {
                    YPos = YPos + mydgv.Rows[printRow].Height;
                    XPos = startX;
                    for (int j = 0; j < mydgv.Columns.Count; j++)
                    {
                        // A null or empty cell is not drawn and XPos is not advanced for it, so
                        // the next value is drawn in that cell's slot.
                        if (mydgv.Rows[printRow].Cells[j].Value == null)
                            continue;
                        string s = mydgv.Rows[printRow].Cells[j].Value.ToString();
                        if (string.IsNullOrEmpty(s))
                            continue;
                        AddPrintRow(mydgv, e, j, printRow, leftFormat, XPos, YPos);
                        XPos += mydgv.Columns[j].Width;
                    }
                    printRow++;
                }
            }
        }

        /// <summary>
        /// Both search items open a fixed search URL through the shell's default handler.
        /// </summary>
        private void googleWMIErrorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.google.com/#q=wmi+access+denied");
        }

        private void googleRemoteRegistryErrorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.google.com/#q=%22remote+registry%22+access+denied");
        }

        /// <summary>
        /// Both search items start disabled and are enabled only for a protocol that failed on the
        /// row last hit-tested; with no row (-1) both stay off.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            googleWMIErrorToolStripMenuItem.Enabled = false;
            googleRemoteRegistryErrorToolStripMenuItem.Enabled = false;
            if (selectedRow == -1)
                return;

            DataGridViewRow row = dgv.Rows[selectedRow];
            Computer comp = (Computer)row.Tag;
            if (!comp.WmiWorked)
                googleWMIErrorToolStripMenuItem.Enabled = true;
            if (!comp.RemoteRegistryWorked)
                googleRemoteRegistryErrorToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Print preview skips the printer dialog; a real print shows it, and cancelling it cancels
        /// the job.
        /// </summary>
        private void printDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            if (e.PrintAction == System.Drawing.Printing.PrintAction.PrintToPreview)
                return;

            if (printDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                e.Cancel = true;
            }
        }


        /// <summary>
        /// Draws one domain block with domain name, computer counts and failure counts, then Active
        /// Directory object counts, in two label and value columns. Rows are 20 units apart with
        /// 10-unit gaps between groups, and the block fits inside the 255 units the caller
        /// reserves.
        /// </summary>
        private void PrintDomainSummary(System.Drawing.Printing.PrintPageEventArgs e, DomainSummary ds, int startX, int startY)
        {
            int x = startX;
            int y = startY;
            int h = 20;
            int w1 = 35;
            int titleX = 170;
            int w = 140;
            int wh = 50;
            int hSpace = 10;
            int wSpace = 200;

            e.Graphics.DrawString("Domain:", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), leftFormat);
            e.Graphics.DrawString(ds.name, normalBoldFont, Brushes.Black, new RectangleF(x + 55, y, w, wh), leftFormat);

            y += h + hSpace;
            x += 20;

            e.Graphics.DrawString("Computers", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), leftFormat);
            y += h;
            e.Graphics.DrawString("Total:", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), rightFormat);
            e.Graphics.DrawString(ds.computersTotal +"", normalFont, Brushes.Black, new RectangleF(x + w1, y, w, wh), rightFormat);
            e.Graphics.DrawString("Non-Accesible Because:", normalFont, Brushes.Black, new RectangleF(x + titleX, y, wSpace, wh), rightFormat);
            y += h;
            e.Graphics.DrawString("Accessible:", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), rightFormat);
            e.Graphics.DrawString(ds.computersAccessible + "", normalFont, Brushes.Black, new RectangleF(x + w1, y, w, wh), rightFormat);
            e.Graphics.DrawString("WMI:", normalFont, Brushes.Black, new RectangleF(x + titleX, y, wSpace, wh), rightFormat);
            // The right-hand values sit at x + w1 + titleX + (wSpace − w), i.e. 60 units past the
            // right column's label box.
            e.Graphics.DrawString(ds.issueWmi + "", normalFont, Brushes.Black, new RectangleF(x + w1 + titleX + (wSpace-w), y, w, wh), rightFormat);
            y += h;
            e.Graphics.DrawString("Non-Accessible:", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), rightFormat);
            e.Graphics.DrawString(ds.computersNonAccessible +"", normalFont, Brushes.Black, new RectangleF(x + w1, y, w, wh), rightFormat);
            e.Graphics.DrawString("Remote Registry:", normalFont, Brushes.Black, new RectangleF(x + titleX, y, wSpace, wh), rightFormat);
            e.Graphics.DrawString(ds.issueReg + "", normalFont, Brushes.Black, new RectangleF(x + w1 + titleX + (wSpace - w), y + 0, w, wh), rightFormat);

            y += h + hSpace;

            e.Graphics.DrawString("Active Directory", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), leftFormat);

            y += h;
            e.Graphics.DrawString("Domain Controllers:", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), rightFormat);
            e.Graphics.DrawString(ds.domainControllers + "", normalFont, Brushes.Black, new RectangleF(x + w1, y, w, wh), rightFormat);
            e.Graphics.DrawString("Users:", normalFont, Brushes.Black, new RectangleF(x + titleX, y, wSpace, wh), rightFormat);
            e.Graphics.DrawString(ds.users + "", normalFont, Brushes.Black, new RectangleF(x + w1 + titleX + (wSpace - w), y, w, wh), rightFormat);

            y += h;
            e.Graphics.DrawString("Exchange Servers:", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), rightFormat);
            e.Graphics.DrawString(ds.exchangeServers + "", normalFont, Brushes.Black, new RectangleF(x + w1, y, w, wh), rightFormat);
            e.Graphics.DrawString("Services:", normalFont, Brushes.Black, new RectangleF(x + titleX, y, wSpace, wh), rightFormat);
            e.Graphics.DrawString(ds.services + "", normalFont, Brushes.Black, new RectangleF(x + w1 + titleX + (wSpace - w), y, w, wh), rightFormat);

            y += h;
            e.Graphics.DrawString("Service Accounts:", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), rightFormat);
            e.Graphics.DrawString(ds.serviceAccounts + "", normalFont, Brushes.Black, new RectangleF(x + w1, y, w, wh), rightFormat);
            e.Graphics.DrawString("OUs:", normalFont, Brushes.Black, new RectangleF(x + titleX, y, wSpace, wh), rightFormat);
            e.Graphics.DrawString(ds.ous + "", normalFont, Brushes.Black, new RectangleF(x + w1 + titleX + (wSpace - w), y, w, wh), rightFormat);

            y += h;
            e.Graphics.DrawString("Group Policies:", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), rightFormat);
            e.Graphics.DrawString(ds.groupPolicies + "", normalFont, Brushes.Black, new RectangleF(x + w1, y, w, wh), rightFormat);
            e.Graphics.DrawString("DNS Records:", normalFont, Brushes.Black, new RectangleF(x + titleX, y, wSpace, wh), rightFormat);
            e.Graphics.DrawString(ds.dnsRecords + "", normalFont, Brushes.Black, new RectangleF(x + w1 + titleX + (wSpace - w), y, w, wh), rightFormat);

            y += h;
            e.Graphics.DrawString("Groups:", normalFont, Brushes.Black, new RectangleF(x, y, w, wh), rightFormat);
            e.Graphics.DrawString(ds.groups + "", normalFont, Brushes.Black, new RectangleF(x + w1, y, w, wh), rightFormat);
            e.Graphics.DrawString("Printers:", normalFont, Brushes.Black, new RectangleF(x + titleX, y, wSpace, wh), rightFormat);
            e.Graphics.DrawString(ds.printers + "", normalFont, Brushes.Black, new RectangleF(x + w1 + titleX + (wSpace - w), y, w, wh), rightFormat);
        }

        /// <summary>
        /// Prints domain blocks, then the non-AD totals, then the server totals, breaking the page
        /// whenever generalSummaryY passes the margin height. Each section's flag is cleared once
        /// drawn, so the next page's call skips what is already on paper.
        /// </summary>
        private void PrintFormattedGeneralSummary(System.Drawing.Printing.PrintPageEventArgs e)
        {
            int x = 50;
            int h = 20;
            int w1 = 35;
            int w = 140;
            int wh = 50;


            // The loop starts from the saved domainSummaryIndex instead of zero so a page break
            // resumes at the next domain.
            for (; domainSummaryIndex < GeneralSummaryResults.domainSummaryList.Count; domainSummaryIndex++)
            {
                DomainSummary ds = GeneralSummaryResults.domainSummaryList[domainSummaryIndex];
                PrintDomainSummary(e, ds, x, generalSummaryY);
                generalSummaryY += 255;
                // return skips the loop's own increment, so the index is advanced by hand; the
                // next page starts at y = 50 because it has no heading.
                if (generalSummaryY > e.MarginBounds.Height)
                {
                    domainSummaryIndex++;
                    generalSummaryY = 50;
                    e.HasMorePages = true;
                    return;
                }
            }

            // The non-AD section is drawn once; if it ends past the margin height, the servers
            // section goes to the next page at y = 50.
            if (printNonAdSection)
            {
                generalSummaryY += 10;
                e.Graphics.DrawString("Non A/D Devices", normalBoldFont, Brushes.Black, new RectangleF(x, generalSummaryY, 120, 50), leftFormat);
                x = 70;
                generalSummaryY += h;
                e.Graphics.DrawString("Windows Comuters:", normalFont, Brushes.Black, new RectangleF(x, generalSummaryY, w, wh), rightFormat);
                e.Graphics.DrawString(GeneralSummaryResults.nonAdComputers + "", normalFont, Brushes.Black, new RectangleF(x + w1, generalSummaryY, w, wh), rightFormat);
                generalSummaryY += h;
                e.Graphics.DrawString("Network Printers:", normalFont, Brushes.Black, new RectangleF(x, generalSummaryY, w, wh), rightFormat);
                e.Graphics.DrawString(GeneralSummaryResults.nonAdPrinters + "", normalFont, Brushes.Black, new RectangleF(x + w1, generalSummaryY, w, wh), rightFormat);
                printNonAdSection = false;

                generalSummaryY += 40;
                if (generalSummaryY > e.MarginBounds.Height)
                {
                    domainSummaryIndex++;
                    generalSummaryY = 50;
                    e.HasMorePages = true;
                    return;
                }
            }

            // The server block clears printServerSection, and printGeneralSection is cleared
            // below, so the next PrintPage call moves on to the accessibility table.
            if (printServerSection)
            {
                x = 50;
                e.Graphics.DrawString("Servers", normalBoldFont, Brushes.Black, new RectangleF(x, generalSummaryY, 120, 50), leftFormat);
                x = 70;
                generalSummaryY += h;
                e.Graphics.DrawString("MS SQL Servers:", normalFont, Brushes.Black, new RectangleF(x, generalSummaryY, w, wh), rightFormat);
                e.Graphics.DrawString(GeneralSummaryResults.serversSql + "", normalFont, Brushes.Black, new RectangleF(x + w1, generalSummaryY, w, wh), rightFormat);
                generalSummaryY += h;
                e.Graphics.DrawString("Web Servers:", normalFont, Brushes.Black, new RectangleF(x, generalSummaryY, w, wh), rightFormat);
                e.Graphics.DrawString(GeneralSummaryResults.serversWeb + "", normalFont, Brushes.Black, new RectangleF(x + w1, generalSummaryY, w, wh), rightFormat);
                generalSummaryY += h;
                e.Graphics.DrawString("Time Servers:", normalFont, Brushes.Black, new RectangleF(x, generalSummaryY, w, wh), rightFormat);
                e.Graphics.DrawString(GeneralSummaryResults.serversTime + "", normalFont, Brushes.Black, new RectangleF(x + w1, generalSummaryY, w, wh), rightFormat);
                generalSummaryY += h;
                e.Graphics.DrawString("Exchange Servers:", normalFont, Brushes.Black, new RectangleF(x, generalSummaryY, w, wh), rightFormat);
                e.Graphics.DrawString(GeneralSummaryResults.serversExchange + "", normalFont, Brushes.Black, new RectangleF(x + w1, generalSummaryY, w, wh), rightFormat);
                printServerSection = false;
            }


            printGeneralSection = false;
        }

        private void ResetPrintValues()
        {
            printRow = 0;
            printPageNum = 0;
            domainSummaryIndex = 0;
            printAccessibilitySection = true;
            printHeadingSection = true;
            generalSummaryY = 150;
            printGeneralSection = true;
            printNonAdSection = true;
            printServerSection = true;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            SaveData();
        }

        /// <summary>
        /// Asks for export options and a target file, then writes the summary controls' text
        /// followed by the grid rows with the chosen headers, delimiter and excluded columns.
        /// Cancelling either dialog writes nothing, and an existing file of that name is
        /// overwritten.
        /// </summary>
        public void SaveData()
        {
            SaveForm sf = new SaveForm(dgv, true);
            sf.ShowDialog();
            if (sf.DialogResult != System.Windows.Forms.DialogResult.OK)
                return;

            List<string> exclude = sf.GetExcludedColumns();


            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.FileName = "NetworkDetective - Results.txt";
            saveFileDialog1.Filter = "txt Files (*.txt)|*.txt";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;


            if (saveFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            string filename = saveFileDialog1.FileName;
            FileInfo fi = new FileInfo(filename);
            StreamWriter streamWriter = fi.CreateText();

            SaveGeneralInformation(streamWriter, sf.IncludeHeaders(), sf.GetDelimiter());
            
            Utility.MyUtility.DgvSaveData(dgv, streamWriter, exclude, sf.IncludeHeaders(), sf.GetDelimiter());

            streamWriter.Close();
        }

        /// <summary>
        /// Goes through summaryPanel in the order controls were added (domains, then non-AD, then
        /// servers), writing each one's text followed by a blank line.
        /// </summary>
        private void SaveGeneralInformation(StreamWriter streamWriter, bool includeHeaders, string delimiter)
        {
            foreach (Control c in summaryPanel.Controls)
            {
                if (c is DomainResultControl)
                {
                    DomainResultControl drc = c as DomainResultControl;
                    drc.SaveToFile(streamWriter, includeHeaders, delimiter);
                    streamWriter.WriteLine("");
                }
                else if (c is NonAdResultControl)
                {
                    NonAdResultControl drc = c as NonAdResultControl;
                    drc.SaveToFile(streamWriter, includeHeaders, delimiter);
                    streamWriter.WriteLine("");
                }
                else if (c is ServersResultControl)
                {
                    ServersResultControl drc = c as ServersResultControl;
                    drc.SaveToFile(streamWriter, includeHeaders, delimiter);
                    streamWriter.WriteLine("");
                }
            }
        }


        /// <summary>
        /// Loads the grid from a SQLite database, one domain at a time ordered by name without
        /// regard to case. A missing file sets errMsg, but the method still goes on to open the
        /// database afterwards.
        /// </summary>
        public void LoadS3DB(string filename, ref string errMsg)
        {
            errMsg = "";
            try
            {
                if (File.Exists(filename) == false)
                {
                    errMsg = "In file '" + filename + "' does not exist.";
                    return;
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }

            // The password and pooling options from extraDbParams are appended after the data
            // source.
            string connString = "Data Source=" + filename + ";";
            SQLiteHelper.SQLiteDatabase db = new SQLiteHelper.SQLiteDatabase(
                 connString + extraDbParams);

            db.Open();



            System.Data.DataTable dt = new System.Data.DataTable();
            string error = db.GetDataTable("select id, name from domains order by name COLLATE NOCASE", ref dt);
            foreach (System.Data.DataRow row in dt.Rows)
            {
                int id = NetworkDetectiveHelper.SqliteHelper.GetIntFromDataRow(row, 0);
                string name = NetworkDetectiveHelper.SqliteHelper.GetStringFromDataRow(row, 1, true);


                AddFromDomain(db, id, name);
            }


            dgv.Sort(ComputerColumn, ListSortDirection.Ascending);

        }

        /// <summary>
        /// Each loaded Computer mapped to its info text; RefreshTable rebuilds the grid from it
        /// under a lock.
        /// </summary>
        Dictionary<Computer, string> computerList = new Dictionary<Computer, string>();

        /// <summary>
        /// Reads one domain's computers, adds their rows and places a summary control for the
        /// domain. Counts come from the rows read, while the Active Directory figures are loaded by
        /// the control from the database.
        /// </summary>
        private void AddFromDomain(SQLiteHelper.SQLiteDatabase db, int domainId, string domainName)
        {
            System.Data.DataTable dtComp = new System.Data.DataTable();
            string error = db.GetDataTable("select name, wmiWorks, remoteRegistryWorks, wmiRegistryWorks, description, location, ipAddresses from computers where domainId = "
                + domainId, ref dtComp);

            int count = 0;
            int accessCount = 0;
            int noAccessCount = 0;
            int issueReg = 0;
            int issueWmi = 0;

            foreach (System.Data.DataRow row in dtComp.Rows)
            {
                Computer computer = new Computer();
                computer.Name = NetworkDetectiveHelper.SqliteHelper.GetStringFromDataRow(row, 0, true);
                computer.WmiWorked = NetworkDetectiveHelper.SqliteHelper.GetBoolFromDataRow(row, 1);
                computer.RemoteRegistryWorked = NetworkDetectiveHelper.SqliteHelper.GetBoolFromDataRow(row, 2);
                computer.WmiRegistryWorks = NetworkDetectiveHelper.SqliteHelper.GetBoolFromDataRow(row, 3);
                computer.Description = NetworkDetectiveHelper.SqliteHelper.GetStringFromDataRow(row, 4, true);
                computer.Location = NetworkDetectiveHelper.SqliteHelper.GetStringFromDataRow(row, 5, true);
                computer.IpAddresses = NetworkDetectiveHelper.SqliteHelper.GetStringFromDataRow(row, 6, true);
                // WMI-registry access counts as remote-registry access here, so such a computer's
                // row gets "yes" for registry and the registry search item stays disabled for it.
                if (computer.WmiRegistryWorks)
                    computer.RemoteRegistryWorked = true;

                string info = domainName;
                // An unnamed domain is labelled "No Domain" in the info column, e.g. "No Domain |
                // Lab".
                if (info == "")
                    info = "No Domain";
                if (computer.Description != "")
                    info += " | " + computer.Description;
                if (computer.Location != "")
                    info += " | " + computer.Location;

                AddComputerToTable(computer, computer.IpAddresses, info, ref accessCount, ref noAccessCount, ref issueReg, ref issueWmi);

                computerList.Add(computer, info);
                count++;
            }

            DomainResultControl drc = new DomainResultControl(domainName);
            drc.SetComputerValues(count, accessCount, noAccessCount, issueWmi, issueReg);
            drc.SetAdValues(db, domainId, domainName);
            drc.Location = new Point(summaryX, summaryY);
            summaryY += summarySpacing;
            summaryPanel.Controls.Add(drc);
        }

        /// <summary>
        /// Toggles between maximized and normal, standing in for the missing system caption
        /// buttons.
        /// </summary>
        private void maximizeButton1_Click(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else
                this.WindowState = FormWindowState.Maximized;
        }

        private void minimizeButton1_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void notFullLabel_Click(object sender, EventArgs e)
        {
            notFullRadioButton.Checked = true;
        }

        private void fullLabel_Click(object sender, EventArgs e)
        {
            fullRadioButton.Checked = true;
        }

        private void allLabel_Click(object sender, EventArgs e)
        {
            allRadioButton.Checked = true;
        }

        /// <summary>
        /// Records where the button went down in the coordinates of the control under the cursor;
        /// the control moves with the form, so that point remains the drag anchor.
        /// </summary>
        private void topPanel_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;
            lastLocation = e.Location;
        }

        private void topPanel_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }

        /// <summary>
        /// Moves the form by the cursor's offset from the anchor: pressed at (10,5) and now at
        /// (14,8) moves it by (4,3). Update repaints at once so the window follows the mouse
        /// smoothly.
        /// </summary>
        private void topPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                this.Location = new Point(
                    (this.Location.X - lastLocation.X) + e.X,
                    (this.Location.Y - lastLocation.Y) + e.Y);

                this.Update();
            }
        }
    }
}
