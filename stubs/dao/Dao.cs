// Stand-in for Microsoft's DAO library (dao: the Jet/Access engine, a Windows COM server that can't be had here).
// It holds only what NETMdbToolsTestApp calls, and writes the new database as a SQLite file through Mono.Data.Sqlite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace dao
{
    public enum DataTypeEnum
    {
        dbBoolean = 1,
        dbByte = 2,
        dbInteger = 3,
        dbLong = 4,
        dbCurrency = 5,
        dbSingle = 6,
        dbDouble = 7,
        dbDate = 8,
        dbBinary = 9,
        dbText = 10,
        dbLongBinary = 11,
        dbMemo = 12,
        dbGUID = 15,
        dbNumeric = 19,
    }

    public class DBEngine
    {
        // locale: Jet's collating order and code page, which SQLite does not keep
        public Database CreateDatabase(string name, string locale)
        {
            // Opens the SQLite file at name, creating it when absent. DAO instead creates a Jet
            // database and fails when the file already exists.
            SqliteConnection connection = new SqliteConnection("Data Source=" + name);
            connection.Open();
            return new Database(connection);
        }
    }

    public class Database
    {
        readonly SqliteConnection connection;

        internal Database(SqliteConnection connection)
        {
            this.connection = connection;
            TableDefs = new TableDefs(connection);
        }

        public TableDefs TableDefs { get; }

        public TableDef CreateTableDef(string name)
        {
            return new TableDef(name);
        }

        public Recordset OpenRecordset(string name)
        {
            // Only tables appended through this object's TableDefs can be opened here, and any
            // other name throws from First. DAO opens any table in the file.
            return new Recordset(connection, TableDefs[name]);
        }

        public void Close()
        {
            connection.Close();
        }

        internal static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }

    public class TableDefs
    {
        readonly SqliteConnection connection;
        readonly List<TableDef> tableDefs = new List<TableDef>();

        internal TableDefs(SqliteConnection connection)
        {
            this.connection = connection;
        }

        internal TableDef this[string name] => tableDefs.First(t => t.Name == name);

        public void Append(TableDef tableDef)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE " + Database.Quote(tableDef.Name)
                    + " (" + string.Join(", ", tableDef.Fields.Select(f => f.Declaration())) + ")";
                command.ExecuteNonQuery();
            }
            tableDefs.Add(tableDef);
        }

        // Append already keeps this collection as the file holds it
        public void Refresh()
        {
        }
    }

    public class TableDef
    {
        internal TableDef(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public Fields Fields { get; } = new Fields();

        public Field CreateField(string name, DataTypeEnum type, int size)
        {
            return new Field(name, type, size);
        }
    }

    public class Fields : IEnumerable<Field>
    {
        readonly List<Field> fields = new List<Field>();

        public Field this[string name] => fields.First(f => f.Name == name);

        public void Append(Field field)
        {
            fields.Add(field);
        }

        public IEnumerator<Field> GetEnumerator()
        {
            return fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Field
    {
        internal Field(string name, DataTypeEnum type, int size)
        {
            Name = name;
            Type = (short)type;
            Size = size;
        }

        public string Name { get; }
        public short Type { get; }
        public int Size { get; }
        public bool AllowZeroLength { get; set; }
        public object Value { get; set; }

        public void AppendChunk(byte[] chunk)
        {
            Value = (Value is byte[] data) ? data.Concat(chunk).ToArray() : chunk;
        }

        internal string Declaration()
        {
            string type;
            switch ((DataTypeEnum)Type)
            {
                case DataTypeEnum.dbText: type = "TEXT(" + Size + ")"; break;
                case DataTypeEnum.dbMemo: type = "TEXT"; break;
                case DataTypeEnum.dbBinary: type = "BLOB(" + Size + ")"; break;
                case DataTypeEnum.dbLongBinary: type = "BLOB"; break;
                default: type = ((DataTypeEnum)Type).ToString().Substring(2).ToUpperInvariant(); break;
            }
            bool text = Type == (short)DataTypeEnum.dbText || Type == (short)DataTypeEnum.dbMemo;
            string name = Database.Quote(Name);
            return name + " " + type + ((text && !AllowZeroLength) ? " CHECK (" + name + " <> '')" : "");
        }
    }

    public class Recordset
    {
        readonly SqliteConnection connection;
        readonly string table;

        internal Recordset(SqliteConnection connection, TableDef tableDef)
        {
            this.connection = connection;
            table = tableDef.Name;
            foreach (Field f in tableDef.Fields)
                Fields.Append(new Field(f.Name, (DataTypeEnum)f.Type, f.Size));
        }

        public Fields Fields { get; } = new Fields();

        public void AddNew()
        {
            foreach (Field f in Fields)
                f.Value = null;
        }

        // updateType dbUpdateRegular (1) and force have no other meaning for a new row
        public void Update(int updateType, bool force)
        {
            List<Field> fields = Fields.ToList();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "INSERT INTO " + Database.Quote(table)
                    + " (" + string.Join(", ", fields.Select(f => Database.Quote(f.Name)))
                    + ") VALUES (" + string.Join(", ", fields.Select((f, i) => "@p" + i)) + ")";
                for (int i = 0; i < fields.Count; i++)
                    command.Parameters.AddWithValue("@p" + i, fields[i].Value ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Does nothing, unlike DAO, which closes the recordset.
        /// </summary>
        public void Close()
        {
        }
    }
}
