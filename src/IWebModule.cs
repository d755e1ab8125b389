namespace BelreLio
{
	/// <summary>
	/// Marks an IModule that runs behind the web front end; GetPluginList loads only modules with
	/// both interfaces.
	/// </summary>
	public interface IWebModule
	{
	}
}
