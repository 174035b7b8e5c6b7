// A stand-in for Microsoft SQL Server, for this project's runs and tests only: SQL Server cannot be
// had here. It speaks as much TDS as the SqlClient of Mono's System.Data needs (a login without
// encryption, SQL batches, and parameterised commands sent as sp_executesql calls) and hands every
// statement to SQLite through Microsoft.Data.Sqlite, which does the real work.
//
// Usage: SqlServerStandIn PORTFILE [SCRIPT.sql ...]
// Runs the scripts, listens on a free loopback port and writes that port number to PORTFILE.
//
// As on SQL Server: char(n) values come back padded to n and are compared without their trailing
// spaces, names of tables, columns and @parameters match whatever their case, and
// INT IDENTITY(1,1) numbers the rows inserted.

using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

static class Program
{
    const int PacketSize = 4096;
    // SQL_Latin1_General_CP1_CI_AS: code page 1252.
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static Encoding Ansi;
    static SqliteConnection Db;

    static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Ansi = Encoding.GetEncoding(1252);
        Db = new SqliteConnection("Data Source=:memory:");
        Db.Open();
        foreach (string script in args.Skip(1))
        {
            using var cmd = Db.CreateCommand();
            cmd.CommandText = ToSqlite(File.ReadAllText(script));
            cmd.ExecuteNonQuery();
        }
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        File.WriteAllText(args[0] + ".tmp", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
        File.Move(args[0] + ".tmp", args[0], true);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    /// <summary>
    /// Only INT IDENTITY(1,1) is rewritten. All other SQL Server syntax reaches SQLite as it is, so
    /// anything SQLite lacks fails with SQLite's own error message.
    /// </summary>
    static string ToSqlite(string sql) =>
        Regex.Replace(sql, @"\bINT\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                while (ReadMessage(stream, out byte type, out byte[] message))
                {
                    var reply = new Reply();
                    switch (type)
                    {
                        case 0x12: PreLogin(reply); break;
                        // Any login is accepted, because the LOGIN7 message with its user,
                        // password and database is never read. SQL Server checks the credentials
                        // and opens the database the login asks for.
                        case 0x10: Login(reply); break;
                        case 0x01: Batch(reply, message); break;
                        // The procedure name or number is skipped, so every RPC is run as
                        // sp_executesql. SQL Server runs whichever procedure the RPC names.
                        case 0x03: Rpc(reply, message); break;
                        case 0x06: reply.Done(0xFD, 0x20, 0, 0); break;
                        // Any other message type, such as a transaction manager request, ends the
                        // connection without a reply, where SQL Server would answer it.
                        default: return;
                    }
                    reply.Send(stream);
                }
            }
            catch (IOException) { }
        }
    }

    // A message is one or more packets; the last has bit 0 of its status set.
    static bool ReadMessage(Stream stream, out byte type, out byte[] message)
    {
        var body = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        message = null;
        while (true)
        {
            if (!ReadFully(stream, header, 8)) return false;
            type = header[0];
            byte[] data = new byte[((header[2] << 8) | header[3]) - 8];
            if (!ReadFully(stream, data, data.Length)) return false;
            body.Write(data);
            if ((header[1] & 0x01) != 0) break;
        }
        message = body.ToArray();
        return true;
    }

    static bool ReadFully(Stream stream, byte[] buffer, int count)
    {
        for (int done = 0, n; done < count; done += n)
        {
            n = stream.Read(buffer, done, count - done);
            if (n == 0) return false;
        }
        return true;
    }

    static void PreLogin(Reply reply)
    {
        // VERSION, ENCRYPTION (2: not supported, so no TLS follows), INSTOPT, MARS; then the data.
        reply.Bytes(0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF);
        reply.Bytes(11, 0, 0, 0, 0, 0, 2, 0, 0);
    }

    static void Login(Reply reply)
    {
        // The database is always reported as CDSuite. Every connection shares the one in-memory
        // SQLite database, whatever database the connection string names.
        reply.EnvChange(1, "CDSuite", "master");
        reply.Bytes(0xE3, 8, 0, 7, 5);
        reply.Bytes(Collation);
        reply.Bytes(0);
        // The packet size is fixed at 4096, whereas SQL Server confirms the size the client asks
        // for at login.
        reply.EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
        byte[] name = Encoding.Unicode.GetBytes("SqlServerStandIn");
        reply.Bytes(0xAD);
        reply.W.Write((ushort)(10 + name.Length));
        reply.Bytes(1, 0x74, 0, 0, 4, (byte)(name.Length / 2));
        reply.Bytes(name);
        reply.Bytes(11, 0, 0, 0);
        reply.Done(0xFD, 0, 0, 0);
    }

    static void Batch(Reply reply, byte[] message)
    {
        int headers = BitConverter.ToInt32(message, 0);
        string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
        Execute(reply, sql, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), 0xFD);
    }

    // sp_executesql: @stmt, @params, then the values of the declared parameters.
    static void Rpc(Reply reply, byte[] message)
    {
        var r = new BinaryReader(new MemoryStream(message));
        r.ReadBytes(r.ReadInt32() - 4);
        ushort nameLength = r.ReadUInt16();
        if (nameLength == 0xFFFF) r.ReadUInt16();
        else r.ReadBytes(nameLength * 2);
        r.ReadUInt16();
        var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        string sql = null;
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            r.ReadByte();
            object value = ReadValue(r);
            if (sql == null) sql = (string)value;
            else if (name != "") values[name] = value;
        }
        Execute(reply, sql, values, 0xFF);
        // The return status is always 0, and output parameters are never sent back as RETURNVALUE
        // tokens, unlike SQL Server.
        reply.Bytes(0x79, 0, 0, 0, 0);
        reply.Done(0xFE, 0, 0, 0);
    }

    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        int length;
        switch (type)
        {
            case 0x26: // INTN
                r.ReadByte();
                length = r.ReadByte();
                return length switch { 0 => null, 1 => r.ReadByte(), 2 => r.ReadInt16(), 4 => r.ReadInt32(), _ => r.ReadInt64() };
            case 0x68: // BITN
                r.ReadByte();
                return r.ReadByte() == 0 ? null : r.ReadByte() != 0;
            case 0x6D: // FLTN
                r.ReadByte();
                length = r.ReadByte();
                return length switch { 0 => null, 4 => r.ReadSingle(), _ => r.ReadDouble() };
            case 0x6A: // DECIMALN
            case 0x6C: // NUMERICN
                r.ReadByte();
                r.ReadByte();
                byte scale = r.ReadByte();
                length = r.ReadByte();
                if (length == 0) return null;
                bool positive = r.ReadByte() == 1;
                byte[] magnitude = r.ReadBytes(length - 1).Concat(new byte[] { 0 }).ToArray();
                decimal d = (decimal)new BigInteger(magnitude) / (decimal)BigInteger.Pow(10, scale);
                return positive ? d : -d;
            case 0x6F: // DATETIMN
                r.ReadByte();
                length = r.ReadByte();
                if (length == 0) return null;
                if (length == 4) return new DateTime(1900, 1, 1).AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16());
                return new DateTime(1900, 1, 1).AddDays(r.ReadInt32()).AddMilliseconds(Math.Round(r.ReadUInt32() / 0.3));
            case 0xAF: // BIGCHAR
            case 0xA7: // BIGVARCHAR
            case 0xEF: // NCHAR
            case 0xE7: // NVARCHAR
                ushort maxLength = r.ReadUInt16();
                r.ReadBytes(5);
                Encoding encoding = type == 0xAF || type == 0xA7 ? Ansi : Encoding.Unicode;
                byte[] bytes;
                if (maxLength == 0xFFFF) bytes = ReadPlp(r);
                else
                {
                    length = r.ReadUInt16();
                    bytes = length == 0xFFFF ? null : r.ReadBytes(length);
                }
                if (bytes == null) return null;
                string s = encoding.GetString(bytes);
                // A fixed-length value is stored as SQL Server compares it: without trailing spaces.
                return type == 0xAF || type == 0xEF ? s.TrimEnd(' ') : s;
            case 0x23: // TEXT
            case 0x63: // NTEXT
                r.ReadInt32();
                r.ReadBytes(5);
                length = r.ReadInt32();
                if (length == -1) return null;
                return (type == 0x23 ? Ansi : Encoding.Unicode).GetString(r.ReadBytes(length));
            default:
                throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
        }
    }

    static byte[] ReadPlp(BinaryReader r)
    {
        if (r.ReadUInt64() == ulong.MaxValue) return null;
        var data = new MemoryStream();
        for (int chunk = r.ReadInt32(); chunk != 0; chunk = r.ReadInt32()) data.Write(r.ReadBytes(chunk));
        return data.ToArray();
    }

    // Runs the statement in SQLite and writes its result sets and counts, or the error SQLite gave.
    // doneToken is DONE (0xFD) for a batch and DONEINPROC (0xFF) inside an RPC.
    static void Execute(Reply reply, string sql, Dictionary<string, object> values, byte doneToken)
    {
        int start = (int)reply.Body.Length;
        try
        {
            // Statements from every connection run one at a time on the single shared SQLite
            // connection. A transaction begun by one client therefore covers the statements of the
            // others too, while on SQL Server each connection has its own.
            lock (Db)
            {
                using var cmd = Db.CreateCommand();
                cmd.CommandText = ToSqlite(sql);
                foreach (Match m in Regex.Matches(cmd.CommandText, @"@\w+"))
                {
                    if (!cmd.Parameters.Contains(m.Value) && values.TryGetValue(m.Value, out object value))
                    {
                        cmd.Parameters.AddWithValue(m.Value, value ?? DBNull.Value);
                    }
                }
                using SqliteDataReader reader = cmd.ExecuteReader();
                bool resultSet = false;
                do
                {
                    if (reader.FieldCount > 0)
                    {
                        resultSet = true;
                        WriteResult(reply, reader, doneToken);
                    }
                } while (reader.NextResult());
                if (!resultSet) reply.Done(doneToken, 0x11, 0, Math.Max(reader.RecordsAffected, 0));
            }
        }
        catch (Exception ex)
        {
            reply.Body.SetLength(start);
            reply.Error(ex.Message);
            reply.Done(doneToken, 0x03, 0, 0);
        }
    }

    static void WriteResult(Reply reply, SqliteDataReader reader, byte doneToken)
    {
        System.Data.DataTable schema = reader.GetSchemaTable();
        string[] declared = new string[reader.FieldCount];
        for (int i = 0; i < declared.Length; i++) declared[i] = DeclaredType(reader, schema.Rows[i]);
        var buffered = new List<object[]>();
        while (reader.Read())
        {
            object[] row = new object[reader.FieldCount];
            reader.GetValues(row);
            buffered.Add(row);
        }
        int count = reader.FieldCount;
        var columns = new Column[count];
        reply.Bytes(0x81);
        reply.W.Write((ushort)count);
        for (int i = 0; i < count; i++)
        {
            columns[i] = new Column(declared[i], buffered.Select(row => row[i]).FirstOrDefault(v => v != DBNull.Value));
            reply.W.Write(0u);
            reply.W.Write((ushort)0x0001);
            columns[i].WriteType(reply);
            reply.BVarChar(reader.GetName(i));
        }
        foreach (object[] row in buffered)
        {
            reply.Bytes(0xD1);
            for (int i = 0; i < count; i++) columns[i].WriteValue(reply, row[i]);
        }
        reply.Done(doneToken, 0x11, 0xC1, buffered.Count);
    }

    // The column's type as its table declares it, such as CHAR(10); for an expression, what
    // SQLite makes of its value.
    static string DeclaredType(SqliteDataReader reader, System.Data.DataRow column)
    {
        using var cmd = Db.CreateCommand();
        cmd.CommandText = "SELECT type FROM pragma_table_info($table) WHERE name = $column COLLATE NOCASE";
        cmd.Parameters.AddWithValue("$table", column["BaseTableName"]);
        cmd.Parameters.AddWithValue("$column", column["BaseColumnName"]);
        return cmd.ExecuteScalar() as string ?? reader.GetDataTypeName((int)column["ColumnOrdinal"]);
    }

    // A result column, typed from its declared type (or, for an expression, from its first value)
    // as SQL Server would send it: character data as nvarchar, datetime, decimal(p,s), int.
    class Column
    {
        char Kind = 'S';
        int Width, Precision = 18, Scale;

        public Column(string declared, object sample)
        {
            string type = declared.ToUpperInvariant();
            if (type == "BLOB" || type == "REAL" || type == "") type = sample is long ? "INT" : sample is double ? "DECIMAL(38,10)" : "TEXT";
            Match size = Regex.Match(type, @"\((\d+)\s*(?:,\s*(\d+))?\)");
            if (type.Contains("DATE")) Kind = 'D';
            else if (type.StartsWith("DEC") || type.StartsWith("NUMERIC")) Kind = 'N';
            else if (type.Contains("INT")) Kind = 'I';
            else if (type.StartsWith("CHAR") || type.StartsWith("NCHAR")) Width = size.Success ? int.Parse(size.Groups[1].Value) : 1;
            if (Kind == 'N' && size.Success)
            {
                Precision = int.Parse(size.Groups[1].Value);
                Scale = size.Groups[2].Success ? int.Parse(size.Groups[2].Value) : 0;
            }
        }

        public void WriteType(Reply reply)
        {
            switch (Kind)
            {
                case 'D': reply.Bytes(0x6F, 8); break;
                case 'N': reply.Bytes(0x6A, 17, (byte)Precision, (byte)Scale); break;
                case 'I': reply.Bytes(0x26, 4); break;
                default: reply.Bytes(0xE7, 0x40, 0x1F); reply.Bytes(Collation); break;
            }
        }

        public void WriteValue(Reply reply, object value)
        {
            if (value == DBNull.Value)
            {
                if (Kind == 'S') reply.W.Write((ushort)0xFFFF);
                else reply.Bytes(0);
                return;
            }
            switch (Kind)
            {
                case 'D':
                    DateTime date = value is string text ? DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture) : Convert.ToDateTime(value);
                    reply.Bytes(8);
                    reply.W.Write((int)(date.Date - new DateTime(1900, 1, 1)).TotalDays);
                    reply.W.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                case 'N':
                    decimal number = Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
                    byte[] magnitude = new BigInteger(Math.Round(Math.Abs(number) * (decimal)Math.Pow(10, Scale))).ToByteArray();
                    reply.Bytes(17, (byte)(number < 0 ? 0 : 1));
                    reply.Bytes(magnitude.Concat(new byte[16]).Take(16).ToArray());
                    break;
                case 'I':
                    reply.Bytes(4);
                    reply.W.Write(Convert.ToInt32(value));
                    break;
                default:
                    string s = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).PadRight(Width);
                    reply.W.Write((ushort)(s.Length * 2));
                    reply.Bytes(Encoding.Unicode.GetBytes(s));
                    break;
            }
        }
    }

    // The tokens of one reply, sent as packets of type 4 (tabular result).
    class Reply
    {
        public readonly MemoryStream Body = new MemoryStream();
        public readonly BinaryWriter W;
        long LastDoneStatus = -1;

        public Reply() { W = new BinaryWriter(Body, Encoding.Unicode); }

        public void Bytes(params byte[] bytes) => W.Write(bytes);

        public void BVarChar(string s)
        {
            W.Write((byte)s.Length);
            W.Write(Encoding.Unicode.GetBytes(s));
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            W.Write((byte)0xE3);
            W.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            W.Write(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        // Every DONE is written with DONE_MORE (0x01); Send clears it on the last one.
        public void Done(byte token, ushort status, ushort command, long count)
        {
            W.Write(token);
            LastDoneStatus = Body.Length;
            W.Write((ushort)(status | 0x01));
            W.Write(command);
            W.Write(count);
        }

        public void Error(string message)
        {
            byte[] text = Encoding.Unicode.GetBytes(message);
            byte[] server = Encoding.Unicode.GetBytes("SqlServerStandIn");
            W.Write((byte)0xAA);
            W.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4));
            // Every error goes out as number 50000, state 1 and class 16, with SQLite's message,
            // not the number and severity SQL Server would send for that error.
            W.Write(50000);
            Bytes(1, 16);
            W.Write((ushort)(text.Length / 2));
            W.Write(text);
            W.Write((byte)(server.Length / 2));
            W.Write(server);
            Bytes(0);
            W.Write(1);
        }

        public void Send(Stream stream)
        {
            byte[] body = Body.ToArray();
            if (LastDoneStatus >= 0) body[LastDoneStatus] &= 0xFE;
            byte packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(PacketSize - 8, body.Length - offset);
                bool last = offset + length == body.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 });
                stream.Write(body, offset, length);
                offset += length;
            } while (offset < body.Length);
        }
    }
}
