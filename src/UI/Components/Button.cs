/*
 * Wraps a form button by forwarding every property to an IButton implementation supplied by
 * Global.Factories. The constructor installs an implementation with no SAP control, so properties
 * can be set before the button exists on a form. Setting SAPObject, which is allowed only in the
 * SAP view, swaps in an implementation built around the SAP button. The static creators hand
 * construction over to the same factories. XML output writes the caption, the ChooseFromListUID
 * and, for image buttons only, the image; XML input restores only the caption.
 */
using System.Linq;
using System.Xml;

namespace BelreLio.UI.Components
{
	public class Button : Item, IValue
	{
		internal Button(bool createdFromUid)
			: base(createdFromUid, ItemType.Button)
		{
			// Gives the button a working backend before any SAP binding, so internalButton is
			// never null after construction.
			this.internalButton = Global.Factories.Button_GetInternal(true, null);
		}

		public static Button CreateNew()
		{
			return Global.Factories.Button_CreateNew();
		}

		public static Button CreateNew(string uniqueId)
		{
			return Global.Factories.Button_CreateNew(uniqueId);
		}

		public static Button GetFromUID(Form form, string uniqueId)
		{
			return Global.Factories.Button_GetFromUID(form, uniqueId);
		}

		internal static Button GetFromSAPObject(Form form, SAPbouiCOM.Item item)
		{
			return Global.Factories.Button_GetFromSAPObject(form, item);
		}

		internal static Button GetFromXML(Form form, XmlNode node)
		{
			return Global.Factories.Button_GetFromXML(form, node);
		}

		internal override SAPbouiCOM.Item SAPObject
		{
			set
			{
				// SAP objects can be attached only when the global view is SAP; in any other view
				// this throws before anything changes.
				if (Global.View != Global.ViewState.SAP)
				{
					throw new Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
				}
				base.SAPObject = value;
				// Replaces the backend with one that wraps the SAP button taken from the item's
				// Specific object; later reads and writes go to that control.
				this.internalButton = Global.Factories.Button_GetInternal(false, (SAPbouiCOM.Button)value.Specific);
			}
		}

		/// <summary>
		/// Every public property below reads and writes through this object, so its backend decides
		/// where the value lives.
		/// </summary>
		private IButton internalButton;

		public string Value
		{
			get { return internalButton.Value; }
			set { internalButton.Value = value; }
		}

		public string ChooseFromListUID
		{
			get { return internalButton.ChooseFromListUID; }
			set { internalButton.ChooseFromListUID = value; }
		}

		public string Image
		{
			get { return internalButton.Image; }
			set { internalButton.Image = value; }
		}

		public ButtonTypes ButtonType
		{
			get { return internalButton.ButtonType; }
			set { internalButton.ButtonType = value; }
		}

		public void AddHandler_Click(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ClickEventHandler beforeEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
		}

		public void AddHandler_Click(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ClickEventHandler beforeEvent, EventHandling.ItemEvents.ClickEventHandler afterEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
			this.AddHandler(new EventHandling.ItemEvents.ClickContainer(formMode, false, afterEvent));
		}

		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
		}

		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent, EventHandling.ItemEvents.DoubleClickEventHandler afterEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
			this.AddHandler(new EventHandling.ItemEvents.DoubleClickContainer(formMode, false, afterEvent));
		}

		public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ItemPressedEventHandler beforeEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.ItemPressedContainer(formMode, true, beforeEvent));
		}

		public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ItemPressedEventHandler beforeEvent, EventHandling.ItemEvents.ItemPressedEventHandler afterEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.ItemPressedContainer(formMode, true, beforeEvent));
			this.AddHandler(new EventHandling.ItemEvents.ItemPressedContainer(formMode, false, afterEvent));
		}

		/// <summary>
		/// Adds button attributes to the node built by the base class and returns that same node.
		/// </summary>
		protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
		{
			XmlNode root = base.ToSpecificXml(parentNode, xdoc);

			XmlAttribute attribute = xdoc.CreateAttribute("caption");
			// The button's Value is stored under the attribute name "caption".
			attribute.Value = this.Value;
			root.Attributes.Append(attribute);

			attribute = xdoc.CreateAttribute("ChooseFromListUID");
			attribute.Value = this.ChooseFromListUID;
			root.Attributes.Append(attribute);

			// For example, a button of type Caption gets no image attribute at all, while an Image
			// button gets one holding its Image value.
			if (this.ButtonType == ButtonTypes.Image)
			{
				attribute = xdoc.CreateAttribute("image");
				attribute.Value = this.Image;
				root.Attributes.Append(attribute);
			}

			return root;
		}

		/// <summary>
		/// Only the caption is read back, and only when present; ChooseFromListUID and image
		/// written by ToSpecificXml are not restored here.
		/// </summary>
		protected override void FromSpecificXml(XmlNode node)
		{
			if (node.Attributes["caption"] != null)
			{
				this.Value = node.Attributes["caption"].Value;
			}
		}

		/// <summary>
		/// The numeric values 0 and 1 are fixed explicitly.
		/// </summary>
		public enum ButtonTypes
		{
			Caption = 0, Image = 1
		}
	}
}
