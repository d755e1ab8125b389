/*
 * Forwards row operations of a client grid, such as expanding and collapsing groups, parent
 * lookup, leaf and selection tests and the row count, straight to the client's rows collection.
 */
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class GridRowsSAP : IGridRows
    {
        #region Variables
        protected SAPbouiCOM.GridRows rows;
        #endregion

        #region Constructor
        public GridRowsSAP(SAPbouiCOM.Grid item)
        {
            // Captures the grid's rows collection once; every later call goes to that same object.
            this.rows = item.Rows;
        }
        #endregion

        #region IGridRows Members

        public void CollapseAll()
        {
            rows.CollapseAll();
        }

        public void Collapse(int rowIndex)
        {
            rows.Collapse(rowIndex);
        }

        public void ExpandAll()
        {
            rows.ExpandAll();
        }

        public void Expand(int rowIndex)
        {
            rows.Expand(rowIndex);
        }

        public int GetParentRowIndex(int rowIndex)
        {
            // Row indexes go to the client unchanged; no range check happens here.
            return rows.GetParent(rowIndex);
        }

        public bool IsExpanded(int rowIndex)
        {
            return rows.IsExpanded(rowIndex);
        }

        public bool IsLeaf(int rowIndex)
        {
            return rows.IsLeaf(rowIndex);
        }

        public bool IsSelected(int rowIndex)
        {
            return rows.IsSelected(rowIndex);
        }

        public int Count
        {
            get
            {
                // Read live from the client each time.
                return rows.Count;
            }
        }

        #endregion
    }

}
