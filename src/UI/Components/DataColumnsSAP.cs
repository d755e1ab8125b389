/*
 * Manages the columns of a SAP UI data table. Add and Remove go straight to the SAP column
 * collection, and the indexers wrap the SAP column fresh on each call. Enumeration goes through
 * columnCache, which is filled by GetSingleColumn and GetAllColumns. Add and Remove leave
 * columnCache untouched; UpdateCache is the call that refreshes it.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using BelreLio.UI.Exceptions;
using BelreLio.UI.Components;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    class DataColumnsSAP : IDataColumns
    {
        protected SAPbouiCOM.DataColumns columns;
        protected CacheList<string, DataColumn> columnCache;
        protected SAPbouiCOM.DataTable item;

        public DataColumnsSAP(SAPbouiCOM.DataTable item)
        {
            this.columns = item.Columns;

            columnCache = new CacheList<string, DataColumn>
            (
                (CacheList<string, DataColumn>.SingleValue)GetSingleColumn,
                (CacheList<string, DataColumn>.ValueList)GetAllColumns
            ); 
                       
            this.item = item;
        }

        public void Add(DataColumn col)
        {
            // Copies the identifier, type and length from the given column into a new SAP column;
            // the passed wrapper itself is not stored.
            Add(col.UniqueID, col.Type, col.MaxLength);
        }

        public void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType)
        {
            // 254 is the default maximum length, and the type enum is cast by number to
            // BoFieldsType.
            this.columns.Add(dataColumnUniqueId, (BoFieldsType)columnType, 254);
        }

        public void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType, int maxDataLength)
        {
            this.columns.Add(dataColumnUniqueId, (BoFieldsType)columnType, maxDataLength);   
        }

        public IEnumerator<KeyValuePair<string, DataColumn>> GetEnumerator()
        {                   
            return columnCache.GetEnumerator();
        }

        public void Remove(string columnUniqueId)
        {
            this.columns.Remove(columnUniqueId);
        }

        public void Remove(int columnIndex)
        {
            this.columns.Remove(columnIndex);
        }

        public DataColumn this[int columnIndex]
        {
            get 
            {
                return DataColumn.GetFromSAPObject(columns.Item(columnIndex));
            }
        }

        public DataColumn this[string columnUniqueId]
        {
            get 
            {
                // Reads SAP directly, not columnCache, so it reflects columns added since the last
                // cache refresh.
                return DataColumn.GetFromSAPObject(columns.Item(columnUniqueId));
            }
        }


        private DataColumn GetSingleColumn(string columnUniqueId)
        {
            return DataColumn.GetFromSAPObject(columns.Item(columnUniqueId));
        }

        private Dictionary<string, DataColumn> GetAllColumns()
        {
            Dictionary<string, DataColumn> newColumns = new Dictionary<string, DataColumn>();
            if (columns.Count != 0)
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    SAPbouiCOM.DataColumn col = columns.Item(i);
                    // Keyed by the SAP column Name; Dictionary.Add would throw on a repeated name.
                    // An empty table yields an empty dictionary.
                    newColumns.Add(col.Name, DataColumn.GetFromSAPObject(col));
                }
            }

            return newColumns;

        }

        public void UpdateCache()
        {
            columnCache.UpdateCache();
        }
    }
}
