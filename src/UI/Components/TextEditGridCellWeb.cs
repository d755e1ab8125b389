/*
 * Text-edit cell that reads and writes raw cell content as a string and can raise a link-pressed
 * event for its column and row through the shared item event dispatcher.
 */
using System;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class TextEditGridCellWeb : GridCellWeb, ITextEditGridCell, IGridCell {
        public TextEditGridCellWeb(System.Data.DataColumn dataColumn, System.Data.DataRow dataRow, int rowIndex, Form form, Grid grid)
            : base(dataColumn, dataRow, rowIndex, form, grid) {
        }

        public new string Value {
            get {
                return dataRow[dataColumn].ToString();
            }
            set {
                dataRow[dataColumn] = value;
            }
        }

        public void PressLink() {
            // Sends et_MATRIX_LINK_PRESSED with the same form, grid, column and row identifiers
            // that Click sends.
            ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(
                this.form.Type,
                this.form.UniqueID,
                this.grid.UniqueID,
                this.dataColumn.ColumnName,
                rowIndex,
                SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED,
                false,
                this.form.Mode,
                true
            );
        }
    }
}
