/*
 * Reads attribute values and XPath-selected values from XML, using the caller's default when the
 * node, the attribute or the selected node is missing, or when the text does not convert. The int
 * and bool readers ask the string readers for a null default, so a missing value and bad text both
 * end in their own default.
 */
using System;
using System.Globalization;
using System.Xml;

namespace TalreRix.SharedLocalBLL.Workers
{
	/// <summary>
	/// Reads values out of XML with a default for what is missing or malformed.
	/// </summary>
	public static class XmlWorker
	{
		public static string GetAttributeString(XmlNode node, string name)
		{
			return GetAttributeString(node, name, string.Empty);
		}

		public static string GetAttributeString(XmlNode node, string name, string defaultValue)
		{
			// A null node gives the default, and so does one with no attribute collection, such as
			// a text node.
			var attribute = node == null || node.Attributes == null ? null : node.Attributes[name];
			return attribute == null ? defaultValue : attribute.Value;
		}

		public static int GetAttributeInt(XmlNode node, string name, int defaultValue)
		{
			return ToInt(GetAttributeString(node, name, null), defaultValue);
		}

		public static string GetXmlString(XmlNode root, string xpath, string defaultValue)
		{
			var node = root == null ? null : root.SelectSingleNode(xpath);
			// An element's Value is null, so its InnerText is used; an attribute or text node
			// gives its Value.
			return node == null ? defaultValue : node.Value ?? node.InnerText;
		}

		public static int GetXmlInt(XmlNode root, string xpath, int defaultValue)
		{
			return ToInt(GetXmlString(root, xpath, null), defaultValue);
		}

		public static bool GetXmlBool(XmlNode root, string xpath, bool defaultValue)
		{
			var text = GetXmlString(root, xpath, null);
			if (text == null) return defaultValue;
			try
			{
				// The text is trimmed and lower-cased first, so " TRUE " reads as true; any text
				// other than true, false, 1 or 0 gives the default.
				return XmlConvert.ToBoolean(text.Trim().ToLowerInvariant());
			}
			catch (FormatException)
			{
				return defaultValue;
			}
		}

		private static int ToInt(string text, int defaultValue)
		{
			int result;
			// Null, "12.5" and "1,000" all give the default; surrounding white space and a leading
			// sign are allowed.
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}
	}
}
