/*
 * Checks whether a file holds JSON and maps JSON content onto tabular form with Newtonsoft.Json
 * and System.Data. IsValidJsonFile gates JsonToText. JsonToText then either hands the text to
 * jsonStringToCSV or walks the parsed tree, turning property paths into column names in the
 * instance DataTable dt. The ParseJson...ForColumns methods only add columns, while the ...ForRow
 * methods add columns and fill a DataRow; both recurse into nested arrays. Because dt lives on the
 * instance and is not cleared here, columns from earlier calls on the same object remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Xml;
using System.Data;
using System.IO;

namespace NetworkDetective
{
    public partial class JsonForNetworkDetective
    {
        /// <summary>
        /// Cheap byte check before a full parse: the first byte must be { and the last }, or [ and
        /// ]. A file starting with a space or a UTF-8 byte order mark fails here even if it parses
        /// as JSON. On an empty file Seek throws, and the outer catch turns that into false.
        /// </summary>
        public static bool IsValidJsonFile(string src)
        {
            try
            {
                using (FileStream f = new FileStream(src, FileMode.Open, FileAccess.Read))
                {
                    byte first = (byte)f.ReadByte();
                    f.Seek(-1, SeekOrigin.End);
                    byte last = (byte)f.ReadByte();
                    f.Close();
                    if ((first == 0x7b && last == 0x7d) || (first == 0x5B && last == 0x5d))
                    {


                        string text = System.IO.File.ReadAllText(src).Trim();
                        try
                        {
                            // Only syntax is checked; the parsed token is discarded.
                            JToken.Parse(text);
                            return true;
                        }
                        catch
                        {
                            // do nothing
                            return false;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Wrapping the content as {records:{record:...}} gives DeserializeXmlNode the single root
        /// element that XML requires, with each element of a JSON array becoming a repeated record
        /// element.
        /// </summary>
        public static void jsonStringToCSV(string jsonContent)
        {
            XmlNode xml = JsonConvert.DeserializeXmlNode("{records:{record:" + jsonContent + "}}");

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(xml.InnerXml);

            XmlReader xmlReader = new XmlNodeReader(xml);

            DataSet dataSet = new DataSet();
            // ReadXml infers tables from the element structure. Index 1 selects the second
            // inferred table and throws IndexOutOfRangeException if fewer than two were inferred.
            dataSet.ReadXml(xmlReader);
            DataTable dataTable = dataSet.Tables[1];

            List<string> outputFile = new List<string>();
            string[] columnNames = dataTable.Columns.Cast<DataColumn>()
                                              .Select(column => column.ColumnName)
                                              .ToArray();
            // The header joins column names with commas, while each row joins its values with
            // spaces and keeps a trailing space, e.g. values 1 and x give "1 x ".
            var header = string.Join(",", columnNames);
            outputFile.Add(header);
            foreach (DataRow row in dataTable.Rows)
            {
                string line = "";
                foreach (var item in row.ItemArray)
                {
                    line += item.ToString() + " ";
                }
                outputFile.Add(line);
            }
        }

        /// <summary>
        /// wasValidJson is set once IsValidJsonFile passes, and parsedSuccessfully only after a
        /// later stage completes. An exception in either try block ends the call silently, leaving
        /// the flags as last set.
        /// </summary>
        public void JsonToText(string src, string dst, ref bool wasValidJson, ref bool parsedSuccessfully)
        {
            wasValidJson = false;
            parsedSuccessfully = false;
            try
            {
                if (IsValidJsonFile(src) == false)
                {
                    return;
                }
                wasValidJson = true;
            }
            catch
            {
                return;
            }
            try
            {
                // Both switches are fixed to true here; with csvOnly set, every call returns from
                // inside the block below.
                bool scanOnly = true;
                bool csvOnly = true;
                if (csvOnly)
                {
                    string filename = new FileInfo(src).Name;
                    // Only names whose upper-cased form contains the text CSVvery go on to
                    // jsonStringToCSV. Any other file returns with parsedSuccessfully still false.
                    if ((!filename.ToUpper().Contains("CSVvery")))
                    {
                        return;
                    }
                    jsonStringToCSV(System.IO.File.ReadAllText(src));

                    return;
                }


                String text = System.IO.File.ReadAllText(src).Trim();
                dynamic stuff = JsonConvert.DeserializeObject(text);

                List<string> paramNames = new List<String>();
                {
                    // For an object root, each property is routed by the first character of its
                    // compact JSON form. [ goes to the array walker, and { goes to GetColumns with
                    // the property name as prefix. Anything else becomes one column named after
                    // the property.
                    if (stuff is JObject)
                    {
                        IEnumerable<JProperty> properties = ((JObject)stuff).Properties();
                        foreach (JProperty item in properties)
                        {
                            var paramName = item.Name.ToString();
                            var value = item.Value.ToString(Newtonsoft.Json.Formatting.None);

                            if (value.Length > 0)
                            {
                                if (value.Substring(0, 1) == "[")
                                {
                                    ParseJsonArrayForColumns(item, paramName);
                                }
                                else if (value.Substring(0, 1) == "{")
                                {
                                    JObject o2 = new JObject();
                                    o2 = JObject.Parse(value);
                                    GetColumns(o2, paramName);
                                }
                                else
                                {
                                    ParseJsonKeyValueForColumns(item, paramName);
                                }
                            }
                        }
                    }
                    else if (stuff is JArray)
                    {
                        var xx = (JArray)stuff;
                        // Each element is re-serialized and parsed as a JObject. An element that
                        // is a number, string or nested array makes JObject.Parse throw, and the
                        // outer catch ends the call.
                        for (int i = 0; i < ((JContainer)xx).Count; i++)
                        {
                            JObject o = new JObject();
                            o = JObject.Parse(((object)xx[i]).ToString());
                            GetColumns(o);
                        }
                    }
                }
                // In scan mode the call stops after column discovery, reports success and writes
                // nothing to dst.
                if (scanOnly)
                {
                    parsedSuccessfully = true;
                    return;
                }
                if ((stuff is JObject))
                {
                    IEnumerable<JProperty> properties = ((JObject)stuff).Properties();
                    foreach (JProperty item in properties)
                    {
                        var paramName = item.Name.ToString();
                        var value = item.Value.ToString(Newtonsoft.Json.Formatting.None);

                        if (value.Length > 0)
                        {
                            if (value.Substring(0, 1) == "[")
                            {
                            }
                            else if (value.Substring(0, 1) == "{")
                            {
                                JObject o2 = new JObject();
                                o2 = JObject.Parse(value);
                            }
                        }
                    }
                }
                else if (stuff is JArray)
                {
                    // Row numbers start at 1 because of the pre-increment. Each element gets a
                    // fresh DataRow shaped by the columns discovered above.
                    int row = 0;
                    var xx = (JArray)stuff;
                    for (int i = 0; i < ((JContainer)xx).Count; i++)
                    {
                        DataRow dr = dt.NewRow();
                        JObject o = new JObject();
                        o = JObject.Parse(((object)xx[i]).ToString());
                        GetColumnsAndRows(o, ++row, dr);
                        dt.Rows.Add(dr);
                    }
                }

                StringWriter sw = new StringWriter();
                dt.WriteXml(sw, XmlWriteMode.IgnoreSchema, false);
                String text2 = sw.ToString();
                File.WriteAllText(dst, text2);
                parsedSuccessfully = true;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Shared by every method of this instance: column discovery and row filling both add to
        /// it. A column name that is already present makes Columns.Add throw
        /// DuplicateNameException.
        /// </summary>
        DataTable dt = new DataTable();


        public void ParseJsonKeyValueForColumns(JProperty item, String paramName)
        {
            dt.Columns.Add(paramName);
        }

        /// <summary>
        /// Column names are built as space-separated paths. Traced: a top-level property orders
        /// holding [{"id":5}] arrives with paramName orders, so the columns "orders orders",
        /// "orders orders 0" and "orders orders 0 id" are added, the last through
        /// ParseJsonKeyValueForColumns.
        /// </summary>
        public void ParseJsonArrayForColumns(JProperty item, String paramName)
        {
            JArray array = (JArray)item.Value;
            paramName += " " + item.Name.ToString();
            paramName = paramName.Trim();
            // This Add sits outside the try, so a duplicate name here reaches the caller. Failures
            // inside the loop, such as a non-object element, skip the remaining elements and are
            // swallowed.
            dt.Columns.Add(paramName);
            String rootParamName = paramName;
            try
            {
                for (int i = 0; i < ((JContainer)array).Count; i++)
                {
                    paramName = rootParamName;
                    paramName += " " + i;
                    paramName = paramName.Trim();
                    dt.Columns.Add(paramName);
                    JObject o = new JObject();
                    o = JObject.Parse(((object)array[i]).ToString());
                    IEnumerable<JProperty> props = o.Properties();
                    foreach (JProperty item1 in props)
                    {
                        var paramName2 = paramName + " " + item1.Name.ToString();
                        paramName2 = paramName2.Trim();
                        var value = item1.Value.ToString(Newtonsoft.Json.Formatting.None);

                        if (value.Length > 0)
                        {
                            if (value.Substring(0, 1) == "[")
                            {
                                ParseJsonArrayForColumns(item1, paramName2);
                            }
                            else if (value.Substring(0, 1) == "{")
                            {
                                JObject o2 = new JObject();
                                o2 = JObject.Parse(value);
                                GetColumns(o2, paramName2);
                            }
                            else
                            {
                                ParseJsonKeyValueForColumns(item1, paramName2);
                            }
                        }
                    }
                }
                paramName = rootParamName;
            }
            catch
            {
            }
        }


        /// <summary>
        /// Stores the token's text form. The column named paramName must already exist in dt, or
        /// the DataRow indexer throws.
        /// </summary>
        public void ParseJsonKeyValueForRow(JProperty item, String paramName, DataRow dr)
        {
            dr[paramName] = ((object)item.Value).ToString();
        }

        /// <summary>
        /// Uses the same naming as ParseJsonArrayForColumns but also stores leaf values into dr.
        /// Nested objects are passed to GetColumns, so their values are not written into dr here.
        /// </summary>
        public void ParseJsonArrayForRow(JProperty item, String paramName, DataRow dr)
        {
            JArray array = (JArray)item.Value;
            paramName += " " + item.Name.ToString();
            paramName = paramName.Trim();
            // If scanning already added this column, Add throws before the try is entered and the
            // exception propagates to the caller.
            dt.Columns.Add(paramName);
            String rootParamName = paramName;
            try
            {
                for (int i = 0; i < ((JContainer)array).Count; i++)
                {
                    paramName = rootParamName;
                    paramName += " " + i;
                    paramName = paramName.Trim();
                    dt.Columns.Add(paramName);
                    JObject o = new JObject();
                    o = JObject.Parse(((object)array[i]).ToString());
                    IEnumerable<JProperty> props = o.Properties();
                    foreach (JProperty item1 in props)
                    {
                        var paramName2 = paramName + " " + item1.Name.ToString();
                        paramName2 = paramName2.Trim();
                        var value = item1.Value.ToString(Newtonsoft.Json.Formatting.None);

                        if (value.Length > 0)
                        {
                            if (value.Substring(0, 1) == "[")
                            {
                                ParseJsonArrayForRow(item1, paramName2, dr);
                            }
                            else if (value.Substring(0, 1) == "{")
                            {
                                JObject o2 = new JObject();
                                o2 = JObject.Parse(value);
                                GetColumns(o2, paramName2);
                            }
                            else
                            {
                                ParseJsonKeyValueForRow(item1, paramName2, dr);
                            }
                        }
                    }
                }
                paramName = rootParamName;
            }
            catch
            {
            }
        }
    }
}
