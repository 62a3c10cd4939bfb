using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering
{
    /// <summary>
    /// Paging state. MinPageNumber and MaxPageNumber stay 0 until EnsurePageNumberProperties runs,
    /// so call it after changing ItemsCount or PageSize.
    /// </summary>
    [Serializable]
    public class CommonPageSelectorState : IPageSelectorState
    {
        #region Public properties

        /// <summary>
        /// Gets or sets page size.
        /// </summary>
        public long PageSize { get; set; }

        /// <summary>
        /// Gets or sets total page items count.
        /// </summary>
        public long ItemsCount { get; set; }

        /// <summary>
        /// Gets or sets current page number.
        /// </summary>
        public long CurrentPageNumber { get; set; }

        /// <summary>
        /// Gets minimum page number decimal value.
        /// </summary>
        public decimal MinPageNumber { get; private set; }

        /// <summary>
        /// Gets maximum page number decimal value.
        /// </summary>
        public decimal MaxPageNumber { get; private set; }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Corrects min page number, max page number and current page number if necessary.
        /// </summary>
        /// <param name="setCurrentPageNumberToMinPageNumber">If true current page number will be als set to min page number.</param>
        /// <returns>Value indicating whether min, max and current page number properties are correct when this method is completed.</returns>
        public bool EnsurePageNumberProperties(bool setCurrentPageNumberToMinPageNumber)
        {
            decimal pageCount;
            // The out value is the minimum page number, not a count. It is 1 when there are pages
            // and 0 otherwise.
            MaxPageNumber = GetPageCount(out pageCount);
            MinPageNumber = pageCount;

            // Clamps the current page into [min, max]. Example: 2500 items at 1000 per page gives
            // pages 1..3, so 0 becomes 1 and 5 becomes 3.
            if (setCurrentPageNumberToMinPageNumber || CurrentPageNumber <= MinPageNumber)
            {
                CurrentPageNumber = (long)MinPageNumber;
            }
            else if (MaxPageNumber < CurrentPageNumber)
            {
                CurrentPageNumber = (long)MaxPageNumber;
            }
            // False only when there are no pages, that is, when ItemsCount or PageSize is not
            // positive.
            return CurrentPageNumber > 0;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Gets page count value.
        /// </summary>
        /// <param name="minPageNumber">minPageNumber value.</param>
        /// <returns>Page count value.</returns>
        private decimal GetPageCount(out decimal minPageNumber)
        {
            var pageCount = 0m;
            if (ItemsCount > 0 && PageSize > 0)
            {
                // Decimal division keeps the partial last page. 2500/1000 is 2.5, which rounds up
                // to 3, whereas long division would give 2.
                pageCount = Math.Ceiling(ItemsCount / (decimal)PageSize);
                if (pageCount < 0)
                {
                    pageCount = 0;
                }
            }
            minPageNumber = pageCount > 0 ? 1 : pageCount;
            return pageCount;
        }

        #endregion Private methods

        #region Object methods override

        public CommonPageSelectorState()
        {
            // Matches the 1000 preselected in CommonSortSelectorState.
            PageSize = 1000;
            ItemsCount = 0;
            CurrentPageNumber = 0;
        }

        public override string ToString()
        {
            var result = new StringBuilder();

            result.Append("{");

            result.AppendFormat("PageSize: {0}, ", PageSize);
            result.AppendFormat("ItemsCount: {0}, ", ItemsCount);
            result.AppendFormat("CurrentPageNumber: {0}, ", CurrentPageNumber);
            result.AppendFormat("MinPageNumber: {0}, ", MinPageNumber);
            result.AppendFormat("MaxPageNumber: {0}", MaxPageNumber);

            result.Append("}");

            return result.ToString();
        }

        #endregion Object methods override

        #region ISomeSelectorState explicit interface members implementation

        public virtual void AddStateParameters(SqlCommand sqlCmd)
        {
            if (PageSize > 0 && CurrentPageNumber > 0)
            {
                // This is the 1-based first row of the page, so page 3 with PageSize 1000 starts
                // at row 2001. No parameter is sent until a page is chosen.
                MsSqlHelper.AddParameter(sqlCmd, "@POCZATKOWY_NUMER_WIERSZA", SqlDbType.BigInt, 1 + ((CurrentPageNumber - 1) * PageSize));
            }
        }
        #endregion ISomeSelectorState explicit interface members implementation
    }
}
