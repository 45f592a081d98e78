/*
 * Converts Word and Excel files to plain text files. WordToText checks that the source exists and
 * sends .doc files to DocToText, which uses NPOI's HWPF reader, and .docx files to DocxToText,
 * which uses its XWPF reader. ExcelToText uses ExcelDataReader to load every sheet into a DataSet.
 * Each converter writes the whole result to dst with File.WriteAllText, which replaces any
 * existing file. Each returns an empty string on success or an error message on failure, so
 * callers test the result for "" instead of catching exceptions.
 */
using ExcelDataReader;
using NPOI.HWPF;
using NPOI.HWPF.UserModel;
using NPOI.XWPF.UserModel;
using System;
using System.Data;
using System.IO;
using System.Text;

namespace FileConvert
{
    public class OfficeHelper
    {
        /// <summary>
        /// Extension matching ignores case, so "Report.DOCX" lowers to "report.docx", fails the
        /// ".doc" test and goes to DocxToText. Any other extension falls through to the
        /// unsupported-extension message.
        /// </summary>
        public static string WordToText(string src, string dst)
        {
            try
            {
                if (!File.Exists(src))
                {
                    return "Source file does not exist.";
                }
                if (src.ToLower().EndsWith(".doc")) { return DocToText(src, dst); }
                if (src.ToLower().EndsWith(".docx")) { return DocxToText(src, dst); }
            }
            catch (Exception excep)
            {
                // An exception becomes its message, so the caller gets the same string-result
                // convention as for a missing file.
                return excep.Message;
            }
            return "Unsupported file extension.";
        }

        /// <summary>
        /// Reads a binary .doc through HWPF and writes the text of the document's whole range to
        /// dst.
        /// </summary>
        private static string DocToText(string src, string dst)
        {
            try
            {
                if (!File.Exists(src))
                {
                    return "Source file does not exist.";
                }
                using (FileStream fs = File.Open(src, FileMode.Open, FileAccess.Read))
                {
                    // create document object
                    HWPFDocument doc = new HWPFDocument(fs);
                    StringBuilder sb = new StringBuilder();

                    // using range object get the text from the document
                    Range r = doc.GetRange();
                    string strDoc = r.Text;
                    // Each \r in the range text is expanded to \r\n, so a pair already written as
                    // \r\n would come out as \r\r\n.
                    strDoc = strDoc.Replace("\r", "\r\n");
                    strDoc = strDoc.Replace("\u0007", "\t");
                    File.WriteAllText(dst, strDoc);

                    // free all the resources
                    try
                    {
                        if (doc != null)
                        {
                            doc = null;
                        }
                        if (fs != null)
                        {
                            fs.Close();
                            fs.Dispose();
                        }
                    }
                    catch { }
                }
            }
            catch (Exception excep)
            {
                return excep.Message;
            }
            // This is reached only when no exception occurred, because the catch returns first.
            GC.Collect();
            return "";
        }

        /// <summary>
        /// Builds the text in document order: all headers first, then the body paragraphs and
        /// tables, then all footers.
        /// </summary>
        private static string DocxToText(string src, string dst)
        {
            try
            {
                if (!File.Exists(src))
                {
                    return "Source file does not exist.";
                }
                using (FileStream fs = File.Open(src, FileMode.Open, FileAccess.Read))
                {
                    // create document object
                    XWPFDocument doc = new XWPFDocument(fs);
                    StringBuilder sb = new StringBuilder();
                    // Each header's text goes on its own line after a "[Header] " label, so it can
                    // be told apart from body text.
                    if (doc.HeaderList != null)
                    {
                        foreach (XWPFHeader header in doc.HeaderList)
                        {
                            sb.Append("[Header] ");
                            sb.AppendLine(header.Text);
                        }
                    }

                    // Body elements other than paragraphs and tables are skipped, so their text
                    // does not appear in the output.
                    foreach (IBodyElement element in doc.BodyElements)
                    {
                        if (element is XWPFParagraph)
                        {
                            XWPFParagraph paragraph = element as XWPFParagraph;
                            string paragraphText = paragraph.ParagraphText;
                            sb.AppendLine(paragraphText);
                        }
                        else if (element is XWPFTable)
                        {
                            XWPFTable table = element as XWPFTable;
                            string tablestr = table.Text;
                            sb.AppendLine(tablestr);
                        }
                    }

                    if (doc.FooterList != null)
                    {
                        foreach (XWPFFooter footer in doc.FooterList)
                        {
                            sb.Append("[Footer] ");
                            sb.AppendLine(footer.Text);
                        }
                    }

                    File.WriteAllText(dst, sb.ToString());

                    // free all the resources
                    try
                    {
                        if (doc != null)
                        {
                            // Close releases the document package, and the using block disposes fs
                            // as well. Errors here are ignored because the text has already been
                            // written.
                            doc.Close();
                            doc = null;
                        }

                        if (fs != null)
                        {
                            fs.Close();
                            fs.Dispose();
                        }
                    }
                    catch { }
                }
            }
            catch (Exception excep)
            {
                return excep.Message;
            }
            GC.Collect();
            return "";
        }

        /// <summary>
        /// Dumps every sheet as its name on one line, then one line per row with every cell
        /// followed by ", ". A row holding "a" and "b" becomes "a, b, ". Empty cells give an empty
        /// string, so they still leave their separator.
        /// </summary>
        public static string ExcelToText(string src, string dst)
        {
            try
            {
                if (!File.Exists(src))
                {
                    return "Source file does not exist.";
                }
                using (FileStream fs = File.Open(src, FileMode.Open, FileAccess.Read))
                {
                    // CreateReader picks the reader for the stream's format, so .xls and .xlsx
                    // take the same path.
                    using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(fs))
                    {
                        // AsDataSet loads every sheet into memory at once, one DataTable per
                        // sheet.
                        DataSet dataset = reader.AsDataSet();
                        StringBuilder sb = new StringBuilder();
                        foreach (DataTable dataTable in dataset.Tables)
                        {
                            sb.AppendLine(dataTable.TableName.ToString());
                            for (int j = 0; j < dataTable.Rows.Count; j++)
                            {
                                for (int k = 0; k < dataTable.Columns.Count; k++)
                                {
                                    sb.Append(dataTable.Rows[j][k].ToString() + ", ");
                                }
                                sb.AppendLine();
                            }
                        }
                        File.WriteAllText(dst, sb.ToString());

                        // free all the resources
                        try
                        {
                            if (reader != null)
                            {
                                reader.Close();
                            }

                            if (fs != null)
                            {
                                fs.Close();
                                fs.Dispose();
                            }
                        }
                        catch { }
                        
                    }
                }
            }
            catch (Exception excep)
            {
                return excep.Message;
            }
            GC.Collect();
            return "";
        }


    }
}
