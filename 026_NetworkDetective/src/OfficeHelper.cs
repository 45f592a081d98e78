/*
 * Converts Word and Excel files to plain text. WordToText and ExcelToText both go through
 * ConvertFile, which checks the extension and passes matching files to OfficeToText. OfficeToText
 * runs fileconvert.exe as a child process and polls it every 250 ms, killing it when a configured
 * timeout passes or its working set exceeds the cap from GetMaxOfficeToTextProcessSizeMb.
 * DocToText and DocxToText read .doc and .docx files in-process with NPOI instead. Every method
 * reports an outcome as a string: an empty string means success, and anything else is an error
 * message.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using NPOI.HWPF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Extractor;
using NPOI.XWPF.Extractor;
using NPOI.XWPF.UserModel;
using NPOI.HWPF.UserModel;

namespace NetworkDetective
{
    /// <summary>
    /// Sequential layout makes the three string fields marshal to unmanaged code in the order they
    /// are declared.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class MyUNC
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string UniversalName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ConnectionName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string RemainingPath;
    }

    public class OfficeHelper
    {
        /// <summary>
        /// Works the same as ExcelToText, because ConvertFile chooses the handling from the file
        /// extension, not from which wrapper was called.
        /// </summary>
        public static string WordToText(string src, string dst)
        {
            return ConvertFile(src, dst);
        }

        /// <summary>
        /// Reads a legacy binary .doc with NPOI HWPF, writes the whole document range as text to
        /// dst, and returns an empty string or the exception message.
        /// </summary>
        private static string DocToText(string src, string dst)
        {
            try
            {
                if (!File.Exists(src))
                {
                    return "Source file does not exist.";
                }
                using (FileStream readStream = File.Open(src, FileMode.Open, FileAccess.Read))
                {
                    HWPFDocument doc = new HWPFDocument(readStream);
                    StringBuilder finalText = new StringBuilder();
                    Range wordRange = doc.GetRange();
                    // Word marks paragraph ends with a bare '\r' and table cell ends with '\a'.
                    // For example, "A\aB\a\r" becomes "A\tB\t\r\n", which gives Windows line
                    // breaks and tab-separated cells.
                    var x = wordRange.Text.Replace("\r", "\r\n").Replace('\a', '\t');
                    // Creates dst or overwrites it if it already exists.
                    File.WriteAllText(dst, x);

                    try
                    {
                        if (doc != null) doc = null;
                        if (readStream != null)
                        {
                            readStream.Close();
                            readStream.Dispose();
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            // Runs only on the success path, because every failure has already returned.
            GC.Collect();

            return "";
        }

        /// <summary>
        /// Builds text in a fixed order: each header prefixed with "[Header] ", then body
        /// paragraphs and tables in document order, then each footer prefixed with "[Footer] ".
        /// Each item goes on its own line.
        /// </summary>
        private static string DocxToText(string src, string dst)
        {
            try
            {
                if (!File.Exists(src))
                {
                    return "Source file does not exist.";
                }
                using (FileStream readStream = File.Open(src, FileMode.Open, FileAccess.Read))
                {
                    XWPFDocument doc = new XWPFDocument(readStream);
                    StringBuilder finalText = new StringBuilder();
                    if (doc.HeaderList != null)
                    {
                        foreach (XWPFHeader header in doc.HeaderList)
                        {
                            finalText.Append("[Header] ");
                            finalText.AppendLine(header.Text);
                        }
                    }

                    // Only paragraphs and tables are emitted; any other kind of body element adds
                    // nothing to the output.
                    foreach (IBodyElement ele in doc.BodyElements)
                    {
                        if (ele is XWPFParagraph)
                        {
                            XWPFParagraph x = (ele as XWPFParagraph);
                            string val = x.ParagraphText;
                            finalText.AppendLine(val);
                        }
                        else if (ele is XWPFTable)
                        {
                            XWPFTable x = (ele as XWPFTable);
                            string val = x.Text;
                            finalText.AppendLine(val);
                        }
                    }

                    if (doc.FooterList != null)
                    {
                        foreach (XWPFFooter footer in doc.FooterList)
                        {
                            finalText.Append("[Footer] ");
                            finalText.AppendLine(footer.Text);
                        }
                    }

                
                    File.WriteAllText(dst, finalText.ToString());

                    try
                    {
                        if (doc != null)
                        {
                            // The NPOI document is closed before its underlying stream, so the
                            // package is released while the stream is still open.
                            doc.Close();
                            doc = null;
                        }
                        if (readStream != null)
                        {
                            readStream.Close();
                            readStream.Dispose();
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            GC.Collect();

            return "";
        }

        public static string ExcelToText(string src, string dst)
        {
            return ConvertFile(src, dst);
        }

        /// <summary>
        /// Matches extensions case-insensitively, so "Report.DOCX" is accepted, while ".xlsm" or
        /// ".pdf" returns "Unsupported file extension." File.Exists returns false for a null path,
        /// so a null src gets the missing-file message.
        /// </summary>
        public static string ConvertFile(string src, string dst)
        {
            try
            {
                if (!File.Exists(src))
                {
                    return "Source file does not exist.";
                }

                if (src.ToLower().EndsWith(".doc") || src.ToLower().EndsWith(".docx") || src.ToLower().EndsWith(".xls") || src.ToLower().EndsWith(".xlsx"))
                {
                    return OfficeHelper.OfficeToText(src, dst);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return "Unsupported file extension.";
        }

        /// <summary>
        /// Returns an empty string when the converter reports success. Otherwise it returns "Timed
        /// out.", "Max memory reached.", the converter's own output, "Unknown error.", or an
        /// exception message.
        /// </summary>
        public static string OfficeToText(string srcFile, string txtFile)
        {
            if (srcFile == null || txtFile == null) { return "Source or destination file is null."; }
            if (!File.Exists(srcFile))
            {
                return "Source file does not exist.";
            }

            string result = "";
            try
            {
                Process proc = new Process();
                proc.StartInfo.UseShellExecute = false;
                // Standard output is captured so the converter's status text can be read once the
                // process has finished.
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = false;
                proc.StartInfo.CreateNoWindow = true;
                // The executable is resolved against the current directory, not the assembly
                // location, so changing the working directory changes which program is started.
                proc.StartInfo.FileName = Path.Combine(Environment.CurrentDirectory, "fileconvert.exe");

                proc.StartInfo.Arguments = string.Format("-src \"{0}\" -txt \"{1}\"", srcFile, txtFile);
                proc.StartInfo.WorkingDirectory = Environment.CurrentDirectory;

                DateTime startTime = DateTime.UtcNow;


                proc.Start();

                int maxMb = GetMaxOfficeToTextProcessSizeMb();
                // The 1024L factors force 64-bit arithmetic. For example, a 250 MB cap becomes
                // 262,144,000 bytes without int overflow.
                long maxProcessMemorySize = maxMb * 1024L * 1024L;

                bool timeoutHit = false;
                bool maxMemoryHit = false;
                // Sets the deadline once, before polling starts, from
                // DataCollection.convertTimeoutMins.
                DateTime stopTime = DateTime.UtcNow + new TimeSpan(0, DataCollection.convertTimeoutMins, 0);

                long maxMemoryUsed = 0;

                // WaitForExit(250) returns true once the process ends, which stops the loop. After
                // a Kill, the next wait sees the exit.
                while (!proc.WaitForExit(250))
                {
                    try
                    {
                        if (DateTime.UtcNow > stopTime)
                        {
                            try
                            {
                                proc.Kill();
                            } catch (Exception)
                            {
                                // Kill can throw if the process exits on its own just before it is
                                // called, so the failure is logged only when the process is still
                                // running.
                                if (!proc.HasExited) DataCollection.WriteToMainLog("Error OfficeToText: Timeout reached: " + srcFile);
                            }

                            timeoutHit = true;
                            
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!proc.HasExited) DataCollection.WriteToMainLog("Error OfficeToText: " + ex.Message);
                    }

                    try
                    {
                        proc.Refresh();
                        // Refresh is required because the Process object otherwise keeps returning
                        // the working set it cached earlier. The peak is kept for the success log
                        // line.
                        maxMemoryUsed = Math.Max(maxMemoryUsed, proc.WorkingSet64);
                        // A cap of zero turns the memory check off.
                        if (maxProcessMemorySize != 0 && proc.WorkingSet64 > maxProcessMemorySize)
                        {
                            // Kill proc, out of memory
                            try
                            {
                                proc.Kill();
                            } catch (Exception)
                            {
                                if (!proc.HasExited) DataCollection.WriteToMainLog("Error OfficeToText: Max memory reached: " + srcFile);
                            }

                            long fileSize = GetFileSizeKb(srcFile);

                            DataCollection.WriteToMainLog(string.Format("Error OfficeToText: The process max memory reached: {0:N0}Mb for file \"{1}\" size {2:N0}Kb", maxMb, srcFile, fileSize));
                            maxMemoryHit = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!proc.HasExited) DataCollection.WriteToMainLog("Error OfficeToText: " + ex.Message);
                    }
                }

                // If both limits were hit, the timeout message takes precedence.
                if (timeoutHit)
                {
                    result = "Timed out.";
                } else
                {
                    if (maxMemoryHit)
                    {
                        result = "Max memory reached.";
                    }
                    else
                    {

                       
                        string val = proc.StandardOutput.ReadToEnd().Trim();
                        // The output is treated as success when it starts with "success", ignoring
                        // case. On success, result stays "" and only a log line is written. Any
                        // other non-empty output is passed back as the error text.
                        if (!val.ToLower().StartsWith("success"))
                        {
                            if (val != "")
                            {
                                result = val;
                            }
                            else
                            {
                                result = "Unknown error.";
                            }
                        }
                        else
                        {
                            long fileSize1 = GetFileSizeKb(txtFile);
                            long fileSize2 = GetFileSizeKb(srcFile);
                            // Peak memory is logged in whole megabytes using integer division. For
                            // example, 157,286,400 bytes is logged as 150.
                            DataCollection.WriteToMainLog(string.Format("OfficeToText: Converted file \"{0}\" Size {1:N0}Kb, result file size {2}Kb in {3} seconds; Max memory used: {4:N0}Mb", srcFile, fileSize2, fileSize1,(DateTime.UtcNow-startTime).TotalSeconds, maxMemoryUsed/1024/1024));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// A convertMaxMb value of exactly 250 counts as not overridden, so the application setting
        /// is used instead. Any other value, including 0 (which turns the cap off), is returned as
        /// is.
        /// </summary>
        public static int GetMaxOfficeToTextProcessSizeMb()
        {
            if (DataCollection.convertMaxMb != 250)//250mb default
            {
                return DataCollection.convertMaxMb;
            }
            else
            {
                return NetworkDetective.Properties.Settings.Default.NetworkDetective_OfficeToText_MaxProcessSize_Mb;
            }
        }

        /// <summary>
        /// Returns the size in whole kilobytes rounded down, so 1,500 bytes gives 1. A missing file
        /// or any other error returns 0, which is indistinguishable from a file under 1 KB.
        /// </summary>
        public static long GetFileSizeKb(string filePath)
        {
            try
            {
                FileInfo myFile = new FileInfo(filePath);
                long fileSizeInBytes = myFile.Length;
                long fileSizeInKb = fileSizeInBytes / 1024;
                return fileSizeInKb;
            }
            catch
            {
                return 0;
            }
        }
    }
}
