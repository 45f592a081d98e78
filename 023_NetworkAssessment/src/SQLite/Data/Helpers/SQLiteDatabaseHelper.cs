/*
 * Creates SQLite indexes on demand and remembers, per helper instance, which index names it has
 * already handled, so repeat requests do not touch the database. The index name is derived from
 * the table and column names, and the remembered set compares names ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data.Interfaces;
using NetworkAssessment.Util.Interfaces;

namespace NetworkAssessment.SQLite.Data.Helpers
{
    public class SQLiteDatabaseHelper : ISQLiteDatabaseHelper
    {
        private readonly ISQLiteDatabase _database;
        private readonly ILogger _logger;

        // Cache for created indexes to avoid repetitive checks
        private readonly HashSet<string> _createdIndexes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public SQLiteDatabaseHelper(ISQLiteDatabase db, ILogger logger)
        {
            _database = db;
            _logger = logger;
        }

        public bool CreateIndexIfNotExists(string tableName, params string[] columns)
        {
            try
            {
                // Only the text before the first space of each column goes into the name, e.g.
                // table computers with columns domainId and "name DESC" gives
                // computers_domainId_name_idx, while the full text domainId,name DESC goes into
                // the column list.
                var indexName = tableName + "_" + string.Join("_",
                    columns.Select(c => c.IndexOf(" ") != -1 ? c.Substring(0, c.IndexOf(" ")) : c)) + "_idx";

                // The check, the statement and recording the name all happen under one lock, so
                // two threads asking for the same index run the statement once.
                lock (_createdIndexes)
                {
                    if (_createdIndexes.Contains(indexName))
                    {
                        return true; // Index already checked/created
                    }
                    else
                    {
                        var columnList = string.Join(",", columns);
                            int rc = 0;
                            string err = _database.ExecuteNonQuery($"CREATE INDEX IF NOT EXISTS {indexName} ON {tableName} ({columnList});", ref rc);
                            // The name is recorded before the error check, so after a failed
                            // attempt later calls for the same name return true without running
                            // the statement again.
                            _createdIndexes.Add(indexName);
                            if (string.IsNullOrEmpty(err))
                            {
                                _logger.Info($"Created index {indexName} on table {tableName} for columns {columnList}");
                            }
                            else
                            {
                                _logger.Error($"Error creating index {indexName} on table {tableName} for columns {columnList}: {err}");
                                return false;
                            }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Exceptions, such as a null column array, are logged and reported as false; if
                // the statement itself threw, the name was not recorded and a later call tries
                // again.
                _logger.Error(ex, $"Exception creating index on table {tableName} for columns {string.Join(",", columns)}");
                return false;
            }
        }
    }

}
