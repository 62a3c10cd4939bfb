namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering
{
    /// <summary>
    /// Only the manager is set by the constructor; Started and RunInCurrentThread start as false.
    /// </summary>
    public class RefreshingLayoutPagerStateManagerEventArgsValue
    {
        /// <summary>
        /// Gets or sets the layout pager state manager.
        /// </summary>
        public ILayoutPagerStateManager LayoutPagerStateManager { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this filtering operation RefreshingLayoutPagerStateManager event is started.
        /// </summary>
        public bool Started { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this RefreshingLayoutPagerStateManager event started already should run in current thread (the same thread).
        /// This value is typically used during debugging.
        /// </summary>
        public bool RunInCurrentThread { get; set; }

        public RefreshingLayoutPagerStateManagerEventArgsValue(ILayoutPagerStateManager layoutPagerStateManager)
        {
            LayoutPagerStateManager = layoutPagerStateManager;
        }
    }
}
