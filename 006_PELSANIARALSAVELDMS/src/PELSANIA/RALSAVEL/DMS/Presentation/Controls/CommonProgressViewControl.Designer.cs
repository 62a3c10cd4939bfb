namespace PELSANIA.RALSAVEL.DMS.Presentation.Controls
{
    partial class CommonProgressViewControl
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
            this.progressBarControlFailures = new DevExpress.XtraEditors.ProgressBarControl();
            this.progressBarControlSuccessful = new DevExpress.XtraEditors.ProgressBarControl();
            this.progressPanel = new DevExpress.XtraWaitForm.ProgressPanel();
            this.buttonBreak = new DevExpress.XtraEditors.SimpleButton();
            this.progressBarControlTotal = new DevExpress.XtraEditors.ProgressBarControl();
            this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlFailures.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlSuccessful.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlTotal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            this.panelControlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBarControlFailures
            // 
            this.progressBarControlFailures.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarControlFailures.Location = new System.Drawing.Point(0, 111);
            this.progressBarControlFailures.Name = "progressBarControlFailures";
            this.progressBarControlFailures.Size = new System.Drawing.Size(415, 12);
            this.progressBarControlFailures.TabIndex = 4;
            // 
            // progressBarControlSuccessful
            // 
            this.progressBarControlSuccessful.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarControlSuccessful.Location = new System.Drawing.Point(0, 93);
            this.progressBarControlSuccessful.Name = "progressBarControlSuccessful";
            this.progressBarControlSuccessful.Size = new System.Drawing.Size(415, 12);
            this.progressBarControlSuccessful.TabIndex = 3;
            // 
            // progressPanel
            // 
            this.progressPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel.Appearance.Options.UseBackColor = true;
            this.progressPanel.AppearanceCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.progressPanel.AppearanceCaption.Options.UseFont = true;
            this.progressPanel.AppearanceDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.progressPanel.AppearanceDescription.Options.UseFont = true;
            this.progressPanel.Caption = "Proszę czekać ...";
            this.progressPanel.Description = "Postęp";
            this.progressPanel.Location = new System.Drawing.Point(0, 0);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Size = new System.Drawing.Size(415, 66);
            this.progressPanel.TabIndex = 1;
            // 
            // buttonBreak
            // 
            this.buttonBreak.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBreak.Location = new System.Drawing.Point(355, 158);
            this.buttonBreak.Name = "buttonBreak";
            this.buttonBreak.Size = new System.Drawing.Size(75, 24);
            this.buttonBreak.TabIndex = 5;
            this.buttonBreak.TabStop = false;
            this.buttonBreak.Text = "&Przerwij";
            this.buttonBreak.Click += new System.EventHandler(this.buttonBreak_Click);
            // 
            // progressBarControlTotal
            // 
            this.progressBarControlTotal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarControlTotal.Location = new System.Drawing.Point(0, 75);
            this.progressBarControlTotal.Name = "progressBarControlTotal";
            this.progressBarControlTotal.Size = new System.Drawing.Size(415, 12);
            this.progressBarControlTotal.TabIndex = 2;
            // 
            // panelControlMain
            // 
            this.panelControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlMain.Controls.Add(this.progressPanel);
            this.panelControlMain.Controls.Add(this.progressBarControlFailures);
            this.panelControlMain.Controls.Add(this.progressBarControlTotal);
            this.panelControlMain.Controls.Add(this.progressBarControlSuccessful);
            this.panelControlMain.Location = new System.Drawing.Point(15, 29);
            this.panelControlMain.Name = "panelControlMain";
            this.panelControlMain.Size = new System.Drawing.Size(415, 123);
            this.panelControlMain.TabIndex = 0;
            // 
            // CommonProgressViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControlMain);
            this.Controls.Add(this.buttonBreak);
            this.Name = "CommonProgressViewControl";
            this.Size = new System.Drawing.Size(444, 202);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlFailures.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlSuccessful.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlTotal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.panelControlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.ProgressBarControl progressBarControlFailures;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlSuccessful;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel;
        private DevExpress.XtraEditors.SimpleButton buttonBreak;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlTotal;
        private DevExpress.XtraEditors.PanelControl panelControlMain;
    }
}
