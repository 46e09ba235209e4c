/*
 * Drives libmdb through P/Invoke and keeps its results in the CMdbLib structs, allocating every
 * node and buffer with libc calloc and releasing them with free. A caller builds the table-list
 * sentinel with ConstructDatabase, opens a file and reads the catalog into table nodes. For a
 * chosen table it then reads the columns, which binds one buffer per column, and rewinds and
 * fetches rows into those buffers. mdb_remove_all_columns undoes a column read, mdb_close empties
 * the table list and closes the handle, and FreeTableList releases the sentinel. Table and column
 * names point into structs returned by libmdb and are not copies.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace NETMdbTools
{
	public static unsafe class MdbLib
	{
		const int MDB_NOFLAGS = 0;
		const int MDB_TABLE = 1;
		const int MDB_OLE = 11;
		const int MDB_BIND_SIZE = 16384;

		static class libc
		{
			[DllImport("libc")] public static extern void* calloc(UIntPtr count, UIntPtr size);
			[DllImport("libc")] public static extern void* realloc(void* p, UIntPtr size);
			[DllImport("libc")] public static extern void free(void* p);
		}

		static class libmdb
		{
			const string Lib = "libmdb.so.3";
			[DllImport(Lib)] public static extern void* mdb_open(string filename, int flags);
			[DllImport(Lib)] public static extern void mdb_close(void* mdb);
			[DllImport(Lib)] public static extern GPtrArray* mdb_read_catalog(void* mdb, int obj_type);
			[DllImport(Lib)] public static extern int mdb_is_system_table(MdbCatalogEntry* entry);
			[DllImport(Lib)] public static extern MdbTableDef* mdb_read_table(MdbCatalogEntry* entry);
			[DllImport(Lib)] public static extern void mdb_free_tabledef(MdbTableDef* table);
			[DllImport(Lib)] public static extern GPtrArray* mdb_read_columns(MdbTableDef* table);
			[DllImport(Lib)] public static extern int mdb_bind_column(MdbTableDef* table, int col_num, void* bind_ptr, int* len_ptr);
			[DllImport(Lib)] public static extern int mdb_rewind_table(MdbTableDef* table);
			[DllImport(Lib)] public static extern int mdb_fetch_row(MdbTableDef* table);
			[DllImport(Lib)] public static extern void* mdb_ole_read_full(void* mdb, MdbColumn* col, UIntPtr* size);
		}

		/// <summary>
		/// calloc zero-fills, so new nodes start with null pointers, zero lengths and a null def,
		/// which mdb_remove_all_columns checks.
		/// </summary>
		public static void* OperatorNew(int size)
		{
			return libc.calloc((UIntPtr)1, (UIntPtr)size);
		}

		public static void OperatorDelete(void* p)
		{
			libc.free(p);
		}

		/// <summary>
		/// An empty list is a sentinel whose _Next and _Prev point to itself, and every loop over a
		/// list stops when it gets back to the head. mdb is left as the caller set it.
		/// </summary>
		public static CMdbLibDatabase* ConstructDatabase(CMdbLibDatabase* p)
		{
			std.TableNode* head = (std.TableNode*)OperatorNew(sizeof(std.TableNode));
			head->_Next = head->_Prev = head;
			p->table_list._Myhead = head;
			return p;
		}

		public static void NextTable(std.TableCursor* itr)
		{
			itr->_Ptr = itr->_Ptr->_Next;
		}

		public static void NextColumn(std.ColumnCursor* itr)
		{
			itr->_Ptr = itr->_Ptr->_Next;
		}

		public static void FreeTableList(std.TableList* list)
		{
			ClearTableList(list);
			OperatorDelete(list->_Myhead);
		}

		/// <summary>
		/// Unlinks tables from the front, releasing each table's columns and def, then its column
		/// sentinel, then the node. Only head-&gt;_Next is kept current inside the loop, so _Prev
		/// is reset afterwards. The head survives, so the list can be filled again.
		/// </summary>
		static void ClearTableList(std.TableList* list)
		{
			std.TableNode* head = list->_Myhead;
			while (head->_Next != head)
			{
				std.TableNode* node = head->_Next;
				head->_Next = node->_Next;
				mdb_remove_all_columns(&node->_Myval);
				OperatorDelete(node->_Myval.column._Myhead);
				OperatorDelete(node);
			}
			head->_Prev = head;
		}

		public static bool mdb_open(CMdbLibDatabase* database, string path)
		{
			database->mdb = libmdb.mdb_open(path, MDB_NOFLAGS);
			return database->mdb != null;
		}

		public static void mdb_close(CMdbLibDatabase* database)
		{
			// Tables are cleared first, so each def reaches mdb_free_tabledef while the handle it
			// came from is still open.
			ClearTableList(&database->table_list);
			libmdb.mdb_close(database->mdb);
			database->mdb = null;
		}

		/// <summary>
		/// Appends one node per catalog entry at the tail, keeping catalog order, without clearing
		/// what the list already holds. Each node gets its own empty column sentinel, and its
		/// columns stay unread.
		/// </summary>
		public static void mdb_read_all_tables(CMdbLibDatabase* database)
		{
			GPtrArray* catalog = libmdb.mdb_read_catalog(database->mdb, MDB_TABLE);
			std.TableNode* head = database->table_list._Myhead;
			for (uint i = 0; i < catalog->len; i++)
			{
				MdbCatalogEntry* entry = (MdbCatalogEntry*)catalog->pdata[i];
				std.TableNode* node = (std.TableNode*)OperatorNew(sizeof(std.TableNode));
				node->_Myval.name = entry->object_name;
				node->_Myval.is_system_table = libmdb.mdb_is_system_table(entry);
				node->_Myval.entry = entry;
				std.ColumnNode* columns = (std.ColumnNode*)OperatorNew(sizeof(std.ColumnNode));
				columns->_Next = columns->_Prev = columns;
				node->_Myval.column._Myhead = columns;
				node->_Next = head;
				node->_Prev = head->_Prev;
				head->_Prev->_Next = node;
				head->_Prev = node;
			}
		}

		/// <summary>
		/// Expects an empty column list and a null def, as mdb_remove_all_columns leaves them.
		/// </summary>
		public static void mdb_read_columns(CMdbLibTable* table)
		{
			table->def = libmdb.mdb_read_table(table->entry);
			libmdb.mdb_read_columns(table->def);
			std.ColumnNode* head = table->column._Myhead;
			for (uint i = 0; i < table->def->num_cols; i++)
			{
				MdbColumn* col = (MdbColumn*)table->def->columns->pdata[i];
				std.ColumnNode* node = (std.ColumnNode*)OperatorNew(sizeof(std.ColumnNode));
				node->_Myval.name = col->name;
				node->_Myval.columntype = col->col_type;
				node->_Myval.columnsize = col->col_size;
				node->_Myval.col = col;
				node->_Myval.bind = (sbyte*)OperatorNew(MDB_BIND_SIZE);
				node->_Myval.value.value = node->_Myval.bind;
				// libmdb numbers columns from 1, so loop index 0 binds column 1. Each fetch writes
				// the row's bytes into bind and their count into value.len.
				libmdb.mdb_bind_column(table->def, (int)i + 1, node->_Myval.bind, &node->_Myval.value.len);
				node->_Next = head;
				node->_Prev = head->_Prev;
				head->_Prev->_Next = node;
				head->_Prev = node;
			}
		}

		public static void mdb_remove_all_columns(CMdbLibTable* table)
		{
			std.ColumnNode* head = table->column._Myhead;
			while (head->_Next != head)
			{
				std.ColumnNode* node = head->_Next;
				head->_Next = node->_Next;
				if (node->_Myval.value.value != node->_Myval.bind)
					OperatorDelete(node->_Myval.value.value);
				OperatorDelete(node->_Myval.bind);
				OperatorDelete(node);
			}
			head->_Prev = head;
			if (table->def != null)
				libmdb.mdb_free_tabledef(table->def);
			table->def = null;
		}

		public static void mdb_rewind_table(CMdbLibTable* table)
		{
			libmdb.mdb_rewind_table(table->def);
		}

		public static int mdb_fetch_row(CMdbLibTable* table)
		{
			int ret = libmdb.mdb_fetch_row(table->def);
			std.ColumnNode* head = table->column._Myhead;
			for (std.ColumnNode* node = head->_Next; node != head; node = node->_Next)
			{
				CMdbLibColumn* column = &node->_Myval;
				// Frees the previous row's OLE buffer and points value back at bind. This happens
				// even when ret is 0 and no new row was read.
				if (column->value.value != column->bind)
					OperatorDelete(column->value.value);
				column->value.value = column->bind;
				if (ret != 0 && column->columntype == MDB_OLE && column->value.len > 0)
				{
					UIntPtr size;
					sbyte* full = (sbyte*)libmdb.mdb_ole_read_full(table->entry->mdb, column->col, &size);
					// Grows the buffer by one byte for a closing zero, so new string(sbyte*) stops
					// there. A 20-byte photo gives a 21-byte buffer with len 20.
					column->value.value = (sbyte*)libc.realloc(full, (UIntPtr)((ulong)size + 1));
					column->value.value[(ulong)size] = 0;
					column->value.len = (int)size;
				}
			}
			return ret;
		}

		public static int ToInt(CMdbLibValue* value)
		{
			// Takes only a leading integer: " 12abc" gives 12, "3.9" gives 3 and "abc" gives 0.
			// Digits beyond int range make int.Parse throw OverflowException.
			Match number = Regex.Match(new string(value->value), @"^\s*[+-]?\d+");
			return number.Success ? int.Parse(number.Value, CultureInfo.InvariantCulture) : 0;
		}

		public static double ToDouble(CMdbLibValue* value)
		{
			// Takes the leading number in invariant form: "4.75xyz" gives 4.75, ".5" gives 0.5 and
			// "1e3" gives 1000. "1,5" gives 1, because a comma is not a decimal point here. No
			// match gives 0.
			Match number = Regex.Match(new string(value->value), @"^\s*[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?");
			return number.Success ? double.Parse(number.Value, NumberStyles.Float, CultureInfo.InvariantCulture) : 0;
		}
	}
}
