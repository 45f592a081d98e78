/*
 * Runs SQL against the static ConnectionString, set beforehand, streaming each row through a
 * caller's factory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace NetworkAssessment.SQLite.Data {
	public class DbUtil {
		public static string ConnectionString { get; set; }

		/// <summary>
		/// Lazy: the connection opens only when enumeration starts and closes when it ends or is
		/// disposed.
		/// </summary>
		public static IEnumerable<T> Retrieve<T>(Func<IDataRecord, T> factory, string sql, Action<SqlParameterCollection> addParameters) {
			using (var con = new SqlConnection(DbUtil.ConnectionString)) {
				using (var cmd = new SqlCommand(sql, con)) {
					addParameters(cmd.Parameters);
					con.Open();
					using (var reader = cmd.ExecuteReader()) {
						while (reader.Read()) {
							yield return factory(reader);
						}
					}
				}
			}
		}
        public static IEnumerable<IDataRecord> GetRows(string query)
        {
            // The empty callback adds no parameters.
            return Retrieve<IDataRecord>(ResultRow.ResultRowFactory, query, p =>
            {
            });
        }
    }
}
