// Stands in for Microsoft.AspNetCore.Components.WebView.Maui (BlazorWebView, RootComponent, AddMauiBlazorWebView):
// the MAUI view that hosts Blazor root components. The package is not served here and its platform web view cannot run
// on this machine; BlazorWebViewHost serves each view's root components to a browser window instead.
using System.Collections.ObjectModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
	// A view that shows Blazor root components; the browser window that shows it starts at StartPath.
	public class BlazorWebView : View
	{
		public string HostPage { get; set; }

		public string StartPath { get; set; } = "/";

		public RootComponentsCollection RootComponents { get; } = new RootComponentsCollection();
	}

	public class RootComponentsCollection : ObservableCollection<RootComponent>
	{
	}

	// A root component of a BlazorWebView: its type, the selector of the host page element it renders in, and its parameters.
	public class RootComponent
	{
		public string Selector { get; set; }

		public Type ComponentType { get; set; }

		public IDictionary<string, object> Parameters { get; set; }
	}

	public static class BlazorWebViewServiceCollectionExtensions
	{
		// The program's services: the host gives the web views' components what the program registers here.
		public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services)
		{
			BlazorWebViewHost.ProgramServices = services;
			return services;
		}
	}
}
