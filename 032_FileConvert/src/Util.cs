using System;
using System.Collections.Generic;

namespace FileConvert
{
    public static class Util
    {
        /// <summary>
        /// Checks if the option is present in the arguments list. Ex: 'ArgHave(args, "-private")'
        /// </summary>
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
        /// Checks if the option is present in the arguments list. Ex: 'ArgHave(args, "-private")'
        /// </summary>
        public static bool ArgHave(string[] args, string opt)
        {
            List<string> list = new List<string>(args);
            return ArgHave(list, opt);
        }

        /// <summary>
        /// Gets the string value argument following the option. Ex: '-server http://192.168.0.6:8888'
        /// </summary>
        public static string ArgGetString(string[] args, string opt, string defaultVal)
        {
            List<string> list = new List<string>(args);
            return ArgGetString(list, opt, defaultVal);
        }

        /// <summary>
        /// Gets the string value argument following the option. Ex: '-server http://192.168.0.6:8888'
        /// </summary>
        public static string ArgGetString(List<string> args, string opt, string defaultVal)
        {
            int argc = args.Count;
            for (int i = 0; i < argc; i++)
            {
                if (args[i].ToLower() == opt.ToLower())
                {
                    if ((i + 1) < argc)
                        return args[i + 1];
                }
            }
            return defaultVal;
        }

        /// <summary>
        /// Gets the int value argument following the option. Ex: '-numthreads 8'
        /// </summary>
        public static int ArgGetInt(string[] args, string opt, int defaultVal)
        {
            List<string> list = new List<string>(args);
            return ArgGetInt(list, opt, defaultVal);
        }

        /// <summary>
        /// Gets the int value argument following the option. Ex: '-numthreads 8'
        /// </summary>
        public static int ArgGetInt(List<string> args, string opt, int defaultVal)
        {
            string res = ArgGetString(args, opt, "");
            if (res == "")
                return defaultVal;
            else
            {
                int i;
                if(int.TryParse(res, out i))
                    return Convert.ToInt32(res);
                else                 
                    return defaultVal;
            }
        }

        /// <summary>
        /// Gets the bool value argument following the option. Ex: '-forever false'
        /// </summary>
        public static bool ArgGetBool(string[] args, string opt, bool defaultVal)
        {
            List<string> list = new List<string>(args);
            return ArgGetBool(list, opt, defaultVal);
        }

        /// <summary>
        /// Gets the bool value argument following the option. Ex: '-forever false'
        /// </summary>
        public static bool ArgGetBool(List<string> args, string opt, bool defaultVal)
        {
            string res = ArgGetString(args, opt, "");
            if (res == "")
                return defaultVal;
            else
            {
                bool b;
                if (bool.TryParse(res, out b))
                    return Convert.ToBoolean(res);
                else
                    return defaultVal;
            }
        }
    }
}
