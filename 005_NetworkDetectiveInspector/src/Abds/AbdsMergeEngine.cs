/*
 * Merges a JSON scan result into a SQLite database pulled out of the file at ndfPath, then writes
 * the database back into that file. MergeFromFile reads the JSON text and passes it to the
 * path-based MergeFromString, which extracts the database into tmpPath, opens it and hands it to
 * the database-based overload. That overload either stores the raw text as one row, or parses it
 * into a scan → hosts → footholds → details tree and inserts each level. Each child row is linked
 * to its parent through the last inserted row id. Failures are caught rather than thrown and
 * appended to logEntries, which keeps growing across calls until Reset clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkDetectiveHelper;
using Utility;

namespace NetworkDetectiveInspector.Abds
{
    public class AbdsMergeEngine
    {
        /// <summary>
        /// Collects messages from extraction, open failures and caught exceptions, in the order
        /// they occur; callers read it after a merge to see what went wrong.
        /// </summary>
        public List<string> logEntries = new List<string>();

        private void Reset()
        {
            logEntries.Clear();
        }

        public void MergeFromString(string ndfPath, string abdsResults, string tmpPath, bool skipParsing)
        {
            try
            {
                MyUtility.CreateDir(tmpPath, 2000);

                string file = "";

                // The extraction's messages are copied into the log, and file comes back by
                // reference as a name relative to tmpPath; it stays empty when no database was
                // found.
                List<string> messages = SqliteHelper.ExtractS3DB(ndfPath, tmpPath, ref file);
                
                if(messages.Count > 0)
                {
                    foreach(string message in messages)
                    {
                        logEntries.Add(message);
                    }
                }

                if (file == "")
                {
                    logEntries.Add("Database file not found.");
                    return;
                }

                Thread.Sleep(2000);

                // The joined path is both the database that gets opened and the dbPath later
                // copied back into ndfPath.
                file = tmpPath + "\\" + file;
                SQLiteHelper.SQLiteDatabase db = SqliteHelper.OpenDatabase(file);
                if (db == null)
                {
                    logEntries.Add("Failed to open database.");
                    return;
                }

                MergeFromString(db, abdsResults, ndfPath, file, skipParsing);
            }
            catch (Exception e)
            {
                logEntries.Add(e.Message);
            }
        }

        public void MergeFromFile(string ndfPath, string abdsPath, string tmpPath, bool skipParsing)
        {
            try
            {
                // A missing or unreadable abdsPath throws here and is logged; the merge itself
                // logs its own errors without rethrowing.
                string abdsResults = File.ReadAllText(abdsPath);
                MergeFromString(ndfPath, abdsResults, tmpPath, skipParsing);
            }
            catch (Exception e)
            {
                logEntries.Add(e.Message);
            }
        }

        /// <summary>
        /// Builds the schema as table name → column name → SQL type and hands it to UpdateDatabase.
        /// Each child table carries an integer column holding its parent's id:
        /// abdsHosts.abdsScanId, abdsFootholds.abdsHostId and abdsDetails.abdsFootholdId.
        /// Exceptions are swallowed, so a schema failure only shows up later as failed inserts.
        /// </summary>
        private void UpdateTables(SQLiteHelper.SQLiteDatabase db)
        {
            try
            {
                Dictionary<string, Dictionary<string, string>> dbObjects = new Dictionary<string, Dictionary<string, string>>();

                string tableName = "abdsScans";
                dbObjects.Add(tableName, new Dictionary<string, string>());
                dbObjects[tableName].Add("id", "INTEGER PRIMARY KEY NOT NULL");
                dbObjects[tableName].Add("abdsId", "INTEGER");
                dbObjects[tableName].Add("state", "TEXT");
                dbObjects[tableName].Add("stateSetAt", "TEXT");
                dbObjects[tableName].Add("createdAt", "TEXT");
                dbObjects[tableName].Add("siteId", "TEXT");

                tableName = "abdsHosts";
                dbObjects.Add(tableName, new Dictionary<string, string>());
                dbObjects[tableName].Add("id", "INTEGER PRIMARY KEY NOT NULL");
                dbObjects[tableName].Add("abdsScanId", "INTEGER");
                dbObjects[tableName].Add("hostname", "TEXT");
                dbObjects[tableName].Add("ips", "TEXT");

                tableName = "abdsFootholds";
                dbObjects.Add(tableName, new Dictionary<string, string>());
                dbObjects[tableName].Add("id", "INTEGER PRIMARY KEY NOT NULL");
                dbObjects[tableName].Add("abdsHostId", "INTEGER");
                dbObjects[tableName].Add("category", "TEXT");
                dbObjects[tableName].Add("categoryFamily", "TEXT");
                dbObjects[tableName].Add("classification", "TEXT");
                dbObjects[tableName].Add("type", "TEXT");
                dbObjects[tableName].Add("subtype", "TEXT");

                tableName = "abdsDetails";
                dbObjects.Add(tableName, new Dictionary<string, string>());
                dbObjects[tableName].Add("id", "INTEGER PRIMARY KEY NOT NULL");
                dbObjects[tableName].Add("abdsFootholdId", "INTEGER");
                dbObjects[tableName].Add("name", "TEXT");
                dbObjects[tableName].Add("value", "TEXT");
                

                db.UpdateDatabase(dbObjects);
            }
            catch
            { }
        }

        /// <summary>
        /// Schema for the unparsed mode: one table whose results column holds the whole JSON text.
        /// </summary>
        private void UpdateTablesNoParsing(SQLiteHelper.SQLiteDatabase db)
        {
            try
            {
                Dictionary<string, Dictionary<string, string>> dbObjects = new Dictionary<string, Dictionary<string, string>>();

                string tableName = "abds";
                dbObjects.Add(tableName, new Dictionary<string, string>());
                dbObjects[tableName].Add("id", "INTEGER PRIMARY KEY NOT NULL");
                dbObjects[tableName].Add("results", "TEXT");


                db.UpdateDatabase(dbObjects);
            }
            catch
            { }
        }

        /// <summary>
        /// Writes abdsResults into db and then copies dbPath back into ndfPath. skipParsing picks
        /// between storing the raw text and storing a parsed, relational copy.
        /// </summary>
        public void MergeFromString(SQLiteHelper.SQLiteDatabase db, string abdsResults, string ndfPath, string dbPath, bool skipParsing)
        {
            try
            {
                int rowsChanged = 0;

                //No parsing
                if (skipParsing)
                {
                    UpdateTablesNoParsing(db);

                    Dictionary<string, string> scanObjects = new Dictionary<string, string>();
                    // A null input is stored as an empty string, so a row is still inserted.
                    scanObjects.Add("results", abdsResults ?? "");
                    
                    db.InsertRow("abds", scanObjects, ref rowsChanged);

                    SqliteHelper.ReplaceS3dbFile(ndfPath, dbPath);
                    return;
                }

                UpdateTables(db);

                // Any JSON parse error, including a null input, falls to the outer handler, which
                // logs it, and nothing is written. With dynamic access, a missing member such as
                // state_set_at reads as null instead of throwing.
                dynamic results = JsonConvert.DeserializeObject(abdsResults);

                AbdsScan scan = new AbdsScan();
                scan.abdsId = results.id;
                scan.createdAt = results.created_at;
                scan.state = results.state;
                scan.stateSetAt = results.state_set_at;
                scan.siteId = results.site_id;

                // If hosts is absent the loop throws, so nothing reaches the database; a null
                // entry inside the array is skipped.
                foreach (dynamic host in results.hosts)
                {
                    try
                    {
                        if (host == null)
                        {
                            continue;
                        }
                        // The host is added before its fields are read. If a later step throws,
                        // the partly filled host is still written and the full exception text is
                        // logged.
                        AbdsHost h = new AbdsHost();
                        scan.hosts.Add(h);

                        h.hostname = host.hostname;

                        List<string> ips = new List<string>();

                        foreach (var ip in host.ip_addresses)
                        {
                            try
                            {
                                ips.Add("" + ip);
                            }
                            catch
                            { }
                        }

                        h.ips = string.Join(",", ips.ToArray());

                        foreach (dynamic foothold in host.footholds)
                        {
                            try
                            {
                                // Added before filling, like hosts; a foothold that fails partway
                                // is kept with the fields set so far, and the error is dropped
                                // silently.
                                AbdsFoothold f = new AbdsFoothold();
                                h.footholds.Add(f);

                                f.category = foothold.category;
                                f.categoryFamily = foothold.category_family;
                                f.classification = foothold.classification;
                                f.type = foothold.type;
                                f.subtype = foothold.subtype;
                                
                                foreach(var detailObj in foothold.details)
                                {
                                    try
                                    {
                                        // Enumerating a JSON object yields JProperty items, so
                                        // details must be an object to contribute anything; array
                                        // elements are silently ignored. A nested value is stored
                                        // as its JSON text.
                                        if(detailObj is JProperty)
                                        {
                                            JProperty p = detailObj as JProperty;
                                            f.details.Add(p.Name, p.Value + "");
                                        }
                                    }
                                    catch
                                    { }
                                }

                            }
                            catch
                            { }
                        }

                    }
                    catch (Exception ex)
                    {
                        logEntries.Add(ex.ToString());
                    }

                }

                // The scan row must be inserted first, because its generated id is read right
                // after and becomes the abdsScanId of every host.
                SqliteHelper.ObjectToDatabase(db, "abdsScans", scan);

                int lastId = -1;
                db.GetLastInsertedRowId(ref lastId);
                
                // If no positive id comes back, no hosts, footholds or details are inserted and
                // the file is not written back.
                if (lastId > 0)
                {
                    foreach (AbdsHost host in scan.hosts)
                    {
                        try
                        {
                            SqliteHelper.ObjectToDatabase(db, "abdsHosts", host, "abdsScanId", (int)lastId);
                            int hostId = -1;
                            // The id is read straight after this host's insert and before any
                            // foothold insert, because a later insert would change the last
                            // inserted id.
                            db.GetLastInsertedRowId(ref hostId);

                            foreach (AbdsFoothold foothold in host.footholds)
                            {
                                try
                                {
                                    SqliteHelper.ObjectToDatabase(db, "abdsFootholds", foothold, "abdsHostId", (int)hostId);
                                    int footholdId = -1;
                                    db.GetLastInsertedRowId(ref footholdId);

                                    foreach(var detail in foothold.details)
                                    {
                                        try
                                        {
                                            Dictionary<string, string> objDetail = new Dictionary<string, string>();
                                            // Detail rows go in through InsertRow with all values
                                            // as strings, the parent id included.
                                            objDetail.Add("abdsFootholdId", ""+footholdId);
                                            objDetail.Add("name", detail.Key);
                                            objDetail.Add("value", detail.Value);
                                            db.InsertRow("abdsDetails", objDetail, ref rowsChanged);
                                        }
                                        catch
                                        { }
                                    }
                                }
                                catch
                                { }
                            }
                        }
                        catch
                        { }
                    }

                    // Reached only on the parsed path when the scan row got an id; rows already
                    // inserted stay even if some children failed.
                    SqliteHelper.ReplaceS3dbFile(ndfPath, dbPath);
                }

            }
            catch (Exception e)
            {
                // Only the message is logged here, unlike the per-host handler, which logs the
                // full exception text.
                logEntries.Add(e.Message);
            }
        }
        
    }

}
