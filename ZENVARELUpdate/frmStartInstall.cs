/*
 * Asks the user to confirm installing a downloaded update. The caller reads the dialog result: the
 * Install button returns OK and Later returns Cancel. Enter accepts and Esc defers. The message
 * shows the installed and downloaded versions, and a link opens the change history when one was
 * given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using App = ZENVAREL.Properties.Resources;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Asks whether the downloaded update is installed now. OK installs it.
    /// </summary>
    public class frmStartInstall : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblMessage;
        private LinkLabel llHistory;
        private Button bttnInstall;
        private Button bttnLater;

        /// <summary>
        /// Link to the description of the program changes, may be null.
        /// </summary>
        private readonly Uri m_uriHistory;

        /// <summary>
        /// Create the dialog.
        /// </summary>
        /// <param name="InstalledVersion">Version that is installed</param>
        /// <param name="DownloadedVersion">Version that has been downloaded</param>
        /// <param name="uriHistory">Optionally, the description of the program changes</param>
        public frmStartInstall(Version InstalledVersion, Version DownloadedVersion, Uri uriHistory)
        {
            InitializeComponent();

            m_uriHistory = uriHistory;
            lblMessage.Text = string.Format(App.StartInstall_Message, InstalledVersion, DownloadedVersion);
            // With no URI the link is hidden, so llHistory_LinkClicked only runs when m_uriHistory
            // is set.
            llHistory.Visible = m_uriHistory != null;
        }

        private void llHistory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ZENVAREL.Shell.WebBrowser.ShowUrl(m_uriHistory);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Neither button has a click handler. Their DialogResult values close the dialog and give
        /// ShowDialog its result.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.llHistory = new LinkLabel();
            this.bttnInstall = new Button();
            this.bttnLater = new Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(360, 60);
            this.lblMessage.TabIndex = 0;
            // 
            // llHistory
            // 
            this.llHistory.AutoSize = true;
            this.llHistory.Location = new Point(12, 75);
            this.llHistory.Name = "llHistory";
            this.llHistory.Size = new Size(80, 13);
            this.llHistory.TabIndex = 1;
            this.llHistory.TabStop = true;
            this.llHistory.Text = "What's new";
            this.llHistory.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llHistory_LinkClicked);
            // 
            // bttnInstall
            // 
            this.bttnInstall.DialogResult = DialogResult.OK;
            this.bttnInstall.Location = new Point(216, 100);
            this.bttnInstall.Name = "bttnInstall";
            this.bttnInstall.Size = new Size(75, 23);
            this.bttnInstall.TabIndex = 2;
            this.bttnInstall.Text = "Install";
            // 
            // bttnLater
            // 
            this.bttnLater.DialogResult = DialogResult.Cancel;
            this.bttnLater.Location = new Point(297, 100);
            this.bttnLater.Name = "bttnLater";
            this.bttnLater.Size = new Size(75, 23);
            this.bttnLater.TabIndex = 3;
            this.bttnLater.Text = "Later";
            // 
            // frmStartInstall
            // 
            this.AcceptButton = this.bttnInstall;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bttnLater;
            this.ClientSize = new Size(384, 135);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.llHistory);
            this.Controls.Add(this.bttnInstall);
            this.Controls.Add(this.bttnLater);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmStartInstall";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Install Update";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
