namespace BelreLio.UI.Components
{
	/// <summary>
	/// Public contract for anything that carries a string Value.
	/// </summary>
	public interface IValue
	{
		string Value { get; set; }
	}
}
