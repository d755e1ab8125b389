using System.Collections.Generic;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind DataTable.DataColumns. Adding or removing does not refresh the
    /// enumeration until UpdateCache.
    /// </summary>
    interface IDataColumns
    {
        void Add(DataColumn col);
        void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType);
        void Add(string dataColumnUniqueId, DataColumn.DataColumnTypes columnType, int maxDataLength);
        IEnumerator<KeyValuePair<string, DataColumn>> GetEnumerator();
        void Remove(string columnUniqueId);
        void Remove(int columnIndex);
        DataColumn this[int columnIndex] { get; }
        DataColumn this[string columnUniqueId] { get; }
        void UpdateCache();
    }
}
