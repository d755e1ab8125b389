namespace BelreLio.UI.Components
{
    /// <summary>
    /// Exposes both Checked and the string Value. ValOn and ValOff give the values written to the
    /// data source.
    /// </summary>
    interface ICheckBox
    {
        bool Checked { get; set; }
        DataBind DataBind { get; set; }
        /// <summary>
        /// The value that Form.DataSource.Value will get when the checkbox is unchecked
        /// </summary>
        string ValOff { get; set; }
        /// <summary>
        /// The value that Form.DataSource.Value will get when the checkbox is checked
        /// </summary>
        string ValOn { get; set; }
        string Value { get; set; }
    }
    /// <summary>
    /// The grid-cell variant has Checked and Value but no ValOn or ValOff.
    /// </summary>
    interface ICheckBoxGridCell : IGridCell
    {
        bool Checked { get; set; }
        string Value { get; set; }
    }
    interface ICheckBoxGridCells : IGridCells
    {
        CheckBoxGridColumn.CheckBoxGridCell this[int cellIndex] { get; }
        System.Collections.Generic.IEnumerator<CheckBoxGridColumn.CheckBoxGridCell> GetEnumerator();
    }
    interface ICheckBoxGridColumn : IGridColumn
    {
        CheckBoxGridColumn.CheckBoxGridCells Cells { get; }
    }
}
