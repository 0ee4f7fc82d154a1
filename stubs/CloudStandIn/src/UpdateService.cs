// Part of CloudStandIn, the loopback stand-in for the vendor's cloud (see Program.cs): the
// user-management service's CheckUpdates operation, spoken as SOAP 1.1 the way the client proxy
// (005, UmsForAgent.AuthenticationService) sends it.
using System;
using System.Xml;
using System.Xml.Linq;

namespace CloudStandIn
{
	internal class UpdateService
	{
		static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		static readonly XNamespace Tns = "http://tempuri.org/";

		readonly PublishedVersions _Versions;
		readonly Version _MinUploadVersion;

		public UpdateService(PublishedVersions versions, Version minUploadVersion)
		{
			_Versions = versions;
			_MinUploadVersion = minUploadVersion;
		}

		/// <summary>
		/// Answers a SOAP request; an operation it does not know, or a request it cannot read,
		/// gets a SOAP fault.
		/// </summary>
		public string Answer(string soapAction, string body, string downloadBaseUrl, out bool fault)
		{
			fault = false;
			try
			{
				XElement request = XDocument.Parse(body).Root.Element(Soap + "Body").Element(Tns + "CheckUpdates");
				if (soapAction.Trim('"') != Tns.NamespaceName + "CheckUpdates" || request == null)
					throw new InvalidOperationException("The stand-in does not answer " + soapAction);
				XElement info = request.Element(Tns + "agentInfo");
				var callerVersion = Version.Parse(info.Element(Tns + "Version").Value);
				Console.WriteLine("CheckUpdates: component {0}, product {1}, version {2}, schedules {3}/{4}",
					(string)request.Element(Tns + "componentId"), (string)request.Element(Tns + "productId"), callerVersion,
					(string)info.Element(Tns + "ActiveSchedulesCount"), (string)info.Element(Tns + "SchedulesCount"));
				return Envelope(CheckUpdates(callerVersion, downloadBaseUrl));
			}
			catch (Exception exc)
			{
				fault = true;
				return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
					new XElement(Soap + "Body", new XElement(Soap + "Fault",
						new XElement("faultcode", "soap:Client"), new XElement("faultstring", exc.Message)))).ToString();
			}
		}

		/// <summary>
		/// The newest published version is offered; with none published, the caller's own version
		/// (so there is nothing to update). Revisions may be uploaded from the minimal upload
		/// version on.
		/// </summary>
		XElement CheckUpdates(Version callerVersion, string downloadBaseUrl)
		{
			Version newest = _Versions.Newest() ?? callerVersion;
			return new XElement(Tns + "CheckUpdatesResult",
				new XElement(Tns + "Type", "Success"),
				new XElement(Tns + "FailReason", "Unknown"),
				new XElement(Tns + "MinutesToWait", 0),
				new XElement(Tns + "NeedRetrieveDetails", false),
				new XElement(Tns + "VersionInfo",
					new XElement(Tns + "NewAgentVersion", newest.ToString()),
					new XElement(Tns + "NewAgentVersionURL", downloadBaseUrl + "updates/" + newest + ".zip"),
					new XElement(Tns + "NewAgentVersionBuildDate", XmlConvert.ToString(_Versions.BuildDate(newest), XmlDateTimeSerializationMode.RoundtripKind)),
					new XElement(Tns + "YourAgentVersionBuildDate", XmlConvert.ToString(_Versions.BuildDate(callerVersion), XmlDateTimeSerializationMode.RoundtripKind)),
					new XElement(Tns + "CanUploadRevisions", callerVersion >= _MinUploadVersion)));
		}

		static string Envelope(XElement result)
		{
			return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
				new XElement(Soap + "Body", new XElement(Tns + "CheckUpdatesResponse", result))).ToString();
		}
	}
}
