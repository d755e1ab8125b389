/*
 * Adapts the row collection of a SAP UI data table to IDataRows, with the current row mapped to
 * the SAP Offset.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    class DataRowsSAP : IDataRows
    {
        protected SAPbouiCOM.DataRows rows;
        protected SAPbouiCOM.DataTable table;

        internal DataRowsSAP(SAPbouiCOM.DataTable item)
        {
            this.rows = item.Rows;
            this.table = item;
        }
        public void Add()
        {
            // Appends exactly one row at the end.
            this.rows.Add(1);
        }

        public void Add(int rowIndex)
        {
            // The client only appends, so the new row is moved up to rowIndex by swapping its
            // values with the rows above it.
            this.Add();
            // With 4 rows and rowIndex 1, the append gives 5 rows; row 4 swaps with 3, then 3 with
            // 2, then 2 with 1, which leaves the blank row at 1. A rowIndex at or past the last
            // index does no swaps.
            for (int row = this.rows.Count - 1; row > rowIndex; row--)
            {
                for (int col = 0; col < this.table.Columns.Count; col++)
                {
                    object above = this.table.GetValue(col, row - 1);
                    this.table.SetValue(col, row - 1, this.table.GetValue(col, row));
                    this.table.SetValue(col, row, above);
                }
            }
        }

        public void Clear()
        {
            this.rows.Clear();
        }

        public void Remove(int rowIndex)
        {
            this.rows.Remove(rowIndex);
        }

        public int Count
        {
            get
            {
                return this.rows.Count;
            }
        }

        public int CurrentRow
        {
            get
            {
                return this.rows.Offset;
            }
            set
            {
                this.rows.Offset = value;
            }
        }
    }
}
