/*
 * Adapts a client grid column of picture box type, giving typed cell access while keeping the base
 * column properties.
 */
using System;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class PictureBoxGridColumnSAP : GridColumnSAP, IPictureBoxGridColumn
    {
        #region Constructor
        public PictureBoxGridColumnSAP(Form form, Grid grid, SAPbouiCOM.Grid sapGrid, SAPbouiCOM.GridColumn column)
            : base(form, grid, sapGrid, column)
        {

        }
        #endregion

        #region IPictureBoxGridColumn Members

        new public PictureBoxGridColumn.PictureBoxGridCells Cells
        {
            get
            {
                // Builds a new typed cells wrapper over the same client grid and column on each
                // read.
                return new PictureBoxGridColumn.PictureBoxGridCells(new PictureBoxGridCellsSAP(sapGrid, this.sapGridColumn));
            }
        }

        public override GridColumn.Types Type
        {
            get
            {
                // Reads as the base does, but writes are dropped, so Type on this wrapper never
                // reaches the client's type conversion.
                return (GridColumn.Types)sapGridColumn.Type;
            }
            set
            {
                //
                // Type is read-only so just ignore the set, 
                // since you can only create a picture box using
                // open file call.
                //
            }
        }

        #endregion
    }

}
