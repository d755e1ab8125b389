/*
 * Holds one menu click handler for the menu events registry, tied to a menu uid and a before or
 * after flag passed to Container. Execute casts the event to MenuClick before calling the handler,
 * and IsDelegateEqual lets a registered handler be found again when it is removed.
 */
namespace BelreLio.UI.EventHandling.MenuEvents
{
    using MenuBase;
    using SAPbouiCOM;
    using BelreLio.UI.EventHandling.Global;
    using System;

    internal class MenuContainer : Container
    {
        protected event MenuEventHandler eventHandler;

        /// <summary>
        /// Neither constructor sets this, so EventType reads 0 until it is assigned.
        /// </summary>
        private SAPbouiCOM.BoEventTypes eventType;

        private string menuUID;

        internal MenuContainer(string uniqueId, bool beforeAction, MenuEventHandler del) : base("", beforeAction)
        {
            this.eventHandler = del;
            this.menuUID = uniqueId;
        }

        /// <summary>
        /// This form always registers the handler for the after pass.
        /// </summary>
        internal MenuContainer(string uniqueId, MenuEventHandler del) : base("", false)
        {
            this.eventHandler = del;
            this.menuUID = uniqueId;
        }

        public override void Execute(BelreLio.UI.EventHandling.Global.Event e)
        {
            this.eventHandler((MenuClick) e);
        }

        public override bool IsDelegateEqual(Container c)
        {
            // Delegate Equals matches the same method on the same target, so a newly created
            // lambda never equals one registered earlier.
            return ((MenuContainer) c).eventHandler.Equals(this.eventHandler);
        }

        public override bool IsDelegateNull()
        {
            return (this.eventHandler == null);
        }

        public override string ToString()
        {
            return (this.MenuUID + "%_|ç");
        }

        public string MenuUID
        {
            get
            {
                return this.menuUID;
            }
            set
            {
                this.menuUID = value;
            }
        }

        public int EventType
        {
            get
            {
                return (int) this.eventType;
            }
            set
            {
                this.eventType = (SAPbouiCOM.BoEventTypes) value;
            }
        }
    }
}
