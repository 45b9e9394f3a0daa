/*
 * Each test builds a small .xlsx file with ClosedXML in its own temporary folder, opens it through
 * aeCore.AekvXk.Aej6q1vg, and then checks reads, writes, appends, cell edits, sheet changes, PDF
 * export and stored macros and queries against the handle left on aeCore.AekvXk.Aex9w8w0y.AeJkqJ.
 * That handle lives on shared static state, so Dispose calls AeYbg on it before deleting the
 * folder, and the "core" collection keeps these tests from running in parallel with the rest of
 * that collection. Several tests save with AezV and then reopen to see what persisted. The last
 * test points GoogleSheetsApi.Ae7x9z3vW at a local HttpListener and resets it in finally.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using ClosedXML.Excel;
using PririTia;
using Xunit;

namespace PririTia.Tests;

// The workbook jobs of WorkbookHandle on .xlsx files written into a temporary folder.
[Collection("core")]
public class WorkbookTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for each test, so each test gets its own folder and file.
	/// </summary>
	readonly string folder;
	readonly string file;
	/// <summary>
	/// Passed to every async call and never cancelled in these tests.
	/// </summary>
	readonly CancellationTokenSource cts = new CancellationTokenSource();

	public WorkbookTests()
	{
		folder = Path.Combine(Path.GetTempPath(), "PririTia.Workbook." + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		file = Path.Combine(folder, "book.xlsx");
		using (XLWorkbook book = new XLWorkbook())
		{
			IXLWorksheet data = book.AddWorksheet("Data");
			data.Cell(1, 1).Value = "Name";
			data.Cell(1, 2).Value = "Amount";
			data.Cell(1, 3).Value = "When";
			data.Cell(1, 4).Value = "Twice";
			string[] names = { "a", "b", "c" };
			// Rows 2 to 4 hold a, b and c. Row 3 gets no Amount, so B3 stays blank. Amount is row
			// * 1.5, giving 3 and 6, and the Twice formula doubles these to 6 and 12. The dates
			// are 2024-02-01 to 2024-04-01.
			for (int row = 2; row <= 4; row++)
			{
				data.Cell(row, 1).Value = names[row - 2];
				if (row != 3) data.Cell(row, 2).Value = row * 1.5;
				data.Cell(row, 3).Value = new DateTime(2024, row, 1);
				data.Cell(row, 4).FormulaA1 = "B" + row + "*2";
			}
			book.AddWorksheet("Labels").Cell(1, 1).Value = "Total";
			IXLWorksheet old = book.AddWorksheet("Old");
			old.Cell(1, 1).Value = "Hidden text";
			// The hidden sheet belongs in the full sheet list but not in the visible one, and its
			// text must stay out of the PDF.
			old.Visibility = XLWorksheetVisibility.Hidden;
			book.SaveAs(file);
		}
	}

	public void Dispose()
	{
		// The null-conditional chain lets cleanup run even when a test never opened a workbook.
		aeCore.AekvXk.Aex9w8w0y?.AeJkqJ?.AeYbg();
		// Deletion errors are swallowed so that cleanup cannot fail a test.
		try { Directory.Delete(folder, true); } catch { }
	}

	async Task<WorkbookHandle> Open()
	{
		// A null result means success. The Google Sheets test passes an account name where this
		// passes null.
		string err = await aeCore.AekvXk.Aej6q1vg(WorkbookHandle.WorkbookKind.ExcelFile, null, file, cts);
		Assert.Null(err);
		// The opened handle is read back from shared state, because the open call returns only an
		// error text.
		return aeCore.AekvXk.Aex9w8w0y.AeJkqJ;
	}

	[Fact]
	public async Task Open_ListsSheetsAndKeepsHiddenOnesOutOfTheVisibleList()
	{
		WorkbookHandle book = await Open();
		// The name comes from the file name without its extension: "book.xlsx" gives "book".
		Assert.Equal("book", book.AekvKk);
		Assert.Equal(new[] { "Data", "Labels", "Old" }, book.Ae6jwQk);
		Assert.Equal(new[] { "Data", "Labels" }, book.Ae1qb5kq());
	}

	[Fact]
	public async Task Open_MissingFile_ReturnsMessage()
	{
		string err = await aeCore.AekvXk.Aej6q1vg(WorkbookHandle.WorkbookKind.ExcelFile, null, Path.Combine(folder, "none.xlsx"), cts);
		Assert.StartsWith(aeCore.g[1164], err);
	}

	[Fact]
	public async Task ReadRange_DetectsTypes_KeepsBlanks_ReadsFormulaValues()
	{
		WorkbookHandle book = await Open();
		// A plain read from A1 takes row 1 as headers and gives 3 data rows. The formula column
		// Twice gets the same kind, 2, as Amount. The blank B3 reads as null, while the formula
		// over it reads as 0.
		aeTable table = await book.AeLFPC5b("Data", "A1", null, false, false, cts);
		Assert.Equal(3, table.Ae2xw3gb);
		Assert.Equal(new[] { "Name", "Amount", "When", "Twice" }, new[] { table.Aexyjg(0), table.Aexyjg(1), table.Aexyjg(2), table.Aexyjg(3) });
		Assert.Equal(new[] { 1, 2, 3, 2 }, new[] { table.Aej5wg1b(0), table.Aej5wg1b(1), table.Aej5wg1b(2), table.Aej5wg1b(3) });
		Assert.Equal(new[] { "a", "b", "c" }, table.Aex1xZK[0]);
		Assert.Equal(new double?[] { 3, null, 6 }, table.AeJ6bzg[1]);
		Assert.Equal(new DateTime(2024, 3, 1), table.Ae6xj8wV[2][1]);
		Assert.Equal(new double?[] { 6, 0, 12 }, table.AeJ6bzg[3]);
	}

	[Fact]
	public async Task ReadWholeTab_ResolvesTheNameIgnoringCase()
	{
		WorkbookHandle book = await Open();
		// The lower-case "data" still finds the sheet "Data".
		aeTable table = await book.AeG3xj("data", cts);
		Assert.Equal(3, table.Ae2xw3gb);
		Assert.Equal(4, table.Aejk8zw.Count);
	}

	[Fact]
	public async Task WriteTable_AtCell_AndTransposed_ReadsBackTheSame()
	{
		WorkbookHandle book = await Open();
		aeTable table = await book.AeLFPC5b("Data", "A1", null, false, false, cts);
		// The normal write at B2 lays the headers across row 2, so "Amount" lands in C2. The
		// transposed write at C3 lays them down column C, so "Amount" lands in C4.
		Assert.Null(await book.AeQvX7hv("Out", "B2", false, false, false, false, table, false, false, cts));
		Assert.Null(await book.AeQvX7hv("Turned", "C3", false, false, false, false, table, false, true, cts));
		aeTable normal = await book.AeLFPC5b("Out", "B2", null, false, false, cts);
		aeTable turned = await book.AeLFPC5b("Turned", "C3", null, false, true, cts);
		Assert.Equal("Amount", book.AeQ5gVG("Out", "C2", "yyyy-MM-dd"));
		Assert.Equal("Amount", book.AeQ5gVG("Turned", "C4", "yyyy-MM-dd"));
		// A transposed read keys its series by sheet row - 1: from C3 the keys start at 2.
		foreach ((aeTable read, int key) in new[] { (normal, 0), (turned, 2) })
		{
			Assert.Equal(table.Aex1xZK[0], read.Aex1xZK[key]);
			Assert.Equal(table.AeJ6bzg[1], read.AeJ6bzg[key + 1]);
			Assert.Equal(table.Ae6xj8wV[2], read.Ae6xj8wV[key + 2]);
		}
		// After a write, "Out" shows up in AeJJ2xg, while the sheets test finds this collection
		// empty after AezV.
		Assert.Contains("Out", book.AeJJ2xg);
	}

	[Fact]
	public async Task AppendTable_AddsRowsBelowTheExistingOnes()
	{
		WorkbookHandle book = await Open();
		aeTable table = await book.AeLFPC5b("Data", "A1", null, false, false, cts);
		// Appending the three rows read from Data to Data itself gives 6 rows, with the names
		// repeated in order.
		Assert.Null(await book.AeqjYk(false, "Data", "A1", false, false, table, cts));
		aeTable read = await book.AeLFPC5b("Data", "A1", null, false, false, cts);
		Assert.Equal(6, read.Ae2xw3gb);
		Assert.Equal(new[] { "a", "b", "c", "a", "b", "c" }, read.Aex1xZK[0]);
	}

	[Fact]
	public async Task EditCell_ChangesOnlyADifferentValue()
	{
		WorkbookHandle book = await Open();
		// The call returns true only when the value changes, and the sheet name is matched
		// ignoring case. Writing "" clears the cell, so the read that follows gives null.
		Assert.True(await book.AeLmf0w("data", "B3", "7", cts));
		Assert.Equal("7", book.AeQ5gVG("Data", "B3", "yyyy-MM-dd"));
		Assert.False(await book.AeLmf0w("Data", "B3", "7", cts));
		Assert.True(await book.AeLmf0w("Data", "B3", "", cts));
		Assert.Null(book.AeQ5gVG("Data", "B3", "yyyy-MM-dd"));
	}

	[Fact]
	public async Task Sheets_CreateHideDelete_AndSurviveSaveAndReopen()
	{
		WorkbookHandle book = await Open();
		Assert.Null(await book.Ae1j3zYx("New", cts));
		// A name starting with ᴁ is listed in Ae6jwQk after reopening but left out of Ae1qb5kq,
		// like the hidden sheet Old.
		Assert.Null(await book.Ae1j3zYx("ᴁ PririTia Queries", cts));
		Assert.Null(await book.DeleteWorksheet("Labels", cts));
		Assert.Equal(new[] { "Data", "New" }, book.Ae1qb5kq());
		Assert.True(await book.AeLmf0w("New", "A1", "kept", cts));
		Assert.Null(await book.AezV(cts));
		Assert.Empty(book.AeJJ2xg);
		book = await Open();
		// After reopening, the file order is kept: the original sheets come first without the
		// deleted Labels, followed by the new sheets in the order they were created.
		Assert.Equal(new[] { "Data", "Old", "New", "ᴁ PririTia Queries" }, book.Ae6jwQk);
		Assert.Equal(new[] { "Data", "New" }, book.Ae1qb5kq());
		Assert.Equal("kept", book.AeQ5gVG("New", "A1", "yyyy-MM-dd"));
	}

	[Fact]
	public async Task Pdf_OfTheVisibleSheets_IsWritten()
	{
		WorkbookHandle book = await Open();
		string pdf = Path.Combine(folder, "book.pdf");
		Assert.Null(await book.AejyYX(pdf, false, false, cts));
		// Latin1 maps each byte to one char and back, so string offsets equal byte offsets and
		// GetBytes restores the raw stream bytes.
		string text = System.Text.Encoding.Latin1.GetString(File.ReadAllBytes(pdf));
		Assert.StartsWith("%PDF", text);
		// The page contents are deflated streams: inflate each to read the shown texts.
		System.Text.StringBuilder shown = new System.Text.StringBuilder();
		// Each "stream\n" match is checked. A preceding 'd' marks the tail of "endstream", which
		// is skipped. The data starts 7 chars after the match. Streams that are not zlib data
		// throw InvalidDataException and are ignored.
		for (int start = text.IndexOf("stream\n"); start >= 0; start = text.IndexOf("stream\n", start + 1))
		{
			int end = text.IndexOf("endstream", start);
			if (end < 0 || text[start - 1] == 'd') continue;
			byte[] packed = System.Text.Encoding.Latin1.GetBytes(text.Substring(start + 7, end - start - 7));
			try
			{
				using (var inflate = new System.IO.Compression.ZLibStream(new MemoryStream(packed), System.IO.Compression.CompressionMode.Decompress))
				using (var reader = new StreamReader(inflate, System.Text.Encoding.Latin1))
					shown.Append(reader.ReadToEnd());
			}
			catch (InvalidDataException) { }
		}
		// "Amount" comes from Data, "Total" comes from Labels, and the hidden sheet Old must not
		// appear.
		Assert.Contains("Amount", shown.ToString());
		Assert.Contains("Total", shown.ToString());
		Assert.DoesNotContain("Hidden text", shown.ToString());
	}

	[Fact]
	public async Task MacroAndQueryStores_RoundTripThroughTheirHiddenSheets()
	{
		WorkbookHandle book = await Open();
		// One block of two lines is stored under the key "Data!B2".
		List<List<string>> blocks = new List<List<string>> { new List<string> { "set worksheet=Data", "set topleftcell=B2" } };
		Assert.Null(await book.AeqQq8y("Data!B2", blocks, cts));
		StoredQuery query = new StoredQuery();
		query.Function.Add("line one");
		Assert.Null(await book.AeGx1z("Data!C3", query, cts));
		Assert.Null(await book.AezV(cts));
		book = await Open();
		// After saving and reopening, only the stored key is listed, and AejKxQ names both stores'
		// sheets.
		Assert.Equal(new[] { "Data!B2" }, book.AeQ7zV0x());
		Assert.Equal(blocks[0], book.Ae0q0zvj("Data!B2")[0]);
		Assert.Equal(new[] { "line one" }, book.Aeqw1xy("Data!C3").Function);
		Assert.Contains("ᴁ PririTia Macros", book.AejKxQ);
		Assert.Contains("ᴁ PririTia Queries", book.AejKxQ);
	}

	[Fact]
	public async Task WriteTable_Transposed_ClearsOnlyItsBlock_AndReadsBackOneSeries()
	{
		WorkbookHandle book = await Open();
		aeTable wide = new aeTable(new object[,] { { "Name", "Amount", "When" }, { "a", 1.0, 2.0 } }, true);
		Assert.True(await book.AeLmf0w("Labels", "C2", "keep", cts));
		// The transposed write at A1 puts the three headers in A1 to A3 and the values in column
		// B, so C2 keeps "keep".
		Assert.Null(await book.AeQvX7hv("Labels", "A1", false, false, false, false, wide, false, true, cts));
		Assert.Equal("keep", book.AeQ5gVG("Labels", "C2", "yyyy-MM-dd"));
		Assert.Equal("When", book.AeQ5gVG("Labels", "A3", "yyyy-MM-dd"));

		// A single column with three rows, written transposed at C3, becomes one row. Read back
		// transposed, it is keyed 2 (row 3 - 1) and holds a, b and c.
		aeTable one = new aeTable(new object[,] { { "Name" }, { "a" }, { "b" }, { "c" } }, true);
		Assert.Null(await book.AeQvX7hv("Turned", "C3", false, false, false, false, one, false, true, cts));
		aeTable turned = await book.AeLFPC5b("Turned", "C3", null, false, true, cts);
		Assert.Equal(new[] { "a", "b", "c" }, turned.Aex1xZK[2]);
	}

	[Fact]
	public async Task Rerun_WithASheetNameAsTheSelection_SetsTheWorksheet()
	{
		await Open();
		CommandEngine engine = aeCore.AekvXk.Aex9w8w0y;
		// With the selection set to a sheet name, running the command replaces the first stored
		// line, "set worksheet=Old", with one that names Data.
		engine.AeJkqJ.AejJXW = "Data";
		engine.AeJ3j8x6x = new StoredQuery { Name = "q" };
		engine.AeJ3j8x6x.Function.Add(aeCore.g[243] + "x");
		engine.AeJ3j8x6x.Ae6jK6zj.Add("set worksheet=Old");
		Assert.Null(await engine.context(aeCore.g[226], cts));
		Assert.Equal("set worksheet=Data", engine.AeJ3j8x6x.Ae6jK6zj[0]);
	}

	// A Google Sheets mirror against a local stand-in of the service that lists Data and a hidden internal
	// sheet, answers every tab with the same three rows and records each request.
	[Fact]
	public async Task GoogleSheets_SaveKeepsTheInternalSheets_AndClearingBelowTheHeaderClearsTheServiceRows()
	{
		int port;
		// Binding port 0 lets the system pick a free port. The listener is then released so that
		// HttpListener can take that port.
		using (TcpListener free = new TcpListener(IPAddress.Loopback, 0)) { free.Start(); port = ((IPEndPoint)free.LocalEndpoint).Port; }
		using HttpListener service = new HttpListener();
		service.Prefixes.Add("http://127.0.0.1:" + port + "/");
		service.Start();
		List<string> requests = new List<string>();
		// Until the listener stops, "/book" gets metadata for Data and a hidden "ᴁ Notes" sheet,
		// every other GET gets the same three rows, and any other method gets "{}". Once the
		// listener is disposed, GetContextAsync throws and the loop ends.
		_ = Task.Run(async () =>
		{
			while (service.IsListening)
			{
				HttpListenerContext context;
				try { context = await service.GetContextAsync(); } catch { break; }
				lock (requests) requests.Add(context.Request.HttpMethod + " " + context.Request.RawUrl);
				string body = context.Request.RawUrl == "/book"
					? "{\"properties\":{\"title\":\"Book\"},\"sheets\":[{\"properties\":{\"title\":\"Data\",\"sheetId\":0}},{\"properties\":{\"title\":\"ᴁ Notes\",\"sheetId\":1,\"hidden\":true}}]}"
					: context.Request.HttpMethod == "GET" ? "{\"values\":[[\"Name\",\"Amount\"],[\"a\",1],[\"b\",2]]}" : "{}";
				await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
				context.Response.Close();
			}
		});
		// The base URL is static, so it is reset in finally to keep other tests off this port.
		GoogleSheetsApi.Ae7x9z3vW = "http://127.0.0.1:" + port + "/";
		try
		{
			Assert.Null(await aeCore.AekvXk.Aej6q1vg(WorkbookHandle.WorkbookKind.GoogleSheets, "account", "book", cts));
			WorkbookHandle book = aeCore.AekvXk.Aex9w8w0y.AeJkqJ;
			await book.AexPvv4("Data", cts);
			await book.AexPvv4("ᴁ Notes", cts);

			string saved = Path.Combine(folder, "saved.xlsx");
			Assert.Null(await book.SaveWorkbook(saved, cts));
			// The saved file leaves out the hidden "ᴁ Notes" sheet, while the in-memory workbook
			// Ae5jb4z2y still holds it with "Name" in A1.
			using (XLWorkbook file = new XLWorkbook(saved)) Assert.False(file.Worksheets.Contains("ᴁ Notes"));
			Assert.Equal("Name", book.Ae5jb4z2y.Worksheets["ᴁ Notes"].Range["A1"].Text);

			Assert.True(await book.Ae0w9k2("Data", true, cts));
			// The POST must carry the encoded range on Data that ends at row 3, the last of the
			// three rows the service returns.
			lock (requests) Assert.Contains(requests, r => r.StartsWith("POST") && r.Contains(aeCore.UrlEncode("Data!" + aeCore.g[1322] + aeCore.AejVkW(2) + "3", true)));
		}
		finally
		{
			GoogleSheetsApi.Ae7x9z3vW = null;
		}
	}
}
