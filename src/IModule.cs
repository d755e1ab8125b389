namespace BelreLio
{
	/// <summary>
	/// A module (plug-in) of an add-on. WebConnector finds it by this interface's name, keys it by
	/// ModuleGuid and calls PreInstall, Install, CreateMenu and Run in this order when it is
	/// loaded, and Terminate on disconnect.
	/// </summary>
	public interface IModule
	{
		string ModuleGuid { get; }
		void PreInstall();
		void Install();
		/// <summary>
		/// The web front end has no host menu and passes null.
		/// </summary>
		void CreateMenu(object menu);
		void Run();
		void Terminate();
	}
}
