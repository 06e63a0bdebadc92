// A stand-in for SQL Server, which can't run on this project's machines; it is not SQL Server.
// It speaks the part of TDS 7.4 (MS-TDS) that System.Data.SqlClient uses for the site's handlers:
// PRELOGIN without encryption, any LOGIN7, SQL batches and sp_executesql RPCs. It hands each
// statement, with the parameter values it receives, to SQLite; T-SQL's "select top n" becomes
// SQLite's "limit n". Results go back as varbinary(max) and nvarchar(max) columns.
// Usage: SqlServer <web.config> <schema.sql> <database file>. It listens on 127.0.0.1 at the port
// that web.config's "con" names, and creates the database from the schema when the file is new.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Data.Sqlite;

// Reads the port from the "con" connection string in web.config, using 1433 when none is given,
// and builds the SQLite file from the schema only when that file is missing. It then accepts
// connections forever, giving each one its own thread, Session and SQLite connection. A Session
// reads one whole TDS message at a time and answers it by writing tokens into its output buffer,
// which Send splits into packets. On any failure other than a broken connection, the half-written
// reply is dropped and replaced by an error token.
var con = XDocument.Load(args[0]).Descendants("add").First(a => (string)a.Attribute("key") == "con").Attribute("value").Value;
var port = Regex.Match(con, @"(?:Data Source|Server)\s*=[^;,]*,\s*(\d+)", RegexOptions.IgnoreCase).Groups[1].Value;
var database = new SqliteConnectionStringBuilder { DataSource = args[2] }.ToString();
if (!File.Exists(args[2]))
{
    using var db = new SqliteConnection(database);
    db.Open();
    new SqliteCommand(File.ReadAllText(args[1]), db).ExecuteNonQuery();
}
var listener = new TcpListener(IPAddress.Loopback, port == "" ? 1433 : int.Parse(port));
listener.Start();
Console.WriteLine($"SQL Server stand-in on {listener.LocalEndpoint}, database {args[2]}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => new Session(client, database).Run()).Start();
}

class Session(TcpClient client, string database)
{
    const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;
    // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409 with its flags, sort id 52
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    readonly NetworkStream stream = client.GetStream();
    readonly MemoryStream output = new();
    byte packetId;

    public void Run()
    {
        using var db = new SqliteConnection(database);
        db.Open();
        using (client)
        {
            try
            {
                while (true)
                {
                    var (type, message) = Receive();
                    try
                    {
                        if (type == 0x12) Prelogin();
                        else if (type == 0x10) Login();
                        else if (type == 0x01) Execute(db, Encoding.Unicode.GetString(message.AsSpan(BitConverter.ToInt32(message))), [], Done);
                        else if (type == 0x03) Rpc(db, message);
                        else throw new NotSupportedException($"TDS packet type 0x{type:X2}");
                    }
                    catch (Exception e) when (e is not IOException)
                    {
                        output.SetLength(0);
                        Error(e.Message);
                    }
                    Send();
                }
            }
            catch (IOException) { }
        }
    }

    (byte, byte[]) Receive()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        do
        {
            stream.ReadExactly(header);
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(body);
            message.Write(body);
        } while ((header[1] & 1) == 0);
        return (header[0], message.ToArray());
    }

    // The response as tabular result packets of 4096 bytes at most, the last one marked end of message.
    void Send()
    {
        var data = output.ToArray();
        output.SetLength(0);
        for (int at = 0; ; at += 4088)
        {
            int length = Math.Min(4088, data.Length - at) + 8;
            bool last = at + length - 8 == data.Length;
            stream.Write([0x04, (byte)(last ? 1 : 0), (byte)(length >> 8), (byte)length, 0, 0, ++packetId, 0]);
            stream.Write(data, at, length - 8);
            if (last) break;
        }
    }

    void Prelogin()
    {
        // option i: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off)
        byte[][] options = [[15, 0, 0x07, 0xD0, 0, 0], [2], [0], [], [0]];
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; offset += options[i++].Length)
        {
            U8(i); U8(offset >> 8); U8(offset); U8(0); U8(options[i].Length);
        }
        U8(0xFF);
        foreach (var option in options) output.Write(option);
    }

    void Login()
    {
        Sized(0xE3, () => { U8(7); U8(Collation.Length); output.Write(Collation); U8(0); });
        Sized(0xAD, () => { U8(1); output.Write([0x74, 0, 0, 4]); BVarChar("SQL Server stand-in"); output.Write([15, 0, 0x07, 0xD0]); });
        WriteDone(Done, 0, 0);
    }

    void Rpc(SqliteConnection db, byte[] message)
    {
        var reader = new BinaryReader(new MemoryStream(message));
        reader.ReadBytes(reader.ReadInt32() - 4);
        int nameLength = reader.ReadUInt16();
        var procedure = nameLength != 0xFFFF ? Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2))
            : reader.ReadUInt16() == 10 ? "sp_executesql" : "";
        if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            throw new NotSupportedException($"procedure {procedure}");
        reader.ReadUInt16();
        var parameters = new List<(string, object)>();
        while (reader.BaseStream.Position < message.Length)
        {
            var name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
            reader.ReadByte();
            parameters.Add((name, (object)ReadString(reader) ?? DBNull.Value));
        }
        // sp_executesql's own parameters: the statement, then the declaration of the others
        Execute(db, (string)parameters[0].Item2, parameters.Skip(2), DoneProc);
    }

    static string ReadString(BinaryReader reader)
    {
        byte type = reader.ReadByte();
        // Only nvarchar parameters (type 0xE7) are read here, and any other type fails the whole
        // call, whereas SQL Server accepts every TDS data type in an RPC.
        if (type != 0xE7) throw new NotSupportedException($"parameter type 0x{type:X2}");
        int maxLength = reader.ReadUInt16();
        reader.ReadBytes(Collation.Length);
        if (maxLength != 0xFFFF)
        {
            int length = reader.ReadUInt16();
            return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
        }
        if (reader.ReadUInt64() == ulong.MaxValue) return null;
        var text = new MemoryStream();
        for (int length; (length = reader.ReadInt32()) > 0;) text.Write(reader.ReadBytes(length));
        return Encoding.Unicode.GetString(text.ToArray());
    }

    void Execute(SqliteConnection db, string sql, IEnumerable<(string, object)> parameters, byte done)
    {
        using var command = new SqliteCommand(Regex.Replace(sql, @"^\s*select\s+top\s+(\d+)\s+(.*?)[\s;]*$", "select $2 limit $1",
            RegexOptions.IgnoreCase | RegexOptions.Singleline), db);
        foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
        using var reader = command.ExecuteReader();
        long count = 0;
        if (reader.FieldCount > 0)
        {
            bool row = reader.Read();
            var binary = Enumerable.Range(0, reader.FieldCount)
                .Select(i => Regex.IsMatch(reader.GetDataTypeName(i), "image|binary|blob", RegexOptions.IgnoreCase)).ToArray();
            U8(0x81); U16(binary.Length);
            for (int i = 0; i < binary.Length; i++)
            {
                U32(0); U16(1);
                if (binary[i]) { U8(0xA5); U16(0xFFFF); }
                else { U8(0xE7); U16(0xFFFF); output.Write(Collation); }
                BVarChar(reader.GetName(i));
            }
            for (; row; row = reader.Read(), count++)
            {
                U8(0xD1);
                for (int i = 0; i < binary.Length; i++)
                    Plp(reader.IsDBNull(i) ? null : binary[i] ? reader.GetFieldValue<byte[]>(i) : Encoding.Unicode.GetBytes(reader.GetString(i)));
            }
        }
        if (done == DoneProc)
        {
            WriteDone(DoneInProc, DoneMore | DoneCount, count);
            U8(0x79); U32(0);
        }
        WriteDone(done, DoneCount, count);
    }

    void Plp(byte[] value)
    {
        if (value == null) { U64(-1); return; }
        U64(value.Length);
        if (value.Length > 0) { U32(value.Length); output.Write(value); }
        U32(0);
    }

    void Error(string text)
    {
        // Every failure is reported as error number 50000, state 1, severity 16, with the
        // exception's message as text, whereas SQL Server sends the number and state of the actual
        // error.
        Sized(0xAA, () => { U32(50000); U8(1); U8(16); U16(text.Length); output.Write(Encoding.Unicode.GetBytes(text)); BVarChar("SQL Server stand-in"); BVarChar(""); U32(1); });
        WriteDone(Done, DoneError, 0);
    }

    void WriteDone(byte token, int status, long count) { U8(token); U16(status); U16(0); U64(count); }

    // a token with a USHORT length before its body
    void Sized(byte token, Action body)
    {
        U8(token);
        long at = output.Position;
        U16(0);
        body();
        long end = output.Position;
        output.Position = at;
        U16((int)(end - at - 2));
        output.Position = end;
    }

    void BVarChar(string text) { U8(text.Length); output.Write(Encoding.Unicode.GetBytes(text)); }
    void U8(int value) => output.WriteByte((byte)value);
    void U16(int value) { U8(value); U8(value >> 8); }
    void U32(long value) { U16((int)value); U16((int)(value >> 16)); }
    void U64(long value) { U32(value); U32(value >> 32); }
}
