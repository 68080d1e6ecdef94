/*
 * Warns that the licence's update period ended before this build and offers to register a new
 * licence. The build date given to the constructor is kept and passed, with the licence from the
 * application's services, to frmRegister. Only an OK from that dialog makes this one return OK.
 */
using System;
using System.Windows.Forms;

namespace ZENVAREL.License
{
    /// <summary>
    /// Tells the user that the licence's update period ended before this build. Cancel returns
    /// DialogResult.Cancel, on which the caller closes the program; Register lets the user enter
    /// a new code and returns OK when it is valid.
    /// </summary>
    public class frmUpgrade : Form
    {
        /// <summary>
        /// Kept so that Register can hand the build date to frmRegister.
        /// </summary>
        private readonly DateTime m_dtBuilt;

        private Label lblMessage;
        private Button bttnRegister;
        private Button bttnCancel;

        public frmUpgrade(DateTime? dtExpiry, DateTime dtBuilt)
        {
            m_dtBuilt = dtBuilt;

            InitializeComponent();

            // The cast to object lets the conditional mix a date with the "an unknown date" text
            // used when there is no expiry. Both dates print in the current culture's short date
            // format.
            lblMessage.Text = string.Format("Your licence covers updates until {0:d}, but this version was built on {1:d}. "
                + "Enter a licence for this version, or Cancel to close the program.",
                dtExpiry.HasValue ? (object)dtExpiry.Value : "an unknown date", dtBuilt);
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.bttnRegister = new Button();
            this.bttnCancel = new Button();
            this.SuspendLayout();
            //
            // lblMessage
            //
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(400, 60);
            //
            // bttnRegister
            //
            this.bttnRegister.Location = new System.Drawing.Point(256, 78);
            this.bttnRegister.Name = "bttnRegister";
            this.bttnRegister.Size = new System.Drawing.Size(75, 23);
            this.bttnRegister.TabIndex = 0;
            this.bttnRegister.Text = "Register...";
            this.bttnRegister.Click += new EventHandler(this.bttnRegister_Click);
            //
            // bttnCancel
            //
            this.bttnCancel.DialogResult = DialogResult.Cancel;
            this.bttnCancel.Location = new System.Drawing.Point(337, 78);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(75, 23);
            this.bttnCancel.TabIndex = 1;
            this.bttnCancel.Text = "Cancel";
            //
            // frmUpgrade
            //
            this.AcceptButton = this.bttnRegister;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(424, 113);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.bttnRegister);
            this.Controls.Add(this.bttnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUpgrade";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Licence update period ended";
            this.ResumeLayout(false);
        }

        private void bttnRegister_Click(object sender, EventArgs e)
        {
            LicenseProvider lp = ZENVAREL.ServicesModel.AppServices.GetService<LicenseProvider>();

            // The using block disposes the registration dialog. Any result other than OK leaves
            // this dialog open, so the user can try again or cancel.
            using (frmRegister frm = new frmRegister(lp.GetLicense(), m_dtBuilt))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Setting DialogResult before closing makes ShowDialog return OK to the
                    // caller.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
    }
}
