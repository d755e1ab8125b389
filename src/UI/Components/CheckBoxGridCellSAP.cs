/*
 * Wraps one check box cell of a client grid column by row.
 */
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    partial class CheckBoxGridCellSAP : GridCellSAP, ICheckBoxGridCell
    {
        public CheckBoxGridCellSAP(SAPbouiCOM.GridColumn column, int rowIndex)
            : base(rowIndex, column)
        {
         
        }

        public override string Value
        {
            set
            {
                // Only the exact string "Y" checks the box; anything else, null included, unchecks
                // it.
                this.Checked = (value == "Y");
            }
        }
    }

}
