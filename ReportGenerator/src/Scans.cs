using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using NetworkAssessment;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.MsSqlServer.Data;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.ClientProgressReports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using SurveyModel = NetworkAssessment.Survey.Model.Survey;

namespace ReportGenerator
{
    /// <summary>A report needs a scan the folders don't hold.</summary>
    class MissingScanException : Exception
    {
        public MissingScanException(string what) : base("no " + what + " in the scans") { }
    }

    /// <summary>
    /// The scans and worksheets of a report task, read with 023's own loaders from the current (-ndz) and previous
    /// (-ndzp) scan folders, and what every report is given besides: theme, style, parameters. A lower-case field
    /// is null when the folder holds no such scan; its upper-case property throws MissingScanException instead,
    /// for the reports that can't be made without it.
    /// </summary>
    class Scans
    {
        public AssessmentData net, prevNet;            // .ndf (else .cdf): the scan database
        public NetworkAssessmentModel model, prevModel; // .ndf of the XML era
        public SecurityAssessment sec, prevSec;         // .sdf, one per computer
        public ExchangeAssessment2 exch, prevExch;      // .edf
        public SqlServer sql, prevSql;                  // .ddf
        public CloudData cloud, prevCloud;              // .adf
        public AzureData azure;                         // .azdf (current only: no report reads a previous one)
        public AwsData aws, prevAws;                    // .aws
        public List<SurveyModel> Worksheets, PrevWorksheets;
        public ReportTheme Theme = DefaultTheme.Create();
        public IReportStyle Style = new DefaultIndependentSoftStyle();
        public string[] Saved = new string[0];
        public string OutDir, Name, Temp;

        public AssessmentData Net => net ?? throw new MissingScanException("network scan (.ndf)");
        public AssessmentData PrevNet => prevNet ?? throw new MissingScanException("previous network scan (.ndf)");
        public NetworkAssessmentModel Model => model ?? throw new MissingScanException("XML network scan (.ndf)");
        public NetworkAssessmentModel PrevModel => prevModel ?? throw new MissingScanException("previous XML network scan (.ndf)");
        public SecurityAssessment Sec => sec ?? throw new MissingScanException("security scan (.sdf)");
        public SecurityAssessment PrevSec => prevSec ?? throw new MissingScanException("previous security scan (.sdf)");
        public ExchangeAssessment2 Exch => exch ?? throw new MissingScanException("Exchange scan (.edf)");
        public ExchangeAssessment2 PrevExch => prevExch ?? throw new MissingScanException("previous Exchange scan (.edf)");
        public SqlServer Sql => sql ?? throw new MissingScanException("SQL Server scan (.ddf)");
        public SqlServer PrevSql => prevSql ?? throw new MissingScanException("previous SQL Server scan (.ddf)");
        public CloudData Cloud => cloud ?? throw new MissingScanException("Microsoft cloud scan (.adf)");
        public AzureData Azure => azure ?? throw new MissingScanException("Azure scan (.azdf)");
        public AwsData Aws => aws ?? throw new MissingScanException("AWS scan (.aws)");
        public AwsData PrevAws => prevAws ?? throw new MissingScanException("previous AWS scan (.aws)");

        /// <summary>The worksheet of that module and name (spaces and case aside).</summary>
        public SurveyModel W(SurveyModel.InFormModule module, string name) =>
            Worksheets.FirstOrDefault(w => w.Module == module && Key(w.Name) == Key(name)) ?? throw new MissingScanException(module + " worksheet '" + name + "'");

        /// <summary>A report made of each worksheet in turn, written as &lt;report&gt;-&lt;worksheet&gt;; nothing is left to write.</summary>
        public byte[] Each(Func<SurveyModel, byte[]> make)
        {
            if (Worksheets.Count == 0) throw new MissingScanException("worksheet");
            foreach (SurveyModel w in Worksheets)
            {
                byte[] bytes = make(w);
                string name = string.Concat((w.Name ?? "").Split(Path.GetInvalidFileNameChars()));
                File.WriteAllBytes(Path.Combine(OutDir, Name + "-" + name + Program.Extension(bytes)), bytes);
            }
            return null;
        }

        // No vulnerability or Wi-Fi scans are held: their reports' sections stay empty.
        public Issue.ReportParameterCollection Rpc => new Issue.ReportParameterCollection(new List<string>(), new List<string>());
        public OpenVasBuilder Ovb => OpenVasDirector.Construct(new List<OpenVas7Scan>());
        public List<OpenVas7Scan> Vuln => new List<OpenVas7Scan>();
        public List<WifiScan> Wifi => new List<WifiScan>();
        /// <summary>The previous and the current scan as client progress assessments, graded as the progress reports read them.</summary>
        public List<ClientProgressAssessment> Progress => new[] { (PrevNet, prevSec), (Net, sec) }.Select(x =>
        {
            var a = new ClientProgressAssessment(x.Item1, x.Item2, null, null) { AssessmentDateCreated = x.Item1.runDate };
            a.DomainComputersList = a.GetReportCardGradesForAllComputersDomainComputersList(Saved);
            return a;
        }).ToList();
        /// <summary>Reports too long for one file write their parts into the output folder under their name.</summary>
        public PageChunkManager Pcm => new PageChunkManager { ReportFileName = OutDir, ReportName = Name, ReportExtension = ".docx" };

        static string Key(string s) => (s ?? "").Replace(" ", "").ToLowerInvariant();

        public void Load(string ndz, string ndzp, Utility.Log log)
        {
            Load(ndz, "", log, ref net, ref model, ref sec, ref exch, ref sql, ref cloud, ref aws, out Worksheets);
            if (Directory.Exists(ndz)) azure = Read(log, "", Files(ndz, "*.azdf").FirstOrDefault(), f => new AzureData(Extract(f, Path.Combine(Temp, "current"))));
            Load(ndzp, "previous ", log, ref prevNet, ref prevModel, ref prevSec, ref prevExch, ref prevSql, ref prevCloud, ref prevAws, out PrevWorksheets);
            foreach (AssessmentData d in new[] { net, prevNet }.Where(d => d != null)) { d.reportStyle = Style; d.OpenVasBuilder = Ovb; }
        }

        void Load(string dir, string which, Utility.Log log, ref AssessmentData ad, ref NetworkAssessmentModel xml, ref SecurityAssessment sa,
            ref ExchangeAssessment2 ea, ref SqlServer ss, ref CloudData cd, ref AwsData aw, out List<SurveyModel> worksheets)
        {
            worksheets = new List<SurveyModel>();
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) return;
            string tmp = Path.Combine(Temp, which == "" ? "current" : "previous");
            Directory.CreateDirectory(tmp);
            string ndf = Files(dir, "*.ndf").Concat(Files(dir, "*.cdf")).FirstOrDefault();
            if (ndf != null && Holds(ndf, ".s3db"))
                ad = Read(log, which, ndf, f => new AssessmentData(Extract(f, tmp)));
            else if (ndf != null)
                xml = Read(log, which, ndf, f => NetworkAssessmentParser.ParseXml(Entry(f, ".xml") ?? File.ReadAllBytes(f)));
            List<string> sdfs = Files(dir, "*.sdf").ToList();
            if (sdfs.Count > 0)
            {
                AssessmentData withAd = ad;
                sa = Read(log, which, string.Join(", ", sdfs.Select(Path.GetFileName)), f => SecurityAssessmentParser.ParseSdfContents(sdfs.Select(Sdf).ToList(), withAd));
            }
            ea = Read(log, which, Files(dir, "*.edf").FirstOrDefault(), f => ExchangeAssessmentParser2.ParseEdf(File.ReadAllBytes(f)));
            ss = Read(log, which, Files(dir, "*.ddf").FirstOrDefault(), f => SqlServerAssessmentParser.ParseDdf(File.ReadAllBytes(f)).Data);
            cd = Read(log, which, Files(dir, "*.adf").FirstOrDefault(), f => new CloudData(Extract(f, tmp)));
            aw = Read(log, which, Files(dir, "*.aws").FirstOrDefault(), f => new AwsData(Extract(f, tmp)));
            foreach (string f in Files(dir, "*.xml"))
            {
                try { worksheets.Add(SurveyHelper.LoadSurvey(f)); log.Write("Loaded " + which + "worksheet: " + Path.GetFileName(f)); }
                catch (Exception) { }
            }
        }

        static IEnumerable<string> Files(string dir, string pattern) =>
            Directory.GetFiles(dir, pattern).Where(f => f.EndsWith(pattern.Substring(1), StringComparison.OrdinalIgnoreCase)).OrderBy(f => f);

        static T Read<T>(Utility.Log log, string which, string file, Func<string, T> read) where T : class
        {
            if (file == null) return null;
            try
            {
                T t = read(file);
                log.Write("Loaded " + which + "scan: " + Path.GetFileName(file));
                return t;
            }
            catch (Exception ex)
            {
                log.Write("Could not load " + which + "scan " + Path.GetFileName(file) + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>The scan database of a zipped scan file, extracted into its own folder of tmp.</summary>
        static string Extract(string file, string tmp)
        {
            string dir = Path.Combine(tmp, Path.GetFileName(file));
            Directory.CreateDirectory(dir);
            string s3db = null;
            SqliteHelper.ExtractS3DB(file, dir, ref s3db);
            return Path.Combine(dir, s3db ?? throw new InvalidDataException("no scan database in the file"));
        }

        static bool Holds(string zip, string ext)
        {
            if (!ZipFile.IsZipFile(zip)) return false;
            using (ZipFile z = ZipFile.Read(zip)) return z.Any(x => x.FileName.ToLower().EndsWith(ext));
        }

        /// <summary>The first entry of a zipped scan file with that extension; null when there is none or no zip.</summary>
        static byte[] Entry(string zip, string ext)
        {
            if (!ZipFile.IsZipFile(zip)) return null;
            using (ZipFile z = ZipFile.Read(zip))
            using (var ms = new MemoryStream())
            {
                ZipEntry e = z.FirstOrDefault(x => x.FileName.ToLower().EndsWith(ext));
                if (e == null) return null;
                e.Extract(ms);
                return ms.ToArray();
            }
        }

        /// <summary>A security scan as the collector writes it: its XML encrypted (EncryptFIPS), else plain.</summary>
        static byte[] Sdf(string file)
        {
            string text = File.ReadAllText(file);
            try { return Encoding.UTF8.GetBytes(Utility.EncryptionUtil.DecryptFIPS(text.Trim())); }
            catch (FormatException) { return Encoding.UTF8.GetBytes(text); }
        }
    }
}
