/*
 * Wizard page that registers a new account and activates the agent under it. The constructor fills
 * the country list, selects the default country, and shows a live strength rating as the password
 * is typed. Validate checks the fields in a fixed order and reports only the first problem found.
 * Activate stores the trimmed e-mail in the shared data and sends the form, with this machine's
 * time zone, through RegisterAccount.
 */
using System;
using CloudBLL.BLL;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Activation.Views;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Activation.Models
{
    /// <summary>
    /// Registers an account (its owner, e-mail, a password at least Good, country) and activates
    /// the agent under it.
    /// </summary>
    internal class RegisterAccountModel : ActivationStepModel
    {
        private readonly RegisterAccountView _Content;
        /// <summary>
        /// The combo box holds these country objects. Activate casts the selection back to
        /// CountryItem to read its Id.
        /// </summary>
        private readonly CountryList _Countries = new CountryList();

        public RegisterAccountModel(ActivateWizardData data, IServiceManager_10 executor, RegisterAccountView content)
            : base(data, executor, content)
        {
            _Content = content;
            foreach (var country in _Countries)
                _Content.comboCountry.Items.Add(country);
            _Content.comboCountry.SelectedIndex = _Countries.GetDefaultCountryIndex();
            // An empty password clears the label. Otherwise the label shows the name of the
            // PasswordStrength value that Verify returns.
            _Content.textPassword.TextChanged += (s, e) =>
                _Content.labelStrength.Text = _Content.textPassword.Text.Length == 0 ? string.Empty : PasswordStrengthChecker.Verify(_Content.textPassword.Text).ToString();
        }

        public override string Title { get { return "Register an account"; } }

        public override int Key { get { return (int)WizardPage.RegisterAccount; } }

        public override int PrevPageKey { get { return (int)WizardPage.RegisterOrJustActivate; } }

        public override string ButtonNextText { get { return "&Register"; } }

        public override void Load(IWizardInformer informer)
        {
            // Fills only an empty box, and from the master e-mail rather than Data.Email.
            if (string.IsNullOrEmpty(_Content.textEmail.Text))
                _Content.textEmail.Text = Data.MasterEmail;
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            string message = null;
            // Names are checked trimmed, so spaces alone count as empty. Each later check runs
            // only when every earlier one passed. For example, an empty last name with a weak
            // password shows only the name message, and a weak password is reported before a
            // mismatch with the confirmation.
            if (_Content.textFirstName.Text.Trim().Length == 0 || _Content.textLastName.Text.Trim().Length == 0)
                message = "Please enter your first and last name.";
            else if (!EmailValidator.Validate(_Content.textEmail.Text.Trim()))
                message = "Please enter a valid e-mail address.";
            else if (PasswordStrengthChecker.Verify(_Content.textPassword.Text) < PasswordStrength.Good)
                message = "The password is too weak.";
            else if (_Content.textPassword.Text != _Content.textConfirm.Text)
                message = "The passwords do not match.";
            else if (_Content.comboCountry.SelectedItem == null)
                message = "Please select your country.";
            if (message == null)
                return true;
            informer.ShowInformation(message);
            return false;
        }

        protected override ServiceQueryResult Activate()
        {
            Data.Email = _Content.textEmail.Text.Trim();
            // Names, company and e-mail are trimmed, and the password is sent as typed. The
            // company is not checked, so it may be empty. The country cast relies on the selection
            // not being null, which Validate checks.
            return Executor.RegisterAccount(new UserInfoForRegistration
            {
                FirstName = _Content.textFirstName.Text.Trim(),
                LastName = _Content.textLastName.Text.Trim(),
                CompanyName = _Content.textCompany.Text.Trim(),
                Email = Data.Email,
                Password = _Content.textPassword.Text,
                TimeZoneId = TimeZoneInfo.Local.Id,
                CountryId = ((CountryItem)_Content.comboCountry.SelectedItem).Id
            });
        }
    }
}
