// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): one client
// connection. PRELOGIN is answered with 'encryption not supported', so no TLS follows (the client
// needs Encrypt=false); LOGIN7 is checked against the SQL login of the command line (a wrong one
// gets error 18456) and answered with the database, collation (type 7), language and packet size
// ENVCHANGEs and a LOGINACK of TDS 7.4; SQLBatch and RPC requests (both after a 22-byte ALL_HEADERS
// block) are run by a BatchExecutor and answered with row sets, INFO/ERROR tokens and DONE tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
	internal class TdsConnection
	{
		private const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, TabularResult = 0x04;

		private readonly TcpClient _Client;
		private readonly Stream _Stream;
		private readonly Instance _Instance;
		private readonly int _Spid;
		private readonly Session _Session = new Session();
		private readonly BatchExecutor _Executor;
		private int _PacketSize = 4096;
		private string _LoginDatabase = "master";

		public TdsConnection(TcpClient client, Instance instance, int spid)
		{
			_Client = client;
			_Stream = client.GetStream();
			_Instance = instance;
			_Spid = spid;
			_Executor = new BatchExecutor(instance, _Session, spid);
		}

		public void Run()
		{
			try
			{
				byte type, status;
				byte[] payload;
				while (ReadMessage(out type, out status, out payload))
				{
					if ((status & 0x18) != 0) _Session.Reset(_LoginDatabase);
					try
					{
						if (!Handle(type, payload)) return;
					}
					catch (Exception exc) when (!(exc is IOException))
					{
						// a fault of the stand-in itself: the client gets it as an error and the connection stays
						Console.WriteLine("spid {0} failed: {1}", _Spid, exc);
						SendError(new SqlError(50000, 16, 1, 1, "SqlServerStandIn failed: " + exc.Message));
					}
				}
			}
			catch (IOException)
			{
			}
			finally
			{
				_Client.Close();
			}
		}

		/// <summary>Answers one request; false when the connection is to close (a refused login).</summary>
		private bool Handle(byte type, byte[] payload)
		{
			switch (type)
			{
				case PreLogin:
					Send(PreLoginResponse());
					break;
				case Login7:
					return HandleLogin(payload);
				case SqlBatch:
					string text = Encoding.Unicode.GetString(payload, HeadersLength(payload), payload.Length - HeadersLength(payload));
					Trace("batch", text);
					Send(Results(_Executor.ExecuteScript(text, null), false));
					break;
				case Rpc:
					Send(HandleRpc(payload));
					break;
				case Attention:
					var response = new TdsResponse(_Instance.ServerName);
					response.DoneToken(TdsResponse.Done, TdsResponse.DoneAttention, 0, 0);
					Send(response.ToArray());
					break;
				default:
					SendError(new SqlError(50000, 16, 1, 1, string.Format("SqlServerStandIn does not handle TDS packets of type 0x{0:X2}.", type)));
					break;
			}
			return true;
		}

		private void SendError(SqlError error)
		{
			Send(Results(new List<StatementResult> { new StatementResult { Error = error } }, false));
		}

		private byte[] PreLoginResponse()
		{
			Version v = _Instance.Version;
			var data = new List<byte>();
			var options = new List<byte>();
			// VERSION, ENCRYPTION = 2 (not supported), INSTOPT = 0 (instance matches), THREADID (empty), MARS = 0
			byte[][] values =
			{
				new[] { (byte)v.Major, (byte)v.Minor, (byte)(v.Build >> 8), (byte)v.Build, (byte)0, (byte)0 },
				new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 }
			};
			int offset = values.Length * 5 + 1;
			for (int i = 0; i < values.Length; i++)
			{
				options.AddRange(new[] { (byte)i, (byte)(offset >> 8), (byte)offset, (byte)(values[i].Length >> 8), (byte)values[i].Length });
				data.AddRange(values[i]);
				offset += values[i].Length;
			}
			options.Add(0xFF);
			return options.Concat(data).ToArray();
		}

		private bool HandleLogin(byte[] p)
		{
			uint tdsVersion = Math.Min(BitConverter.ToUInt32(p, 4), 0x74000004u);
			int packetSize = BitConverter.ToInt32(p, 8);
			bool integrated = (p[25] & 0x80) != 0 || BitConverter.ToUInt16(p, 80) > 0;
			string user = LoginString(p, 40, false);
			string password = LoginString(p, 44, true);
			string database = LoginString(p, 68, false);
			Trace("login", user + (database.Length > 0 ? " to " + database : ""));

			var response = new TdsResponse(_Instance.ServerName);
			SqlError refusal = null;
			if (integrated)
				refusal = new SqlError(18452, 14, 1, 1, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.");
			else if (!user.Equals(_Instance.Login, StringComparison.OrdinalIgnoreCase) || password != _Instance.Password)
				refusal = new SqlError(18456, 14, 1, 1, string.Format("Login failed for user '{0}'.", user));
			else if (database.Length > 0 && _Instance.FindDatabase(database) == null)
				refusal = new SqlError(4060, 11, 1, 1, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", database));
			if (refusal != null)
			{
				SendError(refusal);
				return false;
			}

			if (database.Length > 0) _LoginDatabase = _Instance.FindDatabase(database).Name;
			_Session.Reset(_LoginDatabase);
			response.EnvChange(1, _LoginDatabase, "master");
			response.Message(5701, 2, 0, string.Format("Changed database context to '{0}'.", _LoginDatabase), 1);
			response.EnvChangeCollation();
			response.EnvChange(2, "us_english", "");
			response.Message(5703, 1, 0, "Changed language setting to us_english.", 1);
			response.LoginAck(tdsVersion, _Instance.Version);
			response.EnvChange(4, packetSize.ToString(), _PacketSize.ToString());
			response.DoneToken(TdsResponse.Done, 0, 0, 0);
			Send(response.ToArray());
			_PacketSize = Math.Max(512, Math.Min(packetSize, 32767));
			return true;
		}

		private byte[] HandleRpc(byte[] payload)
		{
			List<RpcRequest> requests;
			var response = new TdsResponse(_Instance.ServerName);
			try
			{
				requests = RpcRequest.Parse(payload, HeadersLength(payload));
			}
			catch (SqlError error)
			{
				return Results(new List<StatementResult> { new StatementResult { Error = error } }, false);
			}
			for (int i = 0; i < requests.Count; i++)
			{
				RpcRequest request = requests[i];
				Trace("rpc", request.Name == "sp_executesql" && request.Parameters.Count > 0 ? request.Name + " " + request.Parameters[0].Value : request.Name);
				List<StatementResult> results;
				try
				{
					if (request.Name == "sp_executesql")
					{
						var parameters = request.Parameters.Skip(2).Where(a => a.Key != null)
							.ToDictionary(a => a.Key, a => a.Value, StringComparer.OrdinalIgnoreCase);
						results = _Executor.ExecuteScript(Convert.ToString(request.Parameters[0].Value), parameters);
					}
					else
					{
						lock (_Instance.Sync)
							results = _Executor.RunProcedure(request.Name, request.Parameters, 1);
					}
				}
				catch (SqlError error)
				{
					results = new List<StatementResult> { new StatementResult { Error = error } };
				}
				WriteResults(response, results, true, i == requests.Count - 1);
			}
			return response.ToArray();
		}

		private byte[] Results(List<StatementResult> results, bool inProcedure)
		{
			var response = new TdsResponse(_Instance.ServerName);
			WriteResults(response, results, inProcedure, true);
			return response.ToArray();
		}

		/// <summary>
		/// A batch's statements end with DONE, MORE on all but the last; a procedure's with DONEINPROC,
		/// then its RETURNSTATUS and DONEPROC. An error ends the list, with the ERROR flag set.
		/// </summary>
		private void WriteResults(TdsResponse response, List<StatementResult> results, bool inProcedure, bool final)
		{
			bool failed = false;
			for (int i = 0; i < results.Count; i++)
			{
				StatementResult r = results[i];
				bool more = inProcedure || i < results.Count - 1 || !final;
				foreach (KeyValuePair<int, string> message in r.Messages)
					response.Message(message.Key, 1, 0, message.Value, 1);
				ushort status = more ? TdsResponse.DoneMore : (ushort)0;
				if (r.Error != null)
				{
					response.Message(r.Error.Number, r.Error.State, r.Error.Class, r.Error.Message, r.Error.Line);
					status |= TdsResponse.DoneError;
					failed = true;
				}
				if (r.Columns != null) response.Table(r.Columns, r.Rows);
				if (r.RowCount.HasValue && !_Session.NoCount) status |= TdsResponse.DoneCount;
				response.DoneToken(inProcedure ? TdsResponse.DoneInProc : TdsResponse.Done, status, r.Command, r.RowCount ?? 0);
			}
			if (inProcedure)
			{
				if (!failed) response.ReturnStatus(0);
				response.DoneToken(TdsResponse.DoneProc, (ushort)((failed ? TdsResponse.DoneError : 0) | (final ? 0 : TdsResponse.DoneMore)), 0, 0);
			}
			else if (results.Count == 0)
				response.DoneToken(TdsResponse.Done, final ? (ushort)0 : TdsResponse.DoneMore, 0, 0);
		}

		/// <summary>The ALL_HEADERS block before a SQLBatch or RPC: its first 4 bytes hold its length (22 from this client).</summary>
		private static int HeadersLength(byte[] payload)
		{
			int length = payload.Length >= 4 ? BitConverter.ToInt32(payload, 0) : 0;
			return length >= 4 && length <= payload.Length ? length : 0;
		}

		/// <summary>A LOGIN7 field from its offset/length pair at 'at'; the password is unscrambled (XOR 0xA5, nibbles swapped).</summary>
		private static string LoginString(byte[] p, int at, bool password)
		{
			int offset = BitConverter.ToUInt16(p, at), length = 2 * BitConverter.ToUInt16(p, at + 2);
			var bytes = new byte[length];
			Array.Copy(p, offset, bytes, 0, length);
			if (password)
				for (int i = 0; i < bytes.Length; i++)
				{
					int b = bytes[i] ^ 0xA5;
					bytes[i] = (byte)(((b << 4) | (b >> 4)) & 0xFF);
				}
			return Encoding.Unicode.GetString(bytes);
		}

		private bool ReadMessage(out byte type, out byte status, out byte[] payload)
		{
			var message = new MemoryStream();
			type = 0;
			status = 0;
			payload = null;
			var header = new byte[8];
			bool first = true;
			while (true)
			{
				if (!ReadExactly(header)) return false;
				if (first)
				{
					type = header[0];
					status = header[1];
					first = false;
				}
				var body = new byte[((header[2] << 8) | header[3]) - 8];
				if (!ReadExactly(body)) return false;
				message.Write(body, 0, body.Length);
				if ((header[1] & 0x01) != 0) break;
			}
			payload = message.ToArray();
			return true;
		}

		private bool ReadExactly(byte[] buffer)
		{
			for (int read = 0; read < buffer.Length;)
			{
				int n = _Stream.Read(buffer, read, buffer.Length - read);
				if (n <= 0) return false;
				read += n;
			}
			return true;
		}

		/// <summary>Sends a response as tabular-result packets of the negotiated size, the last marked end of message.</summary>
		private void Send(byte[] data)
		{
			int offset = 0;
			byte packetId = 1;
			do
			{
				int n = Math.Min(_PacketSize - 8, data.Length - offset);
				bool last = offset + n >= data.Length;
				_Stream.Write(new[] { TabularResult, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8),
					(byte)(_Spid >> 8), (byte)_Spid, packetId++, (byte)0 }, 0, 8);
				_Stream.Write(data, offset, n);
				offset += n;
			}
			while (offset < data.Length);
			_Stream.Flush();
		}

		private void Trace(string what, string text)
		{
			text = text.Replace("\r", " ").Replace("\n", " ");
			Console.WriteLine("spid {0} {1}: {2}", _Spid, what, text.Length > 100 ? text.Substring(0, 100) + "..." : text);
		}
	}
}
