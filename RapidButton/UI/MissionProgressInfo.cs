/*
 * User control showing the state of programming a mission onto a device. It is hidden when no
 * device is present, then visible with an in-progress icon, and finally either green with the tag
 * or address on success, or red with the error message on failure. The constructor calls
 * DeviceRemoved, so the control starts hidden.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ButtonInterface;

namespace RapidButton.UI {
    public class MissionProgressInfo : UserControl {
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Label lblMissionInfo;
        private Label lblMissionResult;
        private PictureBox pbMissionResult;

        public MissionProgressInfo() {
            InitializeComponent();
            DeviceRemoved();
        }

        private void UpdateMissionInfo(MissionConfiguration mc) {
            // A tag is preferred. Without one, the address is shown in hex, e.g. "Id: 1A2B".
            if (mc.Description.HasTag) {
                lblMissionInfo.Text = "Tag: " + mc.Description.Tag;
            } else {
                lblMissionInfo.Text = string.Format("Id: {0:X}", mc.Address);
            }
        }

        public void DeviceRemoved() {
            // Hidden and reset to the neutral background after a green or red result.
            this.Visible = false;
            this.BackColor = SystemColors.Control;
        }

        public void ProgrammingStarted(MissionConfiguration mc) {
            this.Visible = true;
            pbMissionResult.Image = Properties.SharedResources.Missioning_24;
            lblMissionResult.Text = "Missioning Device";
            this.BackColor = SystemColors.Control;
            UpdateMissionInfo(mc);
        }

        public void ProgrammingComplete(MissioningRecord Record) {
            this.Visible = true;
            // This one flag selects the icon, heading, detail text and background together.
            bool bMissioned = Record.IsMissioned;
            pbMissionResult.Image = bMissioned ? Properties.SharedResources.MissionStarted_24 : Properties.SharedResources.MissionFailed_24;
            lblMissionResult.Text = bMissioned ? "Missioning Finished" : "Mission Error";
            if (bMissioned) {
                // On success, the label shows the tag or address from the record's configuration.
                UpdateMissionInfo(Record.MissionConfigurationActual);
                this.BackColor = Color.LightGreen;
            } else {
                // On failure, the detail label holds the error text instead of the tag or id.
                lblMissionInfo.Text = Record.ErrorMessage;
                this.BackColor = Color.MistyRose;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only the component container is disposed here. base.Dispose takes care of the child
            // controls.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.lblMissionInfo = new System.Windows.Forms.Label();
            this.lblMissionResult = new System.Windows.Forms.Label();
            this.pbMissionResult = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbMissionResult)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMissionInfo
            // 
            this.lblMissionInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMissionInfo.Location = new System.Drawing.Point(5, 33);
            this.lblMissionInfo.Name = "lblMissionInfo";
            this.lblMissionInfo.Size = new System.Drawing.Size(168, 37);
            this.lblMissionInfo.TabIndex = 9;
            this.lblMissionInfo.Text = "Tag: 12345";
            // 
            // lblMissionResult
            // 
            this.lblMissionResult.AutoSize = true;
            this.lblMissionResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMissionResult.Location = new System.Drawing.Point(35, 15);
            this.lblMissionResult.Name = "lblMissionResult";
            this.lblMissionResult.Size = new System.Drawing.Size(110, 13);
            this.lblMissionResult.TabIndex = 8;
            this.lblMissionResult.Text = "Missioning Device";
            // 
            // pbMissionResult
            // 
            this.pbMissionResult.Location = new System.Drawing.Point(5, 6);
            this.pbMissionResult.Name = "pbMissionResult";
            this.pbMissionResult.Size = new System.Drawing.Size(24, 24);
            this.pbMissionResult.TabIndex = 10;
            this.pbMissionResult.TabStop = false;
            // 
            // MissionProgressInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblMissionInfo);
            this.Controls.Add(this.lblMissionResult);
            this.Controls.Add(this.pbMissionResult);
            this.Name = "MissionProgressInfo";
            this.Size = new System.Drawing.Size(178, 77);
            ((System.ComponentModel.ISupportInitialize)(this.pbMissionResult)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
