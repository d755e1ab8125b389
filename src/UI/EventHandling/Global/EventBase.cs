namespace BelreLio.UI.EventHandling.Global
{
	using System;
	using System.Collections.Generic;
	using BoEventTypes = SAPbouiCOM.BoEventTypes;
	using ItemEvents;
	using MenuEvents;

	/// <summary>
	/// Keeps the registered containers by key and runs them. Subclasses hook a host event in
	/// RegisterToGlobal and build the keys to look up.
	/// </summary>
	internal abstract class EventBase
	{
		/// <summary>
		/// Separator of the key segments.
		/// </summary>
		protected const string Delimeter = "%_|ç";

		protected Dictionary<string, ContainerList> eventListeners = new Dictionary<string, ContainerList>();

		public abstract void RegisterToGlobal();

		/// <summary>
		/// Adds the container under its key. A container without handler is not added.
		/// </summary>
		public void Register(Container c)
		{
			if (c.IsDelegateNull())
			{
				return;
			}
			string key = c.ToString();
			if (!eventListeners.ContainsKey(key))
			{
				eventListeners.Add(key, new ContainerList());
			}
			eventListeners[key].Add(c);
		}

		/// <summary>
		/// Builds one event from pVal and runs the containers of the key that belong to pVal's phase.
		/// Returns false when a handler set ExecuteSAPAction to false.
		/// </summary>
		protected bool Execute(string key, EventParameter pVal)
		{
			Event e = CreateEvent(pVal);
			// A copy, since a handler may remove containers of this key.
			foreach (Container c in eventListeners[key].ToArray())
			{
				if (c.BeforeAction == pVal.BeforeAction)
				{
					c.Execute(e);
				}
			}
			return e.ExecuteSAPAction;
		}

		private static Event CreateEvent(EventParameter pVal)
		{
			switch (pVal.EventType)
			{
				case BoEventTypes.et_CHOOSE_FROM_LIST: return new ChooseFromList((ItemEventParameter)pVal);
				case BoEventTypes.et_CLICK: return new Click((ItemEventParameter)pVal);
				case BoEventTypes.et_COMBO_SELECT: return new ComboSelected((ItemEventParameter)pVal);
				case BoEventTypes.et_DATASOURCE_LOAD: return new DatasourceLoad((ItemEventParameter)pVal);
				case BoEventTypes.et_DOUBLE_CLICK: return new DoubleClick((ItemEventParameter)pVal);
				case BoEventTypes.et_FORM_ACTIVATE: return new FormActivate((ItemEventParameter)pVal);
				case BoEventTypes.et_FORM_CLOSE: return new FormClose((ItemEventParameter)pVal);
				case BoEventTypes.et_FORM_DEACTIVATE: return new FormDeactivate((ItemEventParameter)pVal);
				case BoEventTypes.et_FORM_KEY_DOWN: return new FormKeyDown((ItemEventParameter)pVal);
				case BoEventTypes.et_FORM_LOAD: return new FormLoad((ItemEventParameter)pVal);
				case BoEventTypes.et_FORM_MENU_HILIGHT: return new FormMenuHighlight((ItemEventParameter)pVal);
				case BoEventTypes.et_FORM_RESIZE: return new FormResize((ItemEventParameter)pVal);
				case BoEventTypes.et_FORM_UNLOAD: return new FormUnload((ItemEventParameter)pVal);
				case BoEventTypes.et_GOT_FOCUS: return new GotFocus((ItemEventParameter)pVal);
				case BoEventTypes.et_ITEM_PRESSED: return new ItemPressed((ItemEventParameter)pVal);
				case BoEventTypes.et_KEY_DOWN: return new KeyDown((ItemEventParameter)pVal);
				case BoEventTypes.et_LOST_FOCUS: return new LostFocus((ItemEventParameter)pVal);
				case BoEventTypes.et_MATRIX_COLLAPSE_PRESSED: return new CollapsePressed((ItemEventParameter)pVal);
				case BoEventTypes.et_MATRIX_LINK_PRESSED: return new LinkPressed((ItemEventParameter)pVal);
				case BoEventTypes.et_MATRIX_LOAD: return new MatrixLoad((ItemEventParameter)pVal);
				case BoEventTypes.et_PICKER_CLICKED: return new Pick((ItemEventParameter)pVal);
				case BoEventTypes.et_VALIDATE: return new Validate((ItemEventParameter)pVal);
				case BoEventTypes.et_RIGHT_CLICK: return new RightClick((RightClickEventParameter)pVal);
				case BoEventTypes.et_MENU_CLICK: return new MenuClick((MenuEventParameter)pVal);
				case BoEventTypes.et_FORM_DATA_ADD:
				case BoEventTypes.et_FORM_DATA_UPDATE:
				case BoEventTypes.et_FORM_DATA_DELETE:
				case BoEventTypes.et_FORM_DATA_LOAD: return new FormData(pVal);
				default: throw new NotSupportedException("No event class for event type " + pVal.EventType);
			}
		}
	}
}
