// Stands in for Syncfusion.Blazor's service registration (Syncfusion.Blazor, a paid component suite not used here):
// AddSyncfusionBlazor registers the dialog service the pages inject. No licence key is involved.
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Blazor.Popups;

namespace Syncfusion.Blazor
{
	public static class SyncfusionBlazorServiceCollectionExtensions
	{
		public static IServiceCollection AddSyncfusionBlazor(this IServiceCollection services)
		{
			services.AddScoped<SfDialogService>();
			return services;
		}
	}
}
