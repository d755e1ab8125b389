namespace BelreLio.UI.EventHandling.ItemEvents
{
    /// <summary>
    /// Item event information.
    /// </summary>
    public abstract class ItemEvent : BelreLio.UI.EventHandling.Global.Event
    {
        /// <summary>
        /// List of modifiers.
        /// </summary>
        public enum ModifiersEnum : int
        {
            /// <summary>
            /// Each value is a distinct power of two, so combined keys don't overlap. SHIFT with
            /// CTRL arrives as 4608, which matches no single member.
            /// </summary>
            None = 0,
            SHIFT = 512,
            ALT = 2048,
            CTRL = 4096
        }

        #region Members
        protected BelreLio.UI.Components.ModeComponent eventSource;

        protected BelreLio.UI.Components.Form form;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the form mode.
        /// </summary>
        public int FormMode
        {
            get { return pVal.FormMode; }
        }

        /// <summary>
        /// Gets the number of open forms of the same type.
        /// </summary>
        public int FormTypeCount
        {
            get { return pVal.FormTypeCount; }
        }

        /// <summary>
        /// Gets the form type.
        /// </summary>
        public string FormTypeEx
        {
            get { return pVal.FormType; }
        }

        /// <summary>
        /// Gets the form identifier.
        /// </summary>
        public string FormUID
        {
            get { return pVal.FormUID; }
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        public string ItemUID
        {
            get { return pVal.ItemUID; }
        }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        public string UniqueId
        {
            // Falls back to FormUID when the event carries no item, so form-level events still get
            // an id.
            get { return (string.IsNullOrEmpty(pVal.ItemUID) ? pVal.FormUID : pVal.ItemUID); }
        }

        /// <summary>
        /// Gets the form where the event ocurred.
        /// </summary>
        public BelreLio.UI.Components.Form Form
        {
            get
            {
                // Looked up at most once and then cached. Stays null when FormUID is empty, before
                // FORM_LOAD, on FORM_UNLOAD, and after FORM_CLOSE.
                if (form == null && !string.IsNullOrEmpty(pVal.FormUID))
                    if (!(pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_LOAD))
                        if (pVal.EventType != SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD)
                            if (!(!pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_CLOSE))
                                form = BelreLio.UI.Components.Form.GetFormFromUID(pVal.FormUID);
                return form;
            }
        }

        /// <summary>
        /// Gets if the action was successful
        /// </summary>
        public bool ActionSuccess
        {
            get { return pVal.ActionSuccess; }
        }
        #endregion
        #region Internal Members
        #region Members
        /// <summary>
        /// The same parameter object that the base Event receives, shared with derived event
        /// classes.
        /// </summary>
        internal ItemEventParameter pVal;
        #endregion
        #region Properties
        internal override bool BeforeAction
        {
            get { return pVal.BeforeAction; }
        }
        #endregion
        #region Methods
        internal ItemEvent(ItemEventParameter eventParameter)
            : base(eventParameter)
        {
            pVal = eventParameter;
        }
        #endregion
        #endregion

        #region public properties

        /// <summary>
        /// Gets the original event emmiter of the event.
        /// </summary>
        public BelreLio.UI.Components.ModeComponent EventSource
        {
            get
            {
                // Same guards as Form. An empty ItemUID or "-1" makes the form itself the source;
                // otherwise the item is fetched from the form by ItemUID.
                if (eventSource == null && !string.IsNullOrEmpty(pVal.FormUID))
                    if (!(pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_LOAD))
                        if (pVal.EventType != SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD)
                            if (!(!pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_CLOSE))
                                if (!string.IsNullOrEmpty(pVal.ItemUID) && pVal.ItemUID != "-1")
                                    eventSource = Form.Items[pVal.ItemUID];
                                else
                                    eventSource = Form;
                return eventSource;
            }
        }

        #endregion
    }
}
