using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;

namespace NetworkDetective
{
    public partial class JsonForNetworkDetective
    {
        /// <summary>
        /// Adds a column to dt for each value of the object, named by its path of property names
        /// ("parent child"); arrays and nested objects are walked.
        /// </summary>
        public void GetColumns(JObject o, String paramName = "")
        {
            foreach (JProperty item in o.Properties())
            {
                var name = (paramName + " " + item.Name).Trim();
                if (item.Value is JArray)
                {
                    ParseJsonArrayForColumns(item, paramName);
                }
                else if (item.Value is JObject)
                {
                    GetColumns((JObject)item.Value, name);
                }
                else if (!dt.Columns.Contains(name))
                {
                    ParseJsonKeyValueForColumns(item, name);
                }
            }
        }

        /// <summary>Fills the row's columns (made by GetColumns) with the object's values.</summary>
        public void GetColumnsAndRows(JObject o, int row, DataRow dr, String paramName = "")
        {
            foreach (JProperty item in o.Properties())
            {
                var name = (paramName + " " + item.Name).Trim();
                if (item.Value is JArray)
                {
                    ParseJsonArrayForRow(item, paramName, dr);
                }
                else if (item.Value is JObject)
                {
                    GetColumnsAndRows((JObject)item.Value, row, dr, name);
                }
                else if (dt.Columns.Contains(name))
                {
                    ParseJsonKeyValueForRow(item, name, dr);
                }
            }
        }
    }
}
