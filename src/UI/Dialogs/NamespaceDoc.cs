namespace BelreLio.UI.Dialogs
{
    // NOTE: Namespace documentation for Sandcastle.
    //
    // The namespace documentation is a code element that
    // will have an href link generated during the
    // documentation compilation process
    //
    class NamespaceDoc
    {
         /**
         * <summary>
         * The package 'Dialogs' lists some static classes
         * to create standard dialogs like the message box
         * or the popup-windows for the chooser windows (chooser from list).
         * </summary>
         * @see BelreLio.UI.Dialogs
         * 
         * @nodoc
         */
    }
}
