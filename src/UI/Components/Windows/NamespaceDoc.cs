/*
 * Declares an empty internal class with no members in this namespace.
 */
namespace BelreLio.UI.Components.Windows
{
    class NamespaceDoc
    {
    }
}
