/*
 * Makes a DevExpress bar static item usable with Windows Forms data binding by supplying the
 * binding context and bindings collection that IBindableComponent requires, each created lazily on
 * first read.
 */
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Registrator;


namespace PELSANIA.RALSAVEL.DMS.App.Controls
{
    public class BindableBarStaticItem : BarStaticItem, IBindableComponent
    {
        BindingContext _bindingContext;

        public BindingContext BindingContext
        {
            // Falls back to a private context when none is assigned.
            get { return this._bindingContext ?? (this._bindingContext = new BindingContext()); }
            set { this._bindingContext = value; }
        }

        ControlBindingsCollection dataBindings = null;
        [
            Category("Data")
        ]
        public ControlBindingsCollection DataBindings
        {
            get
            {
                // Cached so that bindings added through the getter are kept.
                if (this.dataBindings == null)
                    this.dataBindings = new ControlBindingsCollection(this);
                return this.dataBindings;
            }
        }
    }
}
