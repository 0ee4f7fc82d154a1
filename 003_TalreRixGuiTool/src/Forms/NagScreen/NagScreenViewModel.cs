/*
 * Drives the nag dialog from its mode: it loads an RTF message embedded in this assembly and fills
 * in plan names and remaining days from the agent's feature info. It also maps the mode to a
 * customer-portal action and a matching button label. The mode is fixed at construction, and every
 * switch here branches on it. After the dialog, the id of the expired trial plan is stored in a
 * per-user registry value, which the static loader reads back.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Utils;
using TalreRix.RepositoryBLL;

using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.Features;
using System.IO;
using System.Reflection;

using Microsoft.Win32;



namespace TalreRix.GuiTool.Forms.NagScreen
{
    /// <summary>
    /// Implements methods to work with nag screen dialog.
    /// </summary>
    public class NagScreenViewModel
    {
        /// <summary>
        /// Registry value name shared by SaveDataToReg and LoadLastTrialFromReg, so both read and
        /// write the same entry under the user key.
        /// </summary>
        const string S_LAST_TRIAL_IS_OVER_KEYNAME = "LastTrialId";

        readonly AgentWrapper _Agent;
        readonly FeaturesManager _Features;

        public readonly NagScreenMode Mode;


        /// <summary>
        /// Inits object.
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="mode"></param>
        public NagScreenViewModel(AgentWrapper agent, NagScreenMode mode)
        {
            _Agent = agent;
            // Only the manager is kept; the counts and plans under Info are read again on each
            // GetNagText and SaveDataToReg call.
            _Features = agent.Features;
            Mode = mode;
        }

        /// <summary>
        /// Returns nag text.
        /// </summary>
        /// <returns></returns>
        public string GetNagText()
        {
            // Each mode selects a resource name and the plans that fill [CURRENT] and [NEXT]; an
            // unlisted mode throws with its numeric value.
            switch (Mode)
            {
                case NagScreenMode.TrialIsActive:
                    {
                        // The threshold is strictly greater than 7: with 8 days left the
                        // TrialIsActive text is used, and with 7 or fewer it is TrialIsOverSoon;
                        // [N] becomes the day count in both cases.
                        string t = ReadRtfFromResources(
                                _Features.Info.TrialOrSubscriptionRemainingDaysCount > 7
                                ? "TrialIsActive"
                                : "TrialIsOverSoon"
                            )
                            .Replace("[N]", _Features.Info.TrialOrSubscriptionRemainingDaysCount.ToString());
                        t = t.Replace("[CURRENT]", _Features.Info.CurrentPlan.PlanName);
                        t = t.Replace("[NEXT]", _Features.Info.NextPlan.PlanName);

                        return t;
                    }
                case NagScreenMode.SubscriptionWillBeOverSoon:
                    {
                        string t = ReadRtfFromResources("SubscriptionIsOverSoon")
                            .Replace("[N]", _Features.Info.TrialOrSubscriptionRemainingDaysCount.ToString());
                        t = t.Replace("[CURRENT]", _Features.Info.CurrentPlan.PlanName);
                        t = t.Replace("[NEXT]", _Features.Info.NextPlan.PlanName);

                        return t;
                    }
                case NagScreenMode.SubscriptionIsOver:
                    {
                        // This text gets no [N] replacement, so only the two plan placeholders are
                        // filled.
                        string t = ReadRtfFromResources("SubscriptionIsOver");
                        t = t.Replace("[CURRENT]", _Features.Info.CurrentPlan.PlanName);
                        t = t.Replace("[NEXT]", _Features.Info.NextPlan.PlanName);

                        return t;
                    }
                case NagScreenMode.TrialIsOver:
                    {
                        string t = ReadRtfFromResources("TrialIsOver");
                        // Once a trial has ended, the trial is the previous plan, so [CURRENT]
                        // names the previous plan and [NEXT] names the plan now in effect.
                        t = t.Replace("[CURRENT]", _Features.Info.PreviousPlan.PlanName);
                        t = t.Replace("[NEXT]", _Features.Info.CurrentPlan.PlanName);

                        return t;
                    }
                default:
                    throw new NotImplementedException(((int)Mode).ToString());
            }
        }

        /// <summary>
        /// Opens CP Purchase page if is Trial Is Active or Trial is Over or Subscription is Over.
        /// Opens CP Renewal page if is Subscription Will Be Over Soon.
        /// </summary>
        /// <param name="form"></param>
        public void ExecAction(Form form)
        {
            // The action comes from GetAction, so an unsupported mode throws before any portal
            // page is opened.
            LoginToCustomerPortal_Action a = GetAction();
            LinkOpener.LoginToCustomerPortal(form, _Agent, a);
        }

        /// <summary>
        /// <para> Writes the last trial id to Registry (zero unless this nag screen is TrialIsOver).</para>
        /// Should be called after nag screen dialog has closed.
        /// </summary>
        public void SaveDataToReg()
        {
            int lastTrialId;
            // Every mode except TrialIsOver writes 0, which overwrites any trial id stored
            // earlier.
            if (Mode != NagScreenMode.TrialIsOver)
            {
                lastTrialId = 0;
            }
            else
            {
                var p = _Features.Info.PreviousPlan;
                // If the previous plan was not a trial, the method returns without writing, and
                // the stored value stays as it was.
                if (!p.IsTrial)
                    return;

                lastTrialId = p.PlanId;
            }

            // The user key is disposed by the using block right after the single write.
            using (RegistryKey userRootKey = RegistryWorker.Instance.GetRegistryKeyForUser())
            {
                RegistryWorker.Instance.SetValue(userRootKey, S_LAST_TRIAL_IS_OVER_KEYNAME, lastTrialId.ToString());
            }
        }

        /// <summary>
        /// Gets what the last trial screen was shown.
        /// </summary>
        /// <returns></returns>
        public static int LoadLastTrialFromReg()
        {
            using (RegistryKey userRootKey= RegistryWorker.Instance.GetRegistryKeyForUser())
            {
                // 0 is passed as the fallback value, the same number SaveDataToReg writes for
                // screens other than an expired trial.
                return RegistryWorker.Instance.GetInt(userRootKey, S_LAST_TRIAL_IS_OVER_KEYNAME, 0);
            }
        }

        /// <summary>
        /// Gets RTF text from resources .
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string ReadRtfFromResources(string name)
        {
            // For example, "TrialIsOver" becomes
            // "TalreRix.GuiTool.Forms.NagScreen.Texts.TrialIsOver.rtf", which must exactly match
            // the manifest name of a resource embedded in this assembly.
            string res = string.Format(@"TalreRix.GuiTool.Forms.NagScreen.Texts.{0}.rtf", name);
            using (Stream rtfStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(res))
            {
                using (StreamReader s=new StreamReader(rtfStream))
                {
                    // The raw RTF, placeholders included, is returned; GetNagText does the
                    // substitution.
                    return s.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Maps the mode to a portal action: Purchase for both trial modes and for an ended
        /// subscription, Renew only when a subscription is about to end.
        /// </summary>
        public LoginToCustomerPortal_Action GetAction()
        {
            switch (Mode)
            {
                case NagScreenMode.TrialIsActive:
                case NagScreenMode.TrialIsOver:
                    return LoginToCustomerPortal_Action.Purchase;

                case NagScreenMode.SubscriptionWillBeOverSoon:
                    return LoginToCustomerPortal_Action.Renew;

                case NagScreenMode.SubscriptionIsOver:
                    return LoginToCustomerPortal_Action.Purchase;

                default:
                    throw new NotSupportedException(Mode.ToString());
            }
        }

        /// <summary>
        /// The labels follow GetAction case by case, so a change to one switch needs the same
        /// change in the other to keep the button text matching the page it opens.
        /// </summary>
        public string GetActionText()
        {
            switch (Mode)
            {
                case NagScreenMode.TrialIsActive:
                case NagScreenMode.TrialIsOver:
                    return "Purchase";

                case NagScreenMode.SubscriptionWillBeOverSoon:
                    return "Renew";

                case NagScreenMode.SubscriptionIsOver:
                    return "Purchase";

                default:
                    throw new NotSupportedException(Mode.ToString());
            }
        }

    }
}
