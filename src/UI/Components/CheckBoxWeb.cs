/*
 * Keeps check box state locally and mirrors it through a web data bind: setting Checked writes
 * ValOn or ValOff into the form's user datasource. When that datasource reports a new value,
 * ValueChanged turns it back into the checked flag.
 */
namespace BelreLio.UI.Components
{
    internal class CheckBoxWeb : ICheckBox
    {
        protected bool checkBoxChecked = false;
        protected string caption = "";
        protected string valOff = "N";
        protected string valOn = "Y";
        protected DataBind dataBind = null;
        protected CheckBox checkBox;

        public CheckBoxWeb(CheckBox checkBox)
        {
            this.checkBox = checkBox;
            // Assigning through the property rather than the field links the bind to this check
            // box and subscribes ValueChanged, so DataBind is set from construction on.
            this.DataBind = Components.DataBind.CreateNew();
        }

        public bool Checked
        {
            get
            {
                return checkBoxChecked;
            }
            set
            {
                checkBoxChecked = value;
                // The write needs checkBox.Form, which must be set before Checked is assigned on a
                // bound item.
                if (this.DataBind.DataBound)
                {
                    checkBox.Form.UserDataSources[this.DataBind.Alias].Value = value ? ValOn : ValOff;
                }
            }
        }

        /// <summary>
        /// Only an exact match with ValOn counts as checked. With ValOn "Y", "Y" gives true, while
        /// "N", "" or any other text gives false.
        /// </summary>
        private void ValueChanged(string value)
        {
            checkBoxChecked = value == ValOn;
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
                ((DataBindWeb)dataBind.InternalDataBind).Item = checkBox;
                ((DataBindWeb)dataBind.InternalDataBind).ValueChangedEvent += new DataBindWeb.ValueChanged(ValueChanged);
            }
        }

        public string ValOff
        {
            get
            {
                return valOff;
            }
            set
            {
                valOff = value;
            }
        }

        public string ValOn
        {
            get
            {
                return valOn;
            }
            set
            {
                valOn = value;
            }
        }

        public string Value
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }
    }
}
