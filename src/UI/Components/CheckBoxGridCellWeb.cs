/*
 * Presents a grid cell as a checkbox by treating the stored string "Y" as checked and anything
 * else as unchecked, and writes "Y" or "N" back into the same row and column.
 */
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class CheckBoxGridCellWeb : GridCellWeb, ICheckBoxGridCell, IGridCell {
        public CheckBoxGridCellWeb(System.Data.DataColumn dataColumn, System.Data.DataRow dataRow, int rowIndex, Form form, Grid grid)
            : base(dataColumn, dataRow, rowIndex, form, grid) {
        }

        public bool Checked {
            get {
                // Any other stored value reads as unchecked, including "N", a lowercase "y", or
                // DBNull, whose ToString is an empty string.
                return dataRow[dataColumn].ToString() == "Y";
            }
            set {
                if(value) {
                    this.dataRow[this.dataColumn] = "Y";
                } else {
                    this.dataRow[this.dataColumn] = "N";
                }
            }
        }

        public override string Value {
            get {
                // Normalizes through Checked, so a stored "1" or "y" is reported as "N".
                if(!Checked)return "N";
                return "Y";
            }
            set {
                // Only the exact string "Y" checks the box; every other string, including null,
                // stores "N".
                this.Checked = (value == "Y");
            }
        }
    }
}
