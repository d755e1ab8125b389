/*
 * Represents a folder item on a form whose caption, on/off values, pane, selection and data
 * binding all live in an internal IFolder implementation built by Global.Factories. The item
 * starts with an implementation that has no SAP object behind it. Setting SAPObject rebuilds that
 * implementation around the item's SAPbouiCOM.Folder. Click, double-click and focus handlers are
 * registered as containers marked before (true) or after (false) the event. ToSpecificXml and
 * FromSpecificXml round-trip caption, val_on, val_off, pane and a nested databind element, while
 * ToSpecificFrameworkXml writes value, valon, valoff and panelevel for the framework format.
 */
using System;
using System.Xml;
using BelreLio.UI.Exceptions;
using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.Components
{
    public class Folder : Item, IValue, IDataBinding
    {
        /// <summary>
        /// Receives every property and method call of this class. It is swapped for a new instance
        /// when SAPObject is set.
        /// </summary>
        private IFolder internalFolder;

        #region constructor
        /// <summary>
        /// Internal use when loading items from XML
        /// </summary>
        internal Folder(bool createdFromUid)
            : base(createdFromUid, ItemType.Folder)
        {
            // Passes the folder itself together with a null SAP object. SAPObject's setter later
            // calls the same factory method with the real SAPbouiCOM.Folder.
            this.internalFolder = Global.Factories.Folder_GetInternal(this, null);
        }
        #endregion

        /// <summary>
        /// Creates a new instance of Folder (a foldable panel)
        /// </summary>
        /// <returns>This new instance</returns>
        public static Folder CreateNew()
        {
            return Global.Factories.Folder_CreateNew();
        }

        /// <summary>
        /// Creates a new instance of a Folder (a foldable panel)
        /// </summary>
        /// <param name="uniqueId">UID of this control</param>
        /// <returns>This new instance</returns>
        public static Folder CreateNew(String uniqueId)
        {
            return Global.Factories.Folder_CreateNew(uniqueId);
        }

        /// <summary>
        /// Imports an Folder control from the form
        ///  based on the UID of the control to import
        /// </summary>
        /// <param name="form">Form to control should be imported from</param>
        /// <param name="uniqueId">UID-number to import</param>
        /// <returns></returns>
        public static Folder GetFromUID(Form form, string uniqueId)
        {
            // Both the lookup by form and UID and the construction of the result happen in the
            // factory; this method only forwards.
            return Global.Factories.Folder_GetFromUID(form, uniqueId);
        }

        #region getFromSAPObject

        internal static Folder GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            // Used for items that already exist in SAP, for example while handling events, rather
            // than for items built in code.
            return Global.Factories.Folder_GetFromSAPObject(form, item);
        }

        internal static Folder GetFromXML(Form form, XmlNode node)
        {
            // Builds a folder from an XML node through the factory; FromSpecificXml is the part of
            // this class that reads the folder-specific attributes.
            return Global.Factories.Folder_GetFromXML(form, node);
        }
        #endregion
        /// <summary>
        /// Selects the folder item when clicked
        /// </summary>
        public void Select()
        {
            // Selection happens in the internal implementation; the read-only Selected property
            // reports the result.
            internalFolder.Select();
        }

        public void GroupWith(String targetUID)
        {
            // The folder to group with is named only by its UID string, and the internal
            // implementation resolves it.
            internalFolder.GroupWith(targetUID);
        }


        #region setSAPObject
        /// <summary>
        /// Imports an existing control from the SAP Object
        /// Used for events
        /// Must not be used for re-use (if the control has events, use REUSE_ALL if you must do this!)
        /// </summary>
        internal override SAPbouiCOM.Item SAPObject
        {
            set
            {
                // While Global.View is WEB, the setter throws before either the base item or the
                // internal folder is changed.
                if (Global.View == Global.ViewState.WEB)
                {
                    throw new Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
                }

                // Base item state is set first. The internal folder is then rebuilt from
                // value.Specific, and that cast throws InvalidCastException if Specific is not a
                // SAPbouiCOM.Folder. Values set on the previous implementation are not copied
                // over.
                base.SAPObject = value;

                this.internalFolder = Global.Factories.Folder_GetInternal(this, (SAPbouiCOM.Folder)value.Specific);
            }
        }
        #endregion

        public String Value
        {
            get
            {
                return internalFolder.Value;
            }
            set
            {
                internalFolder.Value = value;
            }
        }

        public DataBind DataBind
        {
            get
            {
                return internalFolder.DataBind;
            }
            set
            {
                internalFolder.DataBind = value;
            }
        }

        public bool Selected
        {
            // Has no setter; to change selection, call Select.
            get { return internalFolder.Selected; }
        }

        public string ValOff
        {
            get
            {
                return internalFolder.ValOff;
            }
            set
            {
                internalFolder.ValOff = value;
            }
        }

        public string ValOn
        {
            get
            {
                return internalFolder.ValOn;
            }
            set
            {
                internalFolder.ValOn = value;
            }
        }

        /// <summary>
        /// Stored as an int. The XML export writes it as its decimal string, and FromSpecificXml
        /// parses it back.
        /// </summary>
        public int Pane
        {
            get
            {
                return internalFolder.Pane;
            }
            set
            {
                internalFolder.Pane = value;
            }
        }

        #region handler register
        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent)
        {
            // The single-handler overload registers only a before-event container; the true
            // argument marks it as before.
            this.AddHandler(new ClickContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent, ClickEventHandler afterEvent)
        {
            // Registers two containers scoped to the same formMode: the before handler (true)
            // first, then the after handler (false).
            this.AddHandler(new ClickContainer(formMode, true, beforeEvent));
            this.AddHandler(new ClickContainer(formMode, false, afterEvent));
        }

        public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, DoubleClickEventHandler beforeEvent)
        {
            this.AddHandler(new DoubleClickContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, DoubleClickEventHandler beforeEvent, DoubleClickEventHandler afterEvent)
        {
            this.AddHandler(new DoubleClickContainer(formMode, true, beforeEvent));
            this.AddHandler(new DoubleClickContainer(formMode, false, afterEvent));
        }

        public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent)
        {
            this.AddHandler(new GotFocusContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent, GotFocusEventHandler afterEvent)
        {
            this.AddHandler(new GotFocusContainer(formMode, true, beforeEvent));
            this.AddHandler(new GotFocusContainer(formMode, false, afterEvent));
        }

        public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent)
        {
            this.AddHandler(new LostFocusContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent, LostFocusEventHandler afterEvent)
        {
            this.AddHandler(new LostFocusContainer(formMode, true, beforeEvent));
            this.AddHandler(new LostFocusContainer(formMode, false, afterEvent));
        }

        #endregion

        #region export
        protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
        {
            // Extends the node built by the base class. Value is written under the name caption,
            // and Pane as its decimal string, so pane 3 becomes "3".
            XmlNode node = base.ToSpecificXml(parentNode, xdoc);
            XmlAttribute attr;

            attr = xdoc.CreateAttribute("caption");
            attr.Value = this.Value;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("val_on");
            attr.Value = this.ValOn;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("val_off");
            attr.Value = this.ValOff;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("pane");
            attr.Value = this.Pane.ToString();
            node.Attributes.Append(attr);

            // The databind child is written only when a binding exists, so a folder without one
            // exports no databind element.
            if (this.DataBind != null)
            {
                this.DataBind.ToXml(node, xdoc);
            }

            return node;
        }
        #endregion

        #region setting
        /// <summary>
        /// Any attribute missing from node leaves its property unchanged.
        /// </summary>
        protected override void FromSpecificXml(XmlNode node)
        {
            if (node.Attributes["caption"] != null)
            {
                this.Value = node.Attributes["caption"].Value;
            }

            if (node.Attributes["val_on"] != null)
            {
                this.ValOn = node.Attributes["val_on"].Value;
            }

            if (node.Attributes["val_off"] != null)
            {
                this.ValOff = node.Attributes["val_off"].Value;
            }

            if (node.Attributes["pane"] != null)
            {
                try
                {
                    // "2" sets Pane to 2, while "two" raises FormatException with a message naming
                    // the pane attribute.
                    this.Pane = int.Parse(node.Attributes["pane"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The pane attribute has a wrong number format");
                }
            }

            // SelectSingleNode takes only the first databind child. Its values are loaded into the
            // existing DataBind object rather than into a new one.
            XmlNode children = node.SelectSingleNode("databind");
            if (children != null)
            {
                DataBind.FromXml(children);
            }
        }
        #endregion

        /// <summary>
        /// Writes onto itemNode itself, under names that differ from ToSpecificXml (value, valon,
        /// valoff, panelevel), so the two exports are not interchangeable.
        /// </summary>
        protected override void ToSpecificFrameworkXml(XmlNode itemNode)
        {
            XmlDocument xdoc = itemNode.OwnerDocument;
            XmlAttribute attr;
            
            attr = xdoc.CreateAttribute("value");
            attr.Value = this.Value;
            itemNode.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("valon");
            attr.Value = this.ValOn;
            itemNode.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("valoff");
            attr.Value = this.ValOff;
            itemNode.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("panelevel");
            attr.Value = this.Pane.ToString();
            itemNode.Attributes.Append(attr);

            if (this.DataBind != null)
            {
                // DataBind.ToFrameworkXml writes the bound flag as "true"/"false" rather than the
                // "1"/"0" of ToSpecificXml.
                this.DataBind.ToFrameworkXml(itemNode);
            }
        }
    }
}
