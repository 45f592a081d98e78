/*
 * Static helpers: case-insensitive command-line option lookup, running a process and capturing its
 * output, an HTTP GET that returns the body as text, file and directory creation and removal with
 * optional pauses, and SHA-256 hashing of a file. An option is a token, and its value is the token
 * that follows it. Most helpers swallow exceptions and report failure through return values,
 * defaults or an error string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;

namespace LordeNia
{

    public static class Util
    {

        /// <summary>
        /// Compares each token with opt ignoring case, so "-DEBUG" matches "-debug"; it only checks
        /// that the option is present, not any value after it.
        /// </summary>
        public static bool ArgHave(List<string> argList, string opt)
        {
            foreach (string s in argList)
            {
                if (s.ToLower() == opt.ToLower()) return true;
            }
            return false;
        }

        public static bool ArgHave(string[] args, string opt)
        {
            List<string> argList = new List<string>(args);
            return ArgHave(argList, opt);
        }

        public static List<string> ArgGetList(string[] args, string opt)
        {
            List<string> argList = new List<string>(args);
            return ArgGetList(argList, opt);
        }
        /// <summary>
        /// Returns the token after each occurrence of opt, in order, so "-x a -x b" gives [a, b];
        /// an opt with nothing after it is skipped. The next token is taken even if it is another
        /// option name.
        /// </summary>
        public static List<string> ArgGetList(List<string> args, string opt)
        {
            List<string> r = new List<string>();
            int l = args.Count;
            for (int i = 0; i < l; i++)
            {
                if (args[i].ToLower() == opt.ToLower())
                {
                    if ((i + 1) < l)
                    {
                        r.Add(args[i + 1]);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Gathers values the same way, splits each one on delim, trims the pieces, and drops empty
        /// ones and duplicates that differ only in case, keeping the first spelling: "-t A,b -t a"
        /// with "," gives [A, b].
        /// </summary>
        public static List<string> ArgGetList(List<string> args, string opt, string delim)
        {
            List<string> r = new List<string>();
            try
            {

                List<string> vals = new List<string>();
                List<string> included = new List<string>();

                int l = args.Count;
                for (int i = 0; i < l; i++)
                {
                    try
                    {
                        if (args[i].ToLower() == opt.ToLower())
                        {
                            if ((i + 1) < l)
                            {
                                vals.Add(args[i + 1].Trim());
                            }
                        }
                    }
                    catch { }
                }

                // ok, got our raw values, now split up by delimiter, ignore duplicates

                foreach (string s in vals)
                {
                    try
                    {
                        string[] splits = s.Trim().Split(new string[] { delim }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string v in splits)
                        {
                            try
                            {
                                string t = v.Trim();
                                if (!included.Contains(t.ToLower()))
                                {
                                    included.Add(t.ToLower());
                                    r.Add(t);
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
            }
            catch { }

            return r;
        }

        public static string ArgGetString(string[] args, string opt, string defaultVal)
        {
            List<string> argList = new List<string>(args);
            return ArgGetString(argList, opt, defaultVal);
        }

        /// <summary>
        /// Returns the token after the first occurrence of opt that has one; if opt only appears as
        /// the last token, the default is returned.
        /// </summary>
        public static string ArgGetString(List<string> args, string opt, string defaultVal)
        {
            int l = args.Count;
            for (int i = 0; i < l; i++)
            {
                if (args[i].ToLower() == opt.ToLower())
                {
                    if ((i + 1) < l) return args[i + 1];
                }
            }
            return defaultVal;
        }

        public static int ArgGetInt(string[] args, string opt, int defaultVal)
        {
            List<string> argList = new List<string>(args);
            return ArgGetInt(argList, opt, defaultVal);

        }

        /// <summary>
        /// A missing option, an empty value, or text that is not an int, such as "10s" or a number
        /// beyond the int range, gives the default.
        /// </summary>
        public static int ArgGetInt(List<string> args, string opt, int defaultVal)
        {
            string s = ArgGetString(args, opt, "");
            if (s == "") return defaultVal;
            int val;
            if (Int32.TryParse(s, out val))
                return Convert.ToInt32(s);
            else
                return defaultVal;
        }

        public static bool ArgGetBool(string[] args, string opt, bool defaultVal)
        {
            List<string> argList = new List<string>(args);
            return ArgGetBool(argList, opt, defaultVal);
        }

        /// <summary>
        /// bool.TryParse accepts only "true" or "false" in any case, with surrounding whitespace
        /// allowed; "1" or "yes" gives the default.
        /// </summary>
        public static bool ArgGetBool(List<string> args, string opt, bool defaultVal)
        {
            string s = ArgGetString(args, opt, "");
            if (s == "") return defaultVal;
            bool val;
            if (bool.TryParse(s, out val))
                return Convert.ToBoolean(s);
            else
                return defaultVal;
        }

        /// <summary>
        /// Returns true only for HTTP 200, with the body in result; any other status puts a
        /// description in result. GetResponse throws for error statuses, so those cases, timeouts
        /// and network failures reach the catch and put the exception message in result. msTimeout
        /// is in milliseconds.
        /// </summary>
        public static bool GetUrl(string url, int msTimeout, ref string result)
        {

            bool r = false;
            try
            {

                result = "";
                var req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.Timeout = msTimeout;
                using (var response = (HttpWebResponse)req.GetResponse())
                {


                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // Detects the text encoding from a byte order mark if one is present.
                        var resStream = new StreamReader(response.GetResponseStream(), true);
                        result = resStream.ReadToEnd();
                        resStream.Close();
                        r = true;
                    }
                    else
                    {
                        result = "HTTP Error Code: " + response.StatusDescription + " (" + response.StatusCode.ToString() + ").";
                    }

                    response.Close();
                }

            }
            catch (Exception ex)
            {
                result = ex.Message;
                return false;
            }

            return r;
        }

        /// <summary>
        /// Starts cmd without a shell or window and returns its trimmed standard output, reading it
        /// to the end and then reading standard error. stdErr gets the trimmed error text, or the
        /// exception message if starting fails, in which case the return value is empty.
        /// </summary>
        public static string RunCommand(string cmd, string args, ref string stdErr)
        {
            string stdOut = "";
            try
            {

                Process p = new Process();
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;

                p.StartInfo.FileName = cmd;
                p.StartInfo.Arguments = args;
                p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                p.Start();

                stdOut = p.StandardOutput.ReadToEnd().Trim();
                stdErr = p.StandardError.ReadToEnd().Trim();


            }
            catch (Exception ex)
            {
                stdErr = ex.Message;
            }
            return stdOut;
        }

        /// <summary>
        /// A null or empty name is ignored; the pause happens only when a file was actually
        /// deleted, and errors are swallowed.
        /// </summary>
        public static void FileDelete(string file, int sleepMs)
        {

            try
            {
                if (String.IsNullOrEmpty(file))
                {
                    return;
                }

                if (File.Exists(file))
                {
                    File.Delete(file);
                    Thread.Sleep(sleepMs);
                }

            }
            catch { }

        }

        public static void CreateDir(string path)
        {
            // Uses a default pause of one second after creating the directory.
            CreateDir(path, 1000);
        }

        /// <summary>
        /// An existing directory returns at once with no pause; a sleepMs of zero or less skips the
        /// pause.
        /// </summary>
        public static void CreateDir(string path, int sleepMs)
        {
            try
            {

                if (Directory.Exists(path))
                {
                    return;
                }

                DirectoryInfo di = Directory.CreateDirectory(path);
                if (sleepMs > 0) Thread.Sleep(sleepMs);
            }
            catch { }
        }

        public static void RemoveDir(string dir)
        {
            // No pause after removal.
            RemoveDir(dir, 0);

        }

        /// <summary>
        /// Deletes the directory and everything in it. A missing directory and delete errors are
        /// both ignored, so the caller cannot tell whether the directory is gone.
        /// </summary>
        public static void RemoveDir(string dir, int sleepMs)
        {
            try
            {

                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                    if (sleepMs > 0)
                    {
                        Thread.Sleep(sleepMs);
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// Hashes the file as a stream and returns 64 uppercase hex characters, with BitConverter's
        /// dashes removed. Unlike most helpers here, it lets exceptions such as a missing or locked
        /// file reach the caller.
        /// </summary>
        public static string GetSHA256Checksum(string filename)
        {
            using (SHA256 SHA256 = SHA256Managed.Create())
            {
                using (FileStream fileStream = File.OpenRead(filename))
                {

                    byte[] bytes = SHA256.ComputeHash(fileStream);
                    return BitConverter.ToString(bytes).Replace("-", "");
                }
            }
        }


    }
}
