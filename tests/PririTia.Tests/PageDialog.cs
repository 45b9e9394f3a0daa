using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using PririTia;
using Syncfusion.Blazor;
using Xunit;

namespace PririTia.Tests;

// An engine with a working table, one of the connectors' pages opened by it as its popup; arrange runs before the
// engine is made.
class PageDialog<TPage> : IDisposable where TPage : IComponent
{
	internal readonly BunitContext Context = new BunitContext();
	internal readonly CommandEngine Engine;
	internal readonly PopupWindow Popup;
	internal readonly Task<List<string>> Caller;
	internal readonly IRenderedComponent<TPage> Page;

	internal PageDialog(string url, Action arrange = null)
	{
		BlazorWebViewHost.UseStandIns();
		Context.Services.AddSyncfusionBlazor();
		Context.JSInterop.Mode = JSRuntimeMode.Loose;
		Context.Render<AppMainRazor>();
		arrange?.Invoke();
		Engine = new CommandEngine(aeCore.AekvXk, WorkbookHandle.WorkbookKind.ExcelFile, null, null);
		Engine.Ae7xW7w0w["ᴁ Current Table"] = new aeTable(new object[,] { { "Region", "Sales" }, { "North", 10.0 } }, true);
		Caller = Engine.Ae5qVyv(url, null, 700, 800, new CancellationTokenSource());
		SpinWait.SpinUntil(() => aeCore.Ae8kVk8q.ContainsKey(url), 5000);
		Popup = aeCore.Ae8kVk8q[url];
		Context.Services.GetRequiredService<NavigationManager>().NavigateTo(url);
		Page = Context.Render<TPage>();
	}

	internal Task Click(string label, int index = 0) => Page.FindAll("button").Where(button => button.TextContent == label).ElementAt(index).ClickAsync(new MouseEventArgs());

	internal void Pick(int select, string value) => Page.FindAll("select.e-dropdownlist")[select].Change(value);

	internal string Status => Page.Find("div.ae-status").TextContent.Trim();

	internal IEnumerable<string> Options(string select, int index) => Page.FindAll(select)[index].QuerySelectorAll("option").Select(option => option.TextContent);

	internal async Task<List<string>> Answer() => await Caller.WaitAsync(TimeSpan.FromSeconds(10));

	// Without an account OK keeps the dialog open with the page's message; a sign-in gives no account and says so
	// through the page's own message, without any outside call.
	internal async Task RefusesWithoutAnAccount()
	{
		await Click("OK");
		Assert.Equal(aeCore.g[4595], Status);
		await Click("New");
		Assert.Equal(aeCore.g[4592], Status);
		Assert.False(Caller.IsCompleted);
	}

	// Cancel hands back the cancelled answer.
	internal async Task CancelLeavesTheCancelledResult()
	{
		await Click("Cancel");
		await Answer();
		Assert.Equal(new List<string> { "!Cancelled" }, Popup.Ae5j0zK4q);
	}

	public virtual void Dispose() => Context.Dispose();
}
