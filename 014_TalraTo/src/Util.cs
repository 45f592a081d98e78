using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;


namespace TalraTo
{
    /// <summary>
    /// General util class.
    /// </summary>
    public static class Util
    {
        #region Command Line Argument Processing

        /// <summary>
        /// Check if argument provided.
        /// </summary>
        /// <param name="argList">List of arguments.</param>
        /// <param name="opt">Argument to look for.</param>
        /// <returns></returns>
        public static bool ArgHave(List<string> argList, string opt)
        {
            foreach (string arg in argList)
            {
                if (arg.ToLower() == opt.ToLower())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check if argument provided.
        /// </summary>
        /// <param name="argList">List of arguments.</param>
        /// <param name="opt">Argument to look for.</param>
        /// <returns></returns>
        public static bool ArgHave(string[] args, string opt)
        {
            List<string> arglist = new List<string>(args);
            return ArgHave(arglist, opt);
        }

        /// <summary>
        /// Get list of items argument.
        /// </summary>
        /// <param name="args">List of arguments.</param>
        /// <param name="opt">Argument to look for.</param>
        /// <returns></returns>
        public static List<string> ArgGetList(string[] args, string opt)
        {
            List<string> arglist = new List<string>(args);
            return ArgGetList(arglist, opt);
        }

        /// <summary>
        /// Get list of items from an argument.
        /// </summary>
        /// <param name="argList">List of arguments.</param>
        /// <param name="opt">Argument to look for.</param>
        /// <returns></returns>
        public static List<string> ArgGetList(List<string> args, string opt)
        {
            List<string> result = new List<string>();

            int line_count = args.Count;
            for (int i = 0; i < line_count; ++i)
            {
                if (args[i].ToLower() == opt.ToLower())
                {
                    // Next item should be argument value.
                    if ((i + 1) < line_count)
                    {
                        result.Add(args[i + 1]);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get list of items delimited by a delimiter - usually for additional parameters.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="opt"></param>
        /// <param name="delim"></param>
        /// <returns></returns>
        public static List<string> ArgGetList(List<string> args, string opt, string delim)
        {
            List<string> result = new List<string>();

            try
            {
                List<string> searchStrings = new List<string>();
                List<string> seenIt = new List<string>();
                int line_count = args.Count;
                for (int i = 0; i < line_count; ++i)
                {
                    try
                    {
                        if (args[i].ToLower() == opt.ToLower())
                        {
                            // Next item should be argument value.
                            if ((i + 1) < line_count)
                            {
                                searchStrings.Add((args[i + 1] as string).Trim());
                            }
                        }
                    }
                    catch { }
                }

                foreach (string arg in searchStrings)
                {
                    try
                    {
                        string[] parts = arg.Trim().Split(new string[] { delim }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string param in parts)
                        {
                            try
                            {
                                string trimmedParam = param.Trim();
                                if (!seenIt.Contains(trimmedParam.ToLower()))
                                {
                                    seenIt.Add(trimmedParam.ToLower());
                                    result.Add(trimmedParam);
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Utility to extract a string out of argument list and apply a default.
        /// </summary>
        /// <param name="args">Arg list.</param>
        /// <param name="opt">Option we are looking for.</param>
        /// <param name="defaultVal">Default value if not found.</param>
        /// <returns></returns>
        public static string ArgGetString(string[] args, string opt, string defaultVal)
        {
            List<string> arglist = new List<string>(args);
            return ArgGetString(arglist, opt, defaultVal);
        }

        /// <summary>
        /// Utility to extract a string out of argument list and apply a default.
        /// </summary>
        /// <param name="args">Arg list.</param>
        /// <param name="opt">Option we are looking for.</param>
        /// <param name="defaultVal">Default value if not found.</param>
        /// <returns></returns>
        public static string ArgGetString(List<string> args, string opt, string defaultVal)
        {
            int arg_count = args.Count;
            for (int i = 0; i < arg_count; ++i)
            {
                if (args[i].ToLower() == opt.ToLower())
                {
                    if ((i + 1) < arg_count)
                        return args[i + 1];
                }
            }

            return defaultVal;
        }

        /// <summary>
        /// Utility to extract an integer out of argument list and apply a default.
        /// </summary>
        /// <param name="args">Arg list.</param>
        /// <param name="opt">Option we are looking for.</param>
        /// <param name="defaultVal">Default value if not found.</param>
        /// <returns></returns>
        public static int ArgGetInt(string[] args, string opt, int defaultVal)
        {
            List<string> arglist = new List<string>(args);
            return ArgGetInt(arglist, opt, defaultVal);
        }

        /// <summary>
        /// Utility to extract an integer out of argument list and apply a default.
        /// </summary>
        /// <param name="args">Arg list.</param>
        /// <param name="opt">Option we are looking for.</param>
        /// <param name="defaultVal">Default value if not found.</param>
        /// <returns></returns>
        public static int ArgGetInt(List<string> args, string opt, int defaultVal)
        {
            string strToParse = ArgGetString(args, opt, "");

            if (strToParse == "")
                return defaultVal;

            int iValue;
            if (int.TryParse(strToParse, out iValue))
                return Convert.ToInt32(strToParse);

            return defaultVal;
        }

        /// <summary>
        /// Utility to extract a bool out of argument list and apply a default.
        /// </summary>
        /// <param name="args">Arg list.</param>
        /// <param name="opt">Option we are looking for.</param>
        /// <param name="defaultVal">Default value if not found.</param>
        /// <returns></returns>
        public static bool ArgGetBool(string[] args, string opt, bool defaultVal)
        {
            List<string> arglist = new List<string>(args);
            return ArgGetBool(arglist, opt, defaultVal);
        }

        /// <summary>
        /// Utility to extract a bool out of argument list and apply a default.
        /// </summary>
        /// <param name="args">Arg list.</param>
        /// <param name="opt">Option we are looking for.</param>
        /// <param name="defaultVal">Default value if not found.</param>
        /// <returns></returns>
        public static bool ArgGetBool(List<string> args, string opt, bool defaultVal)
        {
            string strToParse = ArgGetString(args, opt, "");

            if (strToParse == "")
                return defaultVal;

            bool bValue;
            if (bool.TryParse(strToParse, out bValue))
                return Convert.ToBoolean(strToParse);

            return defaultVal;
        }

        #endregion

        // General routine to call a URL and hopefully timeout if we don't get a response.
        public static bool GetUrl(string url, int msTimeout, ref string result)
        {
            bool retVal = false;
            try
            {
                result = "";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = msTimeout;

                using (HttpWebResponse resp = (HttpWebResponse)request.GetResponse())
                {
                    if (resp.StatusCode == HttpStatusCode.OK)
                    {
                        System.IO.StreamReader sr = new System.IO.StreamReader(resp.GetResponseStream(), true);
                        result = sr.ReadToEnd();
                        sr.Close();
                        retVal = true;
                    }
                    else
                    {
                        result = "HTTP Error Code: " + resp.StatusDescription + " (" + resp.StatusCode.ToString() + ").";
                    }

                    resp.Close();
                }
            }
            catch (Exception f)
            {
                result = f.Message;
                return false;
            }

            return retVal;
        }
    }
}
