/*
 * Public contract exposing a DataBind that can be set, for items bound to data.
 */
namespace BelreLio.UI.Components
{
	public interface IDataBinding
	{
		DataBind DataBind { get; set; }
	}
}
