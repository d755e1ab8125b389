/*
 * Base collection of a column's cells, sized by the row count of the column's DataTable. Each
 * index access and each enumeration builds new GridCellWeb wrappers over the table rows, so
 * nothing is cached.
 */
using System.Collections.Generic;
using BelreLio.UI;

namespace BelreLio.UI.Components {
    internal class GridCellsWeb : IGridCells {
        protected System.Data.DataColumn dataColumn;
        protected Form form;
        protected Grid grid;

        public GridCellsWeb(System.Data.DataColumn dataColumn, Form form, Grid grid) {
            this.dataColumn = dataColumn;
            this.form = form;
            this.grid = grid;
        }

        public int Count {
            get {
                return this.dataColumn.Table.Rows.Count;
            }
        }

        /// <summary>
        /// Wrappers are collected into a list before the enumerator is returned, so rows added
        /// during iteration are not visited.
        /// </summary>
        public IEnumerator<GridColumn.GridCell> GetEnumerator() {
            List<GridColumn.GridCell> cells = new List<GridColumn.GridCell>();
            for(int i=0;i<this.dataColumn.Table.Rows.Count;i++) {
                cells.Add(new GridColumn.GridCell(new GridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[i], i, this.form, this.grid)));
            }
            return cells.GetEnumerator();
        }

        public GridColumn.GridCell this[int cellIndex] {
            get {
                // The RowsHeader column always maps to the first row, whatever the index: index 5
                // gives row 0 with rowIndex 0. On an empty table this throws.
                if(this.dataColumn.ColumnName=="RowsHeader")return new GridColumn.GridCell(new GridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[0], 0, this.form, this.grid));
                else return new GridColumn.GridCell(new GridCellWeb(this.dataColumn, this.dataColumn.Table.Rows[cellIndex], cellIndex, this.form, this.grid));
            }
        }
    }
}
