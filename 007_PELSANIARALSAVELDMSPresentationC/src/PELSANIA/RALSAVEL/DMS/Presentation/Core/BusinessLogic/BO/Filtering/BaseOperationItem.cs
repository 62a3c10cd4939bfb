using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering
{
    /// <summary>
    /// Shared data for one menu operation. Because the class is serializable, OperationHandler is
    /// serialized with it, so the delegate's target object must also be serializable.
    /// </summary>
    [Serializable]
    public abstract class BaseOperationItem
    {
        #region Public properties

        /// <summary>
        /// Gets or sets <see cref="Image"/> associated with operation.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Gets or sets <see cref="Image"/> index associated with operation.
        /// </summary>
        public int? ImageIndex { get; set; }

        /// <summary>
        /// Gets or sets operation name.
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// Gets or sets operation tip.
        /// </summary>
        public string OperationTip { get; set; }

        /// <summary>
        /// Gets or sets "click" event handler associated with operation.
        /// </summary>
        public EventHandler OperationHandler { get; set; }

        /// <summary>
        /// Gets or sets tag associated with operation.
        /// </summary>
        public object Tag { get; set; }

        #endregion
    }

    /// <summary>
    /// A null key means no shortcut is assigned.
    /// </summary>
    [Serializable]
    public class MenuOperationItem : BaseOperationItem
    {
        #region Public properties

        /// <summary>
        /// Gets or sets shortcut key associated with operation.
        /// </summary>
        public Keys? ItemShortcutKey { get; set; }

        /// <summary>
        /// Gets or sets second shortcut key associated with operation.
        /// </summary>
        public Keys? ItemShortcutSecondKey { get; set; }

        #endregion
    }

    /// <summary>
    /// IsChecked stays false until it is set.
    /// </summary>
    [Serializable]
    public class ContextMenuOperationItem : BaseOperationItem
    {
        #region Public properties

        /// <summary>
        /// Gets or sets context menu item type.
        /// </summary>
        public ContextMenuOperationItemType ItemType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this item is checked. Typically used by visible context menus.
        /// </summary>
        public bool IsChecked { get; set; }

        #endregion
    }
}
