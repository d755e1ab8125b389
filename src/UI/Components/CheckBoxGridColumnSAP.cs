/*
 * Adapts a client grid column of check box type, giving typed cell access and a type that cannot
 * be changed.
 */
using System;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class CheckBoxGridColumnSAP : GridColumnSAP, ICheckBoxGridColumn
    {
        public CheckBoxGridColumnSAP(Form form, Grid grid, SAPbouiCOM.Grid sapGrid, SAPbouiCOM.GridColumn column)
            : base(form, grid, sapGrid, column)
        {

        }
        #region ICheckBoxGridColumn Members

        new public CheckBoxGridColumn.CheckBoxGridCells Cells
        {
            get
            {
                // Each read creates a new cells wrapper over the same client grid and column.
                return new CheckBoxGridColumn.CheckBoxGridCells(new CheckBoxGridCellsSAP(sapGrid, this.sapGridColumn));
            }
        }

        public override GridColumn.Types Type
        {
            get
            {
                // The cast assumes GridColumn.Types shares its numeric values with the client
                // column type enum.
                return (GridColumn.Types)sapGridColumn.Type;
            }
            set
            {
                //
                // Type is read-only so just ignore the set.
                //
            }
        }

        #endregion
    }

}
