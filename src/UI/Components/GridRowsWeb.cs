/*
 * Supplies row behaviour for the web grid without grouping: expand and collapse do nothing, every
 * row is an expanded leaf, and count and selection come from the web grid.
 */
using System.Data;

namespace BelreLio.UI.Components
{
    class GridRowsWeb : IGridRows
    {
        #region Constructor
        protected GridWeb gridWeb;
        protected SelectedGridRowsWeb rowsWeb;
        public GridRowsWeb(GridWeb gridWeb, SelectedGridRowsWeb rowsWeb)
        {
            this.gridWeb = gridWeb;
            this.rowsWeb = rowsWeb;
        }

        #endregion
        #region IGridRows Members

        public void Collapse(int rowIndex)
        {
        }

        public void CollapseAll()
        {
        }

        public int Count
        {
            get
            {
                // Counts rows of the in-memory table behind the grid's data table, which must be a
                // DataTableWeb.
                return ((DataTableWeb)gridWeb.DataTable.InternalDataTable).MemoryDataTable.Rows.Count;
            }
        }

        public void Expand(int rowIndex)
        {
        }

        public void ExpandAll()
        {
        }

        public int GetParentRowIndex(int rowIndex)
        {
            if (rowIndex < 0)
            {
                return -1;
            }
            else
            {
                // The row above counts as parent: row 3 gives 2, row 0 gives -1.
                return rowIndex - 1;
            }
        }

        public bool IsExpanded(int rowIndex)
        {
            return true;
        }

        public bool IsLeaf(int rowIndex)
        {
            return true;
        }

        public bool IsSelected(int rowIndex)
        {
            // Only the index equal to selectedRow counts as selected.
            return rowsWeb.selectedRow == rowIndex;
        }

        #endregion
    }

}
