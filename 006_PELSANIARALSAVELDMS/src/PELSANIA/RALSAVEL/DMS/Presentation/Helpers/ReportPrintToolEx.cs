using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
    public class ReportPrintToolEx : ReportPrintTool
    {
        public ReportPrintToolEx(IReport report)
            : base(report)
        {
        }

        /// <summary>
        /// Wyświetla podany formularz podglądu wydruku jako okno modalne. Formularz jest zwalniany po zamknięciu.
        /// </summary>
        /// <param name="form">Formularz podglądu wydruku.</param>
        /// <param name="owner">Okno nadrzędne.</param>
        /// <param name="lookAndFeel">Wygląd formularza.</param>
        public void ShowPreviewDialogEx(XtraForm form, IWin32Window owner, UserLookAndFeel lookAndFeel)
        {
            // The form is disposed even if BeforeShowPreview throws or the preview is cancelled.
            // Callers must not reuse it afterwards.
            try
            {
                this.BeforeShowPreview(form, lookAndFeel);
                // When CancelPending is set after preparation, the dialog is skipped but the form
                // is still disposed.
                if (!this.CancelPending)
                {
                    ((IPrintPreviewForm)form).ShowDialog(owner, lookAndFeel);
                }
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Przygotowuje formularz podglądu wydruku ze wstążką menu.
        /// </summary>
        /// <param name="lookAndFeel">Wygląd formularza.</param>
        /// <returns>Przygotowany formularz podglądu.</returns>
        public PrintPreviewRibbonFormEx PreparePreviewRibbonForm(UserLookAndFeel lookAndFeel)
        {
            // Unlike ShowPreviewDialogEx, this does not dispose the form. The caller owns the
            // returned form.
            PrintPreviewRibbonFormEx previewRibbonForm = this.PreviewRibbonForm;
            this.BeforeShowPreview(previewRibbonForm, lookAndFeel);
            return previewRibbonForm;
        }
    }
}
