/*
 * Modal notice for a missing 1-Wire driver. The caller supplies the download address, which is
 * shown as the link text and opened in the browser when clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RapidButton
{
  /// <summary>
  /// Modal notice shown when the 1-Wire driver is not installed; it links to the page where the
  /// driver can be downloaded.
  /// </summary>
  public class frmMissingDriver : Form
  {
    /// <summary>
    /// Kept so the click handler opens the same address the link displays.
    /// </summary>
    private readonly Uri m_uriDriver;

    private System.ComponentModel.IContainer components;
    private Label lblMessage;
    private LinkLabel llDriver;
    private Button bttnClose;

    public frmMissingDriver(Uri uriDriver)
    {
      InitializeComponent();
      m_uriDriver = uriDriver;
      // uriDriver must not be null, because AbsoluteUri is read from it here.
      llDriver.Text = uriDriver.AbsoluteUri;
    }

    private void llDriver_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      ZENVAREL.Shell.WebBrowser.ShowUrl(m_uriDriver);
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
      this.lblMessage = new Label();
      this.llDriver = new LinkLabel();
      this.bttnClose = new Button();
      this.SuspendLayout();
      // 
      // lblMessage
      // 
      this.lblMessage.Location = new Point(12, 9);
      this.lblMessage.Name = "lblMessage";
      this.lblMessage.Size = new Size(400, 44);
      this.lblMessage.TabIndex = 0;
      this.lblMessage.Text = "The 1-Wire driver for the iButton adaptor is not installed. Install the driver from the page below, then start this program again.";
      // 
      // llDriver
      // 
      this.llDriver.AutoSize = true;
      this.llDriver.Location = new Point(12, 60);
      this.llDriver.Name = "llDriver";
      this.llDriver.Size = new Size(100, 13);
      this.llDriver.TabIndex = 1;
      this.llDriver.TabStop = true;
      this.llDriver.Text = "driver";
      this.llDriver.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llDriver_LinkClicked);
      // 
      // bttnClose
      // 
      this.bttnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.bttnClose.DialogResult = DialogResult.OK;
      this.bttnClose.Location = new Point(337, 90);
      this.bttnClose.Name = "bttnClose";
      this.bttnClose.Size = new Size(75, 23);
      this.bttnClose.TabIndex = 2;
      this.bttnClose.Text = "Close";
      this.bttnClose.UseVisualStyleBackColor = true;
      // 
      // frmMissingDriver
      // 
      this.AcceptButton = this.bttnClose;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.bttnClose;
      this.ClientSize = new Size(424, 125);
      this.Controls.Add(this.bttnClose);
      this.Controls.Add(this.llDriver);
      this.Controls.Add(this.lblMessage);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmMissingDriver";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Driver Not Found";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
