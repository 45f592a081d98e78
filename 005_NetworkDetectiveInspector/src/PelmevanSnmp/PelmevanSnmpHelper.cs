using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PelmevanSnmp
{
    /// <summary>
    /// SNMP v1/v2c get and walk over UDP. Options (lower case): -host (required), -oid (default
    /// 1.3.6.1.2.1.1, the system group), -community (public), -port (161), -version (2c or 1),
    /// -timeout (ms, 3000), -max (walk limit, 1000). Results land in data as "oid" = value.
    /// </summary>
    public class PelmevanSnmpHelper
    {
        public List<string> parseErrors = new List<string>();
        public List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();

        private readonly string host;
        private readonly string oid;
        private readonly string community;
        private readonly int port;
        private readonly int version;
        private readonly int timeoutMs;
        private readonly int max;
        private readonly bool verbose;
        private int requestId = 1;

        public PelmevanSnmpHelper(List<string> args, bool verbose)
        {
            this.verbose = verbose;
            host = Utility.MyUtility.ArgGetString(args, "-host", "");
            oid = Utility.MyUtility.ArgGetString(args, "-oid", "1.3.6.1.2.1.1").Trim('.');
            community = Utility.MyUtility.ArgGetString(args, "-community", "public");
            port = Utility.MyUtility.ArgGetInt(args, "-port", 161);
            string v = Utility.MyUtility.ArgGetString(args, "-version", "2c");
            version = v == "1" ? 0 : 1;
            timeoutMs = Utility.MyUtility.ArgGetInt(args, "-timeout", 3000);
            max = Utility.MyUtility.ArgGetInt(args, "-max", 1000);

            if (host == "") parseErrors.Add("-host <address> is required.");
            if (v != "1" && v != "2c") parseErrors.Add("-version must be 1 or 2c.");
            foreach (string part in oid.Split('.'))
            {
                if (!uint.TryParse(part, out uint _)) { parseErrors.Add("-oid must be a dotted number such as 1.3.6.1.2.1.1.1.0."); break; }
            }
        }

        public void SnmpGet()
        {
            var r = Request(0xA0, oid);
            data.Add(new KeyValuePair<string, string>(r.Key, r.Value));
        }

        /// <summary>GETNEXT from the oid until an answer leaves its subtree (or max is reached).</summary>
        public void SnmpWalk()
        {
            string current = oid;
            for (int i = 0; i < max; i++)
            {
                var r = Request(0xA1, current);
                if (r.Key == null || !(r.Key + ".").StartsWith(oid + ".") || r.Value == "endOfMibView") break;
                data.Add(r);
                current = r.Key;
            }
        }

        KeyValuePair<string, string> Request(byte pduType, string requestOid)
        {
            byte[] varbind = Tlv(0x30, Concat(Tlv(0x06, EncodeOid(requestOid)), new byte[] { 0x05, 0x00 }));
            byte[] pdu = Tlv(pduType, Concat(Integer(requestId++), Integer(0), Integer(0), Tlv(0x30, varbind)));
            byte[] message = Tlv(0x30, Concat(Integer(version), Tlv(0x04, Encoding.ASCII.GetBytes(community)), pdu));

            using (UdpClient udp = new UdpClient())
            {
                udp.Client.ReceiveTimeout = timeoutMs;
                udp.Connect(host, port);
                udp.Send(message, message.Length);
                IPEndPoint from = null;
                byte[] answer = udp.Receive(ref from);
                return Parse(answer);
            }
        }

        KeyValuePair<string, string> Parse(byte[] b)
        {
            int pos = 0;
            Enter(b, ref pos, 0x30);
            Skip(b, ref pos);                    // version
            Skip(b, ref pos);                    // community
            pos++; ReadLength(b, ref pos);       // pdu
            Skip(b, ref pos);                    // request id
            int errorStatus = (int)ReadInteger(b, ref pos);
            Skip(b, ref pos);                    // error index
            Enter(b, ref pos, 0x30);
            Enter(b, ref pos, 0x30);
            if (b[pos++] != 0x06) throw new InvalidDataException("Bad SNMP answer.");
            int len = ReadLength(b, ref pos);
            string name = DecodeOid(b, pos, len);
            pos += len;
            if (errorStatus != 0) return new KeyValuePair<string, string>(errorStatus == 2 ? null : name, "error " + errorStatus.ToString());
            return new KeyValuePair<string, string>(name, DecodeValue(b, ref pos));
        }

        static string DecodeValue(byte[] b, ref int pos)
        {
            byte tag = b[pos++];
            int len = ReadLength(b, ref pos);
            byte[] v = new byte[len];
            Array.Copy(b, pos, v, 0, len);
            pos += len;
            switch (tag)
            {
                case 0x02: case 0x41: case 0x42: case 0x43: case 0x46:
                    long n = (tag == 0x02 && len > 0 && (v[0] & 0x80) != 0) ? -1 : 0;
                    foreach (byte x in v) n = (n << 8) | x;
                    return n.ToString();
                case 0x04:
                    foreach (byte x in v) if (x < 9 || (x > 13 && x < 32)) return BitConverter.ToString(v).Replace('-', ' ');
                    return Encoding.UTF8.GetString(v);
                case 0x06: return DecodeOid(v, 0, len);
                case 0x40: return len == 4 ? new IPAddress(v).ToString() : BitConverter.ToString(v);
                case 0x05: return "null";
                case 0x80: return "noSuchObject";
                case 0x81: return "noSuchInstance";
                case 0x82: return "endOfMibView";
                default: return BitConverter.ToString(v).Replace('-', ' ');
            }
        }

        static void Enter(byte[] b, ref int pos, byte tag)
        {
            if (b[pos++] != tag) throw new InvalidDataException("Bad SNMP answer.");
            ReadLength(b, ref pos);
        }

        static void Skip(byte[] b, ref int pos)
        {
            pos++;
            int len = ReadLength(b, ref pos);
            pos += len;
        }

        static long ReadInteger(byte[] b, ref int pos)
        {
            pos++;
            int len = ReadLength(b, ref pos);
            long n = 0;
            for (int i = 0; i < len; i++) n = (n << 8) | b[pos++];
            return n;
        }

        static int ReadLength(byte[] b, ref int pos)
        {
            int first = b[pos++];
            if ((first & 0x80) == 0) return first;
            int len = 0;
            for (int i = 0; i < (first & 0x7F); i++) len = (len << 8) | b[pos++];
            return len;
        }

        static byte[] Tlv(byte tag, byte[] value)
        {
            List<byte> r = new List<byte> { tag };
            if (value.Length < 128) r.Add((byte)value.Length);
            else if (value.Length < 256) { r.Add(0x81); r.Add((byte)value.Length); }
            else { r.Add(0x82); r.Add((byte)(value.Length >> 8)); r.Add((byte)value.Length); }
            r.AddRange(value);
            return r.ToArray();
        }

        static byte[] Integer(int n)
        {
            List<byte> v = new List<byte>();
            do { v.Insert(0, (byte)(n & 0xFF)); n >>= 8; } while (n > 0);
            if ((v[0] & 0x80) != 0) v.Insert(0, 0);
            return Tlv(0x02, v.ToArray());
        }

        static byte[] EncodeOid(string dotted)
        {
            string[] parts = dotted.Split('.');
            List<byte> r = new List<byte> { (byte)(uint.Parse(parts[0]) * 40 + (parts.Length > 1 ? uint.Parse(parts[1]) : 0)) };
            for (int i = 2; i < parts.Length; i++)
            {
                uint n = uint.Parse(parts[i]);
                List<byte> enc = new List<byte> { (byte)(n & 0x7F) };
                while ((n >>= 7) > 0) enc.Insert(0, (byte)(0x80 | (n & 0x7F)));
                r.AddRange(enc);
            }
            return r.ToArray();
        }

        static string DecodeOid(byte[] b, int start, int len)
        {
            if (len == 0) return "";
            StringBuilder sb = new StringBuilder();
            sb.Append(b[start] / 40).Append('.').Append(b[start] % 40);
            uint n = 0;
            for (int i = start + 1; i < start + len; i++)
            {
                n = (n << 7) | (uint)(b[i] & 0x7F);
                if ((b[i] & 0x80) == 0) { sb.Append('.').Append(n); n = 0; }
            }
            return sb.ToString();
        }

        static byte[] Concat(params byte[][] parts)
        {
            List<byte> r = new List<byte>();
            foreach (byte[] p in parts) r.AddRange(p);
            return r.ToArray();
        }
    }
}
