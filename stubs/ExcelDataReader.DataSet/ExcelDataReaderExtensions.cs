// Stand-in for ExcelDataReader.DataSet (not served): AsDataSet, which fileconvert.exe calls, built on the
// served ExcelDataReader's own reader: one DataTable per sheet, named as the sheet, one row per sheet row.
using System;
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader self)
        {
            DataSet dataSet = new DataSet();
            self.Reset();
            do
            {
                DataTable table = new DataTable(self.Name);
                while (self.Read())
                {
                    while (table.Columns.Count < self.FieldCount)
                        table.Columns.Add("Column" + table.Columns.Count, typeof(object));
                    object[] values = new object[table.Columns.Count];
                    for (int i = 0; i < self.FieldCount; i++)
                        values[i] = self.GetValue(i) ?? DBNull.Value;
                    table.Rows.Add(values);
                }
                dataSet.Tables.Add(table);
            } while (self.NextResult());
            return dataSet;
        }
    }
}
