namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract. Value carries the caption.
    /// </summary>
    interface ILabel
    {
        /// <summary>
        /// The caption of the label
        /// </summary>
        string Value { get; set; }
    }
}
