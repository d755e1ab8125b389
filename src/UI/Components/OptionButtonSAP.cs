/*
 * Adapts a SAPbouiCOM option button to IOptionButton by forwarding each member to the wrapped
 * object, with Value mapped to its Caption. The data binding can only be read, converted through
 * DataBind.GetFromSAPObject. Assigning one throws OperationNotAllowedException because the item is
 * already loaded in SAP.
 */
using BelreLio.UI.Components;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    internal class OptionButtonSAP : IOptionButton
    { 
        private SAPbouiCOM.OptionBtn sapOptionButton; 
        public OptionButtonSAP(SAPbouiCOM.OptionBtn sapOptionButton)
        {
            this.sapOptionButton = sapOptionButton;
        }

        public void GroupWith(string targetUID)
        {
            sapOptionButton.GroupWith(targetUID);
        }


        public DataBind DataBind
        {
            set
            {
                //making modifications to this value is not allowed
                throw new OperationNotAllowedException("Can not set data bind if the item is already loaded in SAP.");
            }
            get
            {
                return BelreLio.UI.Components.DataBind.GetFromSAPObject(sapOptionButton.DataBind);
            }
        }

        public bool Selected
        {
            get
            {
                return sapOptionButton.Selected;
            }
            set
            {
                sapOptionButton.Selected = value;
            }
        }

        public string ValOff
        {
            get
            {
                return sapOptionButton.ValOff;
            }
            set
            {
                sapOptionButton.ValOff = value;
            }
        }

        public string ValOn
        {
            get
            {
                return sapOptionButton.ValOn;
            }
            set
            {
                sapOptionButton.ValOn = value;
            }
        }

        /// <summary>
        /// Value is the caption shown with the button, not its stored value; ValOn and ValOff carry
        /// the values written when the button is selected or not.
        /// </summary>
        public string Value
        {
            set 
            {
                sapOptionButton.Caption = value;
            }
            get
            {
                return sapOptionButton.Caption;
            }
        }
    }
}
