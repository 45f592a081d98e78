using System;
using System.Diagnostics;
using System.IO;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

// Each job runs through the program's own Main, as a child process (the programs end with Environment.Exit).
public class ConvertTests
{
    static string Run(string exe, params string[] args)
    {
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe);
        string line = string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""));
        bool mono = Type.GetType("Mono.Runtime") != null;
        var psi = new ProcessStartInfo(mono ? "mono" : path, mono ? "\"" + path + "\" " + line : line)
        { UseShellExecute = false, RedirectStandardOutput = true };
        using (var p = Process.Start(psi))
        {
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    static string Temp(string ext)
    {
        return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext);
    }

    [Fact]
    public void FileConvertPrintsVersionAndSyntax()
    {
        Assert.Contains("Version: 2023.11.16.01", Run("fileconvert.exe", "-v"));
        Assert.Contains("-src <file to convert> -txt <txt file to be produced>", Run("fileconvert.exe"));
    }

    [Fact]
    public void FileConvertWritesDocxText()
    {
        string src = Temp(".docx"), txt = Temp(".txt");
        var doc = new XWPFDocument();
        doc.CreateParagraph().CreateRun().SetText("Cardholder data policy");
        doc.CreateTable(1, 2).GetRow(0).GetCell(1).SetText("Cell text");
        using (var fs = File.Create(src)) doc.Write(fs);

        Assert.Equal("Success.", Run("fileconvert.exe", "-src", src, "-txt", txt).Trim());
        string text = File.ReadAllText(txt);
        Assert.Contains("Cardholder data policy", text);
        Assert.Contains("Cell text", text);
    }

    [Fact]
    public void FileConvertWritesSheetRowsAsCsv()
    {
        string src = Temp(".xlsx"), txt = Temp(".txt");
        var wb = new XSSFWorkbook();
        var row = wb.CreateSheet("Hosts").CreateRow(0);
        row.CreateCell(0).SetCellValue("server1");
        row.CreateCell(1).SetCellValue(42);
        using (var fs = File.Create(src)) wb.Write(fs);

        Assert.Equal("Success.", Run("fileconvert.exe", "-src", src, "-txt", txt).Trim());
        Assert.Equal(new[] { "Hosts", "server1, 42, " }, File.ReadAllLines(txt));
    }

    [Fact]
    public void FileConvertReportsMissingUnreadableAndUnsupportedFiles()
    {
        string txt = Temp(".txt"), bad = Temp(".docx"), other = Temp(".csv");
        File.WriteAllText(bad, "not a document");
        File.WriteAllText(other, "a,b");

        Assert.Equal("The source file does not exist.", Run("fileconvert.exe", "-src", Temp(".docx"), "-txt", txt).Trim());
        Assert.StartsWith("FAILED: ", Run("fileconvert.exe", "-src", bad, "-txt", txt));
        Assert.StartsWith("FAILED: File Extension not supported.", Run("fileconvert.exe", "-src", other, "-txt", txt));
        Assert.False(File.Exists(txt));
    }

    [Fact]
    public void PdfConverterPrintsVersion()
    {
        Assert.Contains("Version: 2024.09.17.01", Run("pdfconverter.exe", "-v"));
    }

    [Fact]
    public void PdfConverterWritesPageText()
    {
        string pdf = Temp(".pdf"), txt = Temp(".txt");
        var builder = new PdfDocumentBuilder();
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        builder.AddPage(PageSize.A4).AddText("Social security numbers", 12, new PdfPoint(50, 700), font);
        File.WriteAllBytes(pdf, builder.Build());

        Assert.Equal("Success.", Run("pdfconverter.exe", "-pdffile", pdf, "-txtfile", txt).Trim());
        Assert.Contains("Social security numbers", File.ReadAllText(txt));
    }

    [Fact]
    public void PdfConverterReportsMissingAndUnreadableFiles()
    {
        string bad = Temp(".pdf"), txt = Temp(".txt");
        File.WriteAllText(bad, "not a pdf");

        Assert.Equal("The PDF file does not exist.", Run("pdfconverter.exe", "-pdffile", Temp(".pdf"), "-txtfile", txt).Trim());
        Assert.DoesNotContain("Success", Run("pdfconverter.exe", "-pdffile", bad, "-txtfile", txt));
        Assert.False(File.Exists(txt));
    }
}
