/*
 * Wraps a form combo box by forwarding its value, active state, tab order, data binding, valid
 * values and selection to an IComboBox supplied by Global.Factories. The backend starts unbound.
 * When SAPObject is set in the SAP view, the backend is replaced with one built on the SAP
 * control. For newly created items the Active flag is carried across that swap. The Select and
 * SelectExclusive overloads pass an int or string index, with an optional SearchKey, through to
 * the backend. ToSpecificXml and FromSpecificXml handle TabOrder, ValidValues and databind.
 * ToSpecificFrameworkXml writes dopostback followed by the binding and valid values.
 */
using System;
using System.Linq;
using System.Xml;

namespace BelreLio.UI.Components
{
	public class ComboBox : Item, IValue, IDataBinding
	{
		/// <summary>
		/// This constructor is public, while the static CreateNew methods go through the factories.
		/// </summary>
		public ComboBox(bool createdFromUid)
			: base(createdFromUid, ItemType.ComboBox)
		{
			this.internalComboBox = Global.Factories.ComboBox_GetInternal(this, null);
		}

		public static ComboBox CreateNew()
		{
			return Global.Factories.ComboBox_CreateNew();
		}

		public static ComboBox CreateNew(string uniqueId)
		{
			return Global.Factories.ComboBox_CreateNew(uniqueId);
		}

		public static ComboBox GetFromUID(Form form, string uniqueId)
		{
			return Global.Factories.ComboBox_GetFromUID(form, uniqueId);
		}

		internal static ComboBox GetFromSAPObject(Form form, SAPbouiCOM.Item item)
		{
			return Global.Factories.ComboBox_GetFromSAPObject(form, item);
		}

		internal static ComboBox GetFromXml(Form form, XmlNode node)
		{
			return Global.Factories.ComboBox_GetFromXML(form, node);
		}

		internal override SAPbouiCOM.Item SAPObject
		{
			set
			{
				if (Global.View != Global.ViewState.SAP)
				{
					throw new Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
				}
				// Active is read from the old backend before the swap, because afterwards reads
				// come from the new SAP control.
				var active = this.Active;
				base.SAPObject = value;
				this.internalComboBox = Global.Factories.ComboBox_GetInternal(this, (SAPbouiCOM.ComboBox)value.Specific);
				// Only newly created combo boxes get the earlier Active value reapplied; boxes
				// found by UID keep the state SAP already holds.
				if (!createdFromUid)
				{
					// If applying Active fails, the exception is swallowed so that binding the SAP
					// object still completes.
					try
					{
						this.Active = active;
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private IComboBox internalComboBox;
		/// <summary>
		/// Kept on the wrapper rather than in the backend, so it survives the backend swap; it
		/// defaults to false.
		/// </summary>
		private bool dopostBack;

		public string Value
		{
			get { return internalComboBox.Value; }
			set { internalComboBox.Value = value; }
		}

		public bool Active
		{
			get { return internalComboBox.Active; }
			set { internalComboBox.Active = value; }
		}

		public DataBind DataBind
		{
			get { return internalComboBox.DataBind; }
			set { internalComboBox.DataBind = value; }
		}

		/// <summary>
		/// Read-only; the selection is changed through Select or SelectExclusive.
		/// </summary>
		public ValidValue Selected
		{
			get { return internalComboBox.Selected; }
		}

		/// <summary>
		/// Overrides the base TabOrder so that reads and writes go through the combo box backend.
		/// </summary>
		public override int TabOrder
		{
			get
			{
				return internalComboBox.TabOrder;
			}
			set
			{
				internalComboBox.TabOrder = value;
			}
		}

		public ValidValues ValidValues
		{
			get { return internalComboBox.ValidValues; }
			set { internalComboBox.ValidValues = value; }
		}

		public bool DoPostBackOnChange
		{
			get { return dopostBack; }
			set { dopostBack = value; }
		}

		/// <summary>
		/// These values are passed to the backend's Select methods to say how the index argument is
		/// matched: 0 by value, 1 by description, 2 by position.
		/// </summary>
		public enum SearchKey
		{
			ByValue = 0, ByDescription = 1, Index = 2
		}

		/// <summary>
		/// Every Select overload forwards unchanged; the overloads without a SearchKey leave the
		/// matching rule to the backend.
		/// </summary>
		public void Select(int index, SearchKey searchKey)
		{
			internalComboBox.Select(index, searchKey);
		}

		public void Select(int index)
		{
			internalComboBox.Select(index);
		}

		public void Select(string index, SearchKey searchKey)
		{
			internalComboBox.Select(index, searchKey);
		}

		public void Select(string index)
		{
			internalComboBox.Select(index);
		}

		/// <summary>
		/// The SelectExclusive overloads mirror Select one for one and forward with the same
		/// arguments.
		/// </summary>
		public void SelectExclusive(string index, SearchKey searchKey)
		{
			internalComboBox.SelectExclusive(index, searchKey);
		}

		public void SelectExclusive(string index)
		{
			internalComboBox.SelectExclusive(index);
		}

		public void SelectExclusive(int index, SearchKey searchKey)
		{
			internalComboBox.SelectExclusive(index, searchKey);
		}

		public void SelectExclusive(int index)
		{
			internalComboBox.SelectExclusive(index);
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

		/// <summary>
		/// For focus events this class offers only the overload that takes both a before and an
		/// after handler.
		/// </summary>
		public void AddHandler_GotFocus(ModeComponent.FormModes formMode, EventHandling.ItemEvents.GotFocusEventHandler beforeEvent, EventHandling.ItemEvents.GotFocusEventHandler afterEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.GotFocusContainer(formMode, true, beforeEvent));
			this.AddHandler(new EventHandling.ItemEvents.GotFocusContainer(formMode, false, afterEvent));
		}

		public void AddHandler_LostFocus(ModeComponent.FormModes formMode, EventHandling.ItemEvents.LostFocusEventHandler beforeEvent, EventHandling.ItemEvents.LostFocusEventHandler afterEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.LostFocusContainer(formMode, true, beforeEvent));
			this.AddHandler(new EventHandling.ItemEvents.LostFocusContainer(formMode, false, afterEvent));
		}

		/// <summary>
		/// Selection changes use ComboSelectContainer, registered as before (true) and, in the
		/// second overload, after (false).
		/// </summary>
		public void AddHandler_Select(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ComboSelectEventHandler beforeEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.ComboSelectContainer(formMode, true, beforeEvent));
		}

		public void AddHandler_Select(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ComboSelectEventHandler beforeEvent, EventHandling.ItemEvents.ComboSelectEventHandler afterEvent)
		{
			this.AddHandler(new EventHandling.ItemEvents.ComboSelectContainer(formMode, true, beforeEvent));
			this.AddHandler(new EventHandling.ItemEvents.ComboSelectContainer(formMode, false, afterEvent));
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
		/// Writes TabOrder as a decimal string, then the ValidValues child and then the databind
		/// child, each only when it is non-null.
		/// </summary>
		protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
		{
			XmlNode root = base.ToSpecificXml(parentNode, xdoc);

			XmlAttribute attribute = xdoc.CreateAttribute("TabOrder");
			attribute.Value = this.TabOrder.ToString();
			root.Attributes.Append(attribute);

			if (this.ValidValues != null)
			{
				this.ValidValues.ToXml(root, xdoc);
			}

			if (this.DataBind != null)
			{
				this.DataBind.ToXml(root, xdoc);
			}

			return root;
		}

		/// <summary>
		/// TabOrder is not read back; the databind and ValidValues children, when present, are
		/// loaded into the existing objects.
		/// </summary>
		protected override void FromSpecificXml(XmlNode specificNode)
		{
			XmlNode dbNode = specificNode.SelectSingleNode("databind");
			if (dbNode != null)
			{
				this.DataBind.FromXml(dbNode);
			}
			XmlNode validvaluesNode = specificNode.SelectSingleNode("ValidValues");
			if (validvaluesNode != null)
			{
				this.ValidValues.FromXml(validvaluesNode);
			}
		}

		/// <summary>
		/// Writes the dopostback flag as "true" or "false", then lets the data binding and the
		/// valid values append their own framework nodes to the same item node.
		/// </summary>
		protected override void ToSpecificFrameworkXml(XmlNode itemNode)
		{
			XmlAttribute attribute = itemNode.OwnerDocument.CreateAttribute("dopostback");
			attribute.Value = (DoPostBackOnChange ? "true" : "false");
			itemNode.Attributes.Append(attribute);

			DataBind.ToFrameworkXml(itemNode);

			ValidValues.ToFrameworkXml(itemNode);
		}
	}
}
