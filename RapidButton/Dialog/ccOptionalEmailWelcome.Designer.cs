namespace RapidButton.Dialog
{
    partial class ccOptionalEmailWelcome
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbTrialExpires = new System.Windows.Forms.PictureBox();
            this.pbWebBanner = new System.Windows.Forms.PictureBox();
            this.bttnRequestTrialExtension = new System.Windows.Forms.Button();
            this.bttnClose = new System.Windows.Forms.Button();
            this.bttnBuyNow = new System.Windows.Forms.Button();
            this.bttnEnterKey = new System.Windows.Forms.Button();
            this.lblTrialExpiresWarning = new System.Windows.Forms.Label();
            this.lblRegister = new System.Windows.Forms.Label();
            this.lblThanks = new System.Windows.Forms.Label();
            this.lblTrialPeriodRemaining = new System.Windows.Forms.Label();
            this.scNewsletter = new System.Windows.Forms.SplitContainer();
            this.lblOptOut = new System.Windows.Forms.Label();
            this.txtEmailAddress = new System.Windows.Forms.TextBox();
            this.txtLastName = new System.Windows.Forms.TextBox();
            this.txtFirstName = new System.Windows.Forms.TextBox();
            this.lblEmailAddress = new System.Windows.Forms.Label();
            this.lblLastName = new System.Windows.Forms.Label();
            this.lblFirstName = new System.Windows.Forms.Label();
            this.lblSignupInstructions = new System.Windows.Forms.Label();
            this.bttnSignupForNewsletter = new System.Windows.Forms.Button();
            this.epFirstName = new System.Windows.Forms.ErrorProvider(this.components);
            this.epLastName = new System.Windows.Forms.ErrorProvider(this.components);
            this.epEmailAddress = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbTrialExpires)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWebBanner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scNewsletter)).BeginInit();
            this.scNewsletter.Panel1.SuspendLayout();
            this.scNewsletter.Panel2.SuspendLayout();
            this.scNewsletter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epFirstName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.epLastName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.epEmailAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // pbTrialExpires
            // 
            this.pbTrialExpires.BackgroundImage = global::RapidButton.Properties.Resources.Secure_Ok;
            this.pbTrialExpires.Location = new System.Drawing.Point(0, 66);
            this.pbTrialExpires.Name = "pbTrialExpires";
            this.pbTrialExpires.Size = new System.Drawing.Size(32, 32);
            this.pbTrialExpires.TabIndex = 17;
            this.pbTrialExpires.TabStop = false;
            // 
            // pbWebBanner
            // 
            this.pbWebBanner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pbWebBanner.BackColor = System.Drawing.Color.Transparent;
            this.pbWebBanner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbWebBanner.ErrorImage = global::RapidButton.Properties.Resources.DefaultBanner;
            this.pbWebBanner.InitialImage = global::RapidButton.Properties.Resources.DefaultBanner;
            this.pbWebBanner.Location = new System.Drawing.Point(15, 252);
            this.pbWebBanner.Name = "pbWebBanner";
            this.pbWebBanner.Size = new System.Drawing.Size(627, 80);
            this.pbWebBanner.TabIndex = 16;
            this.pbWebBanner.TabStop = false;
            this.pbWebBanner.Click += new System.EventHandler(this.pbWebBanner_Click);
            // 
            // bttnRequestTrialExtension
            // 
            this.bttnRequestTrialExtension.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnRequestTrialExtension.Image = global::RapidButton.Properties.Resources.ExtendTrial;
            this.bttnRequestTrialExtension.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bttnRequestTrialExtension.Location = new System.Drawing.Point(439, 156);
            this.bttnRequestTrialExtension.Name = "bttnRequestTrialExtension";
            this.bttnRequestTrialExtension.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.bttnRequestTrialExtension.Size = new System.Drawing.Size(202, 42);
            this.bttnRequestTrialExtension.TabIndex = 12;
            this.bttnRequestTrialExtension.Text = "Request Trial Extension";
            this.bttnRequestTrialExtension.UseVisualStyleBackColor = true;
            this.bttnRequestTrialExtension.Click += new System.EventHandler(this.bttnRequestTrialExtension_Click);
            // 
            // bttnClose
            // 
            this.bttnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnClose.Image = global::RapidButton.Properties.Resources.TryNow;
            this.bttnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bttnClose.Location = new System.Drawing.Point(439, 204);
            this.bttnClose.Name = "bttnClose";
            this.bttnClose.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.bttnClose.Size = new System.Drawing.Size(202, 42);
            this.bttnClose.TabIndex = 7;
            this.bttnClose.Text = "Try EvbeRex Pro";
            this.bttnClose.UseVisualStyleBackColor = true;
            this.bttnClose.Click += new System.EventHandler(this.bttnClose_Click);
            // 
            // bttnBuyNow
            // 
            this.bttnBuyNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnBuyNow.Image = global::RapidButton.Properties.Resources.BuyNow;
            this.bttnBuyNow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bttnBuyNow.Location = new System.Drawing.Point(439, 45);
            this.bttnBuyNow.Name = "bttnBuyNow";
            this.bttnBuyNow.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.bttnBuyNow.Size = new System.Drawing.Size(202, 42);
            this.bttnBuyNow.TabIndex = 4;
            this.bttnBuyNow.Text = "Buy EvbeRex Pro Now";
            this.bttnBuyNow.UseVisualStyleBackColor = true;
            this.bttnBuyNow.Click += new System.EventHandler(this.bttnBuyNow_Click);
            // 
            // bttnEnterKey
            // 
            this.bttnEnterKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnEnterKey.Image = global::RapidButton.Properties.Resources.EnterRegistrationKey;
            this.bttnEnterKey.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bttnEnterKey.Location = new System.Drawing.Point(439, 93);
            this.bttnEnterKey.Name = "bttnEnterKey";
            this.bttnEnterKey.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.bttnEnterKey.Size = new System.Drawing.Size(202, 42);
            this.bttnEnterKey.TabIndex = 5;
            this.bttnEnterKey.Text = "Enter License Information";
            this.bttnEnterKey.UseVisualStyleBackColor = true;
            this.bttnEnterKey.Click += new System.EventHandler(this.bttnEnterKey_Click);
            // 
            // lblTrialExpiresWarning
            // 
            this.lblTrialExpiresWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrialExpiresWarning.Location = new System.Drawing.Point(38, 66);
            this.lblTrialExpiresWarning.Name = "lblTrialExpiresWarning";
            this.lblTrialExpiresWarning.Size = new System.Drawing.Size(359, 49);
            this.lblTrialExpiresWarning.TabIndex = 5;
            this.lblTrialExpiresWarning.Text = "Note: You will not be able to use EvbeRex Pro after the trial period is finish" +
    "ed unless you purchase a license through our secure website.";
            // 
            // lblRegister
            // 
            this.lblRegister.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRegister.Location = new System.Drawing.Point(5, 93);
            this.lblRegister.Name = "lblRegister";
            this.lblRegister.Size = new System.Drawing.Size(427, 35);
            this.lblRegister.TabIndex = 2;
            this.lblRegister.Text = "If you have already purchased EvbeRex Pro, please enter the registration infor" +
    "mation you received now.";
            // 
            // lblThanks
            // 
            this.lblThanks.AutoSize = true;
            this.lblThanks.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblThanks.Location = new System.Drawing.Point(5, 12);
            this.lblThanks.Name = "lblThanks";
            this.lblThanks.Size = new System.Drawing.Size(383, 24);
            this.lblThanks.TabIndex = 0;
            this.lblThanks.Text = "Thank you for downloading EvbeRex Pro";
            // 
            // lblTrialPeriodRemaining
            // 
            this.lblTrialPeriodRemaining.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrialPeriodRemaining.ForeColor = System.Drawing.Color.Red;
            this.lblTrialPeriodRemaining.Location = new System.Drawing.Point(5, 46);
            this.lblTrialPeriodRemaining.Name = "lblTrialPeriodRemaining";
            this.lblTrialPeriodRemaining.Size = new System.Drawing.Size(369, 41);
            this.lblTrialPeriodRemaining.TabIndex = 1;
            this.lblTrialPeriodRemaining.Text = "Trial period remaining: 30 days";
            // 
            // scNewsletter
            // 
            this.scNewsletter.Location = new System.Drawing.Point(9, 131);
            this.scNewsletter.Name = "scNewsletter";
            this.scNewsletter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scNewsletter.Panel1
            // 
            this.scNewsletter.Panel1.Controls.Add(this.lblOptOut);
            this.scNewsletter.Panel1.Controls.Add(this.txtEmailAddress);
            this.scNewsletter.Panel1.Controls.Add(this.txtLastName);
            this.scNewsletter.Panel1.Controls.Add(this.txtFirstName);
            this.scNewsletter.Panel1.Controls.Add(this.lblEmailAddress);
            this.scNewsletter.Panel1.Controls.Add(this.lblLastName);
            this.scNewsletter.Panel1.Controls.Add(this.lblFirstName);
            this.scNewsletter.Panel1.Controls.Add(this.lblSignupInstructions);
            // 
            // scNewsletter.Panel2
            // 
            this.scNewsletter.Panel2.Controls.Add(this.pbTrialExpires);
            this.scNewsletter.Panel2.Controls.Add(this.lblTrialExpiresWarning);
            this.scNewsletter.Panel2Collapsed = true;
            this.scNewsletter.Size = new System.Drawing.Size(419, 115);
            this.scNewsletter.SplitterDistance = 57;
            this.scNewsletter.TabIndex = 3;
            // 
            // lblOptOut
            // 
            this.lblOptOut.AutoSize = true;
            this.lblOptOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOptOut.ForeColor = System.Drawing.Color.Gray;
            this.lblOptOut.Location = new System.Drawing.Point(78, 86);
            this.lblOptOut.Name = "lblOptOut";
            this.lblOptOut.Size = new System.Drawing.Size(332, 15);
            this.lblOptOut.TabIndex = 16;
            this.lblOptOut.Text = "We will never share your e-mail address. We hate spam too!";
            // 
            // txtEmailAddress
            // 
            this.txtEmailAddress.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::RapidButton.Properties.Settings.Default, "EmailAddress", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtEmailAddress.Location = new System.Drawing.Point(82, 64);
            this.txtEmailAddress.Name = "txtEmailAddress";
            this.txtEmailAddress.Size = new System.Drawing.Size(324, 20);
            this.txtEmailAddress.TabIndex = 6;
            this.txtEmailAddress.Text = global::RapidButton.Properties.Settings.Default.EmailAddress;
            this.txtEmailAddress.TextChanged += new System.EventHandler(this.txtEmailAddress_TextChanged);
            this.txtEmailAddress.Validating += new System.ComponentModel.CancelEventHandler(this.txtEmailAddress_Validating);
            // 
            // txtLastName
            // 
            this.txtLastName.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::RapidButton.Properties.Settings.Default, "LastName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtLastName.Location = new System.Drawing.Point(279, 38);
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.Size = new System.Drawing.Size(127, 20);
            this.txtLastName.TabIndex = 4;
            this.txtLastName.Text = global::RapidButton.Properties.Settings.Default.LastName;
            this.txtLastName.TextChanged += new System.EventHandler(this.txtLastName_TextChanged);
            this.txtLastName.Validating += new System.ComponentModel.CancelEventHandler(this.txtLastName_Validating);
            // 
            // txtFirstName
            // 
            this.txtFirstName.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::RapidButton.Properties.Settings.Default, "FirstName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtFirstName.Location = new System.Drawing.Point(82, 38);
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.Size = new System.Drawing.Size(128, 20);
            this.txtFirstName.TabIndex = 2;
            this.txtFirstName.Text = global::RapidButton.Properties.Settings.Default.FirstName;
            this.txtFirstName.TextChanged += new System.EventHandler(this.txtFirstName_TextChanged);
            this.txtFirstName.Validating += new System.ComponentModel.CancelEventHandler(this.txtFirstName_Validating);
            // 
            // lblEmailAddress
            // 
            this.lblEmailAddress.AutoSize = true;
            this.lblEmailAddress.Location = new System.Drawing.Point(3, 67);
            this.lblEmailAddress.Name = "lblEmailAddress";
            this.lblEmailAddress.Size = new System.Drawing.Size(73, 13);
            this.lblEmailAddress.TabIndex = 5;
            this.lblEmailAddress.Text = "Email Address";
            // 
            // lblLastName
            // 
            this.lblLastName.AutoSize = true;
            this.lblLastName.Location = new System.Drawing.Point(216, 41);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new System.Drawing.Size(58, 13);
            this.lblLastName.TabIndex = 3;
            this.lblLastName.Text = "Last Name";
            // 
            // lblFirstName
            // 
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new System.Drawing.Point(3, 40);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new System.Drawing.Size(57, 13);
            this.lblFirstName.TabIndex = 1;
            this.lblFirstName.Text = "First Name";
            // 
            // lblSignupInstructions
            // 
            this.lblSignupInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSignupInstructions.Location = new System.Drawing.Point(-3, 14);
            this.lblSignupInstructions.Name = "lblSignupInstructions";
            this.lblSignupInstructions.Size = new System.Drawing.Size(413, 20);
            this.lblSignupInstructions.TabIndex = 0;
            this.lblSignupInstructions.Text = "Or sign-up for our newsletter and try EvbeRex Pro for yourself...";
            // 
            // bttnSignupForNewsletter
            // 
            this.bttnSignupForNewsletter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnSignupForNewsletter.Image = global::RapidButton.Properties.Resources.Email;
            this.bttnSignupForNewsletter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bttnSignupForNewsletter.Location = new System.Drawing.Point(439, 157);
            this.bttnSignupForNewsletter.Name = "bttnSignupForNewsletter";
            this.bttnSignupForNewsletter.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.bttnSignupForNewsletter.Size = new System.Drawing.Size(202, 42);
            this.bttnSignupForNewsletter.TabIndex = 6;
            this.bttnSignupForNewsletter.Text = "Sign-up to free Newsletter";
            this.bttnSignupForNewsletter.UseVisualStyleBackColor = true;
            this.bttnSignupForNewsletter.Click += new System.EventHandler(this.bttnSignupForNewsletter_Click);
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
            // ccOptionalEmailWelcome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scNewsletter);
            this.Controls.Add(this.pbWebBanner);
            this.Controls.Add(this.bttnSignupForNewsletter);
            this.Controls.Add(this.bttnRequestTrialExtension);
            this.Controls.Add(this.bttnClose);
            this.Controls.Add(this.bttnBuyNow);
            this.Controls.Add(this.bttnEnterKey);
            this.Controls.Add(this.lblRegister);
            this.Controls.Add(this.lblThanks);
            this.Controls.Add(this.lblTrialPeriodRemaining);
            this.Name = "ccOptionalEmailWelcome";
            this.Size = new System.Drawing.Size(650, 340);
            ((System.ComponentModel.ISupportInitialize)(this.pbTrialExpires)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWebBanner)).EndInit();
            this.scNewsletter.Panel1.ResumeLayout(false);
            this.scNewsletter.Panel1.PerformLayout();
            this.scNewsletter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scNewsletter)).EndInit();
            this.scNewsletter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.epFirstName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.epLastName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.epEmailAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbTrialExpires;
        private System.Windows.Forms.PictureBox pbWebBanner;
        private System.Windows.Forms.Button bttnRequestTrialExtension;
        private System.Windows.Forms.Button bttnClose;
        private System.Windows.Forms.Button bttnBuyNow;
        private System.Windows.Forms.Button bttnEnterKey;
        private System.Windows.Forms.Label lblTrialExpiresWarning;
        private System.Windows.Forms.Label lblRegister;
        private System.Windows.Forms.Label lblThanks;
        private System.Windows.Forms.Label lblTrialPeriodRemaining;
        private System.Windows.Forms.SplitContainer scNewsletter;
        private System.Windows.Forms.TextBox txtEmailAddress;
        private System.Windows.Forms.TextBox txtLastName;
        private System.Windows.Forms.TextBox txtFirstName;
        private System.Windows.Forms.Label lblEmailAddress;
        private System.Windows.Forms.Label lblLastName;
        private System.Windows.Forms.Label lblFirstName;
        private System.Windows.Forms.Label lblSignupInstructions;
        private System.Windows.Forms.Button bttnSignupForNewsletter;
        private System.Windows.Forms.Label lblOptOut;
        private System.Windows.Forms.ErrorProvider epFirstName;
        private System.Windows.Forms.ErrorProvider epLastName;
        private System.Windows.Forms.ErrorProvider epEmailAddress;
    }
}
