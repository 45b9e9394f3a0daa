using System.Net;
using System.Net.Sockets;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using PririTia;
using PririTia.Components;
using Syncfusion.Blazor;
using Xunit;

namespace PririTia.Tests;

[Collection("core")]
public class StartTests
{
	// The program started as the platform starts it, its main page rendered (it registers itself with the core), and an
	// engine that opens popups.
	sealed class Started : IDisposable
	{
		internal readonly BunitContext Context = new BunitContext();
		internal readonly Window Main;
		internal readonly IRenderedComponent<AppMainRazor> Page;
		internal readonly CommandEngine Engine;

		internal Started()
		{
			BlazorWebViewHost.UseStandIns();
			Main = BlazorWebViewHost.StartApplication(AppProgram.CreateMauiApp());
			Context.Services.AddSyncfusionBlazor();
			Context.JSInterop.Mode = JSRuntimeMode.Loose;
			Page = Context.Render<AppMainRazor>();
			Engine = new CommandEngine(aeCore.AekvXk, WorkbookHandle.WorkbookKind.ExcelFile, null, null);
		}

		// Opens a popup through the engine; the caller waits for its answer.
		internal (Task<List<string>> Caller, Window Window, PopupWindow Popup) Open(string url)
		{
			Task<List<string>> caller = Engine.Ae5qVyv(url, new List<string> { "input" }, 500, 400, new CancellationTokenSource());
			Assert.True(SpinWait.SpinUntil(() => aeCore.AeJWzV.ContainsKey(url), 5000));
			Window window = aeCore.AeJWzV[url];
			// The engine lists the window before it asks the Application, on its own thread, to open it. The Application
			// becomes the window's parent after adding it to its Windows, so from then on the checks read a list that
			// no longer changes.
			Assert.True(SpinWait.SpinUntil(() => window.Parent == Microsoft.Maui.Controls.Application.Current, 5000));
			return (caller, window, (PopupWindow)window.Page);
		}

		public void Dispose() => Context.Dispose();
	}

	/// <summary>
	/// Ten seconds bounds each wait, so a popup that never answers fails the test instead of
	/// hanging it.
	/// </summary>
	static Task<List<string>> Answer(Task<List<string>> caller) => caller.WaitAsync(TimeSpan.FromSeconds(10));

	[Fact]
	public void StartUpCreatesTheCoreAndGivesTheMainWindowItsPage()
	{
		// The core is cleared first, so the assertion shows that startup itself creates it.
		aeCore.AekvXk = null;
		Window main = BlazorWebViewHost.StartApplication(AppProgram.CreateMauiApp());

		Assert.NotNull(aeCore.AekvXk);
		Assert.Equal("~6746~", aeCore.g[6746]);
		Assert.Contains(aeCore.AekvXk.Aeq8gJq, item => item.ParentId == "Connectors");
		// The main window's page hosts a BlazorWebView whose single root component is Routes,
		// started at /mainpage.
		BlazorWebView view = Assert.IsType<BlazorWebView>(Assert.IsType<AppPage>(main.Page).Content);
		Assert.Equal("wwwroot/index.html", view.HostPage);
		RootComponent root = Assert.Single(view.RootComponents);
		Assert.Equal(typeof(Routes), root.ComponentType);
		Assert.Equal("/mainpage", root.Parameters["url"]);
	}

	[Fact]
	public void RoutesStartsAtItsUrl()
	{
		using Started started = new Started();

		started.Context.Render<Routes>(parameters => parameters.Add(routes => routes.url, "/mainpage"));

		Assert.EndsWith("/mainpage", started.Context.Services.GetRequiredService<NavigationManager>().Uri);
	}

	[Fact]
	public async Task APopupOpensAtItsPathAndHandsBackThePageResults()
	{
		using Started started = new Started();
		var (caller, window, popup) = started.Open("/start/results");

		Assert.Contains(window, Microsoft.Maui.Controls.Application.Current.Windows);
		Assert.Equal("/start/results", ((BlazorWebView)popup.Content).StartPath);
		Assert.Equal(new[] { "input" }, popup.Inputs);
		popup.Ae5j0zK4q = new List<string> { "chosen" };
		await popup.AeQG8g8y();

		Assert.Equal(new[] { "chosen" }, await Answer(caller));
		// Once answered, the popup window is closed and its URL is dropped from Ae8kVk8q.
		Assert.DoesNotContain(window, Microsoft.Maui.Controls.Application.Current.Windows);
		Assert.False(aeCore.Ae8kVk8q.ContainsKey("/start/results"));
	}

	[Fact]
	public async Task APopupClosedByItsUserAnswersCancelled()
	{
		using Started started = new Started();
		var (caller, window, _) = started.Open("/start/closed");

		((IWindow)window).Destroying();

		// Destroying the window without an answer gives the caller "!Cancelled".
		Assert.Equal(new[] { "!Cancelled" }, await Answer(caller));
	}

	[Fact]
	public async Task ClosingTheMainWindowClosesTheOpenPopups()
	{
		using Started started = new Started();
		var (caller, window, _) = started.Open("/start/open");

		((IWindow)started.Main).Destroying();

		Assert.Equal(new[] { "!Cancelled" }, await Answer(caller));
		Assert.DoesNotContain(window, Microsoft.Maui.Controls.Application.Current.Windows);
		// Closing the main window answers every open popup with "!Cancelled" and empties both
		// registries.
		Assert.Empty(aeCore.Ae8kVk8q);
		Assert.Empty(aeCore.AeJWzV);
	}

	[Fact]
	public void AStatusMessageReachesTheMainPage()
	{
		using Started started = new Started();

		aeCore.AekvXk.AejkKZ("Loaded 3 rows");

		started.Page.WaitForAssertion(() => Assert.Contains("Loaded 3 rows", started.Page.Markup));
	}

	[Fact]
	public void WithoutALicenceTheCheckRefusesAndSaysWhy()
	{
		using Started started = new Started();

		// Both checks fail without a licence, and the page shows g[177].
		Assert.False(aeCore.AekvXk.Aejy1qX(aeCore.Aej6w4xq));
		Assert.False(aeCore.AekvXk.Aejy1qX(aeCore.Aexxqw + "GoogleAnalytics"));

		started.Page.WaitForAssertion(() => Assert.Contains(aeCore.g[177], started.Page.Markup));
	}

	[Fact]
	public async Task ARequestPastItsTimeoutEndsWithTheTimeoutMessage()
	{
		using TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";

		// The listener never accepts or answers. With a 1-second timeout the call returns the
		// timeout text instead of throwing.
		string reply = await aeCore.Ae8kzxX(aeCore.GET, url, null, null, null, null, false, 1, new CancellationTokenSource());

		Assert.Equal("Timed Out - 1 seconds", reply);
	}

	[Fact]
	public void ADelimitedLineEndingInTheSeparatorsFirstCharacterIsReadWhole()
	{
		string path = Path.Combine(aeCore.AeQwK3v, "separator-end.txt");
		File.WriteAllLines(path, new[] { "a~|b~", "c~|d" });

		List<List<string>> columns = aeCore.ReadDelimitedFile(path, "~|", "yyyy-MM-dd", false, false);

		Assert.Equal(new[] { "a", "c" }, columns[0]);
		// The final "~" is only the start of the separator "~|", not a whole one, so it stays in
		// the field.
		Assert.Equal(new[] { "b~", "d" }, columns[1]);
	}

	[Fact]
	public async Task ASecondPopupAtTheSameAddressReplacesTheFirst()
	{
		using Started started = new Started();
		var (first, window, _) = started.Open("/start/twice");

		Task<List<string>> second = started.Engine.Ae5qVyv("/start/twice", new List<string> { "again" }, 500, 400, new CancellationTokenSource());
		// Opening a second popup at the same URL answers the first caller, and the second call
		// gets a new window.
		await Answer(first);
		Assert.True(SpinWait.SpinUntil(() => aeCore.AeJWzV.TryGetValue("/start/twice", out Window open) && open != window && open.Parent == Microsoft.Maui.Controls.Application.Current, 5000));
		PopupWindow popup = (PopupWindow)aeCore.AeJWzV["/start/twice"].Page;
		popup.Ae5j0zK4q = new List<string> { "chosen" };
		await popup.AeQG8g8y();

		Assert.Equal(new[] { "chosen" }, await Answer(second));
		Assert.False(aeCore.AeJWzV.ContainsKey("/start/twice"));
	}

	[Fact]
	public async Task ACancelledPopupDoesNotHandBackTheAnswerOfAnEarlierOne()
	{
		using Started started = new Started();
		var (first, _, popup) = started.Open("/start/earlier");
		popup.Ae5j0zK4q = new List<string> { "chosen" };
		await popup.AeQG8g8y();
		await Answer(first);

		CancellationTokenSource cancel = new CancellationTokenSource();
		Task<List<string>> caller = started.Engine.Ae5qVyv("/start/later", null, 500, 400, cancel);
		Assert.True(SpinWait.SpinUntil(() => aeCore.AeJWzV.ContainsKey("/start/later"), 5000));
		cancel.Cancel();

		// The later popup is cancelled before any answer, and its caller gets an empty list rather
		// than the earlier "chosen".
		Assert.Empty(await Answer(caller));
	}

	[Fact]
	public void ABlankDelimitedLineKeepsEveryColumnInStep()
	{
		string path = Path.Combine(aeCore.AeQwK3v, "blank-line.txt");
		File.WriteAllLines(path, new[] { "a,b", "", "c,d" });

		List<List<string>> columns = aeCore.ReadDelimitedFile(path, ",", "yyyy-MM-dd", false, false);

		// A blank line yields null in every column, so the rows after it stay aligned.
		Assert.Equal(new[] { "a", null, "c" }, columns[0]);
		Assert.Equal(new[] { "b", null, "d" }, columns[1]);
	}
}
