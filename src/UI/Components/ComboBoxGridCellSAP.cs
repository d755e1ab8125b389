/*
 * Wraps one combo box cell of a client grid column.
 */
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    partial class ComboBoxGridCellSAP : GridCellSAP, IComboBoxGridCell
    {
        public ComboBoxGridCellSAP(SAPbouiCOM.GridColumn column, int rowIndex)
            : base(rowIndex, column)
        {
            
        }

        #region IComboBoxGridCell Members

        /// <summary>
        /// Hides rather than overrides the base Value, so read through a GridCellSAP reference it
        /// gives an empty string.
        /// </summary>
        public string Value
        {
            get
            {
                return SelectedValue.Value;
            }
        }

        #endregion
    }

}
