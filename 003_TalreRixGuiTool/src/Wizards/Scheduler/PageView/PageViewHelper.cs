using System;
using PresentationControls;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
	internal static class PageViewHelper
	{
		/// <summary>
		/// Checks the weekdays of the DayOfWeekUtils mask among the combo's DayOfWeek items.
		/// </summary>
		public static void LoadDaysFrequency(CheckBoxComboBox combo, byte daysOfWeek)
		{
			for (int i = 0; i < combo.Items.Count; i++)
				combo.CheckBoxItems[i + 1].Checked = (daysOfWeek & DayOfWeekUtils.DayOfWeekToByte((DayOfWeek)combo.Items[i])) != 0;
		}
	}
}
