/*
 * Modal notice naming an attached button the program cannot read, with the supported families
 * listed in fixed text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RapidButton
{
  /// <summary>
  /// Modal notice shown when an attached button is of a type the program cannot read; it names the
  /// device and holds no result.
  /// </summary>
  public class frmUnsupportedDevice : Form
  {
    private System.ComponentModel.IContainer components;
    private Label lblTitle;
    private Label lblDevice;
    private Label lblSupported;
    private Button bttnClose;

    public frmUnsupportedDevice(long lDeviceId)
    {
      InitializeComponent();
      // The id is shown in uppercase hex without leading zeros, so 6699 appears as "Sensor id:
      // 0x1A2B".
      lblDevice.Text = string.Format("Sensor id: 0x{0:X}", lDeviceId);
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
      this.lblTitle = new Label();
      this.lblDevice = new Label();
      this.lblSupported = new Label();
      this.bttnClose = new Button();
      this.SuspendLayout();
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.Location = new Point(12, 9);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new Size(250, 13);
      this.lblTitle.TabIndex = 0;
      this.lblTitle.Text = "This iButton is not supported by this program.";
      // 
      // lblDevice
      // 
      this.lblDevice.AutoSize = true;
      this.lblDevice.Location = new Point(12, 34);
      this.lblDevice.Name = "lblDevice";
      this.lblDevice.Size = new Size(60, 13);
      this.lblDevice.TabIndex = 1;
      this.lblDevice.Text = "Sensor id:";
      // 
      // lblSupported
      // 
      this.lblSupported.Location = new Point(12, 59);
      this.lblSupported.Name = "lblSupported";
      this.lblSupported.Size = new Size(400, 30);
      this.lblSupported.TabIndex = 2;
      this.lblSupported.Text = "Supported are the temperature loggers DS1921 (family 21) and the temperature and humidity loggers DS1922 and DS1923 (family 41).";
      // 
      // bttnClose
      // 
      this.bttnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.bttnClose.DialogResult = DialogResult.OK;
      this.bttnClose.Location = new Point(337, 100);
      this.bttnClose.Name = "bttnClose";
      this.bttnClose.Size = new Size(75, 23);
      this.bttnClose.TabIndex = 3;
      this.bttnClose.Text = "OK";
      this.bttnClose.UseVisualStyleBackColor = true;
      // 
      // frmUnsupportedDevice
      // 
      this.AcceptButton = this.bttnClose;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.bttnClose;
      this.ClientSize = new Size(424, 135);
      this.Controls.Add(this.bttnClose);
      this.Controls.Add(this.lblSupported);
      this.Controls.Add(this.lblDevice);
      this.Controls.Add(this.lblTitle);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmUnsupportedDevice";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Unsupported Device";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
