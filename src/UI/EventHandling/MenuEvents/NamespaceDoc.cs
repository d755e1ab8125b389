/*
 * Declares an empty internal class with no members in this namespace.
 */
namespace BelreLio.UI.EventHandling.MenuEvents
{
    class NamespaceDoc
    {
    }
}
