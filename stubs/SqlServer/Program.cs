// Stand-in for Microsoft SQL Server, which can't be had here. It listens on 127.0.0.1:1433 and
// speaks the part of TDS 7.4 that the program's SqlClient uses: PRELOGIN (no encryption), LOGIN7
// (every login is accepted), SQL batches and RPC sp_executesql. The statements run on an in-memory
// SQLite database made from src/VALNODEX.sql, then from each data script named on the command line.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
var server = new Server();
server.RunScript(Path.Combine(AppContext.BaseDirectory, "VALNODEX.sql"));
foreach (var script in args)
    server.RunScript(script);
var listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => server.Serve(client)) { IsBackground = true }.Start();
}

class Server
{
    // Hungarian_CI_AS: LCID 0x040E, so varchar values travel in code page 1250.
    static readonly byte[] Collation = { 0x0E, 0x04, 0xD0, 0x00, 0x00 };
    static readonly Encoding Varchar = Encoding.GetEncoding(1250);
    internal static readonly DateTime Epoch = new DateTime(1900, 1, 1);
    const int PacketSize = 4096;
    const ushort More = 0x01, Error = 0x02, Count = 0x10;

    readonly SqliteConnection db = new SqliteConnection("Data Source=:memory:");

    public Server() => db.Open();

    public void RunScript(string path)
    {
        foreach (var batch in Regex.Split(File.ReadAllText(path), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            var error = Execute(batch, new Dictionary<string, object>(), new Tokens(), 0xFD);
            if (error != null)
                throw new InvalidOperationException(path + ": " + error);
        }
    }

    public void Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            try
            {
                byte[] message;
                while ((message = Receive(stream, out byte type)) != null)
                {
                    var tokens = new Tokens();
                    switch (type)
                    {
                        case 0x12: PreLogin(tokens); break;
                        case 0x10: Login(tokens); break;
                        case 0x01: // SQL batch: ALL_HEADERS, then the text
                            int skip = BitConverter.ToInt32(message, 0);
                            lock (db) Execute(Encoding.Unicode.GetString(message, skip, message.Length - skip), new Dictionary<string, object>(), tokens, 0xFD);
                            break;
                        case 0x03: // RPC: sp_executesql with the statement, its declarations, then the values
                            // Every RPC is run as sp_executesql, whatever procedure it names: the
                            // first value is the statement, and the second, the declarations, is
                            // dropped, where SQL Server would run the named procedure.
                            var values = RpcParameters(message);
                            var parameters = values.Skip(2).ToDictionary(p => p.Key, p => p.Value);
                            lock (db) Execute((string)values[0].Value, parameters, tokens, 0xFF);
                            break;
                        case 0x06: tokens.Done(0xFD, 0x20, 0, 0); break; // attention
                        default: return;
                    }
                    Send(stream, tokens.ToArray());
                }
            }
            catch (IOException) { }
        }
    }

    static byte[] Receive(NetworkStream stream, out byte type)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        type = 0;
        do
        {
            if (!ReadExactly(stream, header))
                return null;
            type = header[0];
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadExactly(stream, body))
                return null;
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        return message.ToArray();
    }

    static bool ReadExactly(NetworkStream stream, byte[] buffer)
    {
        try { stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    static void Send(NetworkStream stream, byte[] payload)
    {
        int at = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(PacketSize - 8, payload.Length - at);
            bool last = at + n == payload.Length;
            stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 });
            stream.Write(payload, at, n);
            at += n;
        } while (at < payload.Length);
    }

    static void PreLogin(Tokens t)
    {
        // Options VERSION, ENCRYPTION (not supported), INSTOPT and MARS (off), each as token,
        // offset and length, then the terminator and the data.
        byte[] data = { 11, 0, 0, 0, 0, 0, 0x02, 0x00, 0x00 };
        (byte option, int offset, int length)[] options = { (0, 0, 6), (1, 6, 1), (2, 7, 1), (4, 8, 1) };
        int start = options.Length * 5 + 1;
        foreach (var (option, offset, length) in options)
            t.Bytes(option, (byte)((start + offset) >> 8), (byte)(start + offset), 0, (byte)length);
        t.Bytes(0xFF);
        t.Bytes(data);
    }

    static void Login(Tokens t)
    {
        t.EnvChange(1, Tokens.BVarchar("VALNODEX"), Tokens.BVarchar("master"));
        t.EnvChange(7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
        // The packet size is always 4096, whatever the login asks for, whereas SQL Server takes
        // the size the client requests.
        t.EnvChange(4, Tokens.BVarchar(PacketSize.ToString()), Tokens.BVarchar(PacketSize.ToString()));
        var ack = new Tokens();
        ack.Bytes(1, 0x74, 0x00, 0x00, 0x04); // SQL_TSQL, TDS 7.4
        ack.Bytes(Tokens.BVarchar("SQL Server stand-in"));
        ack.Bytes(11, 0, 0, 0);
        t.Bytes(0xAD);
        t.UShort(ack.Length);
        t.Bytes(ack.ToArray());
        t.Done(0xFD, 0, 0, 0);
    }

    static List<KeyValuePair<string, object>> RpcParameters(byte[] m)
    {
        int p = BitConverter.ToInt32(m, 0);
        int nameLength = BitConverter.ToUInt16(m, p);
        p += 2 + (nameLength == 0xFFFF ? 2 : nameLength * 2) + 2; // procedure id or name, option flags
        var values = new List<KeyValuePair<string, object>>();
        while (p < m.Length)
        {
            string name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
            p += 1 + m[p] * 2 + 1; // name, status flags
            byte type = m[p++];
            object value;
            int length;
            switch (type)
            {
                case 0x26: // INTN
                    p++;
                    length = m[p++];
                    value = length == 0 ? null : length == 8 ? BitConverter.ToInt64(m, p) : length == 4 ? BitConverter.ToInt32(m, p) : length == 2 ? BitConverter.ToInt16(m, p) : m[p];
                    break;
                case 0x6F: // DATETIMN: days since 1900, then 1/300 seconds since midnight
                    p++;
                    length = m[p++];
                    value = length == 0 ? null : Epoch.AddDays(BitConverter.ToInt32(m, p)).AddTicks(BitConverter.ToUInt32(m, p + 4) * 100000L / 3);
                    break;
                case 0xE7: // NVARCHAR
                case 0xA7: // VARCHAR
                    p += 2 + 5; // maximum length, collation
                    length = BitConverter.ToUInt16(m, p);
                    p += 2;
                    value = length == 0xFFFF ? null : (type == 0xE7 ? Encoding.Unicode : Varchar).GetString(m, p, length);
                    if (length == 0xFFFF)
                        length = 0;
                    break;
                default:
                    // Only these four parameter types are read, and any other throws, where SQL
                    // Server accepts it.
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
            p += length;
            values.Add(new KeyValuePair<string, object>(name, value));
        }
        return values;
    }

    // Runs the statements in order; for each, the rows it yields and a DONE (doneToken: DONE for a
    // batch, DONEINPROC for an RPC). An error ends the batch with an ERROR token, and its message is
    // returned.
    string Execute(string sql, Dictionary<string, object> parameters, Tokens t, byte doneToken)
    {
        byte final = (byte)(doneToken == 0xFF ? 0xFE : 0xFD); // DONE, or DONEPROC after DONEINPROCs
        try
        {
            foreach (var statement in Statements(Translate(sql)))
            {
                using var command = db.CreateCommand();
                command.CommandText = statement;
                foreach (var p in parameters)
                    command.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                using var reader = command.ExecuteReader();
                if (reader.FieldCount == 0)
                {
                    if (reader.RecordsAffected >= 0)
                        t.Done(doneToken, More | Count, 0, reader.RecordsAffected);
                    continue;
                }
                var types = Enumerable.Range(0, reader.FieldCount).Select(i => TypeOf(reader.GetDataTypeName(i))).ToArray();
                t.Bytes(0x81);
                t.UShort(types.Length);
                for (int i = 0; i < types.Length; i++)
                {
                    t.Bytes(0, 0, 0, 0, 0x01, 0x00, types[i]); // user type, flags (nullable), type
                    if (types[i] == 0xE7)
                    {
                        t.UShort(8000);
                        t.Bytes(Collation);
                    }
                    else
                        t.Bytes((byte)(types[i] == 0x26 ? 4 : 8));
                    t.Bytes(Tokens.BVarchar(reader.GetName(i)));
                }
                int rows = 0;
                for (; reader.Read(); rows++)
                {
                    t.Bytes(0xD1);
                    for (int i = 0; i < types.Length; i++)
                        t.Value(types[i], reader.IsDBNull(i) ? null : types[i] == 0xE7 ? reader.GetString(i) : types[i] == 0x26 ? reader.GetInt32(i) : reader.GetDateTime(i));
                }
                t.Done(doneToken, More | Count, 0xC1, rows); // SELECT: not counted as rows affected
            }
            t.Done(final, 0, 0, 0);
            return null;
        }
        catch (SqliteException e)
        {
            // The error number is the SQLite error code and the severity is always 16, so
            // SqlException.Number does not carry SQL Server's own error numbers here.
            t.Error(e.SqliteErrorCode, e.Message);
            t.Done(final, Error, 0, 0);
            return e.Message;
        }
    }

    static byte TypeOf(string declared)
    {
        declared = declared.ToLowerInvariant();
        // Every column goes out as a 4-byte int, a datetime or an nvarchar, so bigint, bit or
        // decimal columns do not come back with the types SQL Server would give them.
        return declared.Contains("int") ? (byte)0x26 : declared.Contains("date") ? (byte)0x6F : (byte)0xE7;
    }

    // T-SQL that SQLite reads otherwise: identity columns, @@IDENTITY and N'' literals.
    static string Translate(string sql)
    {
        sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, "@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase);
        // Only these three rewrites are made, so other T-SQL such as TOP or GETDATE() reaches
        // SQLite unchanged and fails there, unlike on SQL Server.
        return Regex.Replace(sql, @"\bN'", "'");
    }

    // Splits at each ';' outside a quoted string.
    static IEnumerable<string> Statements(string sql)
    {
        int start = 0;
        bool quoted = false;
        for (int i = 0; i <= sql.Length; i++)
        {
            if (i < sql.Length && sql[i] == '\'')
                quoted = !quoted;
            else if (i == sql.Length || sql[i] == ';' && !quoted)
            {
                var statement = sql.Substring(start, i - start).Trim();
                if (statement.Length > 0)
                    yield return statement;
                start = i + 1;
            }
        }
    }
}

class Tokens : MemoryStream
{
    public static byte[] BVarchar(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

    public void Bytes(params byte[] b) => Write(b);

    public void UShort(long v) => Write(BitConverter.GetBytes((ushort)v));

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        Bytes(0xE3);
        UShort(1 + newValue.Length + oldValue.Length);
        Bytes(type);
        Bytes(newValue);
        Bytes(oldValue);
    }

    public void Done(byte token, ushort status, ushort command, long rows)
    {
        Bytes(token);
        UShort(status);
        UShort(command);
        Write(BitConverter.GetBytes(rows));
    }

    public void Error(int number, string message)
    {
        var text = Encoding.Unicode.GetBytes(message);
        Bytes(0xAA);
        UShort(4 + 1 + 1 + 2 + text.Length + 1 + 1 + 4);
        Write(BitConverter.GetBytes(number));
        Bytes(1, 16); // state, class
        UShort(message.Length);
        Bytes(text);
        Bytes(0, 0); // server name, procedure name
        Write(BitConverter.GetBytes(1)); // line number
    }

    public void Value(byte type, object v)
    {
        if (type == 0xE7)
        {
            var text = v == null ? null : Encoding.Unicode.GetBytes((string)v);
            UShort(text == null ? 0xFFFF : text.Length);
            if (text != null)
                Bytes(text);
        }
        else if (v == null)
            Bytes(0);
        else if (type == 0x26)
        {
            Bytes(4);
            Write(BitConverter.GetBytes((int)v));
        }
        else
        {
            var d = (DateTime)v;
            Bytes(8);
            Write(BitConverter.GetBytes((d.Date - Server.Epoch).Days));
            Write(BitConverter.GetBytes((uint)Math.Round(d.TimeOfDay.Ticks * 3 / 100000.0)));
        }
    }
}
