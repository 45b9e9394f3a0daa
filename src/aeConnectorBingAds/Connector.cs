using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
	/// <summary>
	/// The account store of an ads connector: the connector's account store (ConnectorAccounts) with the sign-in
	/// steps its report page calls. A sign-in result is kept under the account name plus each result key, so the
	/// token the service hands back under g[20] is the account's token.
	/// </summary>
	internal class AdsAccounts<T> : ConnectorAccounts<T>
	{
		static string StoreName => typeof(T).Name;

		/// <summary>Stores a sign-in result for the account.</summary>
		internal static void Ae6jjqK(string account, Dictionary<string, string> values)
		{
			Dictionary<string, string> settings = aeCore.ReadSettings(StoreName);
			foreach (KeyValuePair<string, string> value in values) settings[account + value.Key] = value.Value;
			aeCore.SaveSettings(StoreName, settings);
		}

		/// <summary>Forgets the account and everything stored for it.</summary>
		internal static void AeQ0wYj(string account)
		{
			if (string.IsNullOrEmpty(account)) return;
			Dictionary<string, string> settings = aeCore.ReadSettings(StoreName);
			foreach (string key in new List<string>(settings.Keys)) if (key.StartsWith(account)) settings.Remove(key);
			aeCore.SaveSettings(StoreName, settings);
		}

		// Not recoverable from the source: the service's sign-in exchange (its addresses and reply fields). The
		// sign-in answers with an error entry, the name asked for is none, and the token poll ends with an error.
		internal static Task<Dictionary<string, string>> AeJbz(Dictionary<string, string> parameters, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, string> { { aeCore.g[46], aeCore.g[4592] } });
		internal static Task<string> Ae8gjx(Dictionary<string, string> values, CancellationTokenSource cts) => Task.FromResult<string>(null);
		internal static Task<Dictionary<string, string>> AeQ7wjw(string code, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, string> { { aeCore.g[46], aeCore.g[4592] } });
	}

	/// <summary>
	/// The plug-in members the ads connectors share: the members the host calls and those their report page reads.
	/// TConnector is the connector, TAccounts its account store.
	/// </summary>
	internal class AdsConnector<TConnector, TAccounts> : ConnectorPlugin<TConnector> where TConnector : AdsConnector<TConnector, TAccounts> where TAccounts : AdsAccounts<TAccounts>
	{
		protected AdsConnector() { }

		protected AdsConnector(CommandEngine host) : base(host)
		{
			Ae3vqz8x = (TConnector)this;
		}

		internal static TConnector Ae3vqz8x;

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

		public NameValueCollection Ae2qg4jj() { return AeQYZ2v; }

		/// <summary>Opens the report page (its route) with the given lines and hands back the lines it builds.</summary>
		protected static async Task<List<string>> AeOpenPageAsync(string route, List<string> values, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return values;
			if (!aeCore.IsOnUiThread) await aeCore.UiContext;
			AeQwWX = values ?? new List<string>();
			return await AeXJ9wj.Ae5qVyv(route, AeQwWX, 700, 800, cts);
		}

		/// <summary>
		/// Runs a report job. An account that is not signed in gets the connectors' not-authorised message; the
		/// report requests themselves are not in the source, so no job name is dispatched.
		/// </summary>
		public async Task<object> Aeg9xg(string action, string message, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			string account = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
			if (string.IsNullOrEmpty(account) || account.StartsWith(aeCore.g[117])) account = ConnectorAccounts<TAccounts>.Aeq3jQk();
			string token = await ConnectorAccounts<TAccounts>.Ae8bKb(account, false, cts);
			if (string.IsNullOrEmpty(token)) return aeCore.AeJ8vqk(aeCore.g[2830] + aeCore.Ae3kQKK + account + aeCore.g[2831]);
			return null;
		}
	}
}

namespace PririTia.aeConnectorBingAds
{
	/// <summary>Bing Ads accounts (a token per account).</summary>
	internal class Aex6b6z2j : AdsAccounts<Aex6b6z2j> { }

	/// <summary>The Bing Ads plug-in: the members the host calls and those its report page reads.</summary>
	internal class Connector : AdsConnector<Connector, Aex6b6z2j>
	{
		public Connector() { }

		public Connector(CommandEngine host) : base(host) { }

		public static string Aeq9x8yJ { get; } = "Bing Ads";

		/// <summary>The token of the default account, for the report page's service sessions.</summary>
		internal static string Credentials => Aex6b6z2j.AeQJqV(Aex6b6z2j.Aeq3jQk() + aeCore.g[20]);

		public string AeQB2z9x() { return Aeq9x8yJ; }

		/// <summary>Opens the report page (its route) with the given lines and hands back the lines it builds.</summary>
		public Task<List<string>> AeQQGW(string action, List<string> values, CancellationTokenSource cts) => AeOpenPageAsync("/bingads/reports", values, cts);

		/// <summary>
		/// Not recoverable from the source: how a filter value of the g[1376] category is turned into what the
		/// service takes. The value is handed on as it is.
		/// </summary>
		internal string AeXxvB(string value) => value;
	}
}
