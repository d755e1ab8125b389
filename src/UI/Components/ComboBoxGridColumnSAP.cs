/*
 * Adapts a client grid column of combo box type, with typed cell access, a display type and a
 * lazily wrapped list of valid values. The client column is cast to its combo box form on each of
 * these accesses, so the wrapped column must really be a combo box column.
 */
using System;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class ComboBoxGridColumnSAP : GridColumnSAP, IComboBoxGridColumn
    {
        #region Variables
        /// <summary>
        /// Holds the wrapped valid values after the first read; null until then.
        /// </summary>
        protected ValidValues validValues;
        #endregion

        #region Constructor
        public ComboBoxGridColumnSAP(Form form, Grid grid, SAPbouiCOM.Grid sapGrid, SAPbouiCOM.GridColumn column)
            : base(form, grid, sapGrid, column)
        {

        }
        #endregion
        #region IComboBoxGridColumn Members

        new public ComboBoxGridColumn.ComboBoxGridCells Cells
        {
            get
            {
                return new ComboBoxGridColumn.ComboBoxGridCells(new ComboBoxGridCellsSAP(sapGrid, this.sapGridColumn));
            }
        }

        public ComboBoxGridColumn.DisplayTypes DisplayType
        {
            get
            {
                // Both directions cast between enums, so ComboBoxGridColumn.DisplayTypes must
                // share numeric values with the client combo display type.
                return (ComboBoxGridColumn.DisplayTypes)((SAPbouiCOM.ComboBoxColumn)sapGridColumn).DisplayType;
            }
            set
            {
                ((SAPbouiCOM.ComboBoxColumn)sapGridColumn).DisplayType = (SAPbouiCOM.BoComboDisplayType)value;
            }
        }

        /// <summary>
        /// Wrapped from the client's valid values on first read and reused afterwards.
        /// </summary>
        public ValidValues ValidValues
        {
            get
            {
                // The cache lives in this wrapper instance, so another wrapper for the same column
                // builds its own copy.
                if (validValues == null)
                {
                    validValues = ValidValues.GetFromSAPObject(((SAPbouiCOM.ComboBoxColumn)sapGridColumn).ValidValues);
                }
                return validValues;
            }
        }

        public override GridColumn.Types Type
        {
            get
            {
                return (GridColumn.Types) sapGridColumn.Type;
            }
            set
            {
                //
                // Type is read-only so just ignore the set, 
                // since you can only create a combo box using
                // open file call and grid options.
                //
            }
        }

        #endregion
    }

}
