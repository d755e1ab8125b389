namespace BelreLio.UI.Components
{
    /// <summary>
    /// The selected entry of the cell, read and written live on the client's combo box column.
    /// </summary>
    partial class ComboBoxGridCellSAP
    {
        /// <summary>
        /// The entry set must come from the column's ValidValues, since only an entry held by SAP
        /// can be selected.
        /// </summary>
        public ValidValue SelectedValue
        {
            get
            {
                return ValidValue.GetFromSAPObject(((SAPbouiCOM.ComboBoxColumn)column).GetSelectedValue(rowIndex));
            }
            set
            {
                ((SAPbouiCOM.ComboBoxColumn)column).SetSelectedValue(rowIndex, value.SAPObject);
            }
        }

        /// <summary>
        /// Through the interface Value can also be set: the first of the column's valid values
        /// with that value is selected, and a value not in the list is ignored.
        /// </summary>
        string IComboBoxGridCell.Value
        {
            get
            {
                return Value;
            }
            set
            {
                foreach (ValidValue vv in ValidValues.GetFromSAPObject(((SAPbouiCOM.ComboBoxColumn)column).ValidValues).Values)
                {
                    if (vv.Value == value)
                    {
                        SelectedValue = vv;
                        return;
                    }
                }
            }
        }
    }

}
