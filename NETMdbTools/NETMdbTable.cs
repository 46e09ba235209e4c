/*
 * Views a native table record whose pointer NETMdbDatabase.GetTable assigns, exposing its name,
 * row fetching and a cursor over the column list filled by LoadTableColumns. One NETMdbColumn and
 * one NETMdbValue are reused for every GetCol and GetValue result, so each call overwrites what an
 * earlier call returned.
 */
using System;

namespace NETMdbTools
{
	public unsafe class NETMdbTable : IDisposable
	{
		public NETMdbTable()
		{
			this.column = new NETMdbColumn();
			itr = (std.ColumnCursor*)MdbLib.OperatorNew(sizeof(std.ColumnCursor));
			if (itr != null)
				itr->_Ptr = null;
			this.value = new NETMdbValue();
		}

		public void ClearTableColumns()
		{
			MdbLib.mdb_remove_all_columns(table);
		}

		public void LoadTableColumns()
		{
			MdbLib.mdb_read_columns(table);
		}

		public bool CursorNextItem()
		{
			// A nonzero result from mdb_fetch_row means a row was read, and zero is reported as
			// false.
			return MdbLib.mdb_fetch_row(table) != 0;
		}

		public void CursorMoveFirst()
		{
			MdbLib.mdb_rewind_table(table);
		}

		public void LoadFromLib()
		{
			Name = new string(table->name);
			IsSystem = table->is_system_table != 0;
		}

		public void MoveFirstCol()
		{
			itr->_Ptr = this.table->column._Myhead->_Next;
		}

		public bool NextCol()
		{
			MdbLib.NextColumn(itr);
			// Landing back on the list's head sentinel means the last column has been passed.
			if (itr->_Ptr == this.table->column._Myhead)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public NETMdbColumn GetCol()
		{
			// Repoints the shared column wrapper at the cursor's current node.
			column.column = &itr->_Ptr->_Myval;
			column.LoadFromLib();

			return column;
		}

		public NETMdbValue GetValue(string columnName)
		{
			std.ColumnNode* node = this.table->column._Myhead->_Next;
			// Linear search that compares each column name, stopping at the head sentinel.
			while (node != this.table->column._Myhead && new string(node->_Myval.name) != columnName)
				node = node->_Next;
			value.value = &node->_Myval.value;
			value.LoadFromLib();
			return value;
		}

		public string Name;
		public bool IsSystem;
		public CMdbLibTable* table;

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				IDisposable disposableColumn = column as IDisposable;
				if (disposableColumn != null)
					disposableColumn.Dispose();
				MdbLib.OperatorDelete(itr);
				IDisposable disposableValue = value as IDisposable;
				if (disposableValue != null)
					disposableValue.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private NETMdbColumn column;
		private std.ColumnCursor* itr;
		private NETMdbValue value;
	}
}
