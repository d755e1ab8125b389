/*
 * Keeps an option button's state in memory and mirrors it into the owning form's user data source
 * once the button is bound. Selecting writes ValOn or ValOff, which default to "Y" and "N", to the
 * bound source. A change coming in through the binding sets the selection by comparing the new
 * value with ValOn. GroupWith stores another button's unique id as this button's GroupName.
 */
using BelreLio.UI.Components;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// Web
    /// </summary>
    internal class OptionButtonWeb : IOptionButton
    { 
        protected bool selected = false;
        protected DataBind dataBind = null;
        protected OptionButton optionButton;

        protected string caption = "";
        protected string valOff = "N";
        protected string valOn = "Y";
        protected string groupName = "";

        public OptionButtonWeb(OptionButton optionButton)
        {
            this.optionButton = optionButton;
            // Goes through the DataBind setter, so even an unbound button has a binding whose
            // change event is already wired to this instance.
            DataBind = DataBind.CreateNew();
            // Each button starts in a group of its own until GroupWith names another. The uid is
            // assigned after this, so GroupName falls back to it.
            groupName = optionButton.UniqueID;
        }

        public void GroupWith(string targetUID)
        {
            groupName = targetUID;
        }

        public string GroupName
        {
            // An empty group name, as when the constructor ran before a uid existed, falls back to
            // the button's current UniqueID.
            get { return string.IsNullOrEmpty(groupName) ? optionButton.UniqueID : groupName; }
            set { groupName = value; }
        }

        public DataBind DataBind
        {
            // Each assignment points the web binding at this button and subscribes ValueChanged to
            // its change event; the casts require the internal binding to be a DataBindWeb and
            // throw InvalidCastException otherwise.
            set
            {
                dataBind = value;
                ((DataBindWeb)dataBind.InternalDataBind).Item = optionButton;
                ((DataBindWeb)dataBind.InternalDataBind).ValueChangedEvent += ValueChanged;
            }
            get
            {
                return dataBind;
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;

                if (this.DataBind.DataBound)
                {
                    // Only bound buttons push their state out. The text written is ValOn or ValOff
                    // as they are at this moment, so changing them later does not rewrite the
                    // source.
                    optionButton.Form.UserDataSources[this.DataBind.Alias].Value = value ? ValOn : ValOff;
                }
            }
        }

        private void ValueChanged(string value)
        {
            // Incoming values only update the field and do not write to the data source, so a
            // change from the binding is not sent back. Any value other than ValOn, including an
            // empty string, means not selected.
            selected = (value == ValOn);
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
            set 
            {
                caption = value;
            }
            get
            {
                return caption;
            }
        }
    }
}
