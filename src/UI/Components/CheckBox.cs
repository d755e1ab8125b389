/*
 * Wraps a form check box by forwarding its caption, checked state, on/off values and data binding
 * to an ICheckBox supplied by Global.Factories. The backend starts unbound and is replaced with
 * one built on the SAP control when SAPObject is set in the SAP view. The factories receive the
 * wrapper itself as owner. DoPostBackOnChange is kept only in this class, so swapping the backend
 * does not touch it. Two XML forms are produced: ToSpecificXml and FromSpecificXml round-trip
 * caption, val_on, val_off and databind. ToSpecificFrameworkXml writes valon, valoff, checked and
 * dopostback, then appends the data binding's framework form.
 */
using System.Linq;
using System.Xml;

namespace BelreLio.UI.Components
{
	public class CheckBox : Item, IValue, IDataBinding, ICheckBox
	{
		internal CheckBox(bool createdFromUid)
			: base(createdFromUid, ItemType.CheckBox)
		{
			// Unlike Button, the factory receives this wrapper as owner along with the (here null)
			// SAP control.
			this.internalCheckBox = Global.Factories.CheckBox_GetInternal(this, null);
		}

		public static CheckBox CreateNew()
		{
			return Global.Factories.CheckBox_CreateNew();
		}

		public static CheckBox CreateNew(string uniqueId)
		{
			return Global.Factories.CheckBox_CreateNew(uniqueId);
		}

		public static CheckBox GetFromUID(Form form, string uniqueId)
		{
			return Global.Factories.CheckBox_GetFromUID(form, uniqueId);
		}

		internal static CheckBox GetFromSAPObject(Form form, SAPbouiCOM.Item item)
		{
			return Global.Factories.CheckBox_GetFromSAPObject(form, item);
		}

		internal static CheckBox GetFromXml(Form form, XmlNode node)
		{
			return Global.Factories.CheckBox_GetFromXML(form, node);
		}

		internal override SAPbouiCOM.Item SAPObject
		{
			set
			{
				// Outside the SAP view this throws before the base item or the backend is changed.
				if (Global.View != Global.ViewState.SAP)
				{
					throw new Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
				}
				base.SAPObject = value;
				// The new backend wraps the SAP check box taken from the item's Specific object.
				this.internalCheckBox = Global.Factories.CheckBox_GetInternal(this, (SAPbouiCOM.CheckBox)value.Specific);
			}
		}

		private ICheckBox internalCheckBox;
		/// <summary>
		/// Held directly on the wrapper rather than in the backend, so it keeps its value when the
		/// backend is swapped; it defaults to false.
		/// </summary>
		private bool dopostBack;

		public string Value
		{
			get { return internalCheckBox.Value; }
			set { internalCheckBox.Value = value; }
		}

		/// <summary>
		/// Checked and Value are separate properties: Value is what the XML writes out as the
		/// caption, and Checked is the on/off state.
		/// </summary>
		public bool Checked
		{
			get { return internalCheckBox.Checked; }
			set { internalCheckBox.Checked = value; }
		}

		public DataBind DataBind
		{
			get { return internalCheckBox.DataBind; }
			set { internalCheckBox.DataBind = value; }
		}

		/// <summary>
		/// ValOff and ValOn are the stored values for the unchecked and checked states, and both
		/// pass straight through to the backend.
		/// </summary>
		public string ValOff
		{
			get { return internalCheckBox.ValOff; }
			set { internalCheckBox.ValOff = value; }
		}

		public string ValOn
		{
			get { return internalCheckBox.ValOn; }
			set { internalCheckBox.ValOn = value; }
		}

		public bool DoPostBackOnChange
		{
			get { return dopostBack; }
			set { dopostBack = value; }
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

		public void AddHandler_Validate(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ValidateEventHandler beforeEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.ValidateContainer(formMode, true, beforeEvent));
		}

		public void AddHandler_Validate(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ValidateEventHandler beforeEvent, EventHandling.ItemEvents.ValidateEventHandler afterEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.ValidateContainer(formMode, true, beforeEvent));
			this.AddHandler(new EventHandling.ItemEvents.ValidateContainer(formMode, false, afterEvent));
		}

		/// <summary>
		/// Extends the base node with caption, val_on and val_off attributes, and adds a databind
		/// child only when a binding exists.
		/// </summary>
		protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
		{
			XmlNode root = base.ToSpecificXml(parentNode, xdoc);

			XmlAttribute attribute = xdoc.CreateAttribute("caption");
			attribute.Value = this.Value;
			root.Attributes.Append(attribute);

			attribute = xdoc.CreateAttribute("val_on");
			attribute.Value = this.ValOn;
			root.Attributes.Append(attribute);

			attribute = xdoc.CreateAttribute("val_off");
			attribute.Value = this.ValOff;
			root.Attributes.Append(attribute);

			if (this.DataBind != null)
			{
				this.DataBind.ToXml(root, xdoc);
			}

			return root;
		}

		/// <summary>
		/// Uses different attribute names from ToSpecificXml ("valon" rather than "val_on") and
		/// writes the booleans as the lowercase strings "true" or "false".
		/// </summary>
		protected override void ToSpecificFrameworkXml(XmlNode itemNode)
		{
			XmlAttribute attribute = itemNode.OwnerDocument.CreateAttribute("valon");
			attribute.Value = ValOn;
			itemNode.Attributes.Append(attribute);

			attribute = itemNode.OwnerDocument.CreateAttribute("valoff");
			attribute.Value = ValOff;
			itemNode.Attributes.Append(attribute);

			attribute = itemNode.OwnerDocument.CreateAttribute("checked");
			attribute.Value = (Checked ? "true" : "false");
			itemNode.Attributes.Append(attribute);

			attribute = itemNode.OwnerDocument.CreateAttribute("dopostback");
			attribute.Value = (DoPostBackOnChange ? "true" : "false");
			itemNode.Attributes.Append(attribute);

			// The data binding writes its own framework form onto the same item node, after the
			// check box attributes.
			DataBind.ToFrameworkXml(itemNode);
		}

		/// <summary>
		/// Each attribute is applied only when present, so a missing one leaves the current value
		/// in place.
		/// </summary>
		protected override void FromSpecificXml(XmlNode node)
		{
			if (node.Attributes["caption"] != null)
			{
				this.Value = node.Attributes["caption"].Value;
			}

			if (node.Attributes["val_off"] != null)
			{
				this.ValOff = node.Attributes["val_off"].Value;
			}

			if (node.Attributes["val_on"] != null)
			{
				this.ValOn = node.Attributes["val_on"].Value;
			}

			// Looks for a direct child element named databind and loads it into the existing
			// DataBind object rather than creating a new one.
			XmlNode dbNode = node.SelectSingleNode("databind");
			if (dbNode != null)
			{
				this.DataBind.FromXml(dbNode);
			}
		}
	}
}
