namespace BelreLio.UI.Components
{
    interface IDataBind
    {
        /// <summary>
        /// Takes the bound flag together with the alias and table name in one call. DataBound's own
        /// comment directs callers here.
        /// </summary>
        void SetBound(bool bound, string alias, string tablename);
        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        string Alias { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is bound with the DataSource.
        /// Set it with SetBound.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is bound; otherwise, <c>false</c>.
        /// </value>
        bool DataBound { get; set; }
        /// <summary>
        /// Gets the tablename.
        /// </summary>
        /// <value>The tablename.</value>
        string TableName { get; set; }
    }
}
