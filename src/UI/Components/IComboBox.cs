/*
 * Internal contracts for standalone combo boxes, for combo box grid columns and for their typed
 * cell collections and cells.
 */
namespace BelreLio.UI.Components
{
    interface IComboBox
    {
        bool Active { get; set; }
        DataBind DataBind { get; set; }
        /// <summary>
        /// An entry can be selected by an integer or string index, with or without a
        /// ComboBox.SearchKey.
        /// </summary>
        void Select(int index, ComboBox.SearchKey searchKey);
        void Select(int index);
        void Select(string index);
        void Select(string index, ComboBox.SearchKey searchKey);
        /// <summary>
        /// Gets the SelectedValue
        /// </summary>
        ValidValue Selected { get; }
        /// <summary>
        /// SelectExclusive offers the same four index and search key combinations as Select.
        /// </summary>
        void SelectExclusive(string index);
        void SelectExclusive(string index, ComboBox.SearchKey searchKey);
        void SelectExclusive(int index);
        void SelectExclusive(int index, ComboBox.SearchKey searchKey);

        int TabOrder { get; set; }
        ValidValues ValidValues { get; set; }
        string Value { get; set; }
    }
    interface IComboBoxGridCell : IGridCell
    {
        ValidValue SelectedValue { get; set; }
        /// <summary>
        /// Gets or Sets the value of the node
        /// </summary>
        string Value { get; set; }
    }
    /// <summary>
    /// Adds a typed indexer and enumerator over ComboBoxGridColumn.ComboBoxGridCell on top of the
    /// general IGridCells contract.
    /// </summary>
    interface IComboBoxGridCells : IGridCells
    {
        ComboBoxGridColumn.ComboBoxGridCell this[int cellIndex] { get; }
        System.Collections.Generic.IEnumerator<ComboBoxGridColumn.ComboBoxGridCell> GetEnumerator();
    }
    /// <summary>
    /// The column exposes ValidValues as read-only, while the standalone combo box lets callers set
    /// it.
    /// </summary>
    interface IComboBoxGridColumn : IGridColumn
    {
        ComboBoxGridColumn.ComboBoxGridCells Cells { get; }
        ComboBoxGridColumn.DisplayTypes DisplayType { get; set; }
        ValidValues ValidValues { get; }
    }
}
