using System.Linq;
using BelreLio.UI.Exceptions;
using System.Xml;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// Represents an Label.
	/// Usable for webclient and native client.
	/// </summary>
	public class Label : Item, IValue
	{
		/// <summary>
		/// Determines if the Label is created from referencing a form or
		/// if it has been added to a form.
		/// The implementation of the Label depends on the usage.
		/// </summary>
		/// <param name="createdFromUid">
		/// Determines if the Label is created from referencing a form or
		/// if it has been added to a form.
		/// The implementation of the Label depends on the usage.
		/// </param>
		internal Label(bool createdFromUid)
			: base(createdFromUid, ItemType.Label)
		{
			// The label starts with an internal implementation built from true and no native
			// control. The SAPObject setter replaces it with one built from false and the native
			// StaticText.
			internalLabel = Global.Factories.Label_GetInternal(true, null);
		}

		#region factory methods

		/// <summary>
		/// Creates a new Label.
		/// </summary>
		/// <returns>A Label.</returns>
		public static Label CreateNew()
		{
			return Global.Factories.Label_CreateNew();
		}

		/// <summary>
		/// Creates a new Label.
		/// </summary>
		/// <param name="uniqueId">The uniqueId.</param>
		/// <returns>A Label.</returns>
		public static Label CreateNew(string uniqueId)
		{
			return Global.Factories.Label_CreateNew(uniqueId);
		}

		/// <summary>
		/// Gets a Label from a form.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="uniqueId">The Label's SAP object unique id.</param>
		/// <returns>A Label.</returns>
		public static Label GetFromUID(Form form, string uniqueId)
		{
			return Global.Factories.Label_GetFromUID(form, uniqueId);
		}

		/// <summary>
		/// Helper method to get a Label from a SAP object.
		/// </summary>
		/// <param name="form">The Form.</param>
		/// <param name="item">The Item.</param>
		/// <returns>A Label.</returns>
		internal static Label GetFromSAPObject(Form form, SAPbouiCOM.Item item)
		{
			return Global.Factories.Label_GetFromSAPObject(form, item);
		}

		/// <summary>
		/// Creates a Label from xml.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="node">The node.</param>
		/// <returns>A Label.</returns>
		internal static Label GetFromXML(Form form, XmlNode node)
		{
			return Global.Factories.Label_GetFromXML(form, node);
		}

		#endregion

		#region props

		/// <summary>
		/// Gets or sets the SAP object.
		/// </summary>
		/// <value>
		/// The SAP object.
		/// </value>
		internal override SAPbouiCOM.Item SAPObject
		{
			set
			{
				// We are not allowed to set an SAP object from the web...
				if (Global.View != Global.ViewState.SAP)
					throw new OperationNotAllowedException("Can not set SAP object in Web mode");

				// The base item takes the SAP object before the internal label is rebuilt. Value
				// must not be null, since value.Specific is read.
				base.SAPObject = value;
				
				// The native control must be a SAPbouiCOM.StaticText; any other control type makes
				// this cast throw InvalidCastException.
				internalLabel = Global.Factories.Label_GetInternal(false, (SAPbouiCOM.StaticText)value.Specific);
			}
		}

		/// <summary>
		/// Gets or sets the value of this Label.
		/// </summary>
		/// <value>The value content of this Label.</value>
		public string Value
		{
			// Value is the label's caption; it is serialized under the "caption" attribute and
			// read back from it.
			get { return internalLabel.Value; }
			set { internalLabel.Value = value; }
		}
		#endregion

		#region handlers

		#region Click

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_Click(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ClickEventHandler beforeEvent)
		{
			// A single handler is registered as the before event. The two-handler overload adds
			// the before container ahead of the after one.
			AddHandler(new UI.EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_Click(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ClickEventHandler beforeEvent, UI.EventHandling.ItemEvents.ClickEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.ClickContainer(formMode, false, afterEvent));
		}
		
		#endregion

		#region DoubleClick

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent, UI.EventHandling.ItemEvents.DoubleClickEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.DoubleClickContainer(formMode, false, afterEvent));
		}

		#endregion

		#region ItemPressed

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The event.</param>
		public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ItemPressedEventHandler beforeEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Adds a handler for this instance.
		/// </summary>
		/// <param name="formMode">The form mode.</param>
		/// <param name="beforeEvent">The before event.</param>
		/// <param name="afterEvent">The after event.</param>
		public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, UI.EventHandling.ItemEvents.ItemPressedEventHandler beforeEvent, UI.EventHandling.ItemEvents.ItemPressedEventHandler afterEvent)
		{
			AddHandler(new UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, true, beforeEvent));
			AddHandler(new UI.EventHandling.ItemEvents.ItemPressedContainer(formMode, false, afterEvent));
		}

		#endregion

		#endregion

		#region Xml serialization

		/// <summary>
		/// Serializes the specific Item into xml.
		/// </summary>
		/// <param name="parentNode">The parent node to append the serialized xml representation of the specific Item to.</param>
		/// <param name="xdoc">The XmlDocument.</param>
		/// <returns>The XmlNode that represents the serialized xml representation of the specific Item.</returns>
		protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
		{
			XmlNode node = base.ToSpecificXml(parentNode, xdoc);

			XmlAttribute attr = xdoc.CreateAttribute("caption");
			attr.Value = Value;
			node.Attributes.Append(attr);

			return node;
		}

		/// <summary>
		/// Froms the specific XML.
		/// </summary>
		/// <param name="node">The node.</param>
		protected override void FromSpecificXml(XmlNode node)
		{
			// A missing caption attribute leaves Value unchanged rather than clearing it.
			if (node.Attributes["caption"] != null)
				Value = node.Attributes["caption"].Value;
		}

		/// <summary>
		/// Appends the framework specific xml serialization to an Item node..
		/// </summary>
		/// <param name="itemNode">The item node we are append the framework specific xml serialization to..</param>
		protected override void ToSpecificFrameworkXml(XmlNode itemNode)
		{
			// Label sizes are dynamic in the web mode, so we will need
			// to check the width y linked to an edittext..
			if (!string.IsNullOrEmpty(LinkTo) && Form.Items.ContainsKey(LinkTo))
			{
				// This applies only when LinkTo names an item present on the form; otherwise the
				// width and height already in itemNode stay. The width runs from the label's left
				// edge to the linked item's left edge: a label at Left 10 linked to an item at
				// Left 130 gets width 120. The width and height attributes must already exist on
				// itemNode, or the indexer returns null and setting Value throws
				// NullReferenceException.
				itemNode.Attributes["width"].Value = (Form.Items[LinkTo].Left - Left).ToString();
				// The height is copied from the linked item, so the label matches the linked
				// item's height.
				itemNode.Attributes["height"].Value = Form.Items[LinkTo].Height.ToString();
			}
		}

		#endregion

		/// <summary>
		/// This field is replaced by the SAPObject setter, and Value always reads and writes
		/// through it.
		/// </summary>
		private ILabel internalLabel;
	}
}
