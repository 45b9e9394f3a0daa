using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.aeConnectorGoogleAnalytics
{
	/// <summary>The state of the realtime page that its handlers in GA4Realtime.razor.cs, .SignIn, .DropDowns and .FirstLoad read and set.</summary>
	public partial class GA4Realtime
	{
		[Inject]
		NavigationManager Navigation { get; set; }

		// Sign-in: the wait for Continue, the label asked for, and the texts and states of the sign-in address and the
		// two buttons.
		SemaphoreSlim Ae1yvX = new SemaphoreSlim(0, 1);
		string Ae0xvg;
		string AejZBB;
		string Ae1bX = aeCore.g[1237];
		string AeB6k = aeCore.g[4603];
		bool Ae2jgJ;
		bool AeJgx = true;

		// The account: the current one, the stored one, the stored accounts, a pasted token, the query identifier of a
		// reload.
		string AeKj6qW;
		string Ae1qx5g8b;
		List<string> AeJ5bQY = new List<string>();
		string Ae7j4wQv;
		int[] AeJX3y5z;

		// The account summaries and the properties of the picked one, with the pickers' values.
		List<Item> AejvZB = new List<Item>();
		List<Item> AejxZ3q = new List<Item>();
		string Ae0xZ7j5w;
		string Aeqx5qQ;
		string AeQqBJ;
		// Properties found by the redirect sign-in (GetRealtimeDataTimed): per account its properties, and their titles.
		Dictionary<string, Dictionary<string, string>> ga4PropertyBounIds = new Dictionary<string, Dictionary<string, string>>();
		Dictionary<string, string> ga4PropertyIdCopyright = new Dictionary<string, string>();

		// The lists: metrics (AeG2by, picked with AeVb2y), dimensions (AeB5bk), dimension filters (AeJWG) and metric
		// filters (Aej5ww), each with its backing list and selection; the fields the pickers offer.
		SfListBox<string[], Item> AeG2by;
		SfDropDownList<string, Item> AeVb2y;
		List<Item> Aeq9q9yW = new List<Item>();
		string[] AeXwY;
		Item Ae3q2zB;
		SfListBox<string[], Item> AeB5bk;
		List<Item> Ae5wzx = new List<Item>();
		string[] Ae9jzz;
		SfListBox<string[], string> AeJWG;
		List<string> Aex1wg = new List<string>();
		string[] AeVk;
		string[] Aev9x;
		List<Item> AeV4q = new List<Item>();

		// A filter being added: its field, its operator and its value; the metric fields (their filters go to Aej5ww);
		// the operators of dimension filters (GA4 string match types) and of metric filters (GA4 numeric operations).
		string Ae5x0y8v;
		string Aexzw;
		string Ae9qBwY;
		List<Item> Ae4kx3y = new List<Item>();
		Dictionary<string, string> AeJyxz = new[] { "EXACT", "BEGINS_WITH", "ENDS_WITH", "CONTAINS", "FULL_REGEXP", "PARTIAL_REGEXP" }.ToDictionary(word => word);
		Dictionary<string, string> AejQ2zB = new[] { "EQUAL", "LESS_THAN", "LESS_THAN_OR_EQUAL", "GREATER_THAN", "GREATER_THAN_OR_EQUAL" }.ToDictionary(word => word);

		// A typed selection replacing the filters, and the row limit.
		string Ae8q0jz5w;
		string Aeqv3z8g;

		// The list readers under the names the handlers call them by.
		Task<List<Item>> AexW8v() => AeKJC();
		Task<List<string>> AexQw() => AeJ7qBW();
		Task<List<string>> AeV5q() => AeZJ2();
		Task<List<string>> Aev6j() => getDBListNames();

		Task<List<Item>> Ae9qGY() => ConnectorPages.ListItems(() => AeB5bk, () => Ae5wzx);

		/// <summary>A text the person gives (a token, a client secret, a selection), through the popup.</summary>
		Task<string> AejG6bG(CancellationTokenSource cts) => AeK3wxJ.AeJ2xKx(cts);

		/// <summary>Reads the stored accounts again; the first one (or null) is the current one.</summary>
		string AeQWj5g()
		{
			AeJ5bQY = ConnectorPages.AccountList(AeX3bzB.Aeq3jQk());
			return AeJ5bQY.FirstOrDefault();
		}

		/// <summary>Loads the current account's summaries and lists its accounts; a refusal is the page's message.</summary>
		async Task Aewj1q(CancellationTokenSource cts)
		{
			AejvZB = await GAPages.AccountsAsync(AeKj6qW, error => AeJX7g1z = error, cts);
		}

		/// <summary>Lists the properties of the picked account (Ae0xZ7j5w).</summary>
		void Ae8q3zBJ()
		{
			AejxZ3q = GAPages.Properties(Ae0xZ7j5w);
		}

		/// <summary>
		/// The fields the pickers offer: the current property's fields. Which of them are dimensions and which metrics is
		/// not in the source; every field is offered, and none counts as a metric field for the filters.
		/// </summary>
		void AeBXk()
		{
			AeV4q = GAPages.Fields();
		}

		// Not recoverable from the source: the sign-in address and the narrowing of the fields to those that go together
		// come from the service, whose requests are not in the source; restoring a saved query's lines is not in the
		// source either. The sign-in answers with no account (the page's own message follows); the others leave the
		// lists as they are.
		Task<Dictionary<string, string>> Aeq7jB8b(string account, string key, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, string>());
		void AejqYz() { }
		Task AeQGZv(string token, CancellationTokenSource cts) => Task.CompletedTask;

		/// <summary>
		/// Fills the page from the lines it handed back before (a saved query), read the way InitConfig writes them: the
		/// account or token, the property or client secret, the fields with their names (dimensions and metrics by their
		/// key lines), the selection, the filters, the sort lines and the limit.
		/// </summary>
		Task AeQBVz(List<string> lines, CancellationTokenSource cts)
		{
			Dictionary<string, string> names = new Dictionary<string, string>();
			List<string> dimensions = new List<string>(), metrics = new List<string>();
			bool token = false, secret = false;
			foreach (string line in lines)
			{
				if (line == aeCore.g[4612]) token = true;
				else if (line == aeCore.g[5614]) secret = true;
				else if (line.StartsWith(aeCore.g[4613])) { if (token) Ae7j4wQv = line.Substring(aeCore.g[4613].Length); else AeKj6qW = line.Substring(aeCore.g[4613].Length); }
				else if (line.StartsWith(aeCore.g[5615])) { if (secret) AeJvZW = line.Substring(aeCore.g[5615].Length); else AeJWZ9z = line.Substring(aeCore.g[5615].Length); }
				else if (line.StartsWith(aeCore.g[5525]) && line.Contains(aeCore.g[150]))
				{
					string field = line.Substring(aeCore.g[5525].Length);
					int at = field.LastIndexOf(aeCore.g[150]);
					names[field.Substring(at + aeCore.g[150].Length)] = field.Substring(0, at);
				}
				else if (line.StartsWith(aeCore.g[5526])) dimensions = line.Substring(aeCore.g[5526].Length).Split(aeCore.g[150]).ToList();
				else if (line.StartsWith(aeCore.g[5292])) metrics = line.Substring(aeCore.g[5292].Length).Split(aeCore.g[150]).ToList();
				else if (line.StartsWith(aeCore.g[5421])) Ae8q0jz5w = line.Substring(aeCore.g[5421].Length);
				else if (line.StartsWith(aeCore.g[5617])) Aex1wg.Add(line.Substring(aeCore.g[5617].Length));
				else if (line.StartsWith(aeCore.g[5618])) Aex2w1w = Aex2w1w.Append(line.Substring(aeCore.g[5618].Length)).ToArray();
				else if (line.StartsWith(aeCore.g[5529])) Ae6qzvz.Add(line.Substring(aeCore.g[5529].Length));
				else if (line.StartsWith(aeCore.g[5530])) Aeqv3z8g = line.Substring(aeCore.g[5530].Length);
			}
			Ae5wzx = dimensions.Select(key => new Item(key, names.GetValueOrDefault(key, key))).ToList();
			Aeq9q9yW = metrics.Select(key => new Item(key, names.GetValueOrDefault(key, key))).ToList();
			Ae1qx5g8b = AeKj6qW;
			return Task.CompletedTask;
		}

		protected override void OnInitialized()
		{
			AeK3wxJ = ConnectorPages.PopupOf(Navigation);
		}

		protected override Task OnAfterRenderAsync(bool firstRender) => MainFunc(firstRender);
	}

	/// <summary>
	/// The redirect sign-in of GetRealtimeDataTimed: exchanges the redirect's query values for a token. Not recoverable
	/// from the source: the exchange (its address and reply fields); it answers with no token, so the caller's lookup
	/// fails into the page's message.
	/// </summary>
	internal class authentication
	{
		internal Task<Dictionary<string, string>> AenvWjc(string clientId, string tokenAddress, string clientSecret, string scope, string address, string grant, Dictionary<string, string> query, CancellationTokenSource scopeCts, CancellationTokenSource cts)
			=> Task.FromResult(new Dictionary<string, string>());
	}
}
