/*
 * Extends IDTO with a DBIdent string that can be read and written.
 */
namespace BelreLio.DI.SystemTables
{
	public interface IDTOSystemTable : IDTO
	{
		string DBIdent { get; set; }
	}
}
