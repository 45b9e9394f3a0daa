using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleAdWords
{
	/// <summary>Google Ads accounts (a token per account).</summary>
	internal class AeX7bZq : AdsAccounts<AeX7bZq> { }

	/// <summary>A customer account linked to a signed-in account: its manager (login) customer id.</summary>
	internal class AdsCustomer
	{
		internal string AekZBx;
	}

	/// <summary>The Google Ads plug-in: the members the host calls and those its report page reads.</summary>
	internal class Connector : AdsConnector<Connector, AeX7bZq>
	{
		public Connector() { }

		public Connector(CommandEngine host) : base(host) { }

		public static string Aeq9x8yJ { get; } = "Google Ads";

		public string AeQB2z9x() { return Aeq9x8yJ; }

		/// <summary>Opens the report page (its route) with the given lines and hands back the lines it builds.</summary>
		public Task<List<string>> AeQQGW(string action, List<string> values, CancellationTokenSource cts) => AeOpenPageAsync("/googleadwords/adsreports", values, cts);

		/// <summary>
		/// The customer accounts linked to an account, keyed by customer id. Not recoverable from the source: the
		/// service's address and reply fields; none are listed.
		/// </summary>
		internal Task<Dictionary<string, AdsCustomer>> AeJ3xv(string account, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, AdsCustomer>());
	}
}
