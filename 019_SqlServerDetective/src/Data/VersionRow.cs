/*
 * Maps a record's first two columns, by position and converted to strings, into the server name
 * and version text.
 */
using System;
using System.Data;

namespace SqlServerDetective.Data
{
  public class VersionRow
  {

    public string ServerName { get; set; }
    public string VersionDescription { get; set; }

    public static VersionRow VersionRowFactory(
      IDataRecord record)
    {
      return new VersionRow
      {
        ServerName = Convert.ToString(record[0]),
        VersionDescription = Convert.ToString(record[1])
      };
    }

  }
}
