/*
 * Shows a modal wait dialog while MissionDataCache.Load runs off the UI thread once the form is
 * first shown. It then closes itself with OK, and the caller reads the loaded list through
 * Missions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using ButtonInterface;

namespace RapidButton
{
  public class frmReadingCache : Form
  {
    private readonly MissionDataCache m_Cache;
    private List<MissionData> m_LoadedData;

    private System.ComponentModel.IContainer components;
    private Panel pnlHeader;
    private Label lblTitle;
    private Panel pnlRule;
    private Label lblErrorMessage;
    private Label label1;

    public frmReadingCache(MissionDataCache Cache)
    {
      InitializeComponent();
      if(Cache == null) {
        throw new System.ArgumentNullException(nameof(Cache));
      }
      m_Cache = Cache;
    }

    /// <summary>
    /// Load runs on a task-pool thread so the dialog keeps painting. The await resumes on the UI
    /// thread before DialogResult is set.
    /// </summary>
    private async void frmReadingCache_Shown(object sender, System.EventArgs e)
    {
      await Task.Factory.StartNew(() => {
        return m_LoadedData = m_Cache.Load();
      });
      // Mono ignores Close while a dialog that the button polling opened disables this one, and
      // a DialogResult ends the modal loop once that dialog has closed.
      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// This is null until the load task finishes, so read it only after the dialog has returned.
    /// </summary>
    public IReadOnlyCollection<MissionData> Missions
    {
      get { return m_LoadedData; }
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.pnlHeader = new Panel();
      this.lblTitle = new Label();
      this.pnlRule = new Panel();
      this.lblErrorMessage = new Label();
      this.label1 = new Label();
      this.pnlHeader.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlHeader
      // 
      this.pnlHeader.BackColor = System.Drawing.Color.White;
      this.pnlHeader.BackgroundImage = global::RapidButton.Properties.SharedResources.Header;
      this.pnlHeader.BackgroundImageLayout = ImageLayout.None;
      this.pnlHeader.Controls.Add(this.lblTitle);
      this.pnlHeader.Dock = DockStyle.Top;
      this.pnlHeader.Location = new System.Drawing.Point(0, 0);
      this.pnlHeader.Name = "pnlHeader";
      this.pnlHeader.Size = new System.Drawing.Size(506, 99);
      this.pnlHeader.TabIndex = 2;
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.BackColor = System.Drawing.Color.Transparent;
      this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblTitle.Location = new System.Drawing.Point(185, 32);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(220, 25);
      this.lblTitle.TabIndex = 0;
      this.lblTitle.Text = "Loading Mission Data";
      // 
      // pnlRule
      // 
      this.pnlRule.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.pnlRule.Dock = DockStyle.Top;
      this.pnlRule.Location = new System.Drawing.Point(0, 99);
      this.pnlRule.Name = "pnlRule";
      this.pnlRule.Size = new System.Drawing.Size(506, 3);
      this.pnlRule.TabIndex = 3;
      // 
      // lblErrorMessage
      // 
      this.lblErrorMessage.AutoSize = true;
      this.lblErrorMessage.Location = new System.Drawing.Point(31, 160);
      this.lblErrorMessage.Name = "lblErrorMessage";
      this.lblErrorMessage.Size = new System.Drawing.Size(207, 13);
      this.lblErrorMessage.TabIndex = 4;
      this.lblErrorMessage.Text = "Loading mission data from the last session.";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(31, 133);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(70, 13);
      this.label1.TabIndex = 4;
      this.label1.Text = "Please wait...";
      // 
      // frmReadingCache
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(506, 232);
      this.ControlBox = false;
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lblErrorMessage);
      this.Controls.Add(this.pnlRule);
      this.Controls.Add(this.pnlHeader);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.Name = "frmReadingCache";
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Reading Cache";
      this.Shown += new System.EventHandler(this.frmReadingCache_Shown);
      this.pnlHeader.ResumeLayout(false);
      this.pnlHeader.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
