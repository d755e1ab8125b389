/*
 * Emulates a combo box without SAP: valid values and the current selection are kept in memory.
 * Every successful select pushes the chosen value into the bound user datasource and raises a
 * combo select event through ItemBase. Changes that arrive from the datasource come back through
 * ValueChanged and move the selection without writing back. Active is derived from the form's
 * active item.
 */
using System;
using System.Linq;

namespace BelreLio.UI.Components
{
    internal class ComboBoxWeb : IComboBox
    {
        protected bool active;
        /// <summary>
        /// Starts as an empty list, so the index and value searches find nothing until values are
        /// added.
        /// </summary>
        protected ValidValues validValues = Components.ValidValues.CreateNew();
        protected int tabOrder = 0;
        /// <summary>
        /// Null means nothing is selected yet. The Selected getter then selects the first valid
        /// value on demand.
        /// </summary>
        protected ValidValue selectedValue;
        protected DataBind dataBind = null;
        protected ComboBox comboBox;

        public ComboBoxWeb(ComboBox comboBox)
        {
            this.comboBox = comboBox;
            // Assigning through the property links the bind to this combo box and subscribes
            // ValueChanged.
            this.DataBind = Components.DataBind.CreateNew();
        }

        /// <summary>
        /// Sets the field directly instead of Selected, so a value that came from the datasource is
        /// not written back to it. A value with no matching entry leaves the selection as it was,
        /// and the first match wins if values repeat.
        /// </summary>
        private void ValueChanged(string value)
        {
            foreach (ValidValue validValue in ValidValues.Values)
            {
                if (validValue.Value == value)
                {
                    this.selectedValue = validValue;
                    break;
                }
            }
        }

        /// <summary>
        /// The search key is ignored and positions count from 0. For example, index 2 selects the
        /// third valid value. An index outside the list selects nothing, raises no event and does
        /// not throw.
        /// </summary>
        public void Select(int index, ComboBox.SearchKey searchKey)
        {
            int i = 0;
            foreach (ValidValue validValue in ValidValues.Values)
            {
                if (i == index)
                {
                    this.Selected = validValue;
                    // Raises a combo select event for this form and item, as a user selection
                    // would, so handlers registered with ItemBase run after the selection is
                    // stored.
                    UI.ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(comboBox.Form.Type, comboBox.Form.UniqueID, comboBox.UniqueID, "", -1, SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, true, comboBox.Form.Mode, true);
                    break;
                }
                i++;
            }
        }

        public void Select(int index)
        {
            Select(index, ComboBox.SearchKey.Index);
        }

        public void Select(string index)
        {
            Select(index, ComboBox.SearchKey.ByValue);
        }

        /// <summary>
        /// Only ByDescription and ByValue are compared, and any other key matches no entry. The
        /// first match is selected and the loop stops. No match leaves the previous selection
        /// untouched.
        /// </summary>
        public void Select(string index, ComboBox.SearchKey searchKey)
        {
            foreach (ValidValue validValue in ValidValues.Values)
            {
                if (searchKey == ComboBox.SearchKey.ByDescription)
                {
                    if (validValue.Description == index)
                    {
                        this.Selected = validValue;
                        UI.ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(comboBox.Form.Type, comboBox.Form.UniqueID, comboBox.UniqueID, "", -1, SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, true, comboBox.Form.Mode, true);
                        break;
                    }
                }
                else if (searchKey == ComboBox.SearchKey.ByValue)
                {
                    if (validValue.Value == index)
                    {
                        this.Selected = validValue;
                        UI.ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(comboBox.Form.Type, comboBox.Form.UniqueID, comboBox.UniqueID, "", -1, SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, true, comboBox.Form.Mode, true);
                        break;
                    }
                }
            }
        }

        public void SelectExclusive(string index)
        {
            SelectExclusive(index, ComboBox.SearchKey.ByValue);
        }

        public void SelectExclusive(string index, ComboBox.SearchKey searchKey)
        {
            // Clearing first lets the null check after the loop detect that nothing matched.
            // Because of this, a failed search throws and leaves the combo box with no selection.
            this.Selected = null;
            foreach (ValidValue validValue in ValidValues.Values)
            {
                if (searchKey == ComboBox.SearchKey.ByDescription)
                {
                    if (validValue.Description == index)
                    {
                        this.Selected = validValue;
                        UI.ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(comboBox.Form.Type, comboBox.Form.UniqueID, comboBox.UniqueID, "", -1, SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, true, comboBox.Form.Mode, true);
                        break;
                    }
                }
                else if (searchKey == ComboBox.SearchKey.ByValue)
                {
                    if (validValue.Value == index)
                    {
                        this.Selected = validValue;
                        UI.ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(comboBox.Form.Type, comboBox.Form.UniqueID, comboBox.UniqueID, "", -1, SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, true, comboBox.Form.Mode, true);
                        break;
                    }
                }
            }
            // Reads the field rather than Selected, because the getter would quietly pick the
            // first entry and hide the miss.
            if (selectedValue == null)
            {
                throw new Exceptions.CouldNotFindKeyException("Could not find specific key.");
            }
        }

        public void SelectExclusive(int index)
        {
            SelectExclusive(index, ComboBox.SearchKey.Index);
        }

        /// <summary>
        /// Same search as Select(int) with the search key ignored, except that a miss clears the
        /// selection and throws CouldNotFindKeyException.
        /// </summary>
        public void SelectExclusive(int index, ComboBox.SearchKey searchKey)
        {
            int i = 0;
            this.Selected = null;
            foreach (ValidValue validValue in ValidValues.Values)
            {
                if (i == index)
                {
                    this.Selected = validValue;
                    UI.ItemBase.ItemBase.Instance.ItemEvents.HandleEvent(comboBox.Form.Type, comboBox.Form.UniqueID, comboBox.UniqueID, "", -1, SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, true, comboBox.Form.Mode, true);
                    break;
                }
                i++;
            }
            if (this.selectedValue == null)
            {
                throw new Exceptions.CouldNotFindKeyException("Could not find specific key.");
            }
        }

        /// <summary>
        /// True only when the item is on a form and that form's active item is this combo box's
        /// UID.
        /// </summary>
        public bool Active
        {
            get
            {
                if (comboBox.Form == null) { return false; }
                if (comboBox.Form.ActiveItem != comboBox.UniqueID) { return false; }
                return true;
            }
            set
            {
                if (comboBox.Form == null)
                {
                    throw new Exceptions.OperationNotAllowedException("You must add the item to a form before making it active.");
                }
                if (value)
                {
                    comboBox.Form.ActiveItem = comboBox.UniqueID;
                }
                else
                {
                    // Deactivating clears the form's active item only when this combo box holds
                    // it, so focus on another item is left alone.
                    if (comboBox.Form.ActiveItem == comboBox.UniqueID)
                    {
                        comboBox.Form.ActiveItem = "";
                    }
                }
            }
        }

        public DataBind DataBind
        {
            get
            {
                return dataBind;
            }
            set
            {
                dataBind = value;
                ((DataBindWeb)dataBind.InternalDataBind).Item = comboBox;
                ((DataBindWeb)dataBind.InternalDataBind).ValueChangedEvent += new DataBindWeb.ValueChanged(ValueChanged);
            }
        }


        /// <summary>
        /// Reading with no selection and at least one valid value selects the first one through the
        /// setter. That read therefore also writes to the bound datasource.
        /// </summary>
        public ValidValue Selected
        {
            get 
            {
                if (selectedValue == null && ValidValues.Values.Count > 0) { this.Selected = ValidValues.Values[0]; }
                return selectedValue; 
            }
            // Private, so outside code changes the selection only through the select methods or
            // Value. Null clears the selection without touching the datasource.
            private set
            {
                selectedValue = value;
                if (value != null && this.DataBind.DataBound)
                {
                    comboBox.Form.UserDataSources[this.DataBind.Alias].Value = value.Value;
                }
            }
        }

        public int TabOrder
        {
            get
            {
                return tabOrder;
            }
            set
            {
                tabOrder = value;
            }
        }

        public ValidValues ValidValues
        {
            get
            {
                return validValues;
            }
            set
            {
                validValues = value;
            }
        }

        /// <summary>
        /// Goes through the Selected getter, so reading Value can select the first entry. It
        /// returns "" only when the list is empty. Assigning selects by value and does nothing if
        /// no entry matches.
        /// </summary>
        public string Value
        {
            get
            {
                if (Selected == null) { return ""; }
                return Selected.Value;
            }
            set
            {
                Select(value);
            }
        }
    }
}
