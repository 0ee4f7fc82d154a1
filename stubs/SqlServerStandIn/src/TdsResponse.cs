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

		/// <summary>COLMETADATA and ROW tokens; a column is int, bigint or nvarchar(4000) after its values.</summary>
		public void Table(string[] columns, List<object[]> rows)
		{
			var types = new byte[columns.Length];
			for (int c = 0; c < columns.Length; c++)
			{
				object sample = rows.Select(r => r[c]).FirstOrDefault(v => v != null);
				types[c] = sample is string ? (byte)0xE7 : sample is long ? (byte)8 : (byte)4;
			}
			_Writer.Write((byte)0x81);
			_Writer.Write((ushort)columns.Length);
			for (int c = 0; c < columns.Length; c++)
			{
				_Writer.Write(0u);
				_Writer.Write((ushort)0x0001);
				if (types[c] == 0xE7)
				{
					_Writer.Write((byte)0xE7);
					_Writer.Write((ushort)8000);
					_Writer.Write(Collation);
				}
				else
				{
					_Writer.Write((byte)0x26);
					_Writer.Write(types[c]);
				}
				BVarChar(columns[c]);
			}
			foreach (object[] row in rows)
			{
				_Writer.Write((byte)0xD1);
				for (int c = 0; c < columns.Length; c++)
				{
					object value = row[c];
					if (types[c] == 0xE7)
					{
						if (value == null) { _Writer.Write((ushort)0xFFFF); continue; }
						string text = Convert.ToString(value);
						if (text.Length > 4000) text = text.Substring(0, 4000);
						_Writer.Write((ushort)(2 * text.Length));
						_Writer.Write(Encoding.Unicode.GetBytes(text));
					}
					else if (value == null) _Writer.Write((byte)0);
					else if (types[c] == 8) { _Writer.Write((byte)8); _Writer.Write(Convert.ToInt64(value)); }
					else { _Writer.Write((byte)4); _Writer.Write(Convert.ToInt32(value)); }
				}
			}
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
