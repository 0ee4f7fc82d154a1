using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Writes tasks to XML and reads them back. With no error manager a text that can't be read
	/// throws; with one, the error goes to it and no task is read.
	/// </summary>
	public class XmlTaskWorker
	{
		/// <summary>
		/// What the queue keeps of a task beside what the task does.
		/// </summary>
		private static readonly string[] StateElements = { "Id", "RootTaskId", "Status", "ResultLogMessage", "DateStartedUtc", "DateFinishedUtc", "CurrentState" };

		private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<BaseTask>), new XmlRootAttribute("Tasks"));

		private readonly IErrorManager _ErrorManager;

		public XmlTaskWorker(IErrorManager errorManager)
		{
			_ErrorManager = errorManager;
		}

		/// <summary>
		/// withState keeps each task's place in the queue and its progress; without it, only what
		/// the tasks do is written.
		/// </summary>
		public string ToXml(List<BaseTask> tasks, bool withState)
		{
			var doc = new XmlDocument();
			using (var writer = doc.CreateNavigator().AppendChild())
				Serializer.Serialize(writer, tasks);
			if (!withState)
			{
				foreach (XmlNode task in doc.DocumentElement.ChildNodes)
					foreach (var name in StateElements)
					{
						var node = task[name];
						if (node != null)
							task.RemoveChild(node);
					}
			}
			return doc.OuterXml;
		}

		public List<BaseTask> ReadTasks(string xml)
		{
			if (string.IsNullOrEmpty(xml))
				return new List<BaseTask>();
			try
			{
				using (var reader = new StringReader(xml))
					return (List<BaseTask>)Serializer.Deserialize(reader);
			}
			catch (InvalidOperationException ex)
			{
				if (_ErrorManager == null)
					throw;
				_ErrorManager.AddError(ex);
				return new List<BaseTask>();
			}
		}
	}
}
