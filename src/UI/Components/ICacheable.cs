/*
 * Public contract with one parameterless method, UpdateCache, that returns nothing.
 */
namespace BelreLio.UI.Components
{
	public interface ICacheable
	{
		void UpdateCache();
	}
}
