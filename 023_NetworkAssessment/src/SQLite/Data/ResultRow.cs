/*
 * Factory that returns the given data record itself, unchanged.
 */
using System.Data;

namespace NetworkAssessment.SQLite.Data
{
    public class ResultRow
    {
        public static IDataRecord ResultRowFactory(IDataRecord record)
        {
            return record;
        }
    }
}
