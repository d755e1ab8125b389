/*
 * Adapts SAP Business One UI API event objects to the add-on's own event parameter types and
 * routes right-click events to registered handlers. The two parameter classes wrap a
 * ContextMenuInfo or an ItemEvent and read every property live from the wrapped object.
 * RightClickContainer pairs one right-click handler with the form, item, column and event type it
 * is bound to. RightClickEventBase subscribes its HandleEvent to the global right-click event,
 * builds lookup keys from each incoming event and runs the listeners stored under those keys. Its
 * DeRegister overloads remove listeners by key prefix when a form, item or column goes away.
 */
namespace BelreLio.UI.EventHandling.ItemEvents
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using SAPbouiCOM;

    using BelreLio.UI.EventHandling.Global;

    #region Right Click Container

    internal class RightClickSAPEventParameter : RightClickEventParameter
    {
        /// <summary>
        /// Kept so that each property and RemoveFromContent act on the live SAP object rather than
        /// on a copy taken at construction.
        /// </summary>
        protected ContextMenuInfo pVal;

        /// <summary>
        /// The base gets the fixed right-click event type and the incoming BeforeAction, so it
        /// always describes a right-click whatever the wrapped object carries.
        /// </summary>
        public RightClickSAPEventParameter(ContextMenuInfo pVal)
            : base(BoEventTypes.et_RIGHT_CLICK, pVal.BeforeAction)
        {
            this.pVal = pVal;
        }

        public override void RemoveFromContent(string menuUniqueId)
        {
            this.pVal.RemoveFromContent(menuUniqueId);
        }

        public override bool ActionSuccess
        {
            get
            {
                return this.pVal.ActionSuccess;
            }
        }

        public override bool BeforeAction
        {
            get
            {
                return this.pVal.BeforeAction;
            }
        }

        public override string ColUID
        {
            get
            {
                return this.pVal.ColUID;
            }
        }

        public override string ItemUID
        {
            get
            {
                return this.pVal.ItemUID;
            }
        }

        public override string FormUID
        {
            get
            {
                return this.pVal.FormUID;
            }
        }

        public override int Row
        {
            get
            {
                return this.pVal.Row;
            }
        }
    }
    #endregion

    #region Item Event Container

    internal class ItemSAPEventParameter : ItemEventParameter
    {
        protected SAPbouiCOM.ItemEvent pVal;

        /// <summary>
        /// Unlike the right-click wrapper, the event type comes from the wrapped ItemEvent, so one
        /// class serves every item event type.
        /// </summary>
        public ItemSAPEventParameter(SAPbouiCOM.ItemEvent pVal)
            : base(pVal.EventType, pVal.BeforeAction)
        {
            this.pVal = pVal;
        }

        public override bool ActionSuccess
        {
            get
            {
                return this.pVal.ActionSuccess;
            }
        }

        public override bool BeforeAction
        {
            get
            {
                return this.pVal.BeforeAction;
            }
        }

        public override int CharPressed
        {
            get
            {
                return this.pVal.CharPressed;
            }
        }

        public override string ColUID
        {
            get
            {
                return this.pVal.ColUID;
            }
        }

        public override int FormMode
        {
            get
            {
                return this.pVal.FormMode;
            }
        }

        public override int FormTypeCount
        {
            get
            {
                return this.pVal.FormTypeCount;
            }
        }

        public override string FormType
        {
            get
            {
                // Returns FormTypeEx, the string form type, rather than the SAP integer FormType
                // property.
                return this.pVal.FormTypeEx;
            }
        }

        public override string FormUID
        {
            get
            {
                return this.pVal.FormUID;
            }
        }

        public override bool InnerEvent
        {
            get
            {
                return this.pVal.InnerEvent;
            }
        }

        public override bool ItemChanged
        {
            get
            {
                return this.pVal.ItemChanged;
            }
        }

        public override string ItemUID
        {
            get
            {
                return this.pVal.ItemUID;
            }
        }

        public override ItemEvent.ModifiersEnum Modifiers
        {
            get
            {
                // Casts the SAP modifier value to the add-on's own enum, which relies on the two
                // enums sharing numeric values.
                return (ItemEvent.ModifiersEnum)this.pVal.Modifiers;
            }
        }

        public override int PopupIndicator
        {
            get
            {
                return this.pVal.PopUpIndicator;
            }
        }

        public override int Row
        {
            get
            {
                return this.pVal.Row;
            }
        }
    }

    #endregion

    #region Right Click Container

    internal class RightClickContainer : Container
    {
        #region internal fields

        protected string formUID = "";
        protected string itemUID = "";
        protected string colUID = "";
        protected int eventType;

        #endregion

        #region internal/ private event handlers

        // register for RightClick-event
        protected event RightClickEventHandler eventHandler;

        #endregion

        #region Constructors

        internal RightClickContainer(bool beforeAction, RightClickEventHandler del)
            : base("", beforeAction)
        {
            this.eventHandler = del;
            // Stored as an int so that ToString writes the numeric event type into the key.
            this.eventType = (int)BoEventTypes.et_RIGHT_CLICK;
        }

        #endregion

        #region internal/ private methods

        public override void Execute(Event e)
        {
            this.eventHandler((RightClick)e);
        }

        public override bool IsDelegateNull()
        {
            return this.eventHandler == null;
        }

        public override bool IsDelegateEqual(Container c)
        {
            // Delegate == compares target and method lists. The cast throws InvalidCastException
            // when c is not a RightClickContainer.
            return ((RightClickContainer)c).eventHandler == this.eventHandler;
        }

        #endregion

        #region public Properties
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

        public int EventType
        {
            get
            {
                return eventType;
            }
            set
            {
                eventType = value;
            }
        }
        #endregion

        public override string ToString()
        {
            // Joins FormUID, ItemUID, ColUID and EventType with "%_|ç". For example, "F1", "3", ""
            // and the right-click type give "F1%_|ç3%_|ç%_|ç" followed by the number, so an empty
            // column leaves two separators back to back.
            return this.FormUID + "%_|ç" +
                   this.ItemUID + "%_|ç" +
                   this.ColUID + "%_|ç" +
                   this.EventType;
        }
    }

    #endregion

    #region Base Class for Right Click Event

    /// <summary>
    /// RightClick-event-base containing and implementing all RightClick-Methods
    /// Defines also which Events are to be registered by beeing the first called in any chain. 
    /// This is the entrance point to the AddOn.
    /// </summary>
    internal class RightClickEventBase : EventBase
    {
        // Register for this event in the Global class
        public override void RegisterToGlobal()
        {
            // Each call adds one more subscription to the global event.
            BelreLio.Global.RightClickEvent += new BelreLio.Global.RightClickHandler(HandleEvent);
        }

        /// <summary>
        /// Deregister every reference of the form from the list
        /// </summary>
        /// <param name="formUniqueId">UniqueId of the form this event belongs to.</param>
        public void DeRegister(string formUniqueId)
        {
            // The keys are copied to an array first so that entries can be removed inside the
            // loop. Removing while enumerating the live key collection would invalidate that
            // enumeration.
            string[] s = new string[eventListeners.Keys.Count];
            eventListeners.Keys.CopyTo(s, 0);
            foreach (string key in s)
            {
                // The trailing Delimeter stops a prefix from matching a longer id. Deregistering
                // form "F1" does not remove keys for form "F10".
                if (key.StartsWith(formUniqueId + Delimeter))
                {
                    eventListeners.Remove(key);
                }
            }
        }

        public void DeRegister(string formUniqueId, string itemUniqueId)
        {
            string[] s = new string[eventListeners.Keys.Count];
            eventListeners.Keys.CopyTo(s, 0);
            foreach (string key in s)
            {
                // Matches only keys for this item on this form. The trailing Delimeter keeps item
                // "1" from also matching item "12".
                if (key.StartsWith(formUniqueId + Delimeter + itemUniqueId + Delimeter))
                {
                    eventListeners.Remove(key);
                }
            }
        }

        public void DeRegister(string formUniqueId, string itemUniqueId, string columnUniqueId)
        {
            string[] s = new string[eventListeners.Keys.Count];
            eventListeners.Keys.CopyTo(s, 0);
            foreach (string key in s)
            {
                // Narrowest overload: only listeners bound to this exact form, item and column are
                // removed.
                if (key.StartsWith(formUniqueId + Delimeter + itemUniqueId + Delimeter + columnUniqueId + Delimeter))
                {
                    eventListeners.Remove(key);
                }
            }
        }

        // RightClick Event-Entrance
        private void HandleEvent(ref ContextMenuInfo pVal, ref bool bubbleEvent)
        {
            // Two keys are tried: a column-level key and an item-level key. When ColUID is empty
            // the first key is the empty string. The second key puts the literal "%_|ç%_|ç"
            // between item and event type, the shape ToString gives a container with an empty
            // ColUID, so item-level listeners also fire for clicks on a column.
            string[] keys = new string[]
                {
                    pVal.ColUID == "" ? "" : pVal.FormUID + Delimeter + pVal.ItemUID + Delimeter + pVal.ColUID + Delimeter + (int)pVal.EventType,
                    pVal.FormUID + Delimeter + pVal.ItemUID + "%_|ç%_|ç" + (int)pVal.EventType
                };

            foreach (string key in keys)
            {
                if (eventListeners.ContainsKey(key))
                {
                    // The non-short-circuit & runs every matching key. bubbleEvent stays true only
                    // if it was true and each Execute returned true, so any listener returning
                    // false stops SAP from continuing the event.
                    bubbleEvent = bubbleEvent & Execute(key, new RightClickSAPEventParameter(pVal));
                }
            }
        }
    }
    #endregion
}
