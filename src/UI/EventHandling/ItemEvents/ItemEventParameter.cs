/*
 * Holds the values of item events, choose-from-list events and right clicks for handlers to read.
 * Item values reach the protected fields through the long constructors, which the web subclasses
 * forward unchanged. ChooseFromListSAPEventParameter reads every value from the host's
 * IChooseFromListEvent inside its base-constructor call and keeps that host object, so that
 * ActionSuccess can ask it directly. Every item property is virtual, so a subclass can answer from
 * another source without the fields being set. Right-click values have no fields: each is
 * abstract, as is removing a context-menu entry, and a subclass supplies them.
 */
namespace BelreLio.UI.EventHandling.ItemEvents
{
    using BelreLio.UI.Components;
    using BelreLio.UI.EventHandling.Global;

    using BoEventTypes = SAPbouiCOM.BoEventTypes;

    #region Item Event Parameter
    /// <summary>
    /// Values of an item event. The web forms hand them to the constructor; the SAP form overrides
    /// the properties and reads the host event.
    /// </summary>
    internal abstract class ItemEventParameter : EventParameter
    {
        #region Members
        /// <summary>
        /// These fields are protected so subclasses can fill them. After the short constructor they
        /// keep their defaults (0, null, false, and the enum's zero value), and the properties
        /// return those unless a subclass overrides them.
        /// </summary>
        protected int charPressed;
        protected string colUID;
        protected int formMode;
        protected int formTypeCount;
        protected string formType;
        protected string formUID;
        protected bool innerEvent;
        protected bool itemChanged;
        protected string itemUID;
        protected ItemEvent.ModifiersEnum modifiers;
        protected int popupIndicator;
        protected int row;
        #endregion

        #region Methods
        /// <summary>
        /// Sets only the event type and phase. It suits a subclass that overrides the properties it
        /// needs instead of passing values.
        /// </summary>
        public ItemEventParameter(BoEventTypes eventType, bool beforeAction)
            : base(eventType, beforeAction)
        {
        }

        public ItemEventParameter(BoEventTypes eventType, bool beforeAction, int charPressed, string colUID, int formMode, int formTypeCount, string formType, string formUID, bool innerEvent, bool itemChanged, string itemUID, ItemEvent.ModifiersEnum modifiers, int popupIndicator, int row)
            : base(eventType, beforeAction)
        {
            // Every value is stored exactly as given and nothing is checked, so a null UID or a
            // negative row comes back unchanged from its property.
            this.charPressed = charPressed;
            this.colUID = colUID;
            this.formMode = formMode;
            this.formTypeCount = formTypeCount;
            this.formType = formType;
            this.formUID = formUID;
            this.innerEvent = innerEvent;
            this.itemChanged = itemChanged;
            this.itemUID = itemUID;
            this.modifiers = modifiers;
            this.popupIndicator = popupIndicator;
            this.row = row;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The after phase only runs once the before phase let the action go on, so it is the
        /// successful one.
        /// </summary>
        public virtual bool ActionSuccess
        {
            // There is no field behind this, so a caller that passes values cannot set it.
            // BeforeAction true gives false, and false gives true.
            get { return !BeforeAction; }
        }
        public virtual int CharPressed
        {
            get { return charPressed; }
        }
        public virtual string ColUID
        {
            get { return colUID; }
        }
        public virtual int FormMode
        {
            get { return formMode; }
        }
        public virtual int FormTypeCount
        {
            get { return formTypeCount; }
        }
        public virtual string FormType
        {
            get { return formType; }
        }
        public virtual string FormUID
        {
            get { return formUID; }
        }
        public virtual bool InnerEvent
        {
            get { return innerEvent; }
        }
        public virtual bool ItemChanged
        {
            get { return itemChanged; }
        }
        public virtual string ItemUID
        {
            get { return itemUID; }
        }
        public virtual ItemEvent.ModifiersEnum Modifiers
        {
            get { return modifiers; }
        }
        public virtual int PopupIndicator
        {
            get { return popupIndicator; }
        }
        public virtual int Row
        {
            get { return row; }
        }
        #endregion
    }

    /// <summary>
    /// Item event raised by the framework for the web components.
    /// </summary>
    internal class ItemWebEventParameter : ItemEventParameter
    {
        /// <summary>
        /// Adds no behaviour. It only makes the abstract base constructible with caller-supplied
        /// values.
        /// </summary>
        public ItemWebEventParameter(BoEventTypes eventType, bool beforeAction, int charPressed, string colUID, int formMode, int formTypeCount, string formType, string formUID, bool innerEvent, bool itemChanged, string itemUID, ItemEvent.ModifiersEnum modifiers, int popupIndicator, int row)
            : base(eventType, beforeAction, charPressed, colUID, formMode, formTypeCount, formType, formUID, innerEvent, itemChanged, itemUID, modifiers, popupIndicator, row)
        {
        }
    }
    #endregion

    #region ChooseFromList Event Parameter
    /// <summary>
    /// Item event of type et_CHOOSE_FROM_LIST, with the list's id and the objects chosen in it.
    /// </summary>
    internal abstract class ChooseFromListEventParameter : ItemEventParameter
    {
        protected string chooseFromListUID;
        protected DataTable selectedObjects;

        /// <summary>
        /// The event type is fixed to et_CHOOSE_FROM_LIST, so callers pass only the phase.
        /// selectedObjects is stored as given, including null.
        /// </summary>
        public ChooseFromListEventParameter(string chooseFromListUID, DataTable selectedObjects, bool beforeAction, int charPressed, string colUID, int formMode, int formTypeCount, string formType, string formUID, bool innerEvent, bool itemChanged, string itemUID, ItemEvent.ModifiersEnum modifiers, int popupIndicator, int row)
            : base(BoEventTypes.et_CHOOSE_FROM_LIST, beforeAction, charPressed, colUID, formMode, formTypeCount, formType, formUID, innerEvent, itemChanged, itemUID, modifiers, popupIndicator, row)
        {
            this.chooseFromListUID = chooseFromListUID;
            this.selectedObjects = selectedObjects;
        }

        public string ChooseFromListUID
        {
            get { return chooseFromListUID; }
        }

        /// <summary>
        /// null while the list is about to open.
        /// </summary>
        public DataTable SelectedObjects
        {
            get { return selectedObjects; }
        }
    }

    /// <summary>
    /// Choose-from-list event raised by the framework for the web components.
    /// </summary>
    internal class ChooseFromListWebEventParameter : ChooseFromListEventParameter
    {
        /// <summary>
        /// Forwards everything to the base unchanged. The caller decides whether selectedObjects is
        /// null, as the base property's comment describes for the opening phase.
        /// </summary>
        public ChooseFromListWebEventParameter(string chooseFromListUID, DataTable selectedObjects, bool beforeAction, int charPressed, string colUID, int formMode, int formTypeCount, string formType, string formUID, bool innerEvent, bool itemChanged, string itemUID, ItemEvent.ModifiersEnum modifiers, int popupIndicator, int row)
            : base(chooseFromListUID, selectedObjects, beforeAction, charPressed, colUID, formMode, formTypeCount, formType, formUID, innerEvent, itemChanged, itemUID, modifiers, popupIndicator, row)
        {
        }
    }

    /// <summary>
    /// Takes the values of the host's choose-from-list event when it is built.
    /// </summary>
    internal class ChooseFromListSAPEventParameter : ChooseFromListEventParameter
    {
        /// <summary>
        /// Kept after construction only so that ActionSuccess can read the host's own flag rather
        /// than derive it from BeforeAction.
        /// </summary>
        protected SAPbouiCOM.IChooseFromListEvent pVal;

        /// <summary>
        /// pVal is dereferenced in the base-constructor call, so it must not be null. Each value is
        /// copied once, here, so a later change on the host shows only through ActionSuccess. A
        /// null SelectedObjects stays null instead of being passed to DataTable.GetFromSAPObject.
        /// FormTypeEx fills FormType, and Modifiers is cast to the framework's enum by its numeric
        /// value.
        /// </summary>
        public ChooseFromListSAPEventParameter(SAPbouiCOM.IChooseFromListEvent pVal)
            : base(pVal.ChooseFromListUID, pVal.SelectedObjects == null ? null : DataTable.GetFromSAPObject(pVal.SelectedObjects),
                   pVal.BeforeAction, pVal.CharPressed, pVal.ColUID, pVal.FormMode, pVal.FormTypeCount, pVal.FormTypeEx, pVal.FormUID,
                   pVal.InnerEvent, pVal.ItemChanged, pVal.ItemUID, (ItemEvent.ModifiersEnum)pVal.Modifiers, pVal.PopUpIndicator, pVal.Row)
        {
            this.pVal = pVal;
        }

        public override bool ActionSuccess
        {
            // Overrides the base rule, so an after-phase event whose host reports failure returns
            // false here.
            get { return this.pVal.ActionSuccess; }
        }
    }
    #endregion

    #region Right Click Event Parameter
    /// <summary>
    /// Values of a right click, read by RightClick.
    /// </summary>
    internal abstract class RightClickEventParameter : EventParameter
    {
        /// <summary>
        /// The base holds only the event type and phase. Every other right-click value comes from
        /// the abstract members below.
        /// </summary>
        public RightClickEventParameter(BoEventTypes eventType, bool beforeAction)
            : base(eventType, beforeAction)
        {
        }

        /// <summary>
        /// Drops the given menu entry from the context menu being opened.
        /// </summary>
        public abstract void RemoveFromContent(string menuUniqueId);
        /// <summary>
        /// Abstract here, unlike on ItemEventParameter, so each subclass decides how success is
        /// known.
        /// </summary>
        public abstract bool ActionSuccess { get; }
        public abstract string ColUID { get; }
        public abstract string ItemUID { get; }
        public abstract string FormUID { get; }
        public abstract int Row { get; }
    }
    #endregion
}
