/*
 * Edits the full, differential and transaction log schedules held in the wizard data, each kept in
 * _Data.Schedules at the index given by the GetHashCode of its BackupType. The constructor fills
 * the day and measure lists and then attaches handlers, and each handler writes a user edit
 * straight back into the shared schedules. UpdateView copies the schedules into the controls and
 * relies on those lists already being filled. Each time the page becomes visible it rebuilds the
 * informer banner and the plan text from the agent's features, and it turns off differential or
 * log backups when the master database is selected or the plan forbids them.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
	internal partial class SchedulePageView : UserControl
	{
		/// <summary>
		/// Shared wizard state that the handlers change in place; this page does not keep a
		/// separate copy to commit later.
		/// </summary>
		private readonly ScheduleWizardData _Data;
		/// <summary>
		/// Loaded once in the constructor and drawn by the Paint handler on panelBottom; the
		/// handler skips drawing while it is null.
		/// </summary>
		private Bitmap _InfoIcon = null;
         
        public SchedulePageView(ScheduleWizardData data)
            : base()
        {
            InitializeComponent();
		    // Replaces the designer's fixed "HH:mm" with the current culture's short time pattern,
		    // so a 12-hour culture shows an AM/PM marker.
		    dtpStartTime.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

            _Data = data;

            // The combo items must exist before UpdateView sets SelectedIndex or loads days;
            // otherwise an index such as 2 would be out of range.
            FillDaysFrequency();

            FillMeasures();

            // Handlers are attached only after InitializeComponent, so the designer's own property
            // assignments never write into _Data.
            LinkHandlers();

            // init images
            using (System.IO.Stream iconStream = System.Reflection.Assembly.GetExecutingAssembly().
                GetManifestResourceStream("TalreRix.GuiTool.Images.information.ico"))
            {
                // Takes the 32x32 image from the embedded .ico and converts it to a bitmap for
                // Graphics.DrawImage.
                _InfoIcon = new Icon(iconStream, 32, 32).ToBitmap();
            }
        }

        public void UpdateView()
		{
		    // Periodic full backup counts as on only when Frequency has a value above zero; null
		    // or 0 leaves the box unchecked.
		    checkFull.Checked = _Data.Schedules[BackupType.Full.GetHashCode()].Frequency.HasValue &&
                _Data.Schedules[BackupType.Full.GetHashCode()].Frequency.Value > 0;
		    // Called directly because assigning the same Checked value raises no CheckedChanged,
		    // which would leave the frequency inputs and the Enabled flag out of step.
		    TurnPeriodicalFullBackup(checkFull);

		    // StartTime must have a value, because Nullable.Value throws when it is null. Today's
		    // date plus the stored time gives the picker a full DateTime, and a changed value also
		    // fires ValueChanged.
		    dtpStartTime.Value = DateTime.Today.Add(_Data.Schedules[BackupType.Full.GetHashCode()].StartTime.Value);
			byte frequencyFull = _Data.Schedules[BackupType.Full.GetHashCode()].DaysFrequency;
			PageViewHelper.LoadDaysFrequency(comboDaysFrequency, frequencyFull);
		    // A null Frequency becomes empty text; TextChanged then parses "" back to null, so the
		    // value survives the round trip.
		    textFullFrequency.Text = _Data.Schedules[BackupType.Full.GetHashCode()].Frequency.ToString();
            // Int32.GetHashCode returns the number itself, so the combo index equals the numeric
            // Measure value. That matches the order in FillMeasures only while Hours and Days are
            // 1 and 2.
            comboFullMeasure.SelectedIndex = ((Int32)_Data.Schedules[BackupType.Full.GetHashCode()].Measure).GetHashCode();

            // A changed Checked value runs the CheckedChanged handler, which also enables or
            // disables the frequency inputs; the designer starts them disabled to match an
            // unchecked box.
            checkDiff.Checked = _Data.Schedules[BackupType.Diff.GetHashCode()].Enabled;
            textDiffFrequency.Text = _Data.Schedules[BackupType.Diff.GetHashCode()].Frequency.ToString();
            comboDiffMeasure.SelectedIndex = ((Int32)_Data.Schedules[BackupType.Diff.GetHashCode()].Measure).GetHashCode();

            checkLog.Checked = _Data.Schedules[BackupType.TranLog.GetHashCode()].Enabled;
            textLogFrequency.Text = _Data.Schedules[BackupType.TranLog.GetHashCode()].Frequency.ToString();
            comboLogMeasure.SelectedIndex = ((Int32)_Data.Schedules[BackupType.TranLog.GetHashCode()].Measure).GetHashCode();
		}

        private void LinkHandlers()
        {
            // Draws the icon 8 pixels from the left and centred vertically: with the 65-pixel
            // panel and a 32-pixel icon the top is (65 - 32) / 2 = 16. labelPlanInfo starts at x =
            // 45 to leave room for it.
            panelBottom.Paint += (sender, e) =>
            {
                if (_InfoIcon != null)
                {
                    e.Graphics.DrawImage(_InfoIcon, 8, (panelBottom.Height - _InfoIcon.Height) / 2);
                }
            };

            dtpStartTime.ValueChanged += (s, e) =>
            {
                // All three schedule types share the one start time chosen here.
                _Data.Schedules[BackupType.Full.GetHashCode()].StartTime =
                _Data.Schedules[BackupType.Diff.GetHashCode()].StartTime =
                _Data.Schedules[BackupType.TranLog.GetHashCode()].StartTime = (s as DateTimePicker).Value.TimeOfDay;
            };

		    checkFull.CheckedChanged += (s, e) =>
		        {
		            TurnPeriodicalFullBackup(s as CheckBox);
		        };
		    textFullFrequency.KeyPress += (s, e) =>
		        {
		            // Character 8 is backspace; every other non-digit key, the minus sign
		            // included, is swallowed, so typed text cannot become negative.
		            e.Handled = !Char.IsDigit(e.KeyChar) && e.KeyChar != 8; // allow digits & backspace only
		        };
		    textFullFrequency.TextChanged += (s, e) =>
		        {
		            // Empty text, or a number too large for int, is stored as null; "0" is stored
		            // as 0, which UpdateView later reads as periodic full backup off.
		            _Data.Schedules[BackupType.Full.GetHashCode()].Frequency = StringToInt((s as TextBox).Text);
		        };
		    comboFullMeasure.SelectedIndexChanged += (s, e) =>
		        {
		            // The inverse of the index mapping in UpdateView: the combo position becomes
		            // the enum value.
		            _Data.Schedules[BackupType.Full.GetHashCode()].Measure = (FrequencyMeasure)((s as ComboBox).SelectedIndex);
		        };

            checkDiff.CheckedChanged += (s, e) =>
                {
                    // One chained assignment keeps the schedule's Enabled flag and both input
                    // controls equal to the check box.
                    _Data.Schedules[BackupType.Diff.GetHashCode()].Enabled =
                        textDiffFrequency.Enabled = comboDiffMeasure.Enabled = (s as CheckBox).Checked;
                };
            textDiffFrequency.KeyPress += (s, e) =>
                {
		            e.Handled = !Char.IsDigit(e.KeyChar) && e.KeyChar != 8; // allow digits & backspace only
		        };
            textDiffFrequency.TextChanged += (s, e) =>
                {
                    _Data.Schedules[BackupType.Diff.GetHashCode()].Frequency = StringToInt((s as TextBox).Text);
                };
            comboDiffMeasure.SelectedIndexChanged += (s, e) =>
                {
                    _Data.Schedules[BackupType.Diff.GetHashCode()].Measure = (FrequencyMeasure)((s as ComboBox).SelectedIndex);
                };

            checkLog.CheckedChanged += (s, e) =>
                {
                    _Data.Schedules[BackupType.TranLog.GetHashCode()].Enabled =
                        textLogFrequency.Enabled = comboLogMeasure.Enabled = checkLog.Checked;
                };
            textLogFrequency.KeyPress += (s, e) =>
                {
		            e.Handled = !Char.IsDigit(e.KeyChar) && e.KeyChar != 8; // allow digits & backspace only
		        };
            textLogFrequency.TextChanged += (s, e) =>
                {
                    _Data.Schedules[BackupType.TranLog.GetHashCode()].Frequency = StringToInt((s as TextBox).Text);
                };
            comboLogMeasure.SelectedIndexChanged += (s, e) =>
                {
                    _Data.Schedules[BackupType.TranLog.GetHashCode()].Measure = (FrequencyMeasure)((s as ComboBox).SelectedIndex);
                };

            // Runs each time the page is shown and reads _Data at that moment, so the banner and
            // plan limits follow the latest master selection and features.
            this.VisibleChanged += (s, e) =>
                {
                    if (this.Visible)
                    {
                        string message = GetInformerMessage();
                        if (!string.IsNullOrEmpty(message))
                        {
                            panelTop.Visible = true;
                            topInformer.InfoText = message;
                        }
                        else
                        {
                            panelTop.Visible = false;
                        }

                        FillPlanInfo();
                    }                    
                };
        }

	    /// <summary>
	    /// Clearing a box that has just been disabled raises CheckedChanged, which also writes
	    /// Enabled = false into that schedule, so a forbidden backup type is never left switched
	    /// on.
	    /// </summary>
	    private void FillPlanInfo()
	    {
            FeaturesManager features = _Data.SqlServerActor.Agent.Features;

            labelPlanInfo.Text = GetPlanDescription();

            // not allow to create differentials or log backups because of master system database or Standart plan
		    checkDiff.Enabled = !_Data.IsMasterChecked() && features.CanDo(QuotaCanDo.DifferentialBackup);
            if (!checkDiff.Enabled)
            {
                checkDiff.Checked = false;
                
            }
		    checkLog.Enabled = !_Data.IsMasterChecked() && features.CanDo(QuotaCanDo.TransactionLogBackup);
            if (!checkLog.Enabled)
            {
                checkLog.Checked = false;
            }
	    }

        /// <summary>
        /// Builds one to three sentences. With no upload right it returns a single sentence; for
        /// example, if only differential is allowed it reads "full and differential backups".
        /// Otherwise it adds one line for full uploads, then either a closing sentence or one line
        /// each for differential and log backups.
        /// </summary>
        private string GetPlanDescription()
        {
            FeaturesManager features = _Data.SqlServerActor.Agent.Features;

            StringBuilder sb = new StringBuilder();

            // if only full backups are available
            if (!features.CanDo(QuotaCanDo.UploadBackup))
            {
                string diffAndOrLogs = string.Empty;
                if (features.CanDo(QuotaCanDo.DifferentialBackup) && features.CanDo(QuotaCanDo.TransactionLogBackup))
                {
                    diffAndOrLogs = ", differential and transaction log";
                }
                else if (features.CanDo(QuotaCanDo.DifferentialBackup))
                {
                    diffAndOrLogs = " and differential";
                }
                else if (features.CanDo(QuotaCanDo.TransactionLogBackup))
                {
                    diffAndOrLogs = " and transaction log";
                }
                else
                {
                    diffAndOrLogs = string.Empty;
                }

                sb.AppendFormat(
                    "Your subscription plan allows to perform full{0} backups but does not allow to upload backups to the cloud storage.",
                    diffAndOrLogs);

                return sb.ToString();
            }

            // prepare full backups description
            long full100 = features.GetQuotaValue(QuotaLimit.MaxUploadsFull100);
            CloudBLL.BLL.QuotaSizeType fullMeasure = features.GetQuotaMeasure(QuotaLimit.MaxUploadsFull100);
            sb.AppendFormat("Your subscription plan allows to upload full backups to the cloud storage {0}.",
                GetFreqDescription(full100, fullMeasure));
            sb.AppendLine();


            // Neither type is allowed, so a single combined sentence replaces the two per-type
            // lines.
            if (!(features.CanDo(QuotaCanDo.DifferentialBackup) || features.CanDo(QuotaCanDo.TransactionLogBackup)))
            {
                sb.Append("Differential and transaction log backups are not allowed.");
                return sb.ToString();
            }
            // Both types are allowed but neither may be uploaded, so one combined sentence is
            // written; any other mix falls through to the per-type lines.
            if (features.CanDo(QuotaCanDo.DifferentialBackup) &&
                features.CanDo(QuotaCanDo.TransactionLogBackup) &&
                !features.CanDo(QuotaCanDo.UploadDifferentialBackup) &&
                !features.CanDo(QuotaCanDo.UploadTransactionLogBackup))
            {
                sb.Append("Differential and transaction log backups cannot be uploaded to the cloud storage.");
                return sb.ToString();
            }

            // prepare differentials description
            if (!features.CanDo(QuotaCanDo.DifferentialBackup))
            {
                sb.Append("Differential backups are not allowed.");
            }
            else if (!features.CanDo(QuotaCanDo.UploadDifferentialBackup))
            {
                sb.Append("Differential backups cannot be uploaded to the cloud storage.");
            }
            else
            {
                long diffFreq = features.GetQuotaValue(QuotaLimit.MaxUploadsDifferential100);
                CloudBLL.BLL.QuotaSizeType diffMeasure = features.GetQuotaMeasure(QuotaLimit.MaxUploadsDifferential100);

                sb.AppendFormat("Differential backups can be uploaded {0}.", GetFreqDescription(diffFreq, diffMeasure));
            }
            sb.AppendLine();

            // prepare trans.log description
            if (!features.CanDo(QuotaCanDo.TransactionLogBackup))
            {
                sb.Append("Transaction log backups are not allowed.");
            }
            else if (!features.CanDo(QuotaCanDo.UploadTransactionLogBackup))
            {
                sb.Append("Transaction log backups cannot be uploaded to the cloud storage.");
            }
            else
            {
                long trLogFreq = features.GetQuotaValue(QuotaLimit.MaxUploadsTransLog100);
                CloudBLL.BLL.QuotaSizeType trLogMeasure = features.GetQuotaMeasure(QuotaLimit.MaxUploadsTransLog100);

                sb.AppendFormat("Transaction log backups can be uploaded {0}.", GetFreqDescription(trLogFreq, trLogMeasure));
            }

            return sb.ToString();
        }

        /// <summary>
        /// A frequency of 0 means no limit. Only Day and Hour use freq; for example (3, Day) gives
        /// "3 times a day" and (1, Hour) gives "every hour". The fixed-interval measures ignore it,
        /// and an unknown measure is shown by name inside triple parentheses.
        /// </summary>
        private string GetFreqDescription(long freq, CloudBLL.BLL.QuotaSizeType measure)
        {
            if (freq == 0)
            {
                return "unlimited";
            }
            switch (measure)
            {
                case CloudBLL.BLL.QuotaSizeType.Day:
                    return freq == 1 ? "once a day" : string.Format("{0} times a day", freq);
                case CloudBLL.BLL.QuotaSizeType.FiveMinutes:
                    return "every 5 minutes";
                case CloudBLL.BLL.QuotaSizeType.HalfHour:
                    return "every 30 minutes";
                case CloudBLL.BLL.QuotaSizeType.Hour:
                    return freq == 1 ? "every hour" : string.Format("{0} times a hour", freq);
                case CloudBLL.BLL.QuotaSizeType.ThreeHours:
                    return "every 3 hours";
                default:
                    return string.Format("((({0})))", measure);
            }
        }
	    
		/// <summary>
		/// Returns a non-empty message only when the master database is selected, and the
		/// VisibleChanged handler shows panelTop only in that case.
		/// </summary>
		private string GetInformerMessage()
        {
            // exclude differential and log backup creation if the backup was configured to use the master database
		    bool isMasterChecked = _Data.IsMasterChecked();
		    if (isMasterChecked)
            {
                return "You cannot perform differential and transaction log backups because you selected the master database.";
            }

		    return string.Empty;
        }

		/// <summary>
		/// Shared by UpdateView and the checkFull handler so both keep the full schedule's Enabled
		/// flag in step with its inputs.
		/// </summary>
		private void TurnPeriodicalFullBackup(CheckBox checkbox)
		{
		    _Data.Schedules[BackupType.Full.GetHashCode()].Enabled = 
                textFullFrequency.Enabled = comboFullMeasure.Enabled = checkbox.Checked;
		}

        private void FillDaysFrequency()
        {
            // The drop-down is made as wide as the combo itself.
            comboDaysFrequency.DropDownWidth = comboDaysFrequency.Width;
            comboDaysFrequency.DropDownHeight = 185;
			
            DayOfWeek[] daysOfWeek = DayOfWeekUtils.GetListDayOfWeek();

            for (int i = 0; i < daysOfWeek.Length; i++)
            {
                comboDaysFrequency.Items.Add(daysOfWeek[i]);
                // The check box for the i-th day is read at index i + 1, one place after the
                // item's own index.
                comboDaysFrequency.CheckBoxItems[i + 1].CheckedChanged += new EventHandler(dayofweek_CheckedChanged);
            }
        }

        /// <summary>
        /// Reads the current day byte of the full schedule, then adds or removes the toggled day
        /// with DayOfWeekUtils. Senders that are not CheckBoxComboBoxItem are ignored.
        /// </summary>
        private void dayofweek_CheckedChanged(object sender, EventArgs e)
        {
            PresentationControls.CheckBoxComboBoxItem item = sender as PresentationControls.CheckBoxComboBoxItem;
            if (item != null)
            {
                byte frequencyFull = _Data.Schedules[BackupType.Full.GetHashCode()].DaysFrequency;
                DayOfWeek frequencyDay= (DayOfWeek)item.ComboBoxItem;
                if (item.Checked == true)
                {
                    _Data.Schedules[BackupType.Full.GetHashCode()].DaysFrequency = 
                        DayOfWeekUtils.IncludeDay(frequencyFull, frequencyDay);
                }
                else
                {
                    _Data.Schedules[BackupType.Full.GetHashCode()].DaysFrequency = 
                        DayOfWeekUtils.ExcludeDay(frequencyFull, frequencyDay);
                }
            }
        }

		private void FillMeasures()
		{
            // The position in this array is the combo index, which UpdateView and the
            // SelectedIndexChanged handlers convert to and from FrequencyMeasure;
            // default(FrequencyMeasure) is the enum's zero value.
            FrequencyMeasure[] measures = {
                default(FrequencyMeasure),
                FrequencyMeasure.Hours,
                FrequencyMeasure.Days
                };
            foreach (FrequencyMeasure fm in measures)
            {
                string desc = Schedule.FrequencyMeasureToString(fm);
                comboFullMeasure.Items.Add(desc);
                comboDiffMeasure.Items.Add(desc);
                comboLogMeasure.Items.Add(desc);
            }
		}

        /// <summary>
        /// Tries to parse string. If parsing failed returns null.
        /// </summary>
        private int? StringToInt(string text)
        {
            // For example "12" gives 12, while "" and "99999999999" both fail TryParse and give
            // null.
            int value = 0;
            if(int.TryParse(text, out value))
            {
                return value;
            }
            return null;
        }

    }
}
