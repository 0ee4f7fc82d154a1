using System;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Deactivation.Views
{
    /// <summary>
    /// How to deactivate, and the confirmation; an account of the agent's own (no login) can
    /// only be deactivated as a whole.
    /// </summary>
    internal partial class PrepareView : UserControl
    {
        private readonly DeactivateWizardData _Data;

        public PrepareView(DeactivateWizardData data)
        {
            InitializeComponent();
            _Data = data;
            radioAgent.CheckedChanged += Method_CheckedChanged;
            radioAccount.CheckedChanged += Method_CheckedChanged;
        }

        private void Method_CheckedChanged(object sender, EventArgs e)
        {
            if (radioAgent.Checked)
                _Data.DeactivationMethod = DeactivationMethod.DeactivateAgent;
            else if (radioAccount.Checked)
                _Data.DeactivationMethod = DeactivationMethod.DeactivateAccount;
        }

        public void UpdateView()
        {
            radioAgent.Enabled = !_Data.IsAnonymAccount;
            radioAgent.Checked = !_Data.IsAnonymAccount;
            radioAccount.Checked = _Data.IsAnonymAccount;
        }
    }
}
