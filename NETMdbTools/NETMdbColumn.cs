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
			return ((column->columntype > 0 && column->columntype <= 4) || column->columntype == 15) ? true : false;
		}

		public bool IsNumDec()
		{
			return ((column->columntype >= 5 && column->columntype <= 7) || column->columntype == 16) ? true : false;
		}

		public bool IsBinary()
		{
			return (column->columntype == 9 || (10 < column->columntype && column->columntype <= 12)) ? true : false;
		}

		public bool IsDate()
		{
			return (column->columntype == 8) ? true : false;
		}

		public void LoadFromLib()
		{
			Name = new string(column->name);
		}
	}
}
