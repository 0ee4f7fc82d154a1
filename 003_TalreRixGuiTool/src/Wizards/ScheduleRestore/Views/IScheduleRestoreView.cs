namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    /// <summary>
    /// A page's view: it shows the task's values and writes back what was changed.
    /// </summary>
    internal interface IScheduleRestoreView
    {
        void UpdateView();

        void Apply();
    }
}
