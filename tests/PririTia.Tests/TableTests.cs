/*
 * Checks aeTable and ResultTable operations directly, without scripts. Most tests build a small
 * table with Table, taking the first row as headers. Each test then calls one or a few methods and
 * reads columns back through typed getters. That way every expected array can be traced by hand
 * from the literal rows. The "core" fixture loads the string table before any test runs. The
 * constructor fixes the culture so decimal points and date text parse the same on every machine.
 */
using System.Globalization;
using PririTia;
using Xunit;
using Agg = PririTia.CommandEngine.AggregateFunction;
using Op = PririTia.CommandEngine.ColumnOperation;

namespace PririTia.Tests;

[Collection("core")]
public class TableTests
{
	/// <summary>
	/// xUnit makes an instance per test, so each test thread gets the invariant culture.
	/// </summary>
	public TableTests() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

	// Region, Month, Sales, Qty, When; the last row is blank.
	static aeTable Sales() => new aeTable(new object[,] {
		{ "Region", "Month", "Sales", "Qty", "When" },
		{ "North", "Jan", 10.0, 1, new DateTime(2024, 1, 5) },
		{ "South", "Jan", 7.5, 2, new DateTime(2024, 1, 20) },
		{ "North", "Feb", 4.0, "x", null },
		{ "North", "Jan", 5.0, 3, new DateTime(2024, 2, 1) },
		{ null, null, null, null, null } }, true);

	/// <summary>
	/// Copies jagged rows into the rectangular range the constructor takes; every row must be at
	/// least as long as rows[0], and an empty rows array throws at rows[0].
	/// </summary>
	internal static aeTable Table(params object[][] rows)
	{
		object[,] range = new object[rows.Length, rows[0].Length];
		for (int r = 0; r < rows.Length; r++)
			for (int c = 0; c < rows[0].Length; c++)
				range[r, c] = rows[r][c];
		return new aeTable(range, true);
	}

	[Fact]
	public void LoadsRangeWithTypes()
	{
		aeTable t = Sales();
		// Four rows: the all-null last row is not kept.
		Assert.Equal(4, t.Ae2xw3gb);
		// One type code per column: Region 1, Month 1, Sales 2, Qty 1, When 3; Qty's "x" gives it
		// the same code as the text columns.
		Assert.Equal(new[] { 1, 1, 2, 1, 3 }, t.Ae3xzj4x.Values);
		// Dates come back as text beginning yyyy-MM-dd; the missing When stays null.
		Assert.Equal(new[] { "2024-01-05", "2024-01-20", null, "2024-02-01" }, t.AejvQq(4).Select(s => s?.Substring(0, 10)));
		// Even with the text code, AeQG4bZ reads Qty's numeric cells and gives null for "x".
		Assert.Equal(new double?[] { 1, 2, null, 3 }, t.AeQG4bZ(3));
	}

	[Fact]
	public void LoadsDelimitedLinesAndStringLists()
	{
		string d = aeCore.g[150];
		// A quoted field keeps the separator inside it, and two separators in a row give null, not
		// an empty string.
		Assert.Equal(new[] { "a", "b" + d + "c", null, "d" }, new aeTable().AeXj9q4z("a" + d + "\"b" + d + "c\"" + d + d + "d"));

		aeTable lines = new aeTable();
		// The blank line adds no row, so column 1 holds only 5 and 7.
		lines.Ae6q6jB(new List<string> { "Name" + d + "Qty", "x" + d + "5", "", "y" + d + "7" }, new List<int> { 1, 2 });
		Assert.Equal(new double?[] { 5, 7 }, lines.AeJx7qJ(1));

		aeTable list = new aeTable();
		// With "." as decimal and "," as thousands mark, "1,234.5" reads 1234.5, while id gets the
		// text code and "007" keeps its leading zeros.
		list.AeqQW8w(new List<List<string>> { new() { "id", "amount", "day" }, new() { "007", "1,234.5", "2024-03-01" }, new() { "8", "2", "2024-03-02" } },
			true, "yyyy-MM-dd", new Dictionary<int, string>(), ".", ",");
		Assert.Equal(new[] { 1, 2, 3 }, list.Ae3xzj4x.Values);
		Assert.Equal("007", list.AeJ3g5zZ(0)[0]);
		Assert.Equal(new double?[] { 1234.5, 2 }, list.AeJx7qJ(1));
		Assert.Equal(new DateTime(2024, 3, 2), list.AeJWGY(2)[1]);
	}

	[Fact]
	public void ChangesColumnStructure()
	{
		aeTable t = Table(new object[] { "K", "V" }, new object[] { "a", 1.0 }, new object[] { "b", 2.0 });
		t.Aex6qvy(0, new DateTime?[] { new DateTime(2024, 1, 1), null }, "D");
		Assert.True(t.Ae4jGV6k(2, new string[] { "7", "8" }, "V2"));
		t.Ae2xW7x6y(1, "Key");
		t.Ae5x9j0jz(0);
		Assert.Equal(new[] { "Key", "V2" }, t.Aejk8zw.Values);
		Assert.Equal(1, t.Aej5wg1b(1));
		// The tail starts at row 1 and holds one row although 5 was asked for, so a request past
		// the end is cut at the last row.
		aeTable tail = t.AeJYzY(1, 5);
		Assert.Equal(1, tail.Ae2xw3gb);
		Assert.Equal("8", tail.AeJ3g5zZ(1)[0]);
	}

	[Fact]
	public void FiltersFindsAndRemovesEmpties()
	{
		aeTable left = Table(new object[] { "Key", "Val" }, new object[] { "a", 1.0 }, new object[] { "b", 2.0 }, new object[] { "c", null });
		aeTable right = Table(new object[] { "Key", "Val", "Extra" }, new object[] { "b", 20.0, "B" }, new object[] { "c", 30.0, "C" }, new object[] { "d", 40.0, "D" });
		aeTable kept = new aeTable(), dropped = new aeTable();
		// true keeps left rows whose Key is found in right (b, c); false keeps the rest (a).
		left.AeJx6qz(right, kept, new List<string> { "Key" }, false, false, true);
		left.AeJx6qz(right, dropped, new List<string> { "Key" }, false, false, false);
		Assert.Equal(new[] { "b", "c" }, kept.AeJ3g5zZ(0));
		Assert.Equal(new[] { "a" }, dropped.AeJ3g5zZ(0));

		aeTable text = Table(new object[] { "T" }, new object[] { "aXbxc" }, new object[] { null }, new object[] { "abc" });
		// The three calls change text in place and chain: "x" matched against aXbxc gives a-b-c,
		// nulls stay null and abc has no match.
		Assert.Equal(new[] { "a-b-c", null, "abc" }, text.Ae8jX7qX(new List<int> { 0 }, true, true, false, false, "x", "-").AeJ3g5zZ(0));
		// The * in the replacement puts the matched text back, so each value is wrapped in
		// brackets.
		Assert.Equal(new[] { "[a-b-c]", null, "[abc]" }, text.Ae8jX7qX(new List<int> { 0 }, false, false, true, false, "a*", "[*]").AeJ3g5zZ(0));
		// This call starts from [a-b-c] and replaces the lower-case b.
		Assert.Equal(new[] { "[a-B-c]", null, "[aBc]" }, text.Ae8jX7qX(new List<int> { 0 }, false, false, false, true, "b", "B").AeJ3g5zZ(0));

		aeTable gaps = Table(new object[] { "A", "B", "C" }, new object[] { "x", null, null }, new object[] { null, null, null }, new object[] { "y", null, null }, new object[] { "z", null, 2.0 });
		// The all-null row is dropped, leaving x, y and z.
		aeTable packed = gaps.AeG4xx(true, true);
		Assert.Equal(new[] { "x", "y", "z" }, packed.AeJ3g5zZ(0));
	}

	[Fact]
	public void MergesLooksUpAndComparesWithBase()
	{
		aeTable left = Table(new object[] { "Key", "Val" }, new object[] { "a", 1.0 }, new object[] { "b", 2.0 }, new object[] { "c", null });
		aeTable right = Table(new object[] { "Key", "Val", "Extra" }, new object[] { "b", 20.0, "B" }, new object[] { "c", 30.0, "C" }, new object[] { "d", 40.0, "D" });
		List<string> keys = new List<string> { "Key" };

		aeTable merged = new aeTable();
		// Outer merge on Key with Aevxg2g for matched values: b 2+20=22, c null+30=30, a keeps 1
		// with no Extra, and d comes only from right.
		Assert.Null(left.Ae9jqJ2b(right, merged, keys, true, true, false, false, Agg.Ae5j3bW7k, Agg.Aevxg2g, Agg.Ae5j3bW7k));
		Assert.Equal(new[] { "a", "b", "c", "d" }, merged.AeJ3g5zZ(0));
		Assert.Equal(new double?[] { 1, 22, 30, 40 }, merged.AeJx7qJ(1));
		Assert.Equal(new[] { null, "B", "C", "D" }, merged.AeJ3g5zZ(2));

		aeTable updated = new aeTable();
		// Right values overwrite left for matching keys (b 20, c 30), d is added, and a keeps 1.
		left.AeJv7j8x(right, updated, keys, false, false, false, false, true, true);
		Assert.Equal(new double?[] { 1, 20, 30, 40 }, updated.AeJx7qJ(1));

		aeTable keysOnly = Table(new object[] { "Key" }, new object[] { "a" }, new object[] { "b" }, new object[] { "c" });
		// Lookup of Val per key: a has no match and gets 0 rather than null.
		keysOnly.CreateColFromLinkedTables(right, 0, 0, new List<string> { "Val" }, false, false, Agg.Aevxg2g, Agg.Aevxg2g, Agg.Aevxg2g);
		Assert.Equal(new double?[] { 0, 20, 30 }, keysOnly.AeJx7qJ(1));

		aeTable current = Table(new object[] { "Key", "Now" }, new object[] { "b", 25.0 }, new object[] { "x", 1.0 });
		// Diff is Now minus Val: b gives 25-20=5; x has no match in right and stays null; a null
		// return means no error.
		Assert.Null(current.Ae8qGb0j(right, keys, false, false, "Now", "Val", "Diff", aeCore.g[883]));
		Assert.Equal(new double?[] { 5, null }, current.AeJx7qJ(2));
	}

	[Fact]
	public void JoinFillsEveryLeftRowThatSharesAKey()
	{
		ResultTable left = new ResultTable();
		left.addColumn(new List<string> { "a", "a", "b" }, "Key");
		ResultTable right = new ResultTable();
		right.addColumn(new List<string> { "a" }, "Key");
		right.addColumn(new List<double?> { 10 }, "Price");

		// Both left rows keyed a get Price 10; b has no match and stays null.
		Assert.Null(left.AeX1zyg(right, new List<string> { "Key" }, ""));
		Assert.Equal(new double?[] { 10, 10, null }, left.Ae3j2wzj[1]);
	}

	[Fact]
	public void ImportsReadZerosAsNumbersAndShortColumnsAsBlanks()
	{
		aeTable rows = new aeTable();
		// The column holds 0, 0.5 and 2; its code is 2, the value the numeric Sales column had
		// above, so the zero does not turn it into text.
		rows.makeTable(new List<List<string>> { new() { "Qty" }, new() { "0" }, new() { "0.5" }, new() { "2" } }, true, "yyyy-MM-dd", new Dictionary<int, string>(), ".", ",");
		Assert.Equal(2, rows.Aej5wg1b(0));

		List<List<string>> columns = new List<List<string>> { new() { "Name", "a", "b" }, new() { "Qty", "1" } };
		aeTable made = new aeTable();
		// Qty's list is one cell shorter than Name's, and the missing second cell reads as null.
		made.makeTableFromColumns(columns, true, "yyyy-MM-dd", new Dictionary<int, string>(), ".", ",");
		Assert.Equal(new double?[] { 1, null }, made.AeJ6bzg[1]);
		aeTable detected = new aeTable();
		// Detection alone gives the same numbers as the full build.
		detected._aeDetectDataTypesFromColumns(columns, true, "yyyy-MM-dd", new Dictionary<int, string>(), ".", ",");
		Assert.Equal(new double?[] { 1, null }, detected.AeJ6bzg[1]);
	}

	[Fact]
	public void DateColumnsGiveQuarterNumbersAndKeepEmptyOrDateCells()
	{
		aeTable quarters = Table(new object[] { "When" }, new object[] { new DateTime(2024, 5, 15) }, new object[] { new DateTime(2024, 11, 2) });
		// May falls in quarter 2 and November in quarter 4.
		quarters.AeQgXB(0, "Numeric:Quarter");
		Assert.Equal(new double?[] { 2, 4 }, quarters.AeJ6bzg[0]);

		aeTable dates = Table(new object[] { "When", "Qty" }, new object[] { new DateTime(2024, 1, 2), 5.0 });
		// A column already holding dates parses to the same dates.
		Assert.True(dates.parseColumnAsDate(0, "yyyy-MM-dd"));
		Assert.Equal(new DateTime(2024, 1, 2), dates.Ae6xj8wV[0][0]);
		// On the numeric Qty column the call still returns true, and the column is no longer among
		// the number columns.
		Assert.True(dates.parseColumnAsDate(1, "yyyy-MM-dd"));
		Assert.False(dates.AeJ6bzg.ContainsKey(1));

		aeTable text = Table(new object[] { "Note" }, new object[] { "x" }, new object[] { null }, new object[] { "y" });
		// Text that is not a date and a null cell both give null.
		Assert.Equal(new DateTime?[] { null, null, null }, text.castAsDateTime(0));
	}

	[Fact]
	public void PivotsWithAggregationAndDateBuckets()
	{
		// Regions as rows, Month values as columns, Sales summed: North Jan 10+5=15, North Feb 4,
		// South Jan 7.5, South Feb empty; the blank row forms no group.
		aeTable pivot = Sales().Ae1jv7jJ(new List<int> { 0 }, false, false, 1, 2, Agg.Aevxg2g, null, CommandEngine.TimeInterval.AeVQBK, null, null, false);
		Assert.Equal(new[] { "Region", "Jan", "Feb" }, pivot.Aejk8zw.Values);
		Assert.Equal(new double?[] { 15, 7.5 }, pivot.AeJx7qJ(1));
		Assert.Equal(new double?[] { 4, null }, pivot.AeJx7qJ(2));

		// Counting When by month from Jan 1 to Mar 31: North has Jan 5 and Feb 1 (its Feb-labelled
		// row has no date), and South has Jan 20. The empty March still gets a column, filled with
		// 0.
		aeTable months = Sales().Ae1jv7jJ(new List<int> { 0 }, false, true, 4, 2, Agg.AekGzb, "yyyy-MM", CommandEngine.TimeInterval.AeK5b2xX, new DateTime(2024, 1, 1), new DateTime(2024, 3, 31), true);
		Assert.Equal(new[] { "Region", "2024-01", "2024-02", "2024-03" }, months.Aejk8zw.Values);
		Assert.Equal(new double?[] { 1, 1 }, months.AeJx7qJ(1));
		Assert.Equal(new double?[] { 0, 0 }, months.AeJx7qJ(3));
	}

	[Fact]
	public void StacksTransposesAndUnpivots()
	{
		// Sales-1 and Sales-2 fold under Sales with one row per non-null value, so b's null is
		// skipped and five rows remain.
		aeTable stacked = Table(new object[] { "ID", "Sales", "Sales-1", "Sales-2" }, new object[] { "a", 1.0, 2.0, 3.0 }, new object[] { "b", 4.0, null, 6.0 }).AeQGQX();
		Assert.Equal(new[] { "ID", "Sales" }, stacked.Aejk8zw.Values);
		Assert.Equal(new[] { "a", "a", "a", "b", "b" }, stacked.AeJ3g5zZ(0));
		Assert.Equal(new double?[] { 1, 2, 3, 4, 6 }, stacked.AeJx7qJ(1));

		aeTable block = Table(new object[] { "Name", "Q1", "Q2" }, new object[] { "x", 1.0, 2.0 }, new object[] { "y", 3.0, 4.0 });
		// Transpose: the first column's x and y become headers, and the old headers Q1 and Q2
		// become the first column.
		aeTable turned = block.ae_table_with_col_one_as_strings();
		Assert.Equal(new[] { "Name", "x", "y" }, turned.Aejk8zw.Values);
		Assert.Equal(new[] { "Q1", "Q2" }, turned.AeJ3g5zZ(0));
		Assert.Equal(new double?[] { 1, 2 }, turned.AeJx7qJ(1));
		Assert.Equal(new double?[] { 3, 4 }, turned.AeJx7qJ(2));

		// Unpivots Q1 and Q2 into Quarter/Value pairs, two rows per Name in column order.
		aeTable melted = block.ae_rearrange_table_for_concatenation(new List<int> { 1, 2 }, "Quarter", "Value");
		Assert.Equal(new[] { "Name", "Quarter", "Value" }, melted.Aejk8zw.Values);
		Assert.Equal(new[] { "Q1", "Q2", "Q1", "Q2" }, melted.AeJ3g5zZ(1));
		Assert.Equal(new double?[] { 1, 2, 3, 4 }, melted.AeJx7qJ(2));
	}

	[Fact]
	public void GroupsAndAggregatesDuplicates()
	{
		aeTable t = Sales();
		// Groups keyed 0 and 1: North rows 0, 2, 3 and South row 1; the blank row 4 is in neither.
		SortedList<int, List<int>> groups = t.Ae1qkvK(new List<int> { 0 }, false, false, false);
		Assert.Equal(new[] { 0, 2, 3 }, groups[0]);
		Assert.Equal(new[] { 1 }, groups[1]);

		aeTable summary = new aeTable();
		summary.Ae8xZ9k0v(t, 0, groups);
		// Sum gives North 10+4+5=19 and South 7.5; the next call gives North's mean 19/3; Ae7jbJ4k
		// adds the row counts 3 and 1.
		summary.AeYvv(t, 2, groups, Agg.Aevxg2g);
		summary.AeYvv(t, 2, groups, Agg.Aek2xzg);
		summary.Ae7jbJ4k(t, groups, true, false, false);
		Assert.Equal(new[] { "North", "South" }, summary.AeJ3g5zZ(0));
		Assert.Equal(new double?[] { 19, 7.5 }, summary.AeJx7qJ(1));
		Assert.Equal(19 / 3.0, summary.AeJx7qJ(2)[0].Value, 9);
		Assert.Equal(new double?[] { 3, 1 }, summary.AeJx7qJ(3));
	}

	[Fact]
	public void Calculates()
	{
		aeTable t = Table(new object[] { "A", "B" }, new object[] { 2.0, 8.0 }, new object[] { 5.0, null }, new object[] { 0.0, 3.0 });
		// Add per row: 2+8=10, 5 with the null skipped, and 0+3=3.
		t.Ae7qVwx(new List<int> { 0, 1 }, "Add", Op.AeV0xwg);
		// Ratio gives 8/2=4; a null operand or a zero divisor gives null.
		t.Ae7qVwx(new List<int> { 0, 1 }, "Ratio", Op.AexbG7b);
		// Average per row: (2+8)/2=5, 5 alone, and (0+3)/2=1.5.
		t.Ae7gg5k(new List<int> { 0, 1 }, "Avg", Op.Aek2xzg);
		// Times 10: 20, 50 and 0.
		t.AeQ5vWJ(new List<int> { 0 }, "Times", Op.AeX2ggJ, "10");
		Assert.Equal(new double?[] { 10, 5, 3 }, t.AeJx7qJ(2));
		Assert.Equal(new double?[] { 4, null, null }, t.AeJx7qJ(3));
		Assert.Equal(new double?[] { 5, 5, 1.5 }, t.AeJx7qJ(4));
		Assert.Equal(new double?[] { 20, 50, 0 }, t.AeJx7qJ(5));

		aeTable running = Table(new object[] { "X", "Y", "Z" }, new object[] { 1.0, 2.0, 3.0 }, new object[] { 4.0, null, 8.0 }, new object[] { 2.0, 5.0, 1.0 });
		// The running total across X, Y and Z is read from Z: 1+2+3=6, 4+8=12 with the null
		// skipped, and 2+5+1=8.
		running.AeQqjJ(new List<int> { 0, 1, 2 }, aeCore.g[879], aeCore.g[878]);
		Assert.Equal(new double?[] { 6, 12, 8 }, running.AeJx7qJ(2));

		aeTable down = Table(new object[] { "N" }, new object[] { 10.0 }, new object[] { 15.0 }, new object[] { 12.0 });
		// Differences down the column: the first row has no earlier row and becomes null, then
		// 15-10=5 and 12-15=-3.
		down.Aeqjw3z(new List<int> { 0 }, aeCore.g[883], aeCore.g[881]);
		Assert.Equal(new double?[] { null, 5, -3 }, down.AeJx7qJ(0));

		aeTable window = Table(new object[] { "N" }, new object[] { 1.0 }, new object[] { 2.0 }, new object[] { 3.0 });
		// A two-row window summed: 1, 1+2=3, 2+3=5; the first row sums only what exists.
		window.AeQVwK(new List<int> { 0 }, 2, aeCore.g[879], aeCore.g[881]);
		Assert.Equal(new double?[] { 1, 3, 5 }, window.AeJx7qJ(0));

		aeTable shares = Table(new object[] { "c1", "c2" }, new object[] { 2.0, 6.0 }, new object[] { 1.0, 3.0 });
		// Each cell is divided by its row total: 2/8 and 6/8 in row one, 1/4 and 3/4 in row two.
		shares.Ae9qK7qJ(new List<int> { 0, 1 }, aeCore.g[884], aeCore.g[887], aeCore.g[879]);
		Assert.Equal(new double?[] { 0.25, 0.25 }, shares.AeJx7qJ(0));
		Assert.Equal(new double?[] { 0.75, 0.75 }, shares.AeJx7qJ(1));
	}

	[Fact]
	public void ConvertsNumbersDatesAndText()
	{
		aeTable t = Table(new object[] { "N", "D" }, new object[] { 31.0, new DateTime(2024, 5, 15, 13, 30, 0) }, new object[] { -1.0, new DateTime(2024, 12, 29) });
		// Numbers count days from 2024-01-01: 31 gives 1 February and -1 gives 31 December 2023.
		t.AeQGxY(0, "Date:2024-01-01");
		Assert.Equal(new DateTime?[] { new DateTime(2024, 2, 1), new DateTime(2023, 12, 31) }, t.AeJWGY(0));

		aeTable weekday = Table(new object[] { "D" }, new object[] { new DateTime(2024, 5, 15) }, new object[] { new DateTime(2024, 12, 29) });
		// 2024-05-15 gives 2 and 2024-12-29 gives 6.
		weekday.AeQgXB(0, "Numeric:weekday1");
		Assert.Equal(new double?[] { 2, 6 }, weekday.AeJx7qJ(0));

		// 15 May 13:30 becomes 1 May at midnight, and the next call turns it into text in the
		// given format.
		t.AeJjYJ(1, "nodayhms");
		Assert.Equal(new DateTime(2024, 5, 1), t.AeJWGY(1)[0]);
		t.Ae5jjY9x(1, "Dec:yyyy/MM/dd");
		Assert.Equal("2024/05/01", t.AeJ3g5zZ(1)[0]);
	}

	[Fact]
	public void ExportsDelimitedTextAndSheetGrid()
	{
		aeTable t = Table(new object[] { "Key", "Val" }, new object[] { "a", 1.0 }, new object[] { "b", 2.0 }, new object[] { "c", null });
		string file = Path.Combine(aeCore.RootFolder, "export.csv");
		// Returns the data row count, 3, followed by g[1044]; the null cell is written as nothing
		// after the comma.
		Assert.Equal("3" + aeCore.g[1044], t.Ae8j9vgg(file, ",", false, false, "yyyy-MM-dd"));
		Assert.Equal("Key,Val\na,1\nb,2\nc,\n", File.ReadAllText(file).Replace("\r\n", "\n"));

		aeTable sums = Table(new object[] { "A", "B" }, new object[] { 1.0, 2.0 }, new object[] { 3.0, 4.0 });
		sums.addExpressionColumn("=[A]+[B]", "Sum");
		// The expression column's header gets a leading apostrophe, and [A] and [B] become
		// references to the same row's cells.
		object[,] grid = sums.AeqxqY(true, true, "A1", new List<int>());
		Assert.Equal("'Sum", grid[0, 2]);
		// Column letters start from the table's g[280].
		string letters = aeCore.g[280];
		// The header takes sheet row 1, so the data rows refer to rows 2 and 3.
		Assert.Equal("=A" + letters + "2+B" + letters + "2", grid[1, 2]);
		Assert.Equal("=A" + letters + "3+B" + letters + "3", grid[2, 2]);
	}

	[Fact]
	public void PivotFirstValueSkipsZerosAndCountsSkipNulls()
	{
		// First value skipping zeros: a's first non-zero is 3, and b has only 0, so its cell is
		// empty.
		aeTable first = Table(new object[] { "K", "C", "V" }, new object[] { "a", "x", 0.0 }, new object[] { "a", "x", 3.0 }, new object[] { "b", "x", 0.0 })
			.Ae1jv7jJ(new List<int> { 0 }, false, false, 1, 2, Agg.AeJWB9y, null, CommandEngine.TimeInterval.AeVQBK, null, null, false);
		Assert.Equal(new double?[] { 3, null }, first.AeJx7qJ(1));

		// Counting skips nulls: a has only a null and gets 0, while b has one number.
		aeTable numbers = Table(new object[] { "K", "C", "V" }, new object[] { "a", "x", null }, new object[] { "b", "x", 2.0 }, new object[] { "b", "x", null })
			.Ae1jv7jJ(new List<int> { 0 }, false, false, 1, 2, Agg.AekGzb, null, CommandEngine.TimeInterval.AeVQBK, null, null, false);
		Assert.Equal(new double?[] { 0, 1 }, numbers.AeJx7qJ(1));

		// The same count rule holds for text values: a gets 0 and b gets 1.
		aeTable texts = Table(new object[] { "K", "C", "V" }, new object[] { "a", "x", null }, new object[] { "b", "x", "t" }, new object[] { "b", "x", null })
			.Ae1jv7jJ(new List<int> { 0 }, false, false, 1, 2, Agg.Aejbwx, null, CommandEngine.TimeInterval.AeVQBK, null, null, false);
		Assert.Equal(new double?[] { 0, 1 }, texts.AeJx7qJ(1));
	}
}
