/*
 * Picture box cell wrapper adding nothing beyond the base cell's clicks and empty Value.
 */
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class PictureBoxGridCellSAP : GridCellSAP, IPictureBoxGridCell
    {
        public PictureBoxGridCellSAP(SAPbouiCOM.GridColumn column, int rowIndex)
            : base(rowIndex, column)
        {

        }
    }

}
