using System.Globalization;
using PririTia;
using Xunit;

namespace PririTia.Tests;

// The refusals and error results the table jobs rely on.
[Collection("core")]
public class TableErrorTests
{
	/// <summary>
	/// Number and date text in these tests is written for the invariant culture, so the results do
	/// not depend on the machine's settings.
	/// </summary>
	public TableErrorTests() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

	/// <summary>
	/// Same builder as TableTests: the first row gives the headers.
	/// </summary>
	static aeTable Table(params object[][] rows) => TableTests.Table(rows);

	[Fact]
	public void RebuildingTakesOnlyTableParts()
	{
		// Input that is not the parts of a table gives no columns rather than an exception.
		Assert.Empty(new aeTable("not parts").Aejk8zw);
		Assert.Empty(new aeTable().AeXj9q4z(null));

		aeTable lines = Table(new object[] { "A" }, new object[] { "x" });
		// Loading only a header line leaves no columns, even on a table that had one before.
		lines.Ae6q6jB(new List<string> { "Header only" }, new List<int>());
		Assert.Empty(lines.Aejk8zw);

		// Parts of unequal length are padded to the longest column.
		aeTable t = Table(new object[] { "T", "N" }, new object[] { "a", 1.0 }, new object[] { "b", 2.0 });
		// Column 0 now holds one value while column 1 keeps two.
		t.Aex1xZK[0] = new[] { "a" };
		aeTable copy = new aeTable(t.objects());
		Assert.Equal(2, copy.Ae2xw3gb);
		// The row count follows the longer column (2), and the missing cell comes back null.
		Assert.Equal(new[] { "a", null }, copy.AeJ3g5zZ(0));
	}

	[Fact]
	public void ColumnChangesOutOfRangeLeaveTheTable()
	{
		aeTable t = Table(new object[] { "K", "V" }, new object[] { "a", 1.0 }, new object[] { "b", 2.0 });
		// Two rows but one value, so the change is refused.
		Assert.False(t.Ae4jGV6k(1, new[] { "only one" }, "V2"));
		Assert.False(t.Ae4jGV6k(5, new[] { "x", "y" }, "V2"));
		// An index past the last column is ignored.
		t.Ae5x9j0jz(7);
		Assert.Equal(new[] { "K", "V" }, t.Aejk8zw.Values);
		Assert.Equal(2, t.Aej5wg1b(1));
		// A start at row 2 of a two-row table gives an empty table.
		Assert.Empty(t.AeJYzY(2, 1).Aejk8zw);
	}

	[Fact]
	public void CompareWithBaseReportsWhatIsMissing()
	{
		aeTable other = Table(new object[] { "Key", "Val", "Name" }, new object[] { "b", 20.0, "B" });
		aeTable current = Table(new object[] { "Key", "Now", "Label" }, new object[] { "b", 25.0, "x" });
		List<string> keys = new List<string> { "Key" };
		// Each missing or text-typed column, and the unknown mode, returns its own message.
		Assert.Equal(aeCore.g[896], current.Ae8qGb0j(other, keys, false, false, "Absent", "Val", "R", aeCore.g[883]));
		Assert.Equal(aeCore.g[897], current.Ae8qGb0j(other, keys, false, false, "Now", "Absent", "R", aeCore.g[883]));
		Assert.Equal(aeCore.g[898], current.Ae8qGb0j(other, keys, false, false, "Label", "Val", "R", aeCore.g[883]));
		Assert.Equal(aeCore.g[899], current.Ae8qGb0j(other, keys, false, false, "Now", "Name", "R", aeCore.g[883]));
		Assert.Equal(aeCore.g[902], current.Ae8qGb0j(other, keys, false, false, "Now", "Val", "R", "no such mode"));
		// None of the refused calls added "R", so the count stays 3.
		Assert.Equal(3, current.Aejk8zw.Count);
	}

	[Fact]
	public void CalculationsRefuseAnEmptySelection()
	{
		aeTable t = Table(new object[] { "A", "B" }, new object[] { 2.0, 8.0 });
		// One column is too few for this operation. The calls below refuse an empty selection.
		Assert.Equal(aeCore.g[862], t.Ae7qVwx(new List<int> { 0 }, "R", CommandEngine.ColumnOperation.AeV0xwg));
		Assert.Equal(aeCore.g[869], t.Ae7gg5k(new List<int>(), "R", CommandEngine.ColumnOperation.Aevxg2g));
		Assert.Equal(aeCore.g[877], t.AeQqjJ(new List<int>(), aeCore.g[879], aeCore.g[878]));
		Assert.Equal(aeCore.g[882], t.Ae9qK7qJ(new List<int>(), aeCore.g[884], aeCore.g[887], aeCore.g[879]));
		Assert.Equal(2, t.Aejk8zw.Count);
	}

	[Fact]
	public void ExportReportsAWriteFailure()
	{
		aeTable t = Table(new object[] { "K" }, new object[] { "a" });
		// RootFolder is a folder, so writing to it as a file fails.
		string result = t.Ae8j9vgg(aeCore.RootFolder, ",", false, false, "yyyy-MM-dd");
		Assert.StartsWith(aeCore.g[449], result);
	}
}
