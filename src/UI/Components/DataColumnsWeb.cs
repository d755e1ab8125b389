/*
 * Manages the columns of an in-memory System.Data table. Add and Remove change the table's column
 * collection directly, and the integer indexer wraps a column on each call. Lookups by id and
 * enumeration go through columnCache, which calls GetSingleColumn and GetAllColumns. Failed
 * lookups through the wrappers here surface as NoSuchItemException.
 */
using System;
using System.Collections.Generic;
using BelreLio.UI.Exceptions;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    class DataColumnsWeb : IDataColumns
    {
        protected System.Data.DataTable memoryDataTable;
        protected CacheList<string, DataColumn> columnCache;

        public DataColumnsWeb(System.Data.DataTable memoryDataTable)
        {
            this.memoryDataTable = memoryDataTable;

            columnCache = new CacheList<string, DataColumn>
            (
                (CacheList<string, DataColumn>.SingleValue)GetSingleColumn,
                (CacheList<string, DataColumn>.ValueList)GetAllColumns
            );
        }

        public void Add(DataColumn col)
        {
            // Copies the id and length from the given column into a new table column; the passed
            // wrapper is not kept.
            Add(col.UniqueID, col.Type, col.MaxLength);
        }

        public void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType)
        {
            // 254 is the default maximum length.
            Add(dataColumnUniqueId, columnType, 254);
        }

        public void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType, int maxDataLength)
        {
            // Every column is typed string, which matches ExecuteQuery in DataTableWeb storing all
            // values as text; MaxLength then caps the string length the table accepts.
            System.Data.DataColumn col = memoryDataTable.Columns.Add(dataColumnUniqueId, typeof(string));
            col.MaxLength = maxDataLength;
        }

        public IEnumerator<KeyValuePair<string, DataColumn>> GetEnumerator()
        {
            return columnCache.GetEnumerator();
        }

        public void Remove(string columnUniqueId)
        {
            memoryDataTable.Columns.Remove(columnUniqueId);
        }

        public void Remove(int columnIndex)
        {
            // RemoveAt shifts later columns down one position, so stored column indexes past it
            // change.
            memoryDataTable.Columns.RemoveAt(columnIndex);
        }

        public DataColumn this[int columnIndex]
        {
            get
            {
                try
                {
                    return new DataColumn(new DataColumnWeb(memoryDataTable.Columns[columnIndex]));
                }
                catch (Exception)
                {
                    // An out-of-range position from the System.Data collection becomes
                    // NoSuchItemException.
                    throw new NoSuchItemException("Could not find a DataColumn with this unique id.");
                }
            }
        }

        public DataColumn this[string columnUniqueId]
        {
            get
            {
                return columnCache[columnUniqueId];
            }
        }

        private DataColumn GetSingleColumn(string columnUniqueId)
        {
            try
            {
                return new DataColumn(new DataColumnWeb(memoryDataTable.Columns[columnUniqueId]));
            }
            catch (Exception)
            {
                throw new NoSuchItemException("Could not find a DataColumn with this unique id.");
            }
        }

        public Dictionary<string, DataColumn> GetAllColumns()
        {
            Dictionary<string, DataColumn> newColumns = new Dictionary<string, DataColumn>();
            foreach (System.Data.DataColumn col in memoryDataTable.Columns)
            {
                // Keyed by ColumnName, with a new wrapper per column; an empty table gives an
                // empty dictionary.
                newColumns.Add(col.ColumnName, new DataColumn(new DataColumnWeb(col)));
            }

            return newColumns;
        }

        public void UpdateCache()
        {
            columnCache.UpdateCache();
        }
    }
}
