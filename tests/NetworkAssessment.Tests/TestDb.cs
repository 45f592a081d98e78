using System;
using System.Data.SQLite;
using System.IO;

namespace NetworkAssessment.Tests
{
    // Writes a small SQLite scan database with the given SQL, as the collectors do, in a fresh temporary folder.
    internal static class TestDb
    {
        public static string Create(string fileName, string sql)
        {
            string dir = Path.Combine(Path.GetTempPath(), "na-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, fileName);
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(sql, conn))
                    cmd.ExecuteNonQuery();
            }
            return path;
        }
    }
}
