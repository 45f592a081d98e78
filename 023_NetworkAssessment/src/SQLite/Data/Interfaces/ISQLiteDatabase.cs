using System;
using System.Data;
using System.Data.SQLite;

namespace NetworkAssessment.SQLite.Data.Interfaces
{
    /// <summary>The queries AssessmentData and its helpers run on a scan database (implemented by SQLiteDatabase).</summary>
    public interface ISQLiteDatabase
    {
        string GetDataTable(String sql, ref DataTable retVal);
        string GetDataTable(String sql, ref DataTable retVal, params SQLiteParameter[] parameters);
        string ExecuteNonQuery(String sql, ref int rowsUpdated);
    }
}
