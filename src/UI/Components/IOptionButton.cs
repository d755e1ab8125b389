namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract. Selected can be set; ValOn and ValOff give the values written to the data
    /// source.
    /// </summary>
    interface IOptionButton
    {
        DataBind DataBind { get; set; }
        void GroupWith(string targetUID);
        bool Selected { get; set; }
        /// <summary>
        /// The value that Form.DataSource.Value will get when the option is not selected
        /// </summary>
        string ValOff { get; set; }
        /// <summary>
        /// The value that Form.DataSource.Value will get when the option is selected
        /// </summary>
        string ValOn { get; set; }
        /// <summary>
        /// The caption of the option button
        /// </summary>
        string Value { get; set; }
    }
}
