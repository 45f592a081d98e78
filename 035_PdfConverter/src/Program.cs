/*
 * Converts one PDF file to a text file from the command line. Main reads the -v, -pdffile and
 * -txtfile options through Util, checks that the input file exists, then passes both paths to
 * PdfFocusConvert. Every failure path prints a message and ends the process with exit code 0.
 */
using System.IO;
using System;

namespace PdfConverter
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // -v is matched case-insensitively anywhere in args and takes priority over all
                // other options.
                if (Util.ArgHave(args, "-v"))
                {
                    Console.WriteLine("Version: " + Version.version);
                    Environment.Exit(0);
                }

                string pdfFile = Util.ArgGetString(args, "-pdffile", "");
                string txtFile = Util.ArgGetString(args, "-txtfile", "");
                // Both paths are required. An option given as the last argument has no value and
                // falls back to "", so "-pdffile a.pdf -txtfile" also shows the syntax.
                if (pdfFile=="" || txtFile=="")
                {
                    ShowSyntaxAndExit();
                }

                if (!File.Exists(pdfFile))
                {
                    Console.WriteLine("The PDF file does not exist.");
                    Environment.Exit(0);
                }

                PdfFocusConvert(pdfFile, txtFile);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        static void PdfFocusConvert(string pdfFile, string txtFile)
        {
            try
            {
                SautinSoft.PdfFocus f = new SautinSoft.PdfFocus();
                f.Serial = "YOUR-SERIAL-NUMBER";
                // The whole PDF is read into memory and opened from bytes rather than by path.
                byte[] pdf_content = File.ReadAllBytes(pdfFile);
                f.OpenPdf(pdf_content);
                // ToText runs only when at least one page was found, so an empty document produces
                // no output file here.
                if (f.PageCount > 0)
                {
                    f.ToText(txtFile);
                    Console.WriteLine("Success.");
                }
                else
                {
                    Console.WriteLine("Success, but no pages in file.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        static void ShowSyntaxAndExit()
        {
            // FriendlyName supplies the application domain's name, usually the executable file
            // name, for the usage line.
            Console.WriteLine(string.Format("Syntax:{0}{1} -pdffile <pdf file to convert> -txtfile <txt file to be produced>", Environment.NewLine, AppDomain.CurrentDomain.FriendlyName));
            Environment.Exit(0);
        }
    }
}
