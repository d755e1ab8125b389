using System;
using BelreLio.UI.Exceptions;
using System.Xml;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// An internal object used when loading SAP menu items. This object is not used outside BelreLio.dll
	/// </summary>
	internal class MenuItemSAP : IMenuItem
	{
		#region Variables
		/// <summary>
		/// Every property except Position reads or writes through this live client object. No local
		/// copy is kept.
		/// </summary>
		SAPbouiCOM.MenuItem sapMenu;
		Menu subMenu;
		#endregion
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sapMenu">SAP item</param>
		public MenuItemSAP(SAPbouiCOM.MenuItem sapMenu)
		{
			this.sapMenu = sapMenu;
			// This reads UniqueID, which goes through sapMenu, so sapMenu has to be assigned
			// first.
			this.subMenu = Menu.GetFromSAPObject(sapMenu.SubMenus, this.UniqueID);
		}

		#region Implementation of IMenuItem
		/// <summary>
		/// This will select a menu item through code. This will raise the MenuEvent even if the item is not visible through the SAP GUI, making this useful for creating hidden menu items you can jump to by code instead of user interaction.
		/// </summary>
		public void Activate()
		{
			B1Connector.GetB1Connector().Application.ActivateMenuItem(UniqueID);
		}

		/// <summary>
		/// Will load this menu item as part of the SAP GUI. This will only work in SAP GUI mode but is necessary for setting image paths before items are shown.
		/// 
		/// If more specific changes need to be done to the items in the tree. For example adding new menu items with custom unique ids it is necessarry to use Menu.ToXml and call B1Connector.GetB1Connector().Application.LoadBatchActions with the resulting xml.
		/// 
		/// NOTE: Menu item images can not be specified in this fashion.
		/// </summary>
		public void Load()
		{
			// Create new xml document for use when creating ui.
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

			// Create new xml declaration header.
			System.Xml.XmlNode xmlNodeHeader = xmlDoc.CreateXmlDeclaration("1.0", "utf-16", null);
			xmlDoc.AppendChild(xmlNodeHeader);

			// Create new application element.
			System.Xml.XmlNode xmlNodeApplication = xmlDoc.CreateElement("Application");
			xmlDoc.AppendChild(xmlNodeApplication);

			// Only the sub menu tree is written, since this entry already exists in the client.
			if (this.SubMenus != null)
			{
				this.SubMenus.ToXml(xmlNodeApplication, xmlDoc);
			}

			// With no sub menu, an Application element with no children is sent.
			B1Connector.GetB1Connector().Application.LoadBatchActions(xmlDoc.OuterXml);
			if (this.SubMenus != null)
			{
				this.SubMenus.BindLoaded();
			}
		}

		/// <summary>
		/// Will return the SAP object of this type of object if this object is in SAP GUI mode.
		/// </summary>
		public SAPbouiCOM.MenuItem SAPMenu
		{
			get { return sapMenu; }
		}

		public string UniqueID
		{
			get { return this.sapMenu.UID; }
			// The client id is fixed once the entry exists, so this always throws.
			set { throw new OperationNotAllowedException("Can not set unique id when the item is already created in SAP."); }
		}

		/// <summary>
		/// Checked flag of the menu item.
		/// </summary>
		public bool Checked
		{
			get { return this.sapMenu.Checked; }
			set { this.sapMenu.Checked = value; }
		}

		/// <summary>
		/// Enables and disables a menu item.
		/// </summary>
		public bool Enabled
		{
			get { return this.sapMenu.Enabled; }
			set
			{
				try
				{
					this.sapMenu.Enabled = value;
				}
				catch (Exception exp)
				{
					// The client error becomes OperationNotAllowedException with the same message.
					// The original exception and its stack are not passed on.
					throw new OperationNotAllowedException(exp.Message);
				}
			}
		}

		/// <summary>
		/// Full path to the image of the menu item. Will return null if the menu item does not have an image.
		/// </summary>		
		public string Image
		{
			get { return this.sapMenu.Image; }
			set { this.sapMenu.Image = value; }
		}

		/// <summary>
		/// Selectable item text.
		/// </summary>
		public string Value
		{
			get { return this.sapMenu.String; }
			set { this.sapMenu.String = value; }
		}

		/// <summary>
		/// Gets the sub menu of menu items contained in this menu item.
		/// </summary>
		public Menu SubMenus
		{
			get { return subMenu; }
			// The sub menu is taken from the client in the constructor and cannot be replaced.
			set { throw new OperationNotAllowedException("Operation not allowed if the menu item is already loaded in SAP."); }
		}

		/// <summary>
		/// Type of menu item.
		/// </summary>
		public MenuItem.MenuType Type
		{
			get { return (MenuItem.MenuType)this.sapMenu.Type; }
			// Type is fixed once the entry exists in the client.
			set { throw new OperationNotAllowedException("Operation not allowed if the menu item is already loaded in SAP."); }
		}

		/// <summary>
		/// The position of a menu item in the menu containing this menu item. Will allways return -1 as this is non trivial to implement.
		/// </summary>
		public int Position
		{
			// This always returns -1 and never asks the client.
			get { return -1; }
			set { throw new OperationNotAllowedException("Operation not allowed if the menu item is already loaded in SAP."); }
		}
		#endregion
	}
}
