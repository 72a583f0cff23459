using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VALNODEX;
using Xunit;

// Starts the SQL Server stand-in from stubs/ with the schema alone, and adds the groups that every
// test shares through the program's own connection string.
public class StandIn : IDisposable
{
	readonly Process server;
	/// <summary>
	/// These are the ids of the three groups the tests expect in lb2. "Régi klub", whose torolve
	/// differs from its letrehozva, and the Tipus 1 row are expected to stay out.
	/// </summary>
	public int Live1, Live2, Live3;

	public StandIn()
	{
		string dll = typeof(StandIn).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "SqlServer").Value;
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
		if (server.StandardOutput.ReadLine() == null)
			throw new InvalidOperationException("The SQL Server stand-in did not start.");
		Live1 = Insert(0, "Énekkar", "2020-01-01", "2020-01-01");
		Live2 = Insert(0, "Túrázók", "2020-01-01", "2020-01-01");
		Live3 = Insert(0, "Sakkör", "2021-03-04", "2021-03-04");
		Insert(0, "Régi klub", "2020-01-01", "2023-05-01");
		Insert(1, "Nem csoport", "2020-01-01", "2020-01-01");
	}

	public static object Sql(string sql, params object[] values)
	{
		using (var connection = new SqlConnection(new dbconfig().connection_string))
		{
			connection.Open();
			var command = new SqlCommand(sql, connection);
			for (int i = 0; i < values.Length; i++)
				command.Parameters.AddWithValue("@p" + i, values[i]);
			return command.ExecuteScalar();
		}
	}

	public static int Insert(int tipus, string nev, string letrehozva, string torolve)
	{
		return Convert.ToInt32(Sql("INSERT INTO tagok (Tipus, Nev, letrehozva, torolve) VALUES (@p0, @p1, @p2, @p3); SELECT @@IDENTITY",
			tipus, nev, DateTime.Parse(letrehozva), DateTime.Parse(torolve)));
	}

	// A new member in the given groups.
	public static int Member(string nev, params int[] groups)
	{
		int id = Insert(1, nev, "2022-02-02", "2022-02-02");
		foreach (int group in groups)
			Sql("INSERT INTO csoporttagok (CSID, ID) VALUES (@p0, @p1)", group, id);
		return id;
	}

	public void Dispose()
	{
		server.Kill();
		server.WaitForExit();
	}
}

public class TagsagTests : IClassFixture<StandIn>
{
	readonly StandIn db;

	public TagsagTests(StandIn db)
	{
		this.db = db;
	}

	static tagsag Open(int id)
	{
		var form = new tagsag(id.ToString());
		form.Show();
		Application.DoEvents();
		return form;
	}

	static T Get<T>(Form form, string name) where T : Control
	{
		// Find without recursion, followed by Single, requires exactly one control of that name
		// directly on the form.
		return (T)form.Controls.Find(name, false).Single();
	}

	static string[] Names(ListBox list)
	{
		return list.Items.Cast<object>().Select(list.GetItemText).ToArray();
	}

	static int Memberships(int group, int id)
	{
		return Convert.ToInt32(StandIn.Sql("SELECT COUNT(*) FROM csoporttagok WHERE CSID = @p0 AND ID = @p1", group, id));
	}

	static void Select(ListBox list, string name)
	{
		// A missing name gives -1, which clears the selection instead of failing the test.
		list.SelectedIndex = list.FindStringExact(name);
		Application.DoEvents();
	}

	[Fact]
	public void Open_ShowsTheMemberAndTheGroups()
	{
		int id = StandIn.Member("Kovács Ödön", db.Live2);
		using (var form = Open(id))
		{
			Assert.Equal("Kovács Ödön csoporttagságának módosítása", Get<Label>(form, "csop").Text);
			Assert.Equal(id.ToString(), Get<Label>(form, "IDlabel").Text);
			Assert.Equal(new[] { "Túrázók" }, Names(Get<ListBox>(form, "lb1")));
			Assert.Equal(new[] { "Énekkar", "Túrázók", "Sakkör" }, Names(Get<ListBox>(form, "lb2")));
			Assert.True(Get<Button>(form, "button1").Enabled);
			Assert.True(Get<Button>(form, "button2").Enabled);
		}
		using (var form = Open(StandIn.Member("Nagy Éva")))
		{
			Assert.Empty(Get<ListBox>(form, "lb1").Items);
			Assert.False(Get<Button>(form, "button2").Enabled);
		}
	}

	[Fact]
	public void Add_StoresTheSelectedGroupOnce()
	{
		int id = StandIn.Member("Szabó Ferenc", db.Live1);
		using (var form = Open(id))
		using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
		{
			// Closes each message box that the dialog shows, and counts them.
			int messages = 0;
			// Runs every 100 ms, also inside modal loops started by PerformClick, and counts and
			// closes each open form other than the dialog.
			timer.Tick += (s, e) =>
			{
				foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
				{
					messages++;
					open.Close();
				}
			};
			timer.Start();

			Select(Get<ListBox>(form, "lb2"), "Sakkör");
			Get<Button>(form, "button1").PerformClick();
			Assert.Equal(0, messages);
			Assert.Equal(1, Memberships(db.Live3, id));
			// The list is sorted here because the order of lb1 is not asserted.
			Assert.Equal(new[] { "Énekkar", "Sakkör" }, Names(Get<ListBox>(form, "lb1")).OrderBy(n => n));

			// A group the member is already in shows a message and stores nothing.
			Select(Get<ListBox>(form, "lb2"), "Énekkar");
			Get<Button>(form, "button1").PerformClick();
			Assert.Equal(1, messages);
			// There is still one row, so the repeated click adds no duplicate.
			Assert.Equal(1, Memberships(db.Live1, id));
		}
	}

	[Fact]
	public void Remove_DeletesTheSelectedGroup()
	{
		int id = StandIn.Member("Tóth Ilona", db.Live1, db.Live2);
		using (var form = Open(id))
		{
			Select(Get<ListBox>(form, "lb1"), "Túrázók");
			Get<Button>(form, "button2").PerformClick();
			Assert.Equal(0, Memberships(db.Live2, id));
			Assert.Equal(1, Memberships(db.Live1, id));
			Assert.Equal(new[] { "Énekkar" }, Names(Get<ListBox>(form, "lb1")));
		}
	}

	[Fact]
	public void Close_ClosesTheDialog()
	{
		var form = Open(StandIn.Member("Kiss Péter"));
		// The connection is read through reflection before the click, because the field is private
		// and the form is disposed afterwards.
		var connection = (SqlConnection)typeof(tagsag).GetField("sqlConnection1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		Get<Button>(form, "bezar").PerformClick();
		Assert.True(form.IsDisposed);
		// The connection that the dialog opened goes back to the pool.
		Assert.Equal(ConnectionState.Closed, connection.State);
	}
}
