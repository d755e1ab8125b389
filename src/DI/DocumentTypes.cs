/*
 * Enumerations that classify document fields by base type and by subtype.
 */
namespace BelreLio.DI
{
	public enum FieldTypes
	{
		Alpha,
		Date,
		Float,
		Memo,
		Numeric
	}
	
	public enum SubTypes
	{
		Address,
		Image,
		Link,
		Measurement,
		None,
		Percentage,
		Phone,
		Price,
		Quantity,
		Rate,
		Sum,
		Time,
	}
}
