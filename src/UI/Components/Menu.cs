using System;
namespace BelreLio.UI.Components
{
	using System;
	using BelreLio.Utils;
	using BelreLio.UI;
	using System.Xml;
	using System.IO;
	using System.Collections.Generic;

    /// <summary>
    /// Represents an SAP menu.
    /// </summary>
    public class Menu: Component, ICacheable
    {
        #region <<-- Fields -->>
        /// <summary>
        /// Main menu collection.
        /// </summary>
        protected static MenuItem mainMenu;
        /// <summary>
        /// Interface for the internal implementation.
        /// </summary>
        private IMenu internalMenu;
        #endregion <<-- Fields -->>

        #region <<-- Constructors -->>
            #region <<-- Constructors -->>
            /// <summary>
            /// Initializes a new object from an object created by the SDK.
            /// </summary>
            /// <param name="sapMenus">SAP menu object</param>
		    internal Menu(SAPbouiCOM.Menus sapMenus, string thisParentUniqueId)
            {
                // The SDK-backed constructor passes no owner; the existing SAP Menus collection
                // supplies the entries.
                internalMenu = Global.Factories.Menu_GetInternal(null, sapMenus, thisParentUniqueId);
            }

            /// <summary>
            /// Initializes a new object from nothing.
            /// </summary>
            /// <param name="thisParentUniqueId">Parent MenuItem unique identifier</param>
            internal Menu(string thisParentUniqueId)
            {
                // Passes this so the factory can build the implementation around this object. In
                // WEB view the local dictionary is replaced by MenuItemWeb.MenuItemList.
                internalMenu = Global.Factories.Menu_GetInternal(this, null, thisParentUniqueId);
                if (Global.View == Global.ViewState.WEB)
                    menuItems = MenuItemWeb.MenuItemList;
            }
        #endregion
        #endregion <<-- Constructors -->>
        #region <<-- Methods -->>
        #region <<-- Constructor Methods -->>
        /// <summary>
        /// Initializes a new object from an object created by the SDK.
        /// </summary>
        /// <param name="sapMenus">SAP menus collection</param>
        /// <param name="parentUniqueId">Parent MenuItem unique identifier</param>
        internal static Menu GetFromSAPObject(SAPbouiCOM.Menus sapMenus, string parentUniqueId)
        {
            return Global.Factories.Menu_GetFromSAPObject(sapMenus, parentUniqueId);
        }

        /// <summary>
        /// Initializes a new object from nothing.
        /// </summary>
        /// <param name="parentUniqueId">Parent MenuItem unique identifier</param>
        internal static Menu CreateNew(string parentUniqueId)
        {
            return Global.Factories.Menu_CreateNew(parentUniqueId);
        }
        #endregion <<-- Constructor Methods -->>
        #region <<-- Public Methods -->>
        /// <summary>
        /// Adds a menu item to the menus collection. For internal use.
        /// </summary>
        /// <param name="item">Menu item</param>
		public void AddMenuItem(MenuItem item)
		{
            // Dictionary.Add throws ArgumentException on a duplicate UniqueID and
            // ArgumentNullException on a null one. The parent id is set only after a successful
            // add.
            menuItems.Add(item.UniqueID, item);
			item.ParentUniqueId = ParentUniqueId;
            // In WEB view menuItems is the shared MenuItemWeb list that the children are read from
            // through the cache, which is emptied so it takes in the new item.
            if (Global.View == Global.ViewState.WEB)
                internalMenu.UpdateCache();
		}

        /// <summary>
        /// Gets this object as XML
        /// </summary>
        /// <returns>The menu as XML</returns>
        public string GetAsXml()
        {
            return internalMenu.GetAsXml();
        }

        /// <summary>
        /// Saves menu as XML to file.
        /// </summary>
        /// <param name="path">The path where to save the file</param>
        public void SaveToFile(string path)
        {
            // Declared outside the try so finally can close it. If the StreamWriter constructor
            // throws, it stays null and nothing is closed.
            StreamWriter file = null;
            try
            {
                file = new StreamWriter(path);
                file.Write(GetAsXml());
            }
            catch (Exception e)
            {
                // Any failure, including a bad path or a failing GetAsXml, becomes an IOException
                // carrying only the original message, without the inner exception.
                throw new IOException("Could not save menus: " + e.Message);
            }
            finally
            {
                if (file != null) file.Close();
            }
        }

        /// <summary>
        /// Determines if a particular menu item exists. For internal use.
        /// </summary>
        /// <param name="uniqueId">Unique identifier</param>
		public bool Exists(string uniqueId)
		{
            return internalMenu.Exists(uniqueId);
		}

        /// <summary>
        /// Removes a MenuItem from the SAP hierarchy.
        /// </summary>
        /// <param name="uniqueId">The uniqueId of the menuitem to remove.</param>
		public void Remove(string uniqueId)
		{
            internalMenu.Remove(uniqueId);
		}

        /// <summary>
        /// Activates a MenuItem in the SAP hierarchy and adds it to the framework cache.
        /// </summary>
        /// <param name="uniqueId">The uniqueId of the menuitem to activate.</param>
		public void Activate(string uniqueId)
		{
            internalMenu.Activate(uniqueId);
		}

        /// <summary>
        /// Updates the framework Menu cache.
        /// </summary>
		public void UpdateCache()
		{
            internalMenu.UpdateCache();
		}
        #endregion <<-- Public Methods -->>
        #endregion <<-- Methods -->>
        #region <<-- Properties -->>
        /// <summary>
        /// The actual main menu.
        /// </summary>
        public static Menu MainMenu
        {
            // Passed by ref so the factory can create and store the main menu on first access and
            // reuse it afterwards.
            get { return Global.Factories.Menu_GetMainMenu(ref mainMenu); }
        }

        /// <summary>
        /// Gets the number of menu items in the menus collection.
        /// </summary>
        public int Count
        {
            get { return internalMenu.Count; }
        }

        /// <summary>
        /// Gets the cached menu items.
        /// </summary>
        public BelreLio.Utils.CacheList<string, MenuItem> MenuItems
        {
            get { return internalMenu.MenuItems; }
        }

        /// <summary>
        /// The parent unique identifier.
        /// </summary>
        internal string ParentUniqueId
        {
            get { return internalMenu.ParentUniqueId; }
            set { internalMenu.ParentUniqueId = value; }
        }

        /// <summary>
        /// Filled by AddMenuItem and read by ToXml in SAP view.
        /// </summary>
        protected Dictionary<string, MenuItem> menuItems = new Dictionary<string, MenuItem>();
        #endregion <<-- Properties -->>

        #region <<-- Framework XML Methods -->>
        /// <summary>
        /// Writes &lt;Menus&gt;&lt;action type="add"&gt;…&lt;/action&gt;&lt;/Menus&gt; under
        /// parentNode. Each item gets this menu's ParentUniqueId, which becomes its FatherUID.
        /// </summary>
        internal override void ToXml(System.Xml.XmlNode parentNode, System.Xml.XmlDocument xdoc)
        {
            XmlElement Menus = xdoc.CreateElement("Menus");
            XmlElement action = xdoc.CreateElement("action");
            XmlAttribute type = xdoc.CreateAttribute("type");
            type.Value = "add";
            action.Attributes.Append(type);
            
            if (Global.View == BelreLio.Global.ViewState.SAP)
            {
                // In SAP view only items added through AddMenuItem are written.
                foreach (MenuItem menu in menuItems.Values)
                {
                    menu.ParentUniqueId = this.ParentUniqueId;
                    menu.ToXml(action, xdoc);
                }
                // Cleared after writing, so a second ToXml call in SAP view emits an empty action
                // element. BindLoaded binds the written items once the batch is loaded.
                writtenItems.AddRange(menuItems.Values);
                menuItems.Clear();
            }
            else
            {
                // Other views write from the cached MenuItems and leave them in place.
                foreach (MenuItem menu in this.MenuItems.Values)
                {
                    menu.ParentUniqueId = this.ParentUniqueId;
                    menu.ToXml(action, xdoc);
                }
            }
            Menus.AppendChild(action);
            parentNode.AppendChild(Menus);
        }

        /// <summary>
        /// Items written by ToXml in SAP view and not yet bound to their client entries.
        /// </summary>
        private List<MenuItem> writtenItems = new List<MenuItem>();

        /// <summary>
        /// Binds the items that ToXml wrote to the client entries that the batch created, their
        /// own sub menus first, while the items still hold the sub menus that were written.
        /// </summary>
        internal void BindLoaded()
        {
            foreach (MenuItem item in writtenItems)
            {
                item.SubMenus.BindLoaded();
                item.SAPObject = MenuItem.SAPMenuList.Item(item.UniqueID);
            }
            writtenItems.Clear();
        }

        /// <summary>
        /// Items are appended directly to parentNode, with no wrapping element for the menu itself.
        /// </summary>
        internal override void ToFrameworkXml(System.Xml.XmlNode parentNode)
        {
            foreach (MenuItem menuItem in this.MenuItems.Values)
            {
                menuItem.ToFrameworkXml(parentNode);
            }
        }
        #endregion <<-- Framework XML Methods -->>

	}
}
