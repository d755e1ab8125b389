/*
 * Internal contracts for a cell with a string value and for an indexed, counted collection of such
 * cells.
 */
namespace BelreLio.UI.Components
{
    interface IDataCell
    {
        string Value { get; set; }
    }
    interface IDataCells
    {
        DataColumn.DataCell this[int cellIndex] { get; }
        int Count { get; }
    }
}
