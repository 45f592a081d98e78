namespace NetworkAssessment.SQLite.Data.Interfaces
{
    public interface ISQLiteDatabaseHelper
    {
        bool CreateIndexIfNotExists(string tableName, params string[] columns);
    }
}
