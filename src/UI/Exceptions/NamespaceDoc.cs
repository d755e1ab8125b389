namespace BelreLio.UI.Exceptions
{
    ///<summary>
    ///NamespaceDoc is only used for commentary
    ///</summary>
    class NamespaceDoc
    {
        ///<summary>
        ///All exceptions thrown by S.A.F. will be located here
        ///</summary>
    }
}
