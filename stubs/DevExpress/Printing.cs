// Stand-in for DevExpress DevExpress.XtraPrinting and DevExpress.XtraReports (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting.Preview;

namespace DevExpress.XtraPrinting.Preview
{
    public interface IPrintPreviewForm
    {
        DialogResult ShowDialog(IWin32Window owner, UserLookAndFeel lookAndFeel);
    }

    public class PrintPreviewRibbonFormEx : RibbonForm, IPrintPreviewForm
    {
        public DialogResult ShowDialog(IWin32Window owner, UserLookAndFeel lookAndFeel)
        {
            // lookAndFeel is ignored in this stub, whereas DevExpress applies it to the preview
            // form.
            return ShowDialog(owner);
        }
    }
}

namespace DevExpress.XtraReports
{
    public interface IReport
    {
    }
}

namespace DevExpress.XtraReports.UI
{
    public class ReportPrintTool
    {
        private PrintPreviewRibbonFormEx previewRibbonForm;

        public ReportPrintTool(IReport report)
        {
            Report = report;
        }

        public IReport Report { get; }

        public PrintPreviewRibbonFormEx PreviewRibbonForm { get { return previewRibbonForm ?? (previewRibbonForm = new PrintPreviewRibbonFormEx()); } }

        protected bool CancelPending { get; set; }

        protected virtual void BeforeShowPreview(Form form, UserLookAndFeel lookAndFeel)
        {
        }
    }
}
