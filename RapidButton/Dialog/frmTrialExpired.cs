/*
 * Fixed notice that the evaluation has ended; it lists what still works and where a licence is
 * entered.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RapidButton.Dialog
{
	/// <summary>
	/// Tells the user that the evaluation has ended; it holds only a fixed message and no result.
	/// </summary>
	public class frmTrialExpired : Form
	{
		public frmTrialExpired()
		{
			InitializeComponent();
		}

		#region Component Designer generated code

		private IContainer components = null;
		private Label lblTitle;
		private Label lblExplanation;
		/// <summary>
		/// As both accept and cancel button, bttnClose closes the dialog with OK on Enter or Esc.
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
			this.lblTitle = new Label();
			this.lblExplanation = new Label();
			this.bttnClose = new Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(271, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "The evaluation period has ended";
			// 
			// lblExplanation
			// 
			this.lblExplanation.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblExplanation.Location = new Point(13, 50);
			this.lblExplanation.Name = "lblExplanation";
			this.lblExplanation.Size = new Size(400, 60);
			this.lblExplanation.TabIndex = 1;
			this.lblExplanation.Text = "You can still view and save the data you have downloaded. Download, Mission and Stop Mission need a license; choose Help, About to enter one.";
			// 
			// bttnClose
			// 
			this.bttnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.bttnClose.DialogResult = DialogResult.OK;
			this.bttnClose.Location = new Point(338, 122);
			this.bttnClose.Name = "bttnClose";
			this.bttnClose.Size = new Size(75, 23);
			this.bttnClose.TabIndex = 2;
			this.bttnClose.Text = "OK";
			this.bttnClose.UseVisualStyleBackColor = true;
			// 
			// frmTrialExpired
			// 
			this.AcceptButton = this.bttnClose;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.bttnClose;
			this.ClientSize = new Size(425, 157);
			this.Controls.Add(this.bttnClose);
			this.Controls.Add(this.lblExplanation);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTrialExpired";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Evaluation";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Component Designer generated code
	}
}
