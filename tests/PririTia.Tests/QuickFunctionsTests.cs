using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using PririTia;
using PririTia.Function;
using Syncfusion.Blazor;
using Xunit;

namespace PririTia.Tests;

[Collection("core")]
public class QuickFunctionsTests
{
	const string Url = "/function/quickfunctions";

	// An engine with a working table and the query the dialog edits, opened in the page as its popup.
	sealed class Dialog : IDisposable
	{
		internal readonly BunitContext Context = new BunitContext();
		internal readonly CommandEngine Engine;
		internal readonly CancellationTokenSource Cancellation = new CancellationTokenSource();
		internal readonly Task<List<string>> Caller;
		internal readonly IRenderedComponent<QuickFunctions> Page;

		internal Dialog()
		{
			BlazorWebViewHost.UseStandIns();
			Context.Services.AddSyncfusionBlazor();
			Context.JSInterop.Mode = JSRuntimeMode.Loose;
			// The main page is rendered first, so it exists when the engine opens the popup.
			Context.Render<AppMainRazor>();
			Engine = new CommandEngine(aeCore.AekvXk, WorkbookHandle.WorkbookKind.ExcelFile, null, null);
			Engine.Ae7xW7w0w["ᴁ Current Table"] = new aeTable(new object[,] { { "Region", "Sales" }, { "North", 10.0 }, { "South", 7.5 } }, true);
			Engine.Aej6k3qV = new StoredQuery { Name = "Sheet1!B2" };
			Caller = Engine.Ae5qVyv(Url, null, 700, 800, Cancellation);
			// Navigation and rendering wait until the popup for this URL is registered with this
			// engine, so the page renders against this engine's popup.
			SpinWait.SpinUntil(() => aeCore.Ae8kVk8q.TryGetValue(Url, out PopupWindow popup) && popup.AeXzxJ == Engine, 5000);
			Context.Services.GetRequiredService<NavigationManager>().NavigateTo(Url);
			Page = Context.Render<QuickFunctions>();
		}

		internal AngleSharp.Dom.IElement Button(string label) => Page.FindAll("button").Last(button => button.TextContent == label);

		internal string Status => Page.Find("div.quickfunctions > div").TextContent;

		public void Dispose()
		{
			Cancellation.Cancel();
			// Cancelling and then waiting lets the engine call end before the context is disposed.
			Caller.Wait(5000);
			Context.Dispose();
		}
	}

	[Fact]
	public void OpenedByTheEngineListsTheTableColumns()
	{
		using Dialog dialog = new Dialog();

		Assert.Equal(string.Empty, dialog.Status);
		IEnumerable<string> options = dialog.Page.FindAll("option").Select(option => option.TextContent);
		Assert.Contains("Region", options);
		Assert.Contains("Sales", options);
		Assert.Contains(aeCore.IndexToLetters(0) + " (Region)", options);
		// The caller stays blocked while the dialog is open.
		Assert.False(dialog.Caller.IsCompleted);
	}

	[Fact]
	public async Task OkReleasesTheCallerWithTheBuiltLines()
	{
		using Dialog dialog = new Dialog();
		dialog.Page.FindAll("select.e-dropdownlist")[0].Change("Sales");
		dialog.Page.Find("input[type=checkbox]").Change(true);
		dialog.Page.FindAll("select.e-dropdownlist")[1].Change("Region");
		dialog.Page.FindAll("select.e-dropdownlist")[2].Change(aeCore.g[300]);
		dialog.Page.Find("input[placeholder=Value]").Change("North");

		await dialog.Button("Add").ClickAsync(new Microsoft.AspNetCore.Components.Web.MouseEventArgs());
		Assert.Contains("Region" + aeCore.Ae3kQKK + aeCore.g[300] + aeCore.Ae3kQKK + "North",
			dialog.Page.FindAll("select.e-listbox")[1].Children.Select(option => option.TextContent));
		await dialog.Button("OK").ClickAsync(new Microsoft.AspNetCore.Components.Web.MouseEventArgs());

		await dialog.Caller.WaitAsync(TimeSpan.FromSeconds(10));
		// The query name Sheet1!B2 is split into a worksheet line and a top-left cell line.
		Assert.Equal(new[] { "FUNCTION " + aeCore.g[281] + "Sheet1!B2", "set worksheet=Sheet1", "set topleftcell=B2", aeCore.g[264], aeCore.g[265] },
			dialog.Engine.Aej6k3qV.Ae6jK6zj);
		// No cancel result is recorded after OK.
		Assert.Null(dialog.Engine.Aej6k3qV.Aevqy9z);
	}

	[Fact]
	public async Task CancelLeavesTheCancelledResult()
	{
		using Dialog dialog = new Dialog();
		PopupWindow popup = aeCore.Ae8kVk8q[Url];

		await dialog.Button("Cancel").ClickAsync(new Microsoft.AspNetCore.Components.Web.MouseEventArgs());

		await dialog.Caller.WaitAsync(TimeSpan.FromSeconds(10));
		// Cancel hands back "!Cancelled" and records g[47] on the query.
		Assert.Equal(new List<string> { "!Cancelled" }, popup.Ae5j0zK4q);
		Assert.Equal(aeCore.g[47], dialog.Engine.Aej6k3qV.Aevqy9z);
	}

	// A sort line the engine refuses: OK shows the page's message and the dialog stays open.
	[Fact]
	public async Task OkWithARefusedLineKeepsTheDialogOpen()
	{
		using Dialog dialog = new Dialog();
		dialog.Page.FindAll("select.e-dropdownlist")[4].Change(aeCore.IndexToLetters(0) + " (Region)");

		await dialog.Button("Ascending").ClickAsync(new Microsoft.AspNetCore.Components.Web.MouseEventArgs());
		await dialog.Button("OK").ClickAsync(new Microsoft.AspNetCore.Components.Web.MouseEventArgs());

		Assert.StartsWith(aeCore.g[1181] + aeCore.g[6741], dialog.Status);
		Assert.False(dialog.Caller.IsCompleted);
	}
}
