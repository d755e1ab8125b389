using System;
using System.Xml;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// An internal object used when loading SAP menu items. This object is not used outside BelreLio.dll
	/// </summary>
	internal class MenuItemMemory : IMenuItem
	{
		#region Variables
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
		/// Menu item representing this item on SAP.
		/// </summary>
		protected MenuItem menuItem;

		/// <summary>
		/// Menu representing all subitems to this menu item.
		/// </summary>
		protected Menu subMenu = null;

		/// <summary>
		/// Used in conjunction with the Activate method.
		/// </summary>
		protected bool createdFromUid = false;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="menuItem"></param>
		public MenuItemMemory(MenuItem menuItem)
		{
			// The wrapped MenuItem is the object that Load serializes and then binds to the live
			// client entry.
			this.menuItem = menuItem;
		}

		#region IMenuItem implementation
		/// <summary>
		/// This will select a menu item through code. This will raise the MenuEvent even if the item is not visible through the SAP GUI, making this useful for creating hidden menu items you can jump to by code instead of user interaction.
		/// </summary>
		public void Activate()
		{
			// An in-memory item has no client entry to activate, so this always throws until the
			// item is loaded.
			throw new OperationNotAllowedException("Operation not allowed if the menu item is not loaded in SAP.");
		}

		/// <summary>
		/// Will load this menu item as part of the SAP GUI.
		/// THE ADD-ON IS RESPONSIBLE FOR LOADING MENU ITEMS AND MENUS AFTER CONNECTION TO SAP SUCCESSFUL.
		/// </summary>
		public void Load()
		{
			// Create new xml document for use when creating ui.
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

			// Create new xml declaration header.
			System.Xml.XmlNode xmlNodeHeader = xmlDoc.CreateXmlDeclaration("1.0", "utf-16", null);
			// The declaration has to be the first node of the document, so it is appended before
			// the Application root.
			xmlDoc.AppendChild(xmlNodeHeader);

			// Create new application element.
			System.Xml.XmlNode xmlNodeApplication = xmlDoc.CreateElement("Application");
			xmlDoc.AppendChild(xmlNodeApplication);

			// Create new menus element
			XmlNode xmlNodeMenus = xmlDoc.CreateElement("Menus");
			xmlNodeApplication.AppendChild(xmlNodeMenus);
			XmlElement xmlNodeAction = xmlDoc.CreateElement("action");
			xmlNodeAction.SetAttribute("type", "add");
			xmlNodeMenus.AppendChild(xmlNodeAction);

			// This entry is written in an add action of its own Menus element under Application,
			// with its sub menu nested inside it.
			menuItem.ToXml(xmlNodeAction, xmlDoc);

			// The batch must be applied before the lookup below, because the client entry under
			// UniqueID only exists after this call.
			B1Connector.GetB1Connector().Application.LoadBatchActions(xmlDoc.OuterXml);
			this.SubMenus.BindLoaded();

			// The id written into the XML has to equal UniqueID, or this lookup will not find the
			// new entry.
			this.menuItem.SAPObject = B1Connector.GetB1Connector().Application.Menus.Item(this.menuItem.UniqueID);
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
			set
			{
				this.uniqueId = value;
				// An existing sub menu follows the new id so its children keep pointing at this
				// item. A sub menu created later takes the id from the SubMenus getter instead.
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
			get
			{
				if (this.subMenu == null)
				{
					// Created on first read with the current UniqueID as its parent id, and reused
					// after that.
					this.subMenu = Menu.CreateNew(this.UniqueID);
				}
				return this.subMenu;
			}
			set
			{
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
			set { this.menuType = value; }
		}

		/// <summary>
		/// The position of a menu item in the menu containing this menu item.
		/// </summary>
		public int Position
		{
			get { return this.position; }
			set { this.position = value; }
		}
		#endregion
	}
}
