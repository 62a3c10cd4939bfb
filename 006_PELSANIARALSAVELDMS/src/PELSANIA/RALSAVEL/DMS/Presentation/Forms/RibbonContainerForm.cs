/*
 * An MDI parent form, 900x650, with a new empty ribbon assigned and added as a child control.
 */
using System.Drawing;
using DevExpress.XtraBars.Ribbon;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Forms
{
    public class RibbonContainerForm : RibbonForm
    {
        public RibbonContainerForm()
        {
            this.IsMdiContainer = true;
            this.Size = new Size(900, 650);
            this.Ribbon = new RibbonControl();
            this.Controls.Add(this.Ribbon);
        }
    }
}
