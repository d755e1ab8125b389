namespace BelreLio.DI
{
    /// <summary>
    /// BelreLio.DI namespace. Data Interface object types and handling
    /// </summary>
    class NamespaceDoc
    {
        /// <summary>
        /// Exists only to carry the namespace summary for documentation tools.
        /// </summary>
        public NamespaceDoc() { }
    }

   
}
