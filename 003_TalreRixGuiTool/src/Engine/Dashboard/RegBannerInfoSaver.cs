/*
 * Keeps one remembered integer per banner in the current user's registry, under a subkey named
 * Banners by default, so dismissals persist between runs. Each banner ID maps to one string value
 * holding the save date, a shown count and the number. GetValue returns 0 for anything missing,
 * malformed, older than 60 days or failing to read. Reset stores 0, and Clear deletes every value
 * under the subkey.
 */
using System;
using Microsoft.Win32;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine.Dashboard
{
    public class RegBannerInfoSaver : IBannerInfoSaver
    {
        private readonly string RegistryKeyName;

        public RegBannerInfoSaver() : this("Banners")
        {
        }

        public RegBannerInfoSaver(string registryKeyName)
        {
            RegistryKeyName = registryKeyName;
        }

        private TimeSpan GetActualPeriod()
        {
            return TimeSpan.FromDays(60);
        }

        private string GetName(BannerId bannerId)
        {
            // Stored entries follow the numeric value of the ID, not its name.
            return string.Format("value_{0}", (int)bannerId);
        }

        // in registry get YYYYMMDD_t_VVV
        // YYYYMMDD - date
        // t - times shown
        // VVV - remember value for banner

        private string CurrentDateToString()
        {
            // Local date, matching the local DateTime.Now that GetValue uses for its age check.
            var now = DateTime.Now;
            return string.Format("{0:D4}{1:D2}{2:D2}", now.Year, now.Month, now.Day);
        }

        public int GetValue(BannerId bannerId)
        {
            try
            {
                var name = GetName(bannerId);
                using (var subkey = RegistryWorker.Instance.GetRegistryKeyForUser(RegistryKeyName))
                {
                    var val = RegistryWorker.Instance.GetStringValue(subkey, name, string.Empty);
                    // Eleven characters is the shortest value with a date, a count and separators.
                    // A missing value comes back as the empty default and reads as 0.
                    if (val.Length < "YYYYMMDD_t_".Length)
                    {
                        return 0;
                    }
                    string date = val.Substring(0, 8);
                    int y, m, d;
                    if (!Int32.TryParse(date.Substring(0, 4), out y)
                        || !Int32.TryParse(date.Substring(4, 2), out m)
                        || !Int32.TryParse(date.Substring(6, 2), out d))
                    {
                        return 0;
                    }
                    // An impossible date such as month 13 makes the DateTime constructor throw,
                    // and the outer catch turns that into 0.
                    var whenSavedDate = new DateTime(y, m, d);
                    // An entry is ignored once more than 60 days have passed since midnight of its
                    // save date.
                    if (DateTime.Now - whenSavedDate > GetActualPeriod())
                    {
                        return 0;
                    }
                    int result;
                    // Parses from character 11 onward, which assumes a one-character count; if
                    // parsing fails, result stays 0.
                    Int32.TryParse(val.Substring("YYYYMMDD_t_".Length), out result);
                    return result;
                }
            }
            catch
            {
                return 0;
            }
        }

        public void Reset(BannerId bannerId)
        {
            Save(bannerId, 0);
        }

        /// <summary>
        /// Always writes today's date and a count of 1, so each Save restarts the 60-day period.
        /// Registry exceptions are not caught here.
        /// </summary>
        public void Save(BannerId bannerId, int value)
        {
            var name = GetName(bannerId);
            string str = string.Format("{0}_{1}_{2}", CurrentDateToString(), 1, value);
            using (var subkey = RegistryWorker.Instance.GetRegistryKeyForUser(RegistryKeyName))
            {
                RegistryWorker.Instance.SetValue(subkey, name, str);
            }
        }

        /// <summary>
        /// Deletes values only; the subkey itself stays.
        /// </summary>
        public void Clear()
        {
            using (var subkey = RegistryWorker.Instance.GetRegistryKeyForUser(RegistryKeyName))
            {
                foreach (string valueName in subkey.GetValueNames())
                {
                    subkey.DeleteValue(valueName);
                }
            }
        }
    }
}
