using System;

namespace TalreRix.GuiTool.Wizards
{
	/// <summary>
	/// An extra button a wizard page shows at the left of the navigation: its text and what a
	/// click does.
	/// </summary>
	public class SpecialButtonDesc
	{
		public string Text;

		public Action Action;
	}
}
