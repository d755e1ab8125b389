/*
 * Extends IDTO with a Code string and a Deleted flag.
 */
namespace BelreLio.DI.UserTables
{
	public interface IDTOUserTable : IDTO
	{
		string Code { get; set; }
		bool Deleted { get; set; }
	}
}
