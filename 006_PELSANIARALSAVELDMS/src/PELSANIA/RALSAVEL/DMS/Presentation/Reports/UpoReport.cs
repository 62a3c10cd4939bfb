/*
 * Prints or previews a one-page receipt for a submitted document as a list of labelled values.
 * ShowReport gets the label/value pairs from GetUpoFields, which reads the document's receipt
 * parser and a few document properties. It then wires DrawUpo to the print document's page event.
 * DrawUpo lays out the title and each pair from top to bottom with DrawText, which returns the
 * measured height so the vertical cursor can move down. Exceptions raised while ShowReport runs
 * are logged, optionally shown to the user, and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing.Special;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Reports
{
    /// <summary>
    /// Wydruk Urzędowego Poświadczenia Odbioru (UPO) dokumentu.
    /// </summary>
    public static class UpoReport
    {
        /// <summary>
        /// Used both as the printed heading and as the preview window caption.
        /// </summary>
        private const string ReportTitle = "Urzędowe Poświadczenie Odbioru dokumentu elektronicznego";

        public static bool ShowReport(BaseEDeclarationDocument document, bool showPreview, bool showDialog, bool showErrorMessage)
        {
            try
            {
                List<KeyValuePair<string, string>> fields = GetUpoFields(document);
                // Null means the document has no receipt parser; this counts as a plain failure,
                // not an exception.
                if (fields == null)
                {
                    if (showErrorMessage)
                    {
                        LogEx.Instance.ShowMessage(string.Format("Brak UPO dla dokumentu {0}.", document.FileName), "Drukuj UPO", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    return false;
                }

                var printDocument = new PrintDocument { DocumentName = string.Format("UPO {0}", document.FileName) };
                // The handler captures the list built once above, so each rendering of the page
                // draws the same data.
                printDocument.PrintPage += (sender, e) => DrawUpo(e, fields);
                if (!showPreview)
                {
                    // When printing directly, the print document is disposed as soon as Print
                    // returns.
                    using (printDocument)
                    {
                        printDocument.Print();
                    }
                    return true;
                }

                var previewDialog = new PrintPreviewDialog { Document = printDocument, Text = ReportTitle, Width = 800, Height = 900 };
                if (showDialog)
                {
                    // For a modal preview, both the dialog and the print document are disposed
                    // once ShowDialog returns.
                    using (previewDialog)
                    using (printDocument)
                    {
                        previewDialog.ShowDialog();
                    }
                }
                else
                {
                    // A modeless preview returns at once, so disposal is deferred until the
                    // preview window closes.
                    previewDialog.FormClosed += (sender, e) => { previewDialog.Dispose(); printDocument.Dispose(); };
                    previewDialog.Show();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                if (showErrorMessage)
                {
                    LogEx.Instance.ShowMessage(string.Format("Szczegóły:{0}{1}", Environment.NewLine, ex.Message), "Błąd wydruku UPO", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }

        private static List<KeyValuePair<string, string>> GetUpoFields(BaseEDeclarationDocument document)
        {
            // Every value is read out into the list before the parser is disposed at the end of
            // this block.
            using (UpoXmlParser upo = document.GetUpoXmlParser())
            {
                if (upo == null)
                {
                    return null;
                }

                var fields = new List<KeyValuePair<string, string>>();
                Action<string, string> add = (label, value) => fields.Add(new KeyValuePair<string, string>(label, value));
                add("Nazwa podmiotu przyjmującego dokument", upo.NazwaPodmiotuPrzyjmujacego);
                add("Numer referencyjny dokumentu", upo.IdentyfikatorDokumentu);
                add("Data wpłynięcia dokumentu", string.Format("{0:yyyy-MM-dd HH:mm:ss}", upo.DataWplyniecia));
                add("Nazwa pliku", document.FileName);
                add("Nazwa struktury logicznej", upo.NazwaStrukturyLogicznej);
                add("Okres", upo.GetPeriodText(document));
                add("Podmiot", document.Subject1Name);
                add(string.Format("Identyfikator podmiotu ({0})", upo.TypeOfSubject1TaxID), upo.Subject1TaxID);
                // The two second-subject rows appear only when the receipt carries a second tax
                // ID, so the row count varies.
                if (!string.IsNullOrEmpty(upo.Subject2TaxID))
                {
                    add("Drugi podmiot", document.Subject2Name);
                    add(string.Format("Identyfikator drugiego podmiotu ({0})", upo.TypeOfSubject2TaxID), upo.Subject2TaxID);
                }
                add("Urząd skarbowy", upo.Urzad);
                add("Skrót złożonego dokumentu", upo.SkrotZlozonyDokument);
                add("Skrót złożonej struktury", upo.SkrotOtrzymanyDokument);
                // If the first issue date is null, the second is used. If both are null, the
                // formatted value is empty and DrawUpo prints a dash.
                add("Data wystawienia UPO", string.Format("{0:yyyy-MM-dd HH:mm:ss}", upo.DataWystawieniaDokumentu ?? upo.DataWystawieniaDokumentu2));
                return fields;
            }
        }

        private static void DrawUpo(PrintPageEventArgs e, List<KeyValuePair<string, string>> fields)
        {
            Graphics graphics = e.Graphics;
            Rectangle bounds = e.MarginBounds;
            // Running top edge for the next block of text, starting at the top margin.
            float y = bounds.Top;
            using (var titleFont = new Font(FontFamily.GenericSansSerif, 13F, FontStyle.Bold))
            using (var labelFont = new Font(FontFamily.GenericSansSerif, 9F))
            using (var valueFont = new Font(FontFamily.GenericSansSerif, 10F, FontStyle.Bold))
            {
                // The title's wrapped height plus 20 units separates it from the first label.
                y += DrawText(graphics, ReportTitle, titleFont, bounds.Left, y, bounds.Width) + 20;
                foreach (KeyValuePair<string, string> field in fields)
                {
                    y += DrawText(graphics, field.Key, labelFont, bounds.Left, y, bounds.Width);
                    // Values are indented 10 units and narrowed by the same amount so they stay
                    // inside the margin, and empty values print as a dash. For example, a 14-unit
                    // label and a 16-unit value move y down by 14 + 16 + 8 = 38.
                    y += DrawText(graphics, string.IsNullOrEmpty(field.Value) ? "-" : field.Value, valueFont, bounds.Left + 10, y, bounds.Width - 10) + 8;
                }
            }
            // The report is always a single page, whatever the number of rows.
            e.HasMorePages = false;
        }

        private static float DrawText(Graphics graphics, string text, Font font, float x, float y, float width)
        {
            // Measuring with the width as the limit gives the height after wrapping, so long
            // values take several lines and push later rows down.
            SizeF size = graphics.MeasureString(text, font, (int)width);
            // NoClip lets glyphs that reach past the measured rectangle still be drawn.
            using (StringFormat format = new StringFormat(StringFormatFlags.NoClip))
            {
                graphics.DrawString(text, font, Brushes.Black, new RectangleF(x, y, width, size.Height), format);
            }
            // The caller adds this height to its y cursor to place the next text.
            return size.Height;
        }
    }
}
