/*
 * Stands in for a combo box before it is created in SAP: active state, tab order, valid values and
 * data bind are kept in fields. Every select overload, Selected and both Value accessors throw
 * OperationNotAllowedException, since selection needs a live item. The overloads without a search
 * key pass Index for int arguments and ByValue for string arguments, and then reach the throwing
 * versions.
 */
using System;
using System.Linq;

namespace BelreLio.UI.Components
{
    internal class ComboBoxMemory : IComboBox
    {
        protected bool active = false;
        protected ValidValues validValues = null;
        protected int tabOrder = 0;
        protected DataBind dataBind = null;

        /// <summary>
        /// Throws whatever index or key it is given.
        /// </summary>
        public void Select(int index, ComboBox.SearchKey searchKey)
        {
            throw new Exceptions.OperationNotAllowedException("Can not select a Value when the ComboBox is not created in SAP.");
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
            throw new Exceptions.OperationNotAllowedException("Can not select a Value when the ComboBox is not created in SAP.");
        }

        public void SelectExclusive(string index)
        {
            SelectExclusive(index, ComboBox.SearchKey.ByValue);
        }

        public void SelectExclusive(string index, ComboBox.SearchKey searchKey)
        {
            throw new Exceptions.OperationNotAllowedException("Can not select a Value when the ComboBox is not created in SAP.");
        }

        public void SelectExclusive(int index)
        {
            SelectExclusive(index, ComboBox.SearchKey.Index);
        }

        public void SelectExclusive(int index, ComboBox.SearchKey searchKey)
        {
            throw new Exceptions.OperationNotAllowedException("Can not select a Value when the ComboBox is not created in SAP.");
        }

        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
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
            }
        }

        /// <summary>
        /// No selection exists before the item is created in SAP, so reading Selected always
        /// throws.
        /// </summary>
        public ValidValue Selected
        {
            get { throw new Exceptions.OperationNotAllowedException("Can not select a Value when the ComboBox is not created in SAP."); }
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
        /// Unlike CheckBoxMemory, Value here means the selected value, so both reading and writing
        /// throw instead of using a stored caption.
        /// </summary>
        public string Value
        {
            get
            {
                throw new Exceptions.OperationNotAllowedException("ComboBox has to be loaded first in SAP.");
            }
            set
            {
                throw new Exceptions.OperationNotAllowedException("ComboBox has to be loaded first in SAP.");
            }
        }
    }
}
