/*
 * Runs SQL against the shared static connection string and streams each result row through a
 * caller-supplied factory. GetRows and GetVersionRows are thin wrappers that hand Retrieve a
 * factory and a parameter setter that adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace SqlServerDetective.Data
{
    public class DbUtil
    {
        public static string ConnectionString { get; set; }

        /// <summary>
        /// This is an iterator, so nothing connects until enumeration starts. The connection and
        /// reader stay open until enumeration finishes or the enumerator is disposed.
        /// </summary>
        public static IEnumerable<T> Retrieve<T>(
            Func<IDataRecord, T> factory,
            string sql,
            Action<SqlParameterCollection> addParameters
        )
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(sql, cn))
                {
                    // The timeout is in seconds, so long diagnostic queries get up to ten minutes.
                    cmd.CommandTimeout = 600;
                    addParameters(cmd.Parameters);
                    cn.Open();
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read()) yield return factory(rdr);
                        rdr.Close();
                    }
                }
            }
        }

        public static IEnumerable<IDataRecord> GetRows(string query)
        {
            return Retrieve(ResultRow.ResultRowFactory, query, p => { });
        }

        public IEnumerable<VersionRow> GetVersionRows()
        {
            return Retrieve(
                VersionRow.VersionRowFactory,
                "SELECT @@SERVERNAME AS [Server Name], @@VERSION AS [SQL Server and OS Version Info]",
                p => { }
            );
        }

    }
}
