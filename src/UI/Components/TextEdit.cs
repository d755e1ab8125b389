/*
 * Represents an editable text item whose value, focus state, choose-from-list settings, zero
 * suppression, tab order and data binding are held in an internal ITextEdit built by
 * Global.Factories. Until a SAPbouiCOM item is attached, that object is created with a true flag
 * and no SAP object. Attaching rebuilds it around the item's EditText and, for items not created
 * from a UID, carries Value and Active across. Handlers for click, double-click, focus, key,
 * validate, choose-from-list and pick events are registered as before/after containers. Typed
 * accessors read and write Value as decimal, date and money.
 */
using System;
using System.Xml;
using BelreLio.UI.Exceptions;
using BelreLio.UI.EventHandling.ItemEvents;
using BelreLio.Utils;
using System.Globalization;

namespace BelreLio.UI.Components
{
    public class TextEdit : Item, IValue, IDataBinding
    {
        /// <summary>
        /// Target of every forwarded property. It is replaced in SAPObject's setter, which is why
        /// that setter copies Value and Active before swapping.
        /// </summary>
        private ITextEdit internalTextEdit;
        /// <summary>
        /// Kept on this object rather than in the internal implementation, so it survives SAPObject
        /// being reassigned. It is read through DoPostBackOnChange, including by the framework
        /// export.
        /// </summary>
        private bool dopostBack = false;
        #region constructor
        /// <summary>
        /// Internal use when loading items from XML
        /// </summary>
        internal TextEdit(bool createdFromUid)
            : base(createdFromUid, ItemType.TextEdit)
        {
            // The leading true is passed only before a SAP object exists; SAPObject's setter
            // passes false along with the real EditText.
            this.internalTextEdit = Global.Factories.Text_GetInternal(true, this, null);
        }
        /// <summary>
        /// Internal use when loading items from XML
        /// </summary>
        /// <param name="type">Type of item</param>
        internal TextEdit(bool createdFromUid, ItemType type)
            : base(createdFromUid, type)
        {
            // Lets subclasses such as ExtendedTextEdit pass their own ItemType while getting the
            // same initial internal object.
            this.internalTextEdit = Global.Factories.Text_GetInternal(true, this, null);
        }
        #endregion

        /// <summary>
        /// Creates a new instance of TextEdit (editable textbox)
        /// </summary>
        /// <returns>This new instance</returns>
        public static TextEdit CreateNew()
        {
            return Global.Factories.Text_CreateNew();
        }

        /// <summary>
        /// Creates a new instance of EditText (editable textbox)
        /// </summary>
        /// <param name="uniqueId">UID of this control</param>
        /// <returns>This new instance</returns>
        public static TextEdit CreateNew(String uniqueId)
        {
            return Global.Factories.Text_CreateNew(uniqueId);
        }

        /// <summary>
        /// Imports an TextEdit control from the form
        ///  based on the UID of the control to import
        /// </summary>
        /// <param name="form">Form to control should be imported from</param>
        /// <param name="uniqueId">UID-number to import</param>
        /// <returns></returns>
        public static TextEdit GetFromUID(Form form, string uniqueId)
        {
            return Global.Factories.Text_GetFromUID(form, uniqueId);
        }

        #region getFromSAPObject

        internal static TextEdit GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            return Global.Factories.Text_GetFromSAPObject(form, item);
        }

        internal static TextEdit GetFromXML(Form form, XmlNode node)
        {
            return Global.Factories.Text_GetFromXML(form, node);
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
            // While Global.View is WEB, the setter throws before the base item or the internal
            // object is touched.
            set
            {
                if (Global.View == Global.ViewState.WEB)
                {
                    throw new Exceptions.OperationNotAllowedException("Can not set SAP object in Web mode");
                }

                base.SAPObject = value;
                // Defaults of empty text and inactive apply to items created from a UID, which
                // skip the copy entirely.
                String value1 = "";
                Boolean active = false;
                if (!createdFromUid)
                {
                    // Value and Active are read from the old implementation before it is replaced,
                    // because afterwards they would be lost.
                    value1 = this.internalTextEdit.Value;
                    active = this.internalTextEdit.Active;
                }

                // The Specific object of the item must be a SAPbouiCOM.EditText, or the cast
                // throws InvalidCastException.
                this.internalTextEdit = Global.Factories.Text_GetInternal(false, this, (SAPbouiCOM.EditText)value.Specific);
                if (!createdFromUid)
                {
                    // Goes through the Value property, so the captured text reaches the new
                    // implementation.
                    this.Value = value1;
                    // Active is pushed only when it was true; a false state is never written to
                    // the new implementation.
                    if (active)
                        this.Active = true;
                }
            }
        }
        #endregion

        public bool Active
        {
            get { return internalTextEdit.Active; }
            set
            {
                internalTextEdit.Active = value;
            }
        }

        public String ChooseFromListAlias
        {
            get
            {
                return internalTextEdit.ChooseFromListAlias;
            }
            set
            {
                internalTextEdit.ChooseFromListAlias = value;
            }
        }

        public String ChooseFromListUID
        {
            get
            {
                return internalTextEdit.ChooseFromListUID;
            }
            set
            {
                internalTextEdit.ChooseFromListUID = value;
            }
        }

        public DataBind DataBind
        {
            get
            {
                return internalTextEdit.DataBind;
            }
            set
            {
                internalTextEdit.DataBind = value;
            }
        }

        public bool SuppressZeros
        {
            get { return internalTextEdit.SuppressZeros; }
            set
            {
                internalTextEdit.SuppressZeros = value;
            }
        }

        /// <summary>
        /// Overrides the base item's tab order so that reads and writes go to the internal text
        /// implementation; ToSpecificXml exports this value.
        /// </summary>
        public override int TabOrder
        {
            get { return internalTextEdit.TabOrder; }
            set { internalTextEdit.TabOrder = value; }
        }

        public String Value
        {
            get
            {
                return internalTextEdit.Value;
            }
            set
            {
                internalTextEdit.Value = value;
            }
        }

        /// <summary>
        /// Kept separate from Value; each property forwards to its own member of the internal
        /// implementation.
        /// </summary>
        public String DisplayValue
        {
            get
            {
                return internalTextEdit.DisplayValue;
            }
            set 
            {
                internalTextEdit.DisplayValue = value;
            }
        }

        /// <summary>
        /// Stored only here. ToSpecificFrameworkXml is where it is emitted, as "true" or "false".
        /// </summary>
        public bool DoPostBackOnChange
        {
            get
            {
                return dopostBack;
            }
            set
            {
                dopostBack = value;
            }
        }

        #region handler register

        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent)
        {
            // The single-handler overload registers only a before-event container (second argument
            // true).
            this.AddHandler(new ClickContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent, ClickEventHandler afterEvent)
        {
            // Registers the before container and then the after container (false), both scoped to
            // the same formMode.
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

        public void AddHandler_KeyDown(ModeComponent.FormModes formMode, KeyDownEventHandler beforeEvent)
        {
            this.AddHandler(new KeyDownContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_KeyDown(ModeComponent.FormModes formMode, KeyDownEventHandler beforeEvent, KeyDownEventHandler afterEvent)
        {
            this.AddHandler(new KeyDownContainer(formMode, true, beforeEvent));
            this.AddHandler(new KeyDownContainer(formMode, false, afterEvent));
        }

        public void AddHandler_Validate(ModeComponent.FormModes formMode, ValidateEventHandler beforeEvent)
        {
            this.AddHandler(new ValidateContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_Validate(ModeComponent.FormModes formMode, ValidateEventHandler beforeEvent, ValidateEventHandler afterEvent)
        {
            this.AddHandler(new ValidateContainer(formMode, true, beforeEvent));
            this.AddHandler(new ValidateContainer(formMode, false, afterEvent));
        }

        public void AddHandler_ChooseFromList(ModeComponent.FormModes formMode, ChooseFromListEventHandler beforeEvent)
        {
            this.AddHandler(new ChooseFromListContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_ChooseFromList(ModeComponent.FormModes formMode, ChooseFromListEventHandler beforeEvent, ChooseFromListEventHandler afterEvent)
        {
            this.AddHandler(new ChooseFromListContainer(formMode, true, beforeEvent));
            this.AddHandler(new ChooseFromListContainer(formMode, false, afterEvent));
        }

        public void AddHandler_Pick(ModeComponent.FormModes formMode, PickEventHandler beforeEvent)
        {
            // Pick has only a before-event overload; no after handler can be registered through
            // this class.
            this.AddHandler(new PickContainer(formMode, true, beforeEvent));
        }

        #endregion
        #region export
        /// <summary>
        /// Adds attributes to the node built by the base class. SuppressZeros becomes "1" or "0",
        /// and TabOrder becomes its decimal string, so a tab order of 5 is written as "5".
        /// </summary>
        protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode node = base.ToSpecificXml(parentNode, xdoc);
            XmlAttribute attr;

            attr = xdoc.CreateAttribute("ChooseFromListUID");
            attr.Value = this.ChooseFromListUID;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("ChooseFromListAlias");
            attr.Value = this.ChooseFromListAlias;
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("supp_zeros");
            attr.Value = this.SuppressZeros ? "1" : "0";
            node.Attributes.Append(attr);

            attr = xdoc.CreateAttribute("TabOrder");
            attr.Value = this.TabOrder.ToString();
            node.Attributes.Append(attr);

            // The databind child is added only when a binding exists.
            if (this.DataBind != null)
            {
                this.DataBind.ToXml(node, xdoc);
            }

            return node;
        }

        /// <summary>
        /// The framework form carries only the post-back flag and the binding element; none of the
        /// attributes from ToSpecificXml appear here.
        /// </summary>
        protected override void ToSpecificFrameworkXml(XmlNode itemNode)
        {
            XmlDocument xdoc = itemNode.OwnerDocument;
            XmlAttribute attr;
            
            attr = xdoc.CreateAttribute("dopostback");
            attr.Value = this.DoPostBackOnChange ? "true" : "false";
            itemNode.Attributes.Append(attr);

            this.DataBind.ToFrameworkXml(itemNode);
        }
        #endregion

        #region setting
        /// <summary>
        /// Value comes from the text attribute and is set only when that attribute exists. The
        /// first databind child, if any, is loaded into the existing DataBind.
        /// </summary>
        protected override void FromSpecificXml(XmlNode node)
        {
            if (node.Attributes["text"] != null)
            {
                Value = node.Attributes["text"].Value;
            }
            XmlNode children = node.SelectSingleNode("databind");
            if (children != null)
            {
                DataBind.FromXml(children);
            }
        }
        #endregion

        #region DataTypes

        /// <summary>
        /// Used for simple representation of DataBase decimal value
        /// </summary>
        public decimal ValueAsDecimal
        {
            get
            {
                // Parsing uses the invariant culture, so "1234.5" gives 1234.5 whatever the
                // current locale. An empty or null Value returns 0 rather than throwing.
                if (!String.IsNullOrEmpty(internalTextEdit.Value))
                {
                    return Decimal.Parse(internalTextEdit.Value, CultureInfo.InvariantCulture);
                }
                return 0;
            }
            set
            {
                // Writes with the invariant culture, so 1234.5m is stored as "1234.5", the same
                // form the getter parses.
                this.internalTextEdit.Value = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Used for simple representation of DataBase date value
        /// </summary>
        public DateTime ValueAsDate
        {
            get
            {
                if (!String.IsNullOrEmpty(internalTextEdit.Value))
                {
                    // Value must match the yyyyMMdd pattern exactly, or ParseExact throws
                    // FormatException. An empty Value returns new DateTime(1, 1, 1), the date of
                    // DateTime.MinValue.
                    return DateTime.ParseExact(internalTextEdit.Value, "yyyyMMdd", null);
                }
                return new DateTime(1, 1, 1);
            }
            set
            {
                // Stores only year, month and day in the pattern the getter expects; any time of
                // day is dropped.
                internalTextEdit.Value = value.ToString("yyyyMMdd");
            }
        }

        /// <summary>
        /// Used for simple representation of DataBase money value
        /// </summary>
        public Misc.Money ValueAsMoney
        {
            get
            {
                // An empty or null Value returns a default Money without any conversion.
                if (String.IsNullOrEmpty(internalTextEdit.Value))
                {
                    return new Misc.Money();
                }

                String t = internalTextEdit.Value;
                Misc.ConvertStringToMoney(t, Misc.FORMAT.INVARIANT);
                // The returned Money comes from converting the stored text with the CURRENT
                // format.
                return Misc.ConvertStringToMoney(t, Misc.FORMAT.CURRENT);
            }
            set
            {
                // The incoming Money's CurrencyAmount is converted with the SAP format, and the
                // CurrencyAmount of that result is what Value stores.
                Misc.Money t = Misc.ConvertStringToMoney(value.CurrencyAmount, Misc.FORMAT.SAP);
                internalTextEdit.Value = t.CurrencyAmount;
            }
        }
        #endregion
    }
}
