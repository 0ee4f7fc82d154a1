using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using TalreRix.CommonUtils;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Notifications;

namespace TalreRix.AgentBLL.Services.Notifications.Email
{
	/// <summary>
	/// Sends the agent's notification e-mails in the delivery mode of its e-mail settings: through
	/// the SMTP server they give; the vendor's notification service is not reached from here.
	/// </summary>
	public class SmtpClient
	{
		/// <summary>
		/// The values of TransEmailSettings.DeliveryMode.
		/// </summary>
		public static class EMailDeliveryMode
		{
			public const int UseCloudBackupServer = CloudStorageCommonDeliveryMode.Server;

			public const int UseOwnSmtpServer = CloudStorageCommonDeliveryMode.Smtp;
		}

		private readonly TransEmailSettings _Settings;

		public SmtpClient(TransEmailSettings settings)
		{
			_Settings = settings;
		}

		public void Send(IEnumerable<string> recipients, string subject, string body)
		{
			if (_Settings == null || _Settings.DeliveryMode != EMailDeliveryMode.UseOwnSmtpServer || string.IsNullOrEmpty(_Settings.SmtpSettings))
				throw new KnownException("The SQL Cloud Backup notification service cannot be reached.");
			var smtp = SmtpServerSettings.LoadFromXml(_Settings.SmtpSettings);
			using (var message = new MailMessage())
			using (var client = new System.Net.Mail.SmtpClient(smtp.Host, smtp.Port > 0 ? smtp.Port : 25))
			{
				message.From = new MailAddress(smtp.FromEmail, smtp.DisplayName);
				foreach (string email in recipients)
					message.To.Add(email);
				message.Subject = subject;
				message.Body = body;
				client.EnableSsl = smtp.UseSsl;
				if (smtp.AuthenticationRequired)
					client.Credentials = new NetworkCredential(smtp.Login, smtp.Password);
				client.Send(message);
			}
		}

		/// <summary>
		/// The addresses of a ';' or ','-separated list.
		/// </summary>
		public static List<string> SplitEmails(string emails)
		{
			var list = new List<string>();
			foreach (string email in (emails ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
				if (email.Trim().Length > 0)
					list.Add(email.Trim());
			return list;
		}
	}
}
