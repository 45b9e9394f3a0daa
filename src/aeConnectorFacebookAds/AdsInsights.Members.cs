using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.aeConnectorFacebookAds
{
	/// <summary>The state of the Facebook Ads insights page that its handlers read and set.</summary>
	public partial class AdsInsights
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

		// Sign-in: its result, the source that ends the token polling, the wait for it, the sign-in address and the
		// file it is written to, the label asked for, and the texts and states of the sign-in address and the buttons.
		Dictionary<string, string> Ae2gwq = new Dictionary<string, string>();
		CancellationTokenSource AexvyY;
		SemaphoreSlim Ae1yvX = new SemaphoreSlim(0, 1);
		string Ae9jkZ2z;
		string AejZBB;
		string Ae0xvg;
		string Aeqv9bg;
		string Ae1bX = aeCore.g[1237];
		string AeB6k = aeCore.g[4603];
		bool Ae2jgJ;
		bool AeJgx = true;

		// The token polling: its timer, its interval in seconds (the handler's comment: 5 gives a 5000 ms tick), the
		// code polled with, the seconds left and their text, and the flag that skips overlapping ticks.
		System.Timers.Timer AeVZYq = new System.Timers.Timer();
		int AeV9vq2g = 5;
		string code;
		int Aek3bKX;
		string Ae3jqK8j;
		bool AeXv6b0k;
		void AexvB3x(object source, ElapsedEventArgs e) => OnAccessTokenTimerEvent(source, e);

		// The account: the current one, the stored one, a pasted token.
		string AeKj6qW;
		string Ae1qx5g8b;
		string Ae7j4wQv;

		// The lists: accounts (AeG2by, picked with AeVb2y) and the chosen entries (AeB5bk), with backing lists and
		// selections; the level picked, its kind, the entries of that level, and the chosen ad set and ad.
		SfListBox<string[], Item> AeG2by;
		List<Item> Aeq9q9yW = new List<Item>();
		string[] AeXwY;
		SfDropDownList<string, AdAccount> AeVb2y;
		List<AdAccount> accounts = new List<AdAccount>();
		AdAccount Ae3q2zB;
		SfListBox<string[], Item> AeB5bk;
		List<Item> entries = new List<Item>();
		string[] Ae9jzz;
		List<string> levels = new List<string>();
		string AeQ6zW5g;
		string Aex2wWg;
		string Aex0vYG;
		List<string> levelEntries = new List<string>();
		List<string> chosenEntries = new List<string>();
		string Ae9kw5j9g;
		string _ad;
		void AejQ0b3v(List<string> items) => levelEntries = items;
		void Ae4jyKW(List<string> items) => chosenEntries = items;

		/// <summary>The sign-in under the name the connect handler calls it by.</summary>
		Task<Dictionary<string, string>> Aeq7jB8b(string name, CancellationTokenSource cts) => AeUjygZn(name, cts);

		/// <summary>A text the person gives (a token), through the popup.</summary>
		Task<string> AejG6bG(CancellationTokenSource cts) => AeK3wxJ.AeJ2xKx(cts);

		/// <summary>The first stored account (or null), the current one after a removal.</summary>
		string AeQWj5g()
		{
			string account = AeXbzV.Aeq3jQk();
			return string.IsNullOrEmpty(account) ? null : account;
		}

		// Not recoverable from the source: the levels and fields of an account come from the service, whose requests
		// are not in the source; the lists stay as they are.
		void AeQBB5w() { }

		protected override void OnInitialized()
		{
			AeK3wxJ = ConnectorPages.PopupOf(Navigation);
		}
	}
}
