/*
 * Lets a DevExpress bar static item take WinForms data bindings by implementing
 * IBindableComponent. The binding context and bindings collection are each created on first read,
 * and setting BindingContext replaces the lazily made one.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Controls
{
    public class BindableBarStaticItem : BarStaticItem, IBindableComponent
    {
        private BindingContext _bindingContext;

        public BindingContext BindingContext
        {
            get
            {
                return _bindingContext ?? (_bindingContext = new BindingContext());
            }

            set { _bindingContext = value; }
        }

        private ControlBindingsCollection dataBindings;

        public ControlBindingsCollection DataBindings
        {
            get
            {
                return dataBindings ?? (dataBindings = new ControlBindingsCollection(this));
            }
        }
    }
}
