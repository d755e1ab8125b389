namespace BelreLio.UI.EventHandling.MenuEvents
{
    /// <summary>
    /// Handler of a menu click, taken by MenuItem.AddHandler_Click.
    /// </summary>
    public delegate void MenuEventHandler(MenuClick e);
}
