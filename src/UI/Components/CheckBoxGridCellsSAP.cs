/*
 * Exposes the cells of a check box grid column by row index, wrapping each row in a typed check
 * box cell when asked.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class CheckBoxGridCellsSAP : GridCellsSAP, ICheckBoxGridCells
    {
        public CheckBoxGridCellsSAP(SAPbouiCOM.Grid grid, SAPbouiCOM.GridColumn column)
            : base(grid, column)
        {

        }

        #region ICheckBoxGridCells Members

        new public CheckBoxGridColumn.CheckBoxGridCell this[int cellIndex]
        {
            get
            {
                // Builds a fresh wrapper on each access; the index is not checked against the row
                // count.
                return new CheckBoxGridColumn.CheckBoxGridCell(new CheckBoxGridCellSAP(column, cellIndex));
            }
        }

        new public IEnumerator<CheckBoxGridColumn.CheckBoxGridCell> GetEnumerator()
        {
            List<CheckBoxGridColumn.CheckBoxGridCell> list = new List<CheckBoxGridColumn.CheckBoxGridCell>();
            // The list is filled once from the row count at call time, so rows added later are not
            // part of this enumeration.
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                list.Add(this[i]);
            }
            return list.GetEnumerator();
        }

        #endregion
    }
}
