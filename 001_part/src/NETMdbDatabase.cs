using System;

namespace NETMdbTools
{
	public unsafe class NETMdbDatabase : IDisposable
	{
		public NETMdbDatabase()
		{
			CMdbLibDatabase* memory = (CMdbLibDatabase*)MdbLib.OperatorNew(20);
			bool constructed = false;
			try
			{
				libdatabase = (memory != null) ? MdbLib.ConstructDatabase(memory) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
					MdbLib.OperatorDelete(memory);
			}
			libdatabase->mdb = null;
			itr = (std.DatabaseCursor*)MdbLib.OperatorNew(4);
			if (itr != null)
				itr->_Ptr = null;
			table = new NETMdbTable();
		}

		public void Close()
		{
			if (libdatabase->mdb != null)
				MdbLib.mdb_close(libdatabase);
		}

		public void LoadTables()
		{
			MdbLib.mdb_read_all_tables(libdatabase);
		}

		public bool IsOpen()
		{
			return (libdatabase->mdb == null) ? false : true;
		}

		public bool MoveNextTable()
		{
			MdbLib.NextTable((std.TableCursor*)itr);
			return (itr->_Ptr != libdatabase->table_list._Myhead) ? true : false;
		}

		public NETMdbTable GetTable()
		{
			table.table = &itr->_Ptr->_Myval;
			table.LoadFromLib();
			return table;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				CMdbLibDatabase* database = libdatabase;
				if (database != null)
				{
					MdbLib.FreeTableList((std.SlotHandle*)&database->table_list);
					MdbLib.OperatorDelete(database);
				}
				MdbLib.OperatorDelete(itr);
				if (table != null)
					table.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private std.DatabaseCursor* itr;
		private NETMdbTable table;
		private CMdbLibDatabase* libdatabase;
	}
}
