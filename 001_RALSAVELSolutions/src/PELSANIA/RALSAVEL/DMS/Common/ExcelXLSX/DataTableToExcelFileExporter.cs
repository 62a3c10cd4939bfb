/*
 * Declares two contracts that return header text, one for a whole DataTable and one for a single
 * DataColumn.
 */
using System.Xml.Serialization;
using System.Data;


namespace PELSANIA.RALSAVEL.DMS.Common.ExcelXLSX
{
    public interface IDataTableHeaderTextProvider
    {
        string GetHeaderText(DataTable dataTable);
    }

    public interface IDataColumnHeaderTextProvider
    {
        string GetHeaderText(DataColumn dataColumn);
    }
}
