// Part of CloudStandIn, the loopback stand-in for the vendor's cloud (see Program.cs): the sign-in
// of the account's storage. It holds only the accounts that a test's or a try's own set-up writes
// into <data>/accounts.txt (a line an account: login, tab, password, tab, account id); nothing
// here creates one.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace CloudStandIn
{
	internal static class Accounts
	{
		/// <summary>
		/// The account id of the request's HTTP Basic login and password; null when it gives none.
		/// A login or password that no account has is refused.
		/// </summary>
		public static string SignIn(string dataFolder, HttpListenerRequest request, out string refusal)
		{
			refusal = null;
			string header = request.Headers["Authorization"];
			if (string.IsNullOrEmpty(header) || !header.StartsWith("Basic "))
				return null;
			string[] credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(new[] { ':' }, 2);
			string file = Path.Combine(dataFolder, "accounts.txt");
			string[] account = (File.Exists(file) ? File.ReadAllLines(file) : new string[0])
				.Select(x => x.Split('\t')).FirstOrDefault(x => x.Length >= 3 && x[0] == credentials[0] && x[1] == credentials.Last());
			if (account == null)
			{
				refusal = "The login or password is incorrect.";
				Console.WriteLine("Sign-in refused: {0}", credentials[0]);
				return null;
			}
			return account[2].Trim();
		}

		/// <summary>
		/// The first byte of a "Range: bytes=n-" header, else 0.
		/// </summary>
		public static int RangeStart(HttpListenerRequest request)
		{
			string range = request.Headers["Range"];
			int from;
			return range != null && range.StartsWith("bytes=") && int.TryParse(range.Substring(6).TrimEnd('-'), out from) ? from : 0;
		}
	}
}
