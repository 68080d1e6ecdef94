using System;

namespace RapidButton
{
	partial class ccMissionPanel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.chkUseTag = new System.Windows.Forms.CheckBox();
			this.numTag = new System.Windows.Forms.NumericUpDown();
			this.numSampleRate = new System.Windows.Forms.NumericUpDown();
			this.chkAutoIncrementTag = new System.Windows.Forms.CheckBox();
			this.bttnNextTag = new System.Windows.Forms.Button();
			this.bttnPreviousTag = new System.Windows.Forms.Button();
			this.txtTagSuffix = new System.Windows.Forms.TextBox();
			this.txtTagPrefix = new System.Windows.Forms.TextBox();
			this.lblStartInPast = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblStartRecordingTime = new System.Windows.Forms.Label();
			this.dtpStartMissionTime = new System.Windows.Forms.DateTimePicker();
			this.tmrUpdateStartIndicator = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.numTag)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSampleRate)).BeginInit();
			this.SuspendLayout();
			// 
			// chkUseTag
			// 
			this.chkUseTag.AutoSize = true;
			this.chkUseTag.Checked = global::RapidButton.Properties.Settings.Default.UseTag;
			this.chkUseTag.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkUseTag.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::RapidButton.Properties.Settings.Default, "UseTag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.chkUseTag.Location = new System.Drawing.Point(15, 1);
			this.chkUseTag.Name = "chkUseTag";
			this.chkUseTag.Size = new System.Drawing.Size(76, 17);
			this.chkUseTag.TabIndex = 27;
			this.chkUseTag.Text = "Write Tag:";
			this.chkUseTag.UseVisualStyleBackColor = true;
			this.chkUseTag.CheckedChanged += new System.EventHandler(this.chkUseTag_CheckedChanged);
			// 
			// numTag
			// 
			this.numTag.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::RapidButton.Properties.Settings.Default, "TagValue", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.numTag.Location = new System.Drawing.Point(182, 0);
			this.numTag.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
			this.numTag.Name = "numTag";
			this.numTag.Size = new System.Drawing.Size(51, 20);
			this.numTag.TabIndex = 15;
			this.numTag.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numTag.ThousandsSeparator = true;
			this.numTag.Value = global::RapidButton.Properties.Settings.Default.TagValue;
			// 
			// numSampleRate
			// 
			this.numSampleRate.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::RapidButton.Properties.Settings.Default, "SampleRate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.numSampleRate.Location = new System.Drawing.Point(97, 52);
			this.numSampleRate.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.numSampleRate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numSampleRate.Name = "numSampleRate";
			this.numSampleRate.Size = new System.Drawing.Size(51, 20);
			this.numSampleRate.TabIndex = 20;
			this.numSampleRate.Value = global::RapidButton.Properties.Settings.Default.SampleRate;
			// 
			// chkAutoIncrementTag
			// 
			this.chkAutoIncrementTag.AutoSize = true;
			this.chkAutoIncrementTag.Checked = global::RapidButton.Properties.Settings.Default.AutoIncrementTag;
			this.chkAutoIncrementTag.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAutoIncrementTag.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::RapidButton.Properties.Settings.Default, "AutoIncrementTag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.chkAutoIncrementTag.Location = new System.Drawing.Point(324, 53);
			this.chkAutoIncrementTag.Name = "chkAutoIncrementTag";
			this.chkAutoIncrementTag.Size = new System.Drawing.Size(119, 17);
			this.chkAutoIncrementTag.TabIndex = 25;
			this.chkAutoIncrementTag.Text = "Auto-increment Tag";
			this.chkAutoIncrementTag.UseVisualStyleBackColor = true;
			// 
			// bttnNextTag
			// 
			this.bttnNextTag.Location = new System.Drawing.Point(413, 0);
			this.bttnNextTag.Name = "bttnNextTag";
			this.bttnNextTag.Size = new System.Drawing.Size(83, 46);
			this.bttnNextTag.TabIndex = 24;
			this.bttnNextTag.Text = "Next Tag";
			this.bttnNextTag.UseVisualStyleBackColor = true;
			this.bttnNextTag.Click += new System.EventHandler(this.bttnNextTag_Click);
			// 
			// bttnPreviousTag
			// 
			this.bttnPreviousTag.Location = new System.Drawing.Point(324, 0);
			this.bttnPreviousTag.Name = "bttnPreviousTag";
			this.bttnPreviousTag.Size = new System.Drawing.Size(83, 46);
			this.bttnPreviousTag.TabIndex = 23;
			this.bttnPreviousTag.Text = "Previous Tag";
			this.bttnPreviousTag.UseVisualStyleBackColor = true;
			this.bttnPreviousTag.Click += new System.EventHandler(this.bttnPreviousTag_Click);
			// 
			// txtTagSuffix
			// 
			this.txtTagSuffix.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::RapidButton.Properties.Settings.Default, "TagSuffix", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.txtTagSuffix.Location = new System.Drawing.Point(239, 0);
			this.txtTagSuffix.Name = "txtTagSuffix";
			this.txtTagSuffix.Size = new System.Drawing.Size(79, 20);
			this.txtTagSuffix.TabIndex = 16;
			this.txtTagSuffix.Text = global::RapidButton.Properties.Settings.Default.TagSuffix;
			// 
			// txtTagPrefix
			// 
			this.txtTagPrefix.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::RapidButton.Properties.Settings.Default, "TagPrefix", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.txtTagPrefix.Location = new System.Drawing.Point(97, 0);
			this.txtTagPrefix.Name = "txtTagPrefix";
			this.txtTagPrefix.Size = new System.Drawing.Size(79, 20);
			this.txtTagPrefix.TabIndex = 14;
			this.txtTagPrefix.Text = global::RapidButton.Properties.Settings.Default.TagPrefix;
			// 
			// lblStartInPast
			// 
			this.lblStartInPast.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
			this.lblStartInPast.Location = new System.Drawing.Point(219, 54);
			this.lblStartInPast.Name = "lblStartInPast";
			this.lblStartInPast.Size = new System.Drawing.Size(99, 16);
			this.lblStartInPast.TabIndex = 21;
			this.lblStartInPast.Text = "Start is in the Past";
			this.lblStartInPast.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(154, 54);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(43, 13);
			this.label2.TabIndex = 22;
			this.label2.Text = "minutes";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(25, 54);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(66, 13);
			this.label1.TabIndex = 19;
			this.label1.Text = "Sample rate:";
			// 
			// lblStartRecordingTime
			// 
			this.lblStartRecordingTime.AutoSize = true;
			this.lblStartRecordingTime.Location = new System.Drawing.Point(0, 30);
			this.lblStartRecordingTime.Name = "lblStartRecordingTime";
			this.lblStartRecordingTime.Size = new System.Drawing.Size(91, 13);
			this.lblStartRecordingTime.TabIndex = 17;
			this.lblStartRecordingTime.Text = "Start recording at:";
			// 
			// dtpStartMissionTime
			// 
			this.dtpStartMissionTime.CustomFormat = "dd MMMM yyyy, hh:mm tt";
			this.dtpStartMissionTime.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::RapidButton.Properties.Settings.Default, "StartTime", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.dtpStartMissionTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStartMissionTime.Location = new System.Drawing.Point(97, 26);
			this.dtpStartMissionTime.Name = "dtpStartMissionTime";
			this.dtpStartMissionTime.Size = new System.Drawing.Size(221, 20);
			this.dtpStartMissionTime.TabIndex = 18;
			this.dtpStartMissionTime.Value = global::RapidButton.Properties.Settings.Default.StartTime;
			// 
			// tmrUpdateStartIndicator
			// 
			this.tmrUpdateStartIndicator.Enabled = true;
			this.tmrUpdateStartIndicator.Interval = 500;
			this.tmrUpdateStartIndicator.Tick += new System.EventHandler(this.tmrUpdateStartIndicator_Tick);
			// 
			// ccMissionPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkUseTag);
			this.Controls.Add(this.numTag);
			this.Controls.Add(this.numSampleRate);
			this.Controls.Add(this.chkAutoIncrementTag);
			this.Controls.Add(this.bttnNextTag);
			this.Controls.Add(this.bttnPreviousTag);
			this.Controls.Add(this.txtTagSuffix);
			this.Controls.Add(this.txtTagPrefix);
			this.Controls.Add(this.lblStartInPast);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblStartRecordingTime);
			this.Controls.Add(this.dtpStartMissionTime);
			this.Name = "ccMissionPanel";
			this.Size = new System.Drawing.Size(497, 78);
			((System.ComponentModel.ISupportInitialize)(this.numTag)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSampleRate)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.CheckBox chkUseTag;
		private System.Windows.Forms.NumericUpDown numTag;
		private System.Windows.Forms.NumericUpDown numSampleRate;
		private System.Windows.Forms.CheckBox chkAutoIncrementTag;
		private System.Windows.Forms.Button bttnNextTag;
		private System.Windows.Forms.Button bttnPreviousTag;
		private System.Windows.Forms.TextBox txtTagSuffix;
		private System.Windows.Forms.TextBox txtTagPrefix;
		private System.Windows.Forms.Label lblStartInPast;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblStartRecordingTime;
		private System.Windows.Forms.DateTimePicker dtpStartMissionTime;
		private System.Windows.Forms.Timer tmrUpdateStartIndicator;
	}
}
