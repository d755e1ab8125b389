/*
 * Gives handlers a common view of a menu click, and both subclasses report et_MENU_CLICK. The Web
 * version stores the uid and flags given by MenuEventBase.HandleEvent, which always passes
 * innerEvent as false. The SAP version reads them from the SDK event.
 */
namespace BelreLio.UI.EventHandling.MenuEvents
{
	using Global;
	using SAPbouiCOM;

	internal abstract class MenuEventParameter : EventParameter
	{
		public abstract bool InnerEvent { get; }
		public abstract string MenuUID { get; }

		public MenuEventParameter(BoEventTypes eventType, bool beforeAction)
			: base(eventType, beforeAction)
		{
		}
	}

	internal class MenuWebEventParameter : MenuEventParameter
	{
		#region Members
		protected string menuUniqueId;
		protected bool innerEvent;
		#endregion
		#region Methods
		public MenuWebEventParameter(bool beforeAction, bool innerEvent, string menuUniqueId)
			: base(BoEventTypes.et_MENU_CLICK, beforeAction)
		{
			this.menuUniqueId = menuUniqueId;
			this.innerEvent = innerEvent;
		}
		#endregion
		#region Properties
		public override bool InnerEvent
		{
			get { return innerEvent; }
		}
		public override string MenuUID
		{
			get { return menuUniqueId; }
		}
		#endregion
	}
}
