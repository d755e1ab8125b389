/*
 * Adapts a client grid column of text edit type, adding choose-from-list settings and the linked
 * object type to the base column properties. Each of these casts the client column to its edit
 * text form on every access, so the wrapped column must be an edit text column.
 */
using System;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class TextEditGridColumnSAP : GridColumnSAP, ITextEditGridColumn
    {
        #region Constructor
        public TextEditGridColumnSAP(Form form, Grid grid, SAPbouiCOM.Grid sapGrid, SAPbouiCOM.GridColumn column)
            : base(form, grid, sapGrid, column)
        {

        }
        #endregion
        #region ITextEditGridColumn Members

        new public TextEditGridColumn.TextEditGridCells Cells
        {
            get
            {
                return new TextEditGridColumn.TextEditGridCells(new TextEditGridCellsSAP(sapGrid, this.sapGridColumn));
            }
        }

        public string ChooseFromListAlias
        {
            get
            {
                // Read and written straight through to the client; nothing is stored in this
                // wrapper.
                return ((SAPbouiCOM.EditTextColumn)sapGridColumn).ChooseFromListAlias;
            }
            set
            {
                ((SAPbouiCOM.EditTextColumn)sapGridColumn).ChooseFromListAlias = value;
            }
        }

        public string ChooseFromListUID
        {
            get
            {
                return ((SAPbouiCOM.EditTextColumn)sapGridColumn).ChooseFromListUID;
            }
            set
            {
                ((SAPbouiCOM.EditTextColumn)sapGridColumn).ChooseFromListUID = value;
            }
        }

        public string LinkObjectType
        {
            get
            {
                // Exposed as LinkObjectType but maps to the client's LinkedObjectType.
                return ((SAPbouiCOM.EditTextColumn)sapGridColumn).LinkedObjectType;
            }
            set
            {
                ((SAPbouiCOM.EditTextColumn)sapGridColumn).LinkedObjectType = value;
            }
        }

        public override GridColumn.Types Type
        {
            get
            {
                // Writes are dropped here, unlike the base setter, which asks the client to
                // convert the column.
                return (GridColumn.Types)sapGridColumn.Type;
            }
            set
            {
                //
                // Type is read-only so just ignore the set, 
                // since TextEdit is the default type when 
                // added normally through AddNewColumn.
                //
            }
        }
        #endregion
    }

}
