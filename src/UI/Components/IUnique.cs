namespace BelreLio.UI.Components
{
	/// <summary>
	/// Public contract for anything that is known by a UniqueID.
	/// </summary>
	public interface IUnique
	{
		string UniqueID { get; set; }
	}
}
