/*
 * Presents the cells of one client grid column as an indexable, countable and enumerable set,
 * where each cell is a lightweight wrapper made on demand from the row index and the column.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class GridCellsSAP : IGridCells
    {
        #region Variables
        protected SAPbouiCOM.Grid grid;
        protected SAPbouiCOM.GridColumn column;
        #endregion

        #region Constructor
        public GridCellsSAP(SAPbouiCOM.Grid grid, SAPbouiCOM.GridColumn item)
        {
            this.grid = grid;
            this.column = item;
        }
        #endregion

        #region IGridCells Members

        public virtual GridColumn.GridCell this[int cellIndex]
        {
            get
            {
                // GridCellSAP takes the row index first, while the typed cell classes take the
                // column first.
                return new GridColumn.GridCell(new GridCellSAP(cellIndex, column));
            }
        }

        public int Count
        {
            get
            {
                // Read live from the grid on every call.
                return grid.Rows.Count;
            }
        }

        public virtual System.Collections.Generic.IEnumerator<GridColumn.GridCell> GetEnumerator()
        {
            List<GridColumn.GridCell> cells = new List<GridColumn.GridCell>();
            // The list is filled up front, fixing the cells at the current row count.
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                cells.Add(new GridColumn.GridCell(new GridCellSAP(i, column)));
            }
            return cells.GetEnumerator();
        }

        #endregion
    }
}
