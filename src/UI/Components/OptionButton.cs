using System.Xml;
using BelreLio.UI.Components;
using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// The framework implementation of the SAP item type OptionButton
    /// </summary>
    public class OptionButton : Item, IValue, IDataBinding
    {
        /// <summary>
        /// Internal reference to the OptionButton
        /// </summary>
        private IOptionButton internalOptionButton;

        /// <summary>
        /// The first wrapper gets this item as owner and no SAP object. The SAPObject setter
        /// replaces it when the item is bound.
        /// </summary>
        public OptionButton(bool createdFromUid) :
            base(createdFromUid, ItemType.OptionButton)
        {
            this.internalOptionButton = Global.Factories.OptionButton_GetInternal(this, null);
        }

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <returns></returns>
        public static OptionButton CreateNew()
        {
            return Global.Factories.OptionButton_CreateNew();
        }

        /// <summary>
        /// Create a new instance with a specific unique id
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public static OptionButton CreateNew(string uniqueId)
        {
            return Global.Factories.OptionButton_CreateNew(uniqueId);
        }

        /// <summary>
        /// Get an item from an existing item
        /// </summary>
        /// <param name="form"></param>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public static OptionButton GetFromUID(Form form, string uniqueId)
        {
            return Global.Factories.OptionButton_GetFromUID(form, uniqueId);
        }

        internal static OptionButton GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            return Global.Factories.OptionButton_GetFromSAPObject(form, item);
        }

        internal static OptionButton GetFromXml(Form form, XmlNode node)
        {
            return Global.Factories.OptionButton_GetFromXML(form, node);
        }

        internal override SAPbouiCOM.Item SAPObject
        {
            set
            {
                // In web mode, binding is refused before the base item is touched, so the failed
                // call leaves the base item unchanged.
                if (Global.View == Global.ViewState.WEB)
                {
                    throw new UI.Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
                }
                base.SAPObject = value;
                // The replacement wrapper gets null as owner, unlike the one built in the
                // constructor. The cast fails unless the bound SAP item is an option button.
                this.internalOptionButton = Global.Factories.OptionButton_GetInternal(null, (SAPbouiCOM.OptionBtn)value.Specific);
            }
        }

        /// <summary>
        /// The Value Property
        /// </summary>
        public string Value
        {
            get
            {
                return this.internalOptionButton.Value;
            }
            set
            {
                this.internalOptionButton.Value = value;
            }
        }

        /// <summary>
        /// The DataBind Property
        /// </summary>
        public DataBind DataBind
        {
            get
            {
                return this.internalOptionButton.DataBind;
            }
            set
            {
                this.internalOptionButton.DataBind = value;
            }
        }

        /// <summary>
        /// The Selected Property
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.internalOptionButton.Selected;
            }
            set
            {
                this.internalOptionButton.Selected = value;
            }
        }

        /// <summary>
        /// The ValOff Property
        /// </summary>
        public string ValOff
        {
            get
            {
                return this.internalOptionButton.ValOff;
            }
            set
            {
                this.internalOptionButton.ValOff = value;
            }
        }

        /// <summary>
        /// The ValOn Property
        /// </summary>
        public string ValOn
        {
            get
            {
                return this.internalOptionButton.ValOn;
            }
            set
            {
                this.internalOptionButton.ValOn = value;
            }
        }

        /// <summary>
        /// Reserves the specified checkbox to be a part of the group next to which it is placed
        /// </summary>
        /// <param name="targetUID"></param>
        public void GroupWith(string targetUID)
        {
            this.internalOptionButton.GroupWith(targetUID);
        }

        /// <summary>
        /// Add a eventhandler that handles the click event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent)
        {
            this.AddHandler(new ClickContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the click event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        /// <param name="afterEvent"></param>
        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent, ClickEventHandler afterEvent)
        {
            // The two phases get separate containers with the same form mode, before (true) and
            // then after (false).
            this.AddHandler(new ClickContainer(formMode, true, beforeEvent));
            this.AddHandler(new ClickContainer(formMode, false, afterEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the double click event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, DoubleClickEventHandler beforeEvent)
        {
            this.AddHandler(new DoubleClickContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the double click event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        /// <param name="afterEvent"></param>
        public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, DoubleClickEventHandler beforeEvent, DoubleClickEventHandler afterEvent)
        {
            this.AddHandler(new DoubleClickContainer(formMode, true, beforeEvent));
            this.AddHandler(new DoubleClickContainer(formMode, false, afterEvent));
        }


        /// <summary>
        /// Add a eventhandler that handles the item pressed event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, ItemPressedEventHandler beforeEvent)
        {
            this.AddHandler(new ItemPressedContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the item pressed event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        /// <param name="afterEvent"></param>
        public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, ItemPressedEventHandler beforeEvent, ItemPressedEventHandler afterEvent)
        {
            this.AddHandler(new ItemPressedContainer(formMode, true, beforeEvent));
            this.AddHandler(new ItemPressedContainer(formMode, false, afterEvent));
        }

        /// <summary>
        /// Generate the specific to Xml
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="xdoc"></param>
        /// <returns></returns>
        protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode node = base.ToSpecificXml(parentNode, xdoc);

            XmlAttribute attr;

            // Value is stored under the name caption, and FromSpecificXml reads it back from that
            // same name.
            attr = xdoc.CreateAttribute("caption");
            attr.Value = Value;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("val_on");
            attr.Value = this.ValOn;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("val_off");
            attr.Value = this.ValOff;
            node.Attributes.Append(attr);

            // The data bind is optional here and is written as a child node only when it is set.
            if (this.DataBind != null)
                this.DataBind.ToXml(node, xdoc);
            return node;
        }

        /// <summary>
        /// Restore from the specific Xml node
        /// </summary>
        /// <param name="node"></param>
        protected override void FromSpecificXml(XmlNode node)
        {
            // Each attribute is applied only if it is present, so missing ones leave the current
            // setting. Value is restored before ValOn and ValOff.
            if (node.Attributes["caption"] != null)
                this.Value = node.Attributes["caption"].Value;
            if (node.Attributes["val_on"] != null)
                this.ValOn = node.Attributes["val_on"].Value;
            if (node.Attributes["val_off"] != null)
                this.ValOff = node.Attributes["val_off"].Value;
            // Only the first databind child is read. It is loaded into the existing DataBind, so
            // DataBind must not be null whenever that child is present.
            XmlNode databind = node.SelectSingleNode("databind");
            if (databind != null)
                this.DataBind.FromXml(databind);
        }

        /// <summary>
        /// Framework XML uses valon and valoff rather than val_on and val_off. It also records the
        /// selected state as lower-case true or false.
        /// </summary>
        protected override void ToSpecificFrameworkXml(XmlNode itemNode)
        {
            XmlAttribute attr = itemNode.OwnerDocument.CreateAttribute("valon");
            attr.Value = ValOn;
            itemNode.Attributes.Append(attr);
            attr = itemNode.OwnerDocument.CreateAttribute("valoff");
            attr.Value = ValOff;
            itemNode.Attributes.Append(attr);
            attr = itemNode.OwnerDocument.CreateAttribute("checked");
            attr.Value = Selected ? "true" : "false";
            itemNode.Attributes.Append(attr);
            // The group name exists only in web mode, where internalOptionButton must be an
            // OptionButtonWeb or the cast throws.
            if (Global.View == Global.ViewState.WEB)
            {
                attr = itemNode.OwnerDocument.CreateAttribute("groupname");
                attr.Value = ((OptionButtonWeb)(internalOptionButton)).GroupName;
                itemNode.Attributes.Append(attr);
            }
            // There is no null check here, unlike ToSpecificXml, so DataBind must be set before
            // framework XML is written.
            this.DataBind.ToFrameworkXml(itemNode);
        }

    }
}
