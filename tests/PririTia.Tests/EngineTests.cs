/*
 * Runs CommandEngine scripts made of lines built from the shared string table, then checks the
 * working table, stored variables, written files and returned messages. Each test builds a fresh
 * engine with Engine(). Engine() puts a five-row Name/Amount table under the "ᴁ Current Table"
 * key, and Run hands the lines to AeqZJ0w. The tests treat a null result as success and compare
 * any other result with a string-table message. Assertions read the table back through Current.
 * The "core" collection fixture loads the string table first, and the constructor pins the culture
 * so number and date text compare the same everywhere.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PririTia;
using Xunit;

namespace PririTia.Tests;

[Collection("core")]
public class EngineTests
{
	/// <summary>
	/// Script keywords, setting names and expected messages are picked from this list by index
	/// rather than spelled out.
	/// </summary>
	static List<string> g => aeCore.g;

	/// <summary>
	/// xUnit builds a new instance for each test, so the invariant culture is set again on that
	/// test's thread before any number or date is formatted.
	/// </summary>
	public EngineTests() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

	// An engine on an Excel workbook path (nothing is opened) with Name/Amount as its working table.
	static CommandEngine Engine()
	{
		CommandEngine engine = new CommandEngine(aeCore.AekvXk, WorkbookHandle.WorkbookKind.ExcelFile, null, Path.Combine(aeCore.RootFolder, "book.xlsx"));
		// The Amount values in row order a to e are 3, 1, 5, 2, 4; the row count of 5 and the
		// sorted orders asserted below rest on these numbers.
		engine.Ae7xW7w0w["ᴁ Current Table"] = new aeTable(new object[,] {
			{ "Name", "Amount" }, { "a", 3.0 }, { "b", 1.0 }, { "c", 5.0 }, { "d", 2.0 }, { "e", 4.0 } }, true);
		return engine;
	}

	static aeTable Current(CommandEngine engine) => engine.Ae7xW7w0w["ᴁ Current Table"];

	// Script lines in the engine's own words: g[105] assigns a variable, g[243] runs a command.
	static string Set(int key, string value) => g[105] + g[key] + "=" + value;
	static string Command(int word) => g[243] + g[word];

	/// <summary>
	/// Each run gets its own token source that is never cancelled; the returned string is what the
	/// tests compare, null when every line went through.
	/// </summary>
	static Task<string> Run(CommandEngine engine, params string[] lines) => engine.AeqZJ0w(lines.ToList(), true, new CancellationTokenSource());

	[Fact]
	public async Task ScriptRunsCommandsOnTheWorkingTable()
	{
		CommandEngine engine = Engine();
		// North appears twice (10 and 4), so grouping by Region gives North 14, South 7.5 and East
		// 1.
		engine.Ae7xW7w0w["ᴁ Current Table"] = new aeTable(new object[,] {
			{ "Region", "Sales" }, { "North", 10.0 }, { "South", 7.5 }, { "North", 4.0 }, { "East", 1.0 } }, true);
		// rates has no South key and a West row that matches nothing, so only North gets a Rate.
		engine.Ae7xW7w0w["rates"] = new aeTable(new object[,] { { "Region", "Rate" }, { "North", 1.5 }, { "West", 2.0 } }, true);
		// targets gives South 8 and North 12; East has no target.
		engine.Ae7xW7w0w["targets"] = new aeTable(new object[,] { { "Region", "Target" }, { "South", 8.0 }, { "North", 12.0 } }, true);
		// Separator placed between the parts of the sort setting built below, where the middle
		// part is left empty.
		string sep = aeCore.Ae3kQKK;

		// Traced: grouping gives North 14, South 7.5, East 1; the descending sort and keeping two
		// rows drop East; the total row then sums 14+7.5=21.5 for Sales, 1.5 for Rate (South is
		// empty) and 12+8=20 for Target; the last command keeps the four named columns in that
		// order.
		string err = await Run(engine,
			"FUNCTION by region",
			Set(539, "Region"), Set(585, g[107]), Set(587, g[107]), Set(590, g[371]), Command(468),    // group by Region, sum Sales
			Set(499, "rates"), Set(539, "Region"), Set(571, g[107]), Command(488),                      // fill Rate from the rates table
			Set(499, "targets"), Set(539, "Region"), Set(571, g[107]), Set(574, g[371]), Command(464),  // merge in Target
			Set(742, "Sales" + sep + sep + g[811]), Command(458),                                       // sort rows by Sales, descending
			Set(756, g[107]), Set(757, g[107]), Set(758, "2"), Command(459),                             // keep the first two rows
			Set(759, g[763]), Set(565, g[371]), Set(762, g[107]), Command(485),                          // append the total row
			Set(506, g[107]), Set(507, "Region"), Set(507, "Sales"), Set(507, "Rate"), Set(507, "Target"), Command(456));   // pick the columns

		Assert.Null(err);
		aeTable table = Current(engine);
		Assert.Equal(new[] { "Region", "Sales", "Rate", "Target" }, table.Aejk8zw.Values);
		// The total row's label cell comes back as an empty string, not null.
		Assert.Equal(new[] { "North", "South", "" }, table.Aex1xZK[0]);
		Assert.Equal(new double?[] { 14, 7.5, 21.5 }, table.AeJ6bzg[1]);
		// South's Rate stays null because rates had no South key, and the total counts only the
		// one present value.
		Assert.Equal(new double?[] { 1.5, null, 1.5 }, table.AeJ6bzg[2]);
		Assert.Equal(new double?[] { 12, 8, 20 }, table.AeJ6bzg[3]);
	}

	[Fact]
	public async Task UnknownCommandsAndMissingTablesReturnTheEngineErrors()
	{
		CommandEngine engine = Engine();

		// An unknown command word comes back after the g[452] prefix; a line that is neither an
		// assignment nor a command gives g[453].
		Assert.Equal(g[452] + "nosuchcommand", await Run(engine, g[243] + "nosuchcommand"));
		Assert.Equal(g[453], await Run(engine, "plain text"));
		// A table name that does not exist gives g[568], while the same command with no table set
		// gives g[569].
		Assert.Equal(g[568], await Run(engine, Set(499, "nosuchtable"), Command(488)));
		Assert.Equal(g[569], await Run(engine, Command(488)));
		// None of these failed runs changed the five-row working table.
		Assert.Equal(5, Current(engine).Ae2xw3gb);
	}

	[Fact]
	public async Task KeyFilterReportsItsErrorAndKeepsTheWorkingTable()
	{
		CommandEngine engine = Engine();

		// Only the key setting is given before the filter command; the error starts with g[451],
		// and the table keeps its rows and both headers.
		string err = await Run(engine, Set(597, "a"), Command(457));

		Assert.StartsWith(g[451], err);
		Assert.Equal(5, Current(engine).Ae2xw3gb);
		Assert.Equal(new[] { "Name", "Amount" }, Current(engine).Aejk8zw.Values);
	}

	[Fact]
	public async Task WritesTheWorkingTableToADelimitedFile()
	{
		CommandEngine engine = Engine();
		string path = Path.Combine(aeCore.RootFolder, "engine-out.csv");
		// Deleting first means the lines read below can only come from this run; File.Delete does
		// nothing when the file is absent.
		File.Delete(path);

		string err = await Run(engine, Set(670, path), Set(609, g[614]), Command(460));

		Assert.Null(err);
		string[] lines = File.ReadAllLines(path);
		// One header line plus five rows; lines[3] is the third data row, c with Amount 5 written
		// without a decimal part.
		Assert.Equal(6, lines.Length);
		Assert.Equal("Name,Amount", lines[0]);
		Assert.Equal("c,5", lines[3]);
	}

	[Fact]
	public async Task WritingAnEmptyTableReportsIt()
	{
		CommandEngine engine = Engine();
		// With an empty table, the write command puts the g[779] message into the first cell of
		// the working table and creates no file.
		engine.Ae7xW7w0w["ᴁ Current Table"] = new aeTable();

		await Run(engine, Set(670, Path.Combine(aeCore.RootFolder, "never.csv")), Command(460));

		Assert.Equal(g[779], Current(engine).Aex1xZK[0][0]);
		Assert.False(File.Exists(Path.Combine(aeCore.RootFolder, "never.csv")));
	}

	[Fact]
	public async Task FetchesAUrlIntoTheWorkingTable()
	{
		using TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		// Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		// One-shot HTTP server: it reads the request without parsing it, answers with a JSON array
		// of two objects and closes.
		Task server = Task.Run(async () =>
		{
			using TcpClient client = await listener.AcceptTcpClientAsync();
			using NetworkStream stream = client.GetStream();
			byte[] buffer = new byte[4096];
			await stream.ReadAsync(buffer);
			string body = "[{\"city\":\"Oslo\",\"visits\":12},{\"city\":\"Rome\",\"visits\":7}]";
			// Content-Length counts UTF-8 bytes, matching the encoded body.
			byte[] reply = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body);
			await stream.WriteAsync(reply);
		});
		CommandEngine engine = Engine();

		string err = await Run(engine, Set(576, "GET"), Set(769, "http://127.0.0.1:" + port + "/data"), Set(676, g[778]), Command(489));
		// Awaiting the server task rethrows anything that failed inside it.
		await server;

		Assert.Null(err);
		aeTable table = Current(engine);
		// The object keys become headers in order, and the numeric visits values become numbers.
		Assert.Equal(new[] { "city", "visits" }, table.Aejk8zw.Values);
		Assert.Equal(new[] { "Oslo", "Rome" }, table.Aex1xZK[0]);
		Assert.Equal(new double?[] { 12, 7 }, table.AeJ6bzg[1]);
	}

	[Fact]
	public async Task StoredFunctionIsRefusedByTheLicenceCheck()
	{
		CommandEngine engine = Engine();
		// A stored function with a single command line; AeQ8wX3b answers g[404] instead of a
		// result.
		StoredQuery function = new StoredQuery { Name = "f" };
		function.Function.Add(Command(459));

		Assert.Equal(g[404], await engine.AeQ8wX3b(function, new CancellationTokenSource()));
	}

	[Fact]
	public async Task MacroPlaybackIsRefusedByTheLicenceCheck()
	{
		CommandEngine engine = Engine();
		engine.Ae7q8wgj = "macro";
		engine.Ae0jBQ1z.Add(new List<string> { Command(459) });

		// Playback of the recorded macro answers g[403], Aej1zj with index 0 returns null, and the
		// table keeps its five rows.
		Assert.Equal(g[403], await engine.AeYQG(new CancellationTokenSource()));
		Assert.Null(await engine.Aej1zj(0, new CancellationTokenSource()));
		Assert.Equal(5, Current(engine).Ae2xw3gb);
	}

	[Fact]
	public async Task DateRangeHelpersReadTheConnectorSettings()
	{
		CommandEngine engine = Engine();
		// With these two settings, AeJ5qxK returns yesterday and Ae0jvQx returns today, both in
		// the format passed in.
		engine.Ae6jbjG[g[790]] = g[351];
		engine.Ae6jbjG[g[795]] = g[350];
		string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
		string today = DateTime.Today.ToString("yyyy-MM-dd");

		Assert.Equal(yesterday, await engine.AeJ5qxK("yyyy-MM-dd", new CancellationTokenSource()));
		Assert.Equal(today, await engine.Ae0jvQx("yyyy-MM-dd", new CancellationTokenSource()));

		// An explicit g[789] value is returned as given instead of the computed day.
		engine.Ae6jbjG[g[789]] = "2024-03-01";
		Assert.Equal("2024-03-01", await engine.AeJ5qxK("yyyy-MM-dd", new CancellationTokenSource()));

		// Without the day, month and year tokens in the format, blank dates stay blank.
		string start = "2024-03-01", end = string.Empty;
		engine.Ae6jbjG[g[650]] = "7";
		engine.Aejb8jY(ref start, ref end, "yyyy-MM-dd");
		Assert.Equal(string.Empty, end);
	}

	[Fact]
	public async Task AssigningABraceValueAgainReplacesIt()
	{
		CommandEngine engine = Engine();
		// Both lines assign v; the stored value keeps its braces and only the second one remains.
		Assert.Null(await Run(engine, g[105] + "v={a}", g[105] + "v={b}"));
		Assert.Equal("{b}", engine.Ae6jbjG["v"]);
	}

	[Fact]
	public async Task SummaryTakesTheUpperQuartileFromTheTopAndCanReplaceEveryValueColumn()
	{
		CommandEngine rows = Engine();
		// The summary row is appended after the five data rows, so it is read at index 5.
		Assert.Null(await Run(rows, Set(759, g[763]), Set(565, g[378]), Set(762, g[107]), Command(485)));
		Assert.Equal(4.25, Current(rows).AeJ6bzg[1][5]);

		CommandEngine columns = Engine();
		// Summary across columns with the same summing choice as the total row in the first test,
		// named Total: it takes Amount's place, and with one value column each row's total equals
		// its own Amount.
		Assert.Null(await Run(columns, Set(760, g[365]), Set(758, "1"), Set(565, g[371]), Set(563, "Total"), Command(485)));
		Assert.Equal(new[] { "Name", "Total" }, Current(columns).Aejk8zw.Values);
		Assert.Equal(new double?[] { 3, 1, 5, 2, 4 }, Current(columns).AeJ6bzg[1]);
	}

	[Fact]
	public async Task ColumnCommandsAnswerAnEmptySelectionAndFinishTheirSteps()
	{
		CommandEngine empty = Engine();
		// A column selection that matches nothing (ZZZ) answers g[877].
		Assert.Equal(g[877], await Run(empty, Set(509, g[107]), Set(512, "ZZZ"), Set(534, g[548]), Set(549, "x"), Set(550, "y"), Command(463)));

		CommandEngine inserted = Engine();
		// The new Note column lands between Name and Amount.
		Assert.Null(await Run(inserted, Set(523, g[107]), Set(525, aeCore.IndexToLetters(1)), Set(526, "Note"), Command(456)));
		Assert.Equal(new[] { "Name", "Note", "Amount" }, Current(inserted).Aejk8zw.Values);

		// Text to date goes through a number first.
		CommandEngine converted = Engine();
		aeTable days = new aeTable(converted);
		// The texts "1.5" and "2" are read as numbers before becoming dates; 1.5 comes back as
		// 1899-12-31 12:00, the half day being noon.
		days.addColumn(new string[] { "1.5", "2" }, "Day");
		converted.Ae7xW7w0w["ᴁ Current Table"] = days;
		Assert.Null(await Run(converted, Set(583, "x Day" + aeCore.Ae3kQKK + g[340] + " DateTime"), Command(467)));
		Assert.Equal(3, Current(converted).Aej5wg1b(0));
		Assert.Equal(new DateTime(1899, 12, 31, 12, 0, 0), Current(converted).AeJWGY(0)[0]);
	}

	[Fact]
	public async Task SortingKeepsTheRowsTiedAtAnEmptyLevel()
	{
		CommandEngine engine = Engine();
		// Row c now ties with row a at 3.
		Current(engine).AeJ6bzg[1][2] = 3.0;

		// Ascending on Amount with an empty second level: b 1, d 2, then a and c tied at 3 in
		// their original order, then e 4.
		Assert.Null(await Run(engine, Set(742, "Amount" + aeCore.Ae3kQKK + aeCore.Ae3kQKK + "up"), Set(742, ""), Command(458)));
		Assert.Equal(new[] { "b", "d", "a", "c", "e" }, Current(engine).Aex1xZK[0]);
	}

	[Fact]
	public async Task LoadingAJsonFileThatIsNotThereReportsIt()
	{
		CommandEngine engine = Engine();
		// No test creates this file, so the load command returns an error beginning with g[449].
		string err = await Run(engine, Set(670, Path.Combine(aeCore.RootFolder, "missing.json")), Set(676, g[778]), Command(472));
		Assert.StartsWith(g[449], err);
	}

	// Two overlapping sends to a server that drops each connection after half a second: each puts back the
	// certificate check it found, so none is left in place afterwards.
	[Fact]
	public async Task OverlappingSelfSignedMailSendsLeaveNoCertificateCheckBehind()
	{
		using TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		int port = ((IPEndPoint)server.LocalEndpoint).Port;
		// Accepts two connections and drops each 500 ms later without sending anything.
		_ = Task.Run(async () =>
		{
			for (int i = 0; i < 2; i++)
			{
				TcpClient client = await server.AcceptTcpClientAsync();
				_ = Task.Delay(500).ContinueWith(_ => client.Dispose());
			}
		});
		string attachment = Path.Combine(aeCore.RootFolder, "mail.txt");
		File.WriteAllText(attachment, "x");
		// Both sends use the same arguments, the listener's port and the attachment written above.
		Task<bool> Send() => CommandEngine.AeBx4g("127.0.0.1", "a@example.com", "s", "b", "false", "A", new List<string> { "b@example.com" }, false, attachment, "true", port, "", "", "", new CancellationTokenSource());

		Task<bool> first = Send();
		// The 150 ms gap starts the second send while the first connection is still held, so the
		// two overlap.
		await Task.Delay(150);
		Task<bool> second = Send();
		// Each send fails once its connection is dropped.
		await Assert.ThrowsAnyAsync<Exception>(() => first);
		await Assert.ThrowsAnyAsync<Exception>(() => second);
		// The process-wide callback is back to null after both sends end.
		Assert.Null(ServicePointManager.ServerCertificateValidationCallback);
	}
}
