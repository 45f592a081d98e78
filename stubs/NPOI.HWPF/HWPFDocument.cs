// Stand-in for NPOI.HWPF (not served): the members fileconvert.exe calls. It reads the main text of a
// Word 97-2003 binary document (.doc) from its piece table, through NPOI's served OLE2 (POIFS) reader.
using System;
using System.IO;
using System.Text;
using NPOI.HWPF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.Util;

namespace NPOI.HWPF
{
    public class HWPFDocument
    {
        private readonly string text;

        public HWPFDocument(Stream stream)
        {
            POIFSFileSystem fs = new POIFSFileSystem(stream);
            byte[] wordDoc = IOUtils.ToByteArray(fs.CreateDocumentInputStream("WordDocument"));
            if (BitConverter.ToUInt16(wordDoc, 0) != 0xA5EC)
                throw new InvalidDataException("Not a Word 97-2003 document.");
            ushort flags = BitConverter.ToUInt16(wordDoc, 0x0A);
            if ((flags & 0x0100) != 0)
                throw new InvalidDataException("The document is encrypted.");
            byte[] table = IOUtils.ToByteArray(fs.CreateDocumentInputStream((flags & 0x0200) != 0 ? "1Table" : "0Table"));

            // The FIB: a 32-byte base, then three arrays (16-bit words, 32-bit longs, fc/lcb pairs), each after its count.
            int pos = 32;
            pos += 2 + BitConverter.ToUInt16(wordDoc, pos) * 2;
            int ccpText = BitConverter.ToInt32(wordDoc, pos + 2 + 3 * 4);
            pos += 2 + BitConverter.ToUInt16(wordDoc, pos) * 4;
            int fcClx = BitConverter.ToInt32(wordDoc, pos + 2 + 33 * 8);
            int lcbClx = BitConverter.ToInt32(wordDoc, pos + 2 + 33 * 8 + 4);
            text = ReadMainText(wordDoc, table, fcClx, fcClx + lcbClx, ccpText);
        }

        public Range GetRange()
        {
            return new Range(text);
        }

        // The Clx in the table stream: property runs (0x01) to skip, then the piece table (0x02): n+1 character
        // positions and n piece descriptors, each naming where its text lies in the WordDocument stream.
        private static string ReadMainText(byte[] wordDoc, byte[] table, int pos, int end, int ccpText)
        {
            while (pos < end && table[pos] == 0x01)
                pos += 3 + BitConverter.ToInt16(table, pos + 1);
            if (pos >= end || table[pos] != 0x02)
                throw new InvalidDataException("The document has no piece table.");
            int plc = pos + 5;
            int n = (BitConverter.ToInt32(table, pos + 1) - 4) / 12;
            Encoding ansi = Encoding.GetEncoding(1252);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < n; i++)
            {
                int cpStart = BitConverter.ToInt32(table, plc + i * 4);
                int count = Math.Min(BitConverter.ToInt32(table, plc + (i + 1) * 4), ccpText) - cpStart;
                if (count <= 0)
                    continue;
                uint fc = BitConverter.ToUInt32(table, plc + (n + 1) * 4 + i * 8 + 2);
                if ((fc & 0x40000000) != 0)
                    sb.Append(ansi.GetString(wordDoc, (int)(fc & 0x3FFFFFFF) / 2, count));
                else
                    sb.Append(Encoding.Unicode.GetString(wordDoc, (int)fc, count * 2));
            }
            return sb.ToString();
        }
    }
}
