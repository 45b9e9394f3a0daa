/*
 * Two async methods send a GET request built from stored fields plus caller values, then act on
 * the reply. A reply containing g[198] carries a token after its first '='. The token is decoded
 * and split on 'ᴁ' into six fields, whose third and fourth give a key and a status. These are
 * saved through AeqqYb, copied into instance fields and followed on the UI context by AeJ2qyY and
 * Ae8q2kg6z. Other replies clear the token and set the status to AeXz8gy, and outcomes come back
 * as strings from g.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
	public partial class aeCore : INotifyPropertyChanged
	{
		internal enum MainModes
		{
			None = 0,
			License = 1,
			Accounts = 2,
			File = 3,
			About = 4,
			Help = 5,
			Sheet = 6
		}

		/// <summary>
		/// The caller's Ae8v5q8zG is sent in the query and must equal the first decoded field. On a
		/// mismatch it returns g[207] plus the returned id, and no state changes.
		/// </summary>
		public async Task<string> AeaGhgx(string Ae8v5q8zG, string AeVQ5v1g, string Aev8zjK, bool Aejbyq, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			try
			{
				var parameters = new NameValueCollection
				{
					[g[188]] = Ae2jjWZ,
					[g[189]] = AeJ0q0zx,
					[g[190]] = Ae0j9qZk,
					[g[191]] = AeJQZ6v,
					[g[192]] = Ae8v5q8zG,
					[g[163]] = AeJ0j1vv,
					[g[32]] = AeVQ5v1g,
					[g[164]] = Aev8zjK,
					[g[193]] = Ae2kJ6jq ?? string.Empty
				};

				var requestUrl = g[167] + g[206];
				var query = new StringBuilder();

				// Values are URL-encoded and keys are not. A null Ae2kJ6jq is sent as an empty
				// value instead of being dropped.
				foreach (string key in parameters.Keys)
				{
					if (query.Length > 0) query.Append(g[195]);
					query.Append($"{key}={UrlEncode(parameters[key])}");
				}

				// A base URL that already contains g[112] gets the query joined with g[195], so
				// its existing query is kept.
				if (query.Length > 0)
					requestUrl = requestUrl.Contains(g[112]) ? $"{requestUrl}{g[195]}{query}" : $"{requestUrl}{g[112]}{query}";

				var response = await Ae8kzxX("GET", requestUrl, null, null, null, null, false, 100, cts).ConfigureAwait(false);
				// Cancellation during the request yields g[47], unlike the null returned when
				// cancellation is seen on entry.
				if (cts.IsCancellationRequested) return g[47];
				if (string.IsNullOrEmpty(response) || response.StartsWith(g[196]))
					return g[197];

				if (response.Contains(g[198]))
				{
					// If there is no '=', IndexOf gives -1 and Substring(0) keeps the whole reply.
					var token = response.Substring(response.IndexOf('=') + 1);
					var decoded = Ae0x3q3jY(token);
					if (!string.IsNullOrEmpty(decoded))
					{
						var fields = decoded.Split('ᴁ');
						// Any count other than six, or an empty decode, falls through to g[204].
						// The fifth and sixth fields are not read.
						if (fields?.Length == 6)
						{
							var accountId = fields[0];
							var extra = fields[1];
							var keyValue = fields[2];
							var status = fields[3];

							if (accountId == Ae8v5q8zG)
							{
								AeqqYb(AeXYBz, keyValue);
								AeqqYb(AekB5wG, token);
								AeqqYb(Ae0kG1j6x, status);
							}
							else
								return g[207] + accountId;

							Ae5xjgJ = keyValue;
							Ae2kJ6jq = token;
							AeKVxG = status;

							// ConfigureAwait(false) can leave execution off the UI thread, so it
							// returns to UiContext before the two refresh calls.
							if (!IsOnUiThread)
								await UiContext;

							AeJ2qyY();
							Ae8q2kg6z();

							// A status equal to AeXz8gy returns g[200] and skips AeqbbJ.
							if (status == AeXz8gy) return g[200];

							AeqbbJ(g[201] + Ae8v5q8zG.ToLower());
							return g[208] + status;
						}
					}
					return g[204];
				}
				else if (Aejbyq || response.Contains(g[209]))
				{
					var saved = false;

					// The status is saved only for the account equal to AekvXk.Ae0k8wJw. Any other
					// account leaves saved false, so g[199] is returned with no state change.
					if (Ae8v5q8zG == AekvXk.Ae0k8wJw)
						saved = AeqqYb(Ae0kG1j6x, AeXz8gy);

					if (!saved) return g[199];

					Ae2kJ6jq = null;
					AeKVxG = AeXz8gy;

					AeJ2qyY();
					Ae8q2kg6z();

					return response;
				}

				// Any other reply is returned unchanged after a refresh, and the stored key, token
				// and status are left as they are.
				AeJ2qyY();
				Ae8q2kg6z();
				return response;
			}
			catch { }

			// Exceptions are swallowed and reported as g[210].
			return g[210];
		}

		/// <summary>
		/// Builds the same query as AeaGhgx, but uses the stored Aej6w4xq and AeXgzZ in place of
		/// caller values and the g[211] path.
		/// </summary>
		public async Task<string> AekjWKby(string AeVQ5v1g, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			try
			{
				var parameters = new NameValueCollection
				{
					[g[188]] = Ae2jjWZ,
					[g[189]] = AeJ0q0zx,
					[g[190]] = Ae0j9qZk,
					[g[191]] = AeJQZ6v,
					[g[192]] = Aej6w4xq,
					[g[163]] = AeJ0j1vv,
					[g[32]] = AeVQ5v1g,
					[g[164]] = AeXgzZ,
					[g[193]] = Ae2kJ6jq ?? string.Empty
				};
				var requestUrl = g[167] + g[211];
				var query = new StringBuilder();

				foreach (string key in parameters.Keys)
				{
					if (query.Length > 0) query.Append(g[195]);
					query.Append($"{key}={UrlEncode(parameters[key])}");
				}

				if (query.Length > 0)
					requestUrl = requestUrl.Contains(g[112]) ? $"{requestUrl}{g[195]}{query}" : $"{requestUrl}{g[112]}{query}";

				var response = await Ae8kzxX("GET", requestUrl, null, null, null, null, false, 100, cts).ConfigureAwait(false);
				if (cts.IsCancellationRequested) return g[47];
				if (string.IsNullOrEmpty(response) || response.StartsWith(g[196]))
					return g[197];

				if (response.Contains(g[198]))
				{
					var token = response.Substring(response.IndexOf('=') + 1);
					var decoded = Ae0x3q3jY(token);

					if (!string.IsNullOrEmpty(decoded))
					{
						var fields = decoded.Split('ᴁ');

						if (fields?.Length == 6)
						{
							var checkedStatus = fields[3];
							// A status rejected by AejGQQ returns g[212] before anything is
							// stored.
							if (AejGQQ(checkedStatus)) return g[212];

							var keyValue = fields[2];
							var status = fields[3];

							// A failed save of the key returns g[199] before any field changes.
							// The later token and status saves are not checked.
							var saved = AeqqYb(AeKvQ1y, keyValue);
							if (!saved) return g[199];

							AeXgzZ = keyValue;
							Ae5xjgJ = keyValue;
							Ae2kJ6jq = token;
							AeKVxG = status;

							AeqqYb(AekB5wG, token);
							AeqqYb(Ae0kG1j6x, status);

							if (!IsOnUiThread)
								await UiContext;

							AeJ2qyY();
							Ae8q2kg6z();

							if (status == AeXz8gy) return g[200];

							AeqbbJ(g[213] + Aej6w4xq.ToLower());

							return g[208] + status;
						}
					}
					return g[204];
				}
				else
				{
					// Every reply without g[198] resets the status, with no account check.
					var saved = AeqqYb(Ae0kG1j6x, AeXz8gy);
					if (!saved) return g[199];

					Ae2kJ6jq = null;
					AeKVxG = AeXz8gy;

					AeJ2qyY();
					Ae8q2kg6z();

					return response;
				}
			}
			catch { }

			// Exceptions are swallowed and reported as g[214].
			return g[214];
		}
	}
}
