using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;
using System.Xml;
using System.Threading;
using Utility;
using SqlServerDetective;
using System.Diagnostics;
using System.Text;
using Utility.CmdlineArgs; 
using SqlServerDataCollector; 

namespace ssdc
{
    public class CustomXmlWriter : XmlTextWriter
    {
        public CustomXmlWriter(TextWriter writer) : base(writer) { }

        public CustomXmlWriter(Stream stream, Encoding encoding) : base(stream, encoding) { }

        public CustomXmlWriter(string file, Encoding encoding) : base(file, encoding) { }

        public override void WriteString(string text)
        {
            Encoding utf8 = Encoding.GetEncoding("UTF-8", new EncoderReplacementFallback(""), new DecoderReplacementFallback(""));
            byte[] utf8Bytes = utf8.GetBytes(text);
            string sanitized = utf8.GetString(utf8Bytes);
            base.WriteString(sanitized);
        }
    }

    class Program
    {


        
        static string sqlVersion = ""; 
        static string comment = ""; 

        static string outbase = ""; 
        static string outdir = ""; 

        static string workdir = ""; 

        static string pfile = ""; 

        public static string user = ""; 
        public static string pwd = ""; 
        public static string server = ""; 
        public static string authMode = ""; 
        public static int port = -1;

        static string pidFile = "sqldc-pid.txt";

        static string redirectStdOut = ""; 
        static string redirectStdErr = ""; 

        static bool consoleredirect = false; // anything that writes to the console goes to file.

        static bool collectionCanceled = false; 

        // very basic handling of command line options 
        // 
        static void Main(string[] args)
        {
            

            try
            {
                var argList = CmdlineArgParser.StdinAppendToArgs(args.ToArray()).ToList();

                

                // move to host folder 
                string procDir = Path.GetDirectoryName(Application.ExecutablePath);
                Directory.SetCurrentDirectory(procDir);

                if (MyUtility.ArgHave(argList, "-v"))
                {
                    Console.WriteLine(SqlServerDataCollector.Version.version);
                    return;
                }

                // Add command to spit out an encrypted token for a given password...

                string tval = MyUtility.ArgGetString(argList, "-encrypt2", "");
                if (tval == "") tval = MyUtility.ArgGetString(argList, "-enc2", "");
                if (tval != "")
                {
                    try
                    {
                        tval = EncryptionUtil.EncryptFIPS(tval);
                    }
                    catch
                    {

                    }

                    Console.WriteLine(tval);
                    return;
                }

                tval = MyUtility.ArgGetString(argList, "-encrypt", "");
                if (tval == "") tval = MyUtility.ArgGetString(argList, "-enc", "");
                if (tval != "")
                {
                    try
                    {
                        tval = EncryptionUtil.Encrypt(tval);
                    }
                    catch
                    {

                    }

                    Console.WriteLine(tval);
                    return;
                }

                argList = MyUtility.DecodeArgs(argList);


                workdir = MyUtility.ArgGetString(argList, "-workdir");
                if (workdir == "")
                {
                    workdir = procDir;
                }

                pfile = MyUtility.ArgGetString(argList, "-file");
                if (pfile != "")
                {
                    if (workdir != "")
                    {
                        if (!pfile.Contains(":"))
                        {
                            pfile = workdir + "\\" + pfile;
                        }
                    }

                    LoadParamFile(pfile, ref argList);
                }
                argList = MyUtility.DecodeArgs(argList);

                StreamWriter sw = null;
                StreamWriter swErr = null;

                if (MyUtility.ArgHave(argList, "-consoleredirect"))
                {
                    consoleredirect = true;

                    // re-direct console writes to file
                    //
                    try
                    {
                        redirectStdOut = workdir + "\\sqldc-stdout.txt";
                        redirectStdErr = workdir + "\\sqldc-stderr.txt";

                        // Redirect stdout to a file
                        sw = new StreamWriter(redirectStdOut);
                        sw.AutoFlush = true;
                        Console.SetOut(sw);

                        // Redirect stderr to a file
                        swErr = new StreamWriter(redirectStdErr);
                        swErr.AutoFlush = true;
                        Console.SetError(swErr);
                    }
                    catch (Exception)
                    {
                    }
                }


                if (MyUtility.ArgHave(argList, "-chkpid"))
                {
                    // used to detect if collection still active or not.  Very little console or file writes make it hard to tell with this app.
                    CheckPid();
                    return;
                }

                string zipworkdir = MyUtility.ArgGetString(argList, "-zipworkdir");
                if (zipworkdir != "")
                {
                    try
                    {
                        if (!Directory.Exists(workdir))
                        {
                            Console.WriteLine("Workdir does not exist.");
                        }

                        Zip.CompressFolder(zipworkdir, workdir, true, true);

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    return;
                }

                
                user = MyUtility.ArgGetString(argList, "-user", "sa");
                server = MyUtility.ArgGetString(argList, "-server", "localhost");
                string portString = MyUtility.ArgGetString(argList, "-port", "1433");
                authMode = MyUtility.ArgGetString(argList, "-auth", "sql").ToLower();

                pwd = MyUtility.ArgGetString(argList, "-epwd2");
                if (pwd != "")
                {
                    try
                    {
                        pwd = EncryptionUtil.DecryptFIPS(pwd);
                    }
                    catch(Exception ex2)
                    {
                        Console.WriteLine("Error decoding password: " + ex2.Message);
                        Environment.Exit(0);
                    }

                }

                if (pwd == "")
                {
                    pwd = MyUtility.ArgGetString(argList, "-epwd");
                    if (pwd != "")
                    {
                        try
                        {
                            pwd = EncryptionUtil.Decrypt(pwd);
                        }
                        catch (Exception ex3)
                        {
                            Console.WriteLine("Error decoding password: " + ex3.Message);
                            Environment.Exit(0);
                        }
                    }
                }

                if (pwd == "")
                {
                    pwd = MyUtility.ArgGetString(argList, "-pwd");
                }

                if(pwd == "" && authMode != "windows")
                {
                    Console.WriteLine("Missing either -epwd or -pwd option.");
                    Environment.Exit(0);
                }

                port = 0;
                Int32.TryParse(portString, out port);
                if (port < 1)
                {
                    Console.WriteLine("Port must be numeric and > 0.");
                    Environment.Exit(0);
                }



                

                if (workdir == "")
                {
                    workdir = ".";
                }
                else
                {
                    MyUtility.CreateDir(workdir);
                }

                
                // 
                // SQL Connection test...
                //-------------------------------------------------------------------------

                string testfile = MyUtility.ArgGetString(argList, "-testfile");
                if (testfile != "")
                {
                    if (!testfile.Contains(":") && !Path.IsPathRooted(testfile))
                    {
                        testfile = workdir + "\\" + testfile;
                    }
                }

                // save pid file to working folder.
                try
                {
                    Process p = System.Diagnostics.Process.GetCurrentProcess();
                    System.IO.File.WriteAllText(workdir + "\\" + pidFile, p.Id.ToString());
                }
                catch
                {
                }


                // Connection info...


                string connectionFailedReason = "";

                SqlServerCollector collector = new SqlServerCollector();

                
                Console.WriteLine("Testing connection to SQL Server...");
                ConnectionTestResult result = collector.TestConnection(server, user, pwd, port, authMode);

                if (!result.Success)
                {
                    Console.WriteLine("CONNECTION FAILED!" + Environment.NewLine + result.ConnectionException.Message);
                }
                else
                {
                    if(result.Version.Contains(" 2000"))
                    {
                        result.Success = false;
                        connectionFailedReason = "Connection successful, but the SQL Server Data Collector does not support SQL Server 2000." + Environment.NewLine + result.Version;
                        Console.WriteLine("CONNECTION FAILED!" + Environment.NewLine + connectionFailedReason);

                    }
                    else
                    {
                        Console.WriteLine("Connection Successful." + Environment.NewLine + result.Version.Replace("\r", "").Replace("\n", Environment.NewLine).Replace("\t", ""));
                    }

                }

                if (testfile != "")
                {
                    if (!result.Success)
                    {
                        if( connectionFailedReason == "")
                            File.WriteAllText(testfile, "CONNECTION FAILED!" + Environment.NewLine + result.ConnectionException.Message);
                        else
                            File.WriteAllText(testfile, "CONNECTION FAILED!" + Environment.NewLine + connectionFailedReason);
                    }
                    else
                    {
                        File.WriteAllText(testfile, "Connection Successful." + Environment.NewLine + result.Version.Replace("\r", "").Replace("\n", Environment.NewLine).Replace("\t", ""));
                    }
                }

                if (MyUtility.ArgHave(argList, "-test")) Environment.Exit(0);

                if (!result.Success) 
                {
                    Environment.Exit(0);
                }


                sqlVersion = result.Version;



                
                //
                // Collect data...
                //-------------------------------------------------------------------------

                Console.WriteLine("Start of data collection...");

                BuildInfoLog();

                DateTime dtNow = DateTime.Now;
                string formattedDate = string.Format("{0:yyyyMMdd}", dtNow);


                outbase = "SqlServerDataCollection-" + formattedDate;
                outbase = MyUtility.ArgGetString(argList, "-outbase", outbase);

                outdir = MyUtility.ArgGetString(argList, "-outdir");
                if (outdir == "")
                {
                    outdir = workdir;
                }

                comment = MyUtility.ArgGetString(argList, "-comment");

                //DDF output folder...
                MyUtility.DeleteDir(workdir + "\\ddf");
                Thread.Sleep(2000);
                MyUtility.CreateDir(workdir + "\\ddf");
                MyUtility.CreateDir(workdir + "\\ddf\\logs");

                collector.CollectData(server, user, pwd, port, authMode);
                
                collectionCanceled = false;
                string cancelFile = workdir + "\\cancel-sqldc.txt";
                while (!collector.IsComplete )
                {
                    if (File.Exists(cancelFile))
                    {
                        collectionCanceled = true;
                        Console.WriteLine("CANCEL COLLECTION REQUSETED...");
                        collector.CancelCollection();
                        File.Delete(cancelFile);
                    }

                    Thread.Sleep(1000); // 1 second
                }

                Console.WriteLine("Writing data files and log files...");

                try
                {
                    StreamWriter statusLog = new StreamWriter(workdir + "\\statusEvents.log");
                    foreach (StatusEvent e in collector.Status.StatusEvents)
                    {
                        try
                        {
                            statusLog.WriteLine(e.EventDate + ": " + e.Message);
                        }
                        catch
                        {
                        }
                    }
                    statusLog.Flush();
                    statusLog.Close();
                }
                catch
                {
                }

                try
                {
                    StreamWriter statusLog = new StreamWriter(workdir + "\\errorEvents.log");
                    foreach (StatusEvent e in collector.Status.ErrorEvents)
                    {
                        try
                        {
                            statusLog.WriteLine(e.EventDate + ": " + e.Message);
                        }
                        catch
                        {
                        }
                    }
                    statusLog.Flush();
                    statusLog.Close();
                }
                catch
                {
                }

                File.WriteAllBytes( workdir + "\\ddf\\results.dat", EncryptionUtil.Encrypt( collector.ResultStream ) );


                // Build final .ddf output...
                //

                BuildZip();

                Console.WriteLine("Collection completed.");



            }
            catch(Exception ex2)
            {
                Console.WriteLine(ex2.ToString());

            }
        
        }

        static void LoadParamFile(string pfile, ref List<string> argList)
        {
            if (!File.Exists(pfile)) return;

            string arglist = MyUtility.QuickRead2(pfile, "");
            arglist = arglist.Replace(Environment.NewLine, " "); // CR & LF
            arglist = arglist.Replace("\n", " ");
            arglist = arglist.Replace("\r", " ");
            var argStrings = arglist.Split(' ');
            foreach (var argStr in argStrings)
            {
                var t = argStr.Trim();
                t = t.Replace("\"", ""); // remove any double quotes.
                if (t != "")
                {
                    if (!argList.Contains(t))
                        argList.Add(t);

                }
            }
        }

        static string formattedDate = ""; // local datetime string
        static string formattedDateUtc = "";  // UTC datetime string

        static void BuildInfoLog()
        {
            // record a bunch of runtime diagnostic details..
            string output = "Data Collector Information:" + Environment.NewLine;
            output += "   Program Version: " + SqlServerDataCollector.Version.version + Environment.NewLine;
            output += "   .NET Version: " + Environment.Version.ToString() + Environment.NewLine;   
                
            output += Environment.NewLine;

            File.WriteAllText(workdir + "\\info.log", output);

        }


        // Build .ddf
        static void BuildZip()
        {
            // builds a .ddf into working dir

            try
            {

                Console.WriteLine("Generating final output file...");

                // build final file...
                //
                string ddfxml = workdir + "\\ddf.xml";

                XmlTextWriter writer = new XmlTextWriter(ddfxml, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;


                writer.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");

                writer.WriteStartElement("Root");
                writer.Close();

                // copy all output files into .ddf
                //
                XmlDocument docxml = new XmlDocument();
                docxml.Load(ddfxml);
                XmlNode docNode = docxml.DocumentElement;

                XmlElement el = docxml.CreateElement("programVersion");
                docNode.AppendChild(el);
                XmlText xmlText = docxml.CreateTextNode(SqlServerDataCollector.Version.version);
                el.AppendChild(xmlText);

                el = docxml.CreateElement("sqlVersion");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(sqlVersion);
                el.AppendChild(xmlText);

                el = docxml.CreateElement("culture");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(CultureInfo.CurrentCulture.Name);
                el.AppendChild(xmlText);

                el = docxml.CreateElement("comment");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(comment);
                el.AppendChild(xmlText);

                // formatted dates
                DateTime dt = DateTime.Now;
                formattedDate = dt.ToString("yyyy-MM-dd HH:mm:ss"); // assumes local time (that called this code)
                formattedDateUtc = dt.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"); // converts to UTC

                
                el = docxml.CreateElement("runDate");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(dt.ToString());
                el.AppendChild(xmlText);

                el = docxml.CreateElement("runDateFormatted");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(formattedDate);
                el.AppendChild(xmlText);

                el = docxml.CreateElement("runDateFormattedUtc");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(formattedDateUtc);
                el.AppendChild(xmlText);

                el = docxml.CreateElement("timezone");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(TimeZoneInfo.Local.Id);
                el.AppendChild(xmlText);

                el = docxml.CreateElement("guid");
                docNode.AppendChild(el);
                string guid = Guid.NewGuid().ToString();
                xmlText = docxml.CreateTextNode(guid);
                el.AppendChild(xmlText);

                el = docxml.CreateElement("server");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(server);
                el.AppendChild(xmlText);

                el = docxml.CreateElement("user");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(user);
                el.AppendChild(xmlText);

                el = docxml.CreateElement("port");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(port.ToString());
                el.AppendChild(xmlText);

                // auth mode
                el = docxml.CreateElement("authMode");
                docNode.AppendChild(el);
                xmlText = docxml.CreateTextNode(authMode);
                el.AppendChild(xmlText);

                // copy the log files too
                try
                {
                    if (File.Exists(workdir + "\\info.log")) File.Copy(workdir + "\\info.log", workdir + "\\ddf\\logs\\info.log");
                }
                catch
                {
                }

                try
                {
                    if (File.Exists(workdir + "\\errorEvents.log")) File.Copy(workdir + "\\errorEvents.log", workdir + "\\ddf\\logs\\errorEvents.log");
                }
                catch
                {
                }
                try
                {
                    if (File.Exists(workdir + "\\statusEvents.log")) File.Copy(workdir + "\\statusEvents.log", workdir + "\\ddf\\logs\\statusEvents.log");
                }
                catch
                {
                }

                try
                {
                    if (File.Exists(workdir + "\\statusEvents.log")) File.Copy(workdir + "\\statusEvents.log", workdir + "\\ddf\\logs\\statusEvents.log");
                }
                catch
                {
                }


                if (consoleredirect)
                {
                    try
                    {
                        if (File.Exists(redirectStdOut)) File.Copy(redirectStdOut, workdir + "\\ddf\\logs\\sqldc-stdout.txt");
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (File.Exists(redirectStdErr)) File.Copy(redirectStdErr, workdir + "\\ddf\\logs\\sqldc-stderr.txt");
                    }
                    catch
                    {
                    }

                }


                


                // save as UTF-8 
                //

                StringBuilder sb = new StringBuilder();
                StringWriter stringwriter = new StringWriter(sb);

                // using statement was causing exit code -1 
                // and the result of this program couldn't be processed by the WinApp


                CustomXmlWriter xmlwriter = new CustomXmlWriter(stringwriter);
                docxml.WriteTo(xmlwriter);

                {
                    xmlwriter.Flush();
                    xmlwriter.Close();
                }

                
                {
                    stringwriter.Flush();
                    stringwriter.Close();
                }
                

                XmlDocument docxml2 = new XmlDocument();
                docxml2.LoadXml(sb.ToString());
                docxml2.Save(ddfxml);


                File.Copy(ddfxml, workdir + "\\ddf\\ddf.dat");
                MyUtility.FileDelete(ddfxml);



                if (pfile != "")
                {
                    File.Copy(pfile, workdir + "\\ddf\\run.settings");
                }


                if (!outbase.EndsWith(".ddf"))
                {
                    outbase += ".ddf";
                }

                if (collectionCanceled)
                {
                    File.WriteAllText(workdir + "\\ddf\\collectionCanceled.txt", "");
                }

                try
                {
                    // write to flat file in UTC now. 
                    string fileOut = Path.Combine(workdir, "scan-date.txt");
                    File.WriteAllText(fileOut, formattedDateUtc);

                    // then copy into dir to be zipped
                    File.Copy(fileOut, Path.Combine(workdir, "ddf\\scan-date.txt"));
                }
                catch
                {
                }

                // Compress everythig into final zip
                //
                Zip.CompressFolder(workdir + "\\" + outbase, workdir + "\\ddf");

                // copy finals to desired out dir
                try
                {
                    if (workdir != outdir)
                    {
                        File.Copy(workdir + "\\" + outbase, outdir + "\\" + outbase, true);
                    }
                }
                catch
                {
                }


            }
            catch (Exception ex2)
            {
                // write to local public path
                File.WriteAllText(workdir + "\\generr.txt", ex2.ToString());

            }



        }

        static void CheckPid()
        {
            try
            {
                if(!File.Exists(workdir + "\\" + pidFile))
                {
                    Console.WriteLine("Not running. PID file not found.");
                    return;
                }

                string pidtxt = File.ReadAllText(workdir + "\\" + pidFile).Trim();

                int pid = -1;
                if(!Int32.TryParse(pidtxt, out pid))
                {
                    Console.WriteLine("Not running. PID file could not be parsed.");
                    return;
                }

                Process p = Process.GetProcessById(pid);
                if (p.ProcessName.ToLower() == "ssdc")
                {
                    Console.WriteLine("Running.");
                }
                else
                {
                    Console.WriteLine("Not running. PID is a different exe.");
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("Not running. " + ex.Message);
            }

        }
    }


}
