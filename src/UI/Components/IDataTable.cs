namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind DataTable. Row indexes are rows of the data table.
    /// </summary>
    interface IDataTable
    {
        void Clear();
        DataTable.DataColumns Columns { get; }
        void CopyFrom(DataTable dataTable);
        void ExecuteQuery(string query);
        string GetAsXml();
        string GetValue(string columnUniqueId, int dataTableRowIndex);
        string GetValue(int columnIndex, int dataTableRowIndex);
        void LoadFromXml(string xml);
        DataTable.DataRows Rows { get; }
        void SetValue(string columnUniqueId, int dataTableRowIndex, string value);
        string UniqueID { get; set; }
    }
}
