/*
 * Exposes a data column's cells as checkbox cells, building a new wrapper over the table row on
 * each index access or enumeration. The wrappers read and write the shared DataRow directly, so
 * they hold no cell state of their own.
 */
using System.Collections.Generic;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class CheckBoxGridCellsWeb : GridCellsWeb, ICheckBoxGridCells, IGridCells {
        public CheckBoxGridCellsWeb(System.Data.DataColumn dataColumn, Form form, Grid grid)
            : base(dataColumn, form, grid) {
        }

        public new CheckBoxGridColumn.CheckBoxGridCell this[int cellIndex] {
            get {
                // No bounds check here; an index outside the table's rows throws from
                // DataRowCollection.
                return new CheckBoxGridColumn.CheckBoxGridCell(new CheckBoxGridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[cellIndex], cellIndex, this.form, this.grid));
            }
        }

        public new IEnumerator<CheckBoxGridColumn.CheckBoxGridCell> GetEnumerator() {
            List<CheckBoxGridColumn.CheckBoxGridCell> cells = new List<CheckBoxGridColumn.CheckBoxGridCell>();
            // The loop is bounded by the grid's row count but fetches rows from the column's
            // table, so the two counts must agree or Rows[i] throws.
            for(int i=0;i<this.grid.Rows.Count;i++) {
                cells.Add(new CheckBoxGridColumn.CheckBoxGridCell(new CheckBoxGridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[i], i, this.form, this.grid)));
            }
            return cells.GetEnumerator();
        }
    }
}
