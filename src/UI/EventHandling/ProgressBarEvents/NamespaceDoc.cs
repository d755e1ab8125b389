namespace BelreLio.UI.EventHandling.ProgressBarEvents
{
    ///<summary>
    ///NamespaceDoc is only used for commentary
    ///</summary>
    class NamespaceDoc
    {
        ///<summary>
        ///All classes related to Progressbar events exists in this namespace
        ///</summary>
    }
}
