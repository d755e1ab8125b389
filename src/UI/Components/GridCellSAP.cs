/*
 * Base wrapper for one grid cell, pairing a row index with a client grid column; clicks are
 * forwarded to that column at the stored row, and the typed cell classes derive from it.
 */
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class GridCellSAP : IGridCell
    {
        #region Variables
        protected int rowIndex;
        protected SAPbouiCOM.GridColumn column;
        #endregion

        #region Constructor
        public GridCellSAP(int rowIndex, SAPbouiCOM.GridColumn item)
        {
            this.rowIndex = rowIndex;
            this.column = item;
        }
        #endregion

        #region IGridCell Members

        public void Click(bool doubleClick, GridColumn.Modifier modifierMask)
        {
            // The modifier mask goes over as its integer value, so GridColumn.Modifier must share
            // numeric values with the mask the client expects.
            column.Click(rowIndex, doubleClick, (int)modifierMask);
        }

        public void Click(bool doubleClick)
        {
            column.Click(rowIndex, doubleClick, 0);
        }

        public void Click()
        {
            column.Click(rowIndex, false, 0);
        }

        public virtual string Value
        {
            get
            {
                return "";
            }
            set
            {
                // empty.
            }
        }
        #endregion
    }
}
