// Stands in for the platform web view of a BlazorWebView (see BlazorWebViewRoot.razor).
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Microsoft.Maui.Controls;
using Syncfusion.Blazor.Popups;

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
	public partial class BlazorWebViewRoot : IDisposable
	{
		// Empty for the main window; else the id of a window the program opened.
		[Parameter]
		public string WindowId { get; set; }

		[Inject]
		IJSRuntime JS { get; set; }

		[Inject]
		IServiceProvider Services { get; set; }

		[Inject]
		INavigationInterception NavigationInterception { get; set; }

		// Set once the browser window routes its own navigation, as a web view does; the root components render from then on.
		bool started;
		Window window;
		BlazorWebView webView;
		BlazorWebViewHost.HostWindow hostWindow;
		DotNetObjectReference<BlazorWebViewRoot> reference;
		readonly List<TaskCompletionSource<string>> prompts = new List<TaskCompletionSource<string>>();

		bool IsMain => string.IsNullOrEmpty(WindowId);

		protected override void OnInitialized()
		{
			if (IsMain)
			{
				window = BlazorWebViewHost.MainWindow;
				BlazorWebViewHost.SetMainRoot(this, SynchronizationContext.Current);
			}
			else if (BlazorWebViewHost.Windows.TryGetValue(WindowId, out hostWindow))
			{
				window = hostWindow.Window;
				hostWindow.Root = this;
			}
			webView = BlazorWebViewHost.FindWebView(window?.Page);
			if (webView != null)
			{
				// The page is attached to this browser window now: detached from an earlier one, then loaded.
				BlazorWebViewHost.SendLoaded(window.Page, false);
				BlazorWebViewHost.SendLoaded(window.Page, true);
			}
		}

		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			if (!firstRender) return;
			await NavigationInterception.EnableNavigationInterceptionAsync();
			started = true;
			StateHasChanged();
			if (!IsMain || BlazorWebViewHost.MainRoot != this) return;
			reference = DotNetObjectReference.Create(this);
			double[] display = await JS.InvokeAsync<double[]>("blazorWebViewHost.start", reference);
			BrowserDeviceDisplay.Instance.Set(display[0], display[1], display[2]);
			BlazorWebViewHost.ShowPendingWindows(this);
		}

		// A watched browser window was closed by the user.
		[JSInvokable]
		public void WindowClosed(string id) => BlazorWebViewHost.WindowClosed(id);

		internal void ShowWindow(string id, BlazorWebViewHost.HostWindow entry)
		{
			entry.Shown = true;
			_ = CallAsync<bool>("blazorWebViewHost.open", id, entry.Url, entry.Width, entry.Height);
		}

		internal void CloseBrowserWindow(string id) => _ = CallAsync<bool>("blazorWebViewHost.close", id);

		internal void CloseBrowserWindow() => _ = CallAsync<bool>("blazorWebViewHost.closeSelf");

		// Calls the host script of this browser window on its renderer; default when the window has gone.
		internal Task<T> CallAsync<T>(string identifier, params object[] args)
		{
			TaskCompletionSource<T> result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			try
			{
				_ = InvokeAsync(async () =>
				{
					try
					{
						result.TrySetResult(await JS.InvokeAsync<T>(identifier, args));
					}
					catch (Exception)
					{
						result.TrySetResult(default);
					}
				});
			}
			catch (Exception)
			{
				result.TrySetResult(default);
			}
			return result.Task;
		}

		// The prompt of the page shown here (SfDialogService); null when none is registered or the window goes away.
		internal Task<string> PromptAsync(string content, string title)
		{
			SfDialogService dialogs = Services.GetService<SfDialogService>();
			if (dialogs == null) return Task.FromResult<string>(null);
			TaskCompletionSource<string> result = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
			lock (prompts) prompts.Add(result);
			_ = InvokeAsync(async () =>
			{
				try
				{
					result.TrySetResult(await dialogs.PromptAsync(content, title));
				}
				catch (Exception)
				{
					result.TrySetResult(null);
				}
			});
			return result.Task;
		}

		public void Dispose()
		{
			reference?.Dispose();
			lock (prompts)
			{
				foreach (TaskCompletionSource<string> prompt in prompts) prompt.TrySetResult(null);
			}
			if (IsMain && BlazorWebViewHost.MainRoot == this)
			{
				BlazorWebViewHost.RemoveMainRoot(this);
				if (webView != null) BlazorWebViewHost.SendLoaded(window.Page, false);
			}
			if (hostWindow != null && hostWindow.Root == this)
			{
				// A closed browser window ends its circuit; a reloaded one starts a new circuit at once.
				hostWindow.Root = null;
				BlazorWebViewHost.SendLoaded(window.Page, false);
				string id = WindowId;
				BlazorWebViewHost.HostWindow entry = hostWindow;
				Task.Delay(TimeSpan.FromSeconds(5)).ContinueWith(_ =>
				{
					if (entry.Root == null) BlazorWebViewHost.WindowClosed(id);
				}, TaskScheduler.Default);
			}
		}
	}
}
