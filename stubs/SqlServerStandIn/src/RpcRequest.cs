// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): one call of an
// RPC request (a SqlCommand of CommandType.StoredProcedure, or sp_executesql for a parameterized
// query): the procedure's name or well-known id, and its parameters' names and values.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
	internal class RpcRequest
	{
		/// <summary>The procedures that a client names by id instead of by name (sp_cursor = 1 ... sp_unprepare = 15).</summary>
		private static readonly string[] WellKnownNames =
		{
			null, "sp_cursor", "sp_cursoropen", "sp_cursorprepare", "sp_cursorexecute", "sp_cursorprepexec",
			"sp_cursorunprepare", "sp_cursorfetch", "sp_cursoroption", "sp_cursorclose", "sp_executesql",
			"sp_prepare", "sp_execute", "sp_prepexec", "sp_prepexecrpc", "sp_unprepare"
		};

		public string Name;
		public readonly List<KeyValuePair<string, object>> Parameters = new List<KeyValuePair<string, object>>();

		public static List<RpcRequest> Parse(byte[] d, int p)
		{
			var requests = new List<RpcRequest>();
			while (p < d.Length)
			{
				var request = new RpcRequest();
				int nameLength = BitConverter.ToUInt16(d, p);
				p += 2;
				if (nameLength == 0xFFFF)
				{
					int id = BitConverter.ToUInt16(d, p);
					request.Name = id < WellKnownNames.Length ? WellKnownNames[id] : "#" + id;
					p += 2;
				}
				else
				{
					request.Name = Encoding.Unicode.GetString(d, p, 2 * nameLength);
					p += 2 * nameLength;
				}
				p += 2; // option flags
				while (p < d.Length && d[p] != 0xFF && d[p] != 0x80 && d[p] != 0xFE)
				{
					int length = d[p++];
					string name = Encoding.Unicode.GetString(d, p, 2 * length);
					p += 2 * length + 1; // name, status flags
					request.Parameters.Add(new KeyValuePair<string, object>(name.Length == 0 ? null : name, ReadValue(d, ref p)));
				}
				requests.Add(request);
				if (p < d.Length) p++;
			}
			return requests;
		}

		/// <summary>Reads a TYPE_INFO and the value after it.</summary>
		private static object ReadValue(byte[] d, ref int p)
		{
			byte type = d[p++];
			int length;
			switch (type)
			{
				case 0x1F: return null;
				case 0x30: return Fixed(d, ref p, 1, type);
				case 0x32: return Fixed(d, ref p, 1, type);
				case 0x34: return Fixed(d, ref p, 2, type);
				case 0x38: return Fixed(d, ref p, 4, type);
				case 0x7F: return Fixed(d, ref p, 8, type);
				case 0x3B: case 0x3A: case 0x7A: return Fixed(d, ref p, 4, type);
				case 0x3E: case 0x3D: case 0x3C: return Fixed(d, ref p, 8, type);
				case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
					p++; // max length
					length = d[p++];
					return length == 0 ? null : Fixed(d, ref p, length, type);
				case 0x6A: case 0x6C:
					byte scale = d[p + 2];
					p += 3;
					length = d[p++];
					if (length == 0) return null;
					var bits = new int[3];
					for (int i = 0; i < Math.Min(12, length - 1); i++) bits[i / 4] |= d[p + 1 + i] << (8 * (i % 4));
					var value = new decimal(bits[0], bits[1], bits[2], d[p] == 0, scale);
					p += length;
					return value;
				case 0x28: case 0x29: case 0x2A: case 0x2B:
					// Date (0x28), time, datetime2 and datetimeoffset parameters come back here as
					// their raw bytes, whereas SQL Server reads them as date and time values.
					if (type != 0x28) p++; // scale
					length = d[p++];
					return Bytes(d, ref p, length);
				case 0xA5: case 0xAD: case 0xA7: case 0xAF: case 0xE7: case 0xEF:
					int maxLength = BitConverter.ToUInt16(d, p);
					p += 2;
					bool text = type != 0xA5 && type != 0xAD;
					if (text) p += 5; // collation
					byte[] data;
					if (maxLength == 0xFFFF) data = ReadPlp(d, ref p);
					else
					{
						length = BitConverter.ToUInt16(d, p);
						p += 2;
						data = length == 0xFFFF ? null : Bytes(d, ref p, length);
					}
					if (data == null || !text) return data;
					return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.GetEncoding(28591).GetString(data);
			}
			// Any type not handled above raises error 8016, for example xml or a table-valued
			// parameter. SQL Server accepts both of these.
			throw new SqlError(8016, 16, 1, 1, string.Format("SqlServerStandIn does not read RPC parameters of TDS type 0x{0:X2}.", type));
		}

		private static object Fixed(byte[] d, ref int p, int length, byte type)
		{
			byte[] b = Bytes(d, ref p, length);
			bool isFloat = type == 0x3B || type == 0x3E || type == 0x6D;
			bool isDate = type == 0x3A || type == 0x3D || type == 0x6F;
			if (isFloat) return length == 4 ? (object)BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
			if (isDate && length == 8)
				return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(BitConverter.ToUInt32(b, 4) * 10 / 3.0);
			if (type == 0x24 && length == 16) return new Guid(b);
			if (type == 0x32 || type == 0x68) return b[0] != 0;
			switch (length)
			{
				case 1: return (int)b[0];
				case 2: return (int)BitConverter.ToInt16(b, 0);
				case 4: return BitConverter.ToInt32(b, 0);
				case 8: return BitConverter.ToInt64(b, 0);
			}
			return b;
		}

		private static byte[] Bytes(byte[] d, ref int p, int length)
		{
			var b = new byte[length];
			Array.Copy(d, p, b, 0, length);
			p += length;
			return b;
		}

		/// <summary>A partially length-prefixed value: total length, then chunks up to a zero-length one.</summary>
		private static byte[] ReadPlp(byte[] d, ref int p)
		{
			ulong total = BitConverter.ToUInt64(d, p);
			p += 8;
			if (total == ulong.MaxValue) return null;
			var data = new List<byte>();
			while (true)
			{
				int chunk = BitConverter.ToInt32(d, p);
				p += 4;
				if (chunk == 0) return data.ToArray();
				data.AddRange(Bytes(d, ref p, chunk));
			}
		}
	}
}
