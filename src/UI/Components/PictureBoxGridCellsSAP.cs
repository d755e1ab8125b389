/*
 * Exposes the cells of a picture box grid column by row index, wrapping each row in a typed
 * picture box cell when asked.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class PictureBoxGridCellsSAP : GridCellsSAP, IPictureBoxGridCells
    {
        public PictureBoxGridCellsSAP(SAPbouiCOM.Grid grid, SAPbouiCOM.GridColumn column)
            : base(grid, column)
        {

        }

        #region IPictureBoxGridCells Members

        new public PictureBoxGridColumn.PictureBoxGridCell this[int cellIndex]
        {
            get
            {
                // A new wrapper per access; the index is passed on without a range check.
                return new PictureBoxGridColumn.PictureBoxGridCell(new PictureBoxGridCellSAP(column, cellIndex));
            }
        }

        new public IEnumerator<PictureBoxGridColumn.PictureBoxGridCell> GetEnumerator()
        {
            List<PictureBoxGridColumn.PictureBoxGridCell> list = new List<PictureBoxGridColumn.PictureBoxGridCell>();
            // The row count is read when enumeration is requested and the list is filled at once.
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                list.Add(this[i]);
            }
            return list.GetEnumerator();
        }

        #endregion
    }
}
