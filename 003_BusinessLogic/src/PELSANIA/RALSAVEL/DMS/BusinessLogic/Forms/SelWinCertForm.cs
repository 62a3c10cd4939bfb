/*
 * Shows a modal list of certificates taken from a new CertificatesState and records the user's
 * pick back into that same State object. The constructor builds the controls, creates the state
 * and fills the list, in that order. Each row carries its certificate object in Tag. Selecting a
 * row stores that certificate, enables the OK button and refreshes the detail panel. After the
 * dialog closes, State holds the chosen certificate.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Forms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using DevExpress.XtraEditors;

	using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;

	using SBX509;

	public class SelWinCertForm : XtraForm
	{
		private System.ComponentModel.IContainer components;
		private Label labelTopLine;
		private ListView listViewCertificates;
		private GroupBox groupBoxDetail;
		private SimpleButton buttonOK;
		private SimpleButton buttonCancel;
		private Label labelPrivateKey;
		private Label labelUsage;
		private TextEdit editPrivateKey;
		private TextEdit editUsage;
		private ColumnHeader chCertificateID;
		private ColumnHeader chIssuedBy;
		private ColumnHeader chValidFrom;
		private ColumnHeader chValidTo;
		private ColumnHeader chIssuedTo;
		private ColumnHeader chPrivateKeyExists;

		public CertificatesState State { get; private set; }

		public SelWinCertForm()
		{
			this.InitializeComponent();
			// Must run after InitializeComponent and before FillCertificates, which reads
			// State.CertificatesDataList and writes into listViewCertificates.
			this.State = new CertificatesState();
			this.FillCertificates();
		}

		private void FillCertificates()
		{
			ListViewItem item;
			foreach (CertificateData certificateData in this.State.CertificatesDataList)
			{
				// The serial number fills the first column, and the subitems follow the column
				// order set in InitializeComponent. The subject therefore lands under "issued to"
				// and the issuer under "issued by".
				item = this.listViewCertificates.Items.Add(certificateData.SerialNumber);
				item.SubItems.Add(certificateData.Subject);
				item.SubItems.Add(certificateData.Issuer);
				item.SubItems.Add(certificateData.ValidFrom);
				item.SubItems.Add(certificateData.ValidTo);
				item.SubItems.Add(certificateData.PrivateKeyExists);
				// Keeping the certificate in Tag lets the selection handler recover it directly
				// from the row, without any index lookup.
				item.Tag = certificateData.Certificate;
			}

			// Syncs the detail panel with whatever certificate State holds before the user selects
			// anything.
			this.UpdateCertInfo();
		}

		private void UpdateCertInfo()
		{
			bool show = this.State.Certificate != null;
			this.labelPrivateKey.Visible = show;
			this.labelUsage.Visible = show;
			this.editPrivateKey.Visible = show;
			this.editUsage.Visible = show;
			this.editPrivateKey.Text = show ? CertificateData.GetPrivateKeyExists(this.State.Certificate) : null;
			this.editUsage.Text = show ? CertificateData.GetUsage(this.State.Certificate) : null;
		}

		private void listViewCertificates_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The event also fires when the selection is cleared, and Count 0 then yields null.
			// The 'as' cast likewise yields null for a Tag of any other type.
			this.State.Certificate = listViewCertificates.SelectedItems.Count > 0? this.listViewCertificates.SelectedItems[0].Tag as TElX509Certificate : null;
			// OK stays disabled until a certificate is selected, which matches its initial Enabled
			// = false in InitializeComponent.
			this.buttonOK.Enabled = this.State.Certificate != null;
			this.UpdateCertInfo();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelWinCertForm));
			this.labelTopLine = new System.Windows.Forms.Label();
			this.listViewCertificates = new System.Windows.Forms.ListView();
			this.chCertificateID = new System.Windows.Forms.ColumnHeader();
			this.chIssuedTo = new System.Windows.Forms.ColumnHeader();
			this.chIssuedBy = new System.Windows.Forms.ColumnHeader();
			this.chValidFrom = new System.Windows.Forms.ColumnHeader();
			this.chValidTo = new System.Windows.Forms.ColumnHeader();
			this.chPrivateKeyExists = new System.Windows.Forms.ColumnHeader();
			this.groupBoxDetail = new System.Windows.Forms.GroupBox();
			this.editUsage = new DevExpress.XtraEditors.TextEdit();
			this.editPrivateKey = new DevExpress.XtraEditors.TextEdit();
			this.labelUsage = new System.Windows.Forms.Label();
			this.labelPrivateKey = new System.Windows.Forms.Label();
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.groupBoxDetail.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editUsage.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editPrivateKey.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelTopLine
			// 
			this.labelTopLine.AutoSize = true;
			this.labelTopLine.Location = new System.Drawing.Point(12, 10);
			this.labelTopLine.Name = "labelTopLine";
			this.labelTopLine.Size = new System.Drawing.Size(141, 13);
			this.labelTopLine.TabIndex = 0;
			this.labelTopLine.Text = "Wybierz właściwy certyfikat";
			// 
			// listViewCertificates
			// 
			this.listViewCertificates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewCertificates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCertificateID,
            this.chIssuedTo,
            this.chIssuedBy,
            this.chValidFrom,
            this.chValidTo,
            this.chPrivateKeyExists});
			this.listViewCertificates.FullRowSelect = true;
			this.listViewCertificates.Location = new System.Drawing.Point(12, 34);
			this.listViewCertificates.Name = "listViewCertificates";
			this.listViewCertificates.Size = new System.Drawing.Size(560, 209);
			this.listViewCertificates.TabIndex = 1;
			this.listViewCertificates.UseCompatibleStateImageBehavior = false;
			this.listViewCertificates.View = System.Windows.Forms.View.Details;
			this.listViewCertificates.SelectedIndexChanged += new System.EventHandler(this.listViewCertificates_SelectedIndexChanged);
			// 
			// chCertificateID
			// 
			this.chCertificateID.Text = "Identyfikator certyfikatu";
			this.chCertificateID.Width = 130;
			// 
			// chIssuedTo
			// 
			this.chIssuedTo.Text = "Wystawiony dla";
			this.chIssuedTo.Width = 100;
			// 
			// chIssuedBy
			// 
			this.chIssuedBy.Text = "Wystawiony przez";
			this.chIssuedBy.Width = 100;
			// 
			// chValidFrom
			// 
			this.chValidFrom.Text = "Ważny od";
			this.chValidFrom.Width = 70;
			// 
			// chValidTo
			// 
			this.chValidTo.Text = "Ważny do";
			this.chValidTo.Width = 70;
			// 
			// chPrivateKeyExists
			// 
			this.chPrivateKeyExists.Text = "Klucz prywatny istnieje";
			this.chPrivateKeyExists.Width = 85;
			// 
			// groupBoxDetail
			// 
			this.groupBoxDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxDetail.Controls.Add(this.editUsage);
			this.groupBoxDetail.Controls.Add(this.editPrivateKey);
			this.groupBoxDetail.Controls.Add(this.labelUsage);
			this.groupBoxDetail.Controls.Add(this.labelPrivateKey);
			this.groupBoxDetail.Location = new System.Drawing.Point(12, 249);
			this.groupBoxDetail.Name = "groupBoxDetail";
			this.groupBoxDetail.Size = new System.Drawing.Size(560, 75);
			this.groupBoxDetail.TabIndex = 2;
			this.groupBoxDetail.TabStop = false;
			// 
			// editUsage
			// 
			this.editUsage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.editUsage.EditValue = "";
			this.editUsage.Location = new System.Drawing.Point(155, 45);
			this.editUsage.Name = "editUsage";
			this.editUsage.Properties.ReadOnly = true;
			this.editUsage.Size = new System.Drawing.Size(395, 20);
			this.editUsage.TabIndex = 4;
			// 
			// editPrivateKey
			// 
			this.editPrivateKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.editPrivateKey.EditValue = "";
			this.editPrivateKey.Location = new System.Drawing.Point(155, 17);
			this.editPrivateKey.Name = "editPrivateKey";
			this.editPrivateKey.Properties.ReadOnly = true;
			this.editPrivateKey.Size = new System.Drawing.Size(395, 20);
			this.editPrivateKey.TabIndex = 3;
			// 
			// labelUsage
			// 
			this.labelUsage.Location = new System.Drawing.Point(12, 48);
			this.labelUsage.Name = "labelUsage";
			this.labelUsage.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.labelUsage.Size = new System.Drawing.Size(139, 14);
			this.labelUsage.TabIndex = 2;
			this.labelUsage.Text = "Wykorzystanie certyfikatu";
			// 
			// labelPrivateKey
			// 
			this.labelPrivateKey.Location = new System.Drawing.Point(12, 20);
			this.labelPrivateKey.Name = "labelPrivateKey";
			this.labelPrivateKey.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.labelPrivateKey.Size = new System.Drawing.Size(139, 14);
			this.labelPrivateKey.TabIndex = 0;
			this.labelPrivateKey.Text = "Prywanty klucz istnieje";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Location = new System.Drawing.Point(411, 332);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "&Zatwierdź";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(497, 332);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "&Anuluj";
			// 
			// SelWinCertForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(584, 368);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxDetail);
			this.Controls.Add(this.listViewCertificates);
			this.Controls.Add(this.labelTopLine);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(600, 300);
			this.Name = "SelWinCertForm";
			this.ShowInTaskbar = false;
			this.Text = "Certyfikaty Windows";
			this.TopMost = true;
			this.groupBoxDetail.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editUsage.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editPrivateKey.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}


		#endregion
	}
}
