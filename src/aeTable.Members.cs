/*
 * Gives aeTable a second, third or fourth name for each of its stores and column operations, so
 * callers written against different naming sets reach the same data. The properties hand out the
 * live dictionaries and the single rowCount field, so a change made through one name shows through
 * every other name at once. Nearly every member is a one-line forward to a method declared
 * elsewhere in the class. The exceptions are the generic addColumn, which picks an overload by the
 * array's runtime type; AeXqY, which scales a column; and AejXZY and the Aej3yzB overloads, which
 * throw.
 */
using System.Globalization;

namespace PririTia
{
	// The names other parts and the older aeTable layers (aeTable.Merge, .Duplicates, .ColumnConvert, .FileIO, Parser) use for members aeTable.cs and the
	// numbered parts declare.
	public partial class aeTable
	{
		// Stores (aeTable.cs fields).
		public Dictionary<int, string[]> Aex1xZK { get => stringColumns; set => stringColumns = value; }
		/// <summary>
		/// A setter swaps in a whole new dictionary, so any reference a caller took from an earlier
		/// get keeps pointing at the old store.
		/// </summary>
		public Dictionary<int, double?[]> AeJ6bzg { get => numberColumns; set => numberColumns = value; }
		public Dictionary<int, DateTime?[]> Ae6xj8wV { get => dateColumns; set => dateColumns = value; }
		public Dictionary<int, string> AeJ5kqX { get => expressionColumns; set => expressionColumns = value; }
		public Dictionary<int, string> Aejk8zw { get => columnNames; set => columnNames = value; }
		public Dictionary<int, int> Ae3xzj4x { get => columnTypes; set => columnTypes = value; }
		/// <summary>
		/// Writing the count only changes rowCount; nothing in this setter resizes or trims the
		/// column arrays.
		/// </summary>
		public int Ae2xw3gb { get => rowCount; set => rowCount = value; }
		/// <summary>
		/// A const, so the value of DefaultLimit is fixed into this name when the class compiles.
		/// </summary>
		private const int Aex3gV = DefaultLimit;
		private string AeQ9xvV => resourceText;

		// aeTable.ColumnConvert names.
		public Dictionary<int, string[]> aeTable_s => stringColumns;
		/// <summary>
		/// These getters return the live dictionaries, so callers can still add or remove entries
		/// even though there is no setter.
		/// </summary>
		public Dictionary<int, double?[]> aeTable_d => numberColumns;
		public Dictionary<int, DateTime?[]> aeTable_t => dateColumns;
		public Dictionary<int, string> col_names => columnNames;
		public Dictionary<int, int> col_type => columnTypes;
		/// <summary>
		/// numberRecords, RowCount, rowcount and Ae2xw3gb all read and write the same rowCount
		/// field.
		/// </summary>
		public int numberRecords { get => rowCount; set => rowCount = value; }

		// aeTable.Merge names.
		public int RowCount { get => rowCount; set => rowCount = value; }
		/// <summary>
		/// Read-only names for the same stores; only RowCount can also be written.
		/// </summary>
		public Dictionary<int, string> ColumnNames => columnNames;
		public Dictionary<int, int> ColumnTypes => columnTypes;
		public Dictionary<int, string[]> StringColumns => stringColumns;
		public Dictionary<int, double?[]> DoubleColumns => numberColumns;
		public Dictionary<int, DateTime?[]> DateColumns => dateColumns;

		// Parser names.
		public Dictionary<int, string[]> datatable => stringColumns;
		public Dictionary<int, double?[]> populatedColumnDouble => numberColumns;
		public Dictionary<int, DateTime?[]> populatedColumnDate => dateColumns;
		public Dictionary<int, string> columns => columnNames;
		public Dictionary<int, int> datatypes => columnTypes;
		public int rowcount { get => rowCount; set => rowCount = value; }

		// Column accessors.
		public string Aexyjg(int index) => getColumnName(index);
		public int Aej5wg1b(int index) => getColumnType(index);
		public string[] AeJ3g5zZ(int index) => getStringColumn(index);
		public double?[] AeJx7qJ(int index) => getNumberColumn(index);
		public DateTime?[] AeJWGY(int index) => getDateColumn(index);
		public string[] AejvQq(int index) => getColumnAsStrings(index);
		public double?[] AeQG4bZ(int index) => getColumnAsNumbers(index);
		public DateTime?[] AeJv7q5z(int index) => getColumnAsDates(index);
		/// <summary>
		/// This overload goes to aeDateValue rather than getColumnAsDates, so the column's values
		/// are read as dates with the format the caller gives.
		/// </summary>
		public DateTime?[] AeJv7q5z(int index, string format) => aeDateValue(index, format);
		public void Aej1wqy(string name) => addEmptyColumn(name);
		/// <summary>
		/// The compiler picks the replaceColumn overload from the array's element type, so a text,
		/// number or date column is written to the matching store.
		/// </summary>
		public void AeXZBk(int index, string[] values) => replaceColumn(index, values);
		public void AeXZBk(int index, double?[] values) => replaceColumn(index, values);
		public void AeXZBk(int index, DateTime?[] values) => replaceColumn(index, values);
		public void Aex6qvy(int index, double?[] values, string name) => insertColumn(index, values, name);
		public string GetColumnName(int index) => getColumnName(index);
		public int GetColumnType(int index) => getColumnType(index);
		public string[] GetStringColumn(int index) => getStringColumn(index);
		public double?[] GetDoubleColumn(int index) => getNumberColumn(index);
		public DateTime?[] GetDateColumn(int index) => getDateColumn(index);
		public string[] GetColumnAsStrings(int index) => getColumnAsStrings(index);
		public double?[] GetColumnAsDoubles(int index) => getColumnAsNumbers(index);
		public DateTime?[] GetColumnAsDates(int index) => getColumnAsDates(index);
		public void AddEmptyColumn(string name) => addEmptyColumn(name);
		/// <summary>
		/// RemoveColumn and Ae2vzY both end in Ae5x9j0jz.
		/// </summary>
		public void RemoveColumn(int index) => Ae5x9j0jz(index);
		public void SetColumnData(int index, string[] values) => replaceColumn(index, values);
		public void SetColumnData(int index, double?[] values) => replaceColumn(index, values);
		public void SetColumnData(int index, DateTime?[] values) => replaceColumn(index, values);
		public string _aeColumnName(int index) => getColumnName(index);
		public int _aeColumnType(int index) => getColumnType(index);
		/// <summary>
		/// Returns nothing and forwards to addEmptyColumn, so a call adds an empty column named
		/// name.
		/// </summary>
		public void _aeColumnNameExists(string name) => addEmptyColumn(name);
		public string aeColumnName(int index) => getColumnName(index);
		public void addDataDescriptor(string name) => addEmptyColumn(name);
		public void ae_add_blank_column(string name) => addEmptyColumn(name);
		public void ae_replace_column(int index, string[] values) => replaceColumn(index, values);
		public void ae_replace_column(int index, double?[] values) => replaceColumn(index, values);
		public void ae_replace_column(int index, DateTime?[] values) => replaceColumn(index, values);
		public double?[] ae_make_num_col(int index) => getColumnAsNumbers(index);
		public double?[] getDoubleColumn(int index) => getNumberColumn(index);
		public void addNullColumn(string name) => addEmptyColumn(name);
		public string[] getColumnAsString(int index) => getColumnAsStrings(index);
		public double?[] getColumnAsDouble(int index) => getColumnAsNumbers(index);
		public DateTime?[] getColumnAsDate(int index) => getColumnAsDates(index);
		/// <summary>
		/// The two flags are passed to AeG4xx in the same order, and its table is returned as it
		/// comes.
		/// </summary>
		public aeTable writeout(bool removeEmptyRows, bool removeEmptyColumns) => AeG4xx(removeEmptyRows, removeEmptyColumns);

		/// <summary>
		/// Dispatches on the array's runtime type to the typed addColumn overloads. An array of any
		/// other element type, such as int[], matches none of them, so no column is added and no
		/// error is raised. The same happens when values is null.
		/// </summary>
		public void addColumn<T>(T[] values, string name)
		{
			if (values is string[] texts) addColumn(texts, name);
			else if (values is double?[] numbers) addColumn(numbers, name);
			else if (values is DateTime?[] dates) addColumn(dates, name);
		}

		// Cell conversions (aeTable.cs).
		private static double? Ae3jzjX(object o) => ToNumber(o);
		/// <summary>
		/// These private converters are aeTable's own and are separate from the aeCore helpers with
		/// the same names.
		/// </summary>
		private static double? Ae3jzjX(string s) => ToNumber(s);
		private static DateTime? AevzY7x(object o) => ToDate(o);
		private static DateTime? AevzY7x(string s, string format) => ToDate(s, format);
		/// <summary>
		/// The ORI names reach the same ToDate, IsNumber and ToNumber as the plain names, so
		/// results do not differ between them.
		/// </summary>
		private static DateTime? castAsDateTimeORI(string s, string format) => ToDate(s, format);
		private static bool isDoubleORI(string s, NumberFormatInfo numberFormat) => IsNumber(s, numberFormat);
		private static double? castAsDoubleORI(string s, NumberFormatInfo numberFormat) => ToNumber(s, numberFormat);

		// Loading, export, grouping, conversions.
		internal void writeQueryResults(object[,] data, bool hasHeader) => AeqzbQ(data, hasHeader);
		/// <summary>
		/// makeTable and AeqQW8w are the same call. makeBlockTable takes identical arguments but
		/// goes to makeTableFromColumns instead.
		/// </summary>
		internal void makeTable(List<List<string>> data, bool headers, string dateFormat, Dictionary<int, string> types, string decimalSeparator, string groupSeparator) => _aeDetectDataTypes(data, headers, dateFormat, types, decimalSeparator, groupSeparator);
		internal void AeqQW8w(List<List<string>> data, bool headers, string dateFormat, Dictionary<int, string> types, string decimalSeparator, string groupSeparator) => _aeDetectDataTypes(data, headers, dateFormat, types, decimalSeparator, groupSeparator);
		internal void makeBlockTable(List<List<string>> data, bool headers, string dateFormat, Dictionary<int, string> types, string decimalSeparator, string groupSeparator) => makeTableFromColumns(data, headers, dateFormat, types, decimalSeparator, groupSeparator);
		public string Ae8j9vgg(string file, string divider, bool excludeHeader, bool block, string dateFormat) => writeDataToFile(file, divider, excludeHeader, block, dateFormat);
		public aeTable AeJYzY(int fromRow, int rowCount) => Subset(fromRow, rowCount);
		public DateTime?[] AeKV1q(int column) => castAsDateTime(column);
		public void AexbGz(int column) => numberStringToDouble(column);
		/// <summary>
		/// The SortedList returned here is the duplicates argument that Ae7jbJ4k and Ae4qYXV
		/// expect.
		/// </summary>
		public SortedList<int, List<int>> Ae1qkvK(List<int> columns, bool ignoreCase, bool removeSpaces, bool consecutive) => _aeFindDuplicates(columns, ignoreCase, removeSpaces, consecutive);
		public string Ae7jbJ4k(aeTable src, SortedList<int, List<int>> duplicates, bool byCount, bool duplicatesOnly, bool singlesOnly) => aeSummary(src, duplicates, byCount, duplicatesOnly, singlesOnly);
		/// <summary>
		/// Takes one aggregate function for text columns, one for number columns and one for date
		/// columns.
		/// </summary>
		public string Ae4qYXV(aeTable src, int column, SortedList<int, List<int>> duplicates, CommandEngine.AggregateFunction text, CommandEngine.AggregateFunction number, CommandEngine.AggregateFunction date) => aeSummary(src, column, duplicates, text, number, date);
		private string aeSumNum(aeTable src, int column, SortedList<int, List<int>> duplicates, CommandEngine.AggregateFunction aggregation) => AeYvv(src, column, duplicates, aggregation);
		private string aeSumDate(aeTable src, int column, SortedList<int, List<int>> duplicates, CommandEngine.AggregateFunction aggregation) => AeQqQ7j(src, column, duplicates, aggregation);
		/// <summary>
		/// Each CommandEngine.AggregateFunction is cast to aeAggregation.AggregateType. The cast
		/// keeps the numeric value, and aeTable.Types.cs gives the two enums equal values member by
		/// member. For example, a text argument of Aevxg2g arrives at MergeTable as Sum.
		/// </summary>
		public string Ae9jqJ2b(aeTable lookup, aeTable result, List<string> keys, bool appendUnmatched, bool addNewColumns, bool ignoreCase, bool ignoreSpaces, CommandEngine.AggregateFunction text, CommandEngine.AggregateFunction number, CommandEngine.AggregateFunction date) => MergeTable(lookup, result, keys, appendUnmatched, addNewColumns, ignoreCase, ignoreSpaces, (aeAggregation.AggregateType)text, (aeAggregation.AggregateType)number, (aeAggregation.AggregateType)date);
		public void AeQGxw(int column, string format) => ae_change_to_string_col(column, format);
		public void AeQGX6g(int column, string format) => ae_change_to_num_col(column, format);
		public void AejjyK(int column, string format) => ae_change_to_time_col(column, format);
		public void AejJ9y6v(int column, string format) => ae_apply_string_manipulations(column, format);
		public void Ae7q2bzB(int column, string format) => ae_round_num_col(column, format);
		/// <summary>
		/// The period is cast the same way, from CommandEngine.TimeInterval to
		/// aeTime.aeXTimeIntervalType, before the labels are built.
		/// </summary>
		private List<string> AeQQb5b(string format, CommandEngine.TimeInterval period, DateTime from, DateTime to) => ae_make_x_axis_labels(format, (aeTime.aeXTimeIntervalType)period, from, to);

		// Derived tables other parts ask for: columns grouped by type (engine), numbered columns stacked into rows (connector post-processing).
		public aeTable AeqgbY() => groupColumnsByType();
		public aeTable Aej7yB9z() => AeQGQX();

		// Filter by a list of keys (engine). The form of the keys is not in the source: the call fails, so the command reports
		// the error and the working table stays as it was.
		public aeTable AejXZY(bool matchMode, bool firstOption, bool secondOption, List<string> keys) => throw new NotSupportedException("filter by key list");

		// Transposes around a key column (engine). What the separator, the selected columns and the options do is not in the source:
		// the call fails, so the command reports the error and the working table stays as it was.
		public aeTable Aej3yzB(int keyColumn, string separator, bool firstOption, bool secondOption, bool thirdOption) => throw new NotSupportedException("transpose around a key");
		/// <summary>
		/// Every overload throws the same exception whatever its arguments, so no overload changes
		/// the table.
		/// </summary>
		public aeTable Aej3yzB(int keyColumn, string separator, List<int> columns, bool firstOption, bool secondOption, bool thirdOption) => throw new NotSupportedException("transpose around a key");
		public aeTable Aej3yzB(int keyColumn, bool firstOption) => throw new NotSupportedException("transpose around a key");

		// Names the Google Analytics connector uses.
		public double?[] AeXqY(int column, int divisor) => getColumnAsNumbersInvariant(column).Select(value => value / divisor).ToArray();
		public void Ae2vzY(int column) => Ae5x9j0jz(column);
	}
}
