/*
 * Picture-box cell that reads and writes raw cell content as a string, as the base cell does;
 * because Value is hidden with new, the reference type decides which property runs.
 */
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class PictureBoxGridCellWeb : GridCellWeb, IPictureBoxGridCell, IGridCell {
        public PictureBoxGridCellWeb(System.Data.DataColumn dataColumn, System.Data.DataRow dataRow, int rowIndex, Form form, Grid grid)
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
    }
}
