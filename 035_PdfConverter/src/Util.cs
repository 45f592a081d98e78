/*
 * Parses command-line options given either as a bare flag or as a flag followed by its value. Each
 * string[] overload copies args into a List and delegates to the matching List overload. ArgGetInt
 * and ArgGetBool build on ArgGetString and return the default when the value is absent or does not
 * parse. Option names are compared case-insensitively, and values are returned exactly as typed.
 */
using System;
using System.Collections.Generic;

namespace PdfConverter
{
    public static class Util
    {
        public static bool ArgHave(List<string> argList, string opt)
        {
            foreach (string a in argList)
            {
                // Lowering both sides makes "-V" match "-v".
                if (a.ToLower() == (opt.ToLower()))
                    return true;
            }
            return false;
        }

        public static bool ArgHave(string[] args, string opt)
        {
            List<string> argList = new List<string>(args);
            return ArgHave(argList, opt);
        }

        public static string ArgGetString(string[] args, string opt, string defaultVal)
        {
            List<string> argList = new List<string>(args);
            return ArgGetString(argList, opt, defaultVal);
        }


        public static string ArgGetString(List<string> args, string opt, string defaultVal)
        {
            int n = args.Count;
            // The value is simply the next argument, even if it looks like another option:
            // "-pdffile -txtfile out.txt" yields "-txtfile" for -pdffile. A flag at the very end
            // has no value, so the loop goes on and may return the default.
            for (int i = 0; i < n; i++)
            {
                if (args[i].ToLower() == (opt.ToLower()))
                {
                    if ((i+1) < n)
                        return args[i+1];
                }
            }
            return defaultVal;
        }


        public static int ArgGetInt(string[] args, string opt, int defaultVal)
        {
            List<string> argList = new List<string>(args);
            return ArgGetInt(argList, opt, defaultVal);
        }

        public static int ArgGetInt(List<string> args, string opt, int defaultVal)
        {
            string s = ArgGetString(args, opt, "");
            // An empty value is treated the same as a missing option.
            if (s == "")
                return defaultVal;

            int val;
            // The parse is checked first, so a non-numeric or out-of-range value such as "abc"
            // returns defaultVal instead of throwing.
            bool OK = int.TryParse(s, out val);
            if (OK) 
                return Convert.ToInt32(s);
            return defaultVal;
        }


        public static bool ArgGetBool(string[] args, string opt, bool defaultVal)
        {
            List<string> argList = new List<string>(args);
            return ArgGetBool(argList, opt, defaultVal);
        }

        public static bool ArgGetBool(List<string> args, string opt, bool defaultVal)
        {
            string s = ArgGetString(args, opt, "");
            if (s == "")
                return defaultVal;

            bool val;
            // bool.TryParse accepts only "true" or "false" in any letter case, so "1" or "yes"
            // gives defaultVal.
            bool OK = bool.TryParse(s, out val);
            if (OK)
                return Convert.ToBoolean(s);
            return defaultVal;
        }
    }
}
