/*
 * Declares an empty class in the Language namespace that holds no state.
 */
namespace BelreLio.Language
{
    class NamespaceDoc
    {
        public NamespaceDoc() { }
    }
}
