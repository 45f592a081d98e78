/*
 * Builds the worksheets of an asset inventory spreadsheet workbook from the assessment's stored
 * data. Each table method follows the same steps: create a worksheet, write a localized header row
 * with AddToSheet, append one formatted row per record with alternating shading, set column
 * widths, and add the sheet to the workbook passed in. The Add...Section methods fetch records
 * grouped by domain and call the matching table method once per named domain in key order, then
 * once more for the "No Domain" group. Some sheets mark rows in red (unusually old installs,
 * duplicate IPs) or fade them (disabled services); AddAgingTable fills a sheet supplied by the
 * caller and returns whether it found any usable data.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
  public partial class AssetInventory
  {
    // Xls
    public static bool AddAgingTable(
      Worksheet sheet,
      AssessmentData data, Dictionary<string, int> computers,
      DateTime runDate, IReportStyle reportStyle)
    {
      // Sheet rows are counted from 1, so the header takes row 1 and data starts at row 2.
      int row = 1;
      AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S146", "Computer"),
        IL8NHelper._getstring(category, "S165", "Operating System"), IL8NHelper._getstring(category, "S168", "OS Install Date"), IL8NHelper._getstring(category, "S169", "Age (months)") }, _formatHeader);

      //We need a max number of rows or we get a XLS overflow
      int maxrows = GetMaxRows(computers.Count);

      // First pass: gather the install age of every computer with a usable date, so the second
      // pass can compare each row against the average and spread.
      List<double> ages = new List<double>();
      double totalAge = 0, countAge = 0;
      foreach (KeyValuePair<string, int> kp in computers)
      {
        System.Data.DataTable table = new System.Data.DataTable();
        // Only the name and install date columns matter here; the install date is read by position
        // (index 1) from this select list.
        data.db.GetDataTable("select name, installDate, os, osVersionFromRegistry, caption from computers where id = " + kp.Value.ToString(), ref table);
        // Ids with no matching computer record are skipped in both passes.
        if (table.Rows.Count < 1) continue;
        System.Data.DataRow row1 = table.Rows[0];
        string installDate = SQLiteDatabase.GetStringFromDataRow(row1, 1);

        int age = AssessmentData.GetOsInstallAgeInMonths(installDate, runDate);
        // Negative ages are left out of the statistics.
        if (age >= 0)
        {
          ages.Add(Convert.ToDouble(age));
          totalAge += age;
          countAge++;
        }
      }

      // With no usable ages no data rows are written and false is returned, though the header row
      // is already on the sheet.
      if (ages.Count < 1) return false;

      double sd = ages.StandardDeviation();
      // countAge equals ages.Count at this point, so the check above rules out a division by zero.
      double average = totalAge / countAge;

      // Example: average 24 and sd 12 give a yellow boundary of 36 and a red boundary of 48, so an
      // age of 40 gets the plain red format and 50 gets bold red.
      double boundaryYellow = average + sd;
      double boundaryRed = average + (sd * 2);

      // Counts only the rows actually written, so the shading still alternates when computers are
      // skipped.
      int ctrRowFade = 0;

      // Add the content
      foreach (KeyValuePair<string, int> kp in computers)
      {
        CellFormat format = _formatLeft;

        System.Data.DataTable table = new System.Data.DataTable();
        // Selects every column so the optional release columns below can be read by name.
        data.db.GetDataTable("select * from computers where id = " + kp.Value.ToString(), ref table);
        if (table.Rows.Count < 1) continue;
        System.Data.DataRow row1 = table.Rows[0];
        string name = SQLiteDatabase.GetStringFromDataRow(row1, "name");
        string installDate = SQLiteDatabase.GetStringFromDataRow(row1, "installDate");
        string os = SQLiteDatabase.GetStringFromDataRow(row1, "os");
        string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(row1, "osVersionFromRegistry");
        string caption = SQLiteDatabase.GetStringFromDataRow(row1, "caption");

        string releaseId = "";
        // Any exception while reading the release id or display version leaves that value empty
        // and the row is still written.
        try
        {
          releaseId = SQLiteDatabase.GetStringFromDataRow(row1, "osReleaseId");
        }
        catch (Exception) { }
        string displayVersion = "";
        try
        {
          displayVersion = SQLiteDatabase.GetStringFromDataRow(row1, "displayVersion");
        }
        catch (Exception) { }
        // Merges the several OS fields into the single label shown in the Operating System column.
        string os_reconciled = AssessmentData.GetBestComputerOs(os, osVersionFromRegistry, caption, releaseId, displayVersion);

        int age = AssessmentData.GetOsInstallAgeInMonths(installDate, runDate);
        // Rows whose age is -1 are not written.
        if (age == -1) continue;

        string dateConverted = AssessmentData.ConvertInstallDate(installDate);
        // The converted date replaces the raw value only when the conversion returns a non-empty
        // string.
        if (dateConverted != "") installDate = dateConverted;

        // Both comparisons are strict and the red test comes first, so an age above both
        // boundaries gets the bold red format.
        if (age > boundaryRed)
        {
          if (ctrRowFade % 2 == 1) format = _formatAltRedBold; else format = _formatLeftRedBold;
        }
        else if (age > boundaryYellow)
        {
          if (ctrRowFade % 2 == 1) format = _formatAltRed; else format = _formatLeftRed;
        }
        else if (ctrRowFade % 2 == 1) format = _formatAlt;

        AddToSheet(ref sheet, row++, new string[] {
          name, os_reconciled, reportStyle.GetDateFormattedWithTime(installDate), age.ToString() },
          new CellFormat[] { format, format, format, format });

        ctrRowFade++;
      }

      SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 30, 30 });

      return true;
    }

    public static void DomainDns(Workbook book, AssessmentData data, SqlDomain domain)
    {
      // A domain with no A records produces no sheet.
      List<DnsRecord> records = data.GetDnsARecordsForDomain(domain.id);
      if (records.Count < 1) return;
      Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S29", "Domain DNS") + "-" + Utility.GetComputerShortName(domain.name));
      int row = 1;
      AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S154", "IP Address"),
        IL8NHelper._getstring(category, "S11", "Hostname") }, _formatHeader);

      //sort
      DnsRecordComparerByIp comparer = new DnsRecordComparerByIp();
      // Sorting by IP puts records that share an address next to each other, so the duplicate test
      // only needs to look at the two neighbours.
      records.Sort(comparer);

      //We need a max number of rows or we get a XLS overflow
      int maxrows = GetMaxRows(records.Count);      
      // Writes the first maxrows records in sorted order.
      for (int ctrRow = 0; ctrRow < maxrows; ctrRow++)
      {
        DnsRecord record = records[ctrRow];

        bool isDuplicate = false;
        if (ctrRow > 0)
        {
          if (record.Ip == records[ctrRow - 1].Ip)
            isDuplicate = true;
        }
        // The look-ahead stays within the maxrows rows being written.
        if (ctrRow < maxrows - 1)
        {
          if (record.Ip == records[ctrRow + 1].Ip)
            isDuplicate = true;
        }

        CellFormat format = _formatLeft;
        // Odd indexes use the alternate shading, with a red variant for duplicates.
        if (ctrRow % 2 == 1)
        {
          if (isDuplicate) format = _formatAltRed;
          else format = _formatAlt;
        }
        else if (isDuplicate) format = _formatLeftRed;

        AddToSheet(ref sheet, row++, new string[] { record.Ip,
          record.Hostname }, format);
      }

      SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 }); // wide columns, to be safe

      book.Sheets.Add(sheet);
    }

    public static void WindowsServices(Workbook book, AssessmentData data, SqlDomain domain)
    {
      // Decides at the end whether the final sheet is added to the book.
      bool sheetContainsRows = false;
      // Holds the names already given to sheets, so each overflow sheet gets a distinct name.
      List<string> sheetList = new List<string>();
      string sheetName = IL8NHelper._getstring(category, "S45", "Windows Services") + "-" + IfDomainsTableIsEmptyGetEndpointsTitleElseGetDomainNameAndThenTruncate(data, domain);
      // Overflow sheets are named from this untruncated base, not from the truncated name in use.
      var baseSheetName = sheetName; // Used by the renaming algorithm
      // Sheet names are limited to 31 characters.
      string sheetTruncatedName = OfficeApiXlsUtil.GetUniqueTruncatedText(sheetList, sheetName, 31);
      Worksheet sheet = CreateWorksheet(sheetTruncatedName);
      int row = 1;
      AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S162", "Computer Name"),IL8NHelper._getstring(category, "S167", "Service Name"), IL8NHelper._getstring(category, "S174", "Display Name"), IL8NHelper._getstring(category, "S48", "Startup Type"), IL8NHelper._getstring(category, "S54", "Start Name") }, _formatHeader);

      // Computers come in the sorted order of their keys, and each key is written as the Computer
      // Name cell.
      SortedDictionary<string, Computer> computersData = data.GetSortedComputersDataForDomainWithCache(domain.id);

      //We need a max number of rows or we get a XLS overflow
      int maxrows = GetMaxRows(computersData.Count);

      int row_fade_color_counter = 0;
      // Services for all computers are loaded at once and looked up by computer id, rather than
      // queried once per computer.
      Dictionary<int, List<WindowsService>> byId = data.GetWindowsServicesByComputerId(); // Pre-Fetch so we don't have to do N+1

      foreach (var sortedComputerRecord in computersData)
      {   
        var computerKey = sortedComputerRecord.Key;
        int computerId = sortedComputerRecord.Value.Id;
        // Computers with no recorded services add no rows.
        if (!byId.ContainsKey(computerId)) continue;
        foreach (WindowsService item in byId[computerId])
        {
          CellFormat format = _formatLeft;
          // The counter is tested before it is incremented, so the first data row (counter 0)
          // keeps _formatLeft.
          if (row_fade_color_counter++ % 2 == 1)
          {
            format = _formatAlt;
            // Disabled services use the faded variant of the current shading.
            if (item.StartMode == "Disabled") format = _formatAltFade;
          }
          else
          {
            if (item.StartMode == "Disabled") format = _formatFade;
          }

          //If we go beyond the max limit we open a new tab
          if (row > 1048576) // 1,048,576  maximum allowable rows in a single sheet, confirmed on https://support.microsoft.com/en-us/office/excel-specifications-and-limits-1672b34d-7043-467e-8e27-269d656771c3
          {
            // When the sheet passes the 1,048,576-row limit, the full sheet is finished and added,
            // and a new one is started with a fresh header, row counter and shading.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 }); // wide columns, to be safe
            book.Sheets.Add(sheet); // Add the old sheet so we don't lose all the data
            // Registering the finished name makes GetUniqueTruncatedText return a different name
            // for the next sheet.
            sheetList.Add(sheetTruncatedName);
            sheetTruncatedName = OfficeApiXlsUtil.GetUniqueTruncatedText(sheetList, baseSheetName, 31);
            sheet = CreateWorksheet(sheetTruncatedName);
            row = 1;
            row_fade_color_counter = 0;
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S162", "Computer Name"),IL8NHelper._getstring(category, "S167", "Service Name"), IL8NHelper._getstring(category, "S174", "Display Name"), IL8NHelper._getstring(category, "S48", "Startup Type"), IL8NHelper._getstring(category, "S54", "Start Name") }, _formatHeader);
          }
          AddToSheet(ref sheet, row++, new string[] { computerKey, item.Name,
            item.DisplayName, item.StartMode, item.StartName }, new CellFormat[]
                { format, format, format, format, format });

          //If we have at least one item in this sheet we add the sheet
          sheetContainsRows = true;
        }
      }

      // Widths are set on the last sheet whether or not it ends up in the book.
      SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 }); // wide columns, to be safe

      if (sheetContainsRows)
      {
        book.Sheets.Add(sheet);
      }
    }

    public static void NonAdDevices(Workbook book, AssessmentData data)
    {
      // The list is sorted by IP before the empty check; an empty list produces no sheet.
      List<SqlScanRecord> computers = data.GetNonDomainDevices(true);
      SqlScanRecordComparerByIp comparer = new SqlScanRecordComparerByIp();
      computers.Sort(comparer);
      if (computers.Count < 1) return;
      Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S33", "Non AD Devices"));
      int row = 1;
      AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S154", "IP Address"),
        IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S184", "Listening Port(s)"), IL8NHelper._getstring(category, "S185", "Device Type"), IL8NHelper._getstring(category, "S454", "MAC Address") }, _formatHeader);

      //We need a max number of rows or we get a XLS overflow
      int maxrows = GetMaxRows(computers.Count);

      Dictionary<string, MacAddressMap> map = data.GetMacAddressMapping();
      Dictionary<string, string> macPerIp = new Dictionary<string, string>();
      foreach (KeyValuePair<string, MacAddressMap> kp in map)
      {
        foreach (string ip in kp.Value.ip.Split(';'))
          if (macPerIp.ContainsKey(ip)) macPerIp[ip] += "," + kp.Value.mac;
          else macPerIp[ip] = kp.Value.mac;
      }

      int ctrRow = 0;
      foreach (SqlScanRecord computer in computers)
      {
        // Stops once maxrows devices have been written.
        if (!(ctrRow < maxrows)) break;
        string hostname = "";
        try
        {
          // The hostname is shown only when it is non-empty and differs from the IP; any exception
          // leaves the cell blank.
          if (!string.IsNullOrEmpty(computer.hostname) && computer.hostname != computer.ip)
            hostname = computer.hostname;
        }
        catch { }

        string ports = string.Empty;
        // Listening ports are shown as their descriptions joined with ", "; a failed lookup leaves
        // the cell empty.
        try
        {
          List<Port> portList = data.GetListeningPortsForScanRecordId(computer.id);
          foreach (Port port in portList)
          {
            string desc = AssessmentData.GetPortDescription(port.Number);
            if (ports == "") ports = desc;
            else ports += ", " + desc;
          }
        }
        catch { }

        CellFormat format = _formatLeft;
        // The format is chosen before ctrRow is incremented, so the first device (index 0) uses
        // _formatLeft.
        if (ctrRow % 2 == 1) format = _formatAlt;

        ctrRow++;
        string system_type = AssessmentData.GetGlobalSystemType(data, computer);
        string macs = "";
        // Devices with no MAC entry for their IP get an empty cell.
        if (macPerIp.ContainsKey(computer.ip)) macs = macPerIp[computer.ip];
        AddToSheet(ref sheet, row++, new string[] { computer.ip, hostname,
          ports, system_type, macs }, format);

      }

      SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 }); // wide columns, to be safe

      book.Sheets.Add(sheet);
    }

    public static void AddSqlServersSection(Workbook book, AssessmentData data)
    {
      // Named domains are written in key order, skipping the literal "No Domain" key, and that
      // group is written last under its localized label.
      SortedDictionary<string, List<SqlServer>> sqlServers = data.GetSqlServers();

      foreach (KeyValuePair<string, List<SqlServer>> kp in sqlServers)
      {
        string domainName = kp.Key;
        if (domainName == "No Domain") continue;
        List<SqlServer> list = kp.Value;
        // Named domains with an empty list get no sheet; the "No Domain" list is passed on
        // whatever its count.
        if (list.Count > 0) SqlServers(book, domainName, list);
      }
      if (sqlServers.ContainsKey("No Domain")) SqlServers(book, IL8NHelper._getstring(category, "S170", "No Domain"), sqlServers["No Domain"]);
    }

    public static void SqlServers(Workbook book, string domainName, List<SqlServer> list)
    {
      // The sheet title is the localized section name plus the domain's short name.
      Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S36", "MS SQL Servers") + "-" + Utility.GetComputerShortName(domainName));
      int row = 1;
      AddToSheet(
        ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S56", "MS SQL Server Name"),
        IL8NHelper._getstring(category, "S57", "Instance"), IL8NHelper._getstring(category, "S346", "Version"), "# " + IL8NHelper._getstring(category, "S249", "of Databases"), IL8NHelper._getstring(category, "S348", "Active SQL Agent Jobs?") },
        _formatHeader);

      //We need a max number of rows or we get a XLS overflow
      int maxrows = GetMaxRows(list.Count);
      // Writes every server in the list in its given order.
      for (int i = 0; i < list.Count; i++)
      {
        SqlServer item = list[i];

        CellFormat format = _formatLeft;
        if (i % 2 == 1) format = _formatAlt;

        string server = item.Server;
        string inst = item.Instance;
        string version = item.Version;
        string dbCount = item.DatabaseCount;
        string jobCount = item.EnabledJobsCount;

        // Blank database or job counts are shown as "<unknown>".
        dbCount = AssessmentData.DefaultStringIfBlank(dbCount, "<unknown>");
        jobCount = AssessmentData.DefaultStringIfBlank(jobCount, "<unknown>");

        AddToSheet(ref sheet, row++, new string[] { server, inst, version, dbCount, jobCount }, format);
      }

      SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 }); // wide columns, to be safe

      book.Sheets.Add(sheet);

    }

    public static void AddWebServersSection(Workbook book, AssessmentData data)
    {
      // Same grouping as the SQL section: named domains first, then "No Domain" with its localized
      // label.
      SortedDictionary<string, List<SqlWebServer>> webServers = data.GetWebServers(true);

      foreach (KeyValuePair<string, List<SqlWebServer>> kp in webServers)
      {
        string domainName = kp.Key;
        if (domainName == "No Domain") continue;
        List<SqlWebServer> list = kp.Value;
        if (list.Count > 0) WebServers(book, domainName, list);
      }
      if (webServers.ContainsKey("No Domain")) WebServers(book, IL8NHelper._getstring(category, "S170", "No Domain"), webServers["No Domain"]);
    }

    public static void WebServers(Workbook book, string domainName, List<SqlWebServer> list)
    {
      Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S38", "Web Servers") + "-" + Utility.GetComputerShortName(domainName));

      //"IP Address", "Computer Name", "Listening Port(s)", "Server Type"
      int row = 1;
      AddToSheet(
        ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S154", "IP Address"),
          IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S184", "Listening Port(s)"), IL8NHelper._getstring(category, "S247", "Server Type") },
        _formatHeader);

      //We need a max number of rows or we get a XLS overflow
      int maxrows = GetMaxRows(list.Count);

      SqlWebServerComparerByIp comparer = new SqlWebServerComparerByIp();
      // Sorts the caller's list in place by IP before writing, so the caller sees the new order
      // too.
      list.Sort(comparer);

      for (int i = 0; i < list.Count; i++)
      {
        SqlWebServer item = list[i];

        CellFormat format = _formatLeft;
        if (i % 2 == 1) format = _formatAlt;

        // Hostnames are reduced to their short form and upper-cased.
        string hostname = Utility.GetComputerShortName(item.hostname).ToUpper();
        AddToSheet(
        ref sheet, row++, new string[] { item.ip, hostname, item.portStr, item.serverType },
        format);
      }

      //Set column width
      SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 40, 40 }); // wide columns, to be safe

      book.Sheets.Add(sheet);

    }

    public static void AddTimeServersSection(Workbook book, AssessmentData data)
    {
      // Named domains come first, and the "No Domain" group is written last under its localized
      // label.
      SortedDictionary<string, List<TimeServer>> hashTimeServers = data.GetTimeServers(false);

      foreach (KeyValuePair<string, List<TimeServer>> kp in hashTimeServers)
      {
        string domainName = kp.Key;
        if (domainName == "No Domain") continue;
        List<TimeServer> list = kp.Value;
        if (list.Count > 0) TimeServers(book, domainName, list);
      }
      if (hashTimeServers.ContainsKey("No Domain")) TimeServers(book, IL8NHelper._getstring(category, "S170", "No Domain"), hashTimeServers["No Domain"]);

    }

    public static void TimeServers(Workbook book, string domainName, List<TimeServer> list)
    {
      Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S220", "Time Servers") + "-" + Utility.GetComputerShortName(domainName));
      int row = 1;
      AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S221", "Time Server Name"),
        IL8NHelper._getstring(category, "S154", "IP Address") }, _formatHeader);

      //We need a max number of rows or we get a XLS overflow
      int maxrows = GetMaxRows(list.Count);
      for (int i = 0; i < list.Count; i++)
      {
        TimeServer item = list[i];

        CellFormat format = _formatLeft;
        if (i % 2 == 1) format = _formatAlt;

        // The name is shortened and upper-cased in the same way as for web servers.
        string hostname = Utility.GetComputerShortName(item.Name).ToUpper();
        AddToSheet(ref sheet, row++, new string[] { hostname, item.Ipaddress },
          format);
      }

      SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 }); // wide columns, to be safe

      book.Sheets.Add(sheet);
    }

    public static void AddExchangeServersSection(Workbook book, AssessmentData data)
    {
      // Uses the same per-domain pattern as the other server sections.
      SortedDictionary<string, List<ExchangeServer>> exchangeServers = data.GetExchangeServers(false);

      foreach (KeyValuePair<string, List<ExchangeServer>> kp in exchangeServers)
      {
        string domainName = kp.Key;
        if (domainName == "No Domain") continue;
        List<ExchangeServer> list = kp.Value;
        if (list.Count > 0) ExchangeServers(book, domainName, list);
      }
      if (exchangeServers.ContainsKey("No Domain")) ExchangeServers(book, IL8NHelper._getstring(category, "S170", "No Domain"), exchangeServers["No Domain"]);
    }

    public static void ExchangeServers(Workbook book, string domainName, List<ExchangeServer> list)
    {
      Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S42", "Exchange Servers") + "-" + Utility.GetComputerShortName(domainName));
      int row = 1;
      AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S336", "Exchange Server Name"),
        IL8NHelper._getstring(category, "S278", "Type") }, _formatHeader);

      //We need a max number of rows or we get a XLS overflow
      int maxrows = GetMaxRows(list.Count);
      for (int i = 0; i < list.Count; i++)
      {
        ExchangeServer item = list[i];

        CellFormat format = _formatLeft;
        if (i % 2 == 1) format = _formatAlt;

        string hostname = Utility.GetComputerShortName(item.Name).ToUpper();
        // The column headed "Type" is filled from the Version field.
        AddToSheet(ref sheet, row++, new string[] { hostname, item.Version },
        format);
      }

      SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 }); // wide columns, to be safe

      book.Sheets.Add(sheet);

    }

    public static void AddDhcpServersSection(Workbook book, AssessmentData data)
    {
      // All DHCP servers are gathered into one list and handed to
      // FullDetailExcelReport.DhcpServers for a single assessment-wide sheet, rather than to the
      // per-domain DhcpServers below.
      List<Dhcp> all = data.GetDhcpServers();

      //-----------------------------------------------
      // Default worksheet for the entire assessment
      //-----------------------------------------------
      NetworkAssessment.SQLite.Reports.FullDetailExcelReport.DhcpServers(book, all);

      return;
    }

    public static void DhcpServers(Workbook book, string domainName, List<Dhcp> all)
    {
      Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S335", "DHCP Servers") + "-" + Utility.GetComputerShortName(domainName));

      int row = 1;
      AddToSheet(
        ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S163", "IP Address(es)"), IL8NHelper._getstring(category, "S353", "Server Name"), IL8NHelper._getstring(category, "S354", "Errors (last 24 hours)") },
        _formatHeader);

      //We need a max number of rows or we get a XLS overflow
      int maxrows = GetMaxRows(all.Count);
      for (int i = 0; i < all.Count; i++)
      {
        Dhcp item = all[i];

        // alternating row colors
        CellFormat format = _formatLeft;
        if (i % 2 == 1) format = _formatAlt;

        // Each event becomes "date time id message", cleaned and stripped of tabs, and the events
        // are joined with newlines into one cell.
        string history = "";
        foreach (Event entry in item.EventlogEntries)
        {
          string temp = entry.Date + " " + entry.Time + " " + entry.Eventid + " " + entry.Message;

          temp = OfficeApiUtil.CleanUpString(temp);

          temp = temp.Replace("\t", string.Empty);

          if (history == "") history = temp;
          else history = history + System.Environment.NewLine + temp;
        }

        if (item.EventlogEntries.Count < 1) history = IL8NHelper._getstring(category, "S407", "<none>");

        AddToSheet(
          ref sheet, row++, new string[] { item.Ip, item.Name, history },
          format);
      }
      // The third column is much wider to fit the multi-line event history.
      SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 30, 150 }); // wide columns, to be safe
      book.Sheets.Add(sheet);
    }

    public static void AddHyperVServersSection(Workbook book, AssessmentData data)
    {
      // Named domains first, then the "No Domain" group with its localized label.
      SortedDictionary<string, List<SqlHyperVServer>> hypervServers = data.GetHyperVServers(false);

      foreach (KeyValuePair<string, List<SqlHyperVServer>> kp in hypervServers)
      {
        string domainName = kp.Key;
        if (domainName == "No Domain") continue;
        List<SqlHyperVServer> list = kp.Value;
        if (list.Count > 0) HyperVServers(book, domainName, list);
      }
      if (hypervServers.ContainsKey("No Domain")) HyperVServers(book, IL8NHelper._getstring(category, "S170", "No Domain"), hypervServers["No Domain"]);

    }

    public static void HyperVServers(Workbook book, string domainName, List<SqlHyperVServer> list)
    {

      Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S46", "Hyper-V Servers") + "-" + Utility.GetComputerShortName(domainName));
      int row = 1;
      // Two header rows: the first holds Host and the guest group title, the second holds the
      // guest column titles under that group.
      AddToSheet(
        ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S357", "Host"), IL8NHelper._getstring(category, "S358", "Hyper-V Guest Information") },
        _formatHeader);
      AddToSheet(
        ref sheet, row++, new string[] { "", IL8NHelper._getstring(category, "S359", "Name"), IL8NHelper._getstring(category, "S360", "State"), IL8NHelper._getstring(category, "S165", "Operating System"), IL8NHelper._getstring(category, "S361", "Notes"), IL8NHelper._getstring(category, "S163", "IP Address(es)") },
        _formatHeader);

      // Merge cells for the titles "Host" and "Hyper-V Guest Information"
      MergedCell mergedCell = new MergedCell("A1:A2");
      // A1:A2 merges the Host title down both header rows, and B1:F1 spans the group title across
      // the five guest columns.
      sheet.MergedCells.Add(mergedCell);
      mergedCell = new MergedCell("B1:F1");
      sheet.MergedCells.Add(mergedCell);

      //Sort the servers so that output for Guest Information is alphabetical      
      SqlHyperVServerComparer comparer = new SqlHyperVServerComparer();
      // Sorting the hosts makes the guest blocks appear in alphabetical order.
      list.Sort(comparer);

      int maxrows = GetMaxRows(list.Count);
      // Writes at most maxrows hosts, each as a block of one row per guest; a host with no guests
      // writes nothing.
      for (int i = 0; i < maxrows; i++)
      {
        SqlHyperVServer server = list[i];

        // rowFirst holds this host's guest count and rowLast the sheet row where its block begins.
        int rowFirst = server.hypervGuestRows.Count;
        int rowLast = row; //beginning row of this host.
        //For each server get each guest
        for (int b = 0; b < server.hypervGuestRows.Count; b++)
        {
          DataRow guest = server.hypervGuestRows[b];
          string elementName = SQLiteDatabase.GetStringFromDataRow(guest, "elementName");
          string guestOperatingSystem = SQLiteDatabase.GetStringFromDataRow(guest, "guestOperatingSystem");
          string notes = SQLiteDatabase.GetStringFromDataRow(guest, "notes");
          string enabledState = SQLiteDatabase.GetStringFromDataRow(guest, "enabledState");
          string ipAddresses = SQLiteDatabase.GetStringFromDataRow(guest, "ipAddresses");
          // The raw enabledState is turned into readable text for the State column.
          string state_decoded = AssessmentData.HyperVGetStateString(enabledState);

          // alternating row colors
          CellFormat format = _formatLeft;
          // Shading alternates per host rather than per guest, so all guests of one host share a
          // format.
          if (i % 2 == 1) format = _formatAlt;

          //For only the first cell we add the host name and the os separated by a linebreak.
          string host = "";
          // Only the first guest row carries the host name, with the host OS in parentheses on a
          // second line when it is known.
          if (b == 0)
          {
            host = server.name;
            if (server.os != "")
            {
              host = host + "\n(" + server.os + ")";
            }
          }

          //If we are merging rows then for the last guest (b=server.hypervGuestRows.Count-1) we do that.
          if (b == rowFirst - 1)
          {
            mergedCell = new MergedCell("A" + rowLast.ToString() + ":A" + row.ToString());
            sheet.MergedCells.Add(mergedCell);
          }
          // row is passed without incrementing here, so the alignment step below can still reach
          // the row just written; the increment follows after it.
          AddToSheet(ref sheet, row, new string[] { host,
            elementName, state_decoded, guestOperatingSystem, notes, (ipAddresses!=null) ? ipAddresses : "" }, format);

          if (b == 0)
          {
            //For the Host cell align the cell vertically to top                  
            Cell cell = (Cell)sheet.Rows[row - 1].Cells[0];
            // The host cell is top-aligned so the name sits at the top of its merged block.
            cell.Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
          }
          row++;
        }
      }
      // The notes and IP columns get the widest settings.
      SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 40, 25, 15, 40, 70, 70 }); // wide columns, to be safe
      book.Sheets.Add(sheet);
    } //HyperVServers
  }
}
