/*
 * Shows the product name and version from the application, plus one line on the licence state.
 * Both licence buttons change the stored licence through LicenseHelper and then call
 * UpdateControls, so the label and the Clear button are rebuilt from the licence as it now stands.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LogicNP.CryptoLicensing;
using RapidButton.License;

namespace RapidButton.Dialog
{
	/// <summary>
	/// Shows the program's name, version and licence state. The licence can be entered or cleared
	/// here, so the caller reads the licence state again after this dialog closes.
	/// </summary>
	public class frmAbout : Form
	{
		public frmAbout()
		{
			InitializeComponent();
			lblProduct.Text = Application.ProductName;
			lblVersion.Text = "Version " + Application.ProductVersion;
			// This runs after InitializeComponent because it writes into the labels and the button
			// that InitializeComponent creates.
			UpdateControls();
		}

		#region Internal Methods

		void UpdateControls()
		{
			CryptoLicense lic = LicenseHelper.GetLicense();
			// The status is judged against the build time, so a licence can count as Expired for
			// this build only.
			LicenseStatus status = lic.GetStatus(BuildInfo.BuildTime);
			switch (status)
			{
				case LicenseStatus.Valid:
					// TrimEnd drops the trailing space left when the description is empty: user
					// "X" with no description gives "Licensed to X".
					lblLicense.Text = string.Format("Licensed to {0} {1}", LicenseHelper.GetRegisteredUser(), LicenseHelper.GetLicenseDescription()).TrimEnd();
					break;
				case LicenseStatus.Expired:
					lblLicense.Text = "The license has expired for this version.";
					break;
				case LicenseStatus.NotValidated:
					lblLicense.Text = "Not licensed: evaluation version.";
					break;
				default:
					// Any other status is shown by its enum name.
					lblLicense.Text = string.Format("The license is not valid ({0}).", status);
					break;
			}
			// Only a licence code that has been entered can be cleared.
			bttnClearLicense.Enabled = !string.IsNullOrEmpty(lic.LicenseCode);
		}

		#endregion Internal Methods

		#region Event Handlers

		private void bttnEnterLicense_Click(object sender, EventArgs e)
		{
			LicenseHelper.PromptForRegistration(this, BuildInfo.BuildTime);
			// The controls are refreshed whatever the prompt returned, since its result is ignored
			// here.
			UpdateControls();
		}

		private void bttnClearLicense_Click(object sender, EventArgs e)
		{
			// No is the default button, so pressing Enter keeps the licence.
			if (MessageBox.Show(this, "Remove the license from this computer?", Application.ProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				LicenseHelper.ClearLicense();
				UpdateControls();
			}
		}

		#endregion Event Handlers

		#region Component Designer generated code

		private IContainer components = null;
		private Label lblProduct;
		private Label lblVersion;
		private Label lblLicense;
		private Button bttnEnterLicense;
		private Button bttnClearLicense;
		/// <summary>
		/// bttnClose is both the accept and the cancel button, so Enter and Esc both close the
		/// dialog with OK.
		/// </summary>
		private Button bttnClose;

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
			this.lblProduct = new Label();
			this.lblVersion = new Label();
			this.lblLicense = new Label();
			this.bttnEnterLicense = new Button();
			this.bttnClearLicense = new Button();
			this.bttnClose = new Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.AutoSize = true;
			this.lblProduct.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblProduct.Location = new Point(12, 12);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new Size(110, 24);
			this.lblProduct.TabIndex = 0;
			this.lblProduct.Text = "RapidButton";
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new Point(14, 46);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new Size(60, 13);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = "Version";
			// 
			// lblLicense
			// 
			this.lblLicense.Location = new Point(14, 70);
			this.lblLicense.Name = "lblLicense";
			this.lblLicense.Size = new Size(380, 34);
			this.lblLicense.TabIndex = 2;
			this.lblLicense.Text = "License";
			// 
			// bttnEnterLicense
			// 
			this.bttnEnterLicense.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.bttnEnterLicense.Location = new Point(12, 116);
			this.bttnEnterLicense.Name = "bttnEnterLicense";
			this.bttnEnterLicense.Size = new Size(110, 23);
			this.bttnEnterLicense.TabIndex = 3;
			this.bttnEnterLicense.Text = "Enter License...";
			this.bttnEnterLicense.UseVisualStyleBackColor = true;
			this.bttnEnterLicense.Click += new EventHandler(this.bttnEnterLicense_Click);
			// 
			// bttnClearLicense
			// 
			this.bttnClearLicense.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.bttnClearLicense.Location = new Point(128, 116);
			this.bttnClearLicense.Name = "bttnClearLicense";
			this.bttnClearLicense.Size = new Size(110, 23);
			this.bttnClearLicense.TabIndex = 4;
			this.bttnClearLicense.Text = "Clear License";
			this.bttnClearLicense.UseVisualStyleBackColor = true;
			this.bttnClearLicense.Click += new EventHandler(this.bttnClearLicense_Click);
			// 
			// bttnClose
			// 
			this.bttnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.bttnClose.DialogResult = DialogResult.OK;
			this.bttnClose.Location = new Point(319, 116);
			this.bttnClose.Name = "bttnClose";
			this.bttnClose.Size = new Size(75, 23);
			this.bttnClose.TabIndex = 5;
			this.bttnClose.Text = "Close";
			this.bttnClose.UseVisualStyleBackColor = true;
			// 
			// frmAbout
			// 
			this.AcceptButton = this.bttnClose;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.bttnClose;
			this.ClientSize = new Size(406, 151);
			this.Controls.Add(this.bttnClose);
			this.Controls.Add(this.bttnClearLicense);
			this.Controls.Add(this.bttnEnterLicense);
			this.Controls.Add(this.lblLicense);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblProduct);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Component Designer generated code
	}
}
