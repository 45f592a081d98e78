/*
 * Reads the findings an assessment run stored in its SQLite database through the shared `db`
 * connection and turns rows into report-ready values. These cover sensitive-data files (PII, card
 * numbers, GDPR and ePHI), VMware hosts and guests, user password expiry, listening ports, group
 * policy links, privileged group members, logon-derived usernames, network speed test output,
 * update data, the collection time zone and cached continuity-unit devices. Each method builds its
 * own SQL text, fills a fresh or cleared DataTable through `db.GetDataTable`, and reads columns
 * with the static row helpers. Most methods catch exceptions per row or per method, so a bad row
 * is skipped and the caller gets a partial or empty result rather than an exception. Only the
 * continuity device list is cached on the instance between calls.
 */
using Ionic.Zip;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using NetworkAssessment.style;
using NetworkAssessment.Obvenia;
using Newtonsoft.Json.Linq;

namespace NetworkAssessment.SQLite.Data;

/// <summary>
/// Wraps a loaded assessment database with convenience methods for reading collected data.
/// </summary>
public partial class AssessmentData : IDisposable
{
    /// <summary>
    /// Get last modified of a sensitive data file
    /// </summary>
    /// <param name="computerId"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public String GetSensitiveDataFileLastModified(int computerId, String fileName)
    {
        // Single quotes in the file name are doubled so the name stays inside the SQL string
        // literal, and a null name is matched as an empty string.
        String query = "select modifiedTime from panFiles where computerId = " + computerId + " and fileName = '" + (fileName ?? "").Replace("'", "''") + "'";

        DataTable dt = new DataTable();
        db.GetDataTable(query, ref dt);
        // Returns the first non-empty modifiedTime among the matching rows, so a row with a blank
        // time does not hide a later row that has one. If no row has a value, the result is an
        // empty string.
        foreach (DataRow row in dt.Rows)
        {
            String result = SQLiteDatabase.GetStringFromDataRow(row, 0);
            if (!String.IsNullOrEmpty(result))
            {
                return result;
            }
        }
        return "";
    }

    /// <summary>
    /// Get a list of computer id's with the filenames and types of sensitive
    /// data found on the computers
    /// </summary>
    /// <param name="includeEphi"></param>
    /// <returns></returns>
    public SortedDictionary<int, SortedDictionary<String, List<String>>> GetComputerIdsAndSensitiveDataFilenamesAndTypes(bool includeEphi)
    {
        // The result maps computer id to file name to the sensitive-data types found in that file.
        // Both dictionaries are sorted by key, and each type list keeps insertion order: PII types
        // first, then card types, then ePHI.
        SortedDictionary<int, SortedDictionary<String, List<String>>> result = new SortedDictionary<int, SortedDictionary<String, List<String>>>();

        DataTable dt = new DataTable();

        // DOB matches are left out of the PII pass, and so are files whose name contains s3db.
        String selectPiiQuery = "select distinct computerId, filename, piiType FROM piiFiles "
            + " where piiType != 'DOB' and filename not like '%s3db%'";
        String selectPanQuery = "select distinct a.computerId, a.filename, b.cardType from panFiles a join panEntries b on (a.id = b.panFileId)";

        db.GetDataTable(selectPiiQuery, ref dt);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            int computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
            String fileName = SQLiteDatabase.GetStringFromDataRow(dr, "filename");
            String piiType = SQLiteDatabase.GetStringFromDataRow(dr, "piiType");

            // This dictionary is only kept when the computer has no entry yet. Otherwise the
            // existing entry is used, so rows for the same computer merge into one map.
            SortedDictionary<String, List<String>> computerSensitiveDataFiles = new SortedDictionary<string, List<String>>();
            if (!result.ContainsKey(computerId))
            {
                result.Add(computerId, computerSensitiveDataFiles);
            }
            else
            {
                computerSensitiveDataFiles = result[computerId];
            }

            // A file seen again adds its type only if the type is not already listed. For example,
            // a.txt with SSN rows and Visa card rows ends up as ["SSN", "Visa"].
            if (!computerSensitiveDataFiles.ContainsKey(fileName))
            {
                computerSensitiveDataFiles.Add(fileName, new List<String>() { piiType });
            }
            else
            {
                if (!computerSensitiveDataFiles[fileName].Contains(piiType))
                {
                    computerSensitiveDataFiles[fileName].Add(piiType);
                }
            }
        }

        // Clear empties the rows of the previous query before the same table is reused for the
        // card-number query.
        dt.Clear();
        db.GetDataTable(selectPanQuery, ref dt);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            int computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
            String fileName = SQLiteDatabase.GetStringFromDataRow(dr, "filename");
            String cardType = SQLiteDatabase.GetStringFromDataRow(dr, "cardType");

            SortedDictionary<String, List<String>> computerSensitiveDataFiles = new SortedDictionary<string, List<String>>();
            if (!result.ContainsKey(computerId))
            {
                result.Add(computerId, computerSensitiveDataFiles);
            }
            else
            {
                computerSensitiveDataFiles = result[computerId];
            }

            if (!computerSensitiveDataFiles.ContainsKey(fileName))
            {
                computerSensitiveDataFiles.Add(fileName, new List<String>() { cardType });
            }
            else
            {
                if (!computerSensitiveDataFiles[fileName].Contains(cardType))
                {
                    computerSensitiveDataFiles[fileName].Add(cardType);
                }
            }
        }

        // Medical-file matches carry no type column, so every such file gets the fixed label ePHI.
        // This pass runs only when the caller asks for it.
        if (includeEphi)
        {
            dt.Clear();
            String selectMedicalFilesQuery = "select distinct computerId, filename from hipaaDeepMedicalFiles";
            db.GetDataTable(selectMedicalFilesQuery, ref dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                int computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                String fileName = SQLiteDatabase.GetStringFromDataRow(dr, "filename");

                SortedDictionary<String, List<String>> computerSensitiveDataFiles = new SortedDictionary<string, List<String>>();
                if (!result.ContainsKey(computerId))
                {
                    result.Add(computerId, computerSensitiveDataFiles);
                }
                else
                {
                    computerSensitiveDataFiles = result[computerId];
                }
                String piiType = "ePHI";
                if (!computerSensitiveDataFiles.ContainsKey(fileName))
                {
                    computerSensitiveDataFiles.Add(fileName, new List<String>() { piiType });
                }
                else
                {
                    if (!computerSensitiveDataFiles[fileName].Contains(piiType))
                    {
                        computerSensitiveDataFiles[fileName].Add(piiType);
                    }
                }
            }
        }

        return result;
    }

    public Int64 GetPiiFilesCount()
    {
        Int64 result = 0;

        DataTable dt = new DataTable();

        String query = "select count (*) FROM piiFiles where filename not like '%s3db%'";
        db.GetDataTable(query, ref dt);
        foreach (DataRow row in dt.Rows)
        {
            // The column is looked up by the expression text "count (*)", which is the name SQLite
            // gives an unaliased expression column, so the spacing here must match the query. With
            // no rows, the result stays 0.
            result = SQLiteDatabase.GetLongFromDataRow(row, "count (*)");
        }

        return result;
    }

    public Int64 GetPiiFilesCountExceptDOB()
    {
        Int64 result = 0;

        DataTable dt = new DataTable();

        // Uses the same s3db exclusion as the count above and also drops DOB matches, so this
        // count is never larger than GetPiiFilesCount.
        String query = "select count (*) FROM piiFiles where piiType != 'DOB' and filename not like '%s3db%'";
        db.GetDataTable(query, ref dt);
        foreach (DataRow row in dt.Rows)
        {
            result = SQLiteDatabase.GetLongFromDataRow(row, "count (*)");
        }
        return result;
    }

    public Int64 GetCardPanFilesEntriesCount()
    {
        Int64 result = 0;

        DataTable dt = new DataTable();

        // Counts rows of the file-to-entry join, so a file with three card entries adds three, and
        // files with no entries add nothing.
        String query = "select count (*) from (select a.computerId, a.filename, b.cardType, b.cardNumber from panFiles a join panEntries b on (a.id = b.panFileId))";
        db.GetDataTable(query, ref dt);
        foreach (DataRow row in dt.Rows)
        {
            result = SQLiteDatabase.GetLongFromDataRow(row, "count (*)");
        }
        return result;
    }

    public List<int> GetComputerIdsWithPiiExceptDOB()
    {
        List<int> result = new List<int>();

        // The query names the column computerid while the read uses computerId. DataTable column
        // lookup ignores case when no two columns differ only by case, so both refer to the same
        // column.
        String query = "select distinct computerid from piifiles where piiType != 'DOB' and filename not like '%s3db%'";

        DataTable dt = new DataTable();
        db.GetDataTable(query, ref dt);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            int computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
            // The Contains check is a second guard on top of SQL distinct and keeps the list free
            // of duplicates. The order is whatever SQLite returns.
            if (!result.Contains(computerId))
            {
                result.Add(computerId);
            }
        }

        return result;
    }

    public List<int> GetComputerIdsWithCardPanEntries()
    {
        List<int> result = new List<int>();

        // The inner join restricts the ids to computers that have at least one card entry, not
        // just a recorded card-scan file.
        String query = "select distinct computerid from (select a.computerId, a.filename, b.cardType, b.cardNumber from panFiles a join panEntries b on (a.id = b.panFileId))";

        DataTable dt = new DataTable();
        db.GetDataTable(query, ref dt);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            int computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
            if (!result.Contains(computerId))
            {
                result.Add(computerId);
            }
        }

        return result;
    }

    /// <summary>
    /// Return true if there is VMware data to be shown, false otherwise
    /// </summary>
    /// <returns></returns>
    public bool HaveVMwareData()
    {
        int count = 0;
        // An empty filter argument counts every host row. Any positive count means there is data
        // to show.
        db.GetCountFromTable("vmwareHosts", "", ref count);
        return count > 0;
    }

    /// <summary>
    /// Retrieve a SortedDictionary of VMware servers arranged by their domain/hostname.
    /// </summary>
    /// <returns></returns>
    public SortedDictionary<String, List<SqlVMwareServer>> GetVMwareServers()
    {
        DataTable dt = new DataTable();
        db.GetDataTable("select * from vmwareHosts", ref dt);

        SortedDictionary<String, List<SqlVMwareServer>> result = new SortedDictionary<String, List<SqlVMwareServer>>();
        SqlVMwareServer server = null;

        List<SqlVMwareServer> hostList = null;
        // hostKey and hostList are reused across iterations. Each row recomputes the key, and a
        // list is only created the first time a key appears.
        String hostKey = "";

        // Loop through rows containing VMware host values
        foreach (DataRow row in dt.Rows)
        {
            server = new SqlVMwareServer();
            int vmwareHostId = SQLiteDatabase.GetIntFromDataRow(row, "id");
            server.name = SQLiteDatabase.GetStringFromDataRow(row, "name");
            server.hostname = SQLiteDatabase.GetStringFromDataRow(row, "hostname");

            server.version = SQLiteDatabase.GetStringFromDataRow(row, "version");

            // Arrange servers by hostname / domain, NOT by IP or node name
            hostKey = NO_DOMAIN_KEY;
            // Hosts with an empty hostname are grouped under NO_DOMAIN_KEY, so several such hosts
            // share one list.
            if (!String.IsNullOrEmpty(server.hostname))
            {
                hostKey = server.hostname;
            }

            if (!result.ContainsKey(hostKey))
            {
                hostList = new List<SqlVMwareServer>();
                result.Add(hostKey, hostList);
            }
            // The server is added before its guests are loaded. The list holds a reference to the
            // same object, so the guests added below still appear in the result.
            result[hostKey].Add(server);

            #region add the VM guests to this object from the DataTable

            // Query VMware guest (VM) values for this host
            DataTable hostGuestTable = new DataTable();
            // One guest query runs per host row, keyed by the host's numeric id. The guest rows
            // are stored as raw DataRows rather than mapped objects.
            db.GetDataTable("select * from vmwareGuests where vmwareHostId = " + vmwareHostId, ref hostGuestTable);

            // For each row - i.e. each VMware guest...
            foreach (DataRow hostGuestRow in hostGuestTable.Rows)
            {
                // Add the DataRow directly to the data structure
                server.vmwareGuestRows.Add(hostGuestRow);
            } // foreach host guest in every table

            #endregion
        } // foreach host in every table

        // Sort the guests within each server                    
        var vmwareServerGuestComparer = new SqlVMwareServerGuestComparer();

        // Sort each host's guests in the data structure
        foreach (var pair in result)
        {
            // Sorting waits until every host is loaded. The single comparer instance is shared by
            // every host's guest list.
            foreach (var hostServer in pair.Value)
            {
                // Pass an IComparer
                hostServer.vmwareGuestRows.Sort(vmwareServerGuestComparer);
            }
        } // sort the guests within each server

        return result;
    }

    /// <summary>
    /// Return true if this data is from a BDR assessment, false otherwise.
    /// </summary>
    /// <returns></returns>
    public bool IsBdr()
    {
        bool result = false;
        DataTable dt = new DataTable();
        // The stored command-line arguments of the collection run decide whether this is a BDR
        // assessment.
        db.GetDataTable("select value from collectionDetails where property='args' ", ref dt);
        foreach (DataRow row in dt.Rows)
        {
            String value = SQLiteDatabase.GetStringFromDataRow(row, "value");
            // Split with no arguments breaks on whitespace. Any token beginning with -bdr in any
            // letter case counts, so -bdr and -BDRextra both match.
            var parts = value.Split();
            var hasBdr = false;
            foreach (var str in parts)
            {
                if (str.StartsWith("-bdr", StringComparison.CurrentCultureIgnoreCase))
                {
                    hasBdr = true;
                }
            }
            // Each row overwrites the result, so with several args rows only the last one decides.
            result = hasBdr;
        }
        return result;
    }

    public List<GdprDataItem> GetGdprDataItemsForDomain(int domainId)
    {
        List<GdprDataItem> result = new List<GdprDataItem>();
        // Unlike the per-computer variant, this one selects every GDPR entry on computers in the
        // given domain through the computers join. Rows are ordered by computer id so one
        // computer's items stay together.
        String selectQuery = "select gdprFiles.computerId, gdprFiles.filename,gdprEntries.country, gdprEntries.triggerTerm, gdprEntries.matchValue ,gdprEntries.offset from gdprFiles join gdprEntries on (gdprEntries.gdprFileId = gdprFiles.id) join computers on (gdprFiles.computerId = computers.id) where computers.domainId = " + domainId + " order by gdprFiles.computerId ";

        DataTable dt = new DataTable();
        db.GetDataTable(selectQuery, ref dt);
        foreach (DataRow dataRow in dt.Rows)
        {
            result.Add(new GdprDataItem(dataRow));
        }

        return result;
    }

    public List<GdprDataItem> GetGdprDataItemsForComputer(int computerId)
    {
        List<GdprDataItem> result = new List<GdprDataItem>();
        String selectQuery = "select gdprFiles.computerId, gdprFiles.filename, gdprEntries.country, gdprEntries.triggerTerm, gdprEntries.matchValue, gdprEntries.offset " +
            "from gdprFiles " +
            "join gdprEntries on (gdprEntries.gdprFileId = gdprFiles.id) " +
            "join computers on (gdprFiles.computerId = computers.id) " +
            "where computers.Id = " + computerId + " " +
            "order by gdprFiles.computerId";

        DataTable dt = new DataTable();
        db.GetDataTable(selectQuery, ref dt);
        foreach (DataRow dataRow in dt.Rows)
        {
            result.Add(new GdprDataItem(dataRow));
        }

        return result;
    }

    public List<PiiDataItem> GetPiiFilesItemsForComputer(int computerId)
    {
        List<PiiDataItem> result = new List<PiiDataItem>();

        String selectQuery = "select * from piiFiles where " +
            "computerId = " + computerId + " ";

        DataTable dt = new DataTable();
        db.GetDataTable(selectQuery, ref dt);
        foreach (DataRow dataRow in dt.Rows)
        {
            String piiType = SQLiteDatabase.GetStringFromDataRow(dataRow, "piiType");
            // SSN values are masked before they leave this method. Every other PII type is passed
            // through unchanged.
            if (piiType == "SSN")
            {
                try
                {
                    // Shorten the SSN number
                    String pii = SQLiteDatabase.GetStringFromDataRow(dataRow, "pii");
                    // Keeps the first two and last two characters around a fixed mask. For
                    // example, 123-45-6789 becomes 12*-**-**89. A value shorter than two
                    // characters throws here, and the catch leaves that row out of the result.
                    String beginning = pii.Substring(0, 2);
                    String end = pii.Substring(pii.Length - 2);
                    String piiAnonymous = beginning + "*-**-**" + end;
                    // NewRow gives a detached row with the same columns as the query result, so
                    // PiiDataItem can read it like any other row. The row is never added to the
                    // table.
                    DataRow modifiedRow = dt.NewRow();
                    modifiedRow["computerId"] = SQLiteDatabase.GetStringFromDataRow(dataRow, "computerId");
                    modifiedRow["filename"] = SQLiteDatabase.GetStringFromDataRow(dataRow, "filename");
                    modifiedRow["piiType"] = SQLiteDatabase.GetStringFromDataRow(dataRow, "piiType");
                    modifiedRow["pii"] = piiAnonymous;

                    result.Add(new PiiDataItem(modifiedRow));
                }
                catch (Exception) { }
            }
            else
            {
                result.Add(new PiiDataItem(dataRow));
            }
        }

        return result;
    }

    public List<PanDataItem> GetPanDataItemsForComputer(int computerId)
    {
        List<PanDataItem> result = new List<PanDataItem>();
        String tableName = "panEntries";

        // Selects the file name from panFiles together with each entry's fields and filters on the
        // file's computer id, so every item carries the file it was found in.
        String selectQuery = "SELECT e.id, e.computerId, e.panFileId, e.cardType, e.cardNumber, e.count, f.filename" +
                " FROM " + tableName + " e" +
                " JOIN panFiles f on e.panFileId = f.id" +
                " WHERE f.computerId = " + computerId;

        DataTable dt = new DataTable();
        db.GetDataTable(selectQuery, ref dt);
        foreach (DataRow dataRow in dt.Rows)
        {
            result.Add(new PanDataItem(dataRow));
        }

        return result;
    }

    public List<String> GetPanFileNamesForComputer(int computerId)
    {
        List<String> result = new List<String>();
        // The inner join means only files with at least one card entry are listed, and DISTINCT
        // removes the repeats that one file with many entries would produce.
        String selectQuery = "SELECT DISTINCT filename" +
            " FROM panFiles" +
            " JOIN panEntries ON panFiles.id = panEntries.panFileId" +
            " WHERE panFiles.computerId = " + computerId;

        // A query or read failure is logged, and the names collected so far are still returned.
        try
        {
            DataTable dt = new DataTable();
            db.GetDataTable(selectQuery, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                result.Add(SQLiteDatabase.GetStringFromDataRow(row, 0));
            }
        }
        catch (Exception ex)
        {
            ReportLogger.Log(ex);
        }

        return result;
    }

    public Dictionary<String, String> GetExtraUserData(int userId)
    {
        var result = new Dictionary<String, String>();
        // Without an open database, an empty dictionary is returned instead of querying.
        if (db == null)
        {
            return result;
        }

        String query = "select a.access, a.accountExpires, a.pwdExpires, a.pwdLastSet, " +
            "b.maxPwdAge from users as a join domains as b on (a.domainId = b.id) where a.id = " + userId;
        DataTable dt = new DataTable();
        db.GetDataTable(query, ref dt);
        // The first row that gets through without an exception fills the result and ends the loop
        // with break. A row that throws is skipped and the next one is tried.
        foreach (DataRow dr in dt.Rows)
        {
            try
            {
                String access = SqliteHelper.GetStringFromDataRow(dr, "access");
                String maxPwdAge = SqliteHelper.GetStringFromDataRow(dr, "maxPwdAge");
                String accountExpires = SqliteHelper.GetStringFromDataRow(dr, "accountExpires");
                String pwdExpires = SqliteHelper.GetStringFromDataRow(dr, "pwdExpires");
                String pwdLastSet = SqliteHelper.GetStringFromDataRow(dr, "pwdLastSet");

                // The expiry stays <never> unless pwdExpires reads true in any case, maxPwdAge is
                // not negative, and maxPwdAge parses as a TimeSpan.
                String pwdExpiresStr = "<never>";
                if (access != "")
                {
                    result.Add("access", access);
                }
                if (pwdExpires.ToLower() == "true")
                {
                    if (!maxPwdAge.ToString().StartsWith("-"))
                    {
                        TimeSpan maxPwdAgeSpan = new TimeSpan();
                        if (TimeSpan.TryParse(maxPwdAge, out maxPwdAgeSpan))
                        {
                            // The expiry is the last-set time plus the domain's maximum age. For
                            // example, a maxPwdAge of 42.00:00:00 adds 42 days to the parsed
                            // pwdLastSet. If pwdLastSet cannot be parsed, DateTime.Parse throws
                            // and the catch moves on to the next row.
                            pwdExpiresStr = DateTime.Parse(pwdLastSet).Add(maxPwdAgeSpan).ToString() ?? "";
                        }
                    }
                }
                result.Add("pwdExpiresStr", pwdExpiresStr);
                break;
            }
            catch
            {

            }
        }

        return result;
    }

    public Dictionary<int, Dictionary<String, String>> GetUserIdsAndExtraUserDataDict()
    {
        var result = new Dictionary<int, Dictionary<String, String>>();
        if (db == null)
        {
            return result;
        }

        // This is the bulk form of GetExtraUserData: one query for all users, with the user id
        // selected so results can be keyed by it.
        String query = "select a.id, a.access, a.accountExpires, a.pwdExpires, a.pwdLastSet, " +
            "b.maxPwdAge from users as a join domains as b on (a.domainId = b.id)";
        DataTable dt = new DataTable();
        db.GetDataTable(query, ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            try
            {
                var userData = new Dictionary<String, String>();
                int userId = SqliteHelper.GetIntFromDataRow(dr, "id");
                String access = SqliteHelper.GetStringFromDataRow(dr, "access");
                String maxPwdAge = SqliteHelper.GetStringFromDataRow(dr, "maxPwdAge");
                String accountExpires = SqliteHelper.GetStringFromDataRow(dr, "accountExpires");
                String pwdExpires = SqliteHelper.GetStringFromDataRow(dr, "pwdExpires");
                String pwdLastSet = SqliteHelper.GetStringFromDataRow(dr, "pwdLastSet");

                String pwdExpiresStr = "<never>";
                if (access != "")
                {
                    userData.Add("access", access);
                }
                if (pwdExpires.ToLower() == "true")
                {
                    if (!maxPwdAge.ToString().StartsWith("-"))
                    {
                        TimeSpan maxPwdAgeSpan = new TimeSpan();
                        if (TimeSpan.TryParse(maxPwdAge, out maxPwdAgeSpan))
                        {
                            pwdExpiresStr = DateTime.Parse(pwdLastSet).Add(maxPwdAgeSpan).ToString() ?? "";
                        }
                    }
                }
                userData.Add("pwdExpiresStr", pwdExpiresStr);
                // Assigning by index means a user id that appears on more than one row keeps the
                // data from the last row. Rows that throw are left out.
                result[userId] = userData;
            }
            catch
            {

            }
        }

        return result;
    }

    public String GetListeningPortStringForAllIps(String ipStr)
    {
        var ipList = GetOnlyIpV4AddressesAsList(ipStr);
        // Keying by the numeric port both removes duplicates across the addresses and sorts the
        // joined text in ascending port order. When a port appears again, the first description
        // wins.
        var dict = new SortedDictionary<int, String>();
        try
        {
            foreach (var ip in ipList)
            {
                List<Port> listeningPortsForIp = GetListeningPortsForComputerByIp(ip);
                foreach (var port in listeningPortsForIp)
                {
                    try
                    {
                        int portint = -1;
                        // When TryParse fails it sets portint to 0, not -1, so all non-numeric
                        // port numbers share key 0 and only the first of them is kept.
                        int.TryParse(port.Number, out portint);
                        if (!dict.ContainsKey(portint))
                        {
                            dict.Add(portint, port.GetDescription());
                        }
                    }
                    catch
                    {

                    }
                }
            }
            // For example, ports 443 and 80 on one address and 80 on another produce the
            // descriptions for 80 and then 443, joined by a comma and a space. Any failure outside
            // the per-port catch yields an empty string.
            return string.Join(", ", dict.Values.ToArray());
        }
        catch
        {

        }
        return "";
    }

    public List<SqlGroupPolicy> GetSqlGroupPolicies(int domainId)
    {
        var result = new List<SqlGroupPolicy>();
        DataTable dt = new DataTable();
        db.GetDataTable("select displayName, guid, distinguishedname, whenCreated, whenChanged, flags from groupPolicies " +
            "where domainId = " + domainId + " order by displayName", ref dt);

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            try
            {
                DataRow dr = dt.Rows[i];
                var newItem = new SqlGroupPolicy(dr);
                result.Add(newItem);

                // Both dates are reformatted in place after the policy is added, so a formatting
                // failure still leaves the policy in the list.
                newItem.whenCreated = reportStyle.GetDateFormattedWithTime(newItem.whenCreated);
                newItem.whenChanged = reportStyle.GetDateFormattedWithTime(newItem.whenChanged);
            }
            catch
            {

            }
        }

        // Distinguished names of OUs flagged show-in-advanced-view-only are collected in lower
        // case. Below, OUs under any of them are skipped.
        var ouTopLevelDnList = new List<String>();
        db.GetDataTable("select distinguishedname from ous where domainId = " + domainId +
            " and showinadvancedviewonly ='True' order by name", ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            ouTopLevelDnList.Add(SQLiteDatabase.GetStringFromDataRow(dr, "distinguishedname").ToLower());
        }

        dt.Clear();
        db.GetDataTable("select name, gplink from domains where id = " + domainId, ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            var name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
            var gpLink = SQLiteDatabase.GetStringFromDataRow(dr, "gplink");

            // The domain's own link value is processed with the domain name, which has no equals
            // sign, so those links take the plain name as their path and location.
            ProcessGpLinkValue(result, gpLink, name);
        }

        dt.Clear();
        db.GetDataTable("select name, gplink, distinguishedname from ous where domainId = " + domainId +
            " and gplink <> '' and showinadvancedviewonly ='False' " +
            "order by name", ref dt);

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            SqlOu sqlOU = new SqlOu(dr);
            // Check for the distinguishedname of this OU being a subset of any of the top level OU dn's
            var ouDn = sqlOU.distinguishedname;
            bool isSubsetOfTopLevelOu = false;
            foreach (var topLevelDn in ouTopLevelDnList)
            {
                // A match on the DN suffix means the OU sits under, or is, one of the
                // advanced-view-only OUs, so its links are not attached.
                if (ouDn.ToLower().EndsWith(topLevelDn))
                {
                    isSubsetOfTopLevelOu = true;
                    break;
                }
            }

            if (isSubsetOfTopLevelOu)
            {

            }
            else
                ProcessGpLinkValue(result, sqlOU.gplink, sqlOU.distinguishedname);
        }

        dt.Clear();

        return result;
    }

    public void ProcessGpLinkValue(List<SqlGroupPolicy> gpoList, String gplink, String distinguishedname)
    {
        try
        {
            //takes care of multiple links: [NEW-GPO][LDAP://CN={B8DC3053-8B02-4A30-A37D-E2ADA6445FB3},CN=Policies,CN=System,DC=Lab,DC=plan,DC=local;0]
            var gpLink = gplink;
            // Splitting on ][ yields one piece per linked policy, each still carrying a leftover
            // bracket at one end or the other.
            var links = gpLink.Split(new string[] { "][" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var singleLink in links)
            {
                try
                {
                    // The GUID is the text between the first CN= and the next comma, upper-cased
                    // so it can be compared with the stored policy guid.
                    var gpGuid = Utility.GetStringBetween(singleLink.ToUpper(), "CN=", ",").Trim();
                    var gpFlags = Utility.GetStringAfter(singleLink.Replace("]", ""), ";").Trim();

                    // First throws when no policy in the list has this GUID. The per-link catch
                    // then drops that link and continues with the next one.
                    var gpo = gpoList.First(p => p.guid == gpGuid);
                    var gpLinkItem = new SqlGroupPolicyLink();
                    gpo.links.Add(gpLinkItem);

                    // Flag 0 means enabled and not enforced, 1 disabled, 2 enabled and enforced,
                    // and 3 disabled and enforced. Any other value leaves the link's default
                    // fields untouched.
                    switch (gpFlags)
                    {
                        case "0":
                            gpLinkItem.enabled = true;
                            gpLinkItem.enforced = false;
                            break;
                        case "1":
                            gpLinkItem.enabled = false;
                            gpLinkItem.enforced = false;
                            break;
                        case "2":
                            gpLinkItem.enabled = true;
                            gpLinkItem.enforced = true;
                            break;
                        case "3":
                            gpLinkItem.enabled = false;
                            gpLinkItem.enforced = true;
                            break;
                    }

                    if (distinguishedname.Contains("="))
                    {
                        // Example data: OU=Accounting, DC=corporation, DC=acme, DC=com
                        var execludedDomainComponents = new List<String>();
                        var includedDomainComponents = new List<String>();

                        // For OU=Sales,OU=East,DC=corp,DC=example the domain parts are corp and
                        // example and the other parts are Sales and East. The location becomes
                        // Sales and the path becomes corp.example/East/Sales.
                        var parts = distinguishedname.Split(new Char[] { ',' });
                        foreach (String e in parts)
                        {
                            if (e.ToLower().StartsWith("dc="))
                            {
                                execludedDomainComponents.Add(Utility.GetStringAfter(e, "=").Trim());
                            }
                            else
                            {
                                includedDomainComponents.Add(Utility.GetStringAfter(e, "=").Trim());
                            }
                        }
                        // The first non-DC part is the object the link is attached to. A DN made
                        // only of DC parts has no such part, so this index throws and the link is
                        // dropped by the catch.
                        gpLinkItem.location = includedDomainComponents[0];
                        gpLinkItem.path = string.Join(".", execludedDomainComponents.ToArray());
                        gpLinkItem.path = gpLinkItem.path + "/" + string.Join("/", includedDomainComponents.ToArray().Reverse());
                    }
                    else
                    {
                        gpLinkItem.path = distinguishedname;
                        gpLinkItem.location = distinguishedname;
                    }
                }
                catch
                {

                }
            }
        }
        catch
        {

        }
    }

    public Dictionary<int, List<string>> GetDomainIdsAndPrivilegedMembersSamDict()
    {
        Dictionary<int, List<String>> membersAdmins = new Dictionary<int, List<string>>();
        try
        {
            DataTable dt = new DataTable();
            // SQLite LIKE ignores ASCII case by default, so any group whose name contains admin,
            // Admin or ADMIN is included.
            String query = db.GetDataTable("select * from groups where name like '%admin%'", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                int domainId = SQLiteDatabase.GetIntFromDataRow(dr, "domainId");
                String membersSam = SQLiteDatabase.GetStringFromDataRow(dr, "membersSam");
                // membersSam holds account names separated by pipes. Empty pieces are discarded,
                // and each domain's list keeps a name only once even when it appears in several
                // groups.
                String[] admins = membersSam.Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var admin in admins)
                {
                    if (!membersAdmins.ContainsKey(domainId))
                    {
                        membersAdmins[domainId] = new List<string>() { admin };
                    }
                    else { if (!membersAdmins[domainId].Contains(admin)) membersAdmins[domainId].Add(admin); }
                }
            }
        }
        catch (Exception) { }

        return membersAdmins;
    }

    /// <summary>
    /// Static, so it reads through the passed instance's db. The count is computed entirely in SQL:
    /// it has no row limit and does not drop system or $ accounts, so it can exceed the length of
    /// the list method below.
    /// </summary>
    public static int GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(AssessmentData data,
        int domainId)
    {
        int result = 0;
        // COLLATE NOCASE makes the inner distinct treat names that differ only by letter case as
        // one account.
        String usernameQuery = "select count(*) from " +
            "(select distinct accountName COLLATE NOCASE from logonEvents where " +
            "accountName <> '' and " +
            "computerId in " +
            "(select id from computers where domainId = " + domainId + ") " +
            "and (logonType in ( 2,7,10,11,3,8,9)))";

        DataTable dt = new DataTable();
        String error = data.db.GetDataTable(usernameQuery, ref dt);

        foreach (DataRow dr in dt.Rows)
        {
            result = SQLiteDatabase.GetIntFromDataRow(dr, 0);
        }
        return result;
    }

    public List<String> GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(int domainId, bool renameNoDomainToOther)
    {
        List<String> result = new List<String>();
        // The domain name is needed only so the system-user check below can recognise accounts
        // belonging to this domain.
        String domainName = GetDomainName(domainId + "", renameNoDomainToOther);

        String logonTimeNullOrderBy = "CAST(newestTime as date) desc";
        String computerIdInDomainQuery = "accountName <> '' and " +
            "computerId in " +
            "(select id from computers where domainId = " + domainId + ") " +
            "and (logonType in ( 2,7,11,3,8,9) or (logonType = 10 or (logonType = 'empty' and processName like '%winlogon.exe'))) " +
            "order by " + logonTimeNullOrderBy + " limit " + USER_BEHAVIOR_ANALYSIS_USER_LIMIT;

        String usernameQuery = "select distinct accountName COLLATE NOCASE from logonEvents where " +
            computerIdInDomainQuery;

        // Do a 'distinct' on the section before calling a normal 'distinct' on the username to ensure we don't return a username
        // more than once
        String selectQuery = "select distinct accountName from (" + usernameQuery + ") order by accountName";

        DataTable dt = new DataTable();
        String error = db.GetDataTable(selectQuery, ref dt);

        foreach (DataRow dr in dt.Rows)
        {
            String username = SQLiteDatabase.GetStringFromDataRow(dr, 0);

            // Skip this username if it's a system user
            if (NdHelper.IsSystemUser(username, domainName))
            {
                continue;
            }

            // Skip this account if it's directly in the domain and ends in $ - it's a computer account
            if (username.EndsWith("$"))
            {
                continue;
            }

            // Names are lower-cased and sorted afterward, so the result is case-insensitively
            // unique and ordered regardless of the query's own ordering.
            result.Add(username.ToLower());
        }

        result.Sort();

        return result;
    }

    private void GetNdtSpeeds(Ndt ndt, String output, ref double minDl, ref double maxDl, ref double minUl, ref double maxUl)
    {
        // An empty failure text is treated as meaning that step succeeded. Only then is its result
        // line searched for and its speed counted.
        var downloadFailedStr = Utility.GetStringBetween(output, "download failed:", "\n").Trim();
        var uploadFailedStr = Utility.GetStringBetween(output, "upload failed:", "\n").Trim();

        try
        {
            var lines = output.Split(new Char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                try
                {
                    var currentLine = lines[i].Trim();
                    if (downloadFailedStr == "" && currentLine.StartsWith("download: complete"))
                    {
                        // The speed sits on the line before the completion marker, after its
                        // colon. When the marker is the very first line, lines[i - 1] throws and
                        // the per-line catch skips it.
                        ndt.download = Utility.GetStringAfter(lines[i - 1].Trim(), ":").Trim();
                    }
                    else if (uploadFailedStr == "" && currentLine.StartsWith("upload: complete"))
                    {
                        ndt.upload = Utility.GetStringAfter(lines[i - 1].Trim(), ":").Trim();
                        // Stopping at the upload marker means a later upload block in the same
                        // output is ignored.
                        break;
                    }
                }
                catch { }
            }
        }
        catch
        {
        }

        try
        {
            // Calculate speed
            if (downloadFailedStr == "")
            {
                ndt.download = ndt.download.Replace("Mbit/s", "Mb/s"); // for version 0.5 .15
                if (ndt.download != "")
                {
                    String dlStr = ndt.download;
                    // Only the number before the first space is kept. For example, a previous line
                    // of rate: 94.3 Mbit/s gives 94.3 Mb/s and then 94.3.
                    if (dlStr.Contains(" ")) dlStr = Utility.GetStringBefore(dlStr, " ").Trim();
                    double dl = 0;
                    // An unparsable number leaves dl at 0, and that 0 still enters the minimum.
                    // The ref values are compared, not reset, so across several outputs they
                    // accumulate the overall range.
                    double.TryParse(dlStr, out dl);
                    maxDl = Math.Max(maxDl, dl);
                    minDl = Math.Min(minDl, dl);
                }
            }
        }
        catch
        {
        }
        try
        {
            if (uploadFailedStr == "")
            {
                ndt.upload = ndt.upload.Replace("Mbit/s", "Mb/s"); // for version 0.5 .15
                if (ndt.upload != "")
                {
                    String ulStr = ndt.upload;
                    if (ulStr.Contains(" ")) ulStr = Utility.GetStringBefore(ulStr, " ").Trim();
                    double ul = 0;
                    double.TryParse(ulStr, out ul);
                    maxUl = Math.Max(maxUl, ul);
                    minUl = Math.Min(minUl, ul);
                }
            }
        }
        catch
        {
        }
    }

    public bool ComputerHasWindowsUpdatesHistoryOrInstalledData(int computerId)
    {
        String updateHistoryQuery = "SELECT id FROM windowsUpdatesHistory WHERE computerId = " + computerId;
        DataTable dt = new DataTable();
        String error = db.GetDataTable(updateHistoryQuery, ref dt);
        // The history table is checked first, and the installed-updates query runs only when no
        // history row exists.
        if (dt.Rows.Count > 0) return true;

        dt = new DataTable();
        updateHistoryQuery = "SELECT id FROM windowsUpdatesInstalled WHERE computerId = " + computerId;
        error = db.GetDataTable(updateHistoryQuery, ref dt);
        if (dt.Rows.Count > 0) return true;
        return false;
    }

    public virtual string GetDataTimeZone()
    {
        String result = "";
        var query = "SELECT * FROM collectionDetails WHERE property = 'timezone' ";
        DataTable dt = new DataTable();
        db.GetDataTable(query, ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            // Each row overwrites the result, so the last timezone row wins. With no row, the
            // result is an empty string.
            result = SQLiteDatabase.GetStringFromDataRow(dr, "value");
        }
        return result;
    }

    public TimeZoneInfo GetDataTimeZoneInfo()
    {
        String timeZone = GetDataTimeZone();
        if (!string.IsNullOrEmpty(timeZone))
        {
            try
            {
                // The stored id must be a time zone id known to the machine running the report.
                // When it is not, the failure is logged and null is returned.
                return TimeZoneInfo.FindSystemTimeZoneById(timeZone);
            }
            catch (Exception e)
            {
                ReportLogger.Log(string.Format("Failed to find timezone info for time zone '{0}': {1}", timeZone, e));
            }
        }
        else
        {
            ReportLogger.Log("Network data is missing time zone");
        }

        return null;
    }

    /// <summary>
    /// Get a list of devices on the Obvenia Unified Continuity unit
    /// </summary>
    /// <returns></returns>
    public List<ObveniaDevice> GetObveniaUnifiedContinuityDevices()
    {
        // Without the continuity table, every call returns a new empty list and nothing is cached.
        if (HasObveniaUnifiedContinuityTable())
        {
            // The parsed devices are cached on the instance after the first successful load, so
            // later calls return the same list object.
            if (cachedObveniaDevices == null)
            {
                try
                {
                    var deviceJson = "";
                    // The organisation's devices are stored as one JSON array in a single column,
                    // and each array element becomes one device object.
                    db.GetStringFromDatabase("obveniaUnifiedContinuity", "jsonOrganizationDevices", "", ref deviceJson);
                    JArray jsonOrganizationDevices = JArray.Parse(deviceJson);

                    // Loop thru each device
                    cachedObveniaDevices = JsonHelper.GetObjectsFromArray<ObveniaDevice>(
                            jsonOrganizationDevices, jtDevice => new ObveniaDevice(jtDevice))
                            .ToList();
                }
                catch (Exception e)
                {
                    ReportLogger.Log(e);
                    // A parse or read failure is logged and a new empty list is returned. The
                    // cache stays null, so the next call tries again.
                    return new List<ObveniaDevice>();
                }
            }
            return cachedObveniaDevices;
        }
        else
        {
            return new List<ObveniaDevice>();
        }
    }
}
