using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract behind Menu: the menu items below ParentUniqueId.
    /// </summary>
    interface IMenu
    {
        void Activate(string uniqueId);
        int Count { get; }
        bool Exists(string uniqueId);
        string GetAsXml();
        CacheList<string, MenuItem> MenuItems { get; }
        string ParentUniqueId { get; set; }
        void Remove(string uniqueId);
        /// <summary>
        /// Empties the menu item cache
        /// </summary>
        void UpdateCache();
    }
}
