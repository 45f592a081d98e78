/*
 * Stores a collection of Word Run objects in JSON by wrapping them in a one-paragraph Word
 * document and serializing its bytes, which Json.NET writes as a base64 string. Reading reverses
 * this: the bytes are loaded as a document, and the Run items of its first paragraph fill a new
 * collection of the requested type.
 */
using Independentsoft.Office.Word;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace NetworkAssessment.Util
{
  public class RunListJsonConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return typeof(ICollection<Run>).IsAssignableFrom(objectType);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
      {
        return null;
      }
      // objectType must be a concrete collection with a parameterless constructor so that
      // Activator can build it.
      ICollection<Run> value = Activator.CreateInstance(objectType) as ICollection<Run>;
      var valueBytes = serializer.Deserialize<byte[]>(reader);
      // An empty byte array yields an empty collection rather than null; any content in the
      // paragraph other than Run is skipped.
      if (valueBytes.Length != 0)
      {
        using (MemoryStream ms = new MemoryStream(valueBytes))
        {
          var doc = new WordDocument(ms);
          var paragraph = doc.GetParagraphs().FirstOrDefault();
          if (paragraph != null)
          {
            foreach (var item in paragraph.Content)
            {
              if (item is Run run)
              {
                value.Add(run);
              }
            }
          }
        }
      }
      return value;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      // Anything that is not a Run collection is written as JSON null, which ReadJson turns back
      // into null.
      if (!(value is ICollection<Run> runs))
      {
        writer.WriteNull();
        return;
      }
      WordDocument doc = new WordDocument();
      Paragraph para = new Paragraph();
      foreach (var run in runs)
      {
        para.Add(run);
      }
      doc.Body.Add(para);
      serializer.Serialize(writer, doc.GetBytes());
    }
  }
}
