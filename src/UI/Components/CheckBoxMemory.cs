/*
 * Holds check box state in plain fields before an SAP item exists, so every property reads and
 * writes local storage only and nothing reaches a form. Unchecked, an empty caption, off/on values
 * "N"/"Y" and no data bind are the starting values.
 */
namespace BelreLio.UI.Components
{
    internal class CheckBoxMemory : ICheckBox
    {
        protected bool checkBoxChecked = false;
        protected string caption = "";
        protected string valOff = "N";
        protected string valOn = "Y";
        protected DataBind dataBind = null;

        public bool Checked
        {
            get
            {
                return checkBoxChecked;
            }
            set
            {
                checkBoxChecked = value;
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

        /// <summary>
        /// Value reads and writes the caption field, not the checked state.
        /// </summary>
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
