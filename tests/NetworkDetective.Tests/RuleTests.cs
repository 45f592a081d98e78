using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using NetworkDetective.FileScanner.FileHandlers;
using NetworkDetective.Files;
using NetworkDetective.Files.Validators;
using Xunit;

namespace NetworkDetective.Tests
{
    public class RuleTests
    {
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ndrule-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Theory]
        [InlineData("luhn", "4111 1111 1111 1111")]
        [InlineData("spanishdni", "12345678Z")]
        [InlineData("polandpesel", "44051401359")]
        [InlineData("italianfiscalcode", "RSSMRA85T10A562S")]
        [InlineData("irelandpps", "1234567T")]
        [InlineData("netherlandsweighted11test", "111222333")]
        [InlineData("turkishmernis", "10000000146")]
        [InlineData("finlandianhetu", "131052-308T")]
        [InlineData("estonianik", "37605030299")]
        public void National_ids_pass_their_check_and_fail_with_a_changed_check_character(string code, string valid)
        {
            Func<string, bool> check = Validator(code);
            Assert.True(check(valid));
            char last = valid[valid.Length - 1];
            char other = char.IsDigit(last) ? (char)('0' + (last - '0' + 1) % 10) : (last == 'A' ? 'B' : 'A');
            Assert.False(check(valid.Substring(0, valid.Length - 1) + other));
            Assert.False(check(valid.Substring(1)));
        }

        static Func<string, bool> Validator(string code)
        {
            switch (code)
            {
                case "luhn": return Luhn.IsValid;
                case "spanishdni": return SpanishDni.IsValid;
                case "polandpesel": return PolandPesel.IsValid;
                case "italianfiscalcode": return ItalianFiscalCode.IsValid;
                case "irelandpps": return IrelandPps.IsValid;
                case "netherlandsweighted11test": return NetherlandsWeighted11Test.IsValid;
                case "turkishmernis": return TurkishMernis.IsValid;
                case "finlandianhetu": return FinlandianHetu.IsValid;
                default: return EstonianIk.IsValid;
            }
        }

        [Fact]
        public void Gdpr_check_keeps_only_matches_that_pass_the_validation_code_and_redacts_them()
        {
            string file = Path.Combine(NewDir(), "people.txt");
            File.WriteAllText(file, "x");
            GdprScanCheck check = new GdprScanCheck();
            check.fileScanSetting.country = "PL";
            check.fileScanSetting.regexPattern = @"\b\d{11}\b";
            check.fileScanSetting.validationCodes.Add("PolandPesel");
            check.Initialize();
            string line = "pesel 44051401359 and 44051401358";
            check.ProcessLine(line.Split(' '), line, 0);

            Dictionary<string, GdprFile> files = new Dictionary<string, GdprFile>();
            bool maxHit = false;
            check.AnalyzeData(files, file, 10, ref maxHit);

            GdprEntry entry = Assert.Single(files[file].gdprEntries).Value;
            Assert.Equal("4405***1359", entry.matchValue);
            Assert.Equal("PL", entry.country);
        }

        [Fact]
        public void Computer_rows_add_their_tables_and_columns_and_lists_become_child_rows()
        {
            SQLiteOutput db = new SQLiteOutput(Path.Combine(NewDir(), "n.s3db"));
            ComputerWorker pc = new ComputerWorker("pc9");
            pc.caption = "Windows 11 Pro";
            EventlogLogon logon = new EventlogLogon();
            logon.accountName = "bob";
            logon.count = 3;
            pc.logonEvents.Add("bob|2", logon);

            int id = db.ComputerToDatabase(pc);

            DataTable computers = db.GetDataTable("SELECT id, name, caption FROM computers");
            Assert.Equal("pc9", computers.Rows[0]["name"]);
            Assert.Equal("Windows 11 Pro", computers.Rows[0]["caption"]);
            DataTable logons = db.GetDataTable("SELECT computerId, accountName, count FROM logonEvents");
            Assert.Equal((long)id, logons.Rows[0]["computerId"]);
            Assert.Equal("bob", logons.Rows[0]["accountName"]);
            Assert.Equal("3", logons.Rows[0]["count"]);
        }

        [Fact]
        public void Encryption_check_runs_in_the_file_scanner_and_writes_the_encrypted_file()
        {
            string dir = NewDir();
            string pgp = Path.Combine(dir, "disk.pgp");
            File.WriteAllText(pgp, "x");
            SQLiteOutput db = new SQLiteOutput(Path.Combine(dir, "n.s3db"));
            EncryptionHandler handler = new EncryptionHandler();
            List<string> fileExts = new List<string>();
            handler.Initialize(db, new CollectionParameters(), fileExts, new List<string>());

            Assert.Contains("pgp", fileExts);
            Assert.True(handler.WantFile(pgp));
            Assert.False(handler.WantFile(Path.Combine(dir, "notes.txt")));
            handler.HandleFile(pgp);
            handler.Complete();

            DataTable rows = db.GetDataTable("SELECT computerId, path FROM encryptedFiles");
            Assert.Equal(pgp, rows.Rows[0]["path"]);
            Assert.Equal(1L, rows.Rows[0]["computerId"]);
        }

        [Fact]
        public void Cloud_check_finds_cloud_services_in_the_browser_history()
        {
            string dir = NewDir();
            string profile = Path.Combine(dir, "Chrome", "User Data", "Default");
            Directory.CreateDirectory(profile);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(profile, "History") + ";Pooling=False;"))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE urls (url TEXT); INSERT INTO urls VALUES ('https://drive.google.com/drive/my-drive?x=1'), ('https://example.org/');", conn).ExecuteNonQuery();
            }
            SQLiteOutput db = new SQLiteOutput(Path.Combine(dir, "n.s3db"));
            CloudFileHandler handler = new CloudFileHandler();
            handler.Initialize(db, new CollectionParameters());
            handler.HandleDirectory(dir + @"\Chrome\User Data\Default", db);
            handler.Complete(7, db);

            DataTable rows = db.GetDataTable("SELECT computerId, url, browser, matchingRegex FROM cloudUrls");
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("https://drive.google.com/drive/my-drive", rows.Rows[0]["url"]);
            Assert.Equal("Chrome", rows.Rows[0]["browser"]);
            Assert.Contains("drive", (string)rows.Rows[0]["matchingRegex"]);
            Assert.Equal(7L, rows.Rows[0]["computerId"]);
            Assert.Equal(0, db.GetDataTable("SELECT name FROM sqlite_master WHERE name = 'hipaaUrls'").Rows.Count);
        }

        [Fact]
        public void Network_switches_give_credentials_and_addresses()
        {
            DataCollection.ReadSettings(new List<string>() { "-credsuser", "CORP\\admin", "-credsepwd2", Utility.EncryptionUtil.EncryptFIPS("pw1"),
                "-ipranges", "10.0.0.254-10.0.1.1, 10.0.2.0/30", "-addomains", "Corp.Local,lab.local" });

            Assert.Equal("admin", DataCollection.credsUser);
            Assert.Equal("CORP", DataCollection.credsDomain);
            Assert.Equal("CORP\\admin", DataCollection.credsUserFq);
            Assert.Equal("pw1", DataCollection.credsPwd);
            Assert.False(DataCollection.skipAd);
            Assert.Equal(new[] { "corp.local", "lab.local" }, DataCollection.wantedDomains.ConvertAll(d => d.domainName));
            Assert.Equal(8, DataCollection.ipCount);
            Assert.Equal(new List<string>() { "10.0.0.254", "10.0.0.255", "10.0.1.0", "10.0.1.1", "10.0.2.0", "10.0.2.1", "10.0.2.2", "10.0.2.3" },
                DataCollection.ExpandRanges(DataCollection.ipRangeList));
        }

        [Fact]
        public void Non_routable_addresses_are_told_from_public_ones()
        {
            foreach (string ip in new[] { "10.1.2.3", "172.16.0.1", "172.31.255.255", "192.168.1.1", "127.0.0.1", "169.254.3.4", "100.64.0.1", "224.0.0.1" })
                Assert.True(NetworkDetectiveHelper.Util.NetUtil.IsNonRoutableIpAddress(ip), ip);
            foreach (string ip in new[] { "8.8.8.8", "172.32.0.1", "100.128.0.1", "not an ip" })
                Assert.False(NetworkDetectiveHelper.Util.NetUtil.IsNonRoutableIpAddress(ip), ip);
        }
    }
}

namespace NetworkDetective.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void Documents_become_text_through_the_converter_programs_and_a_missing_file_is_reported()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ndpdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string pdf = Path.Combine(dir, "card.pdf"), docx = Path.Combine(dir, "card.docx"), xlsx = Path.Combine(dir, "card.xlsx");
            UglyToad.PdfPig.Writer.PdfDocumentBuilder builder = new UglyToad.PdfPig.Writer.PdfDocumentBuilder();
            var font = builder.AddStandard14Font(UglyToad.PdfPig.Fonts.Standard14Fonts.Standard14Font.Helvetica);
            builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4).AddText("Card 4111111111111111", 12, new UglyToad.PdfPig.Core.PdfPoint(50, 700), font);
            File.WriteAllBytes(pdf, builder.Build());
            NPOI.XWPF.UserModel.XWPFDocument doc = new NPOI.XWPF.UserModel.XWPFDocument();
            doc.CreateParagraph().CreateRun().SetText("Card 4111111111111111");
            using (FileStream fs = File.Create(docx)) doc.Write(fs);
            NPOI.XSSF.UserModel.XSSFWorkbook book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            book.CreateSheet("cards").CreateRow(0).CreateCell(0).SetCellValue("4111111111111111");
            using (FileStream fs = File.Create(xlsx)) book.Write(fs);
            string txt = Path.Combine(dir, "card.txt");
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                Assert.Equal("", PdfHelper.PdfToText(pdf, txt));
                Assert.Contains("4111111111111111", File.ReadAllText(txt));
                Assert.Equal("Source file does not exist.", PdfHelper.PdfToText(Path.Combine(dir, "none.pdf"), txt));
                Assert.Equal("", OfficeHelper.WordToText(docx, txt));
                Assert.Contains("Card 4111111111111111", File.ReadAllText(txt));
                Assert.Equal("", OfficeHelper.ExcelToText(xlsx, txt));
                Assert.Contains("4111111111111111", File.ReadAllText(txt));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}
