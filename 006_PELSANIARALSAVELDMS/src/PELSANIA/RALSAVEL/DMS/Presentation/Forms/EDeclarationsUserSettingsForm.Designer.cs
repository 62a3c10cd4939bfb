namespace PELSANIA.RALSAVEL.DMS.Presentation.Forms
{
    partial class EDeclarationsUserSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EDeclarationsUserSettingsForm));
            this.radioGroupUseTestGate = new DevExpress.XtraEditors.RadioGroup();
            this.numericUpDownSchedulerTasksTimerIntervalMinutes = new System.Windows.Forms.NumericUpDown();
            this.labelSchedulerTasksTimerIntervalMinutes = new DevExpress.XtraEditors.LabelControl();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.groupBoxUseTestGate = new System.Windows.Forms.GroupBox();
            this.checkEditSendingConfirmationRequired = new DevExpress.XtraEditors.CheckEdit();
            this.groupBoxSchedulerTasksTimerSettings = new System.Windows.Forms.GroupBox();
            this.checkedListBoxControlSchedulerTasks = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.checkEditSchedulerTasksTimerEnabled = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupUseTestGate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSchedulerTasksTimerIntervalMinutes)).BeginInit();
            this.groupBoxUseTestGate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSendingConfirmationRequired.Properties)).BeginInit();
            this.groupBoxSchedulerTasksTimerSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControlSchedulerTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSchedulerTasksTimerEnabled.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // radioGroupUseTestGate
            // 
            this.radioGroupUseTestGate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioGroupUseTestGate.EditValue = true;
            this.radioGroupUseTestGate.Location = new System.Drawing.Point(8, 38);
            this.radioGroupUseTestGate.Name = "radioGroupUseTestGate";
            this.radioGroupUseTestGate.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupUseTestGate.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupUseTestGate.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupUseTestGate.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Serwer produkcyjny Ministerstwa Finansów"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Serwer testowy (Bramka testowa)")});
            this.radioGroupUseTestGate.Size = new System.Drawing.Size(343, 54);
            this.radioGroupUseTestGate.TabIndex = 1;
            // 
            // numericUpDownSchedulerTasksTimerIntervalMinutes
            // 
            this.numericUpDownSchedulerTasksTimerIntervalMinutes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numericUpDownSchedulerTasksTimerIntervalMinutes.Location = new System.Drawing.Point(9, 118);
            this.numericUpDownSchedulerTasksTimerIntervalMinutes.Maximum = new decimal(new int[] {
            480,
            0,
            0,
            0});
            this.numericUpDownSchedulerTasksTimerIntervalMinutes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownSchedulerTasksTimerIntervalMinutes.Name = "numericUpDownSchedulerTasksTimerIntervalMinutes";
            this.numericUpDownSchedulerTasksTimerIntervalMinutes.Size = new System.Drawing.Size(44, 21);
            this.numericUpDownSchedulerTasksTimerIntervalMinutes.TabIndex = 2;
            this.numericUpDownSchedulerTasksTimerIntervalMinutes.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // labelSchedulerTasksTimerIntervalMinutes
            // 
            this.labelSchedulerTasksTimerIntervalMinutes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelSchedulerTasksTimerIntervalMinutes.Location = new System.Drawing.Point(57, 120);
            this.labelSchedulerTasksTimerIntervalMinutes.Name = "labelSchedulerTasksTimerIntervalMinutes";
            this.labelSchedulerTasksTimerIntervalMinutes.Size = new System.Drawing.Size(130, 13);
            this.labelSchedulerTasksTimerIntervalMinutes.TabIndex = 3;
            this.labelSchedulerTasksTimerIntervalMinutes.Text = "Częstotliwość (w minutach)";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(298, 277);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Anuluj";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(214, 277);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&Zapisz";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBoxUseTestGate
            // 
            this.groupBoxUseTestGate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxUseTestGate.Controls.Add(this.checkEditSendingConfirmationRequired);
            this.groupBoxUseTestGate.Controls.Add(this.radioGroupUseTestGate);
            this.groupBoxUseTestGate.Location = new System.Drawing.Point(13, 15);
            this.groupBoxUseTestGate.Name = "groupBoxUseTestGate";
            this.groupBoxUseTestGate.Size = new System.Drawing.Size(360, 94);
            this.groupBoxUseTestGate.TabIndex = 0;
            this.groupBoxUseTestGate.TabStop = false;
            this.groupBoxUseTestGate.Text = "Wysyłanie e-Deklaracji";
            // 
            // checkEditSendingConfirmationRequired
            // 
            this.checkEditSendingConfirmationRequired.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkEditSendingConfirmationRequired.Location = new System.Drawing.Point(10, 19);
            this.checkEditSendingConfirmationRequired.Name = "checkEditSendingConfirmationRequired";
            this.checkEditSendingConfirmationRequired.Properties.Caption = "Zatwierdzanie przed wysłaniem dokumentów na serwer";
            this.checkEditSendingConfirmationRequired.Size = new System.Drawing.Size(341, 19);
            this.checkEditSendingConfirmationRequired.TabIndex = 0;
            // 
            // groupBoxSchedulerTasksTimerSettings
            // 
            this.groupBoxSchedulerTasksTimerSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSchedulerTasksTimerSettings.Controls.Add(this.checkedListBoxControlSchedulerTasks);
            this.groupBoxSchedulerTasksTimerSettings.Controls.Add(this.checkEditSchedulerTasksTimerEnabled);
            this.groupBoxSchedulerTasksTimerSettings.Controls.Add(this.numericUpDownSchedulerTasksTimerIntervalMinutes);
            this.groupBoxSchedulerTasksTimerSettings.Controls.Add(this.labelSchedulerTasksTimerIntervalMinutes);
            this.groupBoxSchedulerTasksTimerSettings.Location = new System.Drawing.Point(13, 115);
            this.groupBoxSchedulerTasksTimerSettings.Name = "groupBoxSchedulerTasksTimerSettings";
            this.groupBoxSchedulerTasksTimerSettings.Size = new System.Drawing.Size(360, 144);
            this.groupBoxSchedulerTasksTimerSettings.TabIndex = 1;
            this.groupBoxSchedulerTasksTimerSettings.TabStop = false;
            this.groupBoxSchedulerTasksTimerSettings.Text = "Automatyczne wykonywanie zadań dla e-Deklaracji";
            // 
            // checkedListBoxControlSchedulerTasks
            // 
            this.checkedListBoxControlSchedulerTasks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBoxControlSchedulerTasks.Location = new System.Drawing.Point(9, 43);
            this.checkedListBoxControlSchedulerTasks.Name = "checkedListBoxControlSchedulerTasks";
            this.checkedListBoxControlSchedulerTasks.Size = new System.Drawing.Size(342, 65);
            this.checkedListBoxControlSchedulerTasks.TabIndex = 1;
            // 
            // checkEditSchedulerTasksTimerEnabled
            // 
            this.checkEditSchedulerTasksTimerEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkEditSchedulerTasksTimerEnabled.Location = new System.Drawing.Point(10, 19);
            this.checkEditSchedulerTasksTimerEnabled.Name = "checkEditSchedulerTasksTimerEnabled";
            this.checkEditSchedulerTasksTimerEnabled.Properties.Caption = "Aktywne";
            this.checkEditSchedulerTasksTimerEnabled.Size = new System.Drawing.Size(341, 19);
            this.checkEditSchedulerTasksTimerEnabled.TabIndex = 0;
            // 
            // EDeclarationsUserSettingsForm
            // 
            this.AcceptButton = this.buttonOK;
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 312);
            this.Controls.Add(this.groupBoxSchedulerTasksTimerSettings);
            this.Controls.Add(this.groupBoxUseTestGate);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EDeclarationsUserSettingsForm";
            this.Text = "e-Deklaracje Syvafen RALSAVEL - Opcje";
            this.Load += new System.EventHandler(this.UserConfigForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupUseTestGate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSchedulerTasksTimerIntervalMinutes)).EndInit();
            this.groupBoxUseTestGate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSendingConfirmationRequired.Properties)).EndInit();
            this.groupBoxSchedulerTasksTimerSettings.ResumeLayout(false);
            this.groupBoxSchedulerTasksTimerSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControlSchedulerTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSchedulerTasksTimerEnabled.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.RadioGroup radioGroupUseTestGate;
        private System.Windows.Forms.NumericUpDown numericUpDownSchedulerTasksTimerIntervalMinutes;
        private DevExpress.XtraEditors.LabelControl labelSchedulerTasksTimerIntervalMinutes;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private System.Windows.Forms.GroupBox groupBoxUseTestGate;
        private System.Windows.Forms.GroupBox groupBoxSchedulerTasksTimerSettings;
        private DevExpress.XtraEditors.CheckEdit checkEditSchedulerTasksTimerEnabled;
        private DevExpress.XtraEditors.CheckedListBoxControl checkedListBoxControlSchedulerTasks;
        private DevExpress.XtraEditors.CheckEdit checkEditSendingConfirmationRequired;
    }
}
