namespace BelreLio.UI.EventHandling.StatusBarEvents
{
    ///<summary>
    ///NamespaceDoc is only used for commentary
    ///</summary>
    class NamespaceDoc
    {
        ///<summary>
        ///All classes related to Statusbar events exists in this namespace
        ///</summary>
    }
}
