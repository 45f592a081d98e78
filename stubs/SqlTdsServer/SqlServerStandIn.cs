// Stand-in for Microsoft SQL Server, for the SQL Server collectors (019 through ssdc.exe 030, the wizard 020 and the
// agent's sqlscan): a TDS 7.4 server on 127.0.0.1 at the port it is given (0: a free one). SqlClient's login runs as
// against a server that offers no encryption: PRELOGIN, then LOGIN7 in plain text. Only the login and password it
// was given get in; any other gets error 18456, "Login failed for user '...'". SQL batches are answered by
// ServerDescription from the server description file it was given; a query it doesn't know gets an error.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlTdsServer
{
    public class SqlServerStandIn : IDisposable
    {
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private readonly TcpListener _listener;
        private readonly string _login;
        private readonly string _password;
        private readonly ServerDescription _server;

        public int Port { get; }

        public SqlServerStandIn(string login, string password, string descriptionJson, int port = 0)
        {
            _login = login;
            _password = password;
            _server = new ServerDescription(descriptionJson);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            int packetSize = 4096;
            string database = "master";
            bool loggedIn = false;
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    while (true)
                    {
                        byte type, status;
                        byte[] message = Receive(stream, out type, out status);
                        if (message == null) return;
                        if ((status & 0x08) != 0) database = "master"; // a pooled connection is reset
                        Tokens reply = new Tokens();
                        if (type == 0x12) PreLogin(reply);
                        else if (type == 0x10) loggedIn = Login(message, reply, ref packetSize);
                        else if (type == 0x01 && loggedIn) Batch(message, reply, ref database);
                        else if (type == 0x06) reply.Done(0x20, 0);
                        else return;
                        Send(stream, reply.ToArray(), packetSize);
                        if (type == 0x10 && !loggedIn) return;
                    }
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private static byte[] Receive(Stream stream, out byte type, out byte status)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = status = 0;
            do
            {
                if (!ReadFully(stream, header, 8)) return null;
                type = header[0];
                status = header[1];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, body, body.Length)) return null;
                message.Write(body, 0, body.Length);
            } while ((status & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
            {
                n = stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
            }
            return true;
        }

        private static void Send(Stream stream, byte[] data, int packetSize)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(packetSize - 8, data.Length - offset);
                bool last = offset + length == data.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[5] = 51;
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < data.Length);
        }

        private void PreLogin(Tokens reply)
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then their data
            byte[][] options = { _server.VersionBytes, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[4], new byte[] { 0x00 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                reply.Byte((byte)i).Byte((byte)(offset >> 8)).Byte((byte)offset).Byte(0).Byte((byte)options[i].Length);
                offset += options[i].Length;
            }
            reply.Byte(0xFF);
            foreach (byte[] option in options) reply.Bytes(option);
        }

        private bool Login(byte[] login, Tokens reply, ref int packetSize)
        {
            Func<int, int> u16 = at => login[at] | (login[at + 1] << 8);
            string user = Encoding.Unicode.GetString(login, u16(40), u16(42) * 2);
            byte[] pwd = new byte[u16(46) * 2];
            for (int i = 0; i < pwd.Length; i++)
            {
                int b = login[u16(44) + i] ^ 0xA5;
                pwd[i] = (byte)((b << 4) | (b >> 4));
            }
            if (!string.Equals(user, _login, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(pwd) != _password || u16(80) > 0)
            {
                reply.Error(18456, 14, "Login failed for user '" + user + "'.", _server.Name).Done(0x02, 0);
                return false;
            }
            int requested = BitConverter.ToInt32(login, 8);
            string oldSize = packetSize.ToString();
            if (requested >= 512) packetSize = requested;
            reply.EnvChange(1, "master", "master");
            reply.Byte(0xE3).UShort(3 + Collation.Length).Byte(7).Byte((byte)Collation.Length).Bytes(Collation).Byte(0);
            reply.EnvChange(4, packetSize.ToString(), oldSize);
            byte[] version = _server.VersionBytes;
            string program = "Microsoft SQL Server";
            reply.Byte(0xAD).UShort(1 + 4 + 1 + program.Length * 2 + 4).Byte(1).Bytes(new byte[] { 0x74, 0, 0, 0x04 })
                .BVarChar(program).Bytes(new[] { version[0], version[1], version[2], version[3] });
            if ((login[27] & 0x10) != 0) reply.Byte(0xAE).Byte(0xFF); // no feature extension acknowledged
            reply.Done(0, 0);
            return true;
        }

        private void Batch(byte[] message, Tokens reply, ref string database)
        {
            int headers = BitConverter.ToInt32(message, 0);
            string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
            string before = database;
            ServerDescription.Result result;
            lock (_server) result = _server.Answer(sql, ref database);
            if (database != before)
            {
                reply.EnvChange(1, database, before).Done(0x01, 0);
            }
            if (result.Error != null)
            {
                Console.WriteLine("error " + result.ErrorNumber + " for: " + sql.Trim());
                reply.Error(result.ErrorNumber, 16, result.Error, _server.Name).Done(0x02, 0);
                return;
            }
            Type[] types = result.ColumnTypes();
            reply.Byte(0x81).UShort(result.Columns.Length);
            for (int i = 0; i < types.Length; i++)
            {
                reply.Bytes(new byte[4]).UShort(0x0001); // user type, nullable
                if (types[i] == typeof(string)) reply.Byte(0xE7).UShort(0xFFFF).Bytes(Collation);
                else reply.Byte(types[i] == typeof(long) ? (byte)0x26 : types[i] == typeof(bool) ? (byte)0x68 : types[i] == typeof(DateTime) ? (byte)0x6F : (byte)0x6D)
                        .Byte(types[i] == typeof(bool) ? (byte)1 : (byte)8);
                reply.BVarChar(result.Columns[i]);
            }
            foreach (object[] row in result.Rows)
            {
                reply.Byte(0xD1);
                for (int i = 0; i < types.Length; i++) reply.Value(types[i], row[i]);
            }
            reply.Done(0x10, result.Rows.Count);
        }

        /// <summary>A TDS token stream being written.</summary>
        private class Tokens
        {
            private readonly MemoryStream _data = new MemoryStream();

            public byte[] ToArray() => _data.ToArray();
            public Tokens Byte(byte b) { _data.WriteByte(b); return this; }
            public Tokens Bytes(byte[] b) { _data.Write(b, 0, b.Length); return this; }
            public Tokens UShort(int v) => Bytes(BitConverter.GetBytes((ushort)v));
            public Tokens BVarChar(string s) => Byte((byte)s.Length).Bytes(Encoding.Unicode.GetBytes(s));
            public Tokens UsVarChar(string s) => UShort(s.Length).Bytes(Encoding.Unicode.GetBytes(s));

            public Tokens Done(int status, long rows)
            {
                return Byte(0xFD).UShort(status).UShort(0xC1).Bytes(BitConverter.GetBytes(rows));
            }

            public Tokens EnvChange(byte type, string newValue, string oldValue)
            {
                return Byte(0xE3).UShort(3 + (newValue.Length + oldValue.Length) * 2).Byte(type).BVarChar(newValue).BVarChar(oldValue);
            }

            public Tokens Error(int number, byte severity, string text, string server)
            {
                Byte(0xAA).UShort(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + 4);
                return Bytes(BitConverter.GetBytes(number)).Byte(1).Byte(severity).UsVarChar(text).BVarChar(server).BVarChar("").Bytes(new byte[4]);
            }

            public void Value(Type type, object value)
            {
                if (type == typeof(string))
                {
                    if (value == null) { Bytes(BitConverter.GetBytes(ulong.MaxValue)); return; }
                    byte[] text = Encoding.Unicode.GetBytes(value.ToString());
                    Bytes(BitConverter.GetBytes((ulong)text.Length));
                    if (text.Length > 0) Bytes(BitConverter.GetBytes(text.Length)).Bytes(text);
                    Bytes(new byte[4]);
                }
                else if (value == null) Byte(0);
                else if (type == typeof(bool)) Byte(1).Byte((bool)value ? (byte)1 : (byte)0);
                else if (type == typeof(long)) Byte(8).Bytes(BitConverter.GetBytes(Convert.ToInt64(value)));
                else if (type == typeof(double)) Byte(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(value)));
                else
                {
                    DateTime date = (DateTime)value;
                    Byte(8).Bytes(BitConverter.GetBytes((date.Date - new DateTime(1900, 1, 1)).Days))
                        .Bytes(BitConverter.GetBytes((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3)));
                }
            }
        }
    }
}
