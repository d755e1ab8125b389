/*
 * Implements one menu level for web mode on top of MenuItemWeb's static menuItemList, which holds
 * the items of every level. The items of this level are those whose ParentUniqueId equals this
 * object's; GetAllMenuItems gathers them into a CacheList. Exists and Remove act on the whole
 * registry by id. Activation is passed to the MenuBase singleton's event handler, and XML export
 * serialises the wrapped Menu.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using System.Xml;
using BelreLio.UI.Exceptions;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    class MenuWeb : IMenu
    {
        protected Menu menu;
        protected CacheList<string, MenuItem> menuItemsCache;
        protected string thisParentUniqueId = "";

        public MenuWeb(Menu menu, string thisParentUniqueId)
        {
            menuItemsCache = new CacheList<string, MenuItem>(GetSingleMenuItem, GetAllMenuItems);
            this.menu = menu;
            this.thisParentUniqueId = thisParentUniqueId;
        }

        public string GetAsXml()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // The declaration says utf-16, which matches the encoding of the .NET string that
            // OuterXml returns.
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-16", null));
            XmlNode rootChild = xmlDoc.CreateElement("Application");
            xmlDoc.AppendChild(rootChild);

            // The menu writes its own nodes under the Application root element.
            menu.ToXml(rootChild, xmlDoc);

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Checks the global registry, so an id from any level counts, not only one from this
        /// level.
        /// </summary>
        public bool Exists(string uniqueId)
        {
            return MenuItemWeb.menuItemList.ContainsKey(uniqueId);
        }

        public void Activate(string uniqueId)
        {
            // No SAP menu is involved: activating an id runs the menu event handling for that id.
            UI.MenuBase.MenuBase.Instance.MenuEvents.HandleEvent(uniqueId);
        }

        public void Remove(string uniqueId)
        {
            // Removing an id from the registry drops it for every level; this call does not update
            // the cached list here.
            MenuItemWeb.menuItemList.Remove(uniqueId);
        }

        private MenuItem GetSingleMenuItem(string uniqueId)
        {
            return MenuItemWeb.menuItemList[uniqueId];
        }

        /// <summary>
        /// For example, with registry items A (parent P), B (parent Q) and C (parent P), a menu
        /// whose ParentUniqueId is P caches A and C. The string comparison is exact, so a null
        /// parent id does not match an empty one.
        /// </summary>
        private Dictionary<string, MenuItem> GetAllMenuItems()
        {
            Dictionary<string, MenuItem> returnDic = new Dictionary<string, MenuItem>();
            foreach (MenuItem item in MenuItemWeb.menuItemList.Values)
                if (item.ParentUniqueId == this.ParentUniqueId)
                    returnDic.Add(item.UniqueID,item);

            return returnDic;
        }

        public void UpdateCache()
        {
            menuItemsCache.UpdateCache();
        }

        public int Count
        {
            get
            {
                return menuItemsCache.Count;
            }
        }

        public CacheList<string, MenuItem> MenuItems
        {
            get
            {
                return menuItemsCache;
            }
        }

        public string ParentUniqueId
        {
            get
            {
                return thisParentUniqueId;
            }
            set
            {
                thisParentUniqueId = value;
            }
        }
    }
}
