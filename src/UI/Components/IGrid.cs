using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind Grid. Row indexes are grid rows; GetDataTableRowIndex maps them to
    /// rows of the data table.
    /// </summary>
    interface IGrid
    {
        void AutoResizeColumns();
        int CollapseLevel { get; set; }
        CacheList<string, GridColumn> Columns { get; }
        DataTable DataTable { get; set; }
        void ExecuteQuery(string query);
        int GetDataTableRowIndex(int gridRowIndex);
        string GetValue(string columnUniqueId, int gridRowIndex);
        int RowHeadersWidth { get; set; }
        Grid.GridRows Rows { get; }
        Grid.SelectedGridRows SelectedRows { get; }
        Grid.SelectionModes SelectionMode { get; set; }
        void SetValue(string columnUniqueId, int gridRowIndex, string value);
        /// <summary>
        /// Empties the column cache
        /// </summary>
        void UpdateCache();
    }
    /// <summary>
    /// Grouping of the rows: collapse, expand and the parent of a row.
    /// </summary>
    interface IGridRows
    {
        void Collapse(int rowIndex);
        void CollapseAll();
        int Count { get; }
        void Expand(int rowIndex);
        void ExpandAll();
        int GetParentRowIndex(int rowIndex);
        bool IsExpanded(int rowIndex);
        bool IsLeaf(int rowIndex);
        bool IsSelected(int rowIndex);
    }
    /// <summary>
    /// RowIndex returns the row of the index-th selected row; without an order type, in the order
    /// the rows were selected.
    /// </summary>
    interface ISelectedGridRows
    {
        void Add(int rowIndex);
        void Add(int rowIndex, int rowCount);
        void Clear();
        int Count { get; }
        void Remove(int rowIndex);
        int RowIndex(int index);
        int RowIndex(int index, Grid.SelectedGridRows.OrderTypes orderType);
    }
}
