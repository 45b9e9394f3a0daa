using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleAdWords
{
	/// <summary>Google Ads accounts (a token per account).</summary>
	internal class AeX7bZq : AeAdsAccounts<AeX7bZq> { }

	/// <summary>A customer account linked to a signed-in account: its manager (login) customer id.</summary>
	internal class AdsCustomer
	{
		internal string AekZBx;
	}

	/// <summary>The Google Ads plug-in: the members the host calls and those its report page reads.</summary>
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

		/// <summary>The lines the report page was opened with (a saved query).</summary>
		internal static List<string> AeQwWX { get; set; } = new List<string>();

		public static string Aeq9x8yJ { get; } = "Google Ads";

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

		/// <summary>Opens the report page (its route) with the given lines and hands back the lines it builds.</summary>
		public async Task<List<string>> AeQQGW(string action, List<string> values, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return values;
			if (!aeCore.AeXQv4g) await aeCore.Ae1xvgw;
			AeQwWX = values ?? new List<string>();
			return await AeXJ9wj.Ae5qVyv("/googleadwords/adsreports", AeQwWX, 700, 800, cts);
		}

		/// <summary>
		/// Runs a report job. An account that is not signed in gets the connectors' not-authorised message; the
		/// report requests themselves are not in the source, so no job name is dispatched.
		/// </summary>
		public async Task<object> Aeg9xg(string action, string message, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			return await AeX7bZq.AeNotSignedIn(AeXJ9wj, cts);
		}

		/// <summary>
		/// The customer accounts linked to an account, keyed by customer id. Not recoverable from the source: the
		/// service's address and reply fields; none are listed.
		/// </summary>
		internal Task<Dictionary<string, AdsCustomer>> AeJ3xv(string account, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, AdsCustomer>());
	}
}
