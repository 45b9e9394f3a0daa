// Stands in for the platform implementations of the MAUI Essentials the program calls (MainThread and the dispatcher,
// Clipboard, FilePicker, DeviceDisplay, Browser/Launcher), which throw on plain net10.0. The main thread is the renderer
// context of the browser window that shows the main window; the clipboard, display and browser launch are that browser's;
// the file picker asks for the path through the main page's prompt (SfDialogService) and never picks by itself.
// BlazorWebViewHost.UseStandIns plugs them in.
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
	// One dispatcher for every thread: work goes to the main window's renderer context (run at once while no browser shows it).
	sealed class MainWindowDispatcher : IDispatcher, IDispatcherProvider
	{
		internal static readonly MainWindowDispatcher Instance = new MainWindowDispatcher();

		internal static SynchronizationContext Context;

		public bool IsDispatchRequired
		{
			get
			{
				SynchronizationContext context = Context;
				return context != null && SynchronizationContext.Current != context;
			}
		}

		public bool Dispatch(Action action)
		{
			SynchronizationContext context = Context;
			if (context == null) action();
			else context.Post(_ => action(), null);
			return true;
		}

		public bool DispatchDelayed(TimeSpan delay, Action action)
		{
			Task.Delay(delay).ContinueWith(_ => Dispatch(action), TaskScheduler.Default);
			return true;
		}

		public IDispatcherTimer CreateTimer() => new MainWindowDispatcherTimer(this);

		public IDispatcher GetForCurrentThread() => this;
	}

	sealed class MainWindowDispatcherTimer : IDispatcherTimer
	{
		readonly IDispatcher dispatcher;
		Timer timer;

		public MainWindowDispatcherTimer(IDispatcher dispatcher)
		{
			this.dispatcher = dispatcher;
		}

		public TimeSpan Interval { get; set; }

		public bool IsRepeating { get; set; } = true;

		public bool IsRunning => timer != null;

		public event EventHandler Tick;

		public void Start()
		{
			if (timer != null) return;
			timer = new Timer(_ => dispatcher.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
		}

		void OnTick()
		{
			if (!IsRepeating) Stop();
			Tick?.Invoke(this, EventArgs.Empty);
		}

		public void Stop()
		{
			timer?.Dispose();
			timer = null;
		}
	}

	// The browser's clipboard; the program's last copied text when the browser does not let the page read it.
	sealed class BrowserClipboard : IClipboard
	{
		string text;

		public bool HasText => !string.IsNullOrEmpty(text);

		public event EventHandler<EventArgs> ClipboardContentChanged;

		public async Task SetTextAsync(string value)
		{
			text = value;
			ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
			BlazorWebViewRoot main = BlazorWebViewHost.MainRoot;
			if (main != null) await main.CallAsync<bool>("blazorWebViewHost.setClipboard", value ?? "");
		}

		public async Task<string> GetTextAsync()
		{
			BlazorWebViewRoot main = BlazorWebViewHost.MainRoot;
			string browserText = main == null ? null : await main.CallAsync<string>("blazorWebViewHost.getClipboard");
			return browserText ?? text;
		}
	}

	sealed class BrowserFilePicker : IFilePicker
	{
		public async Task<FileResult> PickAsync(PickOptions options)
		{
			string path = await BlazorWebViewHost.AskForPathAsync("Path of the file", options?.PickerTitle ?? "Open file");
			return path == null ? null : new FileResult(path);
		}

		public async Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options)
		{
			FileResult file = await PickAsync(options);
			return file == null ? Array.Empty<FileResult>() : new[] { file };
		}
	}

	// The screen of the browser that shows the main window, in pixels (zero until one has connected).
	sealed class BrowserDeviceDisplay : IDeviceDisplay
	{
		internal static readonly BrowserDeviceDisplay Instance = new BrowserDeviceDisplay();

		DisplayInfo info;

		public bool KeepScreenOn { get; set; }

		public DisplayInfo MainDisplayInfo => info;

		public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

		internal void Set(double width, double height, double density)
		{
			info = new DisplayInfo(width, height, density, height >= width ? DisplayOrientation.Portrait : DisplayOrientation.Landscape, DisplayRotation.Rotation0);
			MainDisplayInfoChanged?.Invoke(this, new DisplayInfoChangedEventArgs(info));
		}
	}

	// Opens addresses in a new tab of the browser that shows the main window.
	sealed class BrowserLauncher : IBrowser, ILauncher
	{
		internal static readonly BrowserLauncher Instance = new BrowserLauncher();

		async Task<bool> LaunchAsync(Uri uri)
		{
			BlazorWebViewRoot main = BlazorWebViewHost.MainRoot;
			return main != null && await main.CallAsync<bool>("blazorWebViewHost.launch", uri.ToString());
		}

		public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => LaunchAsync(uri);

		public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(BlazorWebViewHost.MainRoot != null);

		public Task<bool> OpenAsync(Uri uri) => LaunchAsync(uri);

		public Task<bool> OpenAsync(OpenFileRequest request) => Task.FromResult(false);

		public Task<bool> TryOpenAsync(Uri uri) => LaunchAsync(uri);
	}
}
