namespace BelreLio.UI.EventHandling.Global
{
	/// <summary>
	/// Holds one handler and the phase it runs in. ToString gives the key it is registered under.
	/// </summary>
	internal abstract class Container
	{
		protected string key;
		protected bool beforeAction;

		protected Container(string key, bool beforeAction)
		{
			this.key = key;
			this.beforeAction = beforeAction;
		}

		/// <summary>
		/// True when the handler runs before the action, false when after it.
		/// </summary>
		public bool BeforeAction
		{
			get { return beforeAction; }
		}

		/// <summary>
		/// Calls the handler with e, cast to the container's event class.
		/// </summary>
		public abstract void Execute(Event e);

		public abstract bool IsDelegateNull();

		/// <summary>
		/// True when c, a container of the same type, holds an equal handler.
		/// </summary>
		public abstract bool IsDelegateEqual(Container c);

		public override string ToString()
		{
			return key;
		}
	}

	/// <summary>
	/// The containers registered under one key, in the order they were added.
	/// </summary>
	internal class ContainerList : System.Collections.Generic.List<Container>
	{
		/// <summary>
		/// Removes the containers with c's key and an equal handler, in both phases. True when one was removed.
		/// </summary>
		public bool DeleteContainer(Container c)
		{
			return this.RemoveAll(x => x.ToString() == c.ToString() && x.IsDelegateEqual(c)) > 0;
		}
	}
}
