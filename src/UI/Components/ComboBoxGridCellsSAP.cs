/*
 * Exposes the cells of a combo box grid column by row index, wrapping each row in a typed combo
 * box cell when asked.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class ComboBoxGridCellsSAP : GridCellsSAP, IComboBoxGridCells
    {
        public ComboBoxGridCellsSAP(SAPbouiCOM.Grid grid, SAPbouiCOM.GridColumn column)
            : base(grid, column)
        {

        }

        #region IComboBoxGridCells Members

        new public ComboBoxGridColumn.ComboBoxGridCell this[int cellIndex]
        {
            get
            {
                // A new wrapper per access; an out-of-range index is passed on unchecked.
                return new ComboBoxGridColumn.ComboBoxGridCell(new ComboBoxGridCellSAP(column, cellIndex));
            }
        }


        public new IEnumerator<ComboBoxGridColumn.ComboBoxGridCell> GetEnumerator()
        {
            List<ComboBoxGridColumn.ComboBoxGridCell> list = 
                new List<ComboBoxGridColumn.ComboBoxGridCell>();
            // Snapshots the row count at call time; the list is built in full before enumeration
            // starts.
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                list.Add(this[i]);
            }
            return list.GetEnumerator();
        }

        #endregion
    }
}
