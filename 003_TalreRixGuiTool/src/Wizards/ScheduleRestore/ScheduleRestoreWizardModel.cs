/*
 * Builds the pages of a wizard that schedules a restore, pairing one model with its view for each
 * step. Every page and view receives the same data object, so values entered on one page are what
 * later pages and the summary read.
 */
namespace TalreRix.GuiTool.Wizards.ScheduleRestore
{
  using Models;
  using Views;
  using UserControls;

  internal class ScheduleRestoreWizardModel : WizardModelBase
  {
    /// <summary>
    /// Shared by reference with every page created in FillPages.
    /// </summary>
    private readonly ScheduleRestoreWizardData _Data;

    public ScheduleRestoreWizardModel(ScheduleRestoreWizardData data)
    {
      _Data = data;
    }

    /// <summary>
    /// Fills the list of pages.
    /// </summary>
    protected override void FillPages()
    {
      // Clearing first lets a repeated call rebuild the pages instead of adding them again.
      Pages.Clear();

      WizardPageBaseModel page;

      page = new ScenarioModel(_Data, new ScenarioView(_Data));
      Pages.Add(page.Key, page);

      page = new SourceTypeModel(_Data, new SourceTypeView(_Data));
      Pages.Add(page.Key, page);

      page = new SourceTypeFolderModel(_Data, new SourceTypeFolderView(_Data));
      Pages.Add(page.Key, page);

      // Only the FTP view also receives this wizard model.
      page = new SourceTypeFtpModel(_Data, new SourceTypeFtpView(_Data, this));
      Pages.Add(page.Key, page);

      page = new SourceTypeCloudModel(_Data, new SelectCloudDbsView(_Data));
      Pages.Add(page.Key, page);

      page = new TargetSqlServerModel(_Data, new TargetSqlServerView(_Data));
      Pages.Add(page.Key, page);

      page = new RestoreSettingsModel(_Data, new RestoreSettingsView(_Data));
      Pages.Add(page.Key, page);

      page = new PostActionsModel(_Data, new PostActionsView(_Data));
      Pages.Add(page.Key, page);

      // Only the summary's view is built without the data object.
      page = new SummaryModel(_Data, new ConfirmStepControl());
      Pages.Add(page.Key, page);
    }
  }
}
