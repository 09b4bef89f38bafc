namespace PelleLin
{
    partial class ExchangeDiagnosticForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExchangeDiagnosticForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.ctlExchangeDiagnostics1 = new ctlExchangeDiagnostics();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ctlExchangeDiagnostics1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1026, 516);
            this.panel1.TabIndex = 0;
            // 
            // ctlExchangeDiagnostics1
            // 
            this.ctlExchangeDiagnostics1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlExchangeDiagnostics1.Location = new System.Drawing.Point(0, 0);
            this.ctlExchangeDiagnostics1.Name = "ctlExchangeDiagnostics1";
            this.ctlExchangeDiagnostics1.Size = new System.Drawing.Size(1026, 516);
            this.ctlExchangeDiagnostics1.TabIndex = 0;
            // 
            // ExchangeDiagnosticForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1026, 516);
            this.Controls.Add(this.panel1);
            this.Icon = global::PelleLin.Properties.Resources.Icon;
            this.Name = "ExchangeDiagnosticForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Диагностика обмена по ШС";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExchangeDiagnosticForm_FormClosing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private ctlExchangeDiagnostics ctlExchangeDiagnostics1;
    }
}
