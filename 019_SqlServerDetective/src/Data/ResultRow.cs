/*
 * Returns the live reader record itself, so read its fields before advancing.
 */
using System.Data;

namespace SqlServerDetective.Data
{
    public class ResultRow
    {

    public static IDataRecord ResultRowFactory(IDataRecord record)
    {
      return record;
    }

  }
}
