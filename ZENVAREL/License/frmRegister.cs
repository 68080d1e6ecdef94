/*
 * Takes a pasted licence code and checks it in two steps: the licence status must be Valid, and
 * then the licence's D field must parse as a date no earlier than the build time. Each refusal
 * leaves the dialog open with a reason in lblStatus.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using LogicNP.CryptoLicensing;

namespace ZENVAREL.License
{
    /// <summary>
    /// Asks for a licence code. The dialog closes with OK only when the licence is valid and its
    /// update period covers the build; otherwise it stays open and says why.
    /// </summary>
    public class frmRegister : Form
    {
        private readonly CryptoLicense m_License;
        /// <summary>
        /// The build time that the licence's date field is compared with.
        /// </summary>
        private readonly DateTime m_dtBuilt;

        private Label lblPrompt;
        private TextBox txtLicenseCode;
        private Label lblStatus;
        /// <summary>
        /// bttnOK sets no DialogResult itself, so only its handler can close the dialog with OK.
        /// </summary>
        private Button bttnOK;
        private Button bttnCancel;

        public frmRegister(CryptoLicense License, DateTime dtBuilt)
        {
            m_License = License;
            m_dtBuilt = dtBuilt;

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new Label();
            this.txtLicenseCode = new TextBox();
            this.lblStatus = new Label();
            this.bttnOK = new Button();
            this.bttnCancel = new Button();
            this.SuspendLayout();
            //
            // lblPrompt
            //
            this.lblPrompt.Location = new System.Drawing.Point(12, 9);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(400, 20);
            this.lblPrompt.Text = "Enter your licence code:";
            //
            // txtLicenseCode
            //
            this.txtLicenseCode.Location = new System.Drawing.Point(12, 32);
            this.txtLicenseCode.Multiline = true;
            this.txtLicenseCode.Name = "txtLicenseCode";
            this.txtLicenseCode.Size = new System.Drawing.Size(400, 80);
            this.txtLicenseCode.TabIndex = 0;
            //
            // lblStatus
            //
            this.lblStatus.Location = new System.Drawing.Point(12, 118);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(400, 34);
            //
            // bttnOK
            //
            this.bttnOK.Location = new System.Drawing.Point(256, 158);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new System.Drawing.Size(75, 23);
            this.bttnOK.TabIndex = 1;
            this.bttnOK.Text = "OK";
            this.bttnOK.Click += new EventHandler(this.bttnOK_Click);
            //
            // bttnCancel
            //
            this.bttnCancel.DialogResult = DialogResult.Cancel;
            this.bttnCancel.Location = new System.Drawing.Point(337, 158);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(75, 23);
            this.bttnCancel.TabIndex = 2;
            this.bttnCancel.Text = "Cancel";
            //
            // frmRegister
            //
            this.AcceptButton = this.bttnOK;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(424, 193);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.txtLicenseCode);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.bttnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRegister";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Register";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The licence keeps the entered code whatever the result, as the licence would hold it
        /// after any check.
        /// </summary>
        private void bttnOK_Click(object sender, EventArgs e)
        {
            // Trim strips spaces and line breaks picked up when the code is pasted into the
            // multi-line box.
            m_License.LicenseCode = txtLicenseCode.Text.Trim();
            // The status is reset so that the Status read next belongs to the code just set.
            m_License.ResetStatus();

            switch (m_License.Status)
            {
                case LicenseStatus.Valid:
                    break;
                case LicenseStatus.NotValidated:
                    lblStatus.Text = "Please enter the licence code you received.";
                    return;
                case LicenseStatus.DataCorrupted:
                    lblStatus.Text = "The licence code is incomplete or mistyped. Please copy it again.";
                    return;
                case LicenseStatus.Expired:
                    lblStatus.Text = "This licence has expired.";
                    return;
                default:
                    lblStatus.Text = "This licence code is not valid for this program.";
                    return;
            }

            DateTime dtExpiry;
            // The field is parsed as a UTC date with invariant culture; a field that is missing or
            // unreadable is refused like one dated before the build.
            if (!DateTime.TryParse(m_License.GetUserDataFieldValue("D", "#"), DateTimeFormatInfo.InvariantInfo,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dtExpiry)
                || m_dtBuilt > dtExpiry)
            {
                lblStatus.Text = "The licence does not cover this version of the program.";
                return;
            }

            // Reached only when both checks pass; the caller sees OK as a successful registration.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
