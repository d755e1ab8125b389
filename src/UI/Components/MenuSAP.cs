/*
 * Exposes one level of SAP UI menus through IMenu by wrapping a SAPbouiCOM.Menus collection.
 * Existence checks, removal and XML export go straight to that collection, and activation goes
 * through the application object from B1Connector. Item access goes through a CacheList fed by two
 * loaders that build MenuItem objects from SAP unique ids.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using BelreLio.UI.Exceptions;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    class MenuSAP : IMenu
    {
        protected CacheList<string, MenuItem> menuItemsCache;

        private Menus sapMenus;
        protected string thisParentUniqueId = "";

        internal MenuSAP(Menus sapMenus, string thisParentUniqueId)
        {
            this.sapMenus = sapMenus;
            this.thisParentUniqueId = thisParentUniqueId;
            // The cache receives the single-id and all-items loaders below; GetAllMenuItems reads
            // the sapMenus field set two lines above.
            menuItemsCache = new CacheList<string, MenuItem>(GetSingleMenuItem,GetAllMenuItems);
        }

        public string GetAsXml()
        {
            return sapMenus.GetAsXML();
        }

        public bool Exists(string uniqueId)
        {
            return sapMenus.Exists(uniqueId);
        }

        /// <summary>
        /// Activation goes to the application rather than to sapMenus, and no check here limits it
        /// to ids in this level.
        /// </summary>
        public void Activate(string uniqueId)
        {
            B1Connector.GetB1Connector().Application.ActivateMenuItem(uniqueId);
        }

        public void Remove(string uniqueId)
        {
            sapMenus.RemoveEx(uniqueId);
        }

        private MenuItem GetSingleMenuItem(string uniqueId)
        {
            return MenuItem.GetFromUID(uniqueId);
        }

        /// <summary>
        /// Walks the SAP collection by zero-based index and resolves each UID through
        /// MenuItem.GetFromUID. Dictionary.Add throws ArgumentException if two entries share a UID.
        /// </summary>
        private Dictionary<string, MenuItem> GetAllMenuItems()
        {
            Dictionary<string, MenuItem> returnDic = new Dictionary<string, MenuItem>();
            for (int i = 0; i < sapMenus.Count; i++)
            {
                SAPbouiCOM.MenuItem item = sapMenus.Item(i);
                returnDic.Add(item.UID, MenuItem.GetFromUID(item.UID));
            }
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
