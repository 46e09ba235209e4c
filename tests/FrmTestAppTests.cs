/*
 * Tests FrmTestApp by setting its private controls and calling its private handlers through
 * reflection, using sample.mdb from the test run's base directory. xUnit builds a fresh form for
 * each test and disposes it through Dispose. The export test reads the copied file back with
 * SQLite.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using NETMdbTools;
using NETMdbToolsTestApp;
using Xunit;

// FrmTestApp's own handlers, on tests/sample.mdb (run under Xvfb)
public class FrmTestAppTests : IDisposable
{
    readonly FrmTestApp form = new FrmTestApp();

    public FrmTestAppTests()
    {
        // Fixes number and date formatting, so expected strings such as "1234.56" do not depend on
        // the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    public void Dispose()
    {
        form.Dispose();
    }

    T Control<T>(string name)
    {
        // Reads a private field by name; an unknown name gives a NullReferenceException, because
        // GetField returns null.
        return (T)typeof(FrmTestApp).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    void Call(string handler, params object[] args)
    {
        // Exceptions thrown by the handler arrive wrapped in TargetInvocationException.
        typeof(FrmTestApp).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
    }

    void Refresh()
    {
        Control<TextBox>("TxtDatabase").Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.mdb");
        Call("CmdRefresh_Click", null, EventArgs.Empty);
    }

    [Fact]
    public void RefreshListsEachTableOnce()
    {
        Refresh();
        // A second refresh must rebuild the list rather than append to it, so each name appears
        // only once.
        Refresh();
        Assert.Equal(new[] { "Customers", "MSysAccessObjects", "MSysACEs", "MSysObjects", "MSysQueries", "MSysRelationships", "Orders" },
            Control<ComboBox>("CboTables").Items.Cast<string>());
    }

    [Fact]
    public void ChoosingATableShowsOnlyItsRows()
    {
        Refresh();
        ComboBox tables = Control<ComboBox>("CboTables");
        ListView grid = Control<ListView>("LstData");
        // Setting SelectedItem raises SelectedIndexChanged, which fills the grid.
        tables.SelectedItem = "Customers";
        Assert.Equal(14, grid.Columns.Count);
        Assert.Equal(3, grid.Items.Count);
        Func<int, string[]> row = i => grid.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        Assert.Equal(new[] { "1", "Ada Lovelace", "First programmer; wrote notes on the Analytical Engine.", "1234.56", "4.75", "2.50",
            "12", "3", "1", "03/14/21 09:26:53", "Bin Len 20", "Bin Len 4", "0", "98765.43" }, row(0));
        // The third row has empty fields, which the grid shows as blank or zero.
        Assert.Equal(new[] { "3", "Empty Row", "", "0.00", "0.00", "0.00", "0", "0", "0", "", "Bin Len 0", "Bin Len 0", "0", "0.00" }, row(2));
        tables.SelectedItem = "Orders";
        Assert.Equal(4, grid.Columns.Count);
        Assert.Equal(new[] { "100", "101", "102", "103" }, grid.Items.Cast<ListViewItem>().Select(i => i.Text));
        tables.SelectedIndex = -1;
    }

    [Fact]
    public void OpeningAMissingFileFails()
    {
        using (NETMdbDatabase database = new NETMdbDatabase())
        {
            Assert.False(database.Open("missing.mdb"));
            Assert.False(database.IsOpen());
        }
    }

    [Fact]
    public void ExportCopiesTheUserTables()
    {
        string copy = Path.GetTempFileName();
        // GetTempFileName creates the file; deleting it leaves a unique path that CopyDatabase
        // then creates anew.
        File.Delete(copy);
        Refresh();
        Call("CopyDatabase", copy);
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + copy))
        {
            connection.Open();
            Func<string, object> scalar = sql => new SqliteCommand(sql, connection).ExecuteScalar();
            // Only the two user tables are copied, with no MSys ones.
            Assert.Equal("Customers,Orders", scalar("SELECT group_concat(name) FROM (SELECT name FROM sqlite_master ORDER BY name)"));
            Assert.Equal(14L, scalar("SELECT count(*) FROM pragma_table_info('Customers')"));
            Assert.Equal(3L, scalar("SELECT count(*) FROM Customers"));
            Assert.Equal(Enumerable.Range(1, 20).Select(b => (byte)b), (byte[])scalar("SELECT Photo FROM Customers WHERE ID = 1"));
            // The fields that the grid shows as zero or blank for this row are stored as NULL.
            Assert.Equal(1L, scalar("SELECT Visits IS NULL AND Rating IS NULL AND Joined IS NULL"
                + " AND Balance IS NULL AND Tag IS NULL AND Amount IS NULL FROM Customers WHERE ID = 3"));
            Assert.Equal(4L, scalar("SELECT count(*) FROM Orders"));
        }
        File.Delete(copy);
    }
}
