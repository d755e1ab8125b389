namespace BelreLio.UI.EventHandling.ItemEvents
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using SAPbouiCOM;

    using FormModes = BelreLio.UI.Components.ModeComponent.FormModes;
    using BelreLio.UI.EventHandling.Global;

    using BoEventTypes = SAPbouiCOM.BoEventTypes;

    #region Item Event Container
    /// <summary>
    /// Container class for Item Events, fitting every Item Event. 
    /// It is supposed to fit every event that may address a spezified itme with the fields:
    /// FormType, FormUID, EvenType, ItemUID or an ColUID and the modeFilter.
    /// It contains the method Execute for exectution of all fields in the delegate 
    /// </summary>
    internal abstract class ItemContainer : Container
    {
        #region internal fields
        /// <summary>
        /// The fields start as "" so the key segments are never null. An empty segment still keeps
        /// its place in the key.
        /// </summary>
        protected string formType = "";
        protected string formUID = "";
        protected string itemUID = "";
        protected string colUID = "";
        /// <summary>
        /// Stored as the SAP enum but exposed as an int through EventType. This keeps the key
        /// numeric, like the (int)pVal.EventType used in the lookups.
        /// </summary>
        protected BoEventTypes eventType;
        protected FormModes formMode;
        #endregion

        /// <summary>
        /// FormMode goes through its property and eventType is set directly. The concrete container
        /// fixes the event type, and the ids are set afterwards.
        /// </summary>
        internal ItemContainer(FormModes formMode, BoEventTypes eventType, bool beforeAction)
            : base("", beforeAction)
        {
            this.FormMode = formMode;
            this.eventType = eventType;
        }

        /// <summary>
        /// Each subclass casts e to its own event wrapper, so e must match the container's event
        /// type.
        /// </summary>
        public abstract override void Execute(Event e);

        public abstract override bool IsDelegateNull();

        /// <summary>
        /// Implementations cast c to their own type, so c must be the same container type or the
        /// cast throws.
        /// </summary>
        public abstract override bool IsDelegateEqual(Container c);

        #region public Properties

        /// <summary>
        /// FormType of the form this event belongs to
        /// </summary>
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

        /// <summary>
        /// UniqueId of the form this event belongs to
        /// </summary>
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

        public string ItemUID
        {
            get
            {
                return itemUID;
            }
            set
            {
                itemUID = value;
            }
        }

        public string ColUID
        {
            get
            {
                return colUID;
            }
            set
            {
                colUID = value;
            }
        }

        /// <summary>
        /// Converts between int and BoEventTypes without range checks. Any int is accepted and kept
        /// as is.
        /// </summary>
        public int EventType
        {
            get
            {
                return (int)eventType;
            }
            set
            {
                eventType = (BoEventTypes)value;
            }
        }

        public FormModes FormMode
        {
            get
            {
                return formMode;
            }
            set
            {
                formMode = value;
            }
        }

        #endregion

        /// <summary>
        /// Key layout is FormType, FormUID, ItemUID, ColUID, EventType, FormMode joined by "%_|ç".
        /// Form type X with only item A set gives X%_|ç%_|çA%_|ç%_|ç&lt;event&gt;%_|ç&lt;mode&gt;.
        /// A separator inside an id would shift every later segment.
        /// </summary>
        public override string ToString()
        {
            return this.FormType + "%_|ç" +
                   this.FormUID + "%_|ç" +
                   this.ItemUID + "%_|ç" +
                   this.ColUID + "%_|ç" +
                   this.EventType + "%_|ç" +
                   (int)this.FormMode;
        }
    }

    #region ChooseFromList Container
    /// <summary>
    /// Contains all informations needed to bind a ChooseFromList-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class ChooseFromListContainer : ItemContainer
    {
        // register for ChooseFromList-event
        protected event ChooseFromListEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_CHOOSE_FROM_LIST. Execute expects a ChooseFromList event.
        /// </summary>
        internal ChooseFromListContainer(FormModes formMode,
                                         bool beforeAction,
                                         ChooseFromListEventHandler del)
            : base(formMode, BoEventTypes.et_CHOOSE_FROM_LIST, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((ChooseFromList)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            // Delegate Equals compares target and method. It is called on this container's
            // handler, so that handler must be non-null.
            return ((ChooseFromListContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region Click Container
    /// <summary>
    /// Contains all informations needed to bind a Click-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class ClickContainer : ItemContainer
    {
        protected event ClickEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_CLICK. Execute expects a Click event.
        /// </summary>
        internal ClickContainer(FormModes formMode,
                                bool beforeAction,
                                ClickEventHandler del)
            : base(formMode, BoEventTypes.et_CLICK, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((Click)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((ClickContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region Pick Container
    /// <summary>
    /// Contains all informations needed to bind a Pick-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class PickContainer : ItemContainer
    {
        // register for Pick-event
        protected event PickEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_PICKER_CLICKED, even though the wrapper type is named Pick. Execute expects
        /// a Pick event.
        /// </summary>
        internal PickContainer(FormModes formMode,
                               bool beforeAction,
                               PickEventHandler del)
            : base(formMode, BoEventTypes.et_PICKER_CLICKED, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((Pick)e);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((PickContainer)c).eventHandler.Equals(this.eventHandler);
        }
    }
    #endregion

    #region Combo Container
    /// <summary>
    /// Contains all informations needed to bind a Combo-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class ComboSelectContainer : ItemContainer
    {
        // register for Combo-event

        protected event ComboSelectEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_COMBO_SELECT. Execute casts to ComboSelected, not ComboSelect.
        /// </summary>
        internal ComboSelectContainer(FormModes formMode,
                                      bool beforeAction,
                                      ComboSelectEventHandler del)
            : base(formMode, BoEventTypes.et_COMBO_SELECT, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((ComboSelected)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((ComboSelectContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region Datasource Container
    /// <summary>
    /// Contains all informations needed to bind a DatasourceLoad-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class DatasourceLoadContainer : ItemContainer
    {
        // register for DatasourceLoad-event
        protected event DatasourceLoadEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_DATASOURCE_LOAD. Execute expects a DatasourceLoad event.
        /// </summary>
        internal DatasourceLoadContainer(FormModes formMode,
                                         bool beforeAction,
                                         DatasourceLoadEventHandler del)
            : base(formMode, BoEventTypes.et_DATASOURCE_LOAD, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((DatasourceLoad)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((DatasourceLoadContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region Double Click Container
    /// <summary>
    /// Contains all informations needed to bind a DoubleClick-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class DoubleClickContainer : ItemContainer
    {
        // register for DoubleClick-event
        protected event DoubleClickEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_DOUBLE_CLICK. Execute expects a DoubleClick event.
        /// </summary>
        internal DoubleClickContainer(FormModes formMode,
                                      bool beforeAction,
                                      DoubleClickEventHandler del)
            : base(formMode, BoEventTypes.et_DOUBLE_CLICK, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((DoubleClick)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((DoubleClickContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region FormActive Container
    /// <summary>
    /// Contains all informations needed to bind a FormActive-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class FormActiveContainer : ItemContainer
    {
        // register for FormActive-event
        protected event FormActiveEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_FORM_ACTIVATE. Execute casts to FormActivate, not FormActive.
        /// </summary>
        internal FormActiveContainer(FormModes formMode,
                                     bool beforeAction,
                                     FormActiveEventHandler del)
            : base(formMode, BoEventTypes.et_FORM_ACTIVATE, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((FormActivate)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((FormActiveContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region FormClose Container
    /// <summary>
    /// Contains all informations needed to bind a FormClose-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class FormCloseContainer : ItemContainer
    {
        // register for FormClose-event
        protected event FormCloseEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_FORM_CLOSE. Execute expects a FormClose event.
        /// </summary>
        internal FormCloseContainer(FormModes formMode,
                                    bool beforeAction,
                                    FormCloseEventHandler del)
            : base(formMode, BoEventTypes.et_FORM_CLOSE, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((FormClose)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((FormCloseContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region FormDeactivate Container
    /// <summary>
    /// Contains all informations needed to bind a FormDeactivate-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class FormDeactivateContainer : ItemContainer
    {
        // register for FormDeactivate-event
        protected event FormDeactivateEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_FORM_DEACTIVATE. Execute expects a FormDeactivate event.
        /// </summary>
        internal FormDeactivateContainer(FormModes formMode,
                                         bool beforeAction,
                                         FormDeactivateEventHandler del)
            : base(formMode, BoEventTypes.et_FORM_DEACTIVATE, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((FormDeactivate)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((FormDeactivateContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region FormKeyDown Container
    /// <summary>
    /// Contains all informations needed to bind a FormKeyDown-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class FormKeyDownContainer : ItemContainer
    {
        // register for FormKeyDown-event

        protected event FormKeyDownEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_FORM_KEY_DOWN. Execute expects a FormKeyDown event.
        /// </summary>
        internal FormKeyDownContainer(FormModes formMode,
                                      bool beforeAction,
                                      FormKeyDownEventHandler del)
            : base(formMode, BoEventTypes.et_FORM_KEY_DOWN, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((FormKeyDown)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((FormKeyDownContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region FormLoad Container
    /// <summary>
    /// Contains all informations needed to bind a FormLoad-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class FormLoadContainer : ItemContainer
    {
        // register for FormLoad-event
        protected event FormLoadEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_FORM_LOAD. Execute expects a FormLoad event.
        /// </summary>
        internal FormLoadContainer(FormModes formMode,
                                   bool beforeAction,
                                   FormLoadEventHandler del)
            : base(formMode, BoEventTypes.et_FORM_LOAD, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((FormLoad)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((FormLoadContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region FormMenuHighlight Container
    /// <summary>
    /// Contains all informations needed to bind a FormMenuHighlight-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class FormMenuHighlightContainer : ItemContainer
    {
        // register for FormMenuHighlight-event
        protected event FormMenuHighlightEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_FORM_MENU_HILIGHT, spelled as in the SAP enum. Execute expects a
        /// FormMenuHighlight event.
        /// </summary>
        internal FormMenuHighlightContainer(FormModes formMode,
                                            bool beforeAction,
                                            FormMenuHighlightEventHandler del)
            : base(formMode, BoEventTypes.et_FORM_MENU_HILIGHT, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((FormMenuHighlight)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((FormMenuHighlightContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion

    #region FormResize Container
    /// <summary>
    /// Contains all informations needed to bind a FormResize-event to it's chainmethod.
    /// Whereby the last element of the chain holds the called method
    /// </summary>
    internal class FormResizeContainer : ItemContainer
    {
        // register for FormResize-event
        protected event FormResizeEventHandler eventHandler;

        /// <summary>
        /// Pinned to et_FORM_RESIZE. Execute expects a FormResize event.
        /// </summary>
        internal FormResizeContainer(FormModes formMode,
                                     bool beforeAction,
                                     FormResizeEventHandler del)
            : base(formMode, BoEventTypes.et_FORM_RESIZE, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Event e)
        {
            this.eventHandler((FormResize)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((FormResizeContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }
    }
    #endregion
    #endregion
}
