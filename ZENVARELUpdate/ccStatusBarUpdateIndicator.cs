/*
 * Shows the state of an update manager in a status bar label, as an icon plus a short text. The
 * manager is found through the label's site, where the update manager registers itself as a
 * service, or is set through UpdateManager. Attach subscribes to five of the manager's events and
 * reads its current state, and Detach removes those handlers. Each event picks an indicator, and
 * SetIndicator sets Image and Text only when the indicator changes. Three handlers go through
 * UpdateIndicator to reach the parent ToolStrip's thread, and the check-complete and progress
 * handlers set the properties directly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using App = ZENVAREL.Properties.Resources;

namespace ZENVAREL.Update
{
    public class ccStatusBarUpdateIndicator : ToolStripStatusLabel
    {
        /// <summary>
        /// The last indicator applied. SetIndicator compares against it, so a repeated state does
        /// not reassign Image and Text.
        /// </summary>
        private EIndicators m_CurrentIndicator;

        private IApplicationUpdateManager m_UpdateManager;

        public ccStatusBarUpdateIndicator()
        {
            InitializeComponent();
            // Set after InitializeComponent, so a first SetIndicator(Unknown) does nothing and the
            // label keeps "Update Manager" until some other indicator is chosen.
            m_CurrentIndicator = EIndicators.Unknown;
        }

        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                // Drop the old manager's handlers before the site changes. GetService then asks
                // the new site for the manager. If there is no site or no such service, the result
                // is null and the label stays detached.
                Detach();
                base.Site = value;
                Attach((IApplicationUpdateManager) GetService(typeof (IApplicationUpdateManager)));
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IApplicationUpdateManager UpdateManager
        {
            get { return m_UpdateManager; }
            set
            {
                // Reference comparison. Assigning the same manager again keeps its handlers as
                // they are instead of subscribing them twice.
                if (value != m_UpdateManager)
                {
                    Detach();
                    Attach(value);
                }
            }
        }

        private void Attach(IApplicationUpdateManager NewUpdateManager)
        {
            // Both callers run Detach first, so at most one manager holds handlers for this label.
            m_UpdateManager = NewUpdateManager;
            if (m_UpdateManager != null)
            {
                m_UpdateManager.ReadyToUpdate += Updater_ReadyToUpdate;
                m_UpdateManager.ReadyToDownload += Updater_ReadyToDownload;
                m_UpdateManager.DownloadFailed += Updater_DownloadFailed;
                m_UpdateManager.UpdateCheckComplete += Updater_UpdateCheckComplete;
                m_UpdateManager.BytesReceived += Updater_BytesReceived;

                // Events raised before attaching are not repeated, so the indicator is synced with
                // the manager's present state here.
                UpdateStatus();
            }
        }

        private void Detach()
        {
            if (m_UpdateManager != null)
            {
                m_UpdateManager.ReadyToUpdate -= Updater_ReadyToUpdate;
                m_UpdateManager.ReadyToDownload -= Updater_ReadyToDownload;
                m_UpdateManager.DownloadFailed -= Updater_DownloadFailed;
                m_UpdateManager.UpdateCheckComplete -= Updater_UpdateCheckComplete;
                m_UpdateManager.BytesReceived -= Updater_BytesReceived;
                m_UpdateManager = null;
            }
        }

        public void UpdateStatus()
        {
            if (m_UpdateManager != null)
            {
                try
                {
                    // States not matched below leave the indicator as it is.
                    // LatestVersionInstalled is never chosen here and only comes from a completed
                    // check.
                    switch (m_UpdateManager.UpdateState)
                    {
                        case UpdateData.EState.ReadyToCheck:
                            SetIndicator(EIndicators.Ready);
                            break;
                        case UpdateData.EState.Checking:
                            SetIndicator(EIndicators.Checking);
                            break;
                        case UpdateData.EState.ReadyToDownload:
                        case UpdateData.EState.Downloading:
                            SetIndicator(EIndicators.UpdateAvailable);
                            break;
                        case UpdateData.EState.ReadyToUpdate:
                            SetIndicator(EIndicators.UpdateReadyToInstall);
                            break;
                    }
                }
                catch (UpdateException ex)
                {
                    // An UpdateException while reading the state shows Error and is written to the
                    // manager's update log.
                    SetIndicator(EIndicators.Error);
                    m_UpdateManager.Log.Error(ex, "Status Bar Indicator");
                }
            }
            else
            {
                // With no manager, this requests Unknown. Right after construction that is a no-op
                // (see the field above).
                SetIndicator(EIndicators.Unknown);
            }
        }

        private enum EIndicators
        {
            Unknown,
            Ready,
            Checking,
            UpdateAvailable,
            UpdateReadyToInstall,
            LatestVersionInstalled,
            Error
        }

        private void Updater_UpdateCheckComplete(object sender, UpdateCheckCompleteEventArgs e)
        {
            // The tooltip gets the event's message in both branches, so it describes the error or
            // the check result.
            if (e.Error)
            {
                SetIndicator(EIndicators.Error);
            }
            else
            {
                SetIndicator(e.UpdateAvailable ? EIndicators.UpdateAvailable : EIndicators.LatestVersionInstalled);
            }

            ToolTipText = e.Message;
        }


        private void Updater_DownloadFailed(object sender, UpdateErrorArgs e)
        {
            UpdateIndicator(EIndicators.Error);
        }

        private void Updater_ReadyToDownload(object sender, UpdateArgs e)
        {
            UpdateIndicator(EIndicators.UpdateAvailable);
        }

        private void Updater_ReadyToUpdate(object sender, UpdateArgs e)
        {
            UpdateIndicator(EIndicators.UpdateReadyToInstall);
        }

        private void UpdateIndicator(EIndicators NewIndicator)
        {
            // GetCurrentParent is null while the label is on no strip, and then SetIndicator runs
            // on the caller's thread. BeginInvoke queues the change on the UI thread without
            // making the raising thread wait.
            ToolStrip ParentToolStrip = GetCurrentParent();

            if (ParentToolStrip != null && ParentToolStrip.InvokeRequired)
            {
                ParentToolStrip.BeginInvoke(new Action<EIndicators>(SetIndicator), new object[] {NewIndicator});
            }
            else
            {
                SetIndicator(NewIndicator);
            }
        }

        private void Updater_BytesReceived(object sender, DownloadArgs e)
        {
            // Only Text changes and m_CurrentIndicator keeps its value. For example, while the
            // indicator is UpdateAvailable a progress event replaces the text, and a later
            // ReadyToDownload asks for UpdateAvailable again, which SetIndicator skips, so the
            // progress text remains.
            Text = string.Format(App.UpdateIndicator_Progress, e.Progress);
        }

        /// <summary>
        /// Change indicator. Don't call this without proper synchronization;
        /// use Update indicator.
        /// </summary>
        /// <param name="NewIndicator"></param>
        private void SetIndicator(EIndicators NewIndicator)
        {
            // Skipping equal indicators also keeps any text written by the progress handler until
            // the state really changes.
            if (m_CurrentIndicator != NewIndicator)
            {
                m_CurrentIndicator = NewIndicator;
                switch (m_CurrentIndicator)
                {
                    case EIndicators.Unknown:
                    case EIndicators.Ready:
                        Image = Properties.Resources.UpdateIndicator_Updater;
                        Text = string.Empty;
                        break;

                    case EIndicators.Checking:
                        Image = Properties.Resources.UpdateIndicator_Updater;
                        Text = App.UpdateIndicator_txChecking;
                        break;

                    case EIndicators.UpdateAvailable:
                        Image = Properties.Resources.UpdateIndicator_Available;
                        Text = App.UpdateIndicator_txUpdateAvailable;
                        break;

                    case EIndicators.UpdateReadyToInstall:
                        Image = Properties.Resources.UpdateIndicator_ReadyToInstall;
                        Text = App.UpdateIndicator_txUpdateReady;
                        break;

                    case EIndicators.LatestVersionInstalled:
                        Image = Properties.Resources.UpdateIndicator_UpToDate;
                        Text = App.UpdateIndicator_txUptodate;
                        break;

                    case EIndicators.Error:
                        Image = Properties.Resources.UpdateIndicator_Error;
                        Text = App.UpdateIndicator_txError;
                        break;

                    default:
                        // Every EIndicators value has a case above, so this is reached only for a
                        // value outside the enum.
                        throw new ArgumentOutOfRangeException("NewIndicator");
                }
            }
        }
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing here keeps the manager's events from still pointing at this label
                // once it is disposed.
                Detach();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            Text = "Update Manager";
            Image = Properties.Resources.UpdateIndicator_Updater;
        }
        #endregion
    }
}
