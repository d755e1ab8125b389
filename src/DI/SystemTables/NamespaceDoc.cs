namespace BelreLio.DI.SystemTables
{   /// <summary>
    /// BelreLio.DI.SystemTables namespace. Data interface mapping for SAP system tables 
    /// </summary>
    class NamespaceDoc
    {
        /// <summary>
        /// Exists only to carry the namespace summary for documentation tools.
        /// </summary>
        public NamespaceDoc() { }
    }
}
