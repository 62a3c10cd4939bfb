using System.Data;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
    /// <summary>
    /// Combo entry pairing a stored value with its display text.
    /// </summary>
    public class ComboBoxEditItem
    {
        public string Value { get; private set; }
        public string Displaytext { get; private set; }

        public ComboBoxEditItem(string value, string displaytext)
        {
            this.Value = value;
            this.Displaytext = displaytext;
        }

        public override string ToString()
        {
            // The combo box shows items through ToString, so this text is what the user sees.
            return this.Displaytext;
        }
    }

    public static class ComboBoxEditExtensions
    {
        /// <summary>
        /// Dodaje do obiektu (referencja) typu ComboBoxEdit elementy. Wszystkie istniejące przedtem elementy w kontroli zostaną usunięte.
        /// </summary>
        /// <param name="comboBoxEdit">Istniejąca referencja do obiektu typu ComboBoxEdit (kontrola).</param>
        /// <param name="dataSource">Źródło danych (DataView z kolumnami wskazanymi przez valueMember i displayMember). Może być null'em w przypadku wyczyszczenia elementów kontrolki.</param>
        /// <param name="valueMember">Właściwość typu pola wartości.</param>
        /// <param name="displayMember">Właściwość typu pola wyświetlanego (tekstu).</param>
        /// <returns>Zawsze true.</returns>
        public static bool ExAddItems(this DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit, DataView dataSource, string valueMember, string displayMember)
        {
            if (comboBoxEdit.Properties.Items.Count > 0)
            {
                comboBoxEdit.Properties.Items.Clear();
            }
            // Tag is always replaced by the data view, even when that is null.
            comboBoxEdit.Tag = dataSource;
            if (dataSource != null)
            {
                foreach (DataRowView dataRowView in dataSource)
                {
                    // Appending "" turns null or DBNull cells into empty strings instead of
                    // failing.
                    comboBoxEdit.Properties.Items.Add(new ComboBoxEditItem(dataRowView[valueMember] + "", dataRowView[displayMember] + ""));
                }
            }
            return true;
        }

        /// <summary>
        /// Czyści elementy w referencji do obiektu typu ComboBoxEdit. Zastosowanie: w przypadku do czyszczenia elementów w istniejącej kontrolce.
        /// </summary>
        /// <param name="comboBoxEdit">Referencja do obiektu typu ComboBoxEdit (kontrola).</param>
        /// <returns>Zawsze true.</returns>
        public static bool ExClearItems(this DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit)
        {
            // With a null source only the clearing and the Tag reset happen. The member names are
            // never read.
            return comboBoxEdit.ExAddItems(null, null, null);
        }

        /// <summary>
        /// Metoda zwraca wartość wybranego elementu.
        /// </summary>
        /// <param name="comboBoxEdit">Kontrola.</param>
        /// <returns>Wartość wybranego elementu.</returns>
        public static string ExGetItemvalue(this DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit)
        {
            // item.Value to numer id
            // item.Displaytext to tekst prezentacji
            var selectedItem = comboBoxEdit.SelectedItem as ComboBoxEditItem;
            // Null when nothing is selected or the selection is not a ComboBoxEditItem.
            return selectedItem != null ? selectedItem.Value : null;
        }

        /// <summary>
        /// Metoda wyszukuje wartość value w liście kontroli comboBoxEdit. Jeżeli element istnieje, zostaje wybrany.
        /// </summary>
        /// <param name="comboBoxEdit">Kontrola.</param>
        /// <param name="value">Wartość przekazywana do kontroli.</param>
        /// <returns>Czy udało się ustawić wybrany element w kontroli.</returns>
        public static bool ExSelectItem(this DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit, string value)
        {
            int i = 0;
            foreach (var item in comboBoxEdit.Properties.Items)
            {
                // Case-sensitive ordinal compare, and the first match wins. The cast throws on a
                // foreign item reached before a match.
                if (((ComboBoxEditItem)item).Value == value)
                {
                    break;
                }
                i++;
            }
            // Without a match the loop leaves i equal to Count. The selection is then left
            // unchanged.
            if (i >= comboBoxEdit.Properties.Items.Count)
            {
                return false;
            }
            comboBoxEdit.SelectedIndex = i;
            return true;
        }
    }
}
