/*
 * Owns a native database record allocated through MdbLib, plus a heap cursor over its table list
 * and one reusable NETMdbTable. Callers open a file, load the tables, then walk them with
 * MoveFirstTable, GetTable and MoveNextTable, and Dispose frees the native memory.
 */
using System;

namespace NETMdbTools
{
	public unsafe class NETMdbDatabase : IDisposable
	{
		public NETMdbDatabase()
		{
			CMdbLibDatabase* memory = (CMdbLibDatabase*)MdbLib.OperatorNew(sizeof(CMdbLibDatabase));
			bool constructed = false;
			try
			{
				libdatabase = (memory != null) ? MdbLib.ConstructDatabase(memory) : null;
				constructed = true;
			}
			finally
			{
				// If construction throws, the raw allocation is released here so it does not leak.
				if (!constructed)
					MdbLib.OperatorDelete(memory);
			}
			libdatabase->mdb = null;
			itr = (std.TableCursor*)MdbLib.OperatorNew(sizeof(std.TableCursor));
			if (itr != null)
				itr->_Ptr = null;
			table = new NETMdbTable();
		}

		public bool Open(string path)
		{
			return MdbLib.mdb_open(libdatabase, path);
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
			return libdatabase->mdb != null;
		}

		public void MoveFirstTable()
		{
			itr->_Ptr = libdatabase->table_list._Myhead->_Next;
		}

		public bool MoveNextTable()
		{
			MdbLib.NextTable(itr);
			// The list is circular, so arriving back at the head sentinel means every table has
			// been visited.
			return itr->_Ptr != libdatabase->table_list._Myhead;
		}

		public NETMdbTable GetTable()
		{
			// Each call repoints the same NETMdbTable instance, so a table returned earlier
			// changes as well.
			table.table = &itr->_Ptr->_Myval;
			table.LoadFromLib();
			return table;
		}

		public NETMdbTable GetTableByName(string name)
		{
			MoveFirstTable();
			do
			{
				if (GetTable().Name == name)
					return table;
			} while (MoveNextTable());
			return null;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (libdatabase != null)
				{
					MdbLib.FreeTableList(&libdatabase->table_list);
					MdbLib.OperatorDelete(libdatabase);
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

		private std.TableCursor* itr;
		private NETMdbTable table;
		private CMdbLibDatabase* libdatabase;
	}
}
