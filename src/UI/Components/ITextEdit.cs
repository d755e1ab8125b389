namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract. Value is the stored text; DisplayValue is the text as shown.
    /// </summary>
    interface ITextEdit
    {
        bool Active { get; set; }
        string ChooseFromListAlias { get; set; }
        string ChooseFromListUID { get; set; }
        DataBind DataBind { get; set; }
        string DisplayValue { get; set; }
        bool SuppressZeros { get; set; }
        int TabOrder { get; set; }
        string Value { get; set; }
    }
    /// <summary>
    /// The grid-cell variant carries only the Value and can press its link.
    /// </summary>
    interface ITextEditGridCell : IGridCell
    {
        void PressLink();
        string Value { get; set; }
    }
    interface ITextEditGridCells : IGridCells
    {
        TextEditGridColumn.TextEditGridCell this[int cellIndex] { get; }
        System.Collections.Generic.IEnumerator<TextEditGridColumn.TextEditGridCell> GetEnumerator();
    }
    interface ITextEditGridColumn : IGridColumn
    {
        TextEditGridColumn.TextEditGridCells Cells { get; }
        string ChooseFromListAlias { get; set; }
        string ChooseFromListUID { get; set; }
        /// <summary>
        /// The object type that the cells link to
        /// </summary>
        string LinkObjectType { get; set; }
    }
}
