// Stand-in for an Active Directory domain controller (outside server): the BER encoding of LDAP v3 messages
// (RFC 4511), read from and written to the connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DomainController
{
    /// <summary>One BER element: its tag, and either its contents or (when constructed) its children.</summary>
    public class Ber
    {
        public int Tag;
        public byte[] Value = new byte[0];
        public List<Ber> Items = new List<Ber>();

        public bool Constructed { get { return (Tag & 0x20) != 0; } }
        public int Number { get { return Tag & 0x1f; } }
        public string Text { get { return Encoding.UTF8.GetString(Value); } }

        public long Int
        {
            get
            {
                long v = Value.Length > 0 && (Value[0] & 0x80) != 0 ? -1 : 0;
                foreach (byte b in Value) v = (v << 8) | b;
                return v;
            }
        }

        public Ber this[int i] { get { return Items[i]; } }

        /// <summary>Reads the next element from the stream; null at its end.</summary>
        public static Ber Read(Stream s)
        {
            int tag = s.ReadByte();
            if (tag < 0) return null;
            int len = s.ReadByte();
            if (len < 0) return null;
            if ((len & 0x80) != 0)
            {
                int n = len & 0x7f;
                len = 0;
                for (int i = 0; i < n; i++) len = (len << 8) | ReadByte(s);
            }
            byte[] data = new byte[len];
            for (int got = 0; got < len;)
            {
                int r = s.Read(data, got, len - got);
                if (r <= 0) throw new EndOfStreamException();
                got += r;
            }
            return Parse(tag, data);
        }

        static int ReadByte(Stream s)
        {
            int b = s.ReadByte();
            if (b < 0) throw new EndOfStreamException();
            return b;
        }

        static Ber Parse(int tag, byte[] data)
        {
            Ber e = new Ber { Tag = tag, Value = data };
            if (e.Constructed)
            {
                MemoryStream ms = new MemoryStream(data);
                Ber child;
                while ((child = Read(ms)) != null) e.Items.Add(child);
            }
            return e;
        }

        public static Ber Seq(int tag, params Ber[] items)
        {
            Ber e = new Ber { Tag = tag };
            e.Items.AddRange(items);
            return e;
        }

        public static Ber Str(int tag, string s) { return new Ber { Tag = tag, Value = Encoding.UTF8.GetBytes(s ?? "") }; }
        public static Ber Bytes(int tag, byte[] b) { return new Ber { Tag = tag, Value = b }; }

        public static Ber Integer(int tag, long v)
        {
            List<byte> b = new List<byte>();
            do { b.Insert(0, (byte)v); v >>= 8; } while (v != 0 && v != -1);
            if (v == 0 && (b[0] & 0x80) != 0) b.Insert(0, 0);
            if (v == -1 && (b[0] & 0x80) == 0) b.Insert(0, 0xff);
            return new Ber { Tag = tag, Value = b.ToArray() };
        }

        public byte[] Encode()
        {
            byte[] body = Value;
            if (Constructed)
            {
                MemoryStream ms = new MemoryStream();
                foreach (Ber i in Items) { byte[] b = i.Encode(); ms.Write(b, 0, b.Length); }
                body = ms.ToArray();
            }
            MemoryStream o = new MemoryStream();
            o.WriteByte((byte)Tag);
            if (body.Length < 0x80) o.WriteByte((byte)body.Length);
            else
            {
                byte[] len = BitConverter.GetBytes(body.Length);
                Array.Reverse(len);
                int skip = 0;
                while (len[skip] == 0) skip++;
                o.WriteByte((byte)(0x80 | (4 - skip)));
                o.Write(len, skip, 4 - skip);
            }
            o.Write(body, 0, body.Length);
            return o.ToArray();
        }
    }
}
