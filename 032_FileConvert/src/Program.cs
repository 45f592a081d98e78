/*
 * Runs the command-line converter. Main reads the -src and -txt options and checks that the source
 * exists. ConvertFile then picks an OfficeHelper converter by the file's lowercased extension and
 * prints either Success or FAILED with the returned message. OfficeHelper reports success as an
 * empty string, which is why each result is compared with "". The -v option, a missing option, a
 * missing file and an unsupported extension each end the process through Environment.Exit(0).
 */
using System;
using System.IO;

namespace FileConvert
{
    class Program
    {
        /// <summary>
        /// Options match case-insensitively. The -v option is checked first and exits before -src
        /// or -txt is needed.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                if (Util.ArgHave(args, "-v"))
                {
                    Console.WriteLine("Version: " + Version.version);
                    Environment.Exit(0);
                }

                // ArgGetString gives "" when the option is absent or is the last argument, and the
                // next check treats that as missing.
                string src = Util.ArgGetString(args, "-src", "");
                string dst = Util.ArgGetString(args, "-txt", "");

                if (src == "" || dst == "")
                {
                    ShowSyntaxAndExit();
                }
                
                // A missing file is reported here, before any converter is picked, even though
                // OfficeHelper checks again.
                if (!File.Exists(src))
                {
                    Console.WriteLine("The source file does not exist.");
                    Environment.Exit(0);
                }

                ConvertFile(src, dst);
            }
            catch(Exception excep)
            {
                Console.WriteLine(excep.Message);
            }
        }

        /// <summary>
        /// Chooses the converter from the lowercased extension without its dot, so "Data.XLSX"
        /// becomes "xlsx" and goes to ExcelToText.
        /// </summary>
        static void ConvertFile(string srcFile, string txtFile)
        {
            try
            {
                System.IO.FileInfo fileInfo = new FileInfo(srcFile);
                string extensionToUpper = fileInfo.Extension.ToLower().Replace(".", "");
                
                if (extensionToUpper == "docx" || extensionToUpper == "doc")
                {
                    // An empty result means success; anything else is the helper's error text.
                    string result = OfficeHelper.WordToText(srcFile, txtFile);
                    if (result != "")
                    {
                        Console.WriteLine("FAILED: " + result);
                        return;
                    }
                    Console.WriteLine("Success.");
                    return;
                }
                else if (extensionToUpper == "xlsx" || extensionToUpper == "xls")
                {
                    string result = OfficeHelper.ExcelToText(srcFile, txtFile);
                    if (result != "")
                    {
                        Console.WriteLine("FAILED: " + result);
                        return;
                    }
                    Console.WriteLine("Success.");
                    return;
                }
                else
                {
                    Console.WriteLine("FAILED: File Extension not supported.");
                    // Prints the usage after the failure message and ends the process, so this
                    // branch never returns to Main.
                    ShowSyntaxAndExit();
                }
            }
            catch (Exception excep)
            {
                Console.WriteLine(excep.Message);
                return;
            }
        }

        /// <summary>
        /// Prints the usage line with the running program's friendly name, lists the accepted types
        /// and exits with code 0.
        /// </summary>
        static void ShowSyntaxAndExit()
        {
            Console.WriteLine($"Syntax:{Environment.NewLine}{AppDomain.CurrentDomain.FriendlyName} -src <file to convert> -txt <txt file to be produced>");
            Console.WriteLine("Valid file types are: doc, docx, xls, and xlsx.");
            Environment.Exit(0);
        }
    }
}
