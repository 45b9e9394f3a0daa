using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.aeConnectorBingAds
{
	/// <summary>The state of the Bing Ads report page that its handlers read and set.</summary>
	public partial class Reports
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

		// Sign-in: its result, the source a Cancel stops, the wait for Continue, the label asked for, and the texts and
		// states of the sign-in address and the two buttons.
		Dictionary<string, string> Ae2gwq = new Dictionary<string, string>();
		CancellationTokenSource AexvyY;
		SemaphoreSlim Ae1yvX = new SemaphoreSlim(0, 1);
		bool AeqjBv;
		string Ae0xvg;
		string AejZBB;
		string Ae1bX = aeCore.g[1237];
		string AeB6k = aeCore.g[4603];
		bool Ae2jgJ;
		bool AeJgx = true;

		// The account: the current one, the stored one, the stored accounts, a pasted token, the customer ids, the
		// query identifier of a refresh, and the keys picked in the account, campaign and report lists.
		string AeKj6qW;
		string Ae1qx5g8b;
		List<string> AeJ5bQY = new List<string>();
		string Ae7j4wQv;
		string Ae8j8w7vW;
		string AejW7xy;
		string AeJ3bwB;
		int[] AeJX3y5z;
		string AeqJ5jB;
		string Aeq0jK0y;
		string AexJWX;
		string AeqX5b1w;
		string AeXvwz;
		string Aeq5j6x3q;
		string Ae9x7jWQ;
		string Ae7qZWb;
		string AeXz1jQ;
		/// <summary>The key of the "none" entry of a list; picking it clears the choice.</summary>
		string AeVZGg;

		// The lists: metrics (AeG2by, picked with AeVb2y), attributes (AeB5bk, picked with the attribute drop-down),
		// filters (AeKg4z) and sort lines (AeW3vg), each with its backing list and its selection. The filter and sort
		// lists are refilled or cleared in place, so the list boxes follow their changes.
		SfListBox<string[], Item> AeG2by;
		SfDropDownList<string, Item> AeVb2y;
		List<Item> Aeq9q9yW = new List<Item>();
		string[] AeXwY;
		Item Ae3q2zB;
		SfListBox<string[], Item> AeB5bk;
		List<Item> Ae5wzx = new List<Item>();
		string[] Ae9jzz;
		Item Ae4k8k;
		SfListBox<string[], string> AeKg4z;
		ObservableCollection<string> Ae4bJq = new ObservableCollection<string>();
		string[] Ae5q3jz;
		SfListBox<string[], string> AeW3vg;
		ObservableCollection<string> Ae6qzvz = new ObservableCollection<string>();
		string[] Ae5x7jV;

		// A filter being added: its category, whether it takes one value, the value(s), and a typed value.
		string Ae5x0y8v;
		bool Ae8xx0x;
		string Ae9qBwY;
		string[] Ae9q6j3q = new string[0];
		string Ae8q0jz5w;

		// The report: the lines handed back, the report type, the aggregation, the columns known for the account, and
		// the period (a preset, or from/to as a date, a day count or a typed value).
		List<string> Ae3xWgj = new List<string>();
		string AeQkXw;
		string Aeqj4bY;
		string AeKxW;
		bool Ae5qK8zq;
		string AebZZ;
		List<AdsItem> AeX8wGk = new List<AdsItem>();
		bool AejK6wQ;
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
		string AeQKQ5x;
		string AeqVYx;
		bool AeJj1gq;

		// The report-type picker (Reports.ReportType): the fields of the chosen type, the code panel it sets up.
		string aeErrorMessage { get => AeJX7g1z; set => AeJX7g1z = value; }
		static string aeNoErrorMessage => AexxYQ;
		static class aeConnectorSettings { internal static string aeCredentials => Connector.Credentials; }
		string aeSelectProcessing;
		List<Item> aeAllFieldItems = new List<Item>();
		List<ModuleFunction> ListOfModulesAndFunctions = new List<ModuleFunction>();
		List<Item> aeAttributeItems = new List<Item>();
		SfDropDownList<string, Item> aeAttributeDropDown;
		List<Item> aeMetricItems = new List<Item>();
		SfDropDownList<string, Item> aeMetricDropDown => AeVb2y;
		string aeSelectColumn;
		int aeHomeBottomTabIndex;
		bool aeHomeBottomViewSection;
		bool HomeBottomViewPage_ShowCode;
		string HomeBottomViewPage_Script;
		string HomeBottomViewPage_Output;
		bool HomeBottomViewPage_ProduceOutput;
		string HomeBottomViewPage_OutputType;
		string HomeBottomViewPage_PostParameterCheck;
		int[] aeCodeBlockImageURLs;
		// Not recoverable from the source: the code panel this page shares with another view is not in this program.
		void HomeBottomViewPage_UpdateInputScript() { }

		// The sort-line toolbar (Reports.SortLines) under its readable names; its report definitions are the account's columns.
		string StatusMessage { get => AeJX7g1z; set => AeJX7g1z = value; }
		static string BusyText => AexxYQ;
		SfListBox<string[], string> ReportList => AeW3vg;
		ObservableCollection<string> Selection => Ae6qzvz;
		string[] SelectedReports => Ae5x7jV;
		IEnumerable<ReportDefinition> ReportDefinitions => AeX8wGk.Select(column => new ReportDefinition { Key = column.AeVK1bZ, DisplayName = column.AeVK1bZ });
		string SelectedReportKey;
		string AggregationMode;

		// The list readers and the line builder under the names the handlers call them by.
		Task<List<string>> Ae9qQ3w() => GetSelectedFieldsAsync();
		Task<List<Item>> AexW8v() => GetItemListAsync();
		Task<List<string>> AexQw() => GetStringListAsync();
		Task<bool> Aeq1g9q0k() => AejJ6();

		/// <summary>A text the person gives (a token, a customer id, a day count), through the popup.</summary>
		Task<string> AejG6bG(CancellationTokenSource cts) => AeK3wxJ.AeJ2xKx(cts);

		/// <summary>Shows the lists again after items were added or removed.</summary>
		Task AeQx2kb() => InvokeAsync(StateHasChanged);

		/// <summary>Reads the stored accounts again; the first one (or null) is the current one.</summary>
		string AeQWj5g()
		{
			AeJ5bQY = ConnectorPages.AccountList(Aex6b6z2j.Aeq3jQk());
			return AeJ5bQY.FirstOrDefault();
		}

		// Not recoverable from the source: the sign-in address and the account's lists come from the service, whose
		// requests are not in the source. The sign-in answers with no account (the page's own message follows); the
		// loads leave the lists as they are.
		Task<Dictionary<string, string>> Aeq7jB8b(string account, string key, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, string>());
		Task Ae7g8jb(CancellationTokenSource cts) => Task.CompletedTask;
		Task AewqW(CancellationTokenSource cts) => Task.CompletedTask;
		Task AeQZv8g(CancellationTokenSource cts) => Task.CompletedTask;
		Task AegJV(CancellationTokenSource cts) => Task.CompletedTask;
		Task AeQGZv(string token, CancellationTokenSource cts) => Task.CompletedTask;
		Task Aeq4yxk(string value, CancellationTokenSource cts) => Task.CompletedTask;
		Task AeJ7zyK(string value, CancellationTokenSource cts) => Task.CompletedTask;

		/// <summary>
		/// Fills the page from the lines it handed back before (a saved query), read the way AejJ6 writes them: the token
		/// or account, the customer ids, the report type and aggregation, the period (a preset, or from/to with their
		/// kinds), the picked keys and the sort lines. The column line joins two lists into one and the filter lines lost
		/// their separator, so neither is read back.
		/// </summary>
		Task Ae2gq7w(List<string> lines, CancellationTokenSource cts)
		{
			string[] presets = { aeCore.g[350], aeCore.g[351], aeCore.g[4144], aeCore.g[4619], aeCore.g[4620], aeCore.g[4147] };
			string[] presetLines = { aeCore.g[4629], aeCore.g[4630], aeCore.g[4631], aeCore.g[4632], aeCore.g[4633], aeCore.g[4634] };
			bool token = false, customer = false, picked = false, preset = false;
			foreach (string line in lines)
			{
				int presetLine = Array.IndexOf(presetLines, line);
				if (line == aeCore.g[4612]) token = true;
				else if (line == aeCore.g[4625]) customer = true;
				else if (line == aeCore.g[4646]) picked = true;
				else if (presetLine >= 0) { preset = true; AekX0b = presets[presetLine]; }
				else if (line.StartsWith(aeCore.g[4613])) { if (token) Ae7j4wQv = line.Substring(aeCore.g[4613].Length); else AeKj6qW = line.Substring(aeCore.g[4613].Length); }
				else if (line.StartsWith(aeCore.g[4623])) { if (customer) Ae8j8w7vW = line.Substring(aeCore.g[4623].Length); else AeQkXw = line.Substring(aeCore.g[4623].Length); }
				else if (line.StartsWith(aeCore.g[4624])) Aeqj4bY = line.Substring(aeCore.g[4624].Length);
				else if (line.StartsWith(aeCore.g[4626])) AeKxW = line.Substring(aeCore.g[4626].Length);
				else if (line.StartsWith(aeCore.g[4627])) { Ae5qK8zq = true; AebZZ = line.Substring(aeCore.g[4627].Length); }
				else if (line.StartsWith(aeCore.g[4635])) { Ae2ybQ = true; Ae6jXVX = aeCore.g[789]; Ae7w8qy = DateTime.ParseExact(line.Substring(aeCore.g[4635].Length), "yyyy-MM-dd", null); }
				else if (line.StartsWith(aeCore.g[4636])) { Ae2ybQ = true; Ae6jXVX = aeCore.g[790]; Aex7y2q = line.Substring(aeCore.g[4636].Length); }
				else if (line.StartsWith(aeCore.g[4637])) { Ae2ybQ = true; Ae6jXVX = aeCore.g[791]; AeQbQ8z = line.Substring(aeCore.g[4637].Length); }
				else if (line.StartsWith(aeCore.g[4638])) { AevzG = true; AebkJ = line.Substring(aeCore.g[4638].Length); }
				else if (line.StartsWith(aeCore.g[4639])) Aex7zK = line.Substring(aeCore.g[4639].Length);
				else if (line.StartsWith(aeCore.g[4640])) { Aeg7gv = true; Aejyv0k = aeCore.g[794]; AeqzV9w = DateTime.ParseExact(line.Substring(aeCore.g[4640].Length), "yyyy-MM-dd", null); }
				else if (line.StartsWith(aeCore.g[4641])) { Aeg7gv = true; Aejyv0k = aeCore.g[795]; AeV1jZ = line.Substring(aeCore.g[4641].Length); }
				else if (line.StartsWith(aeCore.g[4642])) { Aeg7gv = true; Aejyv0k = aeCore.g[796]; Ae5qG6kX = line.Substring(aeCore.g[4642].Length); }
				else if (line.StartsWith(aeCore.g[4644])) { if (picked) AejW7xy = line.Substring(aeCore.g[4644].Length); else AeQKQ5x = line.Substring(aeCore.g[4644].Length); }
				else if (line.StartsWith(aeCore.g[4645])) AeqVYx = line.Substring(aeCore.g[4645].Length);
				else if (line.StartsWith(aeCore.g[4648])) Ae6qzvz.Add(line.Substring(aeCore.g[4648].Length));
			}
			// The period is a preset or from/to dates; AejJ6 tells them apart by Ae8qkgX.
			AejK6wQ = preset || Ae2ybQ || AevzG || Aeg7gv;
			Ae8qkgX = preset ? 0 : 1;
			Ae1qx5g8b = AeKj6qW;
			return Task.CompletedTask;
		}

		protected override void OnInitialized()
		{
			AeK3wxJ = ConnectorPages.PopupOf(Navigation);
		}

		protected override Task OnAfterRenderAsync(bool firstRender) => LoadConnectionAsync(firstRender);
	}
}
