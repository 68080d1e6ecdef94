using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENVAREL.Services;

namespace RapidButton.Dialog
{
	/// <summary>
	/// Reminds the user of the evaluation: it hosts the reminder page and shows the buttons that
	/// remain. It closes with OK when the user continues while the trial lasts, or when a licence
	/// is entered; any other way of closing it means the user did not accept the reminder.
	/// </summary>
	public class frmRemind : Form
	{
		private readonly IResourceCurator m_Curator;
		private readonly IReminderPage m_Page;

		public frmRemind(IResourceCurator Curator)
		{
			if (Curator == null)
			{
				throw new ArgumentNullException(nameof(Curator));
			}
			m_Curator = Curator;

			InitializeComponent();

			m_Page = ccWelcome;
			m_Page.Remaining = m_Curator.GetResourceInfo().Remaining;
			m_Page.BuyNow += Page_BuyNow;
			m_Page.EnterLicense += Page_EnterLicense;
			m_Page.Continue += Page_Continue;
			m_Page.VisitWebsite += Page_VisitWebsite;
		}

		#region Event Handlers

		private void frmRemind_Shown(object sender, EventArgs e)
		{
			m_Page.SetFocus();
		}

		private void Page_BuyNow(object sender, EventArgs e)
		{
			ZENVAREL.Shell.WebBrowser.ShowUrl(new Uri(ZENVAREL.Persistence.ZENVARELApplicationSection.GetConfigSection().Urls.Purchase));
		}

		private void Page_EnterLicense(object sender, EventArgs e)
		{
			if (m_Curator.Register(this))
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// The page's close button has already set its own result, Cancel while the trial lasts and
		/// Abort once it has ended; only a lasting trial turns it into OK.
		/// </summary>
		private void Page_Continue(object sender, EventArgs e)
		{
			if (m_Curator.GetResourceInfo().State == TrialState.TrialActive)
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		private void Page_VisitWebsite(object sender, ZENVAREL.EventValueArgs<Uri> e)
		{
			ZENVAREL.Shell.WebBrowser.ShowUrl(e.Current);
		}

		#endregion Event Handlers

		#region Component Designer generated code

		private IContainer components = null;
		private ccSimpleWelcome ccWelcome;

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
			this.ccWelcome = new ccSimpleWelcome();
			this.SuspendLayout();
			// 
			// ccWelcome
			// 
			this.ccWelcome.Dock = DockStyle.Fill;
			this.ccWelcome.Location = new Point(8, 8);
			this.ccWelcome.Name = "ccWelcome";
			this.ccWelcome.Size = new Size(586, 259);
			this.ccWelcome.TabIndex = 0;
			// 
			// frmRemind
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(602, 275);
			this.Controls.Add(this.ccWelcome);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmRemind";
			this.Padding = new Padding(8);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Evaluation";
			this.Shown += new EventHandler(this.frmRemind_Shown);
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code
	}
}
