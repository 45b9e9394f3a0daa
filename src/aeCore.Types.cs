using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
	// The outcome of one HTTP request as SendRequestForResultAsync hands it back.
	internal class HttpRequestResult
	{
		public bool IsSuccessStatusCode;
		public int StatusCode;
		public string ReasonPhrase;
		public string Content;
		public string ExceptionMessage;
	}

	// One licence entry of the core or of a connector (Aej9bZK).
	internal class LicenseEntry
	{
		public string Product;
		public string Version;
		public string Description;
		public string LicenseKey;
		public string License;
		public string Expiry;

		// The last six values are taken by the registration call but not kept: nothing reads them.
		public LicenseEntry(string product, string version, string description, string licenseKey, string license, string expiry, string extra1, string extra2, string extra3, string extra4, string extra5, string extra6)
		{
			Product = product;
			Version = version;
			Description = description;
			LicenseKey = licenseKey;
			License = license;
			Expiry = expiry;
		}
	}

	// One entry of the ribbon's connectors menu (a menu item with its parent's id; null is a top entry).
	public class CustomMenuItem : Syncfusion.Blazor.Navigations.MenuItemModel
	{
		public string ParentId { get; set; }
	}

	// A map view prepared for one url: it sizes the shared map renderer.
	internal class aeMap
	{
		public string Url;
		public View Renderer;

		public aeMap(string url, View renderer)
		{
			Url = url;
			Renderer = renderer;
		}

		public Task Ae6kA1Q(double width, double height)
		{
			Renderer.WidthRequest = width;
			Renderer.HeightRequest = height;
			return Task.CompletedTask;
		}
	}

	// A timeout per request: the shared client has no overall timeout, its handler applies the one
	// set on each request (100 seconds when none is set) and reports it as a TimeoutException.
	internal static class HttpRequestExtensions
	{
		static readonly HttpRequestOptionsKey<TimeSpan> TimeoutKey = new HttpRequestOptionsKey<TimeSpan>("Timeout");

		internal static void Ae5xwxw(this HttpRequestMessage request, TimeSpan timeout)
		{
			request.Options.Set(TimeoutKey, timeout);
		}

		internal static TimeSpan GetTimeout(this HttpRequestMessage request)
		{
			return request.Options.TryGetValue(TimeoutKey, out TimeSpan timeout) ? timeout : TimeSpan.FromSeconds(100);
		}

		internal class TimeoutHandler : DelegatingHandler
		{
			public TimeoutHandler(HttpMessageHandler inner) : base(inner)
			{
			}

			protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
			{
				using CancellationTokenSource timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
				timeoutCts.CancelAfter(request.GetTimeout());
				try
				{
					return await base.SendAsync(request, timeoutCts.Token).ConfigureAwait(false);
				}
				catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
				{
					throw new TimeoutException();
				}
			}
		}
	}
}
