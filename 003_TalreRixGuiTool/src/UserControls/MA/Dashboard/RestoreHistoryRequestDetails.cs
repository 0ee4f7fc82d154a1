/*
 * Filter for a restore history request: failures only, a date range and a set of backup type
 * flags.
 */
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;


namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
  public class RestoreHistoryRequestDetails
  {
    public bool OnlyFail;
    public TalreRix.SharedLocalBLL.DAL.HistoryRange DateRange;
    public TalreRix.SharedLocalBLL.DAL.RevBackupTypeFlags BackupTypes;
  }
}
