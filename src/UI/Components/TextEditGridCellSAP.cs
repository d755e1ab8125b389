using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Adds PressLink to the base cell. Note the constructor takes column first, then row.
    /// </summary>
    class TextEditGridCellSAP : GridCellSAP, ITextEditGridCell
    {
        public TextEditGridCellSAP(SAPbouiCOM.GridColumn column, int rowIndex)
            : base(rowIndex, column)
        {

        }

        /// <summary>
        /// Presses the link arrow of this row's cell in the client.
        /// </summary>
        public void PressLink()
        {
            ((SAPbouiCOM.EditTextColumn)column).PressLink(rowIndex);
        }
    }
}
