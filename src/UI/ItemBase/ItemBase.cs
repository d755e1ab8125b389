/*
 * Keeps one shared holder for the item, right-click and form-data event handler objects, built on
 * the first read of Instance. The constructor always creates all three handlers. Only when
 * Global.View is SAP does it also take the application from the B1 connector and register each
 * handler globally. The three properties hand those handler objects to callers.
 */
using System;
using BelreLio.Messaging;

namespace BelreLio.UI.ItemBase
{
    internal class ItemBase
    {
        private static ItemBase instance = null;
        private SAPbouiCOM.Application app;

        private EventHandling.ItemEvents.ItemEventBase itemEventHandler;
        private EventHandling.ItemEvents.RightClickEventBase rightClickEventHandler;
        private EventHandling.ItemEvents.FormDataEventBase formDataEventHandler;

        private ItemBase()
        {
            try
            {
                // Outside the SAP view no connector is used, so the handlers exist but are never
                // registered.
                if (Global.View == Global.ViewState.SAP)
                {
                    // If this throws B1ConnectionError, the catch below runs and all three handler
                    // fields stay null, so the properties return null.
                    B1Connector c = B1Connector.GetB1Connector();
                    app = c.Application;
                    itemEventHandler = new EventHandling.ItemEvents.ItemEventBase();
                    itemEventHandler.RegisterToGlobal();
                    rightClickEventHandler = new EventHandling.ItemEvents.RightClickEventBase();
                    rightClickEventHandler.RegisterToGlobal();
                    formDataEventHandler = new EventHandling.ItemEvents.FormDataEventBase();
                    formDataEventHandler.RegisterToGlobal();

                }
                else
                {
                    itemEventHandler = new EventHandling.ItemEvents.ItemEventBase();
                    rightClickEventHandler = new EventHandling.ItemEvents.RightClickEventBase();
                    formDataEventHandler = new EventHandling.ItemEvents.FormDataEventBase();
                }
            }
            catch (B1ConnectionError b1e)
            {
                // The error is logged at Exception level and not rethrown, so Instance still
                // stores and returns the partly built object.
                Debug.WriteMessage(b1e.Message, Debug.DebugLevel.Exception);
            }

        }


        public static ItemBase Instance
        {

            get
            {
                // The object is built once here, and every later read returns that same object.
                if (instance == null)
                {
                    instance = new ItemBase();
                }
                return instance;
            }
        }

        internal EventHandling.ItemEvents.ItemEventBase ItemEvents
        {
            get
            {
                return this.itemEventHandler;
            }
        }
        
        internal EventHandling.ItemEvents.RightClickEventBase RightClickEvents
        {
            get
            {
                return this.rightClickEventHandler;
            }
        }


        internal EventHandling.ItemEvents.FormDataEventBase FormDataEvents
        {
            get
            {
                return this.formDataEventHandler;
            }
        }

    }
}
