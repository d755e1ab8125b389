namespace BelreLio.Messaging
{
    /// <summary>
	/// The Messaging namespace contains all classes and interfaces that provide plattform independent
	/// messaging methodes as send keys or debug utilities.
	/// </summary>
	internal class NamespaceDoc
    {
    }
}
