namespace BelreLio.UI.EventHandling.Global
{
	/// <summary>
	/// Global events subnamespace.
	/// </summary>
	class NamespaceDoc
	{
	}
}
