namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind DataColumn. Cells holds one cell per row of the table.
    /// </summary>
    interface IDataColumn
    {
        DataColumn.DataCells Cells { get; }
        int MaxLength { get; set; }
        DataColumn.DataColumnTypes Type { get; set; }
        string UniqueID { get; set; }
    }
}
