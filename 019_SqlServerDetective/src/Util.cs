/*
 * Writes objects as DataContract XML to a file, a byte array or a caller's stream, and reads them
 * back from a file or a byte array. Each call builds a serializer for the given type, so reads
 * must name the type that was written. The readers raise the array and string-length quotas so
 * that large payloads load.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace SqlServerDetective
{
    public class Util
    {
        public static void SaveSerializableObject(string fileName, object o, Type dataType)
        {
            // FileMode.Create truncates any existing file before writing.
            FileStream fs = new FileStream(fileName, FileMode.Create);
            DataContractSerializer s = new DataContractSerializer(dataType);
            s.WriteObject(fs, o);
            fs.Close();
        }

        public static void SaveSerializableObject(ref byte[] outBytes, object o, Type dataType)
        {
            MemoryStream ms = new MemoryStream();
            DataContractSerializer s = new DataContractSerializer(dataType);
            s.WriteObject(ms, o);
            ms.Close();
            // MemoryStream.ToArray still returns the buffer after Close, so the bytes are copied
            // out here.
            outBytes = ms.ToArray();
        }

        /// <summary>
        /// The stream stays open and positioned after the written XML, so the caller must rewind
        /// before reading it back.
        /// </summary>
        public static void SaveSerializableObject(ref MemoryStream outStream, object o, Type dataType)
        {
            var s = new DataContractSerializer(dataType);
            s.WriteObject(outStream, o);
        }

        public static object LoadSerializableObject(string fileName, Type dataType)
        {
            FileStream fs = new FileStream(fileName, FileMode.Open);
            XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas
            {
                MaxArrayLength = 999999999,
                MaxStringContentLength = 999999999
            };
            XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(fs, quotas);
            DataContractSerializer s = new DataContractSerializer(dataType);
            // Passing true makes the serializer check that the root element matches the type's
            // data contract name.
            object o = s.ReadObject(reader, true);
            reader.Close();
            fs.Close();
            return o;
        }

        public static object LoadSerializableObject(byte[] inBytes, Type dataType)
        {
            MemoryStream ms = new MemoryStream(inBytes);
            XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas()
            {
                MaxArrayLength = 999999999,
                MaxStringContentLength = 999999999
            };
            XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(ms, quotas);
            DataContractSerializer s = new DataContractSerializer(dataType);
            object o = s.ReadObject(reader, true);
            reader.Close();
            ms.Close();
            return o;
        }

    }
}
