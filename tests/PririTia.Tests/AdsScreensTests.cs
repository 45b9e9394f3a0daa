using Bunit;
using Microsoft.AspNetCore.Components;
using PririTia;
using PririTia.aeConnectorBingAds;
using PririTia.aeConnectorFacebookAds;
using PririTia.aeConnectorGoogleAdWords;
using Xunit;

namespace PririTia.Tests;

[Collection("core")]
public class AdsScreensTests
{
	// One of the ads pages opened by the engine as its popup.
	sealed class Dialog<TPage> : PageDialog<TPage> where TPage : IComponent
	{
		internal Dialog(string url) : base(url) { }
	}

	// The stored account is listed on first render; the report type fills the pickers; a picked attribute is added and
	// removed again; a filter is added; OK hands the caller the built lines.
	[Fact]
	public async Task BingReportsLoadsTheStoredAccountAndOkHandsBackTheLines()
	{
		Aex6b6z2j.Ae6jjqK("acct", new Dictionary<string, string> { { aeCore.g[20], "token" } });
		try
		{
			using Dialog<Reports> dialog = new Dialog<Reports>("/bingads/reports");
			dialog.Page.WaitForAssertion(() => Assert.Contains("acct", dialog.Options("select.e-dropdownlist", 0)));

			dialog.Page.Find("input[placeholder=Report]").Change(aeCore.g[1409]);
			dialog.Page.WaitForAssertion(() => Assert.Contains(aeCore.g[4694], dialog.Options("select.e-dropdownlist", 1)));
			dialog.Page.WaitForAssertion(() => Assert.Contains(aeCore.g[4695], dialog.Options("select.e-dropdownlist", 2)));

			dialog.Page.FindAll("select.e-dropdownlist")[1].Change(aeCore.g[4694]);
			dialog.Page.WaitForAssertion(() => Assert.Equal(new[] { aeCore.g[4694] }, dialog.Options("select.e-listbox", 0)));
			dialog.Page.FindAll("select.e-listbox")[0].Change(new[] { aeCore.g[4694] });
			await dialog.Click("Remove", 0);
			Assert.Empty(dialog.Options("select.e-listbox", 0));

			dialog.Page.Find("input[placeholder=Field]").Change("Campaign");
			dialog.Page.Find("input[placeholder=Value]").Change("Spring");
			dialog.Page.FindAll("input[type=checkbox]")[1].Change(true);
			dialog.Page.FindAll("input[type=checkbox]")[2].Change(true);
			await dialog.Click("Add", 0);
			Assert.Equal(new[] { "Campaign" + aeCore.Ae3kQKK + "Spring" }, dialog.Options("select.e-listbox", 2));

			await dialog.Click("OK");
			List<string> lines = await dialog.Caller.WaitAsync(TimeSpan.FromSeconds(10));
			Assert.Equal(new[] { aeCore.g[4622], aeCore.g[4613] + "acct", aeCore.g[4623], aeCore.g[4624], aeCore.g[4626] + aeCore.g[1409], aeCore.g[4628], aeCore.g[4647] + "Campaign Spring", aeCore.g[4649] }, lines);
		}
		finally
		{
			Aex6b6z2j.AeQ0wYj("acct");
		}
	}

	// The lines of an earlier query put the picks back: OK writes them again. One query with a token, a customer id of
	// its own, from/to dates of each kind and a picked key; one with an account, two customer ids, a preset and two keys.
	[Fact]
	public async Task BingReportsRestoresTheLinesOfASavedQuery()
	{
		List<string> g = aeCore.g;
		List<string>[] queries =
		{
			new List<string> { g[4622], g[4612], g[4613] + "tok", g[4625], g[4623] + "77", g[4626] + g[1409], g[4627] + "Daily", g[4628], g[4635] + "2024-03-01",
				g[4638] + "3", g[4639] + "4", g[4641] + "7", g[4646], g[4644] + "Campaign", g[4648] + "Clicks", g[4649] },
			new List<string> { g[4622], g[4613] + "acct", g[4623] + "11", g[4624] + "22", g[4626] + g[1409], g[4628], g[4631], g[4644] + "Campaign",
				g[4645] + "AdGroup", g[4648] + "Clicks", g[4648] + "Impressions", g[4649] },
		};
		try
		{
			foreach (List<string> saved in queries)
			{
				using PageDialog<Reports> dialog = new PageDialog<Reports>("/bingads/reports", () => PririTia.aeConnectorBingAds.Connector.AeQwWX = saved);
				dialog.Page.WaitForAssertion(() => Assert.Equal(g[1409], dialog.Page.Find("input[placeholder=Report]").GetAttribute("value")));
				Assert.Equal(saved.Where(line => line.StartsWith(g[4648])).Select(line => line.Substring(g[4648].Length)), dialog.Options("select.e-listbox", 3));

				await dialog.Click("OK");

				Assert.Equal(saved, await dialog.Answer());
			}
		}
		finally
		{
			PririTia.aeConnectorBingAds.Connector.AeQwWX = new List<string>();
		}
	}

	// Without an account OK keeps the dialog open with the page's message; a sign-in gives no account and says so
	// through the page's own message, without any outside call; Cancel hands back the cancelled answer.
	[Fact]
	public async Task BingReportsRefusesWithoutAnAccountAndCancelLeavesTheCancelledResult()
	{
		using Dialog<Reports> dialog = new Dialog<Reports>("/bingads/reports");

		await dialog.RefusesWithoutAnAccount();

		await dialog.CancelLeavesTheCancelledResult();
	}

	[Fact]
	public async Task GoogleAdsReportsRefusesWithoutAnAccountAndCancelLeavesTheCancelledResult()
	{
		using Dialog<AdsReports> dialog = new Dialog<AdsReports>("/googleadwords/adsreports");

		await dialog.RefusesWithoutAnAccount();

		await dialog.CancelLeavesTheCancelledResult();
	}

	// The sign-in polls for the token; the poll ends with an error, shown through the page's message.
	[Fact]
	public async Task FacebookAdsInsightsSignInEndsWithThePageMessageAndCancelLeavesTheCancelledResult()
	{
		using Dialog<AdsInsights> dialog = new Dialog<AdsInsights>("/facebookads/adsinsights");

		await dialog.Click("All");
		dialog.Page.WaitForAssertion(() => Assert.Equal(aeCore.g[451] + aeCore.g[4592], dialog.Status), TimeSpan.FromSeconds(15));
		Assert.False(dialog.Caller.IsCompleted);

		await dialog.CancelLeavesTheCancelledResult();
	}
}
