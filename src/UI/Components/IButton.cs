namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract. Value carries the title; Image and ButtonType set its look.
    /// </summary>
    interface IButton
    {
        string ChooseFromListUID { get; set; }
        Button.ButtonTypes ButtonType { get; set; }
        string Image { get; set; }
        /// <summary>
        /// The title of the button
        /// </summary>
        string Value { get; set; }
    }
}
