using System;
using System.Xml;
using BelreLio.UI.Components;
using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// The framework implementation of the SAP item type Picture
    /// </summary>
    public class PictureBox : Item, IDataBinding, IValue
    {
        /// <summary>
        /// Internal reference to IPictureBox
        /// </summary>
        private IPictureBox internalPictureBox;   

        /// <summary>
        /// The first wrapper is owned by this item and has no SAP object. The SAPObject setter
        /// replaces it when the item is bound.
        /// </summary>
        public PictureBox(bool createdFromUid) :
            base(createdFromUid, ItemType.Picture)
        {
            this.internalPictureBox = Global.Factories.PictureBox_GetInternal(this, null);
        }

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <returns></returns>
        public static PictureBox CreateNew()
        {
            return Global.Factories.PictureBox_CreateNew();
        }

        /// <summary>
        /// Create a new instance with a specific unique id
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public static PictureBox CreateNew(string uniqueId)
        {
            return Global.Factories.PictureBox_CreateNew(uniqueId);
        }

        /// <summary>
        /// Get an item from an existing item
        /// </summary>
        /// <param name="form"></param>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public static PictureBox GetFromUID(Form form, string uniqueId)
        {
            return Global.Factories.PictureBox_GetFromUID(form, uniqueId);
        }

        internal static PictureBox GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            return Global.Factories.PictureBox_GetFromSAPObject(form, item);
        }

        internal static PictureBox GetFromXML(Form form, XmlNode node)
        {
            return Global.Factories.PictureBox_GetFromXML(form, node);
        }

        internal override SAPbouiCOM.Item SAPObject
        {
            set
            {
                // In web mode, binding is refused before the base item is touched, so the failed
                // call leaves the base item unchanged.
                if (Global.View == Global.ViewState.WEB)
                {
                    throw new Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
                }
                base.SAPObject = value;
                // The cast fails unless the bound SAP item is a picture. Unlike OptionButton, the
                // replacement wrapper keeps this item as its owner.
                this.internalPictureBox = Global.Factories.PictureBox_GetInternal(this, (SAPbouiCOM.PictureBox)value.Specific);
            }
        }

        /// <summary>
        /// The DataBind Property
        /// </summary>
        public DataBind DataBind
        {
            get
            {
                return this.internalPictureBox.DataBind;
            }
            set
            {
                this.internalPictureBox.DataBind = value;
            }
        }

        /// <summary>
        /// Returns the full path + file name + file extension of the assigned picture
        /// </summary>
        [Obsolete("Use the Value property from the IValue interface")]
        public string Picture
        {
            get
            {
                // Picture and Value read and write the same underlying property, so the obsolete
                // alias and Value always agree.
                return this.internalPictureBox.Picture;
            }
            set
            {
                this.internalPictureBox.Picture = value;
            }
        }

        /// <summary>
        /// Returns the full path + file name + file extension of the assigned picture
        /// </summary>
        public string Value
        {
            get
            {
                return this.internalPictureBox.Picture;
            }
            set
            {
                this.internalPictureBox.Picture = value;
            }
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

            // Value is written under the name picture, which is the name FromSpecificXml reads.
            attr = xdoc.CreateAttribute("picture");
            attr.Value = Value;
            node.Attributes.Append(attr);

            // The data bind is optional here and is written as a child node only when it is set.
            if (this.DataBind != null)
                this.DataBind.ToXml(node, xdoc);

            return node;
        }

        protected override void ToSpecificFrameworkXml(XmlNode itemNode)
        {
            // There is no null check here, unlike ToSpecificXml, so DataBind must be set. Only the
            // data bind goes into framework XML; the picture path is not written.
            this.DataBind.ToFrameworkXml(itemNode);
        }

        /// <summary>
        /// Restore from the specific Xml node
        /// </summary>
        /// <param name="node"></param>
        protected override void FromSpecificXml(XmlNode node)
        {
            // The path is applied only if the attribute is present. A present but empty attribute
            // sets an empty path.
            if (node.Attributes["picture"] != null)
                this.Value = node.Attributes["picture"].Value;
            // Only the first databind child is read. It is loaded into the existing DataBind,
            // which must not be null whenever that child is present.
            XmlNode databind = node.SelectSingleNode("databind");
            if (databind != null)
                this.DataBind.FromXml(databind);
        }

    }
}
