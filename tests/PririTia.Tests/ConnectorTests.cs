/*
 * Exercises several connectors without opening any page: the connector menu, the engine's refusal
 * of an unlicensed connector, JSON flattening into a header row plus data rows, report filter
 * JSON, a field list read from a cache file, LinkedIn name conversions, row ordering and table
 * appending. The tests share the "core" collection, so xUnit runs them one after another alongside
 * that collection's other tests, which matters because several change static state or write a file
 * in a shared folder. Two private sort methods are reached by reflection, so renaming them or
 * changing their parameters breaks these tests at run time, not at build time.
 */
using PririTia;
using PririTia.aeConnectorGoogleAnalytics;
using Xunit;
using LinkedIn = PririTia.aeConnectorLinkedInAds.Connector;

namespace PririTia.Tests;

[Collection("core")]
public class ConnectorTests
{
	/// <summary>
	/// Suffixes of menu Ids. Each must match exactly one entry under Connectors, so a duplicate or
	/// missing entry fails Assert.Single.
	/// </summary>
	static readonly string[] Names = { "aeConnectorGoogleAnalytics", "aeConnectorGoogleBigQuery", "aeConnectorGoogleBusinessProfile", "aeConnectorWebmasterTools", "aeConnectorBingWebmaster", "aeConnectorLinkedInAds" };

	[Fact]
	public void MenuListsEachConnectorWithItsCategories()
	{
		List<CustomMenuItem> menu = aeCore.AekvXk.Aeq8gJq;
		foreach (string name in Names)
		{
			CustomMenuItem entry = Assert.Single(menu, m => m.ParentId == "Connectors" && m.Id.EndsWith(name));
			Assert.False(string.IsNullOrEmpty(entry.Text));
			// A connector's categories are the entries whose ParentId is that connector's Id, and
			// each connector needs at least one.
			Assert.Contains(menu, m => m.ParentId == entry.Id);
		}
		Assert.Contains(menu, m => m.ParentId == "Connectors" && m.Text == "LinkedIn Ads");
	}

	[Fact]
	public async Task EngineRefusesConnectorWithoutLicence()
	{
		CommandEngine engine = new CommandEngine(aeCore.AekvXk, WorkbookHandle.WorkbookKind.ExcelFile, string.Empty, Path.Combine(Path.GetTempPath(), "book.xlsx"));
		string result = await engine.Ae3BjQ0oxs(false, "GoogleBigQuery.query", new CancellationTokenSource());
		Assert.Equal(aeCore.g[291] + "GoogleBigQuery", result);
		// The list-returning call reports the same refusal as a one-element list instead of
		// throwing.
		List<string> listed = await engine.Ae7q6qXA("LinkedInAds.pick", new List<string>(), new CancellationTokenSource());
		Assert.Equal(new[] { aeCore.g[291] + "LinkedInAds" }, listed);
	}

	[Fact]
	public void FlattensJsonRowsUnderANode()
	{
		string json = "{\"kind\":\"x\",\"rows\":[{\"keys\":[\"a\",\"b\"],\"clicks\":3,\"ok\":true},{\"keys\":[\"c\",\"d\"],\"clicks\":1.5,\"ok\":null}],\"nextPageToken\":\"t2\"}";
		object[,] rows = new JsonDecoder().JsonDecode(json, "rows");
		// A header row plus one row per element of the rows array gives 3 rows; the two-element
		// keys array spreads into the columns keys and keys_1.
		Assert.Equal(3, rows.GetLength(0));
		Assert.Equal(new object[] { "keys", "keys_1", "clicks", "ok" }, Enumerable.Range(0, rows.GetLength(1)).Select(c => rows[0, c]));
		// The second data row keeps 1.5 as a double, and the null of ok comes out as an empty
		// string.
		Assert.Equal(new object[] { "c", "d", 1.5, "" }, Enumerable.Range(0, rows.GetLength(1)).Select(c => rows[2, c]));
		// Naming a field keeps only that column, so the table is one column wide.
		object[,] clicks = new JsonDecoder().JsonDecode(json, "rows", "clicks");
		Assert.Equal(1, clicks.GetLength(1));
		Assert.Equal("t2", aeCore.GetJsonValue("nextPageToken", json));
		// Cut-off text is a failed decode, not a partial table.
		Assert.Null(new JsonDecoder().JsonDecode(json.Substring(0, 40), "rows"));
		Assert.Null(new JsonDecoder().JsonDecode(json.Substring(0, 40), "rows", "clicks"));
	}

	[Fact]
	public void BuildsReportFilterJson()
	{
		// A rule is field, match type and value; the second opens an OR group and is case-sensitive.
		string sep = aeCore.g[1369];
		string json = Connector.AeYZg(new List<string> { "country" + sep + "EXACT" + sep + "Chile", aeCore.g[2845] + "city" + sep + "CONTAINS" + aeCore.g[2847] + sep + "San" }, new List<string>());
		Assert.StartsWith("\"dimensionFilter\":{\"orGroup\":{\"expressions\":[{\"filter\":{\"fieldName\":\"country\",\"stringFilter\":{\"matchType\":\"", json);
		Assert.Matches("\"caseSensitive\":false.*\\{\"filter\":\\{\"fieldName\":\"city\".*\"caseSensitive\":true", json);
		// With no rules at all the result is null, not an empty dimensionFilter.
		Assert.Null(Connector.AeYZg(new List<string>(), new List<string>()));
	}

	[Fact]
	public void ReadsCachedFieldListAndExpandsNumberedFields()
	{
		string sep = aeCore.g[150];
		// The first line yields no field, and the last, with count 2, expands into two fields
		// whose name, caption and third value each get the numbered suffix, so three lines give
		// three fields.
		File.WriteAllLines(Path.Combine(aeCore.Aeqb9gv, aeCore.g[2829]), new[] {
			string.Join(sep, aeCore.g[1085], "x" + aeCore.g[2805], "x" + aeCore.g[2547], "x" + aeCore.g[2808]),
			string.Join(sep, "users", "Users", "u", ""),
			string.Join(sep, "goal" + aeCore.g[2815], "Goal " + aeCore.g[2816], "g" + aeCore.g[2815], "2") });
		MetadataColumn[] fields = new Connector().AeJYzV();
		string one = aeCore.g[518] + "1", two = aeCore.g[518] + "2";
		Assert.Equal(new[] { "users", "goal" + one, "goal" + two }, fields.Select(f => f.Ae0v6qwX));
		Assert.Equal(new[] { "Users", "Goal " + one, "Goal " + two }, fields.Select(f => f.AeK9zxZ));
		Assert.Equal("g" + two, fields[2].AejyZ7x);
		// Once the cache file is deleted, the field list comes back empty rather than failing.
		File.Delete(Path.Combine(aeCore.Aeqb9gv, aeCore.g[2829]));
		Assert.Empty(new Connector().AeJYzV());
	}

	[Fact]
	public void LinkedInNamesConvertBothWays()
	{
		Assert.Equal("Campaign/Cost In Usd", LinkedIn.ToHeaderName("campaign.costInUsd"));
		Assert.Equal("campaign.costInUsd", LinkedIn.HeaderToFieldName("Campaign/Cost In Usd"));
		Assert.Equal("MEMBER_COMPANY", LinkedIn.ToPivotName("memberCompany"));
		Assert.Equal("memberCompany", LinkedIn.PivotToFieldPrefix("MEMBER_COMPANY"));
		Assert.Equal("Ab Cd", LinkedIn.ToTitleWords("AB_CD"));
		Assert.Equal("X", LinkedIn.ToTitleWords("x"));
	}

	[Fact]
	public async Task CachedCampaignsComeBackAsAnEmptyList()
	{
		// Seeding the static cache for the account lets GetCampaignsAsync answer from it; an empty
		// cached list must come back as an empty list, never null.
		LinkedIn.CachedDetails["acct"] = new List<PririTia.aeConnectorLinkedInAds.CampaignDetail>();
		List<string> keys = await new LinkedIn().GetCampaignsAsync("acct", new CancellationTokenSource());
		Assert.NotNull(keys);
		Assert.Empty(keys);
	}

	[Fact]
	public void OrdersRowsByEachSortColumnInTurn()
	{
		// Search Console's row order: Region ascending, then Sales descending within a region.
		ResultTable t = new ResultTable(new object[,] { { "Region", "Sales" }, { "N", 10.0 }, { "S", 7.5 }, { "N", 4.0 }, { "N", 5.0 } }, true);
		var orderRows = typeof(PririTia.aeConnectorWebmasterTools.Connector).GetMethod("OrderRows", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		// The arguments are null, the table, an output list for the row order, 0, sort columns 0
		// then 1, and a map marking column 1 as descending. With rows N10(0), S7.5(1), N4(2),
		// N5(3), the N rows sorted by Sales descending give 0, 3, 2, and S then adds 1. A null
		// return is expected.
		object[] args = { null, t, new List<int>(), 0, new List<int> { 0, 1 }, new Dictionary<int, bool> { { 1, true } } };
		Assert.Null(orderRows.Invoke(null, args));
		Assert.Equal(new[] { 0, 3, 2, 1 }, (List<int>)args[2]);
		// LinkedIn Ads' single-column order, Sales descending.
		object[] single = { t, new List<int>(), 1, true };
		// The arguments are the table, an output list, column 1 and descending. Sales 10, 7.5, 5,
		// 4 gives the order 0, 1, 3, 2.
		typeof(LinkedIn).GetMethod("SortRowIndexes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, single);
		Assert.Equal(new[] { 0, 1, 3, 2 }, (List<int>)single[1]);
	}

	[Fact]
	public void FlattensARootArrayWithNoNode()
	{
		object[,] rows = new JsonDecoder().JsonDecode("[\"a\",\"b\"]", null);
		// Without a node the root array itself is flattened into a header row plus one row per
		// element, so two strings give 3 rows. An empty field name gives the same result.
		Assert.Equal(3, rows.GetLength(0));
		Assert.Equal("a", rows[1, 0]);
		Assert.Equal("b", rows[2, 0]);
		Assert.Equal(3, new JsonDecoder().JsonDecode("[\"a\",\"b\"]", null, "").GetLength(0));
	}

	[Fact]
	public void TextWithAUnitReadsAsItsNumber()
	{
		// Each text gives its leading number with the sign kept, and any unit or prefix such as
		// "ca." is dropped. Both table types must agree.
		object[,] range = { { "W" }, { "12.5 kg" }, { "-3 kg" }, { "ca. 5" } };
		Assert.Equal(new double?[] { 12.5, -3, 5 }, new ResultTable(range, true).AeQG4bZ(0));
		Assert.Equal(new double?[] { 12.5, -3, 5 }, new PririTia.aeTable(range, true).AeQG4bZ(0));
	}

	[Fact]
	public void AppendingATableKeepsColumnTypesAndRowsInStep()
	{
		ResultTable added = new ResultTable(new object[,] { { "A", "B" }, { "x", 1.0 } }, true);
		// Column B is matched by name and stays numeric. C becomes a third column whose earlier
		// row reads null.
		added.AeQ8yK1q(new ResultTable(new object[,] { { "C", "B" }, { "y", 2.0 } }, true));
		Assert.Equal(2, added.Ae2xw3gb);
		Assert.Equal(new double?[] { 1, 2 }, added.AeJx7qJ(1));
		Assert.Equal(new string[] { null, "y" }, added.AeJ3g5zZ(2));

		ResultTable empty = new ResultTable(new object[,] { { "A", "B" }, { "x", 1.0 } }, true);
		empty.AeQ8yK1q(new ResultTable(new object[,] { { "A", "B" }, { "y", null } }, true));
		// A null appended to the numeric column B comes back as null after the earlier 1.
		Assert.Equal(2, empty.Aej5wg1b(1));
		Assert.Equal(new double?[] { 1, null }, empty.AeJx7qJ(1));

		ResultTable filled = new ResultTable(new object[,] { { "A", "B" }, { "x", null } }, true);
		// In the reverse case, a column that held only null takes the appended number, giving null
		// then 2.
		filled.AeQ8yK1q(new ResultTable(new object[,] { { "A", "B" }, { "y", 2.0 } }, true));
		Assert.Equal(new double?[] { null, 2 }, filled.AeJx7qJ(1));
	}
}
