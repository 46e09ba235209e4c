/*
 * Lets the user pick an Access database file, lists its tables, shows a chosen table's rows in a
 * grid and copies every non-system table into a new database built through DAO. One NETMdbDatabase
 * instance lives for the whole form: Refresh opens it and fills the table list, selecting a table
 * reads that table's columns and rows, and Export walks the same instance's tables again. Each
 * table's columns are loaded before use and cleared afterwards, and every loop over tables,
 * columns or rows advances the library's own cursor rather than indexing.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using NETMdbTools;
using System.Runtime.InteropServices;

namespace NETMdbToolsTestApp
{
    public partial class FrmTestApp : Form
    {
        /// <summary>
        /// Single reader reused by every handler; Refresh closes and reopens it instead of creating
        /// a new one.
        /// </summary>
        NETMdbDatabase mdbfile;
        /// <summary>
        /// Set only after a successful open and table listing, so Exit and Refresh call Close only
        /// when something was opened.
        /// </summary>
        bool LoadedDatabase;

        public FrmTestApp()
        {
            InitializeComponent();
            mdbfile = new NETMdbDatabase();
            LoadedDatabase = false;
        }

        private void button1_Click_1(object sender, EventArgs e)
        {

            NETMdbDatabase mdb = new NETMdbDatabase();

            mdb.Open(Application.StartupPath + @"\GPFBP.mdb");
            mdb.LoadTables();



        }

        private void FrmTestApp_Load(object sender, EventArgs e)
        {

        }

        private void CmdExit_Click(object sender, EventArgs e)
        {
            if (LoadedDatabase)
            {
                mdbfile.Close();
            }
            Application.Exit();
        }

        private void CmdSearch_Click(object sender, EventArgs e)
        {
           DlgOpenFile.Filter = "Archivos mdb|*.mdb|All files (*.*)|*.*||";
           DlgOpenFile.InitialDirectory = Application.StartupPath;
           if (DlgOpenFile.ShowDialog() == DialogResult.OK)
           {
                TxtDatabase.Text = DlgOpenFile.FileName;
           }

        }

        private void CmdRefresh_Click(object sender, EventArgs e)
        {
            // Any database already opened by an earlier Refresh is closed before the path in the
            // text box is opened.
            if (LoadedDatabase)
            {
                mdbfile.Close();
            }


            if (mdbfile.Open(TxtDatabase.Text) == false)
            {
                MessageBox.Show("Cannot open database file");
                return;
            }
            mdbfile.LoadTables();
            CboTables.Items.Clear();
            mdbfile.MoveFirstTable();

            // The current table is read before MoveNextTable is called, so the first table is
            // listed before the cursor advances and the loop ends when MoveNextTable returns
            // false.
            do
            {
                NETMdbTable mdbt = mdbfile.GetTable();
                CboTables.Items.Add(mdbt.Name);
            } while( mdbfile.MoveNextTable() );

            LoadedDatabase = true;
        }

        private void CboTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            NETMdbTable mdbt = mdbfile.GetTableByName(CboTables.Text);
            if (mdbt == null)
            {
                return;
            }
            // Columns are cleared and reloaded so the grid matches the table's column list, and
            // cleared again at the end once the grid is filled.
            mdbt.ClearTableColumns();
            mdbt.LoadTableColumns();
            LstData.Items.Clear();
            LstData.Columns.Clear();
            // BeginUpdate and EndUpdate keep the ListView from redrawing once per added row.
            LstData.BeginUpdate();

            // Columns
            mdbt.MoveFirstCol();

            do
            {
                NETMdbColumn col = mdbt.GetCol();
                LstData.Columns.Add(col.Name, 150);

            } while (mdbt.NextCol());
            // Rows
            mdbt.CursorMoveFirst();
            ListViewItem row = null;

            // CursorNextItem is called before each row is read, including the first, so rows are
            // fetched with a while loop rather than a do/while.
            while (mdbt.CursorNextItem())
            {
                // Starts at -1 so the first column's text becomes the item's own Text and later
                // columns become subitems; with columns A, B, C the item shows A with subitems B
                // and C.
                int rowi = -1;
                row = new ListViewItem();
                mdbt.MoveFirstCol();
                do
                {
                    NETMdbColumn col = mdbt.GetCol();
                    string text = FormatValue(mdbt.GetValue(col.Name), col);
                    if (-1 == rowi)
                    {
                        row.Text = text;
                    }
                    else
                    {
                        row.SubItems.Add(text);
                    }
                    rowi++;
                } while (mdbt.NextCol());
                LstData.Items.Add(row);
            }

            mdbt.ClearTableColumns();
            LstData.EndUpdate();
            LstData.Invalidate();
        }

        /// <summary>
        /// Turns a cell into display text by checking the column kind in order: integer, then
        /// binary, then decimal, else the raw string.
        /// </summary>
        string FormatValue( NETMdbValue val, NETMdbColumn col)
        {
            string outvalue;
            if (col.IsInt())
            {
                outvalue = val.GetIntValue().ToString();
                return outvalue;
            }

            if (col.IsBinary())
            {
                // Memo columns count as binary here but hold text, so their value is shown as is;
                // other binary columns show only their length, for example "Bin Len 12".
                if (col.GetType() == NETMdbColType.NETMdb_MEMO)
                {
                    return val.Value;
                }
                outvalue = string.Format("Bin Len " + val.GetLen());
                return outvalue;
            }

            if (col.IsNumDec())
            {
                // Decimal values are rounded to two places, so 3.14159 is shown as "3.14".
                outvalue = string.Format("{0:0.00}", val.GetDoubleValue());
                return outvalue;
            }
            return val.Value;
        }

        private void CmdExportTo_Click(object sender, EventArgs e)
        {

            // Export reads tables from the open reader, so it stops when nothing has been opened.
            if (false == mdbfile.IsOpen())
            {
                MessageBox.Show("There is no loaded database");
                return;
            }

            DlgSaveFile.Filter = "Archivos mdb|*.mdb|All files (*.*)|*.*||";
            DialogResult DR = DlgSaveFile.ShowDialog();

            if (DR != DialogResult.OK)
            {
                return;
            }

            string dbname = DlgSaveFile.FileName;

            // An existing file is deleted only after the user confirms, so CopyDatabase creates a
            // new database at that path; a failed delete is reported and ends the export.
            if (System.IO.File.Exists(dbname))
            {
                if (MessageBox.Show("Replace existing file?", "Replace", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                try
                {
                    System.IO.File.Delete(dbname);
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                    return;
                }
            }

            CopyDatabase(dbname);

            MessageBox.Show("Finished");
        }

        /// <summary>
        /// Creates the target database, then for each non-system table loads its columns, defines
        /// the table, copies its rows and clears the columns again. The definition has to be
        /// appended before CopyTableData, because the recordset is opened by table name.
        /// </summary>
        private void CopyDatabase(string dbname)
        {

            dao.Database db;
            dao.DBEngine dbEngine = new dao.DBEngine();
            db = dbEngine.CreateDatabase(dbname, ";LANGID=0x0409;CP=1252;COUNTRY=0");
            mdbfile.MoveFirstTable();

            do
            {
                NETMdbTable mdbt = mdbfile.GetTable();
                if (false == mdbt.IsSystem)
                {
                    mdbt.ClearTableColumns();
                    mdbt.LoadTableColumns();
                    CopyTable(mdbt, db);
                    CopyTableData(mdbt, db);
                    mdbt.ClearTableColumns();
                }

            } while (mdbfile.MoveNextTable());

            db.Close();            
        }

        /// <summary>
        /// Adds one DAO record per source row and sets each field from the column of the same name
        /// before Update commits it.
        /// </summary>
        private void CopyTableData( NETMdbTable mdbt, dao.Database db)
        {
            dao.Recordset tbl = db.OpenRecordset(mdbt.Name);
            mdbt.CursorMoveFirst();

            while( mdbt.CursorNextItem())
            {
                mdbt.MoveFirstCol();
                tbl.AddNew();
                do
                {
                    NETMdbColumn col = mdbt.GetCol();
                    dao.DataTypeEnum coltype = (dao.DataTypeEnum)tbl.Fields[col.Name].Type;
                    string value = mdbt.GetValue(col.Name).Value;
                    // Long binary fields take the raw bytes behind the value's pointer; every
                    // other field gets the value's string form or DBNull.
                    if (coltype == dao.DataTypeEnum.dbLongBinary)
                    {
                        IntPtr ptrvalue = mdbt.GetValue(col.Name).ptrvalue;
                        CopyBinaryOLE(tbl.Fields[col.Name], ptrvalue, mdbt.GetValue(col.Name).GetLen());                        
                    }
                    else
                    {
                        // An empty string can't go into a numeric, date or GUID field, so it
                        // becomes DBNull; text and memo fields keep the empty string, which
                        // AgregarColumna allows.
                        if (ValueDbNull(value, coltype))
                        {
                            tbl.Fields[col.Name].Value = System.DBNull.Value;
                        }
                        else
                        {
                            tbl.Fields[col.Name].Value = value;
                        }
                    }
                } while (mdbt.NextCol());
                tbl.Update(1, false);
            }
            tbl.Close();
        }

        /// <summary>
        /// Copies len bytes from unmanaged memory into a managed array and appends them to the
        /// field as one chunk.
        /// </summary>
        void CopyBinaryOLE(dao.Field f, IntPtr ptr, int len)
        {
            byte[] data = new byte[len];
            Marshal.Copy(ptr, data, 0, len);
            f.AppendChunk(data);
        }

        /// <summary>
        /// True only for an empty value bound for a numeric, date, currency or GUID field; an empty
        /// value for a text field returns false, and so does "12" for a long field.
        /// </summary>
        bool ValueDbNull( string value, dao.DataTypeEnum ftype)
        {
            if ("" != value)
            {
                return false;
            }

            switch( ftype)
            {
                case dao.DataTypeEnum.dbByte:
                case dao.DataTypeEnum.dbInteger:
                case dao.DataTypeEnum.dbLong:
                case dao.DataTypeEnum.dbSingle:
                case dao.DataTypeEnum.dbDouble:
                case dao.DataTypeEnum.dbDate:
                case dao.DataTypeEnum.dbCurrency:
                case dao.DataTypeEnum.dbNumeric:
                case dao.DataTypeEnum.dbGUID:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the table definition from the source columns in cursor order, then appends it and
        /// refreshes TableDefs so the new table can be opened by name.
        /// </summary>
        void CopyTable( NETMdbTable mdbt, dao.Database db )
        {
            dao.TableDef tabledef = db.CreateTableDef(mdbt.Name);

            mdbt.MoveFirstCol();
            do
            {
                NETMdbColumn col = mdbt.GetCol();
                AgregarColumna(tabledef, col);
            } while (mdbt.NextCol());
            db.TableDefs.Append(tabledef);
            db.TableDefs.Refresh();
        }

        /// <summary>
        /// Creates a field with the mapped type and the source column's size.
        /// </summary>
        void AgregarColumna(dao.TableDef td, NETMdbColumn col)
        {
            dao.DataTypeEnum datatype = GetEnumFromMdb(col.GetType());
            int datasize = col.GetSize();
            dao.Field f = td.CreateField(col.Name, datatype, datasize);
            if (datatype == dao.DataTypeEnum.dbText
                || datatype == dao.DataTypeEnum.dbMemo)
            {
                // Lets text and memo fields hold empty strings, which CopyTableData writes for
                // empty values of those types.
                f.AllowZeroLength = true;
            }
            td.Fields.Append(f);
        }

        /// <summary>
        /// Maps each library column type to a DAO type; FLOAT and DOUBLE both become dbDouble, and
        /// any type not listed falls back to dbText.
        /// </summary>
        dao.DataTypeEnum GetEnumFromMdb(NETMdbColType coltype)
        {
            switch( coltype)
            {
                case NETMdbColType.NETMdb_BINARY:
                    return dao.DataTypeEnum.dbBinary;
                case NETMdbColType.NETMdb_BOOL:
                    return dao.DataTypeEnum.dbBoolean;
                case NETMdbColType.NETMdb_BYTE:
                    return dao.DataTypeEnum.dbByte;
                case NETMdbColType.NETMdb_DATETIME:
                    return dao.DataTypeEnum.dbDate;
                case NETMdbColType.NETMdb_DOUBLE:
                    return dao.DataTypeEnum.dbDouble;
                case NETMdbColType.NETMdb_FLOAT:
                    return dao.DataTypeEnum.dbDouble;
                case NETMdbColType.NETMdb_INT:
                    return dao.DataTypeEnum.dbInteger;
                case NETMdbColType.NETMdb_LONGINT:
                    return dao.DataTypeEnum.dbLong;
                case NETMdbColType.NETMdb_MEMO:
                    return dao.DataTypeEnum.dbMemo;
                case NETMdbColType.NETMdb_MONEY:
                    return dao.DataTypeEnum.dbCurrency;
                case NETMdbColType.NETMdb_NUMERIC:
                    return dao.DataTypeEnum.dbNumeric;
                
                case NETMdbColType.NETMdb_OLE:
                    return dao.DataTypeEnum.dbLongBinary;
                case NETMdbColType.NETMdb_REPID:
                    return dao.DataTypeEnum.dbGUID;
                case NETMdbColType.NETMdb_TEXT:
                    return dao.DataTypeEnum.dbText;
            }
            return dao.DataTypeEnum.dbText;
        }
    }

}
