using System.IO;
using System.Xml.Serialization;

namespace TalreRix.SharedLocalBLL.Utils
{
	/// <summary>
	/// An object as the XML text of XmlSerializer, and back.
	/// </summary>
	public static class XmlText
	{
		public static string ToXml<T>(T value)
		{
			using (var writer = new StringWriter())
			{
				new XmlSerializer(typeof(T)).Serialize(writer, value);
				return writer.ToString();
			}
		}

		public static T FromXml<T>(string xml)
		{
			using (var reader = new StringReader(xml))
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}
}
