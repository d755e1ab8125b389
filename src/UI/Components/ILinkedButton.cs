namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract. LinkedObject and LinkedObjectType both name the object the button opens.
    /// </summary>
    interface ILinkedButton
    {
        LinkedButton.ObjectType LinkedObject { get; set; }
        string LinkedObjectType { get; set; }
    }
}
