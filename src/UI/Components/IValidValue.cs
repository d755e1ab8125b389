namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind ValidValue: one value and its description.
    /// </summary>
    interface IValidValue
    {
        string Description { get; set; }
        string Value { get; set; }
    }
}
