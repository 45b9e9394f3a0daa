// Stands in for the addresses a BlazorWebView's platform web view answers: every path gets the document of a browser
// window (BlazorWebViewDocument), whose root components' own router then shows the page for the path.
namespace Microsoft.AspNetCore.Components.WebView.Maui
{
	[Route("/{*path}")]
	public sealed class BlazorWebViewPath : ComponentBase
	{
	}
}
