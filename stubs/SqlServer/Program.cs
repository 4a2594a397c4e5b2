// Stand-in for SQL Server: a small TDS 7.4 server for System.Data.SqlClient that hands each login,
// SQL batch and stored procedure call to MariaDB through MySqlConnector. It is not SQL Server and
// speaks only the part of the protocol that Back end's DataAccess uses.
// Usage: SqlServer PORT [MARIADB_HOST]
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading.Tasks;
using MySqlConnector;

class TypeInfo
{
    public byte Type;
    public int MaxLen;
    public byte Precision;
    public byte Scale;
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public bool IsByteLen { get { return Type == 0x26 || Type == 0x68 || Type == 0x6D || Type == 0x6F || Type == 0x6A || Type == 0x6C; } }
    public bool IsText { get { return Type == 0xE7 || Type == 0xEF || Type == 0xA7 || Type == 0xAF; } }
    public Encoding TextEncoding { get { return Type == 0xE7 || Type == 0xEF ? Encoding.Unicode : Encoding.Latin1; } }

    /// <summary>The TDS type that carries a MariaDB column of this .NET type.</summary>
    public static TypeInfo For(Type type, int scale)
    {
        if (type == typeof(long) || type == typeof(ulong) || type == typeof(uint)) return new TypeInfo { Type = 0x26, MaxLen = 8 };
        if (type == typeof(int) || type == typeof(short) || type == typeof(ushort) || type == typeof(byte) || type == typeof(sbyte)) return new TypeInfo { Type = 0x26, MaxLen = 4 };
        if (type == typeof(bool)) return new TypeInfo { Type = 0x68, MaxLen = 1 };
        if (type == typeof(decimal)) return new TypeInfo { Type = 0x6A, MaxLen = 17, Precision = 38, Scale = (byte)scale };
        if (type == typeof(double) || type == typeof(float)) return new TypeInfo { Type = 0x6D, MaxLen = 8 };
        if (type == typeof(DateTime)) return new TypeInfo { Type = 0x6F, MaxLen = 8 };
        if (type == typeof(byte[])) return new TypeInfo { Type = 0xA5, MaxLen = 0xFFFF };
        return new TypeInfo { Type = 0xE7, MaxLen = 0xFFFF };
    }

    public static TypeInfo Read(BinaryReader r)
    {
        TypeInfo t = new TypeInfo { Type = r.ReadByte() };
        if (t.IsByteLen)
        {
            t.MaxLen = r.ReadByte();
            if (t.Type == 0x6A || t.Type == 0x6C)
            {
                t.Precision = r.ReadByte();
                t.Scale = r.ReadByte();
            }
        }
        else if (t.IsText || t.Type == 0xA5 || t.Type == 0xAD)
        {
            t.MaxLen = r.ReadUInt16();
            if (t.IsText) r.ReadBytes(5);
        }
        else throw new NotSupportedException("TDS type 0x" + t.Type.ToString("X2") + " is not supported by the stand-in");
        return t;
    }

    public void Write(BinaryWriter w)
    {
        w.Write(Type);
        if (IsByteLen)
        {
            w.Write((byte)MaxLen);
            if (Type == 0x6A || Type == 0x6C) { w.Write(Precision); w.Write(Scale); }
        }
        else
        {
            w.Write((ushort)MaxLen);
            if (IsText) w.Write(Collation);
        }
    }

    public object ReadValue(BinaryReader r)
    {
        if (IsByteLen)
        {
            int len = r.ReadByte();
            if (len == 0) return DBNull.Value;
            switch (Type)
            {
                case 0x26: return len == 1 ? r.ReadByte() : len == 2 ? r.ReadInt16() : len == 4 ? (object)r.ReadInt32() : r.ReadInt64();
                case 0x68: return r.ReadByte() != 0;
                case 0x6D: return len == 4 ? (object)r.ReadSingle() : r.ReadDouble();
                case 0x6F: return new DateTime(1900, 1, 1).AddDays(r.ReadInt32()).AddMilliseconds(Math.Round(r.ReadUInt32() * 10 / 3.0));
                default:
                    bool positive = r.ReadByte() == 1;
                    decimal value = (decimal)new BigInteger(r.ReadBytes(len - 1), isUnsigned: true) / (decimal)Math.Pow(10, Scale);
                    return positive ? value : -value;
            }
        }
        byte[] data;
        if (MaxLen == 0xFFFF)
        {
            if (r.ReadUInt64() == ulong.MaxValue) return DBNull.Value;
            MemoryStream chunks = new MemoryStream();
            for (int chunk = r.ReadInt32(); chunk > 0; chunk = r.ReadInt32()) chunks.Write(r.ReadBytes(chunk));
            data = chunks.ToArray();
        }
        else
        {
            int len = r.ReadUInt16();
            if (len == 0xFFFF) return DBNull.Value;
            data = r.ReadBytes(len);
        }
        return IsText ? TextEncoding.GetString(data) : data;
    }

    public void WriteValue(BinaryWriter w, object value)
    {
        if (IsByteLen)
        {
            if (value == null || value is DBNull) { w.Write((byte)0); return; }
            w.Write((byte)MaxLen);
            switch (Type)
            {
                case 0x26: w.Write(BitConverter.GetBytes(Convert.ToInt64(value)), 0, MaxLen); break;
                case 0x68: w.Write((byte)(Convert.ToBoolean(value) ? 1 : 0)); break;
                case 0x6D: if (MaxLen == 4) w.Write(Convert.ToSingle(value)); else w.Write(Convert.ToDouble(value)); break;
                case 0x6F:
                    DateTime date = Convert.ToDateTime(value);
                    w.Write((date.Date - new DateTime(1900, 1, 1)).Days);
                    w.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                default:
                    decimal number = Math.Round(Convert.ToDecimal(value), Scale);
                    w.Write((byte)(number < 0 ? 0 : 1));
                    BigInteger digits = BigInteger.Parse(Math.Abs(number).ToString("F" + Scale, CultureInfo.InvariantCulture).Replace(".", ""));
                    byte[] bytes = new byte[MaxLen - 1];
                    digits.ToByteArray(isUnsigned: true).CopyTo(bytes, 0);
                    w.Write(bytes);
                    break;
            }
            return;
        }
        byte[] data = value == null || value is DBNull ? null
            : IsText ? TextEncoding.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture)) : (byte[])value;
        if (MaxLen == 0xFFFF)
        {
            w.Write(data == null ? ulong.MaxValue : (ulong)data.Length);
            if (data != null && data.Length > 0) { w.Write(data.Length); w.Write(data); }
            if (data != null) w.Write(0);
        }
        else
        {
            w.Write(data == null ? (ushort)0xFFFF : (ushort)data.Length);
            if (data != null) w.Write(data);
        }
    }
}

class TdsSession
{
    readonly NetworkStream stream;
    readonly string mariaHost;
    MySqlConnection db;
    MemoryStream reply = new MemoryStream();
    BinaryWriter w;

    public TdsSession(TcpClient client, string mariaHost)
    {
        stream = client.GetStream();
        this.mariaHost = mariaHost;
        w = new BinaryWriter(reply, Encoding.Unicode);
    }

    byte[] ReadExact(int count)
    {
        byte[] buffer = new byte[count];
        for (int read = 0; read < count;)
        {
            int got = stream.Read(buffer, read, count - read);
            if (got == 0) return null;
            read += got;
        }
        return buffer;
    }

    /// <summary>A whole message: packets up to the one with the end-of-message status bit.</summary>
    byte[] ReadMessage(out byte type)
    {
        MemoryStream message = new MemoryStream();
        type = 0;
        while (true)
        {
            byte[] header = ReadExact(8);
            if (header == null) return null;
            type = header[0];
            message.Write(ReadExact(((header[2] << 8) | header[3]) - 8));
            if ((header[1] & 1) != 0) return message.ToArray();
        }
    }

    void Send(byte type)
    {
        byte[] data = reply.ToArray();
        const int size = 4096 - 8;
        for (int offset = 0, id = 1; offset < data.Length || offset == 0; offset += size, id++)
        {
            int len = Math.Min(size, data.Length - offset);
            bool last = offset + len >= data.Length;
            stream.Write(new byte[] { type, (byte)(last ? 1 : 0), (byte)((len + 8) >> 8), (byte)(len + 8), 0, 0, (byte)id, 0 });
            stream.Write(data, offset, len);
            if (last) break;
        }
        reply.SetLength(0);
    }

    void BVarChar(string text)
    {
        w.Write((byte)text.Length);
        w.Write(Encoding.Unicode.GetBytes(text));
    }

    void Done(byte token, ushort status, long count)
    {
        w.Write(token);
        w.Write(status);
        w.Write((ushort)0);
        w.Write(count);
    }

    void Error(int number, string message)
    {
        byte[] text = Encoding.Unicode.GetBytes(message);
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + 1 + 4));
        w.Write(number);
        w.Write((byte)1);
        w.Write((byte)16);
        w.Write((ushort)message.Length);
        w.Write(text);
        w.Write((byte)0);
        w.Write((byte)0);
        w.Write(0);
    }

    public void Run()
    {
        try
        {
            byte type;
            for (byte[] message = ReadMessage(out type); message != null; message = ReadMessage(out type))
            {
                try
                {
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(message)) return; break;
                        case 0x01: Batch(message); break;
                        case 0x03: Rpc(message); break;
                        // An attention only gets an acknowledging DONE. Messages are handled one
                        // at a time, so nothing is left to cancel, whereas SQL Server stops the
                        // running request.
                        case 0x06: Done(0xFD, 0x20, 0); break;
                    }
                }
                catch (Exception e) when (e is MySqlException || e is NotSupportedException || e is InvalidOperationException)
                {
                    reply.SetLength(0);
                    // Every error goes out with the same state and class, and with 50000 when
                    // MariaDB gave no number; SQL Server sends each error's own values.
                    Error(e is MySqlException mysql ? mysql.Number : 50000, e.Message);
                    Done(type == 0x03 ? (byte)0xFE : (byte)0xFD, 0x02, 0);
                }
                Send(0x04);
            }
        }
        finally
        {
            db?.Dispose();
        }
    }

    void PreLogin()
    {
        // VERSION and ENCRYPTION (0x02: not supported), then the terminator.
        w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 });
    }

    static string LoginField(byte[] login, int at)
    {
        return Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, at), BitConverter.ToUInt16(login, at + 2) * 2);
    }

    bool Login(byte[] login)
    {
        byte[] password = new byte[BitConverter.ToUInt16(login, 46) * 2];
        for (int i = 0; i < password.Length; i++)
        {
            int b = login[BitConverter.ToUInt16(login, 44) + i] ^ 0xA5;
            password[i] = (byte)((b << 4 | b >> 4) & 0xFF);
        }
        MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder
        {
            Server = mariaHost,
            UserID = LoginField(login, 40),
            Password = Encoding.Unicode.GetString(password),
            Database = LoginField(login, 68),
            AllowUserVariables = true,
        };
        try
        {
            db = new MySqlConnection(builder.ConnectionString);
            db.Open();
        }
        catch (MySqlException e)
        {
            Error(18456, "Login failed for user '" + builder.UserID + "'. " + e.Message);
            Done(0xFD, 0x02, 0);
            Send(0x04);
            return false;
        }
        // Only a collation change is reported here. SQL Server also reports the database, language
        // and packet size, and gives its own name and version in the login acknowledgement.
        w.Write(new byte[] { 0xE3, 8, 0, 7, 5 });
        w.Write(TypeInfo.Collation);
        w.Write((byte)0);
        string program = "SQL Server stand-in";
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
        w.Write(new byte[] { 1, 0x74, 0, 0, 4 });
        BVarChar(program);
        w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        Done(0xFD, 0, 0);
        return true;
    }

    void Batch(byte[] message)
    {
        int headers = BitConverter.ToInt32(message, 0);
        // The batch text goes to MariaDB unchanged, so it must be MariaDB SQL, where SQL Server
        // would take T-SQL.
        MySqlCommand command = new MySqlCommand(Encoding.Unicode.GetString(message, headers, message.Length - headers), db);
        int affected;
        using (MySqlDataReader reader = command.ExecuteReader())
        {
            Results(reader, 0xFD);
            affected = reader.RecordsAffected;
        }
        Done(0xFD, affected < 0 ? (ushort)0 : (ushort)0x10, Math.Max(affected, 0));
    }

    /// <summary>Each result set as COLMETADATA, ROWs and a DONE that says more follows.</summary>
    void Results(MySqlDataReader reader, byte doneToken)
    {
        do
        {
            if (reader.FieldCount == 0) continue;
            var schema = reader.GetColumnSchema();
            TypeInfo[] types = new TypeInfo[schema.Count];
            w.Write((byte)0x81);
            w.Write((ushort)schema.Count);
            for (int i = 0; i < schema.Count; i++)
            {
                // Column types come from the .NET type alone, so every string column gets one
                // unbounded length and every decimal one precision, not the declared size that SQL
                // Server reports.
                types[i] = TypeInfo.For(schema[i].DataType, schema[i].NumericScale ?? 0);
                w.Write(0);
                w.Write((ushort)0x0001);
                types[i].Write(w);
                BVarChar(schema[i].ColumnName);
            }
            long rows = 0;
            while (reader.Read())
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < types.Length; i++) types[i].WriteValue(w, reader.GetValue(i));
                rows++;
            }
            Done(doneToken, 0x11, rows);
        } while (reader.NextResult());
    }

    void Rpc(byte[] message)
    {
        BinaryReader r = new BinaryReader(new MemoryStream(message));
        r.BaseStream.Position = r.ReadInt32();
        int nameLength = r.ReadUInt16();
        // SQL Server also accepts a procedure given by number, such as sp_executesql; this stub
        // accepts only named ones.
        if (nameLength == 0xFFFF) throw new NotSupportedException("Procedures by id are not supported by the stand-in");
        string procedure = Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
        r.ReadUInt16();
        MySqlCommand command = new MySqlCommand(procedure, db) { CommandType = CommandType.StoredProcedure };
        List<(string Name, TypeInfo Type)> outputs = new List<(string, TypeInfo)>();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            byte status = r.ReadByte();
            bool output = (status & 1) != 0;
            // A parameter sent as DEFAULT: MariaDB's routines have no defaults, so it is missing, as SQL Server says.
            if ((status & 2) != 0) throw new InvalidOperationException("Procedure or function '" + procedure + "' expects parameter '" + name + "', which was not supplied.");
            TypeInfo type = TypeInfo.Read(r);
            MySqlParameter parameter = command.Parameters.AddWithValue(name, type.ReadValue(r));
            if (output)
            {
                parameter.Direction = ParameterDirection.InputOutput;
                outputs.Add((name, type));
            }
        }
        MySqlCommand kind = new MySqlCommand("SELECT ROUTINE_TYPE FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_NAME = @name", db);
        kind.Parameters.AddWithValue("@name", procedure);
        MySqlParameter returnValue = null;
        if (Convert.ToString(kind.ExecuteScalar()) == "FUNCTION")
        {
            returnValue = command.Parameters.Add(new MySqlParameter { ParameterName = "@ReturnValue", Direction = ParameterDirection.ReturnValue });
        }
        using (MySqlDataReader reader = command.ExecuteReader())
        {
            Results(reader, 0xFF);
        }
        w.Write((byte)0x79);
        // A procedure's status is always 0 here, and only a function's result fills it; SQL Server
        // sends the value of the procedure's RETURN.
        w.Write(returnValue == null ? 0 : Convert.ToInt32(returnValue.Value));
        for (int i = 0; i < outputs.Count; i++)
        {
            w.Write((byte)0xAC);
            w.Write((ushort)i);
            BVarChar(outputs[i].Name);
            w.Write((byte)0x01);
            w.Write(0);
            w.Write((ushort)0x0001);
            outputs[i].Type.Write(w);
            outputs[i].Type.WriteValue(w, command.Parameters[outputs[i].Name].Value);
        }
        Done(0xFE, 0, 0);
    }
}

static class Program
{
    static void Main(string[] args)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        string mariaHost = args.Length > 1 ? args[1] : "localhost";
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0]);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() =>
            {
                using (client)
                {
                    try
                    {
                        new TdsSession(client, mariaHost).Run();
                    }
                    catch (IOException)
                    {
                    }
                }
            });
        }
    }
}
