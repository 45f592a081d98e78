using System;
using System.Diagnostics;
using System.IO;

namespace NetworkDetective
{
    public static class PdfHelper
    {
        /// <summary>
        /// Converts a PDF to a text file through pdfconverter.exe, out of process so a hang or a bad
        /// file cannot take this process down; the helper is killed after the PDF timeout. The
        /// return value is empty on success; otherwise it holds the message.
        /// </summary>
        public static string PdfToText(string pdfFile, string txtFile)
        {
            if (pdfFile == null || txtFile == null) return "Source or destination file is null.";
            if (!File.Exists(pdfFile)) return "Source file does not exist.";

            try
            {
                Process proc = new Process();
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.FileName = Path.Combine(Environment.CurrentDirectory, "pdfconverter.exe");
                proc.StartInfo.Arguments = string.Format("-pdffile \"{0}\" -txtfile \"{1}\"", pdfFile, txtFile);
                proc.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                proc.Start();

                System.Threading.Tasks.Task<string> reading = proc.StandardOutput.ReadToEndAsync();
                if (!proc.WaitForExit(DataCollection.pdfTimeoutMins * 60 * 1000))
                {
                    try { proc.Kill(); } catch { }
                    return "Timed out.";
                }
                string output = reading.Result.Trim();
                if (!output.ToLower().StartsWith("success")) return output != "" ? output : "Unknown error.";
                if (!File.Exists(txtFile)) return "No text produced.";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }
    }
}
