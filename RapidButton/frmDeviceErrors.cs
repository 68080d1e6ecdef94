/*
 * Shows a fixed-size dialog, centred on its parent, with one static message saying the iButton
 * device or adapter failed. It has no buttons or logic of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RapidButton
{
  public class frmDeviceErrors : Form
  {
    private System.ComponentModel.IContainer components;
    private Label label1;


    public frmDeviceErrors()
    {
      InitializeComponent();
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
      this.label1 = new Label();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new Point(12, 9);
      this.label1.Name = "label1";
      this.label1.Size = new Size(360, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "An error was detected with the iButton device or adapter. Please try again. ";
      // 
      // frmDeviceErrors
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(451, 264);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmDeviceErrors";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Device Errors";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
