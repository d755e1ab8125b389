using System;
using System.Collections.Generic;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// An internal object used when loading SAP menu items. This object is not used outside BelreLio.dll
	/// </summary>
	internal class MenuItemWeb : IMenuItem
	{
		#region Variables
		/// <summary>
		/// All menu items in web mode.
		/// </summary>
		public static Dictionary<string, MenuItem> MenuItemList
		{
			// Static and shared by every web menu item. This property and the public field return
			// the same dictionary.
			get { return MenuItemWeb.menuItemList; }
		}
		/// <summary>
		/// Unique id of the menu item.
		/// </summary>
		protected string uniqueId = "";

		/// <summary>
		/// Enabled?
		/// </summary>
		protected bool enabled = true;

		/// <summary>
		/// Full path to the image belonging to this menu item. Will display null if not set.
		/// </summary>
		protected string image = "";

		/// <summary>
		/// Text belonging to this menu entry.
		/// </summary>
		protected string text = "";

		/// <summary>
		/// Position of this menu item in the menu tree.
		/// </summary>
		protected int position = -1;

		/// <summary>
		/// MenuItemType of this menu entry.
		/// </summary>
		protected MenuItem.MenuType menuType = MenuItem.MenuType.String;

		/// <summary>
		/// Unique id of the parent menu item of this menu entry.
		/// </summary>
		protected string thisParentUniqueId = "";

		/// <summary>
		/// Checked of this menu item.
		/// </summary>
		protected bool check = false;

		/// <summary>
		/// Menu representing all subitems to this menu item.
		/// </summary>
		protected Menu subMenu = null;

		/// <summary>
		/// Used in conjunction with the Activate method.
		/// </summary>
		protected bool createdFromUid = false;

		/// <summary>
		/// List over all loaded menu items in web mode. This is not bad af all since a menu is assumed ot be static during runtime.
		/// </summary>
		public static Dictionary<string, MenuItem> menuItemList = new Dictionary<string, MenuItem>();
		#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public MenuItemWeb()
        {
        }

		#region IMenuItem implementation
		/// <summary>
		/// This will select a menu item through code. This will raise the MenuEvent even if the item is not visible through the SAP GUI, making this useful for creating hidden menu items you can jump to by code instead of user interaction.
		/// </summary>
		public void Activate()
		{
			// There is no client in web mode, so the menu event is dispatched directly with this
			// id.
			MenuBase.MenuBase.Instance.MenuEvents.HandleEvent(this.UniqueID);
		}

		/// <summary>
		/// Will load this menu item as part of the SAP GUI. This does nothing in web mode.
		/// </summary>
		public void Load()
		{
		}

		/// <summary>
		/// This is a unique name on all menu item types
		/// 
		/// Naming convention (to preserve uniqueness): 
		/// 
		/// Form form events go with the form unique id type ex='framework_medium_form' uid='form12345'
		/// 
		/// Form menu events go with the form menu unique MenuID, also stored in FormInfo.
		/// </summary>
		public string UniqueID
		{
            get { return this.uniqueId; }
            set{
                this.uniqueId = value;
                // An existing sub menu follows the new id so its children keep pointing at this
                // item.
                if (this.subMenu != null)
                {
                    this.subMenu.ParentUniqueId = this.uniqueId;
                }
            }
        }

		/// <summary>
		/// Sets or gets the checked flag of this menu item.
		/// </summary>
		public bool Checked
		{
			get { return this.check; }
			set { this.check = value; }
		}

		/// <summary>
		/// Sets or gets the enabled flag of this menu item.
		/// </summary>
		public bool Enabled
		{
			get { return this.enabled; }
		    set { this.enabled = value; }
		}

        /// <summary>
        /// Gets or sets the full path to the image associated with this menu item.
        /// </summary>
        public string Image
        {
            get { return this.image; }
            set { this.image = value; }
        }

        /// <summary>
        /// The menu text (including shortcut and decorator text).
        /// </summary>
        public string Value
        {
            get { return this.text; }
            set { this.text = value; }
        }

        /// <summary>
        /// Gets the sub menu of menu items contained in this menu item.
        /// </summary>
        public Menu SubMenus
        {
            get { 
                if (this.subMenu == null)
                {
                    // Created on first read with the current UniqueID as its parent id, and reused
                    // after that.
                    this.subMenu = Menu.CreateNew(this.UniqueID);
                }
                return this.subMenu;
            }
            set {
                // An assigned menu keeps its own ParentUniqueId until UniqueID is set again.
                this.subMenu = value;
            }
        }

        /// <summary>
        /// Type of the clicked item
        /// </summary>
        public MenuItem.MenuType Type
        {
            get { return this.menuType; }
            // Stored only. Unlike the client version, the type can change at any time.
            set { this.menuType = value; }
        }

        /// <summary>
        /// The position of a menu item in the menu containing this menu item.
        /// </summary>
        public int Position
        {
            get { return this.position; }
            // Stays -1 until set.
            set { this.position = value; }
        }
		#endregion
	}
}
