namespace BelreLio.UI.Components
{
    /// <summary>
    /// B1 Framework UI-Components
    /// </summary>
    class NamespaceDoc
    {
    }
}
