/*
 * Keeps column definitions in a dictionary keyed by unique id. The caller supplies that dictionary
 * and shares it, so additions and removals show through every holder of it. Lookups by position
 * throw because the dictionary keeps no usable column order.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using BelreLio.UI.Exceptions;
using BelreLio.UI.Components;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    class DataColumnsMemory : IDataColumns 
    {
        protected Dictionary<string, DataColumn> dataColumnList = null;
        
        public DataColumnsMemory(Dictionary<string, DataColumn> dataColumnList)
        {
            this.dataColumnList = dataColumnList;
        }

        public void Add(DataColumn col)
        {
            // Dictionary.Add throws ArgumentException when the id is already present; the key is
            // read from the column's UniqueID at insert time.
            this.dataColumnList.Add(col.UniqueID, col);
        }

        public void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType)
        {
            DataColumn col = DataColumn.CreateNew(dataColumnUniqueId);
            col.Type = columnType;
            // 254 is the default length; the three-argument overload takes an explicit one.
            col.MaxLength = 254;
            this.dataColumnList.Add(dataColumnUniqueId, col);
        }

        public void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType, int maxDataLength)
        {
            DataColumn col = DataColumn.CreateNew(dataColumnUniqueId);
            col.Type = columnType;
            col.MaxLength = maxDataLength;
            this.dataColumnList.Add(dataColumnUniqueId, col);
        }

        #region IEnumerable<KeyValuePair<string,DataColumn>> Members

        public IEnumerator<KeyValuePair<string, DataColumn>> GetEnumerator()
        {
            return this.dataColumnList.GetEnumerator();
        }

        #endregion

        public void Remove(string columnUniqueId)
        {
            // Removing an unknown id does nothing, as Dictionary.Remove just returns false.
            this.dataColumnList.Remove(columnUniqueId);
        }

        public void Remove(int columnIndex)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded data table.");
        }

        public DataColumn this[int columnIndex]
        {
            get { throw new OperationNotAllowedException("Invalid operation on a unloaded data table."); }
        }

        public DataColumn this[string columnUniqueId]
        {
            // An unknown id throws KeyNotFoundException from the dictionary.
            get {return this.dataColumnList[columnUniqueId];}
        }

        public void UpdateCache()
        {
        }
    }
}
