/*
 * Shows messages to the user at several levels, asks yes-or-no questions and returns the answer,
 * and reports exceptions.
 */
using System;

namespace TalreRix.GuiTool.Wizards
{
	public interface IInformer
	{
        void ShowInformation(string text);
        void ShowWarning(string text);
        void ShowError(string text);
		bool ShowYesNo(string text);

        void ShowException(Exception ex);
        void ShowErrorOrException(Exception ex);

		void ShowExclamation(string text);
	}
}
