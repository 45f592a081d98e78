/*
 * Describes a table as a name, column names and nested related tables; both lists start empty,
 * never null.
 */
using System.Collections.Generic;

namespace AzureGraphUtil
{
    public class ReflectedTable
    {
        public ReflectedTable()
        {
            Columns = new List<string>();
            RelatedTables = new List<ReflectedTable>();
        }

        public string Name { get; set; }

        public List<string> Columns { get; set; }

        public List<ReflectedTable> RelatedTables { get; set; }
    }
}
