using System.Collections.Generic;
using SAPbouiCOM;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Rows of a client data table.
    /// </summary>
    class DataRowsSAP : IDataRows
    {
        protected SAPbouiCOM.DataRows rows;

        internal DataRowsSAP(SAPbouiCOM.DataTable item)
        {
            this.rows = item.Rows;
        }
        public void Add()
        {
            // Passes 1 to the client's Add, asking for a single row.
            this.rows.Add(1);
        }

        public void Add(int rowIndex)
        {
            this.rows.Add(rowIndex);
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

        /// <summary>
        /// Maps straight to the client's row Offset.
        /// </summary>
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
