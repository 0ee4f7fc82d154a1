/*
 * Exposes the view's two radio buttons as one HowtoDeleteServer value for the choice page to read
 * and set.
 */
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.DeleteSqlServer.Views
{
    internal partial class MakeChoiseView : UserControl
    {
        public MakeChoiseView()
        {
            InitializeComponent();
        }

        public HowtoDeleteServer HowToDelete
        {
            // FromAgent is reported whenever the console option is not checked, including when
            // neither button is checked.
            get { return radioFromConsole.Checked ? HowtoDeleteServer.FromConsole : HowtoDeleteServer.FromAgent; }
            set
            {
                // The setter checks exactly one button: FromConsole selects the console option,
                // and every other value selects the agent option.
                radioFromConsole.Checked = value == HowtoDeleteServer.FromConsole;
                radioFromAgent.Checked = value != HowtoDeleteServer.FromConsole;
            }
        }
    }
}
