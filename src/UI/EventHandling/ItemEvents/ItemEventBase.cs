/*
 * Routes SAP Business One item events to registered handlers. Each container binds one handler
 * delegate to one item event type, a form mode and a before-action flag, and casts the generic
 * event to its typed form before calling the handler. ItemEventBase subscribes to the global item
 * event and builds lookup keys from form type, form UID, item UID, column UID, event type and form
 * mode. It executes every listener list found under those keys and ANDs their results into
 * bubbleEvent. The DeRegister overloads remove listener lists, or single containers, whose keys
 * begin with a given prefix.
 */
using System;
using SAPbouiCOM;
using BelreLio.UI.Components;
using BelreLio.UI.EventHandling.Global;
using BelreLio.UI.EventHandling.MenuEvents;

namespace BelreLio.UI.EventHandling.ItemEvents
{
    #region SubClasses(Containers)

    /// <summary>
    /// Holds a single form-unload handler; the base constructor receives et_FORM_UNLOAD, so the
    /// container is keyed to that event type together with the given form mode and before-action
    /// flag.
    /// </summary>
    internal class FormUnloadContainer : ItemContainer
    {
        /// <summary>
        /// Only the delegate passed to the constructor is stored, and assignment replaces rather
        /// than adds, so the container invokes one handler.
        /// </summary>
        protected event FormUnloadEventHandler eventHandler;

        internal FormUnloadContainer(Components.ModeComponent.FormModes formMode, bool beforeAction, FormUnloadEventHandler del)
            : base(formMode, BoEventTypes.et_FORM_UNLOAD, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Global.Event e)
        {
            // The event must be a FormUnload, otherwise the cast throws InvalidCastException; a
            // null handler throws NullReferenceException, which IsDelegateNull lets callers check
            // beforehand.
            eventHandler((FormUnload)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            // c must be a FormUnloadContainer or the cast throws; delegate Equals compares target
            // object and method, so two containers wrapping the same method on the same instance
            // count as equal even if created separately.
            return ((FormUnloadContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return eventHandler == null;
        }
    }

    /// <summary>
    /// Same pattern as FormUnloadContainer, bound to et_GOT_FOCUS and casting events to GotFocus.
    /// </summary>
    internal class GotFocusContainer : ItemContainer
    {
        protected event GotFocusEventHandler eventHandler;

        internal GotFocusContainer(Components.ModeComponent.FormModes formMode, bool beforeAction, GotFocusEventHandler del)
            : base(formMode, BoEventTypes.et_GOT_FOCUS, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Global.Event e)
        {
            eventHandler((GotFocus)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((GotFocusContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return eventHandler == null;
        }
    }

    /// <summary>
    /// Bound to et_ITEM_PRESSED; Execute casts to ItemPressed, and IsDelegateEqual requires the
    /// other container to be an ItemPressedContainer.
    /// </summary>
    internal class ItemPressedContainer : ItemContainer
    {
        protected event ItemPressedEventHandler eventHandler;

        internal ItemPressedContainer(Components.ModeComponent.FormModes formMode, bool beforeAction, ItemPressedEventHandler del)
            : base(formMode, BoEventTypes.et_ITEM_PRESSED, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Global.Event e)
        {
            eventHandler((ItemPressed)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((ItemPressedContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return eventHandler == null;
        }
    }

    /// <summary>
    /// Bound to et_KEY_DOWN; handlers receive the event cast to KeyDown.
    /// </summary>
    internal class KeyDownContainer : ItemContainer
    {
        protected event KeyDownEventHandler eventHandler;

        internal KeyDownContainer(Components.ModeComponent.FormModes formMode, bool beforeAction, KeyDownEventHandler del)
            : base(formMode, BoEventTypes.et_KEY_DOWN, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Global.Event e)
        {
            eventHandler((KeyDown)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((KeyDownContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return eventHandler == null;
        }
    }

    /// <summary>
    /// Bound to et_LOST_FOCUS; handlers receive the event cast to LostFocus.
    /// </summary>
    internal class LostFocusContainer : ItemContainer
    {
        protected event LostFocusEventHandler eventHandler;

        internal LostFocusContainer(Components.ModeComponent.FormModes formMode, bool beforeAction, LostFocusEventHandler del)
            : base(formMode, BoEventTypes.et_LOST_FOCUS, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Global.Event e)
        {
            eventHandler((LostFocus)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((LostFocusContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return eventHandler == null;
        }
    }

    /// <summary>
    /// Bound to et_MATRIX_COLLAPSE_PRESSED; handlers receive the event cast to CollapsePressed.
    /// </summary>
    internal class CollapsePressedContainer : ItemContainer
    {
        protected event CollapsePressedEventHandler eventHandler;

        internal CollapsePressedContainer(Components.ModeComponent.FormModes formMode, bool beforeAction, CollapsePressedEventHandler del)
            : base(formMode, BoEventTypes.et_MATRIX_COLLAPSE_PRESSED, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Global.Event e)
        {
            eventHandler((CollapsePressed)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((CollapsePressedContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return eventHandler == null;
        }
    }

    /// <summary>
    /// Bound to et_MATRIX_LINK_PRESSED; handlers receive the event cast to LinkPressed.
    /// </summary>
    internal class LinkPressedContainer : ItemContainer
    {
        protected event LinkPressedEventHandler eventHandler;

        internal LinkPressedContainer(Components.ModeComponent.FormModes formMode, bool beforeAction, LinkPressedEventHandler del)
            : base(formMode, BoEventTypes.et_MATRIX_LINK_PRESSED, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Global.Event e)
        {
            eventHandler((LinkPressed)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((LinkPressedContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return eventHandler == null;
        }
    }

    /// <summary>
    /// Bound to et_MATRIX_LOAD; handlers receive the event cast to MatrixLoad.
    /// </summary>
    internal class MatrixLoadContainer : ItemContainer
    {
        protected event MatrixLoadEventHandler eventHandler;

        internal MatrixLoadContainer(Components.ModeComponent.FormModes formMode, bool beforeAction, MatrixLoadEventHandler del)
            : base(formMode, BoEventTypes.et_MATRIX_LOAD, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Global.Event e)
        {
            eventHandler((MatrixLoad)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((MatrixLoadContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return eventHandler == null;
        }
    }

    /// <summary>
    /// Bound to et_VALIDATE; handlers receive the event cast to Validate.
    /// </summary>
    internal class ValidateContainer : ItemContainer
    {
        protected event ValidateEventHandler eventHandler;

        internal ValidateContainer(Components.ModeComponent.FormModes formMode, bool beforeAction, ValidateEventHandler del)
            : base(formMode, BoEventTypes.et_VALIDATE, beforeAction)
        {
            this.eventHandler = del;
        }

        public override void Execute(Global.Event e)
        {
            eventHandler((Validate)e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            return ((ValidateContainer)c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return eventHandler == null;
        }
    }

    #endregion

    #region SubClasses(EventBase)

    /// <summary>
    /// Keeps item-event listener lists in the inherited eventListeners, keyed by strings whose
    /// segments are joined with Delimeter. It dispatches both SAP-raised and internally simulated
    /// item events to them.
    /// </summary>
    internal class ItemEventBase : EventBase
    {
        #region IEvent Members

        public override void RegisterToGlobal()
        {
            // Each call adds one more subscription, so two calls mean every item event is
            // dispatched twice.
            BelreLio.Global.ItemEvent += new BelreLio.Global.ItemEventHandler(this.HandleEvent);
        }

        #endregion

        #region For Public Event Registration

        /// <summary>
        /// Deletes all the Events that is Related to the given FormType
        /// </summary>
        /// <param name="formType">.</param>
        public void DeRegister(string formType)
        {
            // Keys are copied into an array first so entries can be removed inside the loop
            // without changing the collection being enumerated.
            string[] keys = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                // Appending Delimeter to the prefix keeps form type 13 from matching keys of form
                // type 133, since the character after 13 must be the delimiter.
                if (key.StartsWith(formType + Delimeter))
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        /// <summary>
        /// Removes the Given Container from all the Events that have that particular FormType
        /// </summary>
        /// <param name="formType">Type of the Form</param>
        /// <param name="c">Container</param>
        public void DeRegister(string formType, Container c)
        {
            string[] keys = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                // The && chain calls DeleteContainer only on matching keys. The whole entry is
                // dropped only when the container was actually removed and the list is left empty;
                // for example, a key holding two containers keeps its entry with one left after c
                // is deleted.
                if (key.StartsWith(formType + Delimeter) && eventListeners[key].DeleteContainer(c) && eventListeners[key].Count == 0)
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        /// <summary>
        /// Deletes all the Eventlisterners for a given Form Type and Form Unique ID
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="formUniqueId"></param>
        public void DeRegister(string formType, string formUniqueId)
        {
            string[] keys = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                // Both form type and form UID, each followed by Delimeter, must start the key, so
                // only lists registered under that exact form type and form UID are removed.
                if (key.StartsWith(formType + Delimeter + formUniqueId + Delimeter))
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        /// <summary>
        /// Removes the Given Container from all the Events that have that Particlular Form Type and Form Unique ID
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="formUniqueId"></param>
        /// <param name="c"></param>
        public void DeRegister(string formType, string formUniqueId, Container c)
        {
            string[] keys = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                // Same rule as the form-type overload with a container: c is removed from each
                // matching list, and the key disappears only once its list is empty.
                if (key.StartsWith(formType + Delimeter + formUniqueId + Delimeter) && eventListeners[key].DeleteContainer(c) && eventListeners[key].Count == 0)
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        /// <summary>
        /// Deletes all the Eventlisterners for a given Form Type, Form Unique ID and Item Unique ID
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="formUniqueId"></param>
        /// <param name="itemUniqueId"></param>
        public void DeRegister(string formType, string formUniqueId, string itemUniqueId)
        {
            string[] keys = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                // Narrows the prefix to form type, form UID and item UID, each followed by
                // Delimeter.
                if (key.StartsWith(formType + Delimeter + formUniqueId + Delimeter + itemUniqueId + Delimeter))
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        /// <summary>
        /// Removes the Given Container from all the Events that have that Particlular Form Type, Form Unique ID, and Item Unique ID
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="formUniqueId"></param>
        /// <param name="itemUniqueId"></param>
        /// <param name="c"></param>
        public void DeRegister(string formType, string formUniqueId, string itemUniqueId, Container c)
        {
            string[] keys = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                // Removes c from every list under that item prefix, deleting only keys left with
                // no containers.
                if (key.StartsWith(formType + Delimeter + formUniqueId + Delimeter + itemUniqueId + Delimeter) && eventListeners[key].DeleteContainer(c) && eventListeners[key].Count == 0)
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        /// <summary>
        /// Deletes all the Eventlisterners for a given Form Type, Form Unique ID, Item Unique ID, and Column Unique ID
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="formUniqueId"></param>
        /// <param name="itemUniqueId"></param>
        /// <param name="columnUniqueId"></param>
        public void DeRegister(string formType, string formUniqueId, string itemUniqueId, string columnUniqueId)
        {
            string[] keys = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                // This is the most specific prefix: all four identifiers must match, so only that
                // column's listener lists are removed.
                if (key.StartsWith(formType + Delimeter + formUniqueId + Delimeter + itemUniqueId + Delimeter + columnUniqueId + Delimeter))
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        /// <summary>
        /// Removes the Given Container from all the Events that have that Particlular Form Type, Form Unique ID, Item Unique ID, and Column Unique ID
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="formUniqueId"></param>
        /// <param name="itemUniqueId"></param>
        /// <param name="columnUniqueId"></param>
        /// <param name="c"></param>
        public void DeRegister(string formType, string formUniqueId, string itemUniqueId, string columnUniqueId, Container c)
        {
            string[] keys = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                // Column-level counterpart of the container overloads; other handlers on the same
                // column stay registered.
                if (key.StartsWith(formType + Delimeter + formUniqueId + Delimeter + itemUniqueId + Delimeter + columnUniqueId + Delimeter) && eventListeners[key].DeleteContainer(c) && eventListeners[key].Count == 0)
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        #endregion

        #region To Handle Event

        internal bool HandleEvent(string formType, string formUID, string itemUID, string colUID, int rowIndex, BoEventTypes eventType, bool itemChanged, Components.ModeComponent.FormModes formMode)
        {
            // Runs a simulated event with innerEvent set to false.
            return this.HandleEvent(formType, formUID, itemUID, colUID, rowIndex, eventType, itemChanged, formMode, false);
        }

        internal bool HandleEvent(string formType, string formUID, string itemUID, string colUID, int rowIndex, BoEventTypes eventType, bool itemChanged, Components.ModeComponent.FormModes formMode, bool innerEvent)
        {
            // Starts true and is only ANDed afterward, so any executed listener list returning
            // false makes the whole result false, and nothing turns it back to true.
            bool bubbleEvent = true;
            string key;

            // Candidate keys run from most to least specific: column with all modes, item with all
            // modes, column with the current mode, item with the current mode, then form type,
            // then no form type, each with all modes before the current mode. Wider keys put a
            // fixed literal where narrower keys carry the skipped identifiers. When colUID or
            // formType is empty, the matching entries become empty strings, which are looked up
            // like any other key.
            string[] keys = {(colUID == "") ? "" : formType + Delimeter + formUID + Delimeter + itemUID + Delimeter + colUID + Delimeter + (int)eventType + Delimeter + (int)Components.ModeComponent.FormModes.ALL //Most Specific
                                , formType + Delimeter + formUID + Delimeter + itemUID +  "%_|ç%_|ç"+ (int)eventType + Delimeter + (int)Components.ModeComponent.FormModes.ALL
                                , colUID == "" ? "" : formType + Delimeter + formUID + Delimeter + itemUID + Delimeter + colUID + Delimeter + (int)eventType + Delimeter + (int)formMode
                                , formType + Delimeter + formUID + Delimeter + itemUID+ "%_|ç%_|ç"+  (int)eventType + Delimeter + (int)formMode
                                , formType == "" ? "" : formType+ "%_|ç%_|ç%_|ç%_|ç"+ (int)eventType + Delimeter + (int)Components.ModeComponent.FormModes.ALL
                                , formType == "" ? "" : formType+ "%_|ç%_|ç%_|ç%_|ç"+ (int)eventType + Delimeter +  (int)formMode
                                , "%_|ç%_|ç%_|ç%_|ç"+ (int)eventType + Delimeter + (int)Components.ModeComponent.FormModes.ALL
                                , "%_|ç%_|ç%_|ç%_|ç"+ (int)eventType + Delimeter + (int)formMode
                            };

            // Every key is checked rather than stopping at the first hit, so listeners registered
            // at several levels all run for one event, in the order above.
            for (int i = 0; i < keys.Length; i++)
            {
                key = keys[i];
                if (eventListeners.ContainsKey(key))
                {
                    // Choose-from-list events need a ChooseFromListWebEventParameter; every other
                    // type gets an ItemWebEventParameter built from the same identifiers, with
                    // ModifiersEnum.None and zero for the remaining numeric arguments.
                    if (eventType == BoEventTypes.et_CHOOSE_FROM_LIST)
                    {
                        // The before-action pass runs first, with the third argument true, and its
                        // result is folded into bubbleEvent.
                        bubbleEvent &= this.Execute(key, new ChooseFromListWebEventParameter("",null,true ,0,colUID,(int)formMode,0,formType,formUID,innerEvent,itemChanged,itemUID,ItemEvent.ModifiersEnum.None,0,rowIndex));
                        // The after-action pass runs only if bubbleEvent is still true, which
                        // depends on every earlier key as well. The key must also still be present
                        // after the before pass, since a handler may have deregistered it.
                        if (bubbleEvent && eventListeners.ContainsKey(key))
                        {
                            this.Execute(key, new ChooseFromListWebEventParameter("",null,false ,0,colUID,(int)formMode,0,formType,formUID,innerEvent,itemChanged,itemUID,ItemEvent.ModifiersEnum.None,0,rowIndex));
                        }
                    }
                    else
                    {
                        // Same before-then-after sequence for other event types; true here marks
                        // the before-action call.
                        bubbleEvent &= this.Execute(key, new ItemWebEventParameter( eventType, true, 0, colUID, (int)formMode, 0, formType, formUID, innerEvent, itemChanged, itemUID,ItemEvent.ModifiersEnum.None,0,rowIndex));
                        if (bubbleEvent && eventListeners.ContainsKey(key))
                        {
                            this.Execute(key, new ItemWebEventParameter(  eventType, false, 0, colUID, (int)formMode, 0, formType, formUID, innerEvent, itemChanged, itemUID,ItemEvent.ModifiersEnum.None,0,rowIndex));
                        }
                    }
                }
            }
            // After-action results are discarded, so only before-action results decide the
            // returned value.
            return bubbleEvent;
        }

        /// <summary>
        /// The signature matches the global ItemEventHandler used in RegisterToGlobal. SAP supplies
        /// pVal, and bubbleEvent is passed by reference so the ANDed result reaches the caller.
        /// </summary>
        private void HandleEvent(string formUID, ref SAPbouiCOM.ItemEvent pVal, ref bool bubbleEvent)
        {
            string colId = pVal.ColUID;
            string formType = pVal.FormTypeEx;
            string itemId = pVal.ItemUID;
            int itemEventType = (int)pVal.EventType;
            int formMode = pVal.FormMode;
            // isItemEvent is true when the event has no column UID, which blanks the two
            // column-level keys.
            bool isItemEvent = colId == "";
            // isFormEvent is true when the form type is empty, which blanks the two form-type
            // keys.
            bool isFormEvent = formType == "";

            // These are the same eight key shapes as the simulated path, but for the current mode
            // the item key comes before the column key. The current form mode is appended as the
            // raw int from pVal.
            string[] keys = { isItemEvent ? "" : formType + Delimeter + formUID + Delimeter + itemId + Delimeter + colId + Delimeter + itemEventType + Delimeter + (int)Components.ModeComponent.FormModes.ALL //Most Specific
                                , formType + Delimeter + formUID + Delimeter + itemId + "%_|ç%_|ç" +  itemEventType + Delimeter + (int)Components.ModeComponent.FormModes.ALL
                                , formType + Delimeter + formUID + Delimeter + itemId  + "%_|ç%_|ç"+ itemEventType + Delimeter + formMode
                                , isItemEvent ? "" : formType + Delimeter + formUID + Delimeter + itemId + Delimeter + colId + Delimeter + itemEventType + Delimeter + formMode
                                , isFormEvent ? "" : formType + "%_|ç%_|ç%_|ç%_|ç" + itemEventType + Delimeter + (int)Components.ModeComponent.FormModes.ALL
                                , isFormEvent ? "" : formType + "%_|ç%_|ç%_|ç%_|ç" + itemEventType + Delimeter +  formMode
                                , "%_|ç%_|ç%_|ç%_|ç" + itemEventType + Delimeter + (int)Components.ModeComponent.FormModes.ALL
                                , "%_|ç%_|ç%_|ç%_|ç" + itemEventType + Delimeter + formMode
                            };
            int i = 0;
            foreach (string key in keys)
            {
                // As in the simulated path, every key is tried, so handlers at each level run.
                // pVal is wrapped and executed once per matching key, since it already carries its
                // own before-action flag.
                if (eventListeners.ContainsKey(key))
                {
                    if (itemEventType == (int)BoEventTypes.et_CHOOSE_FROM_LIST)
                    {
                        // For this event type pVal must also implement IChooseFromListEvent,
                        // otherwise the cast throws.
                        bubbleEvent &= this.Execute(key, new ChooseFromListSAPEventParameter((IChooseFromListEvent)pVal));
                    }
                    else
                    {
                        // A listener returning false clears the caller's bubbleEvent, and a value
                        // already false stays false.
                        bubbleEvent &= this.Execute(key, new ItemSAPEventParameter(pVal));
                    }
                }
                i++;
            }
        }
        #endregion
    }

    #endregion
}
