using Bunit;
using Microsoft.AspNetCore.Components;
using PririTia;
using PririTia.aeConnectorGoogleAnalytics;
using Xunit;

namespace PririTia.Tests;

[Collection("core")]
public class GAScreensTests
{
	// One of the Google Analytics pages opened by the engine as its popup; a stored account "acct" with one account
	// summary (a1, its property properties/1) and the given cached column file.
	sealed class Dialog<TPage> : PageDialog<TPage> where TPage : IComponent
	{
		readonly string cache;

		internal Dialog(string url, bool account = true, List<string> saved = null, string cacheName = null, params string[][] cacheRows)
			: base(url, () => Arrange(account, saved, cacheName, cacheRows))
		{
			if (cacheName != null) cache = aeCore.Ae2jKgy(aeCore.Aeqb9gv, cacheName);
		}

		static void Arrange(bool account, List<string> saved, string cacheName, string[][] cacheRows)
		{
			if (account) AeX3bzB.Ae6jjqK("acct", new Dictionary<string, string> { { aeCore.g[20], "token" } });
			Connector.Ae3vqz8x = new Connector();
			Connector.AeQwWX = saved ?? new List<string>();
			Connector.Ae3vqz8x.Aeq8w4wZ.Add(new AccountSummary { Ae3k0vK5b = "a1", AeXxyv = "Acc", Ae4j1qyk = { new PropertySummary { AekK6kq = "properties/1", AeXxyv = "Prop" } } });
			Connector.Ae3vqz8x.AeXZ7jY["sessions"] = new FieldMetadata { AeVZw7z = "Sessions" };
			if (cacheName != null) File.WriteAllLines(aeCore.Ae2jKgy(aeCore.Aeqb9gv, cacheName), cacheRows.Select(row => string.Join(aeCore.g[150], row)));
		}

		public override void Dispose()
		{
			AeX3bzB.AeQ0wYj("acct");
			if (cache != null) File.Delete(cache);
			base.Dispose();
		}
	}

	static readonly string S = aeCore.g[150];

	// The stored account, its first property and the property's fields are loaded on first render; a picked field is
	// listed; the property list goes to the clipboard as separated text; OK hands the caller the built lines.
	[Fact]
	public async Task GA4ReportsLoadsPicksExportsAndOkHandsBackTheLines()
	{
		using Dialog<GA4Reports> dialog = new Dialog<GA4Reports>("/googleanalytics/ga4reports");
		dialog.Page.WaitForAssertion(() => Assert.Contains("Sessions", dialog.Options("select.e-dropdownlist", 2)));
		Assert.Contains("Prop", dialog.Options("select.e-dropdownlist", 1));

		dialog.Pick(2, "sessions");
		dialog.Page.WaitForAssertion(() => Assert.Equal(new[] { "Sessions" }, dialog.Options("select.e-listbox", 0)));

		await dialog.Click("Export");
		string nl = Environment.NewLine;
		Assert.Equal(aeCore.g[5734] + S + aeCore.g[5327] + S + aeCore.g[2896] + S + aeCore.g[2897] + nl + "a1" + S + "Acc" + S + "properties/1" + S + "Prop" + nl, await Clipboard.Default.GetTextAsync());

		await dialog.Click("OK");
		Assert.Equal(new[] { aeCore.g[5613], aeCore.g[4613] + "acct", aeCore.g[5615] + "properties/1", aeCore.g[5525] + "Sessions" + S + "sessions", aeCore.g[5292] + "sessions", aeCore.g[5619] }, await dialog.Answer());
	}

	// Without an account OK keeps the dialog open with the page's message; a sign-in gives no account and says so
	// through the page's own message, without any outside call; Cancel hands back the cancelled answer.
	[Fact]
	public async Task GA4ReportsRefusesWithoutAnAccountAndCancelLeavesTheCancelledResult()
	{
		using Dialog<GA4Reports> dialog = new Dialog<GA4Reports>("/googleanalytics/ga4reports", account: false);

		await dialog.RefusesWithoutAnAccount();

		await dialog.CancelLeavesTheCancelledResult();
	}

	// A picked metric and a dimension filter go into the realtime lines (InitConfig, the OK builder).
	[Fact]
	public async Task GA4RealtimePicksAMetricAndAFilterAndOkHandsBackTheLines()
	{
		using Dialog<GA4Realtime> dialog = new Dialog<GA4Realtime>("/googleanalytics/ga4realtime");
		dialog.Page.WaitForAssertion(() => Assert.Contains("Sessions", dialog.Options("select.e-dropdownlist", 2)));

		dialog.Pick(2, "sessions");
		dialog.Page.WaitForAssertion(() => Assert.Equal(new[] { "Sessions" }, dialog.Options("select.e-listbox", 0)));
		IReadOnlyList<AngleSharp.Dom.IElement> selects = dialog.Page.FindAll("select:not([class])");
		selects[0].Change("sessions");
		dialog.Page.FindAll("select:not([class])")[1].Change("EXACT");
		dialog.Page.Find("input[placeholder=Value]").Change("x");
		await dialog.Click("And");
		string filter = aeCore.g[958] + "sessions EXACT x";
		Assert.Equal(new[] { filter }, dialog.Options("select.e-listbox", 2));

		await dialog.Click("OK");
		Assert.Equal(new[] { aeCore.g[5613], aeCore.g[4613] + "acct", aeCore.g[5615] + "properties/1", aeCore.g[5525] + "Sessions" + S + "sessions", aeCore.g[5292] + "sessions", aeCore.g[5617] + filter, aeCore.g[5619] }, await dialog.Answer());
	}

	// A saved query (the lines of an earlier OK) fills the page on first render; OK hands the same lines back.
	[Fact]
	public async Task GA4RealtimeRestoresASavedQuery()
	{
		List<string> saved = new List<string> { aeCore.g[5613], aeCore.g[4613] + "acct", aeCore.g[5615] + "properties/1", aeCore.g[5525] + "Sessions" + S + "sessions", aeCore.g[5292] + "sessions", aeCore.g[5617] + "f", aeCore.g[5529] + "s", aeCore.g[5619] };
		using Dialog<GA4Realtime> dialog = new Dialog<GA4Realtime>("/googleanalytics/ga4realtime", true, saved);
		dialog.Page.WaitForAssertion(() => Assert.Equal(new[] { "Sessions" }, dialog.Options("select.e-listbox", 0)));
		Assert.Equal(new[] { "f" }, dialog.Options("select.e-listbox", 2));

		await dialog.Click("OK");
		Assert.Equal(saved, await dialog.Answer());
	}

	[Fact]
	public async Task GA4RealtimeCancelLeavesTheCancelledResult()
	{
		using Dialog<GA4Realtime> dialog = new Dialog<GA4Realtime>("/googleanalytics/ga4realtime", account: false);
		await dialog.Click("New");
		Assert.Equal(aeCore.g[4592], dialog.Status);
		await dialog.CancelLeavesTheCancelledResult();
	}

	// The service's columns come from the cached apps list; account, property and a metric are picked; OK hands back the
	// lines; Cancel the cancelled answer.
	[Fact]
	public async Task MCFReportsLoadsTheColumnsPicksAndOkHandsBackTheLines()
	{
		using Dialog<MCFReports> dialog = new Dialog<MCFReports>("/googleanalytics/mcfreports", true, null, aeCore.g[2829],
			new[] { aeCore.g[1085], "x" + aeCore.g[2805] }, new[] { "mcf:source", "Source" });
		dialog.Page.WaitForAssertion(() => Assert.Contains("Source", dialog.Options("select.e-dropdownlist", 3)));

		dialog.Pick(0, "a1");
		dialog.Page.WaitForAssertion(() => Assert.Contains("Prop", dialog.Options("select.e-dropdownlist", 1)));
		dialog.Pick(1, "properties/1");
		dialog.Pick(3, "mcf:source");
		dialog.Page.WaitForAssertion(() => Assert.Equal(new[] { "Source" }, dialog.Options("select.e-listbox", 0)));

		await dialog.Click("OK");
		Assert.Equal(new[] { aeCore.g[5613], aeCore.g[4613] + "acct", aeCore.g[5615] + "properties/1", aeCore.g[5525] + "Source" + S + "mcf:source", aeCore.g[5292] + "mcf:source", aeCore.g[5619] }, await dialog.Answer());
	}

	[Fact]
	public async Task MCFReportsSignInSaysSoAndCancelLeavesTheCancelledResult()
	{
		using Dialog<MCFReports> dialog = new Dialog<MCFReports>("/googleanalytics/mcfreports", false, null, aeCore.g[2829],
			new[] { aeCore.g[1085], "x" + aeCore.g[2805] }, new[] { "mcf:source", "Source" });
		await dialog.Click("New");
		Assert.Equal(aeCore.g[4592], dialog.Status);
		await dialog.CancelLeavesTheCancelledResult();
	}

	// The columns come from the cached profile list (ten columns and more); a picked field goes into the lines.
	[Fact]
	public async Task CoreReportsLoadsTheColumnsPicksAndOkHandsBackTheLines()
	{
		string[] header = new[] { 1085, 165, 2691, 2804, 2808, 2809, 2269, 2547, 2806, 2807, 2805 }.Select(i => i == 1085 ? aeCore.g[i] : "x" + aeCore.g[i]).ToArray();
		using Dialog<CoreReports> dialog = new Dialog<CoreReports>("/googleanalytics/corereports", true, null, aeCore.g[2802],
			header, new[] { "ga:sessions", "t", "t", "t", "", "", "t", "t", "t", "t", "Sessions" });
		dialog.Page.WaitForAssertion(() => Assert.Contains("Sessions", dialog.Options("select.e-dropdownlist", 2)));

		dialog.Pick(0, "a1");
		dialog.Page.WaitForAssertion(() => Assert.Contains("Prop", dialog.Options("select.e-dropdownlist", 1)));
		dialog.Pick(1, "properties/1");
		dialog.Pick(2, "ga:sessions");
		dialog.Page.WaitForAssertion(() => Assert.Equal(new[] { "Sessions" }, dialog.Options("select.e-listbox", 0)));

		await dialog.Click("OK");
		Assert.Equal(new[] { aeCore.g[5613], aeCore.g[4613] + "acct", aeCore.g[5615] + "properties/1", aeCore.g[5525] + "Sessions" + S + "ga:sessions", aeCore.g[5292] + "ga:sessions", aeCore.g[5619] }, await dialog.Answer());

		using Dialog<CoreReports> again = new Dialog<CoreReports>("/googleanalytics/corereports");
		await again.CancelLeavesTheCancelledResult();
	}
}
