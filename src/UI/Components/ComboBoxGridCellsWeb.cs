/*
 * Exposes a data column's cells as combo-box cells, handing each new wrapper the column so that
 * value lookups use its valid value list. Wrappers are rebuilt on each index access or enumeration
 * and read the shared DataRow directly.
 */
using System.Collections.Generic;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class ComboBoxGridCellsWeb : GridCellsWeb, IComboBoxGridCells, IGridCells {
        /// <summary>
        /// Passed unchanged to every cell created here; cells consult its ValidValues on each read.
        /// </summary>
        protected ComboBoxGridColumn col;

        public ComboBoxGridCellsWeb(ComboBoxGridColumn col, System.Data.DataColumn dataColumn, Form form, Grid grid)
            : base(dataColumn, form, grid) {
                this.col=col;
        }

        public new ComboBoxGridColumn.ComboBoxGridCell this[int cellIndex] {
            get {
                // No bounds check; an out-of-range index throws from the table's row collection.
                return new ComboBoxGridColumn.ComboBoxGridCell(new ComboBoxGridCellWeb(col,this.dataColumn,this.dataColumn.Table.Rows[cellIndex],cellIndex,this.form,this.grid));
            }
        }

        public new IEnumerator<ComboBoxGridColumn.ComboBoxGridCell> GetEnumerator() {
            List<ComboBoxGridColumn.ComboBoxGridCell> cells = new List<ComboBoxGridColumn.ComboBoxGridCell>();
            // The loop is bounded by the grid's row count while rows come from the column's table,
            // so both must hold the same number of rows.
            for(int i=0;i<this.grid.Rows.Count;i++) {
                cells.Add(new ComboBoxGridColumn.ComboBoxGridCell(new ComboBoxGridCellWeb(col,this.dataColumn,this.dataColumn.Table.Rows[i],i,this.form,this.grid)));
            }
            return cells.GetEnumerator();
        }
    }
}
