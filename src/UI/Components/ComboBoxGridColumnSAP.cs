using System;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Combo box view of a grid column. Its cells are combo box cells, and its type cannot be
    /// changed through this wrapper.
    /// </summary>
    class ComboBoxGridColumnSAP : GridColumnSAP, IComboBoxGridColumn
    {
        #region Variables
        protected ValidValues validValues;
        #endregion

        #region Constructor
        public ComboBoxGridColumnSAP(Form form, Grid grid, SAPbouiCOM.Grid sapGrid, SAPbouiCOM.GridColumn column)
            : base(form, grid, sapGrid, column)
        {

        }
        #endregion
        #region IComboBoxGridColumn Members

        /// <summary>
        /// Hides the base Cells to return the typed collection. Through the base type, the plain
        /// cell collection comes back instead.
        /// </summary>
        new public ComboBoxGridColumn.ComboBoxGridCells Cells
        {
            get
            {
                return new ComboBoxGridColumn.ComboBoxGridCells(new ComboBoxGridCellsSAP(sapGrid, this.sapGridColumn));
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
