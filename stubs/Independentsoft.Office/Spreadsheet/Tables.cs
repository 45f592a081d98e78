// Stand-in for Independentsoft.Office.Spreadsheet.Tables (not served): a worksheet table (a table part) over a
// range whose first row is the header.
using System.Collections.ObjectModel;

namespace Independentsoft.Office.Spreadsheet.Tables
{
    public class Table
    {
        public long ID { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        /// <summary>The range, such as "A1:C10", header row included.</summary>
        public string Reference { get; set; }

        public AutoFilter AutoFilter { get; set; }

        public Collection<TableColumn> Columns { get; } = new Collection<TableColumn>();
    }

    public class TableColumn
    {
        public TableColumn(int id, string name)
        {
            ID = id;
            Name = name;
        }

        internal int ID { get; }

        internal string Name { get; }
    }
}
