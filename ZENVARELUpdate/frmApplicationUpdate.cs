/*
 * Dialog that mirrors the update manager's snapshot and drives its check, download, cancel, remove
 * and install steps. The constructor subscribes to nine manager events, and each handler re-reads
 * the snapshot through UpdateStatus, so the labels, progress bar and buttons always come from one
 * fresh read. Button clicks only call the manager; the display changes when the manager raises its
 * next event. Install does not start straight away: the click sets a flag, and OnFormClosed starts
 * the update after it has removed every subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENVAREL.Application.Services;

using App = ZENVAREL.Properties.Resources;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Shows the state of the updater and lets the user check for, download,
    /// remove and install an update.
    /// </summary>
    public class frmApplicationUpdate : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblInstalled;
        private Label lblState;
        private Label lblMessage;
        private ProgressBar pbDownload;
        private Button bttnCheck;
        private Button bttnDownload;
        private Button bttnCancelDownload;
        private Button bttnRemove;
        private Button bttnInstall;
        private Button bttnClose;

        private readonly IApplicationUpdateManager m_UpdateManager;

        /// <summary>
        /// License reported to the update service, may be null.
        /// </summary>
        private readonly IUpdateLicenseInfo m_UpdateLicense;

        /// <summary>
        /// Install was chosen; the update starts once this dialog has closed.
        /// </summary>
        private bool m_bInstall;

        /// <summary>
        /// Create the dialog.
        /// </summary>
        /// <param name="UpdateManager">Update manager of the application</param>
        /// <param name="UpdateLicense">Optionally, the license reported to the update service</param>
        public frmApplicationUpdate(IApplicationUpdateManager UpdateManager, IUpdateLicenseInfo UpdateLicense)
        {
            InitializeComponent();

            m_UpdateManager = UpdateManager;
            m_UpdateLicense = UpdateLicense;

            m_UpdateManager.ReadyForUpdateCheck += Updater_StateChanged;
            m_UpdateManager.StartingUpdateCheck += Updater_StateChanged;
            m_UpdateManager.UpdateCheckComplete += Updater_UpdateCheckComplete;
            m_UpdateManager.ReadyToDownload += Updater_StateChanged;
            m_UpdateManager.ReadyToUpdate += Updater_StateChanged;
            m_UpdateManager.BeginDownload += Updater_StateChanged;
            m_UpdateManager.BytesReceived += Updater_StateChanged;
            m_UpdateManager.DownloadCancelled += Updater_StateChanged;
            m_UpdateManager.DownloadFailed += Updater_DownloadFailed;

            // Events only report later changes, so the current snapshot is shown once here, or the
            // dialog would stay blank until the manager next raised an event.
            UpdateStatus();
        }

        /// <summary>
        /// Show the state of the updater and enable the buttons that apply to it.
        /// </summary>
        private void UpdateStatus()
        {
            // The snapshot is read once, so every control below reflects the same state. vOffered
            // is null while there is no update response, and string.Format then leaves its
            // placeholder empty.
            UpdateData Snapshot = m_UpdateManager.UpdateSnapshot;
            Version vOffered = Snapshot.UpdateResponse?.AvailableVersion;

            lblInstalled.Text = string.Format(App.UpdateForm_InstalledVersion, Snapshot.InstalledVersion);
            // A state that no case lists leaves the previous text in lblState.
            switch (Snapshot.State)
            {
                case UpdateData.EState.ReadyToCheck:
                    lblState.Text = App.UpdateForm_ReadyToCheck;
                    break;
                case UpdateData.EState.Checking:
                    lblState.Text = App.UpdateIndicator_txChecking;
                    break;
                case UpdateData.EState.ReadyToDownload:
                    lblState.Text = string.Format(App.UpdateCheck_UpdateAvailable, vOffered);
                    break;
                case UpdateData.EState.Downloading:
                    lblState.Text = string.Format(App.UpdateForm_Downloading, vOffered);
                    break;
                case UpdateData.EState.ReadyToUpdate:
                    lblState.Text = string.Format(App.UpdateForm_ReadyToUpdate, Snapshot.DownloadedVersion);
                    break;
            }

            // An empty LastError leaves lblMessage unchanged, so a message set by a handler or a
            // click stays visible across state changes.
            if (!string.IsNullOrEmpty(Snapshot.LastError))
            {
                lblMessage.Text = Snapshot.LastError;
            }

            // ProgressBar.Value throws outside its 0 to 100 range, so the value is clamped: 130
            // becomes 100 and -5 becomes 0.
            pbDownload.Value = Math.Max(0, Math.Min(100, Snapshot.DownloadProgress));
            pbDownload.Visible = Snapshot.State == UpdateData.EState.Downloading;

            // Check is also enabled in ReadyToUpdate, so a new check can be made after an update
            // has been downloaded.
            bttnCheck.Enabled = Snapshot.State == UpdateData.EState.ReadyToCheck || Snapshot.State == UpdateData.EState.ReadyToUpdate;
            bttnDownload.Enabled = Snapshot.State == UpdateData.EState.ReadyToDownload;
            bttnCancelDownload.Enabled = Snapshot.State == UpdateData.EState.Downloading;
            // Remove and Install share one rule: there must be an update, and no download may be
            // running.
            bttnRemove.Enabled = Snapshot.HasUpdate() && Snapshot.State != UpdateData.EState.Downloading;
            bttnInstall.Enabled = bttnRemove.Enabled;
        }

        private void Updater_StateChanged(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        private void Updater_UpdateCheckComplete(object sender, UpdateCheckCompleteEventArgs e)
        {
            // The check's result message is set before UpdateStatus runs, and a non-empty
            // LastError there then overwrites it.
            lblMessage.Text = e.Message;
            UpdateStatus();
        }

        private void Updater_DownloadFailed(object sender, UpdateErrorArgs e)
        {
            lblMessage.Text = e.Message;
            UpdateStatus();
        }

        private async void bttnCheck_Click(object sender, EventArgs e)
        {
            // The old message is cleared so that only the outcome of this check is shown, which
            // arrives through UpdateCheckComplete.
            lblMessage.Text = string.Empty;
            await m_UpdateManager.BeginCheck(m_UpdateLicense, false, 0);
        }

        private async void bttnDownload_Click(object sender, EventArgs e)
        {
            lblMessage.Text = string.Empty;
            try
            {
                await m_UpdateManager.StartDownload();
            }
            catch (UpdateException ex)
            {
                // A failure to start the download is shown in the same label that DownloadFailed
                // uses.
                lblMessage.Text = ex.Message;
            }
        }

        private void bttnCancelDownload_Click(object sender, EventArgs e)
        {
            m_UpdateManager.CancelDownload();
        }

        private void bttnRemove_Click(object sender, EventArgs e)
        {
            m_UpdateManager.RemoveUpdate();
        }

        private void bttnInstall_Click(object sender, EventArgs e)
        {
            // This only records the choice. The update is started in OnFormClosed, once this
            // dialog is gone.
            m_bInstall = true;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // These are the same nine subscriptions made in the constructor. Removing them stops
            // the manager, which outlives this dialog, from calling UpdateStatus on a closed form.
            m_UpdateManager.ReadyForUpdateCheck -= Updater_StateChanged;
            m_UpdateManager.StartingUpdateCheck -= Updater_StateChanged;
            m_UpdateManager.UpdateCheckComplete -= Updater_UpdateCheckComplete;
            m_UpdateManager.ReadyToDownload -= Updater_StateChanged;
            m_UpdateManager.ReadyToUpdate -= Updater_StateChanged;
            m_UpdateManager.BeginDownload -= Updater_StateChanged;
            m_UpdateManager.BytesReceived -= Updater_StateChanged;
            m_UpdateManager.DownloadCancelled -= Updater_StateChanged;
            m_UpdateManager.DownloadFailed -= Updater_DownloadFailed;

            base.OnFormClosed(e);

            // The user has chosen to install in this dialog, so no second confirmation.
            if (m_bInstall)
            {
                // StartUpdate runs after the unsubscriptions, so events it raises no longer reach
                // this form.
                m_UpdateManager.StartUpdate(false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblInstalled = new Label();
            this.lblState = new Label();
            this.lblMessage = new Label();
            this.pbDownload = new ProgressBar();
            this.bttnCheck = new Button();
            this.bttnDownload = new Button();
            this.bttnCancelDownload = new Button();
            this.bttnRemove = new Button();
            this.bttnInstall = new Button();
            this.bttnClose = new Button();
            this.SuspendLayout();
            // 
            // lblInstalled
            // 
            this.lblInstalled.Location = new Point(12, 9);
            this.lblInstalled.Name = "lblInstalled";
            this.lblInstalled.Size = new Size(400, 18);
            this.lblInstalled.TabIndex = 0;
            // 
            // lblState
            // 
            this.lblState.Location = new Point(12, 32);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(400, 18);
            this.lblState.TabIndex = 1;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new Point(12, 55);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(400, 36);
            this.lblMessage.TabIndex = 2;
            // 
            // pbDownload
            // 
            this.pbDownload.Location = new Point(12, 96);
            this.pbDownload.Name = "pbDownload";
            this.pbDownload.Size = new Size(400, 18);
            this.pbDownload.TabIndex = 3;
            // 
            // bttnCheck
            // 
            this.bttnCheck.Location = new Point(12, 124);
            this.bttnCheck.Name = "bttnCheck";
            this.bttnCheck.Size = new Size(75, 23);
            this.bttnCheck.TabIndex = 4;
            this.bttnCheck.Text = "Check";
            this.bttnCheck.Click += new EventHandler(this.bttnCheck_Click);
            // 
            // bttnDownload
            // 
            this.bttnDownload.Location = new Point(93, 124);
            this.bttnDownload.Name = "bttnDownload";
            this.bttnDownload.Size = new Size(75, 23);
            this.bttnDownload.TabIndex = 5;
            this.bttnDownload.Text = "Download";
            this.bttnDownload.Click += new EventHandler(this.bttnDownload_Click);
            // 
            // bttnCancelDownload
            // 
            this.bttnCancelDownload.Location = new Point(174, 124);
            this.bttnCancelDownload.Name = "bttnCancelDownload";
            this.bttnCancelDownload.Size = new Size(75, 23);
            this.bttnCancelDownload.TabIndex = 6;
            this.bttnCancelDownload.Text = "Stop";
            this.bttnCancelDownload.Click += new EventHandler(this.bttnCancelDownload_Click);
            // 
            // bttnRemove
            // 
            this.bttnRemove.Location = new Point(255, 124);
            this.bttnRemove.Name = "bttnRemove";
            this.bttnRemove.Size = new Size(75, 23);
            this.bttnRemove.TabIndex = 7;
            this.bttnRemove.Text = "Remove";
            this.bttnRemove.Click += new EventHandler(this.bttnRemove_Click);
            // 
            // bttnInstall
            // 
            this.bttnInstall.Location = new Point(336, 124);
            this.bttnInstall.Name = "bttnInstall";
            this.bttnInstall.Size = new Size(75, 23);
            this.bttnInstall.TabIndex = 8;
            this.bttnInstall.Text = "Install";
            this.bttnInstall.Click += new EventHandler(this.bttnInstall_Click);
            // 
            // bttnClose
            // 
            this.bttnClose.DialogResult = DialogResult.Cancel;
            this.bttnClose.Location = new Point(336, 157);
            this.bttnClose.Name = "bttnClose";
            this.bttnClose.Size = new Size(75, 23);
            this.bttnClose.TabIndex = 9;
            this.bttnClose.Text = "Close";
            // 
            // frmApplicationUpdate
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bttnClose;
            this.ClientSize = new Size(424, 192);
            this.Controls.Add(this.lblInstalled);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pbDownload);
            this.Controls.Add(this.bttnCheck);
            this.Controls.Add(this.bttnDownload);
            this.Controls.Add(this.bttnCancelDownload);
            this.Controls.Add(this.bttnRemove);
            this.Controls.Add(this.bttnInstall);
            this.Controls.Add(this.bttnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmApplicationUpdate";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Updates";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
