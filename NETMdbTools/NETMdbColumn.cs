/*
 * Wraps a pointer to a native column record, copying its name and sorting its type code into
 * integer, decimal, binary or date through numeric range checks on NETMdbColType.
 */
namespace NETMdbTools
{
	public unsafe class NETMdbColumn
	{
		public string Name;
		public CMdbLibColumn* column;

		public new NETMdbColType GetType()
		{
			return (NETMdbColType)column->columntype;
		}

		public int GetSize()
		{
			return column->columnsize;
		}

		public bool IsInt()
		{
			return (GetType() >= NETMdbColType.NETMdb_BOOL && GetType() <= NETMdbColType.NETMdb_LONGINT) || GetType() == NETMdbColType.NETMdb_REPID;
		}

		public bool IsNumDec()
		{
			return (GetType() >= NETMdbColType.NETMdb_MONEY && GetType() <= NETMdbColType.NETMdb_DOUBLE) || GetType() == NETMdbColType.NETMdb_NUMERIC;
		}

		public bool IsBinary()
		{
			// BINARY (9) matches directly, while the range admits only 11 and 12 (OLE and MEMO)
			// and excludes TEXT (10) itself.
			return GetType() == NETMdbColType.NETMdb_BINARY || (NETMdbColType.NETMdb_TEXT < GetType() && GetType() <= NETMdbColType.NETMdb_MEMO);
		}

		public bool IsDate()
		{
			return GetType() == NETMdbColType.NETMdb_DATETIME;
		}

		public void LoadFromLib()
		{
			Name = new string(column->name);
		}
	}
}
