/*
 * Native column type codes; NETMdbColumn tests them as numeric ranges, so the values must not
 * change.
 */
namespace NETMdbTools
{
	public enum NETMdbColType
	{
		NETMdb_TEXT = 10,
		NETMdb_BINARY = 9,
		NETMdb_DATETIME = 8,
		NETMdb_DOUBLE = 7,
		NETMdb_FLOAT = 6,
		NETMdb_MONEY = 5,
		NETMdb_LONGINT = 4,
		NETMdb_INT = 3,
		NETMdb_BYTE = 2,
		NETMdb_BOOL = 1,
		NETMdb_NUMERIC = 16,
		NETMdb_REPID = 15,
		NETMdb_MEMO = 12,
		NETMdb_OLE = 11,
	}
}
