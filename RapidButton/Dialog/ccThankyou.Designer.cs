namespace RapidButton.Dialog
{
    partial class ccThankyou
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
            this.label2 = new System.Windows.Forms.Label();
            this.lblThankyou = new System.Windows.Forms.Label();
            this.bttnContinue = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(96, 95);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(299, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Please don\'t hesitate to contact us if you have any questions. ";
            // 
            // lblThankyou
            // 
            this.lblThankyou.AutoSize = true;
            this.lblThankyou.Location = new System.Drawing.Point(96, 58);
            this.lblThankyou.Name = "lblThankyou";
            this.lblThankyou.Size = new System.Drawing.Size(209, 13);
            this.lblThankyou.TabIndex = 4;
            this.lblThankyou.Text = "Thank you for purchasing EvbeRex Pro";
            // 
            // bttnContinue
            // 
            this.bttnContinue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnContinue.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnContinue.Image = global::RapidButton.Properties.Resources.TryNow;
            this.bttnContinue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bttnContinue.Location = new System.Drawing.Point(372, 201);
            this.bttnContinue.Name = "bttnContinue";
            this.bttnContinue.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.bttnContinue.Size = new System.Drawing.Size(202, 42);
            this.bttnContinue.TabIndex = 8;
            this.bttnContinue.Text = "Continue";
            this.bttnContinue.UseVisualStyleBackColor = true;
            this.bttnContinue.Click += new System.EventHandler(this.bttnContinue_Click);
            // 
            // ccThankyou
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bttnContinue);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblThankyou);
            this.Name = "ccThankyou";
            this.Size = new System.Drawing.Size(586, 259);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblThankyou;
        private System.Windows.Forms.Button bttnContinue;
    }
}
