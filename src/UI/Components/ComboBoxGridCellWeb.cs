/*
 * Presents a grid cell whose stored string must match an entry in the column's valid values. Reads
 * look that string up in the list, and writes store the chosen entry's Value into the data row.
 */
using System.Linq;
using BelreLio.UI;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components {
    internal class ComboBoxGridCellWeb : GridCellWeb, IComboBoxGridCell, IGridCell {
        /// <summary>
        /// Column whose ValidValues list is searched on every read and on every string write.
        /// </summary>
        protected ComboBoxGridColumn col;

        public ComboBoxGridCellWeb(ComboBoxGridColumn col, System.Data.DataColumn dataColumn, System.Data.DataRow dataRow, int rowIndex, Form form, Grid grid)
            : base(dataColumn, dataRow, rowIndex, form, grid) {
                this.col = col;
        }

        public ValidValue SelectedValue {
            get {
                // Linear scan where the first match wins; if no entry matches, as with an empty
                // cell, this throws CouldNotFindKeyException, and so does Value's getter.
                foreach(ValidValue vv in col.ValidValues.Values) {
                    if(vv.Value == this.dataRow[this.dataColumn].ToString()) return vv;
                }
                throw new CouldNotFindKeyException("Valid value from the valid values list with this specific value key is not available");
            }
            set {
                this.dataRow[this.dataColumn] = value.Value;
            }
        }

        /// <summary>
        /// Declared with new, not override, so code holding this object as a GridCellWeb uses the
        /// base property and reads or writes the raw cell.
        /// </summary>
        public new string Value {
            get {
                return SelectedValue.Value;
            }
            set {
                // A string not in the list leaves the cell unchanged. Duplicate entries are each
                // assigned in turn, all storing the same string.
                foreach(ValidValue vv in col.ValidValues.Values) {
                    if(vv.Value == value) {
                        this.SelectedValue = vv;
                    }
                }
            }
        }
    }
}
