using System.Collections.Generic;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind ValidValues. Values gives the current pairs as a list.
    /// </summary>
    interface IValidValues
    {
        void Add(ValidValue value);
        void Add(string value, string description);
        void LoadSeries(string uniqueID, ValidValues.SeriesMode mode);
        void Remove(string index, ValidValues.SearchKey key);
        void Remove(int index);
        List<ValidValue> Values { get; }
    }
}
