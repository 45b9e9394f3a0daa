using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.aeConnectorGoogleAnalytics
{
	/// <summary>The state of the GA4 report page that its handlers read and set.</summary>
	public partial class GA4Reports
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
		/// <summary>The page's name in the help address.</summary>
		string Aevk0qK = nameof(GA4Reports);

		// Sign-in: its result, the source a Cancel stops, the wait for Continue, the label asked for, and the texts and
		// states of the sign-in address and the two buttons.
		Dictionary<string, string> Ae2gwq = new Dictionary<string, string>();
		CancellationTokenSource AexvyY;
		SemaphoreSlim Ae1yvX = new SemaphoreSlim(0, 1);
		string Ae0xvg;
		string AejZBB;
		string Ae1bX = aeCore.g[1237];
		string AeB6k = aeCore.g[4603];
		bool Ae2jgJ;
		bool AeJgx = true;

		// The account: the current one, the stored one, the stored accounts, a pasted token and client secret, the
		// query identifier of a reload.
		string AeKj6qW;
		string Ae1qx5g8b;
		List<string> AeJ5bQY = new List<string>();
		string Ae7j4wQv;
		string AeJvZW;
		int[] AeJX3y5z;

		// The account summaries and the properties of the picked one: the lists, the picked keys and the pickers' values.
		List<Item> AejvZB = new List<Item>();
		List<Item> AejxZ3q = new List<Item>();
		string Ae0xZ7j5w;
		string AeQ9zG8b;
		string Aeqx5qQ;
		string AeJWZ9z;
		string AeQqBJ;

		// The lists: fields (AeG2by, picked with AeVb2y), filters (AeJWG) and sort lines (AeW3vg), each with its backing
		// list; the fields the pickers offer.
		SfListBox<string[], Item> AeG2by;
		SfDropDownList<string, Item> AeVb2y;
		List<Item> Aeq9q9yW = new List<Item>();
		Item Ae3q2zB;
		SfListBox<string[], string> AeJWG;
		List<string> Aex1wg = new List<string>();
		SfListBox<string[], string> AeW3vg;
		List<string> Ae6qzvz = new List<string>();
		List<Item> AeV4q = new List<Item>();

		/// <summary>The lines the page hands back to the engine.</summary>
		List<string> Ae3xWgj = new List<string>();

		// The list readers under the names the handlers call them by.
		Task<List<Item>> AexW8v() => GetItemDataListAsync();
		Task<List<string>> AexQw() => GetTextDataListAsync();
		Task<List<string>> Ae9qQ3w() => AehPQG();

		/// <summary>A text the person gives (a token, a client secret), through the popup.</summary>
		Task<string> AejG6bG(CancellationTokenSource cts) => AeK3wxJ.AeJ2xKx(cts);

		/// <summary>Shows the lists again after items were added.</summary>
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
		/// The fields the pickers offer: the current property's fields. Which of them are dimensions and which metrics is
		/// not in the source; every field is offered.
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
		Task Ae7jjqB(CancellationTokenSource cts) => Task.CompletedTask;
		Task AeQBVz(List<string> lines, CancellationTokenSource cts) => Task.CompletedTask;
		Task AeQGZv(string token, CancellationTokenSource cts) => Task.CompletedTask;

		/// <summary>
		/// The lines handed back, in the realtime page's layout (InitConfig) without its filters: the account (or a pasted
		/// token), the property (or a client secret), the fields and the sort lines. False with the page's message when
		/// one is missing.
		/// </summary>
		async Task<bool> Aeq1g9q0k()
		{
			Ae3xWgj = new List<string> { aeCore.g[5613] };
			if (!string.IsNullOrEmpty(Ae7j4wQv)) { Ae3xWgj.Add(aeCore.g[4612]); Ae3xWgj.Add(aeCore.g[4613] + Ae7j4wQv); }
			else if (!string.IsNullOrEmpty(AeKj6qW)) Ae3xWgj.Add(aeCore.g[4613] + AeKj6qW);
			else { AeJX7g1z = aeCore.g[4595]; return false; }

			if (!string.IsNullOrEmpty(AeJvZW)) { Ae3xWgj.Add(aeCore.g[5614]); Ae3xWgj.Add(aeCore.g[5615] + AeJvZW); }
			else if (!string.IsNullOrEmpty(AeJWZ9z)) Ae3xWgj.Add(aeCore.g[5615] + AeJWZ9z);
			else { AeJX7g1z = aeCore.g[5616]; return false; }

			List<Item> fields = await AexW8v();
			if (fields.Count == 0) { AeJX7g1z = aeCore.g[5527]; return false; }
			foreach (Item field in fields) Ae3xWgj.Add(aeCore.g[5525] + field.Value + aeCore.g[150] + field.Key);
			Ae3xWgj.Add(aeCore.g[5292] + string.Join(aeCore.g[150], fields.Select(field => field.Key)));
			foreach (string filter in await Ae9qQ3w()) Ae3xWgj.Add(aeCore.g[5617] + filter);
			foreach (string sort in await AexQw()) Ae3xWgj.Add(aeCore.g[5529] + sort);
			Ae3xWgj.Add(aeCore.g[5619]);
			return true;
		}

		/// <summary>Toolbar: Cancel (also while busy) ends the popup with its cancelled answer; OK hands back the built lines; Help opens the help page.</summary>
		async Task OnClickButtonAsync(object tag)
		{
			if (tag.Equals("Cancel"))
			{
				if (AeK3wxJ.Ae7vxX5x != null && !AeK3wxJ.Ae7vxX5x.IsCancellationRequested) AeK3wxJ.Ae7vxX5x.Cancel();
				await AeK3wxJ.AeQG8g8y();
				return;
			}
			if (IsBusy) return;
			AeJX7g1z = AexxYQ;
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			try
			{
				using (CancellationScope scope = new CancellationScope(AeK3wxJ.Ae7vxX5x))
				{
					if (tag.Equals("Help")) aeCore.AexKYW("https://help.product-docs.example/function/" + Aevk0qK + aeCore.AeKV8jY);
					else if (tag.Equals("OK") && await Aeq1g9q0k())
					{
						AeK3wxJ.Ae5j0zK4q = Ae3xWgj;
						await AeK3wxJ.AeQG8g8y();
					}
				}
			}
			catch (Exception ex)
			{
				if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
			}
			finally
			{
				if (!aeCore.IsOnUiThread) await aeCore.UiContext;
				IsBusy = false;
				StateHasChanged();
			}
		}

		protected override void OnInitialized()
		{
			AeK3wxJ = ConnectorPages.PopupOf(Navigation);
		}

		protected override Task OnAfterRenderAsync(bool firstRender) => ReloadAsync(firstRender);
	}
}
