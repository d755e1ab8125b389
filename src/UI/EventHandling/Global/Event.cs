namespace BelreLio.UI.EventHandling.Global
{
	/// <summary>
	/// Base of every event handed to a handler. One object is shared by all handlers of a phase.
	/// </summary>
	public abstract class Event
	{
		private bool executeSAPAction = true;

		internal Event(EventParameter pVal)
		{
		}

		/// <summary>
		/// True for the before phase, false for the after phase.
		/// </summary>
		internal abstract bool BeforeAction { get; }

		/// <summary>
		/// Set to false in a before handler to stop the action; the event then returns bubbleEvent false.
		/// </summary>
		public bool ExecuteSAPAction
		{
			get { return executeSAPAction; }
			set { executeSAPAction = value; }
		}
	}
}
