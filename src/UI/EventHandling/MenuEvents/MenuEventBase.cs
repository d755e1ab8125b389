/*
 * Dispatches menu clicks from two sources to listener lists keyed by menu uid plus Delimeter. The
 * SAP path receives one callback per pass from BelreLio.Global.MenuEvent, while the Web path,
 * HandleEvent(string), runs both passes itself. Both DeRegister forms copy the keys to an array
 * first, so entries can be removed during the loop.
 */
namespace BelreLio.UI.EventHandling.MenuEvents
{
    using MenuBase;
    using BelreLio.UI.EventHandling.Global;
    using System;

    internal class MenuEventBase : BelreLio.UI.EventHandling.Global.EventBase
    {
        public override void RegisterToGlobal()
        {
            // The delegate binds whichever HandleEvent overload matches its signature.
            BelreLio.Global.MenuEvent += new BelreLio.Global.MenuEventHandler(this.HandleEvent);
        }

        public void DeRegister(string uniqueId)
        {
            string[] array = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(array, 0);
            foreach (string str in array)
            {
                if (str.StartsWith(uniqueId + Delimeter))
                {
                    this.eventListeners.Remove(str);
                }
            }
        }

        public void DeRegister(BelreLio.UI.EventHandling.Global.Container c)
        {
            string[] array = new string[this.eventListeners.Keys.Count];
            this.eventListeners.Keys.CopyTo(array, 0);
            foreach (string key in array)
            {
                // A list left empty is dropped, so ContainsKey keeps meaning that live listeners
                // exist.
                if (this.eventListeners[key].DeleteContainer(c) && (this.eventListeners[key].Count == 0))
                {
                    this.eventListeners.Remove(key);
                }
            }
        }

        internal bool HandleEvent(string menuUniqueId)
        {
            bool bubbleEvent = true;
            string str = menuUniqueId + Delimeter;
            if (this.eventListeners.ContainsKey(str))
            {
                bubbleEvent &= this.Execute(str, new MenuWebEventParameter(true, false, menuUniqueId));
                // Rechecked because a before handler may have removed this menu's listeners. The
                // result of the after pass is not used.
                if (bubbleEvent && this.eventListeners.ContainsKey(str))
                {
                    this.Execute(str, new MenuWebEventParameter(false, false, menuUniqueId));
                }
            }
            return bubbleEvent;
        }

        private void HandleEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool bubbleEvent)
        {
            string key = pVal.MenuUID + Delimeter;
            if (this.eventListeners.ContainsKey(key))
            {
                // The before or after pass comes from pVal.BeforeAction through
                // MenuSAPEventParameter. The &= lets a false result clear bubbleEvent, but never
                // set it back to true.
                bubbleEvent &= this.Execute(key, new MenuSAPEventParameter(pVal));
            }
        }
    }
}
