using SAPbouiCOM;

namespace BelreLio.UI.ContextHelp
{
    // NOTE: Namespace documentation for Sandcastle.
    //
    // The namespace documentation is a code element that
    // will have an href link generated during the
    // documentation compilation process
    //
    class NamespaceDoc
    {
    }
}
