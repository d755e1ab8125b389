/*
 * Exposes the cells of a text edit grid column by row index, wrapping each row in a typed text
 * edit cell that can press its link.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class TextEditGridCellsSAP : GridCellsSAP, ITextEditGridCells
    {
        public TextEditGridCellsSAP(SAPbouiCOM.Grid grid, SAPbouiCOM.GridColumn column)
            : base(grid, column)
        {

        }

        #region ITextEditGridCells Members

        new public TextEditGridColumn.TextEditGridCell this[int cellIndex]
        {
            get
            {
                // Column first, then row, matching the typed cell constructor; a fresh wrapper on
                // each access.
                return new TextEditGridColumn.TextEditGridCell(new TextEditGridCellSAP(column, cellIndex));
            }
        }

        new public System.Collections.Generic.IEnumerator<TextEditGridColumn.TextEditGridCell> GetEnumerator()
        {
            List<TextEditGridColumn.TextEditGridCell> list = new List<TextEditGridColumn.TextEditGridCell>();
            // The list is filled from the row count at call time.
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                list.Add(this[i]);
            }
            return list.GetEnumerator();
        }

        #endregion
    }
}
