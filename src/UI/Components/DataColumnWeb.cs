/*
 * Presents a System.Data column through IDataColumn. The name and maximum length live on the
 * System.Data column, while the type is kept only in this wrapper.
 */
using System;
using System.Data;

namespace BelreLio.UI.Components
{
    class DataColumnWeb : IDataColumn
    {
        protected System.Data.DataColumn memoryDataColumn;
        /// <summary>
        /// Not stored on the System.Data column, so a fresh wrapper for the same column starts with
        /// the default type value.
        /// </summary>
        protected DataColumn.DataColumnTypes type;
        protected DataColumn.DataCells dataCells;
        public DataColumnWeb(System.Data.DataColumn memoryDataColumn)
        {
            this.memoryDataColumn = memoryDataColumn;
            // The cells wrapper is built once and reused, and it reads rows from the column's
            // table at each access.
            this.dataCells = new DataColumn.DataCells(new DataCellsWeb(memoryDataColumn));
        }

        #region IDataColumn Members

        public BelreLio.UI.Components.DataColumn.DataCells Cells
        {
            get
            {
                return this.dataCells;
            }
        }

        public int MaxLength
        {
            get
            {
                return memoryDataColumn.MaxLength;
            }
            set
            {
                this.memoryDataColumn.MaxLength = value;
            }
        }

        public BelreLio.UI.Components.DataColumn.DataColumnTypes Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public string UniqueID
        {
            get
            {
                return this.memoryDataColumn.ColumnName;
            }
            set
            {
                this.memoryDataColumn.ColumnName = value;
            }
        }

        #endregion
    }
}
