/*
 * Provides a fixed time zone catalogue and a small Win32 interop helper. TimeZoneInformation
 * parses an embedded XML table the first time GetSystemTimeZones is called. It caches the
 * resulting array in a static field and replaces the entry whose id is UTC with the shared Utc
 * instance. The list comes only from the XML text in this file, not from the operating system.
 * WinAPI exposes window-message constants, the SendMessage and RegisterApplicationRestart imports,
 * and BeginUpdate/EndUpdate. Those two suspend and resume a control's painting through
 * WM_SETREDRAW and must be called in matching pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using TalreRix.SharedLocalBLL.Workers;

namespace TalreRix.GuiTool.Utils
{
	/// <summary>
	/// Class holding information about a particular time zone
	/// </summary>
	public class TimeZoneInformation
	{
		/// <summary>
		/// ReadTimeZones parses this catalogue. Each TimeZone element has id, standardname and
		/// displayname attributes, and the elements run in nondecreasing UTC offset order with the
		/// offset at the start of each display name, for example (UTC+05:30) Chennai. Id and
		/// standard name usually match but not always: Israel Standard Time has standardname
		/// Jerusalem Standard Time, and UTC has Coordinated Universal Time. Each &amp;amp; is an
		/// XML escape that the parser turns into a single ampersand, so the name reads Pacific Time
		/// (US &amp; Canada). Any edit must keep the text well-formed XML, or LoadXml throws on
		/// first use.
		/// </summary>
		private const string S_XML_TIME_ZONES =
			"<TimeZones>" +
				"<TimeZone id=\"Dateline Standard Time\" standardname=\"Dateline Standard Time\" displayname=\"(UTC-12:00) International Date Line West\" />" +
				"<TimeZone id=\"UTC-11\" standardname=\"UTC-11\" displayname=\"(UTC-11:00) Coordinated Universal Time-11\" />" +
				"<TimeZone id=\"Hawaiian Standard Time\" standardname=\"Hawaiian Standard Time\" displayname=\"(UTC-10:00) Hawaii\" />" +
				"<TimeZone id=\"Alaskan Standard Time\" standardname=\"Alaskan Standard Time\" displayname=\"(UTC-09:00) Alaska\" />" +
				"<TimeZone id=\"Pacific Standard Time (Mexico)\" standardname=\"Pacific Standard Time (Mexico)\" displayname=\"(UTC-08:00) Baja California\" />" +
				"<TimeZone id=\"Pacific Standard Time\" standardname=\"Pacific Standard Time\" displayname=\"(UTC-08:00) Pacific Time (US &amp; Canada)\" />" +
				"<TimeZone id=\"US Mountain Standard Time\" standardname=\"US Mountain Standard Time\" displayname=\"(UTC-07:00) Arizona\" />" +
				"<TimeZone id=\"Mountain Standard Time (Mexico)\" standardname=\"Mountain Standard Time (Mexico)\" displayname=\"(UTC-07:00) Chihuahua, La Paz, Mazatlan\" />" +
				"<TimeZone id=\"Mountain Standard Time\" standardname=\"Mountain Standard Time\" displayname=\"(UTC-07:00) Mountain Time (US &amp; Canada)\" />" +
				"<TimeZone id=\"Central America Standard Time\" standardname=\"Central America Standard Time\" displayname=\"(UTC-06:00) Central America\" />" +
				"<TimeZone id=\"Central Standard Time\" standardname=\"Central Standard Time\" displayname=\"(UTC-06:00) Central Time (US &amp; Canada)\" />" +
				"<TimeZone id=\"Central Standard Time (Mexico)\" standardname=\"Central Standard Time (Mexico)\" displayname=\"(UTC-06:00) Guadalajara, Mexico City, Monterrey\" />" +
				"<TimeZone id=\"Canada Central Standard Time\" standardname=\"Canada Central Standard Time\" displayname=\"(UTC-06:00) Saskatchewan\" />" +
				"<TimeZone id=\"SA Pacific Standard Time\" standardname=\"SA Pacific Standard Time\" displayname=\"(UTC-05:00) Bogota, Lima, Quito\" />" +
				"<TimeZone id=\"Eastern Standard Time\" standardname=\"Eastern Standard Time\" displayname=\"(UTC-05:00) Eastern Time (US &amp; Canada)\" />" +
				"<TimeZone id=\"US Eastern Standard Time\" standardname=\"US Eastern Standard Time\" displayname=\"(UTC-05:00) Indiana (East)\" />" +
				"<TimeZone id=\"Venezuela Standard Time\" standardname=\"Venezuela Standard Time\" displayname=\"(UTC-04:30) Caracas\" />" +
				"<TimeZone id=\"Paraguay Standard Time\" standardname=\"Paraguay Standard Time\" displayname=\"(UTC-04:00) Asuncion\" />" +
				"<TimeZone id=\"Atlantic Standard Time\" standardname=\"Atlantic Standard Time\" displayname=\"(UTC-04:00) Atlantic Time (Canada)\" />" +
				"<TimeZone id=\"Central Brazilian Standard Time\" standardname=\"Central Brazilian Standard Time\" displayname=\"(UTC-04:00) Cuiaba\" />" +
				"<TimeZone id=\"SA Western Standard Time\" standardname=\"SA Western Standard Time\" displayname=\"(UTC-04:00) Georgetown, La Paz, Manaus, San Juan\" />" +
				"<TimeZone id=\"Pacific SA Standard Time\" standardname=\"Pacific SA Standard Time\" displayname=\"(UTC-04:00) Santiago\" />" +
				"<TimeZone id=\"Newfoundland Standard Time\" standardname=\"Newfoundland Standard Time\" displayname=\"(UTC-03:30) Newfoundland\" />" +
				"<TimeZone id=\"E. South America Standard Time\" standardname=\"E. South America Standard Time\" displayname=\"(UTC-03:00) Brasilia\" />" +
				"<TimeZone id=\"Argentina Standard Time\" standardname=\"Argentina Standard Time\" displayname=\"(UTC-03:00) Buenos Aires\" />" +
				"<TimeZone id=\"SA Eastern Standard Time\" standardname=\"SA Eastern Standard Time\" displayname=\"(UTC-03:00) Cayenne, Fortaleza\" />" +
				"<TimeZone id=\"Greenland Standard Time\" standardname=\"Greenland Standard Time\" displayname=\"(UTC-03:00) Greenland\" />" +
				"<TimeZone id=\"Montevideo Standard Time\" standardname=\"Montevideo Standard Time\" displayname=\"(UTC-03:00) Montevideo\" />" +
				"<TimeZone id=\"Bahia Standard Time\" standardname=\"Bahia Standard Time\" displayname=\"(UTC-03:00) Salvador\" />" +
				"<TimeZone id=\"UTC-02\" standardname=\"UTC-02\" displayname=\"(UTC-02:00) Coordinated Universal Time-02\" />" +
				"<TimeZone id=\"Mid-Atlantic Standard Time\" standardname=\"Mid-Atlantic Standard Time\" displayname=\"(UTC-02:00) Mid-Atlantic\" />" +
				"<TimeZone id=\"Azores Standard Time\" standardname=\"Azores Standard Time\" displayname=\"(UTC-01:00) Azores\" />" +
				"<TimeZone id=\"Cape Verde Standard Time\" standardname=\"Cape Verde Standard Time\" displayname=\"(UTC-01:00) Cape Verde Is.\" />" +
				"<TimeZone id=\"Morocco Standard Time\" standardname=\"Morocco Standard Time\" displayname=\"(UTC) Casablanca\" />" +
				"<TimeZone id=\"UTC\" standardname=\"Coordinated Universal Time\" displayname=\"(UTC) Coordinated Universal Time\" />" +
				"<TimeZone id=\"GMT Standard Time\" standardname=\"GMT Standard Time\" displayname=\"(UTC) Dublin, Edinburgh, Lisbon, London\" />" +
				"<TimeZone id=\"Greenwich Standard Time\" standardname=\"Greenwich Standard Time\" displayname=\"(UTC) Monrovia, Reykjavik\" />" +
				"<TimeZone id=\"W. Europe Standard Time\" standardname=\"W. Europe Standard Time\" displayname=\"(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna\" />" +
				"<TimeZone id=\"Central Europe Standard Time\" standardname=\"Central Europe Standard Time\" displayname=\"(UTC+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague\" />" +
				"<TimeZone id=\"Romance Standard Time\" standardname=\"Romance Standard Time\" displayname=\"(UTC+01:00) Brussels, Copenhagen, Madrid, Paris\" />" +
				"<TimeZone id=\"Central European Standard Time\" standardname=\"Central European Standard Time\" displayname=\"(UTC+01:00) Sarajevo, Skopje, Warsaw, Zagreb\" />" +
				"<TimeZone id=\"W. Central Africa Standard Time\" standardname=\"W. Central Africa Standard Time\" displayname=\"(UTC+01:00) West Central Africa\" />" +
				"<TimeZone id=\"Namibia Standard Time\" standardname=\"Namibia Standard Time\" displayname=\"(UTC+01:00) Windhoek\" />" +
				"<TimeZone id=\"Jordan Standard Time\" standardname=\"Jordan Standard Time\" displayname=\"(UTC+02:00) Amman\" />" +
				"<TimeZone id=\"GTB Standard Time\" standardname=\"GTB Standard Time\" displayname=\"(UTC+02:00) Athens, Bucharest\" />" +
				"<TimeZone id=\"Middle East Standard Time\" standardname=\"Middle East Standard Time\" displayname=\"(UTC+02:00) Beirut\" />" +
				"<TimeZone id=\"Egypt Standard Time\" standardname=\"Egypt Standard Time\" displayname=\"(UTC+02:00) Cairo\" />" +
				"<TimeZone id=\"Syria Standard Time\" standardname=\"Syria Standard Time\" displayname=\"(UTC+02:00) Damascus\" />" +
				"<TimeZone id=\"South Africa Standard Time\" standardname=\"South Africa Standard Time\" displayname=\"(UTC+02:00) Harare, Pretoria\" />" +
				"<TimeZone id=\"FLE Standard Time\" standardname=\"FLE Standard Time\" displayname=\"(UTC+02:00) Helsinki, Kyiv, Riga, Sofia, Tallinn, Vilnius\" />" +
				"<TimeZone id=\"Turkey Standard Time\" standardname=\"Turkey Standard Time\" displayname=\"(UTC+02:00) Istanbul\" />" +
				"<TimeZone id=\"Israel Standard Time\" standardname=\"Jerusalem Standard Time\" displayname=\"(UTC+02:00) Jerusalem\" />" +
				"<TimeZone id=\"E. Europe Standard Time\" standardname=\"E. Europe Standard Time\" displayname=\"(UTC+02:00) Nicosia\" />" +
				"<TimeZone id=\"Arabic Standard Time\" standardname=\"Arabic Standard Time\" displayname=\"(UTC+03:00) Baghdad\" />" +
				"<TimeZone id=\"Kaliningrad Standard Time\" standardname=\"Kaliningrad Standard Time\" displayname=\"(UTC+03:00) Kaliningrad, Minsk\" />" +
				"<TimeZone id=\"Arab Standard Time\" standardname=\"Arab Standard Time\" displayname=\"(UTC+03:00) Kuwait, Riyadh\" />" +
				"<TimeZone id=\"E. Africa Standard Time\" standardname=\"E. Africa Standard Time\" displayname=\"(UTC+03:00) Nairobi\" />" +
				"<TimeZone id=\"Iran Standard Time\" standardname=\"Iran Standard Time\" displayname=\"(UTC+03:30) Tehran\" />" +
				"<TimeZone id=\"Arabian Standard Time\" standardname=\"Arabian Standard Time\" displayname=\"(UTC+04:00) Abu Dhabi, Muscat\" />" +
				"<TimeZone id=\"Azerbaijan Standard Time\" standardname=\"Azerbaijan Standard Time\" displayname=\"(UTC+04:00) Baku\" />" +
				"<TimeZone id=\"Russian Standard Time\" standardname=\"Russian Standard Time\" displayname=\"(UTC+04:00) Moscow, St. Petersburg, Volgograd\" />" +
				"<TimeZone id=\"Mauritius Standard Time\" standardname=\"Mauritius Standard Time\" displayname=\"(UTC+04:00) Port Louis\" />" +
				"<TimeZone id=\"Georgian Standard Time\" standardname=\"Georgian Standard Time\" displayname=\"(UTC+04:00) Tbilisi\" />" +
				"<TimeZone id=\"Caucasus Standard Time\" standardname=\"Caucasus Standard Time\" displayname=\"(UTC+04:00) Yerevan\" />" +
				"<TimeZone id=\"Afghanistan Standard Time\" standardname=\"Afghanistan Standard Time\" displayname=\"(UTC+04:30) Kabul\" />" +
				"<TimeZone id=\"Pakistan Standard Time\" standardname=\"Pakistan Standard Time\" displayname=\"(UTC+05:00) Islamabad, Karachi\" />" +
				"<TimeZone id=\"West Asia Standard Time\" standardname=\"West Asia Standard Time\" displayname=\"(UTC+05:00) Tashkent\" />" +
				"<TimeZone id=\"India Standard Time\" standardname=\"India Standard Time\" displayname=\"(UTC+05:30) Chennai, Kolkata, Mumbai, New Delhi\" />" +
				"<TimeZone id=\"Sri Lanka Standard Time\" standardname=\"Sri Lanka Standard Time\" displayname=\"(UTC+05:30) Sri Jayawardenepura\" />" +
				"<TimeZone id=\"Nepal Standard Time\" standardname=\"Nepal Standard Time\" displayname=\"(UTC+05:45) Kathmandu\" />" +
				"<TimeZone id=\"Central Asia Standard Time\" standardname=\"Central Asia Standard Time\" displayname=\"(UTC+06:00) Astana\" />" +
				"<TimeZone id=\"Bangladesh Standard Time\" standardname=\"Bangladesh Standard Time\" displayname=\"(UTC+06:00) Dhaka\" />" +
				"<TimeZone id=\"Ekaterinburg Standard Time\" standardname=\"Ekaterinburg Standard Time\" displayname=\"(UTC+06:00) Ekaterinburg\" />" +
				"<TimeZone id=\"Myanmar Standard Time\" standardname=\"Myanmar Standard Time\" displayname=\"(UTC+06:30) Yangon (Rangoon)\" />" +
				"<TimeZone id=\"SE Asia Standard Time\" standardname=\"SE Asia Standard Time\" displayname=\"(UTC+07:00) Bangkok, Hanoi, Jakarta\" />" +
				"<TimeZone id=\"N. Central Asia Standard Time\" standardname=\"N. Central Asia Standard Time\" displayname=\"(UTC+07:00) Novosibirsk\" />" +
				"<TimeZone id=\"China Standard Time\" standardname=\"China Standard Time\" displayname=\"(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi\" />" +
				"<TimeZone id=\"North Asia Standard Time\" standardname=\"North Asia Standard Time\" displayname=\"(UTC+08:00) Krasnoyarsk\" />" +
				"<TimeZone id=\"Singapore Standard Time\" standardname=\"Malay Peninsula Standard Time\" displayname=\"(UTC+08:00) Kuala Lumpur, Singapore\" />" +
				"<TimeZone id=\"W. Australia Standard Time\" standardname=\"W. Australia Standard Time\" displayname=\"(UTC+08:00) Perth\" />" +
				"<TimeZone id=\"Taipei Standard Time\" standardname=\"Taipei Standard Time\" displayname=\"(UTC+08:00) Taipei\" />" +
				"<TimeZone id=\"Ulaanbaatar Standard Time\" standardname=\"Ulaanbaatar Standard Time\" displayname=\"(UTC+08:00) Ulaanbaatar\" />" +
				"<TimeZone id=\"North Asia East Standard Time\" standardname=\"North Asia East Standard Time\" displayname=\"(UTC+09:00) Irkutsk\" />" +
				"<TimeZone id=\"Tokyo Standard Time\" standardname=\"Tokyo Standard Time\" displayname=\"(UTC+09:00) Osaka, Sapporo, Tokyo\" />" +
				"<TimeZone id=\"Korea Standard Time\" standardname=\"Korea Standard Time\" displayname=\"(UTC+09:00) Seoul\" />" +
				"<TimeZone id=\"Cen. Australia Standard Time\" standardname=\"Cen. Australia Standard Time\" displayname=\"(UTC+09:30) Adelaide\" />" +
				"<TimeZone id=\"AUS Central Standard Time\" standardname=\"AUS Central Standard Time\" displayname=\"(UTC+09:30) Darwin\" />" +
				"<TimeZone id=\"E. Australia Standard Time\" standardname=\"E. Australia Standard Time\" displayname=\"(UTC+10:00) Brisbane\" />" +
				"<TimeZone id=\"AUS Eastern Standard Time\" standardname=\"AUS Eastern Standard Time\" displayname=\"(UTC+10:00) Canberra, Melbourne, Sydney\" />" +
				"<TimeZone id=\"West Pacific Standard Time\" standardname=\"West Pacific Standard Time\" displayname=\"(UTC+10:00) Guam, Port Moresby\" />" +
				"<TimeZone id=\"Tasmania Standard Time\" standardname=\"Tasmania Standard Time\" displayname=\"(UTC+10:00) Hobart\" />" +
				"<TimeZone id=\"Yakutsk Standard Time\" standardname=\"Yakutsk Standard Time\" displayname=\"(UTC+10:00) Yakutsk\" />" +
				"<TimeZone id=\"Central Pacific Standard Time\" standardname=\"Central Pacific Standard Time\" displayname=\"(UTC+11:00) Solomon Is., New Caledonia\" />" +
				"<TimeZone id=\"Vladivostok Standard Time\" standardname=\"Vladivostok Standard Time\" displayname=\"(UTC+11:00) Vladivostok\" />" +
				"<TimeZone id=\"New Zealand Standard Time\" standardname=\"New Zealand Standard Time\" displayname=\"(UTC+12:00) Auckland, Wellington\" />" +
				"<TimeZone id=\"UTC+12\" standardname=\"UTC+12\" displayname=\"(UTC+12:00) Coordinated Universal Time+12\" />" +
				"<TimeZone id=\"Fiji Standard Time\" standardname=\"Fiji Standard Time\" displayname=\"(UTC+12:00) Fiji\" />" +
				"<TimeZone id=\"Magadan Standard Time\" standardname=\"Magadan Standard Time\" displayname=\"(UTC+12:00) Magadan\" />" +
				"<TimeZone id=\"Kamchatka Standard Time\" standardname=\"Kamchatka Standard Time\" displayname=\"(UTC+12:00) Petropavlovsk-Kamchatsky - Old\" />" +
				"<TimeZone id=\"Tonga Standard Time\" standardname=\"Tonga Standard Time\" displayname=\"(UTC+13:00) Nuku'alofa\" />" +
				"<TimeZone id=\"Samoa Standard Time\" standardname=\"Samoa Standard Time\" displayname=\"(UTC+13:00) Samoa\" />" +
			"</TimeZones>";

		/// <summary>
		/// UTC time zone
		/// </summary>
		public static readonly TimeZoneInformation Utc = new TimeZoneInformation("UTC", "UTC", "UTC");

		/// <summary>
		/// Lazily filled cache shared by all callers. It stays null until the first
		/// GetSystemTimeZones call, which then returns the same array instance every time.
		/// Replacing an element of that array therefore changes what later callers receive.
		/// </summary>
		private static TimeZoneInformation[] _TimeZones;

		/// <summary>
		/// Read from the id attribute. ReadTimeZones compares it with UTC, ignoring case, to decide
		/// whether to reuse the shared Utc instance instead of a new object.
		/// </summary>
		public readonly string Id;
		/// <summary>
		/// Read from the standardname attribute and not always equal to Id; for example, Singapore
		/// Standard Time has the standard name Malay Peninsula Standard Time.
		/// </summary>
		public readonly string StandardName;
		/// <summary>
		/// Text meant for users, returned by ToString, so controls that format items with ToString
		/// show it.
		/// </summary>
		public readonly string DisplayName;

		/// <summary>
		/// Stores the three strings unchanged with no checks, so null or empty values are accepted
		/// as they are; the readonly fields cannot change afterwards.
		/// </summary>
		public TimeZoneInformation(string id, string standardName, string displayName)
		{
			this.Id = id;
			this.StandardName = standardName;
			this.DisplayName = displayName;
		}

		/// <summary>
		/// Returning DisplayName lets these objects be placed directly in UI lists. For the shared
		/// Utc instance this yields the short text UTC, not the XML entry's (UTC) Coordinated
		/// Universal Time.
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		/// Get all known time zones
		/// </summary>
		public static TimeZoneInformation[] GetSystemTimeZones()
		{
			// No lock guards this check, so concurrent first calls may each parse the XML. Their
			// arrays hold equal data, and whichever assignment lands last is kept.
			if (_TimeZones == null)
			{
				// If ReadTimeZones throws, the assignment never happens and the cache stays null,
				// so the next call tries to parse again.
				_TimeZones = ReadTimeZones();
			}

			return _TimeZones;
		}

		/// <summary>
		/// Builds the array in document order. It loads the constant XML, selects every TimeZone
		/// element under the root, and creates one object from each element's three attributes,
		/// substituting Utc for the UTC entry. Trace: the element with id Tokyo Standard Time
		/// becomes a new object whose DisplayName is (UTC+09:00) Osaka, Sapporo, Tokyo. The element
		/// with id UTC is replaced by Utc, whose three fields are all just UTC.
		/// </summary>
		private static TimeZoneInformation[] ReadTimeZones()
		{
			XmlDocument xmlDoc = new XmlDocument();
			// Throws XmlException if the constant is not well-formed; nothing here catches it, so
			// the exception reaches the caller of GetSystemTimeZones.
			xmlDoc.LoadXml(S_XML_TIME_ZONES);

			//All our time zone information usable with .NET
			XmlNodeList tzis = xmlDoc.SelectNodes("/TimeZones/TimeZone");

			var result = new List<TimeZoneInformation>();
			// Whether SelectNodes returns null or an empty list, an input with no matching
			// elements produces an empty array, not null.
			if (tzis != null)
			{
				foreach (XmlNode item in tzis)
				{
					// The attributes are passed in constructor order, id, standardname,
					// displayname, each read through XmlWorker.GetAttributeString. A fresh object
					// is built even for the UTC entry and then dropped when Utc is substituted
					// below.
					var newTziZone = new TimeZoneInformation(
						XmlWorker.GetAttributeString(item, "id"),
						XmlWorker.GetAttributeString(item, "standardname"),
						XmlWorker.GetAttributeString(item, "displayname")
					);

					//assume UTC size is clean
					if (String.Compare(newTziZone.Id, "UTC", true) == 0)
						result.Add(Utc);
					else
						result.Add(newTziZone);
				}
			}

			// GetSystemTimeZones stores this array and hands it out directly, so callers share one
			// instance rather than receiving copies.
			return result.ToArray();
		}
	}

	/// <summary>
	/// Static Win32 interop: message constants, SendMessage and RegisterApplicationRestart imports,
	/// and redraw suspension. Its public const values are compiled into the assemblies that use
	/// them, so changing one takes effect only after those assemblies are rebuilt.
	/// </summary>
	public class WinAPI
	{
		//Window message constants.
		public const int WM_SYSCOMMAND = 0x112;
		/// <summary>
		/// System-command codes carried in the wParam of WM_SYSCOMMAND. Win32 reserves the low four
		/// bits of that wParam, so a handler compares these codes after masking wParam with 0xFFF0.
		/// </summary>
		public const int SC_MINIMIZE = 0xF020;
		public const int SC_MAXIMIZE = 0xF030;
		public const int SC_RESTORE = 0xF120;
		/// <summary>
		/// Sent to top-level windows when a system colour setting changes.
		/// </summary>
		public const int WM_SYSCOLORCHANGE = 0x015;
		/// <summary>
		/// Sent once when a window leaves its move or resize loop, a point at which work held back
		/// during the drag can run.
		/// </summary>
		public const int WM_EXITSIZEMOVE = 0x232;

		/// <summary>
		/// Private because only SetRedraw sends it; a wParam of 0 stops the target window from
		/// painting and 1 lets it paint again.
		/// </summary>
		private const int WM_SETREDRAW = 0x000B;
		/// <summary>
		/// Written in decimal (0x11) unlike its neighbours; ENDSESSION_CLOSEAPP below is a bit
		/// tested in this message's lParam.
		/// </summary>
		public const int WM_QUERYENDSESSION = 17; //very first message on logout from OS
		/// <summary>
		/// Bit in the lParam of WM_QUERYENDSESSION, set when the application is asked to close
		/// while the session itself goes on. Other bits can be set alongside it, so test it with a
		/// bitwise AND rather than equality.
		/// </summary>
		public const int ENDSESSION_CLOSEAPP = 0x00000001;

		//Window procedures declarations.
		[System.Runtime.InteropServices.DllImport("User32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam,
			int lParam);

		/// <summary>
		/// Both SendMessage overloads block until the target window's procedure has handled the
		/// message, then return its result. This IntPtr form keeps pointer-sized arguments intact
		/// in 64-bit processes, where the int form above passes only 32-bit values.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int uMsg, IntPtr wParam,
			IntPtr lParam);

		/// <summary>
		/// Registers the command line Windows uses to relaunch this process after a crash, hang or
		/// restart-manager shutdown; dwFlags 0 allows all of these. The uint result is an HRESULT,
		/// with 0 meaning success. Windows only relaunches a process that has run for at least 60
		/// seconds.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public static extern uint RegisterApplicationRestart(string pszCommandline, int dwFlags);

		/// <summary>
		/// Turns off redrawing for the specified handle's control.
		/// </summary>
		/// <param name="handle">"Windows Handle" to the control for which to turn
		/// off redrawing.</param>
		public static void BeginUpdate(IntPtr handle)
		{
			// Sends WM_SETREDRAW with 0, so the control ignores painting until EndUpdate runs for
			// the same handle. Each BeginUpdate therefore needs a matching EndUpdate, best placed
			// in a finally block so an exception cannot leave the control unpainted.
			SetRedraw(handle, 0);
		}

		/// <summary>
		/// Turns on redrawing for the specified handle's control.
		/// </summary>
		/// <param name="handle">"Windows Handle" to the control for which to turn
		/// on redrawing.</param>
		public static void EndUpdate(IntPtr handle)
		{
			// Painting is allowed again, but WM_SETREDRAW does not itself repaint, so content
			// changed while suspended may stay stale until the control is invalidated. There is no
			// nesting count: an inner Begin/End pair turns painting back on before the outer
			// EndUpdate runs.
			SetRedraw(handle, 1);
		}

		/// <summary>
		/// Without user32 (Mono) redrawing is not suspended; the update still happens.
		/// </summary>
		private static void SetRedraw(IntPtr handle, int redraw)
		{
			// Only DllNotFoundException is absorbed, so where user32 cannot be loaded the call
			// quietly does nothing. Other failures, such as EntryPointNotFoundException, still
			// reach the caller. The value SendMessage returns is ignored.
			try
			{
				SendMessage(handle, WM_SETREDRAW, redraw, 0);
			}
			catch (DllNotFoundException)
			{
			}
		}

		/// <summary>
		/// Instances hold no state: every member is a constant or static, so creating one adds
		/// nothing beyond using the type name.
		/// </summary>
		public WinAPI()
		{
		}
	}
}
