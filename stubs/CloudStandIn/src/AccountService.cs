// Part of CloudStandIn, the loopback stand-in for the vendor's cloud (see Program.cs): the
// user-management service's account operations, spoken as SOAP 1.1 the way the client proxy
// (005, UmsForAgent.AuthenticationService) sends them. Activation and registration are the
// licence: they are always refused; it holds no accounts, so it restores no password.
// Deactivation is answered done; the upgrade to the new storage servers is billing and answers
// unpaid; the storage regions are those listed in <data>/storages.txt (a line a region: id, tab,
// name), the one an agent chose (SetCurrentStorage, kept in <data>/chosen-storages.txt: agent, tab,
// id) or else the first selected, each with a test container of its own on this host (Program.cs).
// The public web service (PublicServiceForAgent.PublicService, same namespace) answers only
// GetAvailableStorages, the same regions.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CloudStandIn
{
	internal class AccountService
	{
		static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		static readonly XNamespace Tns = "http://tempuri.org/";
		static readonly string[] Operations = { "ActivateAgent", "RegisterAccount", "RestorePassword", "DeactivateAgent", "GetAvailableStorages", "SetCurrentStorage", "UpgradeToAzurePlan" };

		readonly string _StoragesFile;
		readonly string _ChoicesFile;

		public AccountService(string dataFolder)
		{
			_StoragesFile = Path.Combine(dataFolder, "storages.txt");
			_ChoicesFile = Path.Combine(dataFolder, "chosen-storages.txt");
		}

		public static bool Handles(string soapAction)
		{
			return Operations.Contains(Operation(soapAction));
		}

		static string Operation(string soapAction)
		{
			string action = soapAction.Trim('"');
			return action.StartsWith(Tns.NamespaceName) ? action.Substring(Tns.NamespaceName.Length) : action;
		}

		public string AnswerPublic(string soapAction, string body, string baseUrl, out bool fault)
		{
			if (Operation(soapAction) == "GetAvailableStorages")
				return Answer(soapAction, body, baseUrl, out fault);
			fault = true;
			return Fault("The stand-in does not answer " + soapAction);
		}

		/// <summary>
		/// A refused operation is a SOAP fault carrying the service's message.
		/// </summary>
		public string Answer(string soapAction, string body, string baseUrl, out bool fault)
		{
			string operation = Operation(soapAction);
			XElement request = XDocument.Parse(body).Root.Element(Soap + "Body").Element(Tns + operation);
			Console.WriteLine("{0}: component {1}", operation, (string)request.Element(Tns + "componentId"));
			fault = operation != "DeactivateAgent" && operation != "GetAvailableStorages" && operation != "SetCurrentStorage";
			switch (operation)
			{
				case "ActivateAgent":
				case "RegisterAccount":
					return Fault("The stand-in of the user-management service activates no agent and registers no account.");
				case "RestorePassword":
					return Fault(string.Format("No account is registered with the e-mail {0}.", (string)request.Element(Tns + "email")));
				case "UpgradeToAzurePlan":
					return Fault("The account has not paid for this plan: the payment was not received.");
				case "DeactivateAgent":
					return Envelope(new XElement(Tns + "DeactivateAgentResponse"));
				case "SetCurrentStorage":
					lock (_ChoicesFile)
						File.WriteAllLines(_ChoicesFile, Choices().Where(x => x[0] != (string)request.Element(Tns + "componentId"))
							.Select(x => string.Join("\t", x)).Concat(new[] { (string)request.Element(Tns + "componentId") + "\t" + (string)request.Element(Tns + "storageId") }));
					return Envelope(new XElement(Tns + "SetCurrentStorageResponse"));
				default:
					return Envelope(new XElement(Tns + "GetAvailableStoragesResponse", new XElement(Tns + "GetAvailableStoragesResult", Storages((string)request.Element(Tns + "componentId"), baseUrl))));
			}
		}

		XElement[] Storages(string agent, string baseUrl)
		{
			if (!File.Exists(_StoragesFile))
				return new XElement[0];
			var regions = File.ReadAllLines(_StoragesFile).Select(x => x.Split('\t')).Where(x => x.Length >= 2).ToArray();
			var choice = Choices().FirstOrDefault(x => x[0] == agent);
			string selected = choice != null ? choice[1] : regions.Select(x => x[0].Trim()).FirstOrDefault();
			return regions.Select(x => new XElement(Tns + "StorageInfo", new XElement(Tns + "Id", x[0].Trim()), new XElement(Tns + "Name", x[1].Trim()),
					new XElement(Tns + "UploadSpeed", 0), new XElement(Tns + "DownloadSpeed", 0), new XElement(Tns + "IsSelected", x[0].Trim() == selected),
					new XElement(Tns + "ServiceContainerUrl", baseUrl + "speedtest/" + x[0].Trim()), new XElement(Tns + "TestBlobName", "speedtest.bin")))
				.ToArray();
		}

		string[][] Choices()
		{
			return File.Exists(_ChoicesFile) ? File.ReadAllLines(_ChoicesFile).Select(x => x.Split('\t')).Where(x => x.Length == 2).ToArray() : new string[0][];
		}

		static string Envelope(XElement response)
		{
			return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", response)).ToString();
		}

		static string Fault(string message)
		{
			return Envelope(new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", message)));
		}
	}
}
