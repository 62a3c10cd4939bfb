/*
 * Returns a list of filtered data items of whatever type the caller requests.
 */
using System.Collections.Generic;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling
{
    public interface IFilteredDataFactory
    {
        List<TRowBoundItemDataType> GetFilteredData<TRowBoundItemDataType>();
    }
}
