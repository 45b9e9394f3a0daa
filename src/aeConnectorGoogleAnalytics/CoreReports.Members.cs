using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.aeConnectorGoogleAnalytics
{
	/// <summary>
	/// The state of the core report page that its loader reads and sets, and its toolbar. The page's other handlers are
	/// not in the source: its pickers add the picked field to the field list.
	/// </summary>
	public partial class CoreReports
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
		string Aevk0qK = nameof(CoreReports);

		// The account: the current one, the stored one, the stored accounts, the query identifier of a reload; the
		// account summaries, the properties of the picked one and the picked keys.
		string AeKj6qW;
		string Ae1qx5g8b;
		List<string> AeJ5bQY = new List<string>();
		int[] AeJX3y5z;
		List<Item> AejvZB = new List<Item>();
		List<Item> AejxZ3q = new List<Item>();
		string Ae0xZ7j5w;
		string AeJWZ9z;

		// The columns of the service, the fields the picker offers and the column ids; the chosen fields.
		MetadataColumn[] AeX8wGk = new MetadataColumn[0];
		List<Item> AeV4q = new List<Item>();
		List<string> AeQv5 = new List<string>();
		SfListBox<string[], Item> AeG2by;
		List<Item> Aeq9q9yW = new List<Item>();

		/// <summary>The lines the page hands back to the engine.</summary>
		List<string> Ae3xWgj = new List<string>();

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

		/// <summary>The fields the picker offers: the service's columns (id, display name).</summary>
		void AeBXk()
		{
			AeV4q = GAPages.Columns(AeX8wGk);
		}

		/// <summary>The column ids.</summary>
		void AeX2g9w()
		{
			AeQv5 = (AeX8wGk ?? new MetadataColumn[0]).Select(column => column.Ae0v6qwX).ToList();
		}

		// Not recoverable from the source: restoring a saved query's lines; the lists stay as they are.
		Task AeQBVz(List<string> lines, CancellationTokenSource cts) => Task.CompletedTask;

		/// <summary>Adds the picked field to the field list unless its key is there.</summary>
		async Task AeQ0vK(Item item)
		{
			if (item == null || AeG2by == null) return;
			if (!AeG2by.GetDataList().Any(entry => entry.Key == item.Key)) await AeG2by.AddItemsAsync(new Item[] { item });
		}

		/// <summary>
		/// The lines handed back, in the realtime page's layout (InitConfig): the account, the property and the fields.
		/// False with the page's message when one is missing.
		/// </summary>
		Task<bool> Aeq1g9q0k()
		{
			Ae3xWgj = new List<string> { aeCore.g[5613] };
			if (string.IsNullOrEmpty(AeKj6qW)) { AeJX7g1z = aeCore.g[4595]; return Task.FromResult(false); }
			Ae3xWgj.Add(aeCore.g[4613] + AeKj6qW);
			if (string.IsNullOrEmpty(AeJWZ9z)) { AeJX7g1z = aeCore.g[5616]; return Task.FromResult(false); }
			Ae3xWgj.Add(aeCore.g[5615] + AeJWZ9z);
			List<Item> fields = AeG2by?.GetDataList().ToList() ?? Aeq9q9yW.ToList();
			if (fields.Count == 0) { AeJX7g1z = aeCore.g[5527]; return Task.FromResult(false); }
			foreach (Item field in fields) Ae3xWgj.Add(aeCore.g[5525] + field.Value + aeCore.g[150] + field.Key);
			Ae3xWgj.Add(aeCore.g[5292] + string.Join(aeCore.g[150], fields.Select(field => field.Key)));
			Ae3xWgj.Add(aeCore.g[5619]);
			return Task.FromResult(true);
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

		protected override Task OnAfterRenderAsync(bool firstRender) => LoadAsync(firstRender);
	}
}
