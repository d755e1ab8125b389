/*
 * Presents the cells of one System.Data column, one cell per table row, so a cell index is a row
 * index of the owning table.
 */
using System;
using System.Data;
using BelreLio.UI.Exceptions;
using BelreLio.UI.Components;

namespace BelreLio.UI.Components
{
    class DataCellsWeb : IDataCells
    {
        protected System.Data.DataColumn memoryDataColumn;

        public DataCellsWeb(System.Data.DataColumn memoryDataColumn)
        {
            this.memoryDataColumn = memoryDataColumn;
        }

        #region IDataCells Members

        public BelreLio.UI.Components.DataColumn.DataCell this[int cellIndex]
        {
            get 
            {
                // Indexes at or past the table's row count raise InvalidIdException; with 3 rows,
                // index 3 throws.
                if (cellIndex >= this.Count)
                {
                    throw new InvalidIdException("Cell index not found");
                }
                return new DataColumn.DataCell(new DataCellWeb(this.memoryDataColumn.Table.Rows[cellIndex], this.memoryDataColumn));
            }
        }

        public int Count
        {
            get 
            {
                // Count follows the live table, so added or removed rows show up at once.
                return memoryDataColumn.Table.Rows.Count;
            }
        }

        #endregion
    }
}
