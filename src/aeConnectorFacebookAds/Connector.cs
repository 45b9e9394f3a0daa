using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
	/// <summary>An entry of an ads account's cache: a campaign, ad set, ad or field with its level and id.</summary>
	internal class Ae7xg4qx
	{
		internal string AeVK1bZ;
		internal string AeXX0xW;
		internal string id;
	}

	/// <summary>The cached entries of one kind.</summary>
	internal class Ae8j5w9jQ
	{
		internal List<Ae7xg4qx> Ae4kw5kY = new List<Ae7xg4qx>();
	}
}

namespace PririTia.aeConnectorFacebookAds
{
	/// <summary>Facebook Ads accounts (a token per account).</summary>
	internal class AeXbzV : AeAdsAccounts<AeXbzV> { }

	/// <summary>An ad account as the account picker lists it.</summary>
	public class AdAccount
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}

	/// <summary>The Facebook Ads plug-in: the members the host calls and those its insights page reads.</summary>
	internal class Connector
	{
		public Connector() { }

		public Connector(Ae4k1jXK host)
		{
			Ae3vqz8x = this;
			AeXJ9wj = host;
		}

		internal static Connector Ae3vqz8x;

		public static Ae4k1jXK AeXJ9wj { get; set; } = null;

		/// <summary>The lines the insights page was opened with (a saved query).</summary>
		internal static List<string> AeQwWX { get; set; } = new List<string>();

		/// <summary>The cache of each account: its entries by kind. Filled by the service's lists, which are not in the source.</summary>
		internal static Dictionary<string, Dictionary<string, Ae8j5w9jQ>> AeQ1bgW = new Dictionary<string, Dictionary<string, Ae8j5w9jQ>>();

		public static string Aeq9x8yJ { get; } = "Facebook Ads";

		public static string AeJB0zv => typeof(Connector).Namespace.Replace(aeCore.g[294], string.Empty);

		/// <summary>Menu categories: the accounts entry every connector has.</summary>
		public static NameValueCollection AeQYZ2v
		{
			get
			{
				NameValueCollection options = new NameValueCollection();
				options.Add(aeCore.g[1287], aeCore.g[1287]);
				return options;
			}
		}

		public string AeJW3k8g() { return AeJB0zv; }
		public string AeQB2z9x() { return Aeq9x8yJ; }
		public NameValueCollection Ae2qg4jj() { return AeQYZ2v; }

		/// <summary>Opens the insights page (its route) with the given lines and hands back the lines it gives.</summary>
		public async Task<List<string>> AeQQGW(string action, List<string> values, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return values;
			if (!aeCore.AeXQv4g) await aeCore.Ae1xvgw;
			AeQwWX = values ?? new List<string>();
			return await AeXJ9wj.Ae5qVyv("/facebookads/adsinsights", AeQwWX, 700, 800, cts);
		}

		/// <summary>
		/// Runs a report job. An account that is not signed in gets the connectors' not-authorised message; the
		/// report requests themselves are not in the source, so no job name is dispatched.
		/// </summary>
		public async Task<object> Aeg9xg(string action, string message, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			return await AeXbzV.AeNotSignedIn(AeXJ9wj, cts);
		}
	}
}
