namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind MenuItem. Value carries the caption; SubMenus holds the items below.
    /// </summary>
    interface IMenuItem
    {
        void Activate();
        bool Checked { get; set; }
        bool Enabled { get; set; }
        string Image { get; set; }
        void Load();
        int Position { get; set; }
        Menu SubMenus { get; set; }
        MenuItem.MenuType Type { get; set; }
        string UniqueID { get; set; }
        /// <summary>
        /// The caption of the menu item
        /// </summary>
        string Value { get; set; }
    }
}
