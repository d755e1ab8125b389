namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract. ValOn and ValOff give the values written to the data source.
    /// </summary>
    interface IFolder
    {
        DataBind DataBind { get; set; }
        void GroupWith(string targetUID);
        int Pane { get; set; }
        void Select();
        bool Selected { get; }
        /// <summary>
        /// The value that Form.DataSource.Value will get when the folder is not selected
        /// </summary>
        string ValOff { get; set; }
        /// <summary>
        /// The value that Form.DataSource.Value will get when the folder is selected
        /// </summary>
        string ValOn { get; set; }
        /// <summary>
        /// The caption of the folder
        /// </summary>
        string Value { get; set; }
    }
}
