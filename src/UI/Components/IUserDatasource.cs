namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind UserDatasource.
    /// </summary>
    interface IUserDatasource
    {
        UserDatasource.DataType DataSourceType { get; set; }
        int Length { get; set; }
        string UniqueID { get; set; }
        string Value { get; set; }
    }
}
