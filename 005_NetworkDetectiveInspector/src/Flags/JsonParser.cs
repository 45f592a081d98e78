using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using Utility;

namespace NetworkDetectiveInspector.Flags
{
    /// <summary>
    /// Turns the encrypted JSON array carried by "-json" into one dictionary per command object.
    /// </summary>
    public class JsonParser : IFlagParser
    {
        private static string JSON_FLAG = "-json";

        /// <summary>
        /// Parses the flags argument, extracts the encrypted JSON command set and converts it to dictionaries.
        /// </summary>
        /// <param name="flags">Flags command string from CommandRunner</param>
        /// <returns>A List of Dictionaries, where Dictionaries contains a command and parameters of the command.</returns>
        public List<Dictionary<string, string>> ParseFlags(string flags) 
        {

            string[] flagArgs = flags.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            string flagsJson = MyUtility.ArgGetString(flagArgs, JSON_FLAG, "").Trim();
            // With no -json value the result is a list holding one empty dictionary, not an empty
            // list.
            if (flagsJson == "")
            {
                return new List<Dictionary<string, string>>() { new Dictionary<string, string>() };
            }
            else
            {
                // The JSON is encrypted; decrypt it before parsing.
                flagsJson = Utility.EncryptionUtil.Decrypt(flagsJson);

                // The decrypted text must be a top-level array; anything else makes JArray.Parse
                // throw.
                var json = JArray.Parse(flagsJson); // get JSON
                var flgLst = ConvertTextToDictionary(json); // Store the dictionaries of the JArray in a list.
                return flgLst;
            }

        } // ParseFlags method end


        /// <summary>
        /// Converts each JObject within a JArray to a Dictionary.
        /// </summary>
        /// <param name="array">A JArray of one to many JObjects decrypted from the flags</param>
        /// <returns></returns>
        private List<Dictionary<string, string>> ConvertTextToDictionary(JArray array)
        {
            List<Dictionary<string, string>> commandList = new List<Dictionary<string, string>>();

            // Every element must be an object; any other element fails the cast and throws.
            foreach (JObject command in array)
            {
                commandList.Add(JObjectToDictionary(command));
            }

            return commandList;
        }


        private Dictionary<string, string> JObjectToDictionary(JObject jObject)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            foreach (JProperty prop in jObject.Properties())
            {
                string name = prop.Name;
                JToken value = prop.Value;

                // Arrays stay compact JSON text, nested objects are flattened to "key value" text,
                // and scalars use their plain text. For example, {"a":{"b":1}} stores "b 1" under
                // "a".
                if (value.Type == JTokenType.Array)
                {                    
                    dict[name] = value.ToString(Newtonsoft.Json.Formatting.None);
                }
                else if (value.Type == JTokenType.Object)
                {
                    dict[name] = ADictToString( JObjectToDictionary((JObject)value));
                }
                else 
                {
                    dict[name] = value.ToString();
                }
            }

            return dict;
        }


        public List<string> DictsToString(List<Dictionary<string, string>> cmdFlags) 
        {
            List<string> cmdFlagList = new List<string>();

            foreach (Dictionary<string, string> dict in cmdFlags)
            {
                cmdFlagList.Add(ADictToString(dict));
            }

            return cmdFlagList;
        }


        /// <summary>
        /// Joins pairs as "key value" separated by single spaces, in dictionary enumeration order.
        /// For example, {"-x":"1","-y":"2"} gives "-x 1 -y 2".
        /// </summary>
        private string ADictToString(Dictionary<string, string> flags)
        {
            var flagSB = new StringBuilder();
            foreach (var key in flags)
            {
                if (flagSB.Length > 0)
                {
                    flagSB.Append(" ");
                }
                flagSB.Append(key.Key + " " + key.Value);
            }

            return flagSB.ToString().Trim();
        }
    }
}
