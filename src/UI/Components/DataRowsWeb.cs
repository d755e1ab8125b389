/*
 * Adapts the rows of an in-memory System.Data table to IDataRows; the current row is only a stored
 * number with no tie to the table.
 */
using System;
using System.Data;

namespace BelreLio.UI.Components
{
    class DataRowsWeb : IDataRows
    {
        /// <summary>
        /// -1 means no row has been chosen yet.
        /// </summary>
        protected int currentRow = -1;
        protected System.Data.DataTable memoryDataTable;

        public DataRowsWeb(System.Data.DataTable memoryDataTable)
        {
            this.memoryDataTable = memoryDataTable;
        }
        #region IDataRows Members

        public void Add(int rowIndex)
        {
            // A position past the row count appends the new row at the end.
            memoryDataTable.Rows.InsertAt(memoryDataTable.NewRow(), rowIndex);   
        }

        public void Add()
        {
            memoryDataTable.Rows.Add(memoryDataTable.NewRow());    
        }

        public void Clear()
        {
            memoryDataTable.Rows.Clear();
        }

        public int Count
        {
            get 
            {
                return memoryDataTable.Rows.Count;
            }
        }

        public int CurrentRow
        {
            get
            {
                return currentRow;
            }
            set
            {
                currentRow = value;
            }
        }

        public void Remove(int rowIndex)
        {
            // Out-of-range indexes, including negative ones, are ignored instead of throwing.
            if (rowIndex < 0 || rowIndex >= (memoryDataTable.Rows.Count))
            {
                return;
            }
            memoryDataTable.Rows.RemoveAt(rowIndex);
        }

        #endregion
    }
}
