namespace BelreLio.DI.UserTables
{
    /// <summary>
    /// BelreLio.DI.Usertables namespace. Data interface mapping for SAP user tables 
    /// </summary>
    class NamespaceDoc
    {
        public NamespaceDoc() { }
    }
}
