// Stands in for CommunityToolkit.Maui (not served here): UseMauiCommunityToolkit() and the folder picker
// (CommunityToolkit.Maui.Storage.FolderPicker), which asks for the folder's path through the main page's prompt and
// never picks by itself. The program also imports CommunityToolkit.Maui.Core, .Views and .Alerts without using anything
// from them; an internal placeholder keeps each of those namespaces.
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Maui.Storage;

namespace CommunityToolkit.Maui
{
	public static class AppBuilderExtensions
	{
		public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder)
		{
			builder.Services.AddSingleton(FolderPicker.Default);
			return builder;
		}
	}
}

namespace CommunityToolkit.Maui.Storage
{
	public interface IFolderPicker
	{
		Task<FolderPickerResult> PickAsync(CancellationToken cancellationToken = default);
	}

	public static class FolderPicker
	{
		public static IFolderPicker Default { get; } = new PromptFolderPicker();

		public static Task<FolderPickerResult> PickAsync(CancellationToken cancellationToken = default) => Default.PickAsync(cancellationToken);
	}

	// The folder chosen, or the reason there is none (cancelled).
	public record FolderPickerResult(Folder Folder, Exception Exception)
	{
		public bool IsSuccessful => Exception == null;
	}

	public class FolderPickerException : Exception
	{
		public FolderPickerException(string message) : base(message)
		{
		}
	}

	sealed class PromptFolderPicker : IFolderPicker
	{
		public async Task<FolderPickerResult> PickAsync(CancellationToken cancellationToken = default)
		{
			string path = await BlazorWebViewHost.AskForPathAsync("Path of the folder", "Choose folder").WaitAsync(cancellationToken);
			return path == null
				? new FolderPickerResult(null, new FolderPickerException("Operation cancelled."))
				: new FolderPickerResult(new Folder(path, Path.GetFileName(path.TrimEnd('/', '\\'))), null);
		}
	}
}

namespace CommunityToolkit.Maui.Core.Primitives
{
	public record Folder(string Path, string Name);
}

namespace CommunityToolkit.Maui.Core
{
	static class NamespacePlaceholder
	{
	}
}

namespace CommunityToolkit.Maui.Views
{
	static class NamespacePlaceholder
	{
	}
}

namespace CommunityToolkit.Maui.Alerts
{
	static class NamespacePlaceholder
	{
	}
}
