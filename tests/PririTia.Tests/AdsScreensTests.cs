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
