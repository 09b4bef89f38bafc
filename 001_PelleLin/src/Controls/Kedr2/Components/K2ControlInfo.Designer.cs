namespace PelleLin.Controls.Kedr2.Components
{
    partial class K2ControlInfo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblPRM = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblTesting = new System.Windows.Forms.Label();
            this.pnlTesting = new CommClassLib.Controls.CustomPanel();
            this.lblOutput = new System.Windows.Forms.Label();
            this.pnlOutput = new CommClassLib.Controls.CustomPanel();
            this.lblPlace = new System.Windows.Forms.Label();
            this.lblDist = new System.Windows.Forms.Label();
            this.lblControl = new System.Windows.Forms.Label();
            this.customPanel2 = new CommClassLib.Controls.CustomPanel();
            this.pnlLocal = new CommClassLib.Controls.CustomPanel();
            this.pnlRemote = new CommClassLib.Controls.CustomPanel();
            this.customPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPRM
            // 
            this.lblPRM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPRM.Location = new System.Drawing.Point(114, 79);
            this.lblPRM.Name = "lblPRM";
            this.lblPRM.Size = new System.Drawing.Size(78, 23);
            this.lblPRM.TabIndex = 38;
            this.lblPRM.Text = "ПРМ";
            this.lblPRM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.Location = new System.Drawing.Point(116, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 23);
            this.label2.TabIndex = 37;
            this.label2.Text = "GOOSE";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTesting
            // 
            this.lblTesting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblTesting.Location = new System.Drawing.Point(3, 2);
            this.lblTesting.Name = "lblTesting";
            this.lblTesting.Size = new System.Drawing.Size(76, 23);
            this.lblTesting.TabIndex = 31;
            this.lblTesting.Text = "ТЕСТ";
            this.lblTesting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlTesting
            // 
            this.pnlTesting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlTesting.BackColor = System.Drawing.Color.Black;
            this.pnlTesting.ForeColor = System.Drawing.Color.Black;
            this.pnlTesting.LineWidth = 2F;
            this.pnlTesting.Location = new System.Drawing.Point(85, 7);
            this.pnlTesting.Margin = new System.Windows.Forms.Padding(6);
            this.pnlTesting.Name = "pnlTesting";
            this.pnlTesting.Size = new System.Drawing.Size(24, 12);
            this.pnlTesting.Smoothing = 0.5F;
            this.pnlTesting.TabIndex = 32;
            this.pnlTesting.Text = "rctIndi";
            // 
            // lblOutput
            // 
            this.lblOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOutput.Location = new System.Drawing.Point(3, 79);
            this.lblOutput.Name = "lblOutput";
            this.lblOutput.Size = new System.Drawing.Size(76, 23);
            this.lblOutput.TabIndex = 29;
            this.lblOutput.Text = "ВЫВОД";
            this.lblOutput.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlOutput
            // 
            this.pnlOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlOutput.BackColor = System.Drawing.Color.Black;
            this.pnlOutput.ForeColor = System.Drawing.Color.Black;
            this.pnlOutput.LineWidth = 2F;
            this.pnlOutput.Location = new System.Drawing.Point(85, 84);
            this.pnlOutput.Margin = new System.Windows.Forms.Padding(6);
            this.pnlOutput.Name = "pnlOutput";
            this.pnlOutput.Size = new System.Drawing.Size(24, 12);
            this.pnlOutput.Smoothing = 0.5F;
            this.pnlOutput.TabIndex = 30;
            this.pnlOutput.Text = "rctIndi";
            // 
            // lblPlace
            // 
            this.lblPlace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPlace.Location = new System.Drawing.Point(114, 27);
            this.lblPlace.Name = "lblPlace";
            this.lblPlace.Size = new System.Drawing.Size(78, 23);
            this.lblPlace.TabIndex = 36;
            this.lblPlace.Text = "МЕСТ.";
            this.lblPlace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDist
            // 
            this.lblDist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDist.Location = new System.Drawing.Point(114, 51);
            this.lblDist.Name = "lblDist";
            this.lblDist.Size = new System.Drawing.Size(78, 23);
            this.lblDist.TabIndex = 35;
            this.lblDist.Text = "ДИСТ.";
            this.lblDist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblControl
            // 
            this.lblControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblControl.Location = new System.Drawing.Point(3, 41);
            this.lblControl.Name = "lblControl";
            this.lblControl.Size = new System.Drawing.Size(76, 23);
            this.lblControl.TabIndex = 34;
            this.lblControl.Text = "УПРАВЛ.";
            this.lblControl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // customPanel2
            // 
            this.customPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.customPanel2.Controls.Add(this.pnlLocal);
            this.customPanel2.Controls.Add(this.pnlRemote);
            this.customPanel2.LineWidth = 1.5F;
            this.customPanel2.Location = new System.Drawing.Point(81, 29);
            this.customPanel2.Margin = new System.Windows.Forms.Padding(6);
            this.customPanel2.Name = "customPanel2";
            this.customPanel2.Size = new System.Drawing.Size(32, 45);
            this.customPanel2.Smoothing = 0.25F;
            this.customPanel2.TabIndex = 33;
            this.customPanel2.Text = "rctIndi";
            // 
            // pnlLocal
            // 
            this.pnlLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlLocal.BackColor = System.Drawing.Color.Black;
            this.pnlLocal.ForeColor = System.Drawing.Color.Black;
            this.pnlLocal.LineWidth = 2F;
            this.pnlLocal.Location = new System.Drawing.Point(4, 5);
            this.pnlLocal.Margin = new System.Windows.Forms.Padding(6);
            this.pnlLocal.Name = "pnlLocal";
            this.pnlLocal.Size = new System.Drawing.Size(24, 12);
            this.pnlLocal.Smoothing = 0.5F;
            this.pnlLocal.TabIndex = 24;
            this.pnlLocal.Text = "rctIndi";
            // 
            // pnlRemote
            // 
            this.pnlRemote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlRemote.BackColor = System.Drawing.Color.Black;
            this.pnlRemote.ForeColor = System.Drawing.Color.Black;
            this.pnlRemote.LineWidth = 2F;
            this.pnlRemote.Location = new System.Drawing.Point(4, 29);
            this.pnlRemote.Margin = new System.Windows.Forms.Padding(6);
            this.pnlRemote.Name = "pnlRemote";
            this.pnlRemote.Size = new System.Drawing.Size(24, 12);
            this.pnlRemote.Smoothing = 0.5F;
            this.pnlRemote.TabIndex = 23;
            this.pnlRemote.Text = "rctIndi";
            // 
            // K2ControlInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPRM);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblTesting);
            this.Controls.Add(this.pnlTesting);
            this.Controls.Add(this.lblOutput);
            this.Controls.Add(this.pnlOutput);
            this.Controls.Add(this.lblPlace);
            this.Controls.Add(this.lblDist);
            this.Controls.Add(this.lblControl);
            this.Controls.Add(this.customPanel2);
            this.Name = "Kedr2Info";
            this.Size = new System.Drawing.Size(195, 104);
            this.customPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblPRM;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblTesting;
        private CommClassLib.Controls.CustomPanel pnlTesting;
        private System.Windows.Forms.Label lblOutput;
        private CommClassLib.Controls.CustomPanel pnlOutput;
        private System.Windows.Forms.Label lblPlace;
        private System.Windows.Forms.Label lblDist;
        private System.Windows.Forms.Label lblControl;
        private CommClassLib.Controls.CustomPanel customPanel2;
        private CommClassLib.Controls.CustomPanel pnlLocal;
        private CommClassLib.Controls.CustomPanel pnlRemote;
    }
}
