// A stand-in for SQL Server: one client connection. It answers PRELOGIN (no encryption), opens a
// PostgreSQL connection for LOGIN7 with the login's user, password and database, and runs SQL
// batches, sp_executesql requests and transaction requests on it. Only the parameter markers are
// rewritten (@name to $n); PostgreSQL infers each parameter's type from the statement.
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace SqlServer;

sealed class TdsSession(TcpClient client, string postgresHost, int postgresPort)
{
    const byte Batch = 0x01, Rpc = 0x03, Attention = 0x06, Login7 = 0x10, TransactionManager = 0x0E, Prelogin = 0x12;
    const ushort DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    // Latin1_General_CI_AS, sent in ENVCHANGE 7 and with every string column.
    internal static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

    readonly NetworkStream stream = client.GetStream();
    NpgsqlConnection? postgres;
    NpgsqlTransaction? transaction;
    long transactionId;

    public void Run()
    {
        try
        {
            while (ReadMessage(out byte type, out byte[] body))
            {
                Handle(type, body);
            }
        }
        catch (IOException)
        {
            // The client went away.
        }
        finally
        {
            postgres?.Dispose();
            client.Dispose();
        }
    }

    bool ReadMessage(out byte type, out byte[] body)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        while (true)
        {
            if (stream.ReadAtLeast(header, 8, throwOnEndOfStream: false) < 8)
            {
                type = 0;
                body = [];
                return false;
            }
            var data = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(data);
            message.Write(data);
            if ((header[1] & 0x01) != 0)
            {
                type = header[0];
                body = message.ToArray();
                return true;
            }
        }
    }

    void Handle(byte type, byte[] body)
    {
        var reply = new TokenWriter();
        switch (type)
        {
            case Prelogin:
                // VERSION and ENCRYPTION = 2 (not supported), so the client never starts TLS.
                reply.Bytes([0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02]);
                break;
            case Login7:
                Login(body, reply);
                break;
            case Batch:
                Execute(Encoding.Unicode.GetString(body, HeadersLength(body), body.Length - HeadersLength(body)), [], reply);
                break;
            case Rpc:
                ExecuteRpc(body, reply);
                break;
            case TransactionManager:
                ManageTransaction(body, reply);
                break;
            // Only a DONE with the attention bit goes back and nothing is cancelled. Each request
            // has already run to its end before the next message is read, whereas SQL Server stops
            // the request that is still running.
            case Attention:
                reply.Done(DoneAttention, 0, 0);
                break;
            // Message types other than those above, such as bulk load, get error 50000 here,
            // whereas SQL Server accepts them.
            default:
                reply.Error(50000, $"TDS message type 0x{type:X2} is not supported by the stand-in");
                reply.Done(DoneError, 0, 0);
                break;
        }
        Send(reply.ToArray());
    }

    void Send(byte[] payload)
    {
        const int packetSize = 4096;
        byte packetId = 1;
        int offset = 0;
        do
        {
            int length = Math.Min(packetSize - 8, payload.Length - offset);
            bool last = offset + length == payload.Length;
            var packet = new byte[length + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            // The session id bytes of the header stay zero, and every packet is at most 4096 bytes
            // whatever size the client asked for in LOGIN7. SQL Server sends the session's id and
            // uses the negotiated packet size.
            packet[6] = packetId++;
            Array.Copy(payload, offset, packet, 8, length);
            stream.Write(packet);
            offset += length;
        } while (offset < payload.Length);
    }

    static int HeadersLength(byte[] body) => BitConverter.ToInt32(body, 0);

    void Login(byte[] body, TokenWriter reply)
    {
        string Field(int position) =>
            Encoding.Unicode.GetString(body, BitConverter.ToUInt16(body, position), BitConverter.ToUInt16(body, position + 2) * 2);

        string user = Field(40), database = Field(68);
        // LOGIN7 sends the password with each byte's nibbles swapped and XORed with 0xA5.
        var password = new byte[BitConverter.ToUInt16(body, 46) * 2];
        Array.Copy(body, BitConverter.ToUInt16(body, 44), password, 0, password.Length);
        for (int i = 0; i < password.Length; i++)
        {
            int b = password[i] ^ 0xA5;
            password[i] = (byte)((b << 4 | b >> 4) & 0xFF);
        }
        var settings = new NpgsqlConnectionStringBuilder
        {
            Host = postgresHost,
            Port = postgresPort,
            Username = user,
            Password = Encoding.Unicode.GetString(password),
            Database = database,
            Pooling = false,
            // SQL Server's default language reads dates as month/day/year.
            Options = "-c DateStyle=ISO,MDY",
        };
        try
        {
            postgres = new NpgsqlConnection(settings.ConnectionString);
            postgres.Open();
        }
        catch (Exception e) when (e is NpgsqlException or ArgumentException)
        {
            reply.Error(18456, $"Login failed for user '{user}'. {e.Message}", 14);
            reply.Done(DoneError, 0, 0);
            return;
        }
        var progName = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        reply.Byte(0xAD);
        reply.UShort((ushort)(10 + progName.Length));
        reply.Bytes([0x01, 0x74, 0x00, 0x00, 0x04, (byte)(progName.Length / 2)]);
        reply.Bytes(progName);
        reply.Bytes([15, 0, 0x07, 0xD0]);
        reply.EnvChange(7, Collation, []);
        reply.Done(0, 0, 0);
    }

    void ExecuteRpc(byte[] body, TokenWriter reply)
    {
        int p = HeadersLength(body);
        ushort nameLength = BitConverter.ToUInt16(body, p);
        p += 2;
        bool executeSql = nameLength == 0xFFFF
            ? BitConverter.ToUInt16(body, p) == 10
            : Encoding.Unicode.GetString(body, p, nameLength * 2).Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
        p += (nameLength == 0xFFFF ? 2 : nameLength * 2) + 2;
        var names = new List<string>();
        var values = new List<string?>();
        try
        {
            while (p < body.Length)
            {
                names.Add(Encoding.Unicode.GetString(body, p + 1, body[p] * 2));
                p += 1 + body[p] * 2 + 1;
                values.Add(ReadValue(body, ref p));
            }
            // Only sp_executesql runs. SQL Server runs any stored procedure, named or given by id.
            if (!executeSql || values.Count < 1)
            {
                throw new NotSupportedException("the stand-in runs only sp_executesql");
            }
        }
        catch (NotSupportedException e)
        {
            reply.Error(50000, e.Message);
            reply.Done(DoneError, 0, 0);
            return;
        }
        // Values after @stmt and @params are named, or follow the order of the @params declaration.
        var declared = values.Count > 1 ? Regex.Matches(values[1] ?? "", @"@[\w@#$]+").Select(m => m.Value).ToList() : [];
        var parameters = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
        for (int i = 2; i < values.Count; i++)
        {
            parameters[names[i].Length > 0 ? names[i] : declared[i - 2]] = values[i];
        }
        Execute(values[0] ?? "", parameters, reply);
    }

    static string? ReadValue(byte[] body, ref int p)
    {
        byte type = body[p++];
        switch (type)
        {
            case 0xE7 or 0xEF or 0xA7 or 0xAF:
                {
                    ushort maxLength = BitConverter.ToUInt16(body, p);
                    p += 2 + 5;
                    Encoding encoding = type is 0xE7 or 0xEF ? Encoding.Unicode : Encoding.Latin1;
                    if (maxLength == 0xFFFF)
                    {
                        // PLP: total length, then chunks each with its length, closed by a zero length.
                        bool isNull = BitConverter.ToUInt64(body, p) == ulong.MaxValue;
                        p += 8;
                        var data = new MemoryStream();
                        for (int chunk; !isNull && (chunk = BitConverter.ToInt32(body, p)) != 0; p += chunk)
                        {
                            p += 4;
                            data.Write(body, p, chunk);
                        }
                        p += isNull ? 0 : 4;
                        return isNull ? null : encoding.GetString(data.ToArray());
                    }
                    ushort length = BitConverter.ToUInt16(body, p);
                    p += 2;
                    if (length == 0xFFFF)
                    {
                        return null;
                    }
                    p += length;
                    return encoding.GetString(body, p - length, length);
                }
            case 0x63:
                {
                    int length = BitConverter.ToInt32(body, p + 4 + 5);
                    p += 4 + 5 + 4;
                    if (length < 0)
                    {
                        return null;
                    }
                    p += length;
                    return Encoding.Unicode.GetString(body, p - length, length);
                }
            case 0x26:
                {
                    int length = body[p + 1];
                    p += 2 + length;
                    return length switch
                    {
                        0 => null,
                        1 => body[p - 1].ToString(CultureInfo.InvariantCulture),
                        2 => BitConverter.ToInt16(body, p - 2).ToString(CultureInfo.InvariantCulture),
                        4 => BitConverter.ToInt32(body, p - 4).ToString(CultureInfo.InvariantCulture),
                        _ => BitConverter.ToInt64(body, p - 8).ToString(CultureInfo.InvariantCulture),
                    };
                }
            default:
                // Parameters of types other than (N)VARCHAR, (N)CHAR, NTEXT and INTN are refused
                // here. SQL Server accepts all of its types.
                throw new NotSupportedException($"parameter type 0x{type:X2} is not supported by the stand-in");
        }
    }

    void ManageTransaction(byte[] body, TokenWriter reply)
    {
        ushort request = BitConverter.ToUInt16(body, HeadersLength(body));
        // Only begin (5), commit (7) and rollback (8) are handled, and the isolation level and
        // name sent with begin are ignored. SQL Server also handles save points and distributed
        // transaction requests.
        if (request == 5)
        {
            transaction = postgres!.BeginTransaction();
            reply.EnvChange(8, BitConverter.GetBytes(++transactionId), []);
        }
        else if (request is 7 or 8)
        {
            if (request == 7)
            {
                transaction?.Commit();
            }
            else
            {
                transaction?.Rollback();
            }
            transaction?.Dispose();
            transaction = null;
            reply.EnvChange((byte)(request == 7 ? 9 : 10), [], BitConverter.GetBytes(transactionId));
        }
        else
        {
            reply.Error(50000, $"transaction request {request} is not supported by the stand-in");
            reply.Done(DoneError, 0, 0);
            return;
        }
        reply.Done(0, 0, 0);
    }

    void Execute(string sql, Dictionary<string, string?> parameters, TokenWriter reply)
    {
        var used = new List<string>();
        var text = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c is '\'' or '"')
            {
                int end = sql.IndexOf(c, i + 1);
                end = end < 0 ? sql.Length - 1 : end;
                text.Append(sql, i, end - i + 1);
                i = end;
                continue;
            }
            if (c == '@')
            {
                int end = i + 1;
                while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_'))
                {
                    end++;
                }
                string name = sql[i..end];
                if (parameters.ContainsKey(name))
                {
                    int index = used.FindIndex(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        used.Add(name);
                        index = used.Count - 1;
                    }
                    text.Append('$').Append(index + 1);
                    i = end - 1;
                    continue;
                }
            }
            text.Append(c);
        }

        using var command = new NpgsqlCommand(text.ToString(), postgres, transaction);
        foreach (string name in used)
        {
            command.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = (object?)parameters[name] ?? DBNull.Value });
        }
        try
        {
            using NpgsqlDataReader reader = command.ExecuteReader();
            if (reader.FieldCount == 0)
            {
                reply.Done(reader.RecordsAffected < 0 ? (ushort)0 : DoneCount, 0xC3, Math.Max(0, reader.RecordsAffected));
                return;
            }
            // Only the first result set is read and sent. SQL Server sends one result set for each
            // statement of a batch.
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            var columns = Enumerable.Range(0, reader.FieldCount)
                .Select(i => Column.For(reader.GetName(i), reader.GetFieldType(i), rows.Select(r => r[i])))
                .ToList();
            reply.ColumnMetadata(columns);
            foreach (object[] row in rows)
            {
                reply.Byte(0xD1);
                for (int i = 0; i < columns.Count; i++)
                {
                    columns[i].WriteValue(reply, row[i]);
                }
            }
            reply.Done(DoneCount, 0xC1, rows.Count);
        }
        catch (PostgresException e)
        {
            // Every PostgreSQL error goes out as number 50000, not the number SQL Server would
            // raise for the same fault.
            reply.Error(50000, e.Message);
            reply.Done(DoneError, 0, 0);
        }
    }
}

/// <summary>How one PostgreSQL result column goes out as a TDS type.</summary>
sealed class Column
{
    public required string Name;
    public byte Type;
    public byte Size;
    public byte Scale;

    /// <summary>
    /// Types outside this list, such as byte arrays or GUIDs, go out as text, where SQL Server
    /// would send the column's own type. Decimals always go with precision 38.
    /// </summary>
    public static Column For(string name, Type type, IEnumerable<object> values) => type switch
    {
        _ when type == typeof(short) => new Column { Name = name, Type = 0x26, Size = 2 },
        _ when type == typeof(int) => new Column { Name = name, Type = 0x26, Size = 4 },
        _ when type == typeof(long) => new Column { Name = name, Type = 0x26, Size = 8 },
        _ when type == typeof(bool) => new Column { Name = name, Type = 0x68, Size = 1 },
        _ when type == typeof(float) => new Column { Name = name, Type = 0x6D, Size = 4 },
        _ when type == typeof(double) => new Column { Name = name, Type = 0x6D, Size = 8 },
        // NUMERIC(38, s), where s is the largest scale among the column's values.
        _ when type == typeof(decimal) => new Column { Name = name, Type = 0x6C, Size = 17, Scale = values.OfType<decimal>().Select(d => d.Scale).DefaultIfEmpty((byte)0).Max() },
        _ when type == typeof(DateTime) => new Column { Name = name, Type = 0x6F, Size = 8 },
        // Anything else goes as NVARCHAR(MAX) text.
        _ => new Column { Name = name, Type = 0xE7 },
    };

    public void WriteTypeInfo(TokenWriter writer)
    {
        writer.Byte(Type);
        if (Type == 0xE7)
        {
            writer.UShort(0xFFFF);
            writer.Bytes(TdsSession.Collation);
            return;
        }
        writer.Byte(Size);
        if (Type == 0x6C)
        {
            writer.Bytes([38, Scale]);
        }
    }

    public void WriteValue(TokenWriter writer, object value)
    {
        if (Type == 0xE7)
        {
            if (value is DBNull)
            {
                writer.ULong(ulong.MaxValue);
                return;
            }
            byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture) ?? "");
            writer.ULong((ulong)text.Length);
            if (text.Length > 0)
            {
                writer.UInt((uint)text.Length);
                writer.Bytes(text);
            }
            writer.UInt(0);
            return;
        }
        if (value is DBNull)
        {
            writer.Byte(0);
            return;
        }
        writer.Byte(Size);
        switch (value)
        {
            case short v: writer.Bytes(BitConverter.GetBytes(v)); break;
            case int v: writer.Bytes(BitConverter.GetBytes(v)); break;
            case long v: writer.Bytes(BitConverter.GetBytes(v)); break;
            case bool v: writer.Byte((byte)(v ? 1 : 0)); break;
            case float v: writer.Bytes(BitConverter.GetBytes(v)); break;
            case double v: writer.Bytes(BitConverter.GetBytes(v)); break;
            case decimal v:
                {
                    // NUMERIC: a sign byte, then the value times 10^scale as a 16-byte integer.
                    decimal magnitude = Math.Abs(v);
                    for (int i = 0; i < Scale; i++)
                    {
                        magnitude *= 10;
                    }
                    var digits = new byte[16];
                    byte[] integer = new BigInteger(magnitude).ToByteArray();
                    Array.Copy(integer, digits, Math.Min(16, integer.Length));
                    writer.Byte((byte)(v < 0 ? 0 : 1));
                    writer.Bytes(digits);
                    break;
                }
            case DateTime v:
                {
                    // DATETIME: days since 1900-01-01, then the time of day in 1/300 seconds.
                    writer.Bytes(BitConverter.GetBytes((int)(v.Date - new DateTime(1900, 1, 1)).TotalDays));
                    writer.Bytes(BitConverter.GetBytes((uint)Math.Min(25919999, Math.Round(v.TimeOfDay.TotalMilliseconds * 0.3))));
                    break;
                }
        }
    }
}

/// <summary>Builds the tokens of one reply, little-endian as TDS wants them.</summary>
sealed class TokenWriter
{
    readonly MemoryStream buffer = new();

    public byte[] ToArray() => buffer.ToArray();
    public void Byte(byte value) => buffer.WriteByte(value);
    public void Bytes(byte[] value) => buffer.Write(value);
    public void UShort(ushort value) => Bytes(BitConverter.GetBytes(value));
    public void UInt(uint value) => Bytes(BitConverter.GetBytes(value));
    public void ULong(ulong value) => Bytes(BitConverter.GetBytes(value));

    void BVarChar(string value)
    {
        Byte((byte)value.Length);
        Bytes(Encoding.Unicode.GetBytes(value));
    }

    public void ColumnMetadata(List<Column> columns)
    {
        Byte(0x81);
        UShort((ushort)columns.Count);
        foreach (Column column in columns)
        {
            UInt(0);
            // fNullable and updatable, so DataSet.Load neither rejects nulls nor makes the column read-only.
            UShort(0x0009);
            column.WriteTypeInfo(this);
            BVarChar(column.Name);
        }
    }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        Byte(0xE3);
        UShort((ushort)(3 + newValue.Length + oldValue.Length));
        Bytes([type, (byte)newValue.Length]);
        Bytes(newValue);
        Byte((byte)oldValue.Length);
        Bytes(oldValue);
    }

    public void Error(int number, string message, byte severity = 16)
    {
        byte[] text = Encoding.Unicode.GetBytes(message);
        byte[] server = Encoding.Unicode.GetBytes("SqlServer");
        Byte(0xAA);
        UShort((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4));
        Bytes(BitConverter.GetBytes(number));
        Bytes([1, severity]);
        UShort((ushort)message.Length);
        Bytes(text);
        BVarChar("SqlServer");
        Byte(0);
        UInt(1);
    }

    public void Done(ushort status, ushort command, long rowCount)
    {
        Byte(0xFD);
        UShort(status);
        UShort(command);
        ULong((ulong)rowCount);
    }
}
