/*
 * Exposes a data column's cells as picture-box cells, building new wrappers over the table rows on
 * each index access or enumeration. The wrappers hold no state and read and write the shared
 * DataRow.
 */
using System.Collections.Generic;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class PictureBoxGridCellsWeb : GridCellsWeb, IPictureBoxGridCells, IGridCells {
        public PictureBoxGridCellsWeb(System.Data.DataColumn dataColumn, Form form, Grid grid)
            : base(dataColumn, form, grid) {
        }

        public new PictureBoxGridColumn.PictureBoxGridCell this[int cellIndex] {
            get {
                // No bounds check; an out-of-range index throws from the table's row collection.
                return new PictureBoxGridColumn.PictureBoxGridCell(new PictureBoxGridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[cellIndex], cellIndex, this.form, this.grid));
            }
        }

        public new IEnumerator<PictureBoxGridColumn.PictureBoxGridCell> GetEnumerator() {
            List<PictureBoxGridColumn.PictureBoxGridCell> cells = new List<PictureBoxGridColumn.PictureBoxGridCell>();
            // The loop is bounded by the grid's row count but fetches the column table's rows, so
            // the two counts must agree.
            for(int i=0;i<this.grid.Rows.Count;i++) {
                cells.Add(new PictureBoxGridColumn.PictureBoxGridCell(new PictureBoxGridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[i], i, this.form, this.grid)));
            }
            return cells.GetEnumerator();
        }
    }
}
