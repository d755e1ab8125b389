using BelreLio.UI.Components;
using BelreLio.UI.EventHandling.Global;

namespace BelreLio.UI.EventHandling.ItemEvents
{
    #region Form Data Event
    /// <summary>
    /// Raised when a form adds, updates, deletes or loads its record.
    /// </summary>
    public class FormData : Global.Event
    {
        internal EventParameter pVal;

        internal FormData(EventParameter pVal)
            : base(pVal)
        {
            this.pVal = pVal;
        }

        internal override bool BeforeAction
        {
            get { return pVal.BeforeAction; }
        }

        /// <summary>
        /// The data action; Form.FormDataType has the numbers of the host's form data event types.
        /// </summary>
        public Form.FormDataType FormDataEventType
        {
            get { return (Form.FormDataType)pVal.EventType; }
        }
    }

    /// <summary>
    /// Takes type and phase of the host's form data event.
    /// </summary>
    internal class FormDataSAPEventParameter : EventParameter
    {
        public FormDataSAPEventParameter(SAPbouiCOM.BusinessObjectInfo pVal)
            : base(pVal.EventType, pVal.BeforeAction)
        {
        }
    }
    #endregion

    #region FormData Container
    /// <summary>
    /// Holds a form data handler for one form and one data action, or all of them
    /// (Form.FormDataType.ALL).
    /// </summary>
    internal class FormDataContainer : Container
    {
        protected string formType = "";
        protected string formUID = "";
        protected Form.FormDataType formDataType;

        // register for FormData-event
        protected event FormDataEventHandler eventHandler;

        internal FormDataContainer(Form.FormDataType formDataType, bool beforeAction, FormDataEventHandler del)
            : base("", beforeAction)
        {
            this.formDataType = formDataType;
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((FormData)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((FormDataContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }

        public string FormType
        {
            get
            {
                return formType;
            }
            set
            {
                formType = value;
            }
        }

        public string FormUID
        {
            get
            {
                return formUID;
            }
            set
            {
                formUID = value;
            }
        }

        /// <summary>
        /// Key layout is FormType, FormUID, data action joined by "%_|ç".
        /// </summary>
        public override string ToString()
        {
            return this.FormType + "%_|ç" +
                   this.FormUID + "%_|ç" +
                   (int)this.formDataType;
        }
    }
    #endregion

    #region Base Class for Form Data Event
    /// <summary>
    /// Entrance of the host's form data events.
    /// </summary>
    internal class FormDataEventBase : EventBase
    {
        public override void RegisterToGlobal()
        {
            BelreLio.Global.FormDataEvent += new BelreLio.Global.FormDataEventHandler(this.HandleEvent);
        }

        /// <summary>
        /// Deletes every form data handler of the form.
        /// </summary>
        public void DeRegister(string formType, string formUniqueId)
        {
            string[] keys = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                if (key.StartsWith(formType + Delimeter + formUniqueId + Delimeter))
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        private void HandleEvent(ref SAPbouiCOM.BusinessObjectInfo pVal, ref bool bubbleEvent)
        {
            // Handlers of this data action run before those registered for all actions.
            string[] keys = { pVal.FormTypeEx + Delimeter + pVal.FormUID + Delimeter + (int)pVal.EventType,
                              pVal.FormTypeEx + Delimeter + pVal.FormUID + Delimeter + (int)Form.FormDataType.ALL };
            foreach (string key in keys)
            {
                if (eventListeners.ContainsKey(key))
                {
                    bubbleEvent &= this.Execute(key, new FormDataSAPEventParameter(pVal));
                }
            }
        }
    }
    #endregion
}
