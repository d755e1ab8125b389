using System.Collections.Generic;
using System.Drawing;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind GridColumn. SpecificGridColumn wraps the same column in the class
    /// of its Type.
    /// </summary>
    interface IGridColumn
    {
        bool AffectsFormMode { get; set; }
        Color BackgroundColor { get; set; }
        GridColumn.GridCells Cells { get; }
        void ClickOnTitle();
        void ClickOnTitle(GridColumn.ClickTypes clickType);
        void ClickOnTitle(GridColumn.ClickTypes clickType, GridColumn.Modifier modifierMask);
        string Description { get; set; }
        bool Editable { get; set; }
        int FontSize { get; set; }
        GridColumn.FontStyles FontStyle { get; set; }
        Color ForegroundColor { get; set; }
        bool RightJustified { get; set; }
        bool Sortable { get; set; }
        GridColumn SpecificGridColumn { get; }
        GridColumn.Types Type { get; set; }
        string UniqueID { get; set; }
        /// <summary>
        /// The title of the column
        /// </summary>
        string Value { get; set; }
        bool Visible { get; set; }
        int Width { get; set; }
    }
    /// <summary>
    /// The shorter Click overloads click once, without modifiers.
    /// </summary>
    interface IGridCell
    {
        void Click();
        void Click(bool doubleClick);
        void Click(bool doubleClick, GridColumn.Modifier modifierMask);
        string Value { get; set; }
    }
    interface IGridCells
    {
        GridColumn.GridCell this[int cellIndex] { get; }
        int Count { get; }
        IEnumerator<GridColumn.GridCell> GetEnumerator();
    }
}
