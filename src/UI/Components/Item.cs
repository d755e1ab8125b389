using System;
using System.Linq;
using SAPbouiCOM;
using System.Drawing;
using System.Xml;
using BelreLio.UI.Exceptions;
using BelreLio.UI.ItemBase;
using BelreLio.UI.EventHandling.ItemEvents;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Base class for all Items. In normal mode, it just redirects all calls to the SAP object.
    /// In web mode, it's more complex.
    /// </summary>
    public abstract class Item : ModeComponent
    {
        #region members

        /// <summary>
        /// Constructor of an item
        /// </summary>
        /// <param name="createdFromUid">Boolean indicating if this object is created from an existing uid or not</param>
        /// <param name="itemType">The type of the item</param>
        protected Item(bool createdFromUid, ItemType itemType)
        {
            this.createdFromUid = createdFromUid;
            // The internal item has to exist before Type is assigned on the next line, because the
            // Type setter writes straight into it. Swapping these two lines would throw a
            // NullReferenceException.
            internalItem = Global.Factories.Item_GetInternal(true, null, null);
            Type = itemType;
        }

        /// <summary>
        /// Retrieves an Item by providing the unique Id. This item will link to the existing object in SAP.
        /// If you want to create a new item, use the constructor instead of this method.
        /// </summary>
        /// <param name="form">The form to which this item must be linked</param>
        /// <param name="uniqueId">The unique id of the item (the one used in SAP)</param>
        /// <returns>A new Item object, or an error is thrown</returns>
        public static Item GetFromUID(Form form, string uniqueId)
        {
            return Global.Factories.Item_GetFromUID(form, uniqueId);
        }

        /// <summary>
        /// Internal methods to create an Item object from an existing SAP object. This is needed for
        /// web mode where we don't manage our own items.
        /// </summary>
        /// <param name="form">The form that is linked to this item</param>
        /// <param name="item">The SAP object representing this item</param>
        /// <returns>A new Item object, linked to the SAP object</returns>
        internal static Item GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            return Global.Factories.Item_GetFromSAPObject(form, item);
        }

    	/// <summary>
    	/// Retrieves an Item by providing an existing node.
    	/// </summary>
    	/// <param name="form">The form to which the item must be linked</param>
    	/// <param name="node">The node which represents the item</param>
    	/// <returns>A new Item object</returns>
    	public static Item GetItemFromXML(Form form, XmlNode node)
    	{
    		return Global.Factories.Item_GetItemFromXML(form, node);
    	}

    	/// <summary>
        /// Sends a click event to the item
        /// </summary>
        /// <param name="clickType">The type of click you want to send. See ClickTypes</param>
        public void Click(ClickType clickType)
        {
            internalItem.Click(clickType);
            // In web mode a click on a Folder also selects it explicitly. In other modes only the
            // click on the internal item is sent.
            if (Global.View == Global.ViewState.WEB && this is Folder)
            {
                (this as Folder).Select();
            }
        }

        /// <summary>
        /// Refreshes the item physically
        /// </summary>
        public void Refresh()
        {
            internalItem.Refresh();
        }

        /// <summary>
        /// Updates the item
        /// </summary>
        public void Update()
        {
            internalItem.Update();
        }

        /// <summary>
        /// Sets an auto-managed attribute to a given value
        /// </summary>
        /// <param name="attr">Attribute type to set</param>
        /// <param name="formModeMask">The form mode masks that will apply, determines in which formmodes this property is set</param>
        /// <param name="behavior">The behavior for all the specified form modes</param>
        public void SetAutoManagedAttribute(AutoManagedFormModeAttribute attr, int formModeMask, AutoManagedFormModeBehavior behavior)
        {
            internalItem.SetAutoManagedAttribute(attr, formModeMask, behavior);
        }

        /// <summary>
        /// Gets the state of an auto-managed attribute in a specific form mode
        /// </summary>
        /// <param name="attr">Attribute type to get</param>
        /// <param name="mode">The form mode</param>
        /// <returns>The behavior (enabled, disabled or default)</returns>
        public AutoManagedFormModeBehavior GetAutoManagedAttribute(AutoManagedFormModeAttribute attr, AutoManagedFormMode mode)
        {
            return internalItem.GetAutoManagedAttribute(attr, mode);
        }

        /// <summary>
        /// Sets the size of this item according to another item
        /// </summary>
        /// <param name="item">The item where the size is copied from</param>
        public void SetSize(Item item)
        {
            // This copies the other item's current values once. Later changes to that item are not
            // followed.
            Width = item.Width;
            Height = item.Height;
        }

        /// <summary>
        /// Sets the size of this item
        /// </summary>
        /// <param name="width">New width</param>
        /// <param name="height">New height</param>
        public void SetSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Sets the position of this item according to another item
        /// </summary>
        /// <param name="item">The item where the position is copied from</param>
        public void SetPosition(Item item)
        {
            Left = item.Left;
            Top = item.Top;
        }

        /// <summary>
        /// Sets the position of this item
        /// </summary>
        /// <param name="left">New left position</param>
        /// <param name="top">New top position</param>
        public void SetPosition(int left, int top)
        {
            Left = left;
            Top = top;
        }

        /// <summary>
        /// Sets the position and size of this item according to another item
        /// </summary>
        /// <param name="item">The item where the position and size is copied from</param>
        public void SetSizeAndPosition(Item item)
        {
            SetSize(item);
            SetPosition(item);
        }

        /// <summary>
        /// Sets the position and size of this item
        /// </summary>
        /// <param name="left">New left position</param>
        /// <param name="top">New top position</param>
        /// <param name="width">New width</param>
        /// <param name="height">New height</param>
        public void SetSizeAndPosition(int left, int top, int width, int height)
        {
            SetSize(width, height);
            SetPosition(left, top);
        }

        /// <summary>
        /// Retrieves the SAP object of this item
        /// </summary>
        /// <typeparam name="T">The type of item you expect, use a dynamic object and no type if you don't want to know</typeparam>
        /// <returns>The SAP object</returns>
        public virtual T GetSapObject<T>()
        {
            // The double cast through object lets any T be requested. It throws
            // InvalidCastException when the SAP object is not a T, or when the internal item is
            // not an ItemSAP.
            return (T)(object)((ItemSAP)internalItem).SAPObject;
        }

        #endregion

        #region properties

        internal virtual SAPbouiCOM.Item SAPObject
        {
            get
            {
                // Throws InvalidCastException whenever the internal item is not an ItemSAP.
                return ((ItemSAP)internalItem).SAPObject;
            }
            set
            {
                if (Global.View == Global.ViewState.WEB)
                {
                    // The exception is thrown before internalItem is replaced, so a rejected call
                    // leaves the item's current internal state unchanged.
                    throw new OperationNotAllowedException("Can not set SAP object in Web mode");
                }
                // this.Form is read from the current internal item before the assignment, so the
                // new wrapper is built with the same form link as the old one.
                internalItem = Global.Factories.Item_GetInternal(false, value, this.Form);
            }
        }

        internal string FormType
        {
            // These are plain fields that are not forwarded to the internal item. Both must be set
            // before AddHandler or RemoveHandler is called, or those methods throw.
            get { return formType; }
            set { formType = value; }
        }

        internal string FormUniqueId
        {
            get { return formUniqueId; }
            set { formUniqueId = value; }
        }

        /// <summary>
        /// The form to which this item belongs
        /// </summary>
        public Form Form
        {
            // The form is stored on the internal item, not on this object. That is why the
            // SAPObject setter passes it on when it replaces the internal item.
            get { return internalItem.Form; }
            internal set { internalItem.Form = value; }
        }

        /// <summary>
        /// Property indicating if this item affects the form state (it can trigger Add, Find or View modes)
        /// </summary>
        public bool AffectsFormMode
        {
            get { return internalItem.AffectsFormMode; }
            set { internalItem.AffectsFormMode = value; }
        }

        /// <summary>
        /// The background color of this item.
        /// </summary>
        public Color BackgroundColor
        {
            get { return internalItem.BackgroundColor; }
            set { internalItem.BackgroundColor = value; }
        }

        /// <summary>
        /// The description of this item
        /// </summary>
        public string Description
        {
            get { return internalItem.Description; }
            set { internalItem.Description = value; }
        }

        /// <summary>
        /// Boolean indicating if this item displays it's description or just the content
        /// </summary>
        public bool DisplayDesc
        {
            get { return internalItem.DisplayDesc; }
            set { internalItem.DisplayDesc = value; }
        }

        /// <summary>
        /// Boolean indicating if this item is enabled or not, when an item is
        /// disabled, it can not be clicked
        /// </summary>
        public bool Enabled
        {
            get { return internalItem.Enabled; }
            set { internalItem.Enabled = value; }
        }

        /// <summary>
        /// The font size of the text in this item
        /// </summary>
        public int FontSize
        {
            get { return internalItem.FontSize; }
            set { internalItem.FontSize = value; }
        }

        /// <summary>
        /// The font color of the text in this item.
        /// </summary>
        public Color ForegroundColor
        {
            get { return internalItem.ForegroundColor; }
            set { internalItem.ForegroundColor = value; }
        }

        /// <summary>
        /// The font style of the text in this item. See the FontStyles enum
        /// </summary>
        public FontStyles FontStyle
        {
            get { return internalItem.FontStyle; }
            set { internalItem.FontStyle = value; }
        }

        /// <summary>
        /// The from pane of this item
        /// </summary>
        public int FromPane
        {
            get { return internalItem.FromPane; }
            set { internalItem.FromPane = value; }
        }

        /// <summary>
        /// The height of this item
        /// </summary>
        public int Height
        {
            get { return internalItem.Height; }
            set { internalItem.Height = value; }
        }

        /// <summary>
        /// The left position of this item
        /// </summary>
        public int Left
        {
            get { return internalItem.Left; }
            set { internalItem.Left = value; }
        }

        /// <summary>
        /// The 'LinkedTo' Item. This identifies an item, which when clicked it opens
        /// an other form. This only applies to LinkedButtons and ItemReferences
        /// </summary>
        public string LinkTo
        {
            get { return internalItem.LinkTo; }
            set { internalItem.LinkTo = value; }
        }

        /// <summary>
        /// Boolean indicating if the text appears left or right justified
        /// </summary>
        public bool RightJustified
        {
            get { return internalItem.RightJustified; }
            set { internalItem.RightJustified = value; }
        }

        /// <summary>
        /// The top position of this position
        /// </summary>
        public int Top
        {
            get { return internalItem.Top; }
            set { internalItem.Top = value; }
        }

        /// <summary>
        /// The to pane of this item
        /// </summary>
        public int ToPane
        {
            get { return internalItem.ToPane; }
            set { internalItem.ToPane = value; }
        }

        /// <summary>
        /// The type of this item
        /// </summary>
        public ItemType Type
        {
            get { return internalItem.Type; }
            set { internalItem.Type = value; }
        }

        /// <summary>
        /// The unique id of this item
        /// </summary>
        public override string UniqueID
        {
            get { return internalItem.UniqueID; }
            set { internalItem.UniqueID = value; }
        }

        /// <summary>
        /// Boolean indicating if this item is visible or not.
        /// </summary>
        public bool Visible
        {
            get { return internalItem.Visible; }
            set { internalItem.Visible = value; }
        }

        /// <summary>
        /// The width of this item
        /// </summary>
        public int Width
        {
            get { return internalItem.Width; }
            set { internalItem.Width = value; }
        }

        /// <summary>
        /// The tab order of this item
        /// </summary>
        public virtual int TabOrder
        {
            get { return internalItem.TabOrder; }
            set { }
        }

        #endregion

        #region handler methods

        /// <summary>
        /// Remove all handlers connected to this item
        /// </summary>
        public void RemoveAllHandlers()
        {
            //check if formUid is set
            if (string.IsNullOrEmpty(formUniqueId))
            {
                throw new OperationNotAllowedException("Please specify the form unique id, before removing the events.");
            }
            // Right-click handlers are keyed by form uid and item uid only. Item events are also
            // keyed by form type.
            ItemBase.ItemBase.Instance.RightClickEvents.DeRegister(FormUniqueId, UniqueID);
            ItemBase.ItemBase.Instance.ItemEvents.DeRegister(FormType, FormUniqueId, UniqueID);
        }

        /// <summary>
        /// Remove a specific ClickEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, ClickEventHandler ev)
        {
            // Each overload wraps its handler in the matching container type. All removals then go
            // through RemoveHandler(ItemContainer), which checks the form ids and fills in the
            // keys.
            RemoveHandler(new ClickContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific DoubleClickEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, DoubleClickEventHandler ev)
        {
            RemoveHandler(new DoubleClickContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific ComboSelectEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, ComboSelectEventHandler ev)
        {
            RemoveHandler(new ComboSelectContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific GotFocusEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, GotFocusEventHandler ev)
        {
            RemoveHandler(new GotFocusContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific LostFocusEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, LostFocusEventHandler ev)
        {
            RemoveHandler(new LostFocusContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific ItemPressedEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, ItemPressedEventHandler ev)
        {
            RemoveHandler(new ItemPressedContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific KeyDownEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, KeyDownEventHandler ev)
        {
            RemoveHandler(new KeyDownContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific CollapsePressedEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, CollapsePressedEventHandler ev)
        {
            RemoveHandler(new CollapsePressedContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific LinkPressedEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, LinkPressedEventHandler ev)
        {
            RemoveHandler(new LinkPressedContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific MatrixLoadEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, MatrixLoadEventHandler ev)
        {
            RemoveHandler(new MatrixLoadContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific ValidateEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, ValidateEventHandler ev)
        {
            RemoveHandler(new ValidateContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific DatasourceLoadEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, DatasourceLoadEventHandler ev)
        {
            RemoveHandler(new DatasourceLoadContainer(formMode, true, ev));
        }

        /// <summary>
        /// Remove a specific ChooseFromListEvent-handler from this item and a specific form mode
        /// </summary>
        /// <param name="formMode">The current form mode where the event will be removed</param>
        /// <param name="ev">The event to be removed</param>
        public void RemoveHandler(ModeComponent.FormModes formMode, ChooseFromListEventHandler ev)
        {
            RemoveHandler(new ChooseFromListContainer(formMode, true, ev));
        }

        /// <summary>
        /// Add an event handler to this item. The event handler can be of any type
        /// </summary>
        /// <param name="container">The container indicating which type of event and at which form mode it should be added</param>
        internal override void AddHandler(ItemContainer container)
        {
            //check if formUid is set
            if (string.IsNullOrEmpty(FormUniqueId) || string.IsNullOrEmpty(FormType))
            {
                // The check runs before the container is touched, so a rejected call leaves the
                // container as it was.
                throw new OperationNotAllowedException(
                    "Please specify the form unique id, before adding an event.");
            }
            // The container is stamped with this item's ids at the moment of the call, because the
            // registry matches handlers by these keys. Changing UniqueID later does not update
            // containers that were already registered.
            container.ItemUID = UniqueID;
            container.FormUID = FormUniqueId;
            container.FormType = FormType;
            base.AddHandler(container);
        }

        /// <summary>
        /// Remove a specific event handler connected to this item. The event handler can be of any type
        /// </summary>
        /// <param name="container">The container indicating which type of event and at which form mode it should be removed</param>
        internal void RemoveHandler(ItemContainer container)
        {
            //check if formUid is set
            if (string.IsNullOrEmpty(FormUniqueId) || string.IsNullOrEmpty(FormType))
            {
                throw new OperationNotAllowedException(
                    "Please specify the form unique id, before removing an event.");
            }
            // The same three keys as in AddHandler are filled in, so a removal container matches
            // what was registered for this item and form.
            container.ItemUID = UniqueID;
            container.FormUID = FormUniqueId;
            container.FormType = FormType;
            (ItemBase.ItemBase.Instance).ItemEvents.DeRegister(formType, formUniqueId, UniqueID, container);
        }

        #endregion

        #region xml (de)serialization

        /// <summary>
        /// Xml serialization function, this converts an Item to Sap Smart Client 8.8 xml
        /// </summary>
        /// <param name="parentNode">Root node to which this item in xml will be attached to</param>
        /// <param name="xdoc">The xml document where this node is located in</param>
        internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode node = xdoc.CreateElement("item");
            parentNode.AppendChild(node);

            XmlAttribute attr = xdoc.CreateAttribute("description");
            attr.Value = Description;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("disp_desc");
            attr.Value = DisplayDesc ? "1" : "0";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("enabled");
            attr.Value = Enabled ? "1" : "0";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("from_pane");
            attr.Value = FromPane.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("to_pane");
            attr.Value = ToPane.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("height");
            attr.Value = Height.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("left");
            attr.Value = Left.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("linkto");
            attr.Value = LinkTo;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("right_just");
            attr.Value = RightJustified ? "1" : "0";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("tab_order");
            attr.Value = TabOrder.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("top");
            attr.Value = Top.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("type");
            // Written as the underlying integer, for example ItemType.Button gives "4". FromXml
            // casts that number back, so the enum values must stay stable.
            attr.Value = ((int)Type).ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("uid");
            attr.Value = UniqueID;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("visible");
            attr.Value = Visible ? "1" : "0";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("width");
            attr.Value = Width.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("AffectsFormMode");
            attr.Value = AffectsFormMode ? "1" : "0";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("forecolor");
            // Colours go through the SAP integer form here. FromXml reads them back with
            // FromSAPIntRGB.
            attr.Value = SAPColorConverter.ToSAPIntRGB(ForegroundColor).ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("backcolor");
            attr.Value = SAPColorConverter.ToSAPIntRGB(BackgroundColor).ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("text_style");
            // Written as the combined flag value, for example Bold | Underline gives 1 | 4 = "5".
            attr.Value = ((int)FontStyle).ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("font_size");
            attr.Value = FontSize.ToString();
            node.Attributes.Append(attr);

            // This element is always written empty by this method. It does not hold any of the
            // values set through SetAutoManagedAttribute.
            node.AppendChild(xdoc.CreateElement("AutoManagedAttribute"));

            // The specific node is added last, after AutoManagedAttribute. Overrides fill it with
            // type-specific data. The returned node is not used here.
            ToSpecificXml(node, xdoc);
        }

        /// <summary>
        /// Xml serialization function for item type specific properties, this converts an Item
        /// to Sap Smart Client 8.8 xml
        /// </summary>
        /// <param name="parentNode">Root node to which this item in xml will be attached to</param>
        /// <param name="xdoc">The xml document where this node is located in</param>
        protected virtual XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
        {
            // The base version writes an empty "specific" element, so every item node has one.
            // Overrides can call the base and append to the node it returns.
            XmlNode node = xdoc.CreateElement("specific");
            parentNode.AppendChild(node);
            return node;
        }

        /// <summary>
        /// Xml deserialization function, converts SapSmartClient 8.8 xml to an Item
        /// </summary>
        internal void FromXml(XmlNode node)
        {
            // Every attribute is optional: a missing one leaves the current property value as it
            // is. Numeric text that cannot be parsed is rethrown as a FormatException naming the
            // attribute. A number outside the int range raises an OverflowException from
            // int.Parse, which is not caught and so passes through unchanged.
            if (node.Attributes["description"] != null)
            {
                Description = node.Attributes["description"].Value;
            }
            if (node.Attributes["disp_desc"] != null)
            {
                try
                {
                    // Any non-zero integer counts as true, so "1", "2" and "-1" all enable the
                    // flag and only "0" disables it. The same rule applies to every boolean
                    // attribute below.
                    DisplayDesc = (int.Parse(node.Attributes["disp_desc"].Value) != 0);
                }
                catch (FormatException)
                {
                    throw new FormatException("The disp_desc attribute has a wrong number format");
                }
            }
            if (node.Attributes["enabled"] != null)
            {
                try
                {
                    Enabled = (int.Parse(node.Attributes["enabled"].Value) != 0);
                }
                catch (FormatException)
                {
                    throw new FormatException("The enabled attribute has a wrong number format");
                }
            }
            if (node.Attributes["from_pane"] != null)
            {
                try
                {
                    FromPane = int.Parse(node.Attributes["from_pane"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The from_pane attribute has a wrong number format");
                }
            }
            if (node.Attributes["to_pane"] != null)
            {
                try
                {
                    ToPane = int.Parse(node.Attributes["to_pane"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The to_pane attribute has a wrong number format");
                }
            }
            if (node.Attributes["height"] != null)
            {
                try
                {
                    Height = int.Parse(node.Attributes["height"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The height attribute has a wrong number format");
                }
            }
            if (node.Attributes["left"] != null)
            {
                try
                {
                    Left = int.Parse(node.Attributes["left"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The left attribute has a wrong number format");
                }
            }
            if (node.Attributes["linkto"] != null)
            {
                LinkTo = node.Attributes["linkto"].Value;
            }
            if (node.Attributes["right_just"] != null)
            {
                try
                {
                    RightJustified = (int.Parse(node.Attributes["right_just"].Value) != 0);
                }
                catch (FormatException)
                {
                    throw new FormatException("The right_just attribute has a wrong number format");
                }
            }
            if (node.Attributes["tab_order"] != null)
            {
                try
                {
                    TabOrder = int.Parse(node.Attributes["tab_order"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The tab_order attribute has a wrong number format");
                }
            }
            if (node.Attributes["top"] != null)
            {
                try
                {
                    Top = int.Parse(node.Attributes["top"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The top attribute has a wrong number format");
                }
            }
            if (node.Attributes["type"] != null)
            {
                try
                {
                    // The cast does not check that the number is a declared ItemType member. "5"
                    // parses fine and yields an undeclared value.
                    Type = (ItemType)int.Parse(node.Attributes["type"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The type attribute has a wrong number format");
                }
            }
            if (node.Attributes["uid"] != null)
            {
                UniqueID = node.Attributes["uid"].Value;
            }
            if (node.Attributes["visible"] != null)
            {
                try
                {
                    Visible = (int.Parse(node.Attributes["visible"].Value) != 0);
                }
                catch (FormatException)
                {
                    throw new FormatException("The visible attribute has a wrong number format");
                }
            }
            if (node.Attributes["width"] != null)
            {
                try
                {
                    Width = int.Parse(node.Attributes["width"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The width attribute has a wrong number format");
                }
            }
            if (node.Attributes["AffectsFormMode"] != null)
            {
                try
                {
                    AffectsFormMode = (int.Parse(node.Attributes["AffectsFormMode"].Value) != 0);
                }
                catch (FormatException)
                {
                    throw new FormatException("The AffectsFormMode attribute has a wrong number format");
                }
            }
            if (node.Attributes["forecolor"] != null)
            {
                try
                {
                    int col = int.Parse(node.Attributes["forecolor"].Value);
                    // A value of -1 leaves the current foreground colour untouched. Every other
                    // value is converted with FromSAPIntRGB, the inverse of the conversion ToXml
                    // uses.
                    if (col != -1)
                    {
                        ForegroundColor = SAPColorConverter.FromSAPIntRGB(col);
                    }
                }
                catch (FormatException)
                {
                    throw new FormatException("The forecolor attribute has a wrong number format");
                }
            }
            if (node.Attributes["backcolor"] != null)
            {
                try
                {
                    int col = int.Parse(node.Attributes["backcolor"].Value);
                    // As with forecolor, -1 keeps the current background colour.
                    if (col != -1)
                    {
                        BackgroundColor = SAPColorConverter.FromSAPIntRGB(col);
                    }
                }
                catch (FormatException)
                {
                    throw new FormatException("The backcolor attribute has a wrong number format");
                }
            }
            if (node.Attributes["text_style"] != null)
            {
                try
                {
                    // Values are bit combinations of FontStyles, so "5" gives Bold | Underline. An
                    // undeclared number is cast without any check.
                    FontStyle = (FontStyles)int.Parse(node.Attributes["text_style"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The text_style attribute has a wrong number format");
                }
            }
            if (node.Attributes["font_size"] != null)
            {
                try
                {
                    int fontSize = int.Parse(node.Attributes["font_size"].Value);
                    // Zero leaves the current font size as it is, so a node carrying font_size="0"
                    // does not reset the size.
                    if (fontSize != 0)
                    {
                        FontSize = fontSize;
                    }
                }
                catch (FormatException)
                {
                    throw new FormatException("The font_size attribute has a wrong number format");
                }
            }

            // When the node has no "specific" child, an empty one is created and appended to the
            // node that was passed in. FromSpecificXml therefore never receives null, but note
            // that reading an item can add an element to the caller's XML document.
            XmlNode specificNode = node.SelectSingleNode("specific");
            if (specificNode == null)
            {
                specificNode = node.OwnerDocument.CreateElement("specific");
                node.AppendChild(specificNode);
            }
            FromSpecificXml(specificNode);
        }

        /// <summary>
        /// Xml deserialization function. Converts Sap Smart Client 8.8 xml to an Item
        /// </summary>
        protected virtual void FromSpecificXml(XmlNode specificNode)
        {
            
        }

        /// <summary>
        /// Writes the framework's own format, not the host form format. Booleans become
        /// "true"/"false", Type and FontStyle use enum names, and colours use ARGB. ToXml instead
        /// uses "1"/"0", integer enum values and SAP colour integers. The attribute names differ as
        /// well, so the two formats cannot be read by each other's reader.
        /// </summary>
        internal override void ToFrameworkXml(XmlNode parentNode)
        {
            XmlDocument xdoc = parentNode.OwnerDocument;
            XmlNode node = xdoc.CreateElement("item");
            parentNode.AppendChild(node);

            XmlAttribute attr = xdoc.CreateAttribute("type");
            attr.Value = Type.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("affectsformmode");
            attr.Value = AffectsFormMode ? "true" : "false";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("displaydescription");
            attr.Value = DisplayDesc ? "true" : "false";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("description");
            attr.Value = Description;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("uid");
            attr.Value = UniqueID;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("enabled");
            attr.Value = Enabled ? "true" : "false";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("linkto");
            // A link is written only when it names an item present in Form.Items. An empty link,
            // or one to an item not on the form, is written as an empty string. Form must be set
            // here whenever LinkTo is non-empty.
            if (!String.IsNullOrEmpty(LinkTo) && Form.Items.ContainsKey(LinkTo))
            {
                attr.Value = LinkTo;
            }
            else
            {
                attr.Value = "";
            }
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("width");
            attr.Value = Width.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("height");
            attr.Value = Height.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("left");
            attr.Value = Left.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("top");
            attr.Value = Top.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("frompane");
            attr.Value = FromPane.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("topane");
            attr.Value = ToPane.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("taborder");
            attr.Value = TabOrder.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("textjustifiy");
            attr.Value = RightJustified ? "right" : "left";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("active");
            // Form is dereferenced unconditionally, so this serialization only works for an item
            // that is attached to a form.
            attr.Value = Form.ActiveItem == UniqueID ? "true" : "false" ;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("background");
            // Color.Empty is written as "default". Any other colour is written as its signed ARGB
            // integer, for example opaque red (0xFFFF0000) gives "-65536". This is a different
            // encoding from the SAP integer used by ToXml.
            attr.Value = BackgroundColor != Color.Empty ? BackgroundColor.ToArgb().ToString() : "default";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("foreground");
            attr.Value = ForegroundColor != Color.Empty ? ForegroundColor.ToArgb().ToString() : "default";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("fontsize");
            // Any negative size is written as "default". Zero and above are written as the number
            // itself, so -1 gives "default" and 10 gives "10".
            attr.Value = FontSize >= 0 ? FontSize.ToString() : "default";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("fontstyle");
            // FontStyles has no [Flags] attribute, so Enum.ToString gives a name only for a single
            // declared value. Bold is written as "Bold", but Bold | Italic (1 | 2 = 3) is written
            // as "3".
            attr.Value = FontStyle.ToString();
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("visible");
            attr.Value = Visible ? "true" : "false";
            node.Attributes.Append(attr);

            #region visibilities

            System.Xml.XmlElement visibilities = xdoc.CreateElement("visibility");
            node.AppendChild(visibilities);

            // One child element is written per ViewState member, named after that member, so
            // adding a member to the enum adds an element here.
            foreach (Global.ViewState state in Enum.GetValues(typeof(Global.ViewState)))
            {
                System.Xml.XmlElement xmlState = xdoc.CreateElement(state.ToString());
                visibilities.AppendChild(xmlState);

                System.Xml.XmlAttribute visibleAttribute = xdoc.CreateAttribute("visible");
                // The array from GetStateVisibilities is indexed by the integer value of each
                // ViewState member. It must therefore have an entry at every such value, or this
                // line throws IndexOutOfRangeException. The method is called once per member.
                visibleAttribute.Value = GetStateVisibilities()[(int)state] ? "true" : "false";
                xmlState.Attributes.Append(visibleAttribute);
            }

            #endregion

            // if the item is a values type
            if (this is IValue)
            {
                // Value items also carry their current value, so the framework format holds the
                // content as well as the layout.
                attr = xdoc.CreateAttribute("value");
                attr.Value = (this as IValue).Value;
                node.Attributes.Append(attr);
            }

            // The type-specific hook runs last, so anything an override appends comes after the
            // visibility element.
            ToSpecificFrameworkXml(node);
        }

        protected virtual void ToSpecificFrameworkXml(XmlNode itemNode)
        {
            
        }

        #endregion

        #region private members

        /// <summary>
        /// Internal representation of an item. In web mode, this actually holds a
        /// list of attributes which determines how this item should be rendered in HTML.
        /// In non-web mode, this contains a reference to the actual Sap Object
        /// </summary>
        private IItem internalItem;

        protected bool createdFromUid;

        protected string formType;

        protected string formUniqueId;

        #endregion

        #region Enums

        /// <summary>
        /// Autoresize properties for all items except Button and Matrix
        /// </summary>
        public enum AutoManagedFormModeAttribute
        {
            Visible = 1,
            Editable = 2
        }

        /// <summary>
        /// Autoresize form mode mask. These can be combined every item can change
        /// in its proper way.
        /// </summary>
        public enum AutoManagedFormMode
        {
            /// <summary>
            /// -1 has every bit set, so All covers every mode flag. The single modes are powers of
            /// two and combine with OR, for example Add | Find = 6.
            /// </summary>
            All = -1,
            Ok = 1,
            Add = 2,
            Find = 4,
            View = 8
        }

        /// <summary>
        /// Autoresize behavior
        /// </summary>
        public enum AutoManagedFormModeBehavior
        {
            /// <summary>
            /// These values come implicitly from declaration order (0, 1, 2), so reordering the
            /// members changes them.
            /// </summary>
            False,
            True,
            Default
        }

        /// <summary>
        /// Types of items
        /// </summary>
        public enum ItemType
        {
            /// <summary>
            /// The numbers are explicit and not sequential, and they are not in declaration order.
            /// ToXml and FromXml store them as integers, so changing one changes the serialized
            /// form.
            /// </summary>
            Button = 4,
            Label = 8,
            TextEdit = 16,
            Folder = 99,
            Rectangle = 100,
            ComboBox = 113,
            LinkedButton = 116,
            Picture = 117,
            ExtendedTextEdit = 118,
            CheckBox = 121,
            OptionButton = 122,
            Matrix = 127,
            PaneComboBox = 104,
            ActiveX = 102,
            Grid = 128
        }

        /// <summary>
        /// Types of clicks
        /// </summary>
        public enum ClickType
        {
            /// <summary>
            /// These values are passed to the internal item's Click. The numbering follows
            /// declaration order starting at 0.
            /// </summary>
            Regular = 0,
            Double = 1,
            Linked = 2,
            Collapsed = 3
        }

        /// <summary>
        /// Types of font styles
        /// </summary>
        public enum FontStyles
        {
            /// <summary>
            /// Powers of two, so styles can be combined, with Plain as 0. There is no [Flags]
            /// attribute, which affects how combined values print in ToFrameworkXml.
            /// </summary>
            Plain = 0,
            Bold = 1,
            Italic = 2,
            Underline = 4,
            StrikeOut = 8,
            Shadow = 16,
            Condense = 32,
            Extend = 64
        }

        #endregion
    }
}
