using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.aeConnectorGoogleAnalytics
{
	/// <summary>The state of the Multi-Channel Funnels report page that its handlers read and set.</summary>
	public partial class MCFReports
	{
		[Inject]
		NavigationManager Navigation { get; set; }

		/// <summary>An action is running.</summary>
		bool IsBusy;
		/// <summary>The message line; an error is written into it only while it is not null.</summary>
		string AeJX7g1z = AexxYQ;
		/// <summary>The message line's text while an action starts.</summary>
		static readonly string AexxYQ = string.Empty;
		/// <summary>The popup window showing this page.</summary>
		internal PopupWindow AeK3wxJ;

		// Sign-in: its result, the source a Cancel stops, whether a sign-in waits, the wait for Continue, the label asked
		// for, and the texts and states of the sign-in address and the two buttons.
		Dictionary<string, string> Ae2gwq = new Dictionary<string, string>();
		CancellationTokenSource AexvyY;
		bool AeqjBv;
		SemaphoreSlim Ae1yvX = new SemaphoreSlim(0, 1);
		string Ae0xvg;
		string AejZBB;
		string Ae1bX = aeCore.g[1237];
		string AeB6k = aeCore.g[4603];
		bool Ae2jgJ;
		bool AeJgx = true;

		// The account: the current one, the stored one, the stored accounts, a pasted token, a typed view id.
		string AeKj6qW;
		string Ae1qx5g8b;
		List<string> AeJ5bQY = new List<string>();
		string Ae7j4wQv;
		string AexkZg;

		// The account summaries, the properties of the picked one and its views, with the picked keys.
		List<Item> AejvZB = new List<Item>();
		List<Item> AejxZ3q = new List<Item>();
		List<Item> AeQ5zJ = new List<Item>();
		string Ae0xZ7j5w;
		string AeQ9zG8b;
		string AeG5bK;
		string AeJWZ9z;
		string AeQ3vkK;
		string Ae0xw8gx;

		// The columns of the service, the fields the pickers offer and the column ids the filter and sort pickers offer.
		MetadataColumn[] AeX8wGk = new MetadataColumn[0];
		List<Item> AeV4q = new List<Item>();
		List<string> AeQv5 = new List<string>();

		// The lists: metrics (AeG2by, picked with AeVb2y), dimensions (AeB5bk, picked with Ae1xkk), filters (AeKg4z) and
		// sort lines (AeW3vg), each with its backing list and selection.
		SfListBox<string[], Item> AeG2by;
		SfDropDownList<string, Item> AeVb2y;
		List<Item> Aeq9q9yW = new List<Item>();
		string[] AeXwY;
		Item Ae3q2zB;
		SfListBox<string[], Item> AeB5bk;
		SfDropDownList<string, Item> Ae1xkk;
		List<Item> Ae5wzx = new List<Item>();
		string[] Ae9jzz;
		Item Ae4k8k;
		SfListBox<string[], string> AeKg4z;
		List<string> Ae4bJq = new List<string>();
		string[] Ae5q3jz;
		SfListBox<string[], string> AeW3vg;
		List<string> Ae6qzvz = new List<string>();
		string[] Ae5x7jV;

		// A filter being added (field, operator, value) with the operators of the service's filter expressions; a sort
		// line being added (field, order: g[745] ascending); the period (from, to) and a typed text.
		string Ae5x0y8v;
		string Aexzw;
		string Ae9qBwY;
		Dictionary<string, string> AejQ2zB = new[] { "==", "!=", ">", "<", ">=", "<=", "=@", "!@", "=~", "!~" }.ToDictionary(word => word);
		string Ae6q5gJ;
		string AeXQJ = aeCore.g[745];
		string AeQbQ8z;
		string Ae5qG6kX;
		string AeX7zj1g;

		/// <summary>The lines the page hands back to the engine.</summary>
		List<string> Ae3xWgj = new List<string>();

		// The list readers under the names the handlers call them by.
		Task<List<Item>> AexW8v() => LoadIDropDownMetrics();
		Task<List<string>> Ae9qQ3w() => GetStatusItemsAsync();
		Task<List<string>> AexQw() => LoadIDropDownDimensions();

		/// <summary>A text the person gives (a token, a view id, a date), through the popup.</summary>
		Task<string> AejG6bG(CancellationTokenSource cts) => AeK3wxJ.AeJ2xKx(cts);

		/// <summary>Shows the lists again after items were added or removed.</summary>
		Task AeQx2kb() => InvokeAsync(StateHasChanged);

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
		/// The fields the pickers offer: the service's columns (id, display name). Which of them are dimensions and which
		/// metrics is not in the source; both pickers offer every column.
		/// </summary>
		void AeBXk()
		{
			AeV4q = GAPages.Columns(AeX8wGk);
		}

		/// <summary>The column ids the filter and sort pickers offer.</summary>
		void AeX2g9w()
		{
			AeQv5 = (AeX8wGk ?? new MetadataColumn[0]).Select(column => column.Ae0v6qwX).ToList();
		}

		// Not recoverable from the source: the sign-in address, a property's views and what a typed text selects come
		// from the service, whose requests are not in the source; restoring a saved query's lines is not in the source
		// either. The sign-in answers with no account (the page's own message follows); the others leave the lists as
		// they are.
		Task<Dictionary<string, string>> Aeq7jB8b(string account, string key, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, string>());
		void AeqWXj() { }
		Task Ae5jXzx(string text, CancellationTokenSource cts) => Task.CompletedTask;
		Task AeQBVz(List<string> lines, CancellationTokenSource cts) => Task.CompletedTask;
		Task AeQGZv(string token, CancellationTokenSource cts) => Task.CompletedTask;

		/// <summary>
		/// The lines handed back, in the realtime page's layout (InitConfig): the account (or a pasted token), the view
		/// (typed, picked, or the property), the metrics and dimensions, the filters and the sort lines. False with the
		/// page's message when one is missing.
		/// </summary>
		async Task<bool> Aeq1g9q0k()
		{
			Ae3xWgj = new List<string> { aeCore.g[5613] };
			if (!string.IsNullOrEmpty(Ae7j4wQv)) { Ae3xWgj.Add(aeCore.g[4612]); Ae3xWgj.Add(aeCore.g[4613] + Ae7j4wQv); }
			else if (!string.IsNullOrEmpty(AeKj6qW)) Ae3xWgj.Add(aeCore.g[4613] + AeKj6qW);
			else { AeJX7g1z = aeCore.g[4595]; return false; }

			string view = !string.IsNullOrEmpty(AexkZg) ? AexkZg : !string.IsNullOrEmpty(Ae0xw8gx) ? Ae0xw8gx : AeJWZ9z;
			if (string.IsNullOrEmpty(view)) { AeJX7g1z = aeCore.g[5616]; return false; }
			Ae3xWgj.Add(aeCore.g[5615] + view);

			List<Item> dimensions = await Ae9qGY();
			foreach (Item dimension in dimensions) Ae3xWgj.Add(aeCore.g[5525] + dimension.Value + aeCore.g[150] + dimension.Key);
			if (dimensions.Count > 0) Ae3xWgj.Add(aeCore.g[5526] + string.Join(aeCore.g[150], dimensions.Select(dimension => dimension.Key)));
			List<Item> metrics = await AexW8v();
			if (metrics.Count == 0) { AeJX7g1z = aeCore.g[5527]; return false; }
			foreach (Item metric in metrics) Ae3xWgj.Add(aeCore.g[5525] + metric.Value + aeCore.g[150] + metric.Key);
			Ae3xWgj.Add(aeCore.g[5292] + string.Join(aeCore.g[150], metrics.Select(metric => metric.Key)));
			foreach (string filter in await Ae9qQ3w()) Ae3xWgj.Add(aeCore.g[5617] + filter);
			foreach (string sort in await AexQw()) Ae3xWgj.Add(aeCore.g[5529] + sort);
			Ae3xWgj.Add(aeCore.g[5619]);
			return true;
		}

		protected override void OnInitialized()
		{
			AeK3wxJ = ConnectorPages.PopupOf(Navigation);
		}

		protected override Task OnAfterRenderAsync(bool firstRender) => UpdateAvailableMetricsAndControls(firstRender);
	}
}
