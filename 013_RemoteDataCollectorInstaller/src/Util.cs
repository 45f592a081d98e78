/*
 * Shared helpers for the installer: cutting substrings before, after or between marker strings,
 * copying a string's UTF-16 code units to and from raw bytes, and running an external program
 * while capturing its output. InstallTask is a plain record of strings, with success starting as
 * "?" until a result is recorded. The substring helpers return an empty string when a marker is
 * missing instead of throwing.
 */
using System;
using System.Diagnostics;

namespace RemoteDataCollectorInstaller
{
    public class InstallTask
    {
        public string code = "";
        public string name = "";
        public string msg = "";
        public string success = "?";
        public string notes = "";

        public InstallTask()
        {
        }
    }

    public static class Util
    {
        /// <summary>
        /// Uses the first match of find. For example, src "key=value" with find "=" gives "value".
        /// A missing find gives "". A null src throws, and the exception is rethrown out of the
        /// catch.
        /// </summary>
        public static string GetStringAfter(string src, string find)
        {
            string result = "";
            try
            {
                int i1 = src.IndexOf(find);
                if (i1 == -1) 
                    return "";

                result = src.Substring(i1 + find.Length);
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// For example, src "key=value" with find "=" gives "key". A missing find gives "".
        /// </summary>
        public static string GetStringBefore(string src, string find)
        {
            string result = "";
            int i1 = src.IndexOf(find);
            if (i1 == -1) return "";
            else
            {
                result = src.Substring(0, i1);
                return result;
            }
        }

        /// <summary>
        /// b is searched only after the end of a. For example, s "&lt;x&gt;42&lt;/x&gt;" with a
        /// "&lt;x&gt;" and b "&lt;/x&gt;" gives "42". If either marker is missing the result is "".
        /// </summary>
        public static string GetStringBetween(string s, string a, string b)
        {
            string result = "";
            int i1 = s.IndexOf(a);
            if (i1 == -1) return "";
            else
            {
                result = s.Substring(i1 + a.Length);
                i1 = result.IndexOf(b);
                if (i1 == -1) return "";
                else
                {
                    result = result.Substring(0, i1);
                    return result;
                }
            }
        }

        public static byte[] GetBytes(string str)
        {
            // No text encoding is applied; each char's two bytes are copied as they lie in memory,
            // so "AB" becomes 4 bytes.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static string GetString(byte[] bytes)
        {
            // This is the inverse of GetBytes and expects an even length. With an odd length, the
            // copy count exceeds the char array and BlockCopy throws.
            char[] chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }

        /// <summary>
        /// Returns trimmed standard output and passes trimmed standard error back through stdErr.
        /// If the process cannot start, stdErr receives the exception message and the return is "".
        /// Standard output is read to its end before standard error is read.
        /// </summary>
        public static string RunCommand(string cmd, string args, ref string stdErr)
        {
            string stdOut = "";
            try
            {
                // run cmd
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
            catch(Exception ex)
            {
                stdErr = ex.Message;
            }

            return stdOut;
        }
    }
}
