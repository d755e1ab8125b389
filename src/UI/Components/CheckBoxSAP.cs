/*
 * Adapts a live SAPbouiCOM.CheckBox to ICheckBox by forwarding each property to the wrapped SAP
 * object. Value maps to the SAP caption. The data bind is read from SAP and cannot be replaced.
 */
namespace BelreLio.UI.Components
{
    internal class CheckBoxSAP : ICheckBox
    {
        protected DataBind dataBind = null;
        private SAPbouiCOM.CheckBox sapCheckBox;

        public CheckBoxSAP(SAPbouiCOM.CheckBox sapCheckBox)
        {
            this.sapCheckBox = sapCheckBox;
        }

        public bool Checked
        {
            get
            {
                return sapCheckBox.Checked;
            }
            set
            {
                sapCheckBox.Checked = value;
            }
        }

        /// <summary>
        /// The SAP data bind is wrapped once on first read and then cached, so every later read
        /// returns the same DataBind instance. The setter always throws, because the binding of a
        /// loaded item is fixed.
        /// </summary>
        public DataBind DataBind
        {
            get
            {
                if (dataBind == null)
                {
                    dataBind = Components.DataBind.GetFromSAPObject(sapCheckBox.DataBind);
                }
                return dataBind;
            }
            set
            {
                throw new Exceptions.OperationNotAllowedException("Can not set data bind if the item is already loaded in SAP.");
            }
        }

        public string ValOff
        {
            get
            {
                return sapCheckBox.ValOff;
            }
            set
            {
                sapCheckBox.ValOff = value;
            }
        }

        public string ValOn
        {
            get
            {
                return sapCheckBox.ValOn;
            }
            set
            {
                sapCheckBox.ValOn = value;
            }
        }

        public string Value
        {
            get
            {
                return sapCheckBox.Caption;
            }
            set
            {
                sapCheckBox.Caption = value;
            }
        }
    }
}
