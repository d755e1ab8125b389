namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract for the scroll bars of a text area. The text itself goes through ITextEdit.
    /// </summary>
    interface IExtendedTextEdit
    {
        ExtendedTextEdit.ScrollBarType ScrollBars { get; set; }
    }
}
