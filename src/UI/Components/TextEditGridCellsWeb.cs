/*
 * Exposes a data column's cells as text-edit cells, building new wrappers over the table rows on
 * each index access or enumeration, with the same RowsHeader handling as the base collection.
 */
using System.Collections.Generic;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class TextEditGridCellsWeb : GridCellsWeb, ITextEditGridCells, IGridCells {
        public TextEditGridCellsWeb(System.Data.DataColumn dataColumn, Form form, Grid grid)
            : base(dataColumn, form, grid) {
        }

        public new TextEditGridColumn.TextEditGridCell this[int cellIndex] {
            get {
                // The RowsHeader column always maps to row 0 whatever the index, so index 3 yields
                // row 0 with rowIndex 0; on an empty table this throws.
                if(this.dataColumn.ColumnName=="RowsHeader")return new TextEditGridColumn.TextEditGridCell(new TextEditGridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[0], 0, this.form, this.grid));
                else return new TextEditGridColumn.TextEditGridCell(new TextEditGridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[cellIndex], cellIndex, this.form, this.grid));
            }
        }

        public new IEnumerator<TextEditGridColumn.TextEditGridCell> GetEnumerator() {
            List<TextEditGridColumn.TextEditGridCell> cells = new List<TextEditGridColumn.TextEditGridCell>();
            // The loop is bounded by the grid's row count while rows come from the column's table,
            // so both must hold the same number of rows. RowsHeader gets no special case here.
            for(int i=0;i<this.grid.Rows.Count;i++) {
                cells.Add(new TextEditGridColumn.TextEditGridCell(new TextEditGridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[i], i, this.form, this.grid)));
            }
            return cells.GetEnumerator();
        }
    }
}
