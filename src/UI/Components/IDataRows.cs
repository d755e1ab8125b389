namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind DataTable.DataRows. CurrentRow is the row the table points at.
    /// </summary>
    interface IDataRows
    {
        void Add();
        void Add(int rowIndex);
        void Clear();
        int Count { get; }
        int CurrentRow { get; set; }
        void Remove(int rowIndex);
    }
}
