using System;
using System.Xml;
using BelreLio.UI.Components;
using BelreLio.UI.EventHandling.ItemEvents;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Framework implementation for the SAP item type PaneComboBox
    /// </summary>
    public class PaneComboBox : Item, IValue, IDataBinding
    {

        /// <summary>
        /// Backup if this item is visible on creation
        /// </summary>
        protected bool active;

        /// <summary>
        /// Backup of the valid values
        /// </summary>
        protected ValidValues validValues;

        /// <summary>
        /// Backup of the databind
        /// </summary>
        protected DataBind dataBind;

        /// <summary>
        /// Reference to the SAP PaneComboBox if loaded.
        /// </summary>
        protected SAPbouiCOM.PaneComboBox sapPaneComboBox;

        /// <summary>
        /// The constructor is protected, so instances come from the static methods or from a
        /// subclass. Until SAPObject is set, sapPaneComboBox is null and the properties fall back
        /// to the backup fields.
        /// </summary>
        protected PaneComboBox(bool createdFromUid) :
            base(createdFromUid, ItemType.PaneComboBox)
        {
        }

        /// <summary>
        /// The options to the select method to be used when selecting an option 
        /// </summary>
        public enum SearchKey
        {
            /// <summary>
            /// Select casts these values straight to SAPbouiCOM.BoSearchKey by number. Each member
            /// must therefore keep the number SAP uses for the matching search key.
            /// </summary>
            ByValue = 0,
            ByDescription = 1,
            Index = 2
        }

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <returns></returns>
        public static PaneComboBox CreateNew()
        {
            // The new item is not bound to a SAP object yet, so only the backup fields are in use.
            return new PaneComboBox(false);
        }

        /// <summary>
        /// Get an item from an existing item
        /// </summary>
        /// <param name="form"></param>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public static PaneComboBox GetFromUID(Form form, string uniqueId)
        {
            PaneComboBox item = new PaneComboBox(true);
            item.SAPObject = B1Connector.GetB1Connector().Application.Forms.Item(form.UniqueID).Items.Item(uniqueId);
            if (item.SAPObject == null)
            {
                throw new CouldNotCreateObjectException("Pane combo box with unique id " + uniqueId + " not found");
            }
            // The form details are recorded after binding. GetFromSAPObject sets the same three
            // fields.
            item.FormUniqueId = form.UniqueID;
            item.FormType = form.Type;
            item.Form = form;
            return item;
        }

        internal static PaneComboBox GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            PaneComboBox retobj = new PaneComboBox(true);
            retobj.SAPObject = item;
            retobj.FormUniqueId = form.UniqueID;
            retobj.FormType = form.Type;
            retobj.Form = form;
            return retobj;
        }

        /// <summary>
        /// Select a specific option in this combo box if already loaded in SAP.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="searchKey"></param>
        public void Select(int index, SearchKey searchKey)
        {
            // Selection works only on a bound item. No pending selection is kept for later
            // binding.
            if (sapPaneComboBox == null)
            {
                throw new OperationNotAllowedException("Can not select a ComboBox when the ComboBox is not created in SAP.");
            }
            sapPaneComboBox.Select(index, (SAPbouiCOM.BoSearchKey)searchKey);
        }

        /// <summary>
        /// With no search key given, the search is by index.
        /// </summary>
        public void Select(int index)
        {
            Select(index, SearchKey.Index);
        }

        public void Select(string index, SearchKey searchKey)
        {
            if (sapPaneComboBox == null)
            {
                throw new OperationNotAllowedException("Can not select a ComboBox when the ComboBox is not created in SAP.");
            }
            sapPaneComboBox.Select(index, (SAPbouiCOM.BoSearchKey)searchKey);
        }

        /// <summary>
        /// The string overload also defaults to SearchKey.Index.
        /// </summary>
        public void Select(string index)
        {
            Select(index, SearchKey.Index);
        }

        internal override SAPbouiCOM.Item SAPObject
        {
            set
            {
                base.SAPObject = value;
                // The cast fails unless the bound SAP item is a pane combo box.
                this.sapPaneComboBox = (SAPbouiCOM.PaneComboBox)value.Specific;
                // Only a newly created item receives the backed-up Active value; a wrapped
                // existing item keeps the state SAP already has. A failure to set it is ignored so
                // binding still completes. Of the backups, only active is pushed here, not
                // validValues or dataBind.
                if (!createdFromUid)
                {
                    try
                    {
                        this.sapPaneComboBox.Active = this.active;
                    }
                    catch (Exception)
                    {
                    }
                }

            }
        }

        /// <summary>
        /// Make the item visible or invisible.
        /// </summary>        
        public bool Active
        {
            // Before binding, Active reads and writes the backup field; after binding, it goes
            // straight to SAP.
            get
            {
                if (sapPaneComboBox == null)
                {
                    return this.active;
                }
                else
                {
                    return this.sapPaneComboBox.Active;
                }
            }
            set
            {
                if (sapPaneComboBox == null)
                {
                    this.active = value;
                }
                else
                {
                    this.sapPaneComboBox.Active = value;
                }
            }
        }

        public string Value
        {
            get
            {
                // The value has no backup, so both get and set require a bound item.
                if (this.sapPaneComboBox == null)
                {
                    throw new OperationNotAllowedException("Item has to be loaded first in SAP.");
                }
                return this.sapPaneComboBox.Selected.Value;
            }
            set
            {
                if (this.sapPaneComboBox == null)
                {
                    throw new OperationNotAllowedException("Item has to be loaded first in SAP.");
                }
                // Setting the value selects the option whose value equals the given text.
                this.Select(value, SearchKey.ByValue);
            }
        }

        public DataBind DataBind
        {
            // Before binding, this returns the stored backup, which may be null. After binding, it
            // returns a wrapper built from SAP's data bind on every call.
            get
            {
                if (sapPaneComboBox == null)
                {
                    return this.dataBind;
                }
                else
                {
                    return DataBind.GetFromSAPObject(this.sapPaneComboBox.DataBind);
                }
            }
            set
            {
                // The data bind can only be assigned before binding; afterwards the setter throws.
                if (sapPaneComboBox == null)
                {
                    this.dataBind = value;
                }
                else
                {
                    throw new OperationNotAllowedException("Can not set data bind if the item is already loaded in SAP.");
                }
            }
        }

        /// <summary>
        /// Returns the option revelant to the specified index
        /// </summary>
        public ValidValue Selected
        {
            get
            {
                // There is no backup for the selection, so reading it needs a bound item.
                if (this.sapPaneComboBox == null)
                {
                    throw new OperationNotAllowedException("Can not get value when the item is not created in SAP.");
                }
                return BelreLio.UI.Components.ValidValue.GetFromSAPObject(this.sapPaneComboBox.Selected);
            }
        }

        /// <summary>
        /// Collection of valid values for pane combo box. This object can't be directly used for changing the values.
        /// </summary>
        public ValidValues ValidValues
        {
            get
            {
                // Before binding, this returns the backup. After binding, it returns a wrapper
                // read from SAP, which cannot be used to change the values.
                if (this.sapPaneComboBox == null)
                {
                    return this.validValues;
                }
                else
                {
                    return BelreLio.UI.Components.ValidValues.GetFromSAPObject(this.sapPaneComboBox.ValidValues);
                }
            }
            set
            {
                // Valid values can only be assigned before binding; afterwards the setter throws.
                if (sapPaneComboBox == null)
                {
                    this.validValues = value;
                }
                else
                {
                    throw new OperationNotAllowedException("Can not set ValidValues if the item is already loaded in SAP.");
                }
            }
        }

        /// <summary>
        /// Add a eventhandler that handles the click event
        /// </summary>
        /// <param name="formMode"> </param>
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
        /// Add a eventhandler that handles the select event
        /// </summary>
        /// <param name="formMode"> </param>
        /// <param name="beforeEvent"></param>
        public void AddHandler_Select(ModeComponent.FormModes formMode, ComboSelectEventHandler beforeEvent)
        {
            this.AddHandler(new ComboSelectContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the select event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        /// <param name="afterEvent"></param>
        public void AddHandler_Select(ModeComponent.FormModes formMode, ComboSelectEventHandler beforeEvent, ComboSelectEventHandler afterEvent)
        {
            this.AddHandler(new ComboSelectContainer(formMode, true, beforeEvent));
            this.AddHandler(new ComboSelectContainer(formMode, false, afterEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the got focus event
        /// </summary>
        /// <param name="formMode"> </param>
        /// <param name="beforeEvent"></param>
        public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent)
        {
            this.AddHandler(new GotFocusContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the got focus event
        /// </summary>
        /// <param name="formMode"> </param>
        /// <param name="beforeEvent"></param>
        /// <param name="afterEvent"></param>
        public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent, GotFocusEventHandler afterEvent)
        {
            this.AddHandler(new GotFocusContainer(formMode, true, beforeEvent));
            this.AddHandler(new GotFocusContainer(formMode, false, afterEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the lost focus event
        /// </summary>
        /// <param name="formMode"> </param>
        /// <param name="beforeEvent"></param>
        public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent)
        {
            this.AddHandler(new LostFocusContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the lost focus event
        /// </summary>
        /// <param name="formMode"> </param>
        /// <param name="beforeEvent"></param>
        /// <param name="afterEvent"></param>
        public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent, LostFocusEventHandler afterEvent)
        {
            this.AddHandler(new LostFocusContainer(formMode, true, beforeEvent));
            this.AddHandler(new LostFocusContainer(formMode, false, afterEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the key down event
        /// </summary>
        /// <param name="formMode"> </param>
        /// <param name="beforeEvent"></param>
        public void AddHandler_KeyDown(ModeComponent.FormModes formMode, KeyDownEventHandler beforeEvent)
        {
            this.AddHandler(new KeyDownContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the key down event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        /// <param name="afterEvent"></param>
        public void AddHandler_KeyDown(ModeComponent.FormModes formMode, KeyDownEventHandler beforeEvent, KeyDownEventHandler afterEvent)
        {
            this.AddHandler(new KeyDownContainer(formMode, true, beforeEvent));
            this.AddHandler(new KeyDownContainer(formMode, false, afterEvent));
        }

        /// <summary>
        /// This goes through the properties, so before binding it writes the backups and after
        /// binding it writes the values read from SAP. Each part is left out when it is null.
        /// </summary>
        protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode node = base.ToSpecificXml(parentNode, xdoc);
            if (this.ValidValues != null)
                this.ValidValues.ToXml(node, xdoc);
            if (this.DataBind != null)
                this.DataBind.ToXml(node, xdoc);
            return node;
        }
    }
}
