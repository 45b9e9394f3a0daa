using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components.WebView.Maui;

namespace PririTia
{
	// The host on this machine: the program's MauiApp, with its windows' BlazorWebViews served to a browser on --urls.
	public static class Program
	{
		public static void Main(string[] args)
		{
			BlazorWebViewHost.UseStandIns();
			MauiApp mauiApp = AppProgram.CreateMauiApp();
			WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
			builder.AddBlazorWebViewHost(mauiApp);
			WebApplication app = builder.Build();
			app.MapBlazorWebViewHost();
			app.Run();
		}
	}
}
