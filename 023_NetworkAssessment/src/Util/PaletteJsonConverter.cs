/*
 * Lets an int colour field be written in JSON either as a number or as an HTML colour string.
 * Integers pass through unchanged, while strings go through ColorTranslator.FromHtml and ToArgb,
 * so "#FF0000" reads as -65536. Any other token type, or a string that FromHtml rejects, ends in a
 * JsonSerializationException. Writing always emits the plain integer.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Drawing;

namespace NetworkAssessment.Util
{
    public class PaletteJsonConverter : JsonConverter<int>
    {
        public override int ReadJson(JsonReader reader, Type objectType, int existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            try
            {
                JToken token = JToken.Load(reader);

                if (token.Type == JTokenType.Integer)
                {
                    return token.Value<int>();
                }
                if (token.Type == JTokenType.String)
                {
                    return ColorTranslator.FromHtml(token.Value<string>()).ToArgb();
                }
                throw new JsonSerializationException("Unexpected token type: " + token.Type.ToString());
            }
            catch (Exception e)
            {
                // Exceptions that are already of the serialization type are rethrown; any other
                // exception is wrapped, so callers only see one exception type.
                if (e is JsonSerializationException) throw e;
                throw new JsonSerializationException("Error converting value", e);
            }
        }

        public override void WriteJson(JsonWriter writer, int value, JsonSerializer serializer)
        {
            writer.WriteValue(value);
        }
    }
}
