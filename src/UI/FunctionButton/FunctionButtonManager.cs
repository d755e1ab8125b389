using System.Linq;
using BelreLio.UI;

namespace BelreLio.UI.FunctionButton
{
    internal class NamespaceDoc
    {
    }

    /// <summary>
    /// Describes a button attached to one form type, together with the handler that receives a
    /// FunctionButtonEvent. Add and Remove register it with the one manager returned by GetManager.
    /// </summary>
    public class FunctionButton
    {
        private string key;
        private string name;
        private string formType;
        private FunctionButtonDelegate functionEvent;
        private string picturePath;
        private bool noButton;
        private bool sideBar;
        private int position;

        public delegate void FunctionButtonDelegate(FunctionButtonEvent pVal);

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// Holds the user-facing name. The backing field is name, not a data value.
        /// </summary>
        public string Value
        {
            get { return name; }
            set { name = value; }
        }

        public string FormType
        {
            get { return formType; }
            set { formType = value; }
        }

        public FunctionButtonDelegate FunctionEvent
        {
            get { return functionEvent; }
            set { functionEvent = value; }
        }

        public string PicturePath
        {
            get { return picturePath; }
            set { picturePath = value; }
        }

        public bool NoButton
        {
            get { return noButton; }
            set { noButton = value; }
        }

        /// <summary>
        /// No constructor sets SideBar, so it stays false unless assigned through this property.
        /// </summary>
        public bool SideBar
        {
            get { return sideBar; }
            set { sideBar = value; }
        }

        /// <summary>
        /// Stays 0 when the constructor without a position argument is used.
        /// </summary>
        public int Position
        {
            get { return position; }
            set { position = value; }
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">The unique key associated with the FunctionButton. Typically created by the Reflection class at run-time.</param>
        /// <param name="value">A user-facing name that the function button will display</param>
        /// <param name="formType">The formtype to which the FunctionButton will be attached.</param>
        /// <param name="functionEvent">The event handler which will be called when the Function Button is pressed.</param>
        /// <param name="picturePath">The path to the desired picture</param>
        /// <param name="noButton">Prevent display of the FunctionButton, for menu items that should be handled via a keystroke, if any.</param>
        public FunctionButton(string key, string value, string formType, FunctionButtonDelegate functionEvent, string picturePath, bool noButton)
        {
            // Position and SideBar keep their default values of 0 and false here.
            this.Key = key;
            this.Value = value;
            this.FormType = formType;
            this.FunctionEvent = functionEvent;
            this.PicturePath = picturePath;
            this.NoButton = noButton;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">The unique key associated with the FunctionButton. Typically created by the Reflection class at run-time.</param>
        /// <param name="value">A user-facing name that the function button will display</param>
        /// <param name="formType">The formtype to which the FunctionButton will be attached.</param>
        /// <param name="functionEvent">The event handler which will be called when the Function Button is pressed.</param>
        /// <param name="picturePath">The path to the desired picture</param>
        /// <param name="noButton">Prevent display of the FunctionButton, for menu items that should be handled via a keystroke, if any.</param>
        /// <param name="position">The position of the FunctionButton</param>
        public FunctionButton(string key, string value, string formType, FunctionButtonDelegate functionEvent, string picturePath, bool noButton, int position)
        {
            this.Key = key;
            this.Value = value;
            this.FormType = formType;
            this.FunctionEvent = functionEvent;
            this.PicturePath = picturePath;
            this.NoButton = noButton;
            this.Position = position;
        }

        /// <summary>
        /// Called when a FunctionButton is created to add it to the FMB.
        /// </summary>
        public void Add()
        {
            // Creating the object does not register it. The button reaches the manager only once
            // Add is called.
            FunctionButtonManager.GetManager().AddItem(this);
        }

        /// <summary>
        /// Called when a FunctionButton is destroyed - removes it from the FMB.
        /// </summary>
        public void Remove()
        {
            // Registration is not undone automatically. Remove has to be called.
            FunctionButtonManager.GetManager().RemoveItem(this);
        }
    }
}
