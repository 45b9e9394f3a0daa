/*
 * Each test drives the main page, or one of its parts, through bUnit. It writes files and folders
 * under aeCore.AeqJ5jx, renders the component, then clicks buttons, changes selects and answers
 * prompt dialogs. After each step it waits until the markup or the state of aeCore.AekvXk changes.
 * Tests that open a workbook wait up to ten seconds for the sheet tabs, then wait for Aej8xy4b to
 * turn false before doing anything more. Because much of this state sits in static aeCore members,
 * the "core" collection makes these tests run one after another rather than in parallel.
 */
using System.Collections.ObjectModel;
using Bunit;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using PririTia;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Navigations;
using Xunit;

namespace PririTia.Tests;

// The main page as the program shows it: file browser, workbook sheets, debug sheet, menu, query status.
[Collection("core")]
public class MainPageTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance of the class for each test, so each test gets its own context,
	/// and Dispose releases it.
	/// </summary>
	readonly BunitContext ctx = new BunitContext();

	public MainPageTests()
	{
		BlazorWebViewHost.UseStandIns();
		// Clears the engine reference so a workbook left open by an earlier test never shows on
		// this page.
		aeCore.AekvXk.Aex9w8w0y = null;
		ctx.Services.AddSyncfusionBlazor();
		// Loose mode makes JavaScript interop calls that were not set up return default values
		// instead of throwing, which the Syncfusion components need.
		ctx.JSInterop.Mode = JSRuntimeMode.Loose;
	}

	public void Dispose() => ctx.Dispose();

	// A file the browser's filter keeps: its name holds the filter entry.
	static string Kept(string name) => name + aeCore.g[1175] + ".xlsx";

	/// <summary>
	/// Writes a workbook with two sheets, One (Name over alpha) and Two (Other over beta), under a
	/// name the browser keeps. SaveAs replaces any file left with the same name.
	/// </summary>
	static string Book(string name)
	{
		string path = Path.Combine(aeCore.AeqJ5jx, Kept(name));
		using XLWorkbook workbook = new XLWorkbook();
		IXLWorksheet one = workbook.AddWorksheet("One");
		one.Cell(1, 1).Value = "Name";
		one.Cell(2, 1).Value = "alpha";
		IXLWorksheet two = workbook.AddWorksheet("Two");
		two.Cell(1, 1).Value = "Other";
		two.Cell(2, 1).Value = "beta";
		workbook.SaveAs(path);
		return path;
	}

	IRenderedComponent<AppMainRazor> Page() => ctx.Render<AppMainRazor>();

	/// <summary>
	/// Matches on the exact text of the button; First throws if no button has that label.
	/// </summary>
	static void Button(IRenderedComponent<AppMainRazor> page, string label) => page.FindAll("button").First(b => b.TextContent == label).Click();

	/// <summary>
	/// Waits for the prompt dialog, types the answer and confirms it; an empty answer is how the
	/// tests check the refusal path.
	/// </summary>
	void Answer(IRenderedComponent<AppMainRazor> page, string text)
	{
		page.WaitForElement("div.e-dialog");
		page.Find("input.e-input").Input(text);
		Button(page, "OK");
	}

	[Fact]
	public void ListsRootFolderAndMovesIntoFolderAndBack()
	{
		// The root holds a folder, a file the filter keeps and a .txt file it drops. Folders are
		// listed in square brackets.
		Directory.CreateDirectory(Path.Combine(aeCore.AeqJ5jx, "browse"));
		File.WriteAllText(Path.Combine(aeCore.AeqJ5jx, Kept("listed")), "");
		File.WriteAllText(Path.Combine(aeCore.AeqJ5jx, "skipped.txt"), "");
		var page = Page();
		Assert.Same(page.Instance, aeCore.MainRazor);
		Assert.Contains(">[browse]<", page.Markup);
		Assert.Contains(Kept("listed"), page.Markup);
		Assert.DoesNotContain("skipped.txt", page.Markup);
		Assert.DoesNotContain(aeCore.g[1174], page.Markup);

		// Entering the folder shows the aeCore.g[1174] entry, which is absent at the root; picking
		// that entry brings the root listing back.
		page.Find("select[size='12']").Change("[browse]");
		Assert.Contains(aeCore.g[1174], page.Markup);
		Assert.DoesNotContain(Kept("listed"), page.Markup);
		page.Find("select[size='12']").Change(aeCore.g[1174]);
		Assert.Contains(Kept("listed"), page.Markup);
	}

	[Fact]
	public void NewFolderIsMadeFromThePromptAndAnEmptyAnswerMakesNone()
	{
		string made = Path.Combine(aeCore.AeqJ5jx, "made");
		var page = Page();
		Button(page, "New folder");
		Answer(page, "made");
		page.WaitForAssertion(() => Assert.True(Directory.Exists(made)));
		// Folder creation runs asynchronously, so the test waits for Aej8xy4b to go back to false
		// before it checks the markup.
		page.WaitForAssertion(() => Assert.False(page.Instance.Aej8xy4b));
		Assert.Contains(aeCore.g[1174], page.Markup);

		Button(page, "New folder");
		Answer(page, "");
		page.WaitForAssertion(() => Assert.Empty(page.FindAll("div.e-dialog")));
		// The pause leaves time for any late folder creation to land before the check that nothing
		// appeared inside "made".
		Thread.Sleep(200);
		page.WaitForAssertion(() => Assert.False(page.Instance.Aej8xy4b));
		Assert.Empty(Directory.GetDirectories(made));
	}

	[Fact]
	public void OpensWorkbookFromListShowsSheetsAndSwitchesSheets()
	{
		string path = Book("listbook");
		var page = Page();
		page.Find("select[size='12']").Change(Path.GetFileName(path));
		Button(page, "Open");
		// The tab strip lists the aeCore.g[141] tab first, then the sheet names in workbook order.
		page.WaitForAssertion(() => Assert.Equal(new[] { aeCore.g[141], "One", "Two" }, page.FindAll("button.e-tab-text").Select(t => t.TextContent)), TimeSpan.FromSeconds(10));
		Assert.Equal(path, aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AevqZK);
		// Opening a workbook does not render any sheet's cells; alpha appears only after the One
		// tab is clicked.
		Assert.DoesNotContain(">alpha<", page.Markup);
		page.WaitForAssertion(() => Assert.False(page.Instance.Aej8xy4b));

		page.FindAll("button.e-tab-text").First(t => t.TextContent == "One").Click();
		page.WaitForAssertion(() => Assert.Contains(">alpha<", page.Markup));
		page.FindAll("button.e-tab-text").First(t => t.TextContent == "Two").Click();
		page.WaitForAssertion(() => Assert.Contains(">beta<", page.Markup));
		Assert.DoesNotContain(">alpha<", page.Markup);
	}

	[Fact]
	public void OpensLocalFileThroughThePicker()
	{
		string path = Book("pickbook");
		var page = Page();
		Button(page, "Open local file");
		Answer(page, path);
		page.WaitForAssertion(() => Assert.Contains("One", page.FindAll("button.e-tab-text").Select(t => t.TextContent)), TimeSpan.FromSeconds(10));
		Assert.Equal(path, aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AevqZK);
	}

	[Fact]
	public void MenuItemRunsItsCommand()
	{
		string path = Book("menubook");
		var page = Page();
		page.Find("select[size='12']").Change(Path.GetFileName(path));
		Button(page, "Open");
		page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("button.e-tab-text")), TimeSpan.FromSeconds(10));
		page.WaitForAssertion(() => Assert.False(page.Instance.Aej8xy4b));
		// Takes the first menu entry; its id, prefixed by aeCore.g[1205], is what the page shows
		// once the command has run.
		string id = aeCore.AekvXk.Aeq8gJq[0].Id;
		page.FindAll("div.e-menu-item").First(item => item.TextContent.StartsWith(aeCore.AekvXk.Aeq8gJq[0].Text)).Click();
		page.WaitForAssertion(() => Assert.Contains(aeCore.g[1205] + id, page.Markup));
	}

	[Fact]
	public void CellPickWaitsForTheHeaderOk()
	{
		string path = Book("pickcell");
		var page = Page();
		page.Find("select[size='12']").Change(Path.GetFileName(path));
		Button(page, "Open");
		page.WaitForAssertion(() => Assert.Equal(path, aeCore.AekvXk.Aex9w8w0y?.AeJkqJ?.AevqZK), TimeSpan.FromSeconds(10));
		page.WaitForAssertion(() => Assert.False(page.Instance.Aej8xy4b));
		// With the range "One!B2:C3" stored, the pick answers with its top-left cell, "One!B2",
		// and only after the header OK button is clicked.
		aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeQGz8x = "One!B2:C3";
		// Runs on the renderer's dispatcher; the task stays pending until AeQ8v0vQ is set and the
		// green button is clicked.
		Task<string> pick = page.InvokeAsync(() => page.Instance.Aeg1kJ(false, new CancellationTokenSource()));
		Assert.True(SpinWait.SpinUntil(() => page.Instance.AeQ8v0vQ != null, TimeSpan.FromSeconds(5)));
		page.Find("div.ae-green button").Click();
		Assert.True(pick.Wait(TimeSpan.FromSeconds(5)));
		Assert.Equal("One!B2", pick.Result);
		Assert.Equal(AppMainRazor.HeaderModes.None, page.Instance.HeaderMode);
	}

	[Fact]
	public void StatusMessageShows()
	{
		var page = Page();
		aeCore.AekvXk.AejkKZ("status one");
		page.WaitForAssertion(() => Assert.Contains("status one", page.Find("select option[selected]").TextContent));
	}

	[Fact]
	public void QueryStatusStopCancelsTheRunningQuery()
	{
		// Ae4xzbz is paired with AeJK0v2x in the finally block, so a failing assertion still runs
		// the cleanup. The source read afterwards is the one the stop button must cancel.
		aeCore.Ae4xzbz();
		try
		{
			var status = ctx.Render<AppMain_QueryStatus>(p => p.Add(s => s.Aej2q7yB, new ObservableCollection<string>()));
			CancellationTokenSource query = aeCore.AekvXk.AexvYw;
			status.Find("button").Click();
			Assert.True(query.IsCancellationRequested);
		}
		finally
		{
			aeCore.AeJK0v2x();
		}
	}

	[Fact]
	public void DebugSheetClickRaisesCellClickWithTheCell()
	{
		CommandEngine engine = new CommandEngine(aeCore.AekvXk, WorkbookHandle.WorkbookKind.ExcelFile, null, Book("cellbook"));
		// Row 0 of the table is the header "Head", so the value cell is in sheet row 2. Its click
		// reports the letters for column index 0 followed by "2".
		engine.Ae7xW7w0w["ᴁ Current Table"] = new aeTable(new object[,] { { "Head" }, { "value" } }, true);
		aeCore.AekvXk.Aex9w8w0y = engine;
		string clicked = null;
		var sheet = ctx.Render<AppMain_DebugSheet>(p => p.Add(s => s.CellClick, cell => clicked = cell));
		sheet.FindAll("button.aeb").First(b => b.TextContent == "value").Click();
		Assert.Equal(aeCore.IndexToLetters(0) + "2", clicked);
	}

	[Fact]
	public void StepResultsShowAColumnWithNoRowsAndLargeNumbersWhole()
	{
		var page = Page();
		CommandEngine engine = new CommandEngine(aeCore.AekvXk, WorkbookHandle.WorkbookKind.ExcelFile, null, null);
		// A column with a header and no rows still puts "Sales" in the step results.
		aeTable empty = new aeTable();
		empty.addColumn(new double?[0], "Sales");
		engine.Ae7xW7w0w["ᴁ Current Table"] = empty;
		aeCore.AekvXk.Aex9w8w0y = engine;
		Assert.True(page.InvokeAsync(() => page.Instance.Ae8qG0z2y()).Result);
		page.WaitForAssertion(() => Assert.Contains(aeCore.g[1196] + "Sales" + aeCore.g[1197], page.Markup));

		// Large numbers appear whole, without exponent or fraction: 5e9 shows as 5000000000, and
		// -1000000.25 loses its fraction and shows as -1000000.
		engine.Ae7xW7w0w["ᴁ Current Table"] = new aeTable(new object[,] { { "N" }, { 5e9 }, { -1000000.25 } }, true);
		Assert.True(page.InvokeAsync(() => page.Instance.Ae8qG0z2y()).Result);
		page.WaitForAssertion(() => Assert.Contains(aeCore.g[1196] + "5000000000" + aeCore.g[1197], page.Markup));
		Assert.Contains(aeCore.g[1196] + "-1000000" + aeCore.g[1197], page.Markup);
	}

	[Fact]
	public void DebugSheetShowsLargeNegativesAndExponentsWhole()
	{
		// A fresh Guid in the name keeps this file from clashing with files from other tests or
		// earlier runs.
		string path = Path.Combine(aeCore.AeqJ5jx, "debug" + Guid.NewGuid().ToString("N") + ".xlsx");
		using (XLWorkbook workbook = new XLWorkbook()) { workbook.AddWorksheet("One").Cell(1, 1).Value = "x"; workbook.SaveAs(path); }
		CommandEngine engine = new CommandEngine(aeCore.AekvXk, WorkbookHandle.WorkbookKind.ExcelFile, null, path);
		engine.Ae7xW7w0w["ᴁ Current Table"] = new aeTable(new object[,] { { "Head" }, { -1234567.0 }, { 1.5E-07 } }, true);
		aeCore.AekvXk.Aex9w8w0y = engine;
		var sheet = ctx.Render<AppMain_DebugSheet>();
		var texts = sheet.FindAll("button.aen").Select(b => b.TextContent).ToList();
		// The debug sheet shows -1234567.0 as "-1234567", while the small value 1.5E-07 keeps its
		// exponent form.
		Assert.Contains("-1234567", texts);
		Assert.Contains("1.5E-07", texts);
	}
}
