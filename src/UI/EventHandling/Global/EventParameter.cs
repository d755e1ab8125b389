namespace BelreLio.UI.EventHandling.Global
{
	using SAPbouiCOM;

	/// <summary>
	/// Values an event is built from: its type and its phase.
	/// </summary>
	internal abstract class EventParameter
	{
		protected BoEventTypes eventType;
		protected bool beforeAction;

		public EventParameter(BoEventTypes eventType, bool beforeAction)
		{
			this.eventType = eventType;
			this.beforeAction = beforeAction;
		}

		public BoEventTypes EventType
		{
			get { return eventType; }
		}

		public virtual bool BeforeAction
		{
			get { return beforeAction; }
		}
	}
}
