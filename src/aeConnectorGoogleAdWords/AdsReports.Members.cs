using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.aeConnectorGoogleAdWords
{
	/// <summary>The state of the Google Ads report page that its handlers read and set.</summary>
	public partial class AdsReports
	{
		[Inject]
		NavigationManager Navigation { get; set; }

		/// <summary>An action is running.</summary>
		bool IsBusy;
		/// <summary>The message line; an error is written into it only while it is not null.</summary>
		string AeJX7g1z = AexxYQ;
		/// <summary>The message line's text while an action starts.</summary>
		static readonly string AexxYQ = string.Empty;

		// The page's fields (AdsReports.razor.cs) under the names the handlers use.
		internal PopupWindow AeK3wxJ { get => popupWindow; set => popupWindow = value; }
		CancellationTokenSource AexvyY { get => cancellationSource; set => cancellationSource = value; }
		SfDropDownList<string, Item> AeVb2y => accountDropDown;
		Item Ae3q2zB { get => selectedAccount; set => selectedAccount = value; }
		SfListBox<string[], Item> AeG2by => accountListBox;
		SfListBox<string[], Item> AeB5bk => reportListBox;
		Item Ae4k8k { get => selectedReport; set => selectedReport = value; }
		SfListBox<string[], string> AeKg4z => fieldListBox;
		SfListBox<string[], string> AeW3vg => columnListBox;

		// The backing lists of the list boxes.
		List<Item> Aeq9q9yW = new List<Item>();
		List<Item> Ae5wzx = new List<Item>();
		List<string> Ae4bJq = new List<string>();
		List<string> Ae6qzvz = new List<string>();

		/// <summary>The plug-in whose account lists the page reads.</summary>
		static Connector Ae3vqz8x => Connector.Ae3vqz8x;

		// Sign-in: its result, the wait for Continue, the label asked for, and the texts and states of the sign-in
		// address and the two buttons.
		Dictionary<string, string> Ae2gwq = new Dictionary<string, string>();
		SemaphoreSlim Ae1yvX = new SemaphoreSlim(0, 1);
		string Ae0xvg;
		string AejZBB;
		string Ae1bX = aeCore.g[1237];
		string AeB6k = aeCore.g[4603];
		bool Ae2jgJ;
		bool AeJgx = true;

		// The account: the current one, the stored one, a pasted token, the customer id, and the picked customer.
		string AeKj6qW;
		string Ae1qx5g8b;
		string Ae7j4wQv;
		string Ae8j8w7vW;
		string AeQkXw;
		string AexJWX;

		// The report: the lines handed back, the asynchronous-report choice, the period (a preset, or from/to as a
		// date, a day count or a typed value), a typed filter and the sort column.
		List<string> Ae3xWgj = new List<string>();
		string AejK8x;
		int Ae8qkgX;
		string AekX0b;
		bool Ae2ybQ;
		string Ae6jXVX;
		DateTime? Ae7w8qy;
		string Aex7y2q;
		string AeQbQ8z;
		bool AevzG;
		string AebkJ;
		string Aex7zK;
		bool Aeg7gv;
		string Aejyv0k;
		DateTime? AeqzV9w;
		string AeV1jZ;
		string Ae5qG6kX;
		string Ae8q0jz5w;
		string Aeqv3z8g;

		// The list readers: the live list when it is shown (a list with no data gives none), else the backing list.
		Task<List<Item>> Ae9qGY() => ConnectorPages.ListItems(() => AeB5bk, () => Ae5wzx);

		Task<List<Item>> AexW8v() => ConnectorPages.ListItems(() => AeG2by, () => Aeq9q9yW);

		Task<List<string>> Ae9qQ3w() => ConnectorPages.ListItems(() => AeKg4z, () => Ae4bJq);

		Task<List<string>> AexQw() => ConnectorPages.ListItems(() => AeW3vg, () => Ae6qzvz);

		/// <summary>A text the person gives (a token, a customer id, a day count), through the popup.</summary>
		Task<string> AejG6bG(CancellationTokenSource cts) => AeK3wxJ.AeJ2xKx(cts);

		/// <summary>Shows the lists again after items were added.</summary>
		Task AeQx2kb() => InvokeAsync(StateHasChanged);

		/// <summary>The first stored account (or null), the current one after a sign-in or a removal.</summary>
		string AeQWj5g()
		{
			string account = AeX7bZq.Aeq3jQk();
			return string.IsNullOrEmpty(account) ? null : account;
		}

		// Not recoverable from the source: the sign-in address and the account's lists come from the service, whose
		// requests are not in the source. The sign-in answers with no account (the page's own message follows); the
		// loads leave the lists as they are.
		Task<Dictionary<string, string>> Aeq7jB8b(string account, string key, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, string>());
		Task Ae7g8jb(CancellationTokenSource cts) => Task.CompletedTask;
		Task AeQGZv(string token, CancellationTokenSource cts) => Task.CompletedTask;

		/// <summary>Toolbar: Cancel (also while busy) ends the popup with its cancelled answer; OK hands back the built lines; Help opens the help page.</summary>
		async Task AeToolbarAsync(object tag)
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
					if (tag.Equals("Help")) aeCore.AexKYW("https://help.vendor.example/function/" + nameof(AdsReports) + aeCore.AeKV8jY);
					else if (tag.Equals("OK") && await BuildReportConfigAsync(scope.Ae7vxX5x))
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
	}
}
