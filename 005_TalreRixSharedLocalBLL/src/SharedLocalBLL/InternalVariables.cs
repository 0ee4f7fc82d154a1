namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// The GUI's internal switches, read from the user's registry key.
	/// </summary>
	public class InternalVariables
	{
		/// <summary>
		/// Passwords and passphrases are shown in plain text; off unless set.
		/// </summary>
		public bool ShowPasswords
		{
			get
			{
				using (var key = RegistryWorker.Instance.GetRegistryKeyForUser())
					return RegistryWorker.Instance.GetBoolValue(key, "ShowPasswords", false);
			}
		}
	}
}
