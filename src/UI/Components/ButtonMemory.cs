namespace BelreLio.UI.Components
{
	/// <summary>
	/// Keeps the button settings in memory until the button exists in the client: the web
	/// button's settings, which are only stored too.
	/// </summary>
	internal class ButtonMemory : ButtonWeb
	{
	}
}
