using System;
using SAPbouiCOM;
using BelreLio.UI.EventHandling.MenuEvents;
using BelreLio.Messaging;

namespace BelreLio.UI.MenuBase
{
	/// <summary>
	/// Base class for all menu logic.
	/// There will be an instance in all client applications.  Only one in the the addon.  The class is a singleton so you don't need to worry about having more than one instance in the DI Server.
	/// </summary>
	class MenuBase
	{

		static MenuBase instance = null;
		//	This is the handle to the SBO Application object (the Kernal, so to speak)
		private Application app;
		private MenuEventBase menuEventHandler;
		/// <summary>
		/// Private constructor so that once the class is instantiated it becomes the sole instance of its class.
		/// </summary>
		private MenuBase()
		{
			try
			{
				//	If we're the Menu Server component, we need a hook into the "guts" of SAP (the Application object contained in the B1Connector)
				if (Global.View == Global.ViewState.SAP)
				{
					//	Get a reference to th epersistent SBO Application Object
					B1Connector connection = B1Connector.GetB1Connector();
					app = connection.Application;
					//	register the class' event handler to global menu events
					menuEventHandler = new MenuEventBase();
					menuEventHandler.RegisterToGlobal();
				}
				//	Othrwise we're in the DI Server.  No need to subscribe since the DI Server doesn't pas sus UI events
				else
				{
					// Created but never registered, so MenuEvents is non-null here yet gets no UI
					// events.
					menuEventHandler = new MenuEventBase();
				}
			}
			catch (B1ConnectionError ex)
			{
				// A connection failure is only logged. The instance is still created and cached,
				// so later accesses never retry, and MenuEvents stays null if the failure came
				// before the handler was created.
				Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
			}
		}

		public static MenuBase Instance
		{
			get
			{
				// Created on first access only.
				if (instance == null)
					instance = new MenuBase();
				return instance;
			}
		}

		internal MenuEventBase MenuEvents
		{
			get
			{
				return menuEventHandler;
			}
		}
	}
}
