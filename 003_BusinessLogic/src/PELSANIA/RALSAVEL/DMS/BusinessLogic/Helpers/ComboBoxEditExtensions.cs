namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers
{
	using System;
	using System.Data;
	using System.Linq;

	using DevExpress.XtraEditors;

	/// <summary>
	/// Element <c>ComboBoxEdit</c>.
	/// </summary>
	public class ComboBoxEditItem
	{
		/// <summary>
		/// Gets wartość informacyjna <see cref="ComboBoxEdit" />'a.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// Gets wartość wyświetlana w liście <see cref="ComboBoxEdit" />'a.
		/// </summary>
		public string Displaytext { get; private set; }

		/// <summary>
		/// Inicjalizuje nową instancję klasy <see cref="ComboBoxEditItem" />.
		/// </summary>
		/// <param name="value">Wartość informacyjna <see cref="ComboBoxEdit" />'a.</param>
		/// <param name="displaytext">Wartość wyświetlana w liście <see cref="ComboBoxEdit" />'a.</param>
		public ComboBoxEditItem(string value, string displaytext)
		{
			this.Value = value;
			this.Displaytext = displaytext;
		}

		/// <summary>
		/// Zwraca wyświetlane na kontrolce dane.
		/// </summary>
		/// <returns>Wyświetlane na kontrolce dane.</returns>
		public override string ToString()
		{
			// ComboBoxEdit shows an item through its ToString, so the list displays Displaytext
			// while Value stays hidden.
			return this.Displaytext;
		}
	}

	/// <summary>
	/// Zbiór metod rozszerzeńialnych do bibliotek DevExpress.
	/// </summary>
	public static class ComboBoxEditExtensions
	{
		/// <summary>
		/// Załadowanie elementów do listy <see cref="ComboBoxEdit" />'a.
		/// </summary>
		/// <param name="comboBoxEdit"><see cref="ComboBoxEdit" /> do wypełnienia.</param>
		/// <param name="dataSource">Wykaz elementów.</param>
		/// <param name="valueMember">Informacyjna tekstowa wartość elementu.</param>
		/// <param name="displayMember">Wyświetlany na liście tekst elementu.</param>
		/// <returns><c>true</c> lub <c>false</c> /.</returns>
		public static bool ExAddItems(this ComboBoxEdit comboBoxEdit, DataView dataSource, string valueMember, string displayMember)
		{
			// The old items are cleared first, so each load replaces the list instead of appending
			// to it.
			if (comboBoxEdit.Properties.Items.Count > 0)
			{
				comboBoxEdit.Properties.Items.Clear();
			}

			// Tag keeps the source view itself. It is null after ExClearItems.
			comboBoxEdit.Tag = dataSource;
			if (dataSource != null)
			{
				foreach (DataRowView dataRowView in dataSource)
				{
					// string.Format turns null and DBNull into an empty string, so missing cells
					// become "" rather than failing. A column name absent from the view makes the
					// indexer throw.
					comboBoxEdit.Properties.Items.Add(new ComboBoxEditItem(string.Format("{0}", dataRowView[valueMember]), string.Format("{0}", dataRowView[displayMember])));
				}
			}

			// This returns true on every path.
			return true;
		}

		/// <summary>
		/// Usunięcie wszystkich elementów z wykazu <see cref="ComboBoxEdit" />'a.
		/// </summary>
		/// <param name="comboBoxEdit"><see cref="ComboBoxEdit" /> do wyczyszczenia.</param>
		/// <returns><c>true</c> lub <c>false</c> /.</returns>
		public static bool ExClearItems(this ComboBoxEdit comboBoxEdit)
		{
			// A null view only clears the items and sets Tag to null.
			return ExAddItems(comboBoxEdit, null, null, null);
		}

		/// <summary>
		/// Pobranie tekstu informacyjnego wybranego elementu wykazu <see cref="ComboBoxEdit" />'a.
		/// </summary>
		/// <param name="comboBoxEdit"><see cref="ComboBoxEdit" /> ze znanym informacyjnym wykazem.</param>
		/// <returns>Zawartość informacyjnego tekstu elementu.</returns>
		public static string ExGetItemvalue(this ComboBoxEdit comboBoxEdit)
		{
			var selectedItem = comboBoxEdit.SelectedItem as ComboBoxEditItem;
			// The result is null when nothing is selected or the selected item is not a
			// ComboBoxEditItem.
			return selectedItem != null ? selectedItem.Value : null;
		}

		/// <summary>
		/// Wybranie elementu o określonej informacyjnej wartości.
		/// </summary>
		/// <param name="comboBoxEdit"><see cref="ComboBoxEdit" /> do którego wykazu dodawany jest element.</param>
		/// <param name="value">Szukana wartość informacyjna wybieranego elementu.</param>
		/// <returns>Powodzenie operacji.</returns>
		public static bool ExSelectItem(this ComboBoxEdit comboBoxEdit, string value)
		{
			int index = 0;
			// The cast throws if the list holds items of any other type. The comparison is
			// ordinal, and the first match wins.
			foreach (ComboBoxEditItem item in comboBoxEdit.Properties.Items)
			{
				if (item.Value == value)
				{
					break;
				}

				index++;
			}

			// The index reaches Count only when no item matched. In that case the current
			// selection is left as it is.
			if (index >= comboBoxEdit.Properties.Items.Count)
			{
				return false;
			}

			comboBoxEdit.SelectedIndex = index;
			return true;
		}
	}
}
