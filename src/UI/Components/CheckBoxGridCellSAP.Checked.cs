namespace BelreLio.UI.Components
{
    /// <summary>
    /// The checked state of the cell, read and written live on the client's check box column.
    /// </summary>
    partial class CheckBoxGridCellSAP
    {
        public bool Checked
        {
            get
            {
                return ((SAPbouiCOM.CheckBoxColumn)column).IsChecked(rowIndex);
            }
            set
            {
                ((SAPbouiCOM.CheckBoxColumn)column).Check(rowIndex, value);
            }
        }
    }

}
