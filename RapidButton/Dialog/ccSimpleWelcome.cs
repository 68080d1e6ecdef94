/*
 * Shows a trial reminder panel with the number of buttons left in the evaluation and buttons to
 * buy, enter a license or continue. The host sets Remaining, ExtendedTrial or
 * HasSignedUpForNewsletter, and each setter stores the value and calls UpdateControls to refresh
 * the labels. Button clicks do no work here: they raise BuyNow, RequestTrialExtension,
 * EnterLicense or Continue through ZENVAREL.EventHelper.Dispatch for the host to handle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RapidButton.Dialog
{
	public class ccSimpleWelcome : UserControl, IReminderPage
	{
		public ccSimpleWelcome()
		{
			InitializeComponent();
			// Replaces the designer text with the sentence formatted for 10 buttons.
			lblTrialExplanation.Text = string.Format("You can mission and download data from {0} buttons in the evaluation period.", 10);
		}

		#region Properties

		public int TrialLength
		{
			get { return 153; }
			set { UpdateControls(); }
		}

		/// <summary>
		/// Until a setter runs UpdateControls, the remaining label keeps its designer text rather
		/// than showing this 5.
		/// </summary>
		private int m_nRemain = 5;
		public int Remaining
		{
			get { return m_nRemain; }
			set
			{
				m_nRemain = value;
				UpdateControls();
			}
		}

		private bool m_bExtendedTrial = false;
		public bool ExtendedTrial
		{
			get { return m_bExtendedTrial; }
			set
			{
				m_bExtendedTrial = value;
				UpdateControls();
			}
		}

		private bool m_bHasSignedUpForNewsletter = false;
		public bool HasSignedUpForNewsletter
		{
			get { return m_bHasSignedUpForNewsletter; }
			set
			{
				m_bHasSignedUpForNewsletter = value;
				UpdateControls();
			}
		}
#endregion Properties

		#region Methods
		public void SetFocus()
		{
			bttnClose.Focus();
		}

		#endregion Methods

		#region Events

		public event EventHandler BuyNow;
		public event EventHandler RequestTrialExtension;
		public event EventHandler EnterLicense;
		public event EventHandler Continue;
		public event EventHandler<ZENVAREL.EventValueArgs<ZENVAREL.Services.Subscriber>> Subscribe;
		public event EventHandler<ZENVAREL.EventValueArgs<Uri>> VisitWebsite;

		#endregion Events

		#region Internal Methods

		void UpdateControls()
		{
			// Zero and negative counts both take this branch. For example, Remaining = 0 shows
			// RMD_TrialEnd and makes the close button return Abort instead of its designer value
			// Cancel.
			if (m_nRemain <= 0)			// trial expired
			{
				lblTrialPeriodRemaining.Text = RapidButton.Properties.Resources.RMD_TrialEnd;
				bttnClose.Text = RapidButton.Properties.Resources.RMD_TrialQuit;
				bttnClose.DialogResult = DialogResult.Abort;
			}
			else		// trial continues
			{
				// The count is passed as the only format argument, so Remaining = 3 puts 3 into
				// RMD_TrialRemain.
				lblTrialPeriodRemaining.Text = string.Format(RapidButton.Properties.Resources.RMD_TrialRemain, m_nRemain);
			}
		}

		#endregion Internal Methods

		#region Event Handlers

		private void bttnBuyNow_Click(object sender, EventArgs e)
		{
			ZENVAREL.EventHelper.Dispatch(BuyNow, this);
		}

		private void bttnRequestTrialExtension_Click(object sender, EventArgs e)
		{
			ZENVAREL.EventHelper.Dispatch(RequestTrialExtension, this);
		}

		private void bttnEnterKey_Click(object sender, EventArgs e)
		{
			ZENVAREL.EventHelper.Dispatch(EnterLicense, this);
		}

		private void bttnClose_Click(object sender, EventArgs e)
		{
			ZENVAREL.EventHelper.Dispatch(Continue, this);
		}

		private void llWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Reads the home page address from the ZENVAREL application config section on every
			// click and opens it directly, without raising VisitWebsite.
			ZENVAREL.Shell.WebBrowser.ShowUrl(new Uri(ZENVAREL.Persistence.ZENVARELApplicationSection.GetConfigSection().Urls.HomePage));
		}

		#endregion Event Handlers

		#region Component Designer generated code

		private IContainer components = null;
		private Button bttnClose;
		private Button bttnBuyNow;
		private Button bttnEnterKey;
		private Label lblRegister;
		private Label lblThanks;
		private Label lblTrialPeriodRemaining;
		private ErrorProvider epFirstName;
		private ErrorProvider epLastName;
		private ErrorProvider epEmailAddress;
		private Label label2;
		private Label lblTrialExplanation;
		private Label label4;
		private Label label3;

		/// <summary>
		/// Disposes the container that owns the three error providers, then lets the base class
		/// dispose the child controls.
		/// </summary>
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
			this.components = new Container();
			this.bttnClose = new Button();
			this.bttnBuyNow = new Button();
			this.bttnEnterKey = new Button();
			this.lblRegister = new Label();
			this.lblThanks = new Label();
			this.lblTrialPeriodRemaining = new Label();
			this.epFirstName = new ErrorProvider(this.components);
			this.epLastName = new ErrorProvider(this.components);
			this.epEmailAddress = new ErrorProvider(this.components);
			this.lblTrialExplanation = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			((ISupportInitialize)(this.epFirstName)).BeginInit();
			((ISupportInitialize)(this.epLastName)).BeginInit();
			((ISupportInitialize)(this.epEmailAddress)).BeginInit();
			this.SuspendLayout();
			// 
			// bttnClose
			// 
			this.bttnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.bttnClose.DialogResult = DialogResult.Cancel;
			this.bttnClose.Image = RapidButton.Properties.Resources.TryNow;
			this.bttnClose.ImageAlign = ContentAlignment.MiddleLeft;
			this.bttnClose.Location = new Point(375, 204);
			this.bttnClose.Name = "bttnClose";
			this.bttnClose.Padding = new Padding(10, 0, 0, 0);
			this.bttnClose.Size = new Size(202, 42);
			this.bttnClose.TabIndex = 7;
			this.bttnClose.Text = "Continue with trial";
			this.bttnClose.UseVisualStyleBackColor = true;
			this.bttnClose.Click += new EventHandler(this.bttnClose_Click);
			// 
			// bttnBuyNow
			// 
			this.bttnBuyNow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.bttnBuyNow.Image = RapidButton.Properties.Resources.BuyNow;
			this.bttnBuyNow.ImageAlign = ContentAlignment.MiddleLeft;
			this.bttnBuyNow.Location = new Point(375, 45);
			this.bttnBuyNow.Name = "bttnBuyNow";
			this.bttnBuyNow.Padding = new Padding(10, 0, 0, 0);
			this.bttnBuyNow.Size = new Size(202, 42);
			this.bttnBuyNow.TabIndex = 4;
			this.bttnBuyNow.Text = "Buy Now";
			this.bttnBuyNow.UseVisualStyleBackColor = true;
			this.bttnBuyNow.Click += new EventHandler(this.bttnBuyNow_Click);
			// 
			// bttnEnterKey
			// 
			this.bttnEnterKey.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.bttnEnterKey.Image = RapidButton.Properties.Resources.EnterRegistrationKey;
			this.bttnEnterKey.ImageAlign = ContentAlignment.MiddleLeft;
			this.bttnEnterKey.Location = new Point(375, 93);
			this.bttnEnterKey.Name = "bttnEnterKey";
			this.bttnEnterKey.Padding = new Padding(10, 0, 0, 0);
			this.bttnEnterKey.Size = new Size(202, 42);
			this.bttnEnterKey.TabIndex = 5;
			this.bttnEnterKey.Text = "Enter License Information";
			this.bttnEnterKey.UseVisualStyleBackColor = true;
			this.bttnEnterKey.Click += new EventHandler(this.bttnEnterKey_Click);
			// 
			// lblRegister
			// 
			this.lblRegister.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblRegister.Location = new Point(6, 58);
			this.lblRegister.Name = "lblRegister";
			this.lblRegister.Size = new Size(359, 18);
			this.lblRegister.TabIndex = 2;
			this.lblRegister.Text = "This program is not free.";
			// 
			// lblThanks
			// 
			this.lblThanks.AutoSize = true;
			this.lblThanks.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblThanks.Location = new Point(5, 12);
			this.lblThanks.Name = "lblThanks";
			this.lblThanks.Size = new Size(305, 24);
			this.lblThanks.TabIndex = 0;
			this.lblThanks.Text = "Thank you for trying iButton 2 Excel";
			// 
			// lblTrialPeriodRemaining
			// 
			this.lblTrialPeriodRemaining.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblTrialPeriodRemaining.ForeColor = Color.Red;
			this.lblTrialPeriodRemaining.Location = new Point(6, 204);
			this.lblTrialPeriodRemaining.Name = "lblTrialPeriodRemaining";
			this.lblTrialPeriodRemaining.Size = new Size(369, 42);
			this.lblTrialPeriodRemaining.TabIndex = 1;
			this.lblTrialPeriodRemaining.Text = "Trial period remaining: 4 buttons";
			// 
			// epFirstName
			// 
			this.epFirstName.ContainerControl = this;
			// 
			// epLastName
			// 
			this.epLastName.ContainerControl = this;
			// 
			// epEmailAddress
			// 
			this.epEmailAddress.ContainerControl = this;
			// 
			// lblTrialExplanation
			// 
			this.lblTrialExplanation.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblTrialExplanation.Location = new Point(45, 81);
			this.lblTrialExplanation.Name = "lblTrialExplanation";
			this.lblTrialExplanation.Size = new Size(320, 41);
			this.lblTrialExplanation.TabIndex = 2;
			this.lblTrialExplanation.Text = "You can mission and download data from 15 buttons in the evaluation period.";
			// 
			// label2
			// 
			this.label2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label2.Location = new Point(45, 122);
			this.label2.Name = "label2";
			this.label2.Size = new Size(320, 44);
			this.label2.TabIndex = 2;
			this.label2.Text = "If you continue using iButton 2 Excel beyond this evaluation period you must purchase a license.";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label3.Location = new Point(27, 81);
			this.label3.Name = "label3";
			this.label3.Size = new Size(12, 15);
			this.label3.TabIndex = 2;
			this.label3.Text = "•";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label4.Location = new Point(27, 122);
			this.label4.Name = "label4";
			this.label4.Size = new Size(12, 15);
			this.label4.TabIndex = 2;
			this.label4.Text = "•";
			// 
			// ccSimpleWelcome
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.bttnClose);
			this.Controls.Add(this.bttnBuyNow);
			this.Controls.Add(this.bttnEnterKey);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblTrialExplanation);
			this.Controls.Add(this.lblRegister);
			this.Controls.Add(this.lblThanks);
			this.Controls.Add(this.lblTrialPeriodRemaining);
			this.Name = "ccSimpleWelcome";
			this.Size = new Size(586, 259);
			((ISupportInitialize)(this.epFirstName)).EndInit();
			((ISupportInitialize)(this.epLastName)).EndInit();
			((ISupportInitialize)(this.epEmailAddress)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Component Designer generated code
	}
}
