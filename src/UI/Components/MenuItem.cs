/*
 * A menu entry whose state lives in an IMenuItem implementation supplied by Global.Factories, with
 * every property forwarding to it. Static methods create or look items up through the same
 * factories. ToXml writes the element the SAP batch reads and recurses into SubMenus through
 * Menu.ToXml, while ToFrameworkXml writes the framework's own description. Click handlers live in
 * MenuBase's MenuEvents registry under the UniqueID string held at registration time, so changing
 * UniqueID later leaves earlier handlers under the old identifier. The SAPObject setter binds an
 * item to its client entry after a batch load, which is how Menu.BindLoaded uses it.
 */
namespace BelreLio.UI.Components
{
    using System;
    using BelreLio.UI.Components.Factories;
    using System.Xml;

    using SAPbouiCOM;

    using BelreLio.UI.Exceptions;

    /// <summary>
    /// Represents an SAP MenuItem.
    /// </summary>
    public class MenuItem : Component, IUnique, IValue
    {
        #region <<-- Enum -->>
            #region <<-- Enum -->>
            /// <summary>
            /// Enumerates MenuItem types.
            /// </summary>
            public enum MenuType
	        {
		        /// <summary>
		        /// ToXml writes the numeric value of this enum as the Type attribute, so
		        /// renumbering a member changes the XML the batch receives; for example, Popup is
		        /// written as "2".
		        /// </summary>
		        String = 1, /* Always assign value */
		        Popup = 2,
		        Seperator = 3,
	        }
            #endregion
        #endregion <<-- Enum -->>

        #region <<-- Fields -->>
        /// <summary>
        /// Interface for the internal implementation.
        /// </summary>
        private IMenuItem internalMenuItem;
        #endregion <<-- Fields -->>

        #region <<-- Constructors -->>
            #region <<-- Constructors -->>
            /// <summary>
            /// Initializes a new instance of a MenuItem, from nothing.
            /// </summary>
            /// <param name="createdFromUid">Was this object created from a UID.</param>
            internal MenuItem(bool createdFromUid)
            {
                this.createdFromUid = createdFromUid;
                // The true flag and null SAP object give an implementation built without an SAP
                // item; the SAPObject setter later replaces it with one built with false and the
                // SAP item.
                internalMenuItem = Global.Factories.MenuItem_GetInternal(true, this, null);
            }
            #endregion
        #endregion <<-- Constructors -->>
        #region <<-- Methods -->>
        #region <<-- Common Methods -->>
        /// <summary>
        /// Creates new object from nothing.
        /// </summary>
        /// <returns>Item Info</returns>
        public static MenuItem CreateNew()
        {
            // All four static constructors defer to Global.Factories; none of them builds the
            // object itself.
            return Global.Factories.MenuItem_CreateNew();
        }

        /// <summary>
        /// Creates new object from nothing.
        /// </summary>
        /// <param name="uniqueId">Title / unique identifier</param>
        /// <returns>Item Info</returns>
        public static MenuItem CreateNew(string uniqueId)
        {
            return Global.Factories.MenuItem_CreateNew(uniqueId);
        }

        /// <summary>
        /// Retrieves an item from database.
        /// </summary>
        /// <param name="uniqueId">Item uniqueId</param>
        /// <returns>Item Info</returns>
        public static MenuItem GetFromUID(string uniqueId)
        {
            return Global.Factories.MenuItem_GetFromUID(uniqueId);
        }

        /// <summary>
        /// Gets from an existing SAP Object.
        /// </summary>
        /// <param name="item">The SAP menu item.</param>
        /// <returns>Framework version of the item.</returns>
        internal static MenuItem GetFromSAPObject(SAPbouiCOM.MenuItem item)
        {
            return Global.Factories.MenuItem_GetFromSAPObject(item);
        }

        /// <summary>
        /// Activates a menu item.
        /// </summary>
        public void Activate()
        {
            internalMenuItem.Activate();
        }

        /// <summary>
        /// Loads the image
        /// </summary>
        public void Load()
        {
            internalMenuItem.Load();
        }
        #endregion <<-- Common Methods -->>
        #endregion <<-- Methods -->>
        #region <<-- Program Operations -->>
        #region <<-- Methods -->>
            #region <<-- Constructor Methods -->>
            /// <summary>
            /// Sets the SAP object.
            /// </summary>
            internal SAPbouiCOM.MenuItem SAPObject
            {
                get
                {
                    // Caches the SAP item on first read. The cast requires the internal
                    // implementation to be a MenuItemSAP, and throws InvalidCastException for any
                    // other implementation.
                    return sapMenu ?? (sapMenu = ((MenuItemSAP)internalMenuItem).SAPMenu);
                }
                set
                {
                    // Binding is refused in Web view; the exception is thrown before the current
                    // implementation is touched.
                    if (Global.View == BelreLio.Global.ViewState.WEB)
                        throw new OperationNotAllowedException("Can not set SAP object in Web mode");

					// Swaps the whole implementation for one wrapping the given SAP item, so later
					// property reads and writes go through that item.
					internalMenuItem = Global.Factories.MenuItem_GetInternal(false, this, value);
                }
            }
            #endregion
        #endregion <<-- Methods -->>
        #region <<-- Properties -->>
            #region <<-- Fields -->>
            /// <summary>
            /// A list of SAP menus.
            /// </summary>
            public static SAPbouiCOM.Menus SAPMenuList
            {
                // This is the collection Menu.BindLoaded searches by UniqueID when binding items
                // after a batch load.
                get { return FactoriesSAP.SAPMenuList; }
            }
            #endregion

            #region <<-- Properties -->>
			/// <summary>
			/// Gets or sets the unique identifier.
			/// </summary>
			public string UniqueID
			{
				get { return internalMenuItem.UniqueID; }
				set { internalMenuItem.UniqueID = value; }
			}

            /// <summary>
            /// Gets or sets the parent unique identifier.
            /// </summary>
            internal string ParentUniqueId
			{
				// A plain field, not forwarded to the implementation. Menu.AddMenuItem and
				// Menu.ToXml set it from the owning menu, and ToXml writes it as FatherUID.
				get { return parentUniqueId; }
				set { parentUniqueId = value; }
			}
            #endregion
        #endregion <<-- Properties -->>
        #region <<-- Data Members -->>
        #region <<-- Fields -->>
		/// <summary>
		/// Was this created from a UID.
		/// </summary>
		protected bool createdFromUid;

		/// <summary>
		/// Parent unique identifier.
		/// </summary>
		protected string parentUniqueId;

		/// <summary>
		/// SAP Menu object
		/// </summary>
		private SAPbouiCOM.MenuItem sapMenu;

		/// <summary>
		/// List of SAP menus.
		/// </summary>
		private static SAPbouiCOM.Menus menuList;
        #endregion
        #region <<-- Properties -->>
            #region <<-- Properties -->>
            /// <summary>
            /// Gets or sets if menu item is checked.
            /// </summary>
            public bool Checked
            {
                get { return internalMenuItem.Checked; }
                set { internalMenuItem.Checked = value; }
            }

            /// <summary>
            /// Gets or sets if menu item is enabled.
            /// </summary>
            public bool Enabled
            {
                get { return internalMenuItem.Enabled; }
                set { internalMenuItem.Enabled = value; }
            }

            /// <summary>
            /// Gets or sets the image path.
            /// </summary>
            public string Image
            {
                get { return internalMenuItem.Image; }
                set { internalMenuItem.Image = value; }
            }

            /// <summary>
            /// Gets or sets the string value.
            /// </summary>
            public string Value
            {
                get { return internalMenuItem.Value; }
                set { internalMenuItem.Value = value; }
            }

            /// <summary>
            /// Gets or sets the sub menus.
            /// </summary>
            public Menu SubMenus
            {
                get { return internalMenuItem.SubMenus; }
                set { internalMenuItem.SubMenus = value; }
            }

            /// <summary>
            /// Gets or sets the menu type.
            /// </summary>
            public MenuType Type
            {
                get { return internalMenuItem.Type; }
                set { internalMenuItem.Type = value; }
            }

            /// <summary>
            /// Gets or sets the location of the menu (starting from zero).
            /// </summary>
            public int Position
            {
                get { return internalMenuItem.Position; }
                set { internalMenuItem.Position = value; }
            }
            #endregion
        #endregion <<-- Properties -->>
        #endregion
        #endregion <<-- Program Operations -->>

        public void AddHandler_Click(BelreLio.UI.EventHandling.MenuEvents.MenuEventHandler beforeEvent)
        {
            // Registers only a before-action container (flag true), so this handler is not called
            // on the after-action pass.
            MenuBase.MenuBase.Instance.MenuEvents.Register(new BelreLio.UI.EventHandling.MenuEvents.MenuContainer(UniqueID, true, beforeEvent));
        }

        public static void AddHandler_ClickEvent(string uniqueID, BelreLio.UI.EventHandling.MenuEvents.MenuEventHandler beforeEvent)
        {
            // Static form that takes the identifier directly, so it needs no MenuItem instance.
            MenuBase.MenuBase.Instance.MenuEvents.Register(new BelreLio.UI.EventHandling.MenuEvents.MenuContainer(uniqueID, true, beforeEvent));
        }

        public void AddHandler_Click(BelreLio.UI.EventHandling.MenuEvents.MenuEventHandler beforeEvent, BelreLio.UI.EventHandling.MenuEvents.MenuEventHandler afterEvent)
        {
            // Both containers go under the same UniqueID: true marks the before pass and false the
            // after pass. On the Web path, MenuEventBase.HandleEvent runs the after pass only when
            // the before pass left the event bubbling.
            MenuBase.MenuBase.Instance.MenuEvents.Register(new BelreLio.UI.EventHandling.MenuEvents.MenuContainer(UniqueID, true, beforeEvent));
            MenuBase.MenuBase.Instance.MenuEvents.Register(new BelreLio.UI.EventHandling.MenuEvents.MenuContainer(UniqueID, false, afterEvent));
        }

        public static void AddHandler_ClickEvent(string uniqueID, BelreLio.UI.EventHandling.MenuEvents.MenuEventHandler beforeEvent, BelreLio.UI.EventHandling.MenuEvents.MenuEventHandler afterEvent)
        {
            MenuBase.MenuBase.Instance.MenuEvents.Register(new BelreLio.UI.EventHandling.MenuEvents.MenuContainer(uniqueID, true, beforeEvent));
            MenuBase.MenuBase.Instance.MenuEvents.Register(new BelreLio.UI.EventHandling.MenuEvents.MenuContainer(uniqueID, false, afterEvent));
        }

        public void RemoveAllHandlers()
        {
            // Removes every listener key that starts with this UniqueID followed by the delimiter.
            // Before and after handlers share that key, so both kinds are removed.
            MenuBase.MenuBase.Instance.MenuEvents.DeRegister(UniqueID);
        }

        public void RemoveHandler(BelreLio.UI.EventHandling.MenuEvents.MenuEventHandler eventHandler)
        {
            // Builds a before-action container to match against. MenuEventBase.DeRegister asks
            // every key's listener list to delete it and drops any list left empty.
            MenuBase.MenuBase.Instance.MenuEvents.DeRegister(new BelreLio.UI.EventHandling.MenuEvents.MenuContainer(UniqueID, true, eventHandler));
        }

        #region <<-- XML Framework -->>
        internal override void ToXml(System.Xml.XmlNode parentNode, System.Xml.XmlDocument xdoc)
		{
			// Builds one menu element in the form that Menu.ToXml nests inside its Menus/action
			// type="add" element. Flags are written as "1"/"0" and optional attributes only when
			// they are set, then the sub menus follow, and the element is attached to parentNode
			// last.
			XmlElement menu = xdoc.CreateElement("menu");

			XmlAttribute attribute = xdoc.CreateAttribute("Checked");
			attribute.Value = this.Checked ? "1" : "0";
			menu.Attributes.Append(attribute);

			attribute = xdoc.CreateAttribute("Enabled");
			attribute.Value = this.Enabled ? "1" : "0";
			menu.Attributes.Append(attribute);

            // FatherUID comes from ParentUniqueId, which Menu.ToXml sets just before calling here;
            // an item with an empty parent id gets no FatherUID.
            if (!string.IsNullOrEmpty(ParentUniqueId))
            {
                attribute = xdoc.CreateAttribute("FatherUID");
                attribute.Value = this.ParentUniqueId;
                menu.Attributes.Append(attribute);
            }

			if (!string.IsNullOrEmpty(this.Image))
			{
				attribute = xdoc.CreateAttribute("Image");
				attribute.Value = this.Image;
				menu.Attributes.Append(attribute);
			}

			// -1 means no position. For example, Position 0 writes "0", while Position -1 writes
			// no attribute at all.
			if (this.Position != -1)
			{
				attribute = xdoc.CreateAttribute("Position");
				attribute.Value = this.Position.ToString();
				menu.Attributes.Append(attribute);
			}

            if (!string.IsNullOrEmpty(this.Value))
			{
				attribute = xdoc.CreateAttribute("String");
				attribute.Value = this.Value;
				menu.Attributes.Append(attribute);
			}

			attribute = xdoc.CreateAttribute("Type");
			// The enum's number, not its name, is written here: Seperator becomes "3".
			attribute.Value = ((int)this.Type).ToString();
			menu.Attributes.Append(attribute);
			
            attribute = xdoc.CreateAttribute("UniqueID");
			attribute.Value = this.UniqueID;
			menu.Attributes.Append(attribute);
			
			// The nested Menus element goes inside this menu element, so the batch carries the
			// whole subtree. A null SubMenus writes no nested element.
			if (this.SubMenus != null)
			{
                this.SubMenus.ToXml(menu, xdoc);
            }
            
			parentNode.AppendChild(menu);
		}

        internal override void ToFrameworkXml(System.Xml.XmlNode parentNode)
        {
            // Uses the parent's owning document, so parentNode must be a node inside a document;
            // an XmlDocument passed as parentNode has no OwnerDocument and gives null here.
            XmlDocument xdoc = parentNode.OwnerDocument;
            XmlNode frameworkMenu = xdoc.CreateElement("menu");
            // Attached before its attributes are filled, unlike ToXml, which appends last; the
            // resulting tree is the same once the method returns.
            parentNode.AppendChild(frameworkMenu);
            
            XmlAttribute attribute = xdoc.CreateAttribute("uid");
			attribute.Value = this.UniqueID;
			frameworkMenu.Attributes.Append(attribute);

            // Unlike ToXml, value and image are written here even when they are empty.
            attribute = xdoc.CreateAttribute("value");
			attribute.Value = this.Value;
			frameworkMenu.Attributes.Append(attribute);


            attribute = xdoc.CreateAttribute("enabled");
			// The framework format uses "true"/"false" where ToXml uses "1"/"0".
			attribute.Value = this.Enabled ? "true" : "false";
			frameworkMenu.Attributes.Append(attribute);

            attribute = xdoc.CreateAttribute("image");
			attribute.Value = this.Image;
			frameworkMenu.Attributes.Append(attribute);

            attribute = xdoc.CreateAttribute("type");
			// The enum name is written here, for example "Popup", where ToXml writes the number
			// "2".
			attribute.Value = Type.ToString();
			frameworkMenu.Attributes.Append(attribute);

            // Recurses through Menu.ToFrameworkXml, which walks the sub menu's cached MenuItems
            // and writes each one under this element.
            this.SubMenus.ToFrameworkXml(frameworkMenu);
        }
        #endregion <<-- XML Framework -->>
	}
}
