using System;
using System.Xml;
using BelreLio.UI.Exceptions;
using BelreLio.UI.EventHandling.ItemEvents;
namespace BelreLio.UI.Components
{
    /// <summary>
    /// Text area with scroll bars. It keeps its own IExtendedTextEdit for scroll bars alongside the
    /// base class's ITextEdit, which holds the value.
    /// </summary>
    public class ExtendedTextEdit : TextEdit
    {
        private IExtendedTextEdit internalTextEdit;
        #region constructor
        /// <summary>
        /// Internal use when loading items from XML
        /// </summary>
        internal ExtendedTextEdit(bool createdFromUid)
            : base(createdFromUid, ItemType.ExtendedTextEdit)
        {
            // Placeholder with no native EditText. It only holds ScrollBars until SAPObject is
            // assigned.
            this.internalTextEdit = Global.Factories.ExtendedTextEdit_GetInternal(null);
        }
        #endregion

        /// <summary>
        /// Creates a new instance of ExtendedTextEdit (editable text area)
        /// </summary>
        /// <returns>This new instance</returns>
        public static ExtendedTextEdit CreateNew()
        {
            return Global.Factories.ExtendedTextEdit_CreateNew();
        }

        /// <summary>
        /// Creates a new instance of ExtendedTextEdit (editable text area)
        /// </summary>
        /// <param name="uniqueId">UID of this control</param>
        /// <returns>This new instance</returns>
        public static ExtendedTextEdit CreateNew(String uniqueId)
        {
            return Global.Factories.ExtendedTextEdit_CreateNew(uniqueId);
        }

        /// <summary>
        /// Imports an ExtendedTextEdit control from the form
        ///  based on the UID of the control to import
        /// </summary>
        /// <param name="form">Form to control should be imported from</param>
        /// <param name="uniqueId">UID-number to import</param>
        /// <returns></returns>
        public static ExtendedTextEdit GetFromUID(Form form, string uniqueId)
        {
            return Global.Factories.ExtendedTextEdit_GetFromUID(form, uniqueId);
        }

        #region getFromSAPObject

        internal static ExtendedTextEdit GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            return Global.Factories.ExtendedTextEdit_GetFromSAPObject(form, item);
        }

        internal static ExtendedTextEdit GetFromXML(Form form, XmlNode node)
        {
            return Global.Factories.ExtendedTextEdit_GetFromXML(form, node);
        }
        #endregion
        #region setSAPObject
        /// <summary>
        /// Imports an existing control from the SAP Object
        /// Used for events
        /// Must not be used for re-use (if the control has events, use REUSE_ALL if you must do this!)
        /// </summary>
        internal override SAPbouiCOM.Item SAPObject
        {
            get
            {
                return base.SAPObject;
            }
            set
            {
                if (Global.View == Global.ViewState.WEB)
                {
                    throw new Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
                }

                // The base setter runs first. It does its own web-mode check, swaps the base
                // internal object and carries the value over.
                base.SAPObject = value;
                // Scroll bars are read from the placeholder before it is replaced. Items created
                // from a UID keep the native setting instead.
                ScrollBarType scrollbars = this.internalTextEdit.ScrollBars;
                this.internalTextEdit = Global.Factories.ExtendedTextEdit_GetInternal((SAPbouiCOM.EditText)value.Specific);
                if (!createdFromUid)
                {
                    this.internalTextEdit.ScrollBars = scrollbars;
                }
            }
        }

        public ScrollBarType ScrollBars
        {
            get
            {
                return internalTextEdit.ScrollBars;
            }

            set
            {
                internalTextEdit.ScrollBars = value;
            }
        }
        #endregion
        #region export

        protected override void ToSpecificFrameworkXml(XmlNode itemNode)
        {
            // Base attributes and the databind come first, then scroll bars are appended to the
            // same node.
            base.ToSpecificFrameworkXml(itemNode);
            XmlDocument xdoc = itemNode.OwnerDocument;
            XmlAttribute attr;

            attr = xdoc.CreateAttribute("scrollbars");
            // Written as the enum name ("None" or "Vertical"), not its number.
            attr.Value = ScrollBars.ToString();
            itemNode.Attributes.Append(attr);
        }
        #endregion

        public enum ScrollBarType
        {
            /// <summary>
            /// The numbers 0 and 2 are the only defined values.
            /// </summary>
            None = 0, Vertical = 2
        };
    }
}
