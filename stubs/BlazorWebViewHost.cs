// Stands in for the platform part of a MAUI Blazor Hybrid app (the Mac Catalyst application, its windows and their web
// views), which cannot run on this machine: the program's MauiApp and Application run as they are, and an ASP.NET Core
// server shows each MAUI window's BlazorWebView in a browser window with interactive server rendering. The browser at any
// address without a window id shows the main window (the Application's first window); a window the program opens with
// Application.OpenWindow gets a browser window of its own at its BlazorWebView's StartPath. UseStandIns plugs in the MAUI
// Essentials stand-ins (MainThread, Clipboard, FilePicker, DeviceDisplay, Browser, Launcher) through their internal hooks.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
	public static class BlazorWebViewHost
	{
		// A window opened by the program and the browser window that shows it.
		internal sealed class HostWindow
		{
			public Window Window;
			public string Url;
			public double Width;
			public double Height;
			public bool Shown;
			public BlazorWebViewRoot Root;
		}

		internal static IServiceCollection ProgramServices;
		internal static Microsoft.Maui.Controls.Application Application;
		internal static Window MainWindow;
		internal static readonly ConcurrentDictionary<string, HostWindow> Windows = new ConcurrentDictionary<string, HostWindow>();
		static int lastWindowId;
		static IWebHostEnvironment environment;

		// The browser window that shows the main window, while one is connected.
		internal static BlazorWebViewRoot MainRoot { get; private set; }

		// Plugs in the MAUI Essentials stand-ins; called before the program builds its MauiApp.
		public static void UseStandIns()
		{
			DispatcherProvider.SetCurrent(MainWindowDispatcher.Instance);
			SetInternal(typeof(MainThread), "SetCustomImplementation",
				(Func<bool>)(() => !MainWindowDispatcher.Instance.IsDispatchRequired),
				(Action<Action>)(action => MainWindowDispatcher.Instance.Dispatch(action)));
			SetInternal(typeof(Clipboard), "SetDefault", new BrowserClipboard());
			SetInternal(typeof(FilePicker), "SetDefault", new BrowserFilePicker());
			SetInternal(typeof(DeviceDisplay), "SetCurrent", BrowserDeviceDisplay.Instance);
			SetInternal(typeof(Browser), "SetDefault", BrowserLauncher.Instance);
			SetInternal(typeof(Launcher), "SetDefault", BrowserLauncher.Instance);
		}

		static void SetInternal(Type type, string name, params object[] arguments)
		{
			type.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, arguments);
		}

		// Serves the MauiApp's windows: interactive server rendering, on the address given by --urls (127.0.0.1:5080 when none).
		public static WebApplicationBuilder AddBlazorWebViewHost(this WebApplicationBuilder builder, MauiApp mauiApp)
		{
			if (string.IsNullOrEmpty(builder.Configuration["urls"]))
			{
				builder.WebHost.UseUrls("http://127.0.0.1:5080");
			}
			builder.WebHost.UseStaticWebAssets();
			builder.Services.AddRazorComponents().AddInteractiveServerComponents();
			builder.Services.AddSingleton(mauiApp);

			// The components get the services the program registered on its MauiApp; its singletons stay the MauiApp's own.
			if (ProgramServices != null)
			{
				HashSet<Type> present = builder.Services.Select(descriptor => descriptor.ServiceType).ToHashSet();
				foreach (ServiceDescriptor descriptor in ProgramServices)
				{
					string space = descriptor.ServiceType.Namespace ?? "";
					if (present.Contains(descriptor.ServiceType) || space.StartsWith("Microsoft.Maui") || space.StartsWith("Microsoft.Extensions") || space.StartsWith("System"))
					{
						continue;
					}
					if (descriptor.Lifetime == ServiceLifetime.Singleton && !descriptor.IsKeyedService && !descriptor.ServiceType.IsGenericTypeDefinition)
					{
						Type type = descriptor.ServiceType;
						builder.Services.AddSingleton(type, _ => mauiApp.Services.GetService(type));
					}
					else
					{
						builder.Services.Add(descriptor);
					}
				}
			}
			return builder;
		}

		// Creates the Application with the application-handler stand-in, and its main window, as the platform does at launch.
		public static Window StartApplication(MauiApp mauiApp)
		{
			MauiContext context = new MauiContext(mauiApp.Services);
			Application = (Microsoft.Maui.Controls.Application)mauiApp.Services.GetRequiredService<IApplication>();
			Application.Handler = new BlazorWebViewApplicationHandler(context);
			MainWindow = (Window)((IApplication)Application).CreateWindow(new ActivationState(context));
			((IWindow)MainWindow).Created();
			((IWindow)MainWindow).Activated();
			return MainWindow;
		}

		// Starts the Application, then maps the browser windows' document and the static files; the main window goes
		// when the server stops.
		public static WebApplication MapBlazorWebViewHost(this WebApplication app)
		{
			environment = app.Environment;
			StartApplication(app.Services.GetRequiredService<MauiApp>());
			app.Lifetime.ApplicationStopping.Register(() => ((IWindow)MainWindow).Destroying());

			app.UseStaticFiles();
			app.UseAntiforgery();
			app.MapStaticAssets();
			app.MapRazorComponents<BlazorWebViewDocument>().AddInteractiveServerRenderMode();
			return app;
		}

		// Application.OpenWindow: the window gets a browser window at its BlazorWebView's StartPath.
		internal static void OpenWindow(Window window)
		{
			string id = Interlocked.Increment(ref lastWindowId).ToString();
			string path = "/" + (FindWebView(window.Page)?.StartPath ?? "").TrimStart('/');
			HostWindow entry = new HostWindow
			{
				Window = window,
				Url = new PathString(path).ToUriComponent() + "?window=" + id,
				Width = FirstSize(window.Width, window.MinimumWidth, window.MaximumWidth, 700),
				Height = FirstSize(window.Height, window.MinimumHeight, window.MaximumHeight, 800),
			};
			Windows[id] = entry;
			((IWindow)window).Created();
			((IWindow)window).Activated();
			MainRoot?.ShowWindow(id, entry);
		}

		static double FirstSize(double size, double minimum, double maximum, double fallback)
		{
			foreach (double value in new[] { size, minimum, maximum })
			{
				if (value > 0 && !double.IsInfinity(value)) return value;
			}
			return fallback;
		}

		// Application.CloseWindow: the browser window is closed and the window raises Destroying.
		internal static void CloseWindow(Window window)
		{
			KeyValuePair<string, HostWindow> open = Windows.FirstOrDefault(pair => pair.Value.Window == window);
			if (open.Key == null || !Windows.TryRemove(open.Key, out HostWindow entry)) return;
			entry.Root?.CloseBrowserWindow();
			MainRoot?.CloseBrowserWindow(open.Key);
			MainWindowDispatcher.Instance.Dispatch(() => ((IWindow)entry.Window).Destroying());
		}

		// The user closed the browser window of an open window: the window raises Destroying.
		internal static void WindowClosed(string id)
		{
			if (Windows.TryRemove(id, out HostWindow entry))
			{
				MainWindowDispatcher.Instance.Dispatch(() => ((IWindow)entry.Window).Destroying());
			}
		}

		internal static void SetMainRoot(BlazorWebViewRoot root, SynchronizationContext context)
		{
			MainRoot = root;
			MainWindowDispatcher.Context = context;
		}

		internal static void RemoveMainRoot(BlazorWebViewRoot root)
		{
			if (MainRoot != root) return;
			MainRoot = null;
			MainWindowDispatcher.Context = null;
		}

		// Windows opened before a browser window showed the main window.
		internal static void ShowPendingWindows(BlazorWebViewRoot main)
		{
			foreach (KeyValuePair<string, HostWindow> pair in Windows.Where(pair => !pair.Value.Shown))
			{
				main.ShowWindow(pair.Key, pair.Value);
			}
		}

		// Asks the person at the main window for a path (file and folder pickers) through the page's prompt; null when
		// nobody can be asked or the answer is empty.
		internal static async Task<string> AskForPathAsync(string content, string title)
		{
			BlazorWebViewRoot main = MainRoot;
			string answer = await (main != null ? main.PromptAsync(content, title) : Syncfusion.Blazor.Popups.SfDialogProvider.PromptShownAsync(content, title));
			return string.IsNullOrWhiteSpace(answer) ? null : answer.Trim();
		}

		internal static BlazorWebView FindWebView(Element element)
		{
			if (element == null) return null;
			if (element is BlazorWebView view) return view;
			if (element is ContentPage page) return FindWebView(page.Content);
			foreach (Element child in ((IElementController)element).LogicalChildren)
			{
				BlazorWebView found = FindWebView(child);
				if (found != null) return found;
			}
			return null;
		}

		// Loaded/Unloaded of a page, as the platform raises them when its view is attached and detached.
		internal static void SendLoaded(VisualElement element, bool loaded)
		{
			typeof(VisualElement).GetMethod(loaded ? "SendLoaded" : "SendUnloaded", BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(bool) })
				.Invoke(element, new object[] { false });
		}

		// The host page of a window's BlazorWebView, split around the element its first root component renders in.
		internal sealed class HostPageParts
		{
			public string Head;
			public string BodyStart;
			public string BodyEnd;
		}

		static readonly ConcurrentDictionary<string, HostPageParts> hostPages = new ConcurrentDictionary<string, HostPageParts>();

		internal static HostPageParts ReadHostPage(BlazorWebView view)
		{
			string hostPage = view?.HostPage ?? "";
			string selector = view?.RootComponents.FirstOrDefault()?.Selector ?? "#app";
			return hostPages.GetOrAdd(hostPage + "|" + selector, _ => SplitHostPage(ReadFile(hostPage), selector));
		}

		static string ReadFile(string path)
		{
			if (string.IsNullOrEmpty(path) || environment == null) return null;
			path = path.Replace('\\', '/');
			IFileInfo file = path.StartsWith("wwwroot/")
				? environment.WebRootFileProvider.GetFileInfo(path.Substring("wwwroot/".Length))
				: environment.ContentRootFileProvider.GetFileInfo(path);
			if (!file.Exists) return null;
			using StreamReader reader = new StreamReader(file.CreateReadStream());
			return reader.ReadToEnd();
		}

		static HostPageParts SplitHostPage(string html, string selector)
		{
			HostPageParts parts = new HostPageParts { Head = "<meta charset=\"utf-8\" />", BodyStart = "<div id=\"app\">", BodyEnd = "</div>" };
			if (html != null)
			{
				Match head = Regex.Match(html, @"<head[^>]*>(.*?)</head>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
				Match body = Regex.Match(html, @"<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
				if (head.Success) parts.Head = head.Groups[1].Value;
				if (body.Success)
				{
					// blazor.web.js takes the place of the web view's script.
					string content = Regex.Replace(body.Groups[1].Value, @"<script[^>]*blazor\.webview\.js[^>]*>\s*</script>", "", RegexOptions.IgnoreCase);
					string pattern = selector.StartsWith("#")
						? @"<(\w+)[^>]*\sid\s*=\s*[""']?" + Regex.Escape(selector.Substring(1)) + @"[""']?[^>]*>"
						: @"<(" + Regex.Escape(selector) + @")\b[^>]*>";
					Match open = Regex.Match(content, pattern, RegexOptions.IgnoreCase);
					if (open.Success)
					{
						int end = FindClose(content, open.Groups[1].Value, open.Index + open.Length);
						parts.BodyStart = content.Substring(0, open.Index + open.Length);
						parts.BodyEnd = end < 0 ? "" : content.Substring(end);
					}
				}
			}
			if (!Regex.IsMatch(parts.Head, "<base", RegexOptions.IgnoreCase))
			{
				parts.Head = "<base href=\"/\" />" + parts.Head;
			}
			return parts;
		}

		static int FindClose(string html, string tag, int from)
		{
			int depth = 1;
			foreach (Match match in Regex.Matches(html.Substring(from), @"<(/?)" + Regex.Escape(tag) + @"\b[^>]*>", RegexOptions.IgnoreCase))
			{
				depth += match.Groups[1].Value == "/" ? -1 : 1;
				if (depth == 0) return from + match.Index;
			}
			return -1;
		}
	}

	// Stands in for MAUI's platform ApplicationHandler: Application.OpenWindow and CloseWindow reach it through the public
	// Application.Handler.
	sealed class BlazorWebViewApplicationHandler : IElementHandler
	{
		public BlazorWebViewApplicationHandler(IMauiContext context)
		{
			MauiContext = context;
		}

		public object PlatformView => null;

		public IElement VirtualView { get; private set; }

		public IMauiContext MauiContext { get; private set; }

		public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;

		public void SetVirtualView(IElement view) => VirtualView = view;

		public void UpdateValue(string property)
		{
		}

		public void DisconnectHandler()
		{
		}

		public void Invoke(string command, object args)
		{
			if (command == nameof(IApplication.OpenWindow) && args is Microsoft.Maui.Handlers.OpenWindowRequest request)
			{
				// The Application hands back the window it was asked to open and adds it to its Windows.
				Window window = (Window)((IApplication)VirtualView).CreateWindow(new ActivationState(MauiContext, request.State));
				BlazorWebViewHost.OpenWindow(window);
			}
			else if (command == nameof(IApplication.CloseWindow) && args is Window window)
			{
				BlazorWebViewHost.CloseWindow(window);
			}
		}
	}
}
