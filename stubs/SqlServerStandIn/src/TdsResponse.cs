// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): writes the tokens
// of a TDS 7.4 response (ENVCHANGE, INFO/ERROR, LOGINACK, COLMETADATA, ROW, RETURNSTATUS, DONE*).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
	internal class TdsResponse
	{
		public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
		public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;

		/// <summary>SQL_Latin1_General_CP1_CI_AS: LCID 0x0409 with its flags, sort id 52.</summary>
		private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

		private readonly MemoryStream _Stream = new MemoryStream();
		private readonly BinaryWriter _Writer;
		private readonly string _ServerName;

		public TdsResponse(string serverName)
		{
			_Writer = new BinaryWriter(_Stream, Encoding.Unicode);
			_ServerName = serverName;
		}

		public byte[] ToArray()
		{
			_Writer.Flush();
			return _Stream.ToArray();
		}

		public void EnvChange(byte type, string newValue, string oldValue)
		{
			_Writer.Write((byte)0xE3);
			_Writer.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
			_Writer.Write(type);
			BVarChar(newValue);
			BVarChar(oldValue);
		}

		/// <summary>ENVCHANGE type 7: the SQL collation, which the client needs for nvarchar parameters.</summary>
		public void EnvChangeCollation()
		{
			_Writer.Write((byte)0xE3);
			_Writer.Write((ushort)(3 + Collation.Length));
			_Writer.Write((byte)7);
			_Writer.Write((byte)Collation.Length);
			_Writer.Write(Collation);
			_Writer.Write((byte)0);
		}

		/// <summary>An INFO (severity up to 10) or ERROR token.</summary>
		public void Message(int number, byte state, byte severity, string text, int line)
		{
			_Writer.Write(severity > 10 ? (byte)0xAA : (byte)0xAB);
			_Writer.Write((ushort)(4 + 1 + 1 + 2 + 2 * text.Length + 1 + 2 * _ServerName.Length + 1 + 4));
			_Writer.Write(number);
			_Writer.Write(state);
			_Writer.Write(severity);
			_Writer.Write((ushort)text.Length);
			_Writer.Write(Encoding.Unicode.GetBytes(text));
			BVarChar(_ServerName);
			// The procedure name is always empty here, whereas SQL Server names the procedure when
			// a message is raised inside one.
			BVarChar("");
			_Writer.Write(line);
		}

		/// <summary>LOGINACK: the TDS version as bytes (74 00 00 04 for 7.4) and the server's version.</summary>
		public void LoginAck(uint tdsVersion, Version version)
		{
			const string progName = "SqlServerStandIn";
			_Writer.Write((byte)0xAD);
			_Writer.Write((ushort)(1 + 4 + 1 + 2 * progName.Length + 4));
			_Writer.Write((byte)1);
			_Writer.Write(new[] { (byte)(tdsVersion >> 24), (byte)(tdsVersion >> 16), (byte)(tdsVersion >> 8), (byte)tdsVersion });
			BVarChar(progName);
			_Writer.Write(new[] { (byte)version.Major, (byte)version.Minor, (byte)(version.Build >> 8), (byte)version.Build });
		}

		/// <summary>
		/// COLMETADATA and ROW tokens. A column's type follows its values: int, bigint, bit, float,
		/// datetime, varbinary(max), nvarchar(4000), or nvarchar(max) when a value is longer.
		/// </summary>
		public void Table(string[] columns, List<object[]> rows)
		{
			// Each column's type comes from its first non-null value, not from a declared type. A
			// column that is all null is sent as int, and decimal or Guid values are sent as
			// nvarchar text, whereas SQL Server sends each column's declared type.
			var types = new byte[columns.Length];
			for (int c = 0; c < columns.Length; c++)
			{
				object sample = rows.Select(r => r[c]).FirstOrDefault(v => v != null);
				types[c] = sample == null || sample is int ? (byte)0x26 : sample is long ? (byte)0x7F : sample is bool ? (byte)0x68
					: sample is double || sample is float ? (byte)0x6D : sample is DateTime ? (byte)0x6F : sample is byte[] ? (byte)0xA5
					: rows.Any(r => r[c] != null && Text(r[c]).Length > 4000) ? (byte)0xFF : (byte)0xE7;
			}
			_Writer.Write((byte)0x81);
			_Writer.Write((ushort)columns.Length);
			for (int c = 0; c < columns.Length; c++)
			{
				_Writer.Write(0u);
				_Writer.Write((ushort)0x0001);
				switch (types[c])
				{
					case 0xE7: case 0xFF: case 0xA5:
						_Writer.Write(types[c] == 0xA5 ? (byte)0xA5 : (byte)0xE7);
						_Writer.Write(types[c] == 0xE7 ? (ushort)8000 : (ushort)0xFFFF);
						if (types[c] != 0xA5) _Writer.Write(Collation);
						break;
					default:
						_Writer.Write(types[c] == 0x7F ? (byte)0x26 : types[c]);
						_Writer.Write(FixedLength(types[c]));
						break;
				}
				BVarChar(columns[c]);
			}
			foreach (object[] row in rows)
			{
				_Writer.Write((byte)0xD1);
				for (int c = 0; c < columns.Length; c++)
					Value(types[c], row[c]);
			}
		}

		private static byte FixedLength(byte type)
		{
			return type == 0x26 ? (byte)4 : type == 0x68 ? (byte)1 : (byte)8;
		}

		private void Value(byte type, object value)
		{
			switch (type)
			{
				case 0xE7:
					if (value == null) { _Writer.Write((ushort)0xFFFF); return; }
					byte[] text = Encoding.Unicode.GetBytes(Text(value));
					_Writer.Write((ushort)text.Length);
					_Writer.Write(text);
					return;
				case 0xFF:
				case 0xA5:
					// a partially length-prefixed value: total length, one chunk, a zero-length chunk
					if (value == null) { _Writer.Write(ulong.MaxValue); return; }
					byte[] data = value as byte[] ?? Encoding.Unicode.GetBytes(Text(value));
					_Writer.Write((ulong)data.Length);
					if (data.Length > 0) { _Writer.Write(data.Length); _Writer.Write(data); }
					_Writer.Write(0);
					return;
			}
			if (value == null) { _Writer.Write((byte)0); return; }
			_Writer.Write(FixedLength(type));
			switch (type)
			{
				case 0x26: _Writer.Write(Convert.ToInt32(value)); break;
				case 0x7F: _Writer.Write(Convert.ToInt64(value)); break;
				case 0x68: _Writer.Write(Convert.ToBoolean(value)); break;
				case 0x6D: _Writer.Write(Convert.ToDouble(value)); break;
				case 0x6F:
					TimeSpan since = Convert.ToDateTime(value) - new DateTime(1900, 1, 1);
					_Writer.Write((int)Math.Floor(since.TotalDays));
					_Writer.Write((uint)Math.Round((since.TotalDays - Math.Floor(since.TotalDays)) * 86400 * 300));
					break;
			}
		}

		private static string Text(object value)
		{
			return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public void ReturnStatus(int value)
		{
			_Writer.Write((byte)0x79);
			_Writer.Write(value);
		}

		/// <summary>DONE, DONEPROC or DONEINPROC, with its 8-byte row count.</summary>
		public void DoneToken(byte token, ushort status, ushort command, long rowCount)
		{
			_Writer.Write(token);
			_Writer.Write(status);
			_Writer.Write(command);
			_Writer.Write(rowCount);
		}

		private void BVarChar(string value)
		{
			_Writer.Write((byte)value.Length);
			_Writer.Write(Encoding.Unicode.GetBytes(value));
		}
	}
}
