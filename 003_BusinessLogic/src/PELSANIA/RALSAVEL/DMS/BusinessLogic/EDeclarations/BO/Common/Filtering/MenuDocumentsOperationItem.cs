using System;
using System.Windows.Forms;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering
{
    [Serializable()]
    public class MenuDocumentsOperationItem
    {
        public string OperationName { get; set; }

        public string OperationTip { get; set; }

        /// <summary>
        /// This is a delegate, so serializing the item also serializes the handler's target object,
        /// which must itself be serializable.
        /// </summary>
        public EventHandler OperationHandler { get; set; }

        public int? ImageIndex { get; set; }

        public Keys? ItemShortcutKey { get; set; }

        public Keys? ItemShortcutSecondKey { get; set; }
    }
}
