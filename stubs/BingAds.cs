// Stands in for the Bing Ads SDK types the Bing Ads report page uses (BingAdsApi, BingAdsSession, ReportDefinition,
// ModuleFunction). The SDK is not served here: these hold the credentials and the names the page reads, and call no service.
namespace PririTia.aeConnectorBingAds
{
	// A service client opened with the account's credentials for the time of one action.
	public class BingAdsApi : IDisposable
	{
		public string Credentials { get; }

		public BingAdsApi(string credentials) => Credentials = credentials;

		public void Dispose() { }
	}

	// A reporting session opened with the account's credentials for the time of one action.
	public class BingAdsSession : IDisposable
	{
		public string Credentials { get; }

		public BingAdsSession(string credentials) => Credentials = credentials;

		public void Dispose() { }
	}

	// A report kind: its key and the name shown for it.
	public class ReportDefinition
	{
		public string Key { get; set; }

		public string DisplayName { get; set; }
	}

	// A report field (attribute or metric): its name and the name shown for it.
	public class ModuleFunction
	{
		public string Name { get; set; }

		public string DisplayName { get; set; }
	}
}
