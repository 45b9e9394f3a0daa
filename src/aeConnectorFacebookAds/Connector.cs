using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
	/// <summary>An entry of an ads account's cache: a campaign, ad set, ad or field with its level and id.</summary>
	internal class AdsItem
	{
		internal string AeVK1bZ;
		internal string AeXX0xW;
		internal string id;
	}

	/// <summary>The cached entries of one kind.</summary>
	internal class AdsItemList
	{
		internal List<AdsItem> Ae4kw5kY = new List<AdsItem>();
	}
}

namespace PririTia.aeConnectorFacebookAds
{
	/// <summary>Facebook Ads accounts (a token per account).</summary>
	internal class AeXbzV : AdsAccounts<AeXbzV> { }

	/// <summary>An ad account as the account picker lists it.</summary>
	public class AdAccount
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}

	/// <summary>The Facebook Ads plug-in: the members the host calls and those its insights page reads.</summary>
	internal class Connector : AdsConnector<Connector, AeXbzV>
	{
		public Connector() { }

		public Connector(CommandEngine host) : base(host) { }

		/// <summary>The cache of each account: its entries by kind. Filled by the service's lists, which are not in the source.</summary>
		internal static Dictionary<string, Dictionary<string, AdsItemList>> AeQ1bgW = new Dictionary<string, Dictionary<string, AdsItemList>>();

		public static string Aeq9x8yJ { get; } = "Facebook Ads";

		public string AeQB2z9x() { return Aeq9x8yJ; }

		/// <summary>Opens the insights page (its route) with the given lines and hands back the lines it gives.</summary>
		public Task<List<string>> AeQQGW(string action, List<string> values, CancellationTokenSource cts) => AeOpenPageAsync("/facebookads/adsinsights", values, cts);
	}
}
