/*
 * Base for menu events. It wraps a menu event parameter, exposes its UID and flags, and resolves
 * the source menu item once, in the constructor.
 */
using BelreLio.UI.Components;
using BelreLio.UI.EventHandling.Global;

namespace BelreLio.UI.EventHandling.MenuEvents
{
    #region EVENTS   

    public abstract class MenuEvent : Event
    {
        protected MenuItem eventSource;
        internal MenuEventParameter pVal;
        protected bool bubbleEvent = true;

        internal MenuEvent(MenuEventParameter pVal)
            : base(pVal)
        {
            this.pVal = pVal;
            // With a null or empty menu UID no lookup happens, and EventSource stays null.
            if (!string.IsNullOrEmpty(pVal.MenuUID))
            {
                eventSource = MenuItem.GetFromUID(pVal.MenuUID);
            }
        }

        public string UniqueId
        {
            get { return pVal.MenuUID; }
        }

        public bool InnerEvent
        {
            get { return pVal.InnerEvent; }
        }

        internal override bool BeforeAction
        {
            get { return pVal.BeforeAction; }
        }

        public MenuItem EventSource
        {
            get { return eventSource; }
        }
    }
    #endregion EVENTS


}
