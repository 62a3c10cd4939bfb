/*
 * Modal dialog that edits an AuthorizationData instance in place. The constructor builds a
 * two-column table of captions and editors, adds an OK/Cancel row, then loads the current values.
 * OnFormClosing copies the edited values back into the same Data object only when the dialog
 * closes with OK, so Cancel leaves it untouched.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Forms
{
	using System;
	using System.Windows.Forms;

	using DevExpress.XtraEditors;

	using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;

	/// <summary>
	/// Formularz danych autoryzujących (podpis deklaracji autoryzacją przychodami).
	/// </summary>
	public class AuthorizationDataForm : XtraForm
	{
		private ComboBox comboTaxIdentType = new ComboBox();
		private TextEdit editNumber = new TextEdit();
		private TextEdit editFirstName = new TextEdit();
		private TextEdit editLastName = new TextEdit();
		private DateTimePicker editBirthDate = new DateTimePicker();
		/// <summary>
		/// Two decimal places and an unbounded maximum; the minimum stays at the default 0, so
		/// assigning a negative amount throws.
		/// </summary>
		private NumericUpDown editAmountOfTax = new NumericUpDown { DecimalPlaces = 2, Maximum = decimal.MaxValue };

		public AuthorizationData Data { get; private set; }

		public AuthorizationDataForm(AuthorizationData data)
		{
			this.Data = data;
			this.Text = "Dane autoryzujące";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new System.Drawing.Size(380, 230);

			var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			this.comboTaxIdentType.DropDownStyle = ComboBoxStyle.DropDownList;
			// Only NIP and PESEL can be chosen; DropDownList forbids free text.
			this.comboTaxIdentType.Items.AddRange(new object[] { TaxIdentificationType.NIP, TaxIdentificationType.PESEL });
			this.editBirthDate.Format = DateTimePickerFormat.Short;
			this.AddRow(table, "Rodzaj identyfikatora", this.comboTaxIdentType);
			this.AddRow(table, "Identyfikator", this.editNumber);
			this.AddRow(table, "Imię", this.editFirstName);
			this.AddRow(table, "Nazwisko", this.editLastName);
			this.AddRow(table, "Data urodzenia", this.editBirthDate);
			this.AddRow(table, "Kwota przychodu", this.editAmountOfTax);

			var buttonOK = new SimpleButton { Text = "&Zatwierdź", DialogResult = DialogResult.OK };
			var buttonCancel = new SimpleButton { Text = "&Anuluj", DialogResult = DialogResult.Cancel };
			var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
			buttons.Controls.Add(buttonCancel);
			buttons.Controls.Add(buttonOK);
			// AddRow has already advanced RowCount, so the buttons land on the row after the last
			// editor and span both columns.
			table.Controls.Add(buttons, 0, table.RowCount);
			table.SetColumnSpan(buttons, 2);
			this.Controls.Add(table);
			// Enter and Escape trigger OK and Cancel, whose DialogResult closes the form.
			this.AcceptButton = buttonOK;
			this.CancelButton = buttonCancel;

			// A value not in the list leaves the combo with no selection.
			this.comboTaxIdentType.SelectedItem = data.TaxIdentType;
			this.editNumber.Text = data.Number;
			this.editFirstName.Text = data.FirstName;
			this.editLastName.Text = data.LastName;
			// The date must lie within the picker's MinDate..MaxDate range or the assignment
			// throws.
			this.editBirthDate.Value = data.BirthDate;
			this.editAmountOfTax.Value = data.AmountOfTax;
		}

		private void AddRow(TableLayoutPanel table, string caption, Control control)
		{
			control.Dock = DockStyle.Fill;
			table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
			// Post-increment places the label and editor on the same row before moving to the
			// next.
			table.Controls.Add(control, 1, table.RowCount++);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Values reach Data only on OK, and into the instance passed to the constructor, not a
			// copy.
			if (this.DialogResult == DialogResult.OK)
			{
				this.Data.TaxIdentType = (TaxIdentificationType)this.comboTaxIdentType.SelectedItem;
				this.Data.Number = this.editNumber.Text;
				this.Data.FirstName = this.editFirstName.Text;
				this.Data.LastName = this.editLastName.Text;
				// Only the date part is kept, dropping any time of day from the picker.
				this.Data.BirthDate = this.editBirthDate.Value.Date;
				this.Data.AmountOfTax = this.editAmountOfTax.Value;
			}
			base.OnFormClosing(e);
		}
	}
}
