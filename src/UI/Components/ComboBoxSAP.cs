/*
 * Adapts a live SAPbouiCOM.ComboBox to IComboBox by forwarding selection, active state and tab
 * order to it. The data bind and the valid values list are wrapped from SAP on first read and
 * cached, and both setters throw. The exclusive selects log SAP failures and turn them into
 * CouldNotFindKeyException, while the plain selects let SAP exceptions pass unchanged.
 */
using System;
using System.Linq;

namespace BelreLio.UI.Components
{
    internal class ComboBoxSAP : IComboBox
    {
        protected ValidValues validValues;
        protected SAPbouiCOM.ComboBox sapComboBox;
        protected DataBind dataBind = null;

        public ComboBoxSAP(SAPbouiCOM.ComboBox sapComboBox)
        {
            this.sapComboBox = sapComboBox;
        }

        public void Select(int index, ComboBox.SearchKey searchKey)
        {
            // The key is converted by its numeric value, so each ComboBox.SearchKey member must
            // have the same number as the matching BoSearchKey member.
            sapComboBox.Select(index, (SAPbouiCOM.BoSearchKey)searchKey);
        }

        public void Select(int index)
        {
            Select(index, ComboBox.SearchKey.Index);
        }

        public void Select(string index)
        {
            Select(index, ComboBox.SearchKey.ByValue);
        }

        public void Select(string index, ComboBox.SearchKey searchKey)
        {
            sapComboBox.Select(index, (SAPbouiCOM.BoSearchKey)searchKey);
        }

        public void SelectExclusive(string index)
        {
            SelectExclusive(index, ComboBox.SearchKey.ByValue);
        }

        /// <summary>
        /// Any exception from SAP, such as a key missing from the list, is written to the debug log
        /// with its message. It is then replaced by CouldNotFindKeyException, so callers catch a
        /// single exception type.
        /// </summary>
        public void SelectExclusive(string index, ComboBox.SearchKey searchKey)
        {
            try
            {
                sapComboBox.SelectExclusive(index, (SAPbouiCOM.BoSearchKey)searchKey);
            }
            catch (Exception e)
            {
                Messaging.Debug.WriteMessage(e.Message, Messaging.Debug.DebugLevel.Exception);
                throw new Exceptions.CouldNotFindKeyException("Could not find specific key.");
            }
        }

        public void SelectExclusive(int index)
        {
            SelectExclusive(index, ComboBox.SearchKey.Index);
        }

        public void SelectExclusive(int index, ComboBox.SearchKey searchKey)
        {
            try
            {
                sapComboBox.SelectExclusive(index, (SAPbouiCOM.BoSearchKey)searchKey);
            }
            catch (Exception e)
            {
                Messaging.Debug.WriteMessage(e.Message, Messaging.Debug.DebugLevel.Exception);
                throw new Exceptions.CouldNotFindKeyException("Could not find specific key.");
            }
        }

        public bool Active
        {
            get
            {
                return sapComboBox.Active;
            }
            set
            {
                sapComboBox.Active = value;
            }
        }

        public DataBind DataBind
        {
            get
            {
                if (dataBind == null)
                {
                    dataBind = Components.DataBind.GetFromSAPObject(sapComboBox.DataBind);
                }
                return dataBind;
            }
            set
            {
                throw new Exceptions.OperationNotAllowedException("Can not set data bind if the ComboBox is already loaded in SAP.");
            }
        }


        /// <summary>
        /// Wrapped afresh on each read rather than cached, so it follows the current SAP selection.
        /// </summary>
        public ValidValue Selected
        {
            get
            {
                return ValidValue.GetFromSAPObject(sapComboBox.Selected);
            }
        }

        public int TabOrder
        {
            get
            {
                return sapComboBox.TabOrder;
            }
            set
            {
                sapComboBox.TabOrder = value;
            }
        }

        /// <summary>
        /// Wrapped once and cached, so later changes made through the returned ValidValues act on
        /// the same wrapper.
        /// </summary>
        public ValidValues ValidValues
        {
            get
            {
                if (validValues == null)
                {
                    validValues = Components.ValidValues.GetFromSAPObject(sapComboBox.ValidValues);
                }
                return validValues;
            }
            set
            {
                throw new Exceptions.OperationNotAllowedException("Can not set ValidValues if the item is already loaded in SAP.");
            }
        }

        /// <summary>
        /// Returns "" both when nothing is selected and when reading the selection throws.
        /// Assigning selects the entry with that value.
        /// </summary>
        public string Value
        {
            get
            {
                try { if (sapComboBox.Selected == null) { return ""; } return sapComboBox.Selected.Value; }
                catch (Exception) { return ""; }
            }
            set
            {
                Select(value);
            }
        }
    }
}
