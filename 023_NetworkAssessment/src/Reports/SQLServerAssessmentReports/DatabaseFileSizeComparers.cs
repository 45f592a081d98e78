using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>Orders databases by the total size of their data files, smallest first.</summary>
    public class DatabaseDataFileSizeComparer : IComparer<Database>
    {
        public int Compare(Database x, Database y)
        {
            return x.GetDataFileTotalSize().CompareTo(y.GetDataFileTotalSize());
        }
    }

    /// <summary>Orders databases by the total size of their log files, smallest first.</summary>
    public class DatabaseLogFileSizeComparer : IComparer<Database>
    {
        public int Compare(Database x, Database y)
        {
            return x.GetLogFileTotalSize().CompareTo(y.GetLogFileTotalSize());
        }
    }

    /// <summary>Orders indexes by average fragmentation, most fragmented first.</summary>
    public class DatabaseIndexComparerByFragmentation : IComparer<DatabaseIndex>
    {
        public int Compare(DatabaseIndex x, DatabaseIndex y)
        {
            return y.AverageFragmentationPct.CompareTo(x.AverageFragmentationPct);
        }
    }
}
