/*
 * Declares the unmanaged data model: a database holds a libmdb handle and a list of tables, each
 * table holds a list of columns, and each column holds its current value. The lists follow a
 * circular doubly linked list with a sentinel head. The internal libmdb structs give only the
 * leading fields that MdbLib reads.
 */
namespace NETMdbTools
{
	public unsafe struct CMdbLibValue
	{
		/// <summary>
		/// Points at the column's bind buffer, or, after an OLE fetch, at a separate buffer one
		/// byte longer than len that ends in a zero.
		/// </summary>
		public sbyte* value;
		public int len;
	}

	public unsafe struct CMdbLibColumn
	{
		public sbyte* name;
		public int columntype;
		public int columnsize;
		public CMdbLibValue value;
		internal sbyte* bind;
		internal MdbColumn* col;
	}

	public unsafe struct CMdbLibTable
	{
		public sbyte* name;
		public int is_system_table;
		public std.ColumnList column;
		internal MdbCatalogEntry* entry;
		internal MdbTableDef* def;
	}

	public unsafe struct CMdbLibDatabase
	{
		public void* mdb;
		public std.TableList table_list;
	}

	// libmdb 1.0's own structs, as far as they are read here (64-bit layout)
#pragma warning disable 0649
	internal unsafe struct GPtrArray
	{
		public void** pdata;
		public uint len;
	}

	internal unsafe struct MdbCatalogEntry
	{
		public void* mdb;
		public fixed sbyte object_name[257];
	}

	internal unsafe struct MdbTableDef
	{
		public MdbCatalogEntry* entry;
		public fixed sbyte name[257];
		public uint num_cols;
		public GPtrArray* columns;
	}

	internal unsafe struct MdbColumn
	{
		public void* table;
		public fixed sbyte name[257];
		public int col_type;
		public int col_size;
	}
#pragma warning restore 0649

	namespace std
	{
		/// <summary>
		/// The _Myval of a list's head node is never used and stays all zero from calloc.
		/// </summary>
		public unsafe struct TableNode
		{
			public TableNode* _Next;
			public TableNode* _Prev;
			public CMdbLibTable _Myval;
		}

		public unsafe struct ColumnNode
		{
			public ColumnNode* _Next;
			public ColumnNode* _Prev;
			public CMdbLibColumn _Myval;
		}

		public unsafe struct TableList
		{
			public TableNode* _Myhead;
		}

		public unsafe struct ColumnList
		{
			public ColumnNode* _Myhead;
		}

		public unsafe struct TableCursor
		{
			public TableNode* _Ptr;
		}

		public unsafe struct ColumnCursor
		{
			public ColumnNode* _Ptr;
		}
	}
}
