/*
 * Declares how a database string is turned into an object value.
 */
namespace BelreLio.DI.UserTables
{
	public interface IDBconverter
	{
		object GetObjectFromDBString(string s);
	}
}
