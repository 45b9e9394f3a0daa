using CommunityToolkit.Maui;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Syncfusion.Blazor;

namespace PririTia
{
	public static class AppProgram
	{
		// Builds the MAUI app and starts the core before the first page.
		public static MauiApp CreateMauiApp()
		{
			MauiAppBuilder builder = MauiApp.CreateBuilder();
			builder.UseMauiApp<App>().UseMauiCommunityToolkit();
			builder.Services.AddMauiBlazorWebView();
			builder.Services.AddSyncfusionBlazor();
			aeCore.AekvXk ??= new aeCore();
			aeCore.AekvXk.Initialize();
			return builder.Build();
		}
	}
}
