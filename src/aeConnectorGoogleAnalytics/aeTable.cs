/*
 * Holds a column-oriented table in which each column index maps to a type code, a name and, for
 * typed columns, one array in the text, numeric or date dictionary. rowCount tracks the longest
 * array. Tables are filled from a spreadsheet range array or from lists of strings, inferring each
 * column's type by scanning its cells, or rebuilt from the array that objects() returns.
 * AppendRange, AppendTable and RemoveEmpty return a new table, or this one when nothing is added,
 * while Pivot, the Set/Replace/Remove methods and the conversions change the table in place. The
 * Get methods convert a column between text, numbers, OLE Automation serial dates and DateTime
 * values as they read it. Loops throughout read keys 0 to columnCount - 1, so addColumn and
 * RemoveColumn keep the keys contiguous.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PririTia.aeConnectorGoogleAnalytics
{
  /// <summary>
  /// Type codes in columnTypes: 0 is a column with a name but no data, 1 text, 2 numeric, 3 date;
  /// LoadFromLists can also store -1 for a forced type that gets no data array.
  /// </summary>
  internal class aeTable
  {
    /// <summary>
    /// Text data by column index; a typed column's array sits in the dictionary that matches its
    /// code in columnTypes, under the same key as its name.
    /// </summary>
    internal Dictionary<int, string[]> textColumns;
    internal Dictionary<int, double?[]> numericColumns;
    internal Dictionary<int, DateTime?[]> dateColumns;
    /// <summary>
    /// Set by the six-part constructor and replaced in Pivot; no other method in this class reads
    /// it.
    /// </summary>
    internal Dictionary<int, string> columnExtras;
    internal Dictionary<int, string> columnNames;
    internal Dictionary<int, int> columnTypes;
    /// <summary>
    /// Counts per data dictionary, taken from the dictionary Count after loads and removals and
    /// incremented by addColumn.
    /// </summary>
    private int textColumnCount;
    private int numericColumnCount;
    private int dateColumnCount;
    /// <summary>
    /// Number of named columns, null columns included; keys in columnNames and columnTypes run from
    /// 0 to columnCount - 1.
    /// </summary>
    internal int columnCount;
    /// <summary>
    /// Length of the longest data array; null columns have no array and don't change it.
    /// </summary>
    internal int rowCount;
    private const int MaxScanRows = 2000; // Don't scan all rows, only up to this row.
    /// <summary>
    /// Empty table; addColumn fills it column by column, which is how AppendRange, AppendTable,
    /// RemoveEmpty and Pivot build their results.
    /// </summary>
    internal aeTable()
    {
      textColumns = new Dictionary<int, string[]>();
      numericColumns = new Dictionary<int, double?[]>();
      dateColumns = new Dictionary<int, DateTime?[]>();
      columnExtras = new Dictionary<int, string>();
      columnNames = new Dictionary<int, string>();
      columnTypes = new Dictionary<int, int>();
      textColumnCount = 0;
      numericColumnCount = 0;
      dateColumnCount = 0;
      columnCount = 0;
      rowCount = 0;
    }
    // Constructed from Range.Value2 in .NET which is an object[lbr..ubr, lbc..ubc]
    internal aeTable(object[,] values, bool hasHeaders)
    {
      // The data dictionaries are created here because LoadFromRange adds to them without creating
      // them; the block-only option is off, so every row of the range is loaded.
      textColumns = new Dictionary<int, string[]>();
      numericColumns = new Dictionary<int, double?[]>();
      dateColumns = new Dictionary<int, DateTime?[]>();
      columnExtras = new Dictionary<int, string>();
      columnNames = new Dictionary<int, string>();
      columnTypes = new Dictionary<int, int>();
      textColumnCount = 0;
      numericColumnCount = 0;
      dateColumnCount = 0;
      columnCount = 0;
      rowCount = 0;
      LoadFromRange(values, hasHeaders, false);
    }
    /// <summary>
    /// Rebuilds a table from the five-part array that objects() returns, or from a six-part array
    /// that adds columnExtras; the dictionaries are used as given, not copied. An object[] of any
    /// other length gives an empty table, and an argument that isn't an object[] leaves every
    /// dictionary null.
    /// </summary>
    internal aeTable(object o)
    {
      if (o.GetType() == typeof(object[]))
      {
        object[] parts = (object[])o;
        if (parts.Length == 6)
        {
          columnTypes = (Dictionary<int, int>)parts[0];
          columnNames = (Dictionary<int, string>)parts[1];
          textColumns = (Dictionary<int, string[]>)parts[2];
          numericColumns = (Dictionary<int, double?[]>)parts[3];
          dateColumns = (Dictionary<int, DateTime?[]>)parts[4];
          columnExtras = (Dictionary<int, string>)parts[5];
          textColumnCount = textColumns.Count;
          numericColumnCount = numericColumns.Count;
          dateColumnCount = dateColumns.Count;
          columnCount = columnNames.Count;
          rowCount = 0;
          // rowCount comes from the first typed column in index order whose array is non-empty;
          // null columns have no array and are passed over.
          for (int i = 0; i < columnTypes.Count; i++)
          {
            if (rowCount > 0) break;
            if (columnTypes[i] == 1) rowCount = textColumns[i].Length;
            else if (columnTypes[i] == 2) rowCount = numericColumns[i].Length;
            else if (columnTypes[i] == 3) rowCount = dateColumns[i].Length;
          }
        }
        else if (parts.Length == 5)
        { // e.g. from edit table and tests
          // Same as the six-part case, except that columnExtras is left unassigned.
          columnTypes = (Dictionary<int, int>)parts[0];
          columnNames = (Dictionary<int, string>)parts[1];
          textColumns = (Dictionary<int, string[]>)parts[2];
          numericColumns = (Dictionary<int, double?[]>)parts[3];
          dateColumns = (Dictionary<int, DateTime?[]>)parts[4];
          textColumnCount = textColumns.Count;
          numericColumnCount = numericColumns.Count;
          dateColumnCount = dateColumns.Count;
          columnCount = columnNames.Count;
          rowCount = 0;
          for (int i = 0; i < columnTypes.Count; i++)
          {
            if (rowCount > 0) break;
            if (columnTypes[i] == 1) rowCount = textColumns[i].Length;
            else if (columnTypes[i] == 2) rowCount = numericColumns[i].Length;
            else if (columnTypes[i] == 3) rowCount = dateColumns[i].Length;
          }
        }
        else
        {
          textColumns = new Dictionary<int, string[]>();
          numericColumns = new Dictionary<int, double?[]>();
          dateColumns = new Dictionary<int, DateTime?[]>();
          columnExtras = new Dictionary<int, string>();
          columnNames = new Dictionary<int, string>();
          columnTypes = new Dictionary<int, int>();
          textColumnCount = 0;
          numericColumnCount = 0;
          dateColumnCount = 0;
          columnCount = 0;
          rowCount = 0;
        }
      }
    }
    /// <summary>
    /// Null stays null rather than becoming an empty string.
    /// </summary>
    private static string ToString(object o)
    {
      if (o == null) return null;
      return o.ToString();
    }
    /// <summary>
    /// A boxed DateTime is unboxed directly; any other object goes through its ToString and
    /// DateTime.TryParse with the current culture, and text that doesn't parse gives null.
    /// </summary>
    private static DateTime? ToDateTime(object o)
    {
      if (o == null) return null;
      else if (o.GetType() == typeof(DateTime)) return (DateTime?)o;
      else
      {
        bool parsed = DateTime.TryParse(o.ToString(), out var value);
        if (parsed) return value;
        else return null;
      }
    }
    /// <summary>
    /// Exact parse with the invariant culture, so the whole text must match the format; for
    /// example, a one-digit month fails against MM.
    /// </summary>
    private static DateTime? ToDateTime(string s, string format)
    {
      if (s is null) return null;
      else
      {
        bool parsed = DateTime.TryParseExact(s, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var value);
        if (parsed) return value;
        else return null;
      }
    }
    /// <summary>
    /// Doubles and decimals are taken as numbers; anything else is parsed from its ToString with
    /// NumberStyles.Any and the invariant culture, so '.' is the decimal point and ',' a group
    /// separator.
    /// </summary>
    private static double? ToDouble(object o)
    {
      if (o == null) return null;
      else if (o.GetType() == typeof(double)) return (double?)o;
      else if (o.GetType() == typeof(decimal)) return Convert.ToDouble(o);
      else
      {
        bool parsed = double.TryParse(o.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out var value);
        if (parsed) return value;
        else return null;
      }
    }
    /// <summary>
    /// Same invariant parse as the object overload, for strings.
    /// </summary>
    private static double? ToDouble(string s)
    {
      if (s is null) return null;
      else
      {
        bool parsed = double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var value);
        if (parsed) return value;
        else return null;
      }
    }
    /// <summary>
    /// Parses with the separators of the given format, such as the one LoadFromLists builds from
    /// its decimal and group overrides; failures give null.
    /// </summary>
    private static double? ToDouble(string s, NumberFormatInfo numberFormat)
    {
      if (s is null) return null;
      else
      {
        bool parsed = double.TryParse(s, NumberStyles.Any, numberFormat, out var value);
        if (parsed) return value;
        else return null;
      }
    }
    private static bool IsNumeric(string s, NumberFormatInfo numberFormat)
    { // strings with a leading zero such as ids are not treated as numbers
      // Example: "007" parses to 7, and since it starts with '0' and is at least 1 it is rejected;
      // "0.5" and "0" stay numeric because their value is below 1.
      if (string.IsNullOrEmpty(s)) return false;
      bool parsed = double.TryParse(s, NumberStyles.Any, numberFormat, out double value);
      if (s[0] == '0' && value >= 1) return false;
      return parsed;
    }
    /// <summary>
    /// Returns the live dictionary, not a copy, so callers see later changes.
    /// </summary>
    internal Dictionary<int, int> GetColumnTypes()
    {
      return columnTypes;
    }
    internal int GetColumnCount()
    {
      return columnCount;
    }
    /// <summary>
    /// Returns the table's own dictionaries in the order the five-part constructor reads them, so a
    /// table rebuilt from this array shares its data with this one; columnExtras is not included.
    /// </summary>
    internal object[] objects()
    {
      return new object[] { columnTypes, columnNames, textColumns, numericColumns, dateColumns };
    }
    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    internal Dictionary<int, string> GetColumnNames()
    {
      return columnNames;
    }
    internal void LoadFromLists(List<List<string>> values, bool hasHeaders, string dateFormat, Dictionary<int, string> forcedTypes, string decimalSeparator, string groupSeparator)
    { // dateFormat parses dates, forcedTypes sets the datatype by column index, decimalSeparator and groupSeparator override the current culture's
      // A new CultureInfo is built from the current culture's LCID so that its NumberFormat is
      // writable, and the separator overrides below leave the current culture itself untouched.
      NumberFormatInfo numberFormat = new CultureInfo(CultureInfo.CurrentCulture.LCID).NumberFormat;
      if (!string.IsNullOrEmpty(groupSeparator)) numberFormat.NumberGroupSeparator = groupSeparator;
      if (!string.IsNullOrEmpty(decimalSeparator)) numberFormat.NumberDecimalSeparator = decimalSeparator;
      // Only names and types are reset; the data dictionaries are added to as they stand, so this
      // expects a table with no typed columns yet, or Dictionary.Add would throw on a repeated
      // index.
      columnNames = new Dictionary<int, string>();
      columnTypes = new Dictionary<int, int>();
      rowCount = 0;
      int columnIndex = 0;
      int firstRow = 0;
      // Row count is taken from the first list only. values is indexed [column][row], and shorter
      // lists are read with ElementAtOrDefault while scanning and copying.
      int lastRow = values[0].Count - 1;
      int firstColumn = 0;
      int lastColumn = values.Count - 1;
      // Each list yields one output column, so columnIndex equals k throughout; values is read as
      // [column][row].
      for (int k = firstColumn; k <= lastColumn; k++)
      {
        int type = 0;
        // A forced type skips the scan; a forced value that matches none of the four known forms
        // leaves type 0, and the column is then scanned as usual.
        if (forcedTypes != null && forcedTypes.ContainsKey(k))
        {
          if (forcedTypes[k] == aeCore.g[1048]) type = 1;
          else if (forcedTypes[k] == aeCore.g[1049]) type = 2;
          else if (forcedTypes[k].StartsWith(aeCore.g[856])) type = 3;
          else if (forcedTypes[k] == aeCore.g[1050]) type = -1;
        }
        // The first non-empty cell sets the type, and any later cell of another kind demotes the
        // column to text; for example, cells 3, 4, n/a give numeric and then text. Unlike
        // LoadFromRange, this scans every row, with no MaxScanRows cap.
        if (type == 0)
        {
          int scanStart = firstRow;
          int scanEnd = lastRow;
          if (hasHeaders) scanStart = scanStart + 1;
          for (int l = scanStart; l <= scanEnd; l++)
          {
            string cell = values[k].ElementAtOrDefault(l);
            int cellType = 0;
            if (!string.IsNullOrEmpty(cell))
            {
              cellType = 1;
              // Dates are tested before numbers, so with a format made only of digits, a matching
              // run of digits counts as a date rather than a number.
              if (ToDateTime(cell, dateFormat) != null) cellType = 3;
              else if (IsNumeric(cell, numberFormat)) cellType = 2;
            }
            if (cellType != 0)
            {
              switch (type)
              {
                case 0:
                  if (cellType == 2) type = 2;
                  else if (cellType == 3) type = 3;
                  else type = 1;
                  break;
                case 2: // numeric column but string column has to appear as string
                  if (cellType != 2) type = 1;
                  break;
                case 3: // datetime column but string column has to appear as string
                  if (cellType != 3) type = 1;
                  break;
                default: // 1
                  break; // column is already text; stay with text
              }
            }
            // Once a column is text no later cell can change that, so the scan stops early.
            if (type == 1) break;
          }
        }
        // A column whose cells are all empty keeps type 0 and gets a name but no data array.
        columnTypes.Add(columnIndex, type);
        int dataStart = firstRow;
        if (hasHeaders) { dataStart = dataStart + 1; }
        // Rows after the header: for example, 5 strings with headers give 4 data rows.
        int length = (lastRow + 1) - dataStart;
        if (type == 1)
        {
          string[] texts = new string[length];
          for (int m = dataStart; m <= lastRow; m++)
          {
            // ElementAtOrDefault gives null past the end of a list that is shorter than the first
            // one, so its missing cells become null.
            texts[m - dataStart] = values[k].ElementAtOrDefault(m);
          }
          textColumns.Add(columnIndex, texts);
          textColumnCount = textColumns.Count;
          if (texts.Length > rowCount) rowCount = texts.Length;
        }
        else if (type == 2)
        {
          double?[] numbers = new double?[length];
          for (int m = dataStart; m <= lastRow; m++)
          {
            string cell = values[k].ElementAtOrDefault(m);
            numbers[m - dataStart] = ToDouble(cell, numberFormat); // parse with the configured separators
          }
          numericColumns.Add(columnIndex, numbers);
          numericColumnCount = numericColumns.Count;
          if (numbers.Length > rowCount) rowCount = numbers.Length;
        }
        else if (type == 3)
        {
          DateTime?[] dates = new DateTime?[length];
          string format = dateFormat;
          // A forced date type carries its own format in the text from index 5 on, which overrides
          // dateFormat for this column; inferred date columns use dateFormat.
          if (forcedTypes != null && forcedTypes.ContainsKey(k) && forcedTypes[k].StartsWith(aeCore.g[856])) format = forcedTypes[k].Substring(5);
          for (int m = dataStart; m <= lastRow; m++)
          {
            string cell = values[k].ElementAtOrDefault(m);
            // Cells that don't match the format exactly become null.
            dates[m - dataStart] = ToDateTime(cell, format);
          }
          dateColumns.Add(columnIndex, dates);
          dateColumnCount = dateColumns.Count;
          if (dates.Length > rowCount) rowCount = dates.Length;
        }
        string header = values[k].ElementAtOrDefault(0);
        // With headers off, or with an empty header cell, the name ends in the letters of the
        // column index: index 0 gives A and index 27 gives AB.
        if (hasHeaders && header != null && !string.IsNullOrEmpty(header)) columnNames.Add(columnIndex, header.ToString().Trim());
        else columnNames.Add(columnIndex, aeCore.g[834] + IndexToLetters(k)); // headers as A, B, C.. for zero-based columns
        columnCount = columnNames.Count;
        columnIndex++;
      }
    }
    private void LoadFromRange(object[,] values, bool hasHeaders, bool firstBlockOnly)
    {
      // firstBlockOnly stops at the first empty cell of the first column
      columnNames = new Dictionary<int, string>();
      columnTypes = new Dictionary<int, int>();
      rowCount = 0;
      int columnIndex = 0;
      // Bounds are read from the array, so 1-based arrays from Range.Value2 and 0-based arrays are
      // handled alike.
      int firstRow = values.GetLowerBound(0);
      int lastRow = values.GetUpperBound(0);
      int firstColumn = values.GetLowerBound(1);
      int lastColumn = values.GetUpperBound(1);
      if (firstBlockOnly)
      { // set the last row for all columns to the end of the first block of data.
        // Example: with rows 1 to 10 and the first column empty at row 6, lastRow becomes 5, and
        // every column is cut to rows 1 to 5.
        for (int k = firstRow; k <= lastRow; k++)
        {
          object o = values[k, firstColumn];
          if (o == null || string.IsNullOrEmpty(o.ToString()))
          {
            lastRow = k - 1;
            break;
          }
        }
      }
      for (int l = firstColumn; l <= lastColumn; l++)
      {
        int type = 0;
        int scanStart = firstRow;
        int scanEnd = lastRow;
        if (hasHeaders) scanStart = scanStart + 1;
        if (scanEnd > MaxScanRows) scanEnd = MaxScanRows; // don't scan all rows or it will be too slow
        for (int i = scanStart; i <= scanEnd; i++)
        {
          object o = values[i, l];
          int cellType = 0;
          if (o != null && !string.IsNullOrEmpty(o.ToString()))
          {
            cellType = 2; // Assume double.
            // Booleans are treated as text; any other non-string, non-DateTime object, such as a
            // double, counts as numeric.
            if (o.GetType() == typeof(string)) cellType = 1;
            else if (o.GetType() == typeof(bool)) cellType = 1;
            else if (o.GetType() == typeof(DateTime)) cellType = 3;
            if (cellType != 0)
            {
              switch (type)
              {
                case 0:
                  if (cellType == 2) type = 2;
                  else if (cellType == 3) type = 3;
                  else type = 1;
                  break;
                case 2: // numeric column but string column has to appear as string
                  if (cellType != 2) type = 1;
                  break;
                case 3: // datetime column but string column has to appear as string
                  if (cellType != 3) type = 1;
                  break;
                default: // 1
                  break; // column is already text; stay with text
              }
            }
            if (type == 1) // no need to keep scanning a text column
              break;
          }
          else
          {
            if (firstBlockOnly && i == scanStart) // an empty first row ends the scan
              break;
          }
        }
        if (firstBlockOnly && type == 0) return; // an empty column marks the end of the block
        // Without the block option, a column with no values is kept as a null column: type 0, a
        // name and no array.
        columnTypes.Add(columnIndex, type);
        int dataStart = firstRow;
        if (hasHeaders) { dataStart = dataStart + 1; }
        // Example: a 1-based range of rows 1 to 5 with headers starts its data at row 2, giving 4
        // rows.
        int length = (lastRow + 1) - dataStart;
        if (type == 1)
        {
          string[] texts = new string[length];
          for (int m = dataStart; m <= lastRow; m++)
          {
            object o = values[m, l];
            texts[m - dataStart] = ToString(o);
          }
          textColumns.Add(columnIndex, texts);
          textColumnCount = textColumns.Count;
          if (texts.Length > rowCount) rowCount = texts.Length;
        }
        else if (type == 2)
        {
          double?[] numbers = new double?[length];
          for (int m = dataStart; m <= lastRow; m++)
          {
            object o = values[m, l];
            numbers[m - dataStart] = ToDouble(o);
          }
          numericColumns.Add(columnIndex, numbers);
          numericColumnCount = numericColumns.Count;
          if (numbers.Length > rowCount) rowCount = numbers.Length;
        }
        else if (type == 3)
        {
          DateTime?[] dates = new DateTime?[length];
          for (int m = dataStart; m <= lastRow; m++)
          {
            object o = values[m, l];
            dates[m - dataStart] = ToDateTime(o);
          }
          dateColumns.Add(columnIndex, dates);
          dateColumnCount = dateColumns.Count;
          if (dates.Length > rowCount) rowCount = dates.Length;
        }
        // The header is always the array's first row, and an empty header gives an empty name,
        // unlike LoadFromLists, which falls back to letters. Without headers a 1-based array maps
        // column 1 to A, and a 0-based array maps index 0 to A.
        if (hasHeaders)
        {
          object name = values[values.GetLowerBound(0), l];
          if (name != null && !string.IsNullOrEmpty(name.ToString())) columnNames.Add(columnIndex, name.ToString().Trim());
          else columnNames.Add(columnIndex, string.Empty);
        }
        else if (firstColumn == 1)
          columnNames.Add(columnIndex, aeCore.g[834] + NumberToLetters(l));
        else
          columnNames.Add(columnIndex, aeCore.g[834] + IndexToLetters(l));
        columnIndex++;
        // columnCount tracks the columns added so far, so a block that stops early leaves it at
        // the loaded count.
        columnCount = columnIndex;
      }
    }
    internal int GetRowCount()
    {
      return rowCount;
    }
    internal aeTable AppendRange(object[,] values)
    { // Returns a copy of this table with the rows of the range appended; the first row of the range holds the column names
      // result gets a copy of each existing column, resized to the combined length, with the old
      // values at the front and the new rows left null until they are filled below.
      aeTable result = new aeTable();
      int firstRow = values.GetLowerBound(0);
      int lastRow = values.GetUpperBound(0);
      int firstColumn = values.GetLowerBound(1);
      int lastColumn = values.GetUpperBound(1);
      // The first range row is the header, so rows 1 to 4 add 3 data rows; a header-only range
      // returns this table itself, not a copy.
      int addedRows = lastRow - firstRow;
      if (addedRows == 0) return this; // only a header row
      int newRowCount = rowCount + addedRows;
      int dataStart;
      for (int l = 0; l < columnCount; l++)
      {
        if (columnTypes[l] == 1)
        {
          string[] texts = textColumns[l];
          string[] copy = new string[newRowCount];
          for (int i = 0; i < rowCount; i++)
          {
            copy[i] = texts[i];
          }
          result.addColumn(copy, columnNames[l]);
        }
        else if (columnTypes[l] == 2)
        {
          double?[] numbers = numericColumns[l];
          double?[] copy = new double?[newRowCount];
          for (int i = 0; i < rowCount; i++)
          {
            copy[i] = numbers[i];
          }
          result.addColumn(copy, columnNames[l]);
        }
        else if (columnTypes[l] == 3)
        {
          DateTime?[] dates = dateColumns[l];
          DateTime?[] copy = new DateTime?[newRowCount];
          for (int i = 0; i < rowCount; i++)
          {
            copy[i] = dates[i];
          }
          result.addColumn(copy, columnNames[l]);
        }
        else
        { // 0 // null column
          // Null columns stay null columns, since they have no array to extend.
          result.addNullColumn(columnNames[l]); // null column
        }
      }
      // dataStart skips the header row.
      dataStart = firstRow + 1;
      for (int l = firstColumn; l <= lastColumn; l++)
      { // loop by whole columns in the range
        string name = aeCore.g[280];
        object o = values[firstRow, l]; // the first row holds the column names
        // A blank header falls back to column letters: in a 1-based range column 3 gives C, and in
        // a 0-based range index 2 gives C.
        if (o != null && !string.IsNullOrEmpty(o.ToString())) name = o.ToString();
        else if (firstColumn == 1)
          name = aeCore.g[834] + NumberToLetters(l);
        else
          name = aeCore.g[834] + IndexToLetters(l);
        // Same type inference as LoadFromRange, limited to row index MaxScanRows.
        int type = 0;
        int scanStart = firstRow + 1;
        int scanEnd = lastRow;
        if (scanEnd > MaxScanRows) scanEnd = MaxScanRows;
        for (int i = scanStart; i <= scanEnd; i++)
        {
          o = values[i, l];
          int cellType = 0;
          if (o != null && !string.IsNullOrEmpty(o.ToString()))
          {
            cellType = 2; // Assume double.
            if (o.GetType() == typeof(string)) cellType = 1;
            else if (o.GetType() == typeof(bool)) cellType = 1;
            else if (o.GetType() == typeof(DateTime)) cellType = 3;
            if (cellType != 0)
            {
              switch (type)
              {
                case 0:
                  if (cellType == 2) type = 2;
                  else if (cellType == 3) type = 3;
                  else type = 1;
                  break;
                case 2: // numeric column but string column has to appear as string
                  if (cellType != 2) type = 1;
                  break;
                case 3: // datetime column but string column has to appear as string
                  if (cellType != 3) type = 1;
                  break;
                default: // 1
                  break; // column is already text; stay with text
              }
            }
            if (type == 1) // no need to keep scanning a text column
              break;
          }
        }
        // check if column already exists:
        int existing = -1;
        // Range columns are matched by name against this table's columns; the first name match
        // decides, and its index also addresses the result column, because result was built in the
        // same order.
        for (int j = 0; j < columnCount; j++)
        {
          if (name == columnNames[j])
          {
            // Same type: the new values go straight into the copied array.
            if (type == columnTypes[j])
            { // exact type match
              existing = j;
              break;
            }
            else if (columnTypes[j] > 0)
            { // columns of different types are merged into a text column
              // Different types against a typed column, a range column with no values included:
              // the result column is rebuilt as text through GetTextColumn, with numbers by
              // ToString and dates as yyyy-MM-dd, and the range values are then appended as text.
              type = 1;
              string[] texts = result.GetTextColumn(j);
              result.SetColumn(j, texts, name);
              existing = j;
              break;
            }
            else if (type == 1)
            {
              // A name match against a null column replaces it with an empty array of the range
              // column's type.
              string[] texts = new string[newRowCount];
              result.SetColumn(j, texts, name);
              existing = j;
              break;
            }
            else if (type == 2)
            {
              double?[] numbers = new double?[newRowCount];
              result.SetColumn(j, numbers, name);
              existing = j;
              break;
            }
            else if (type == 3)
            {
              DateTime?[] dates = new DateTime?[newRowCount];
              result.SetColumn(j, dates, name);
              existing = j;
              break;
            }
          }
        }
        // A range column with no match becomes a new column at the end, null in the existing rows;
        // a range column with no values and no match adds nothing.
        if (existing == -1)
        {
          // add a new column
          if (type == 1)
          {
            string[] texts = new string[newRowCount];
            for (int m = dataStart; m <= lastRow; m++)
            {
              object o2 = values[m, l];
              // Range row m lands after the existing rows: with rowCount 10 and dataStart 2, row 2
              // goes to index 10 and row 3 to index 11.
              texts[m - dataStart + rowCount] = ToString(o2);
            }
            result.addColumn(texts, name);
          }
          else if (type == 2)
          {
            double?[] numbers = new double?[newRowCount];
            for (int m = dataStart; m <= lastRow; m++)
            {
              object o2 = values[m, l];
              numbers[m - dataStart + rowCount] = ToDouble(o2);
            }
            result.addColumn(numbers, name);
          }
          else if (type == 3)
          {
            DateTime?[] dates = new DateTime?[newRowCount];
            for (int m = dataStart; m <= lastRow; m++)
            {
              object o2 = values[m, l];
              dates[m - dataStart + rowCount] = ToDateTime(o2);
            }
            result.addColumn(dates, name);
          }
        }
        else
        {
          // append values to an existing column
          if (type == 1)
          {
            // These arrays belong to result, so writing into them fills the result table directly.
            string[] texts = result.textColumns[existing];
            for (int m = dataStart; m <= lastRow; m++)
            {
              object o2 = values[m, l];
              texts[m - dataStart + rowCount] = ToString(o2);
            }
          }
          else if (type == 2)
          {
            double?[] numbers = result.numericColumns[existing];
            for (int m = dataStart; m <= lastRow; m++)
            {
              object o2 = values[m, l];
              numbers[m - dataStart + rowCount] = ToDouble(o2);
            }
          }
          else if (type == 3)
          {
            DateTime?[] dates = result.dateColumns[existing];
            for (int m = dataStart; m <= lastRow; m++)
            {
              object o2 = values[m, l];
              dates[m - dataStart + rowCount] = ToDateTime(o2);
            }
          }
        }
      }
      return result;
    }
    internal aeTable AppendTable(aeTable other)
    { // Returns a copy of this table with the rows of the other table appended, matching columns by name
      aeTable result = new aeTable();
      // An other table with no rows adds nothing, and this table itself is returned.
      int addedRows = other.rowCount;
      if (addedRows == 0) return this;
      int newRowCount = rowCount + addedRows;
      for (int l = 0; l < columnCount; l++)
      { // copy the existing values
        if (columnTypes[l] == 1)
        {
          string[] texts = textColumns[l];
          string[] copy = new string[newRowCount];
          for (int i = 0; i < rowCount; i++)
          {
            copy[i] = texts[i];
          }
          result.addColumn(copy, columnNames[l]);
        }
        else if (columnTypes[l] == 2)
        {
          double?[] numbers = numericColumns[l];
          double?[] copy = new double?[newRowCount];
          for (int i = 0; i < rowCount; i++)
          {
            copy[i] = numbers[i];
          }
          result.addColumn(copy, columnNames[l]);
        }
        else if (columnTypes[l] == 3)
        {
          DateTime?[] dates = dateColumns[l];
          DateTime?[] copy = new DateTime?[newRowCount];
          for (int i = 0; i < rowCount; i++)
          {
            copy[i] = dates[i];
          }
          result.addColumn(copy, columnNames[l]);
        }
        else
        {
          result.addNullColumn(columnNames[l]); // null column
        }
      }
      // loop by column in the other table
      for (int m = 0; m < other.columnCount; m++)
      {
        // Columns of other are matched by name against this table, as in AppendRange, and the
        // matched index addresses the same column in result.
        string name = other.columnNames[m];
        int type = other.columnTypes[m];
        int existing = -1;
        // check if column already exists so we can match up the columns
        for (int j = 0; j < columnCount; j++)
        {
          if (name == columnNames[j])
          {
            if (type == columnTypes[j])
            { // exact type match
              existing = j;
              break;
            }
            else if (columnTypes[j] > 0)
            { // columns of different types are merged into a text column in both tables
              // On a type clash both sides become text: the result column through SetColumn, and
              // the column in other as well, so the argument table is changed in place.
              type = 1;
              string[] texts = result.GetTextColumn(j);
              result.SetColumn(j, texts, name);
              string[] otherTexts = other.GetTextColumn(m);
              other.SetColumn(m, otherTexts, name);
              existing = j;
              break;
            }
            else if (type == 1)
            {
              string[] texts = new string[newRowCount];
              result.SetColumn(j, texts, name);
              existing = j;
              break;
            }
            else if (type == 2)
            {
              double?[] numbers = new double?[newRowCount];
              result.SetColumn(j, numbers, name);
              existing = j;
              break;
            }
            else if (type == 3)
            {
              DateTime?[] dates = new DateTime?[newRowCount];
              result.SetColumn(j, dates, name);
              existing = j;
              break;
            }
          }
        }
        if (existing == -1)
        {
          // add a new column
          if (type == 1)
          {
            string[] texts = new string[newRowCount];
            for (int j = 0; j < addedRows; j++)
            {
              // Row j of other lands at index rowCount + j; addedRows values are read from other's
              // array.
              texts[j + rowCount] = other.textColumns[m][j];
            }
            result.addColumn(texts, name);
          }
          else if (type == 2)
          {
            double?[] numbers = new double?[newRowCount];
            for (int j = 0; j < addedRows; j++)
            {
              numbers[j + rowCount] = other.numericColumns[m][j];
            }
            result.addColumn(numbers, name);
          }
          else if (type == 3)
          {
            DateTime?[] dates = new DateTime?[newRowCount];
            for (int j = 0; j < addedRows; j++)
            {
              dates[j + rowCount] = other.dateColumns[m][j];
            }
            result.addColumn(dates, name);
          }
          else result.addNullColumn(name);
        }
        else
        {
          // append values to an existing column
          if (type == 1)
          {
            string[] texts = result.textColumns[existing];
            for (int j = 0; j < addedRows; j++)
            {
              texts[j + rowCount] = other.textColumns[m][j];
            }
          }
          else if (type == 2)
          {
            double?[] numbers = result.numericColumns[existing];
            for (int j = 0; j < addedRows; j++)
            {
              numbers[j + rowCount] = other.numericColumns[m][j];
            }
          }
          else if (type == 3)
          {
            DateTime?[] dates = result.dateColumns[existing];
            for (int j = 0; j < addedRows; j++)
            {
              dates[j + rowCount] = other.dateColumns[m][j];
            }
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Does nothing unless column is the last index, which keeps the keys contiguous; rowCount is
    /// left as it is.
    /// </summary>
    internal void RemoveLastColumn(int column)
    {
      if (column == columnCount - 1)
      { // remove the last column
        int type = columnTypes[column];
        if (type == 1)
        {
          textColumns.Remove(column);
          textColumnCount = textColumnCount - 1;
        }
        else if (type == 2)
        {
          numericColumns.Remove(column);
          numericColumnCount = numericColumnCount - 1;
        }
        else if (type == 3)
        {
          dateColumns.Remove(column);
          dateColumnCount = dateColumnCount - 1;
        }
        columnNames.Remove(column);
        columnTypes.Remove(column);
        columnCount = columnCount - 1;
      }
    }
    /// <summary>
    /// Appends at index columnCount, so columns keep contiguous keys in the order they are added;
    /// rowCount grows to the longest array and never shrinks here.
    /// </summary>
    internal void addColumn(string[] values, string name)
    {
      textColumns.Add(columnCount, values);
      columnNames.Add(columnCount, name);
      columnTypes.Add(columnCount, 1);
      textColumnCount = textColumnCount + 1;
      columnCount = columnCount + 1;
      if (values.Length > rowCount) rowCount = values.Length;
    }
    internal void addColumn(double?[] values, string name)
    {
      numericColumns.Add(columnCount, values);
      columnNames.Add(columnCount, name);
      columnTypes.Add(columnCount, 2);
      numericColumnCount = numericColumnCount + 1;
      columnCount = columnCount + 1;
      if (values.Length > rowCount) rowCount = values.Length;
    }
    internal void addColumn(DateTime?[] values, string name)
    {
      dateColumns.Add(columnCount, values);
      columnNames.Add(columnCount, name);
      columnTypes.Add(columnCount, 3);
      dateColumnCount = dateColumnCount + 1;
      columnCount = columnCount + 1;
      if (values.Length > rowCount) rowCount = values.Length;
    }
    internal void addNullColumn(string name)
    { // Null column
      // Only a name and type 0 are stored; readers such as GetTextColumn return a new all-null
      // array of rowCount entries for such a column.
      columnNames.Add(columnCount, name);
      columnTypes.Add(columnCount, 0);
      columnCount = columnCount + 1;
    }
    /// <summary>
    /// Text that fails to parse becomes null, and each parsed value is converted to local time with
    /// ToLocalTime. A numeric column is converted from serial dates, a null column becomes an
    /// all-null date column, and a date column is left as it is.
    /// </summary>
    internal bool ConvertToDateTime(int column, string format)
    { // Convert a column to datetime using the current culture
      CultureInfo culture = CultureInfo.CurrentCulture;
      // Returns false only for an index out of range; every other case, a column that is already a
      // date column included, returns true.
      if (column < 0 || column >= columnCount) return false;
      if (columnTypes[column] == 1)
      {
        string[] values = textColumns[column];
        // The new array has rowCount entries, and ParseExact uses the current culture, whereas
        // GetDateTimeColumn(int, string) uses the invariant one.
        DateTime?[] dates = new DateTime?[rowCount];
        for (int l = 0; l < rowCount; l++)
        {
          string s = values[l];
          if (s is not null)
          {
            try
            {
              DateTime date = DateTime.ParseExact(s, format, culture);
              // Convert to local time
              dates[l] = date.ToLocalTime();
            }
            catch { }
          }
        }
        dateColumns.Add(column, dates);
        textColumns.Remove(column);
        columnTypes[column] = 3;
      }
      else if (columnTypes[column] != 3)
      {
        // Here the column is numeric or null; for a null column, the Remove on numericColumns
        // finds nothing.
        DateTime?[] dates = GetDateTimeColumn(column);
        numericColumns.Remove(column);
        dateColumns.Add(column, dates);
        columnTypes[column] = 3;
      }

      return true;
    }
    /// <summary>
    /// Swaps the data array and the type code but keeps the column's name; there is no length
    /// check, and rowCount and the per-type counters are left as they are.
    /// </summary>
    internal void ReplaceColumn(int column, string[] values)
    {
      if (columnTypes[column] == 1) textColumns.Remove(column);
      else if (columnTypes[column] == 2) numericColumns.Remove(column);
      else if (columnTypes[column] == 3) dateColumns.Remove(column);
      textColumns.Add(column, values);
      columnTypes[column] = 1;
    }
    internal void ReplaceColumn(int column, double?[] values)
    {
      if (columnTypes[column] == 1) textColumns.Remove(column);
      else if (columnTypes[column] == 2) numericColumns.Remove(column);
      else if (columnTypes[column] == 3) dateColumns.Remove(column);
      numericColumns.Add(column, values);
      columnTypes[column] = 2;
    }
    internal void ReplaceColumn(int column, DateTime?[] values)
    {
      if (columnTypes[column] == 1) textColumns.Remove(column);
      else if (columnTypes[column] == 2) numericColumns.Remove(column);
      else if (columnTypes[column] == 3) dateColumns.Remove(column);
      dateColumns.Add(column, values);
      columnTypes[column] = 3;
    }
    internal void ConvertTextToNumeric(int column)
    { // Convert a text column of numeric strings into a numeric column
      if (columnTypes[column] == 1) // TEXT column
      {
        string[] values = textColumns[column];
        int length = values.Length;
        double?[] numbers = new double?[length];
        // All or nothing: one non-null value that fails the invariant parse returns early and
        // leaves the column as text, so 1.5, null, 2 converts but 1.5, n/a does not. Nulls stay
        // null.
        for (int i = 0; i < length; i++)
        {
          string text = values[i];
          if (text is not null)
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double number))
              numbers[i] = number;
            else
              return; // leave the column as text unless all values are numbers
        }
        ReplaceColumn(column, numbers);
      }
    }
    internal DateTime?[] GetDateTimeColumn(int column)
    { // Get a column as datetime values
      if (columnTypes[column] == 1) // TEXT column
      { // use when the column contains zulu times e.g 2025-03-12T18:15:22Z
        string[] values = textColumns[column];
        int length = values.Length;
        DateTime?[] dates = new DateTime?[length];
        for (int i = 0; i < length; i++)
        {
          string text = values[i];
          // Empty and unparseable text stays null; TryParse uses the current culture.
          if (!string.IsNullOrEmpty(text))
            if (DateTime.TryParse(text, out DateTime parsed))
            {
              DateTime local = DateTime.SpecifyKind(parsed, DateTimeKind.Local); // mark the parsed value as local time
              dates[i] = local;
            }
        }
        return dates;
      }
      else if (columnTypes[column] == 2) // NUMERIC column
      {
        double?[] values = numericColumns[column];
        int length = values.Length;
        DateTime?[] dates = new DateTime?[length];
        for (int i = 0; i < length; i++)
        {
          double? number = values[i];
          if (number.HasValue)
            dates[i] = DateTime.FromOADate(number.Value);
        }
        return dates;
      }
      else if (columnTypes[column] == 3) // DATETIME column
      {
        // Returns the stored array, not a copy.
        if (dateColumns.TryGetValue(column, out DateTime?[] dates)) return dates;
        else return new DateTime?[rowCount];
      }
      // Null columns give a new all-null array of rowCount entries.
      return new DateTime?[rowCount];
    }
    internal DateTime?[] GetDateTimeColumn(int column, string dateFormat)
    { // Convert numeric/string values into a DateTime column
      if (columnTypes[column] == 1) // TEXT column
      {
        string[] values = textColumns[column];
        int length = values.Length;
        DateTime?[] dates = new DateTime?[length];
        for (int i = 0; i < length; i++)
        {
          bool parsed = false;
          string text = values[i];
          DateTime date = DateTime.Today;
          if (text is not null)
            parsed = DateTime.TryParseExact(text, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
          if (parsed)
          {
            dates[i] = date;
          }
        }
        return dates;
      }
      else if (columnTypes[column] == 2) // NUMERIC column
      {
        double?[] values = numericColumns[column];
        int length = values.Length;
        DateTime?[] dates = new DateTime?[length];
        for (int i = 0; i < length; i++)
        {
          double? number = values[i];
          if (number.HasValue) dates[i] = DateTime.FromOADate(number.Value);
        }
        return dates;
      }
      else if (columnTypes[column] == 3) // DATETIME column
      {
        if (dateColumns.TryGetValue(column, out DateTime?[] dates)) return dates;
        else return new DateTime?[rowCount];
      }
      return new DateTime?[rowCount];
    }
    internal double?[] GetNumericColumn(int column)
    { // Convert numeric/string values into a numeric column
      // text that isn't a number keeps only its digits
      if (columnTypes[column] == 1) // TEXT col
      {
        string[] values = textColumns[column];
        int length = values.Length;
        double?[] numbers = new double?[length];
        for (int i = 0; i < length; i++)
        {
          string text = values[i];
          if (text is not null)
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double number))
              numbers[i] = number;
            else
            {
              // For a value that is not a number, the digits are joined with a decimal point between
              // digits and a leading minus sign: "12.5 kg" becomes 12.5, "1,234 units" becomes
              // 1234 and "v1.2" becomes 1.2. Text with no digits stays null.
              text = ColumnTable.NumberText(text, '.');
              if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                numbers[i] = number;
            }
        }
        return numbers;
      }
      else if (columnTypes[column] == 2)
      { // NUMERIC column
        // Returns the stored array itself, so writing to the result changes the table; a missing
        // array gives an empty array.
        if (numericColumns.TryGetValue(column, out double?[] numbers)) return numbers;
        else return new double?[0];
      }
      else if (columnTypes[column] == 3) // DATETIME column
      {
        DateTime?[] values = dateColumns[column];
        int length = values.Length;
        double?[] numbers = new double?[length];
        for (int i = 0; i < length; i++)
        {
          DateTime? date = values[i];
          // Dates become OLE Automation serial numbers, the inverse of FromOADate in
          // GetDateTimeColumn.
          if (date.HasValue) numbers[i] = date.Value.ToOADate();
        }
        return numbers;
      }
      return new double?[rowCount]; // unknown column type
    }
    /// <summary>
    /// Same conversions as GetNumericColumn: an invariant parse, then ColumnTable.NumberText when
    /// it fails, and dates as serial numbers.
    /// </summary>
    internal double?[] GetNumericValues(int column)
    { // Convert numeric/string values into a numeric column
      if (columnTypes[column] == 1) // TEXT col
      {
        string[] values = textColumns[column];
        int length = values.Length;
        double?[] numbers = new double?[length];
        for (int i = 0; i < length; i++)
        {
          string text = values[i];
          if (text is not null)
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double number))
              numbers[i] = number;
            else
            {
              text = ColumnTable.NumberText(text, '.');
              if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                numbers[i] = number;
            }
        }
        return numbers;
      }
      else if (columnTypes[column] == 2)
      { // NUMERIC column
        if (numericColumns.TryGetValue(column, out double?[] numbers)) return numbers;
        else return new double?[0];
      }
      else if (columnTypes[column] == 3) // DATETIME column
      {
        DateTime?[] values = dateColumns[column];
        int length = values.Length;
        double?[] numbers = new double?[length];
        for (int i = 0; i < length; i++)
        {
          DateTime? date = values[i];
          if (date.HasValue) numbers[i] = date.Value.ToOADate();
        }
        return numbers;
      }
      else return new double?[rowCount]; // Unknown column type
    }
    /// <summary>
    /// Text and numeric columns return a new array, so the table's own data is not changed. A
    /// divisor of 0 gives infinity or NaN for non-zero values, not an exception.
    /// </summary>
    internal double?[] GetScaledNumericColumn(int column, int divisor)
    { // Convert numeric/string values into a numeric column and divide by the provided value e.g. 100
      // Example: text 1234 with divisor 100 gives 12.34; text that doesn't parse goes through
      // NumberText first and is then scaled.
      if (columnTypes[column] == 1) // TEXT col
      {
        string[] values = textColumns[column];
        int length = values.Length;
        double?[] numbers = new double?[length];
        for (int i = 0; i < length; i++)
        {
          string text = values[i];
          if (text is not null)
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double number))
              numbers[i] = number / divisor;
            else
            {
              text = ColumnTable.NumberText(text, '.');
              if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                numbers[i] = number / divisor;
            }
        }
        return numbers;
      }
      else if (columnTypes[column] == 2)
      { // NUMERIC column
        if (numericColumns.TryGetValue(column, out double?[] numbers))
        {
          int l = numbers.Length;
          double?[] scaled = new double?[l];
          // Nulls stay null through the division.
          for (int k = 0; k < l; k++) scaled[k] = numbers[k] / (double)divisor;
          return scaled;
        }
        else return new double?[rowCount];
      }
      else if (columnTypes[column] == 3) // DATETIME column
      {
        // Date columns are returned as serial numbers and are not divided.
        DateTime?[] values = dateColumns[column];
        int length = values.Length;
        double?[] numbers = new double?[length];
        for (int i = 0; i < length; i++)
        {
          DateTime? date = values[i];
          if (date.HasValue) numbers[i] = date.Value.ToOADate();
        }
        return numbers;
      }
      else return new double?[rowCount]; // Unknown column type
    }
    /// <summary>
    /// Replaces a column's data, switching its type to text when needed. Returns false for an index
    /// out of range or for an array whose length differs from rowCount; an empty table takes on the
    /// array's length. name is only applied when the type changes, so a same-type replacement keeps
    /// the old name, and null keeps it in any case.
    /// </summary>
    internal bool SetColumn(int column, string[] values, string name)
    {
      if (column < 0 || column >= columnCount) return false;
      if (rowCount == 0) rowCount = values.Length;
      if (values.Length != rowCount) return false; // it won't fit 
      if (columnTypes[column] == 1) textColumns[column] = values;
      else if (columnTypes[column] == 2)
      {
        textColumns.Add(column, values);
        numericColumns.Remove(column);
        columnTypes[column] = 1;
        if (name != null) columnNames[column] = name;
      }
      else if (columnTypes[column] == 3)
      {
        textColumns.Add(column, values);
        dateColumns.Remove(column);
        columnTypes[column] = 1;
        if (name != null) columnNames[column] = name;
      }
      else
      {
        textColumns.Add(column, values);
        columnTypes[column] = 1;
        if (name != null) columnNames[column] = name;
      }
      return true;
    }
    /// <summary>
    /// Same rules as the text overload, for date data.
    /// </summary>
    internal bool SetColumn(int column, DateTime?[] values, string name)
    {
      if (column < 0 || column >= columnCount) return false;
      if (rowCount == 0) rowCount = values.Length;
      if (values.Length != rowCount) return false; // it won't fit 
      if (columnTypes[column] == 3) dateColumns[column] = values;
      else if (columnTypes[column] == 2)
      {
        dateColumns.Add(column, values);
        numericColumns.Remove(column);
        columnTypes[column] = 3;
        if (name != null) columnNames[column] = name;
      }
      else if (columnTypes[column] == 1)
      {
        dateColumns.Add(column, values);
        textColumns.Remove(column);
        columnTypes[column] = 3;
        if (name != null) columnNames[column] = name;
      }
      else
      {
        dateColumns.Add(column, values);
        columnTypes[column] = 3;
        if (name != null) columnNames[column] = name;
      }
      return true;
    }
    /// <summary>
    /// Same rules as the text overload, for numeric data.
    /// </summary>
    internal bool SetColumn(int column, double?[] values, string name)
    {
      if (column < 0 || column >= columnCount) return false;
      if (rowCount == 0) rowCount = values.Length;
      if (values.Length != rowCount) return false; // it won't fit 
      if (columnTypes[column] == 2) numericColumns[column] = values;
      else if (columnTypes[column] == 1)
      {
        numericColumns.Add(column, values);
        textColumns.Remove(column);
        columnTypes[column] = 2;
        if (name != null) columnNames[column] = name;
      }
      else if (columnTypes[column] == 3)
      {
        numericColumns.Add(column, values);
        dateColumns.Remove(column);
        columnTypes[column] = 2;
        if (name != null) columnNames[column] = name;
      }
      else
      {
        numericColumns.Add(column, values);
        columnTypes[column] = 2;
        if (name != null) columnNames[column] = name;
      }
      return true;
    }
    internal void RemoveColumn(int column)
    { // remove column
      if (column >= 0 && column < columnCount)
      {
        // Columns after the removed one shift down by one index: removing column 1 of 4 moves
        // column 2 to 1 and column 3 to 2, then drops the leftover key 3 from names and types.
        for (int l = 0; l < columnCount; l++)
        {
          if (l == column)
          {
            if (columnTypes[l] == 1)
            {
              textColumns.Remove(l);
            }
            else if (columnTypes[l] == 2)
            {
              numericColumns.Remove(l);
            }
            else if (columnTypes[l] == 3)
            {
              dateColumns.Remove(l);
            }
          }
          else if (l > column)
          {
            if (columnTypes[l] == 1)
            {
              // Add at l - 1 succeeds because that key has just been freed in every data
              // dictionary, either by removing the target column or by moving column l - 1 down on
              // the step before.
              textColumns.Add(l - 1, textColumns[l]);
              textColumns.Remove(l);
              columnTypes[l - 1] = 1;
              columnNames[l - 1] = columnNames[l];
            }
            else if (columnTypes[l] == 2)
            {
              numericColumns.Add(l - 1, numericColumns[l]);
              numericColumns.Remove(l);
              columnTypes[l - 1] = 2;
              columnNames[l - 1] = columnNames[l];
            }
            else if (columnTypes[l] == 3)
            {
              dateColumns.Add(l - 1, dateColumns[l]);
              dateColumns.Remove(l);
              columnTypes[l - 1] = 3;
              columnNames[l - 1] = columnNames[l];
            }
            else
            {
              // Null columns have no array, so only the type and name move.
              columnTypes[l - 1] = columnTypes[l];
              columnNames[l - 1] = columnNames[l];
            }
          }
        }
        // The last name and type keys now duplicate the ones before them and are dropped; the
        // counters are recomputed from the dictionaries.
        columnNames.Remove(columnCount - 1);
        columnTypes.Remove(columnCount - 1);
        textColumnCount = textColumns.Count();
        numericColumnCount = numericColumns.Count();
        dateColumnCount = dateColumns.Count();
        columnCount = columnNames.Count;
      }
    }
    /// <summary>
    /// Text columns return the stored array; every other type returns a new array.
    /// </summary>
    internal string[] GetTextColumn(int column)
    {
      string[] result;
      if (columnTypes[column] == 1)
      {
        if (textColumns.TryGetValue(column, out string[] texts)) return texts;
        else return new string[rowCount];
      }
      else if (columnTypes[column] == 2)
      {
        double?[] numbers = numericColumns[column];
        // Numbers use ToString with the current culture and nulls become empty strings, whereas
        // null dates below stay null.
        result = Array.ConvertAll(numbers, o => !o.HasValue ? string.Empty : o.ToString());
      }
      else if (columnTypes[column] == 3)
      {
        DateTime?[] dates = dateColumns[column];
        result = new string[dates.Count()];
        for (int l = 0; l < dates.Count(); l++)
        {
          // Dates drop their time of day, so any time on one day gives the same yyyy-MM-dd text.
          if (dates[l].HasValue) { result[l] = dates[l].Value.ToString("yyyy-MM-dd"); }
        }
      }
      else result = new string[rowCount];
      return result;
    }
    private string[] GetTextColumn(int column, string format)
    { // Get the dates of a datetime column as strings in the given format
      // Non-date columns give all nulls; the result has rowCount entries, and times of day are
      // dropped before formatting.
      string[] result = new string[rowCount];
      if (columnTypes[column] == 3)
      {
        DateTime?[] dates = dateColumns[column];
        for (int l = 0; l < rowCount; l++)
        {
          DateTime? value = dates[l];
          if (value.HasValue)
          {
            DateTime date = value.Value;
            date = date.Date;
            result[l] = date.ToString(format);
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Only text columns match, and the first text column with that name wins; a null cell, a
    /// missing or non-text column, or a row past rowCount all give an empty string.
    /// </summary>
    internal string GetTextValue(string columnName, int row)
    {
      if (row < rowCount)
      {
        for (int col = 0; col < columnCount; col++)
        {
          if (columnNames[col] == columnName && columnTypes[col] == 1)
          {
            return textColumns[col][row] ?? string.Empty;
          }
        }
      }
      return string.Empty; // Return an empty string if the row or column is not found
    }
    internal aeTable RemoveEmpty(bool removeEmptyRows, bool removeEmptyColumns)
    { // Returns a copy without the rows that have no values and without the columns that have no values
      aeTable result = new aeTable();
      List<int> keptRows = new List<int>();
      for (int l = 0; l < rowCount; l++)
      {
        bool keep = true;
        if (removeEmptyRows)
        {
          // A row is kept if any text cell is non-null, even an empty string, or any number or
          // date has a value; null columns never keep a row.
          keep = false;
          // keep the row if any column has a value in it
          foreach (int k in textColumns.Keys)
          {
            if (textColumns[k][l] != null)
            {
              keep = true;
              break;
            }
          }
          if (!keep)
          {
            foreach (int k in numericColumns.Keys)
            {
              if (numericColumns[k][l].HasValue)
              {
                keep = true;
                break;
              }
            }
          }
          if (!keep)
          {
            foreach (int k in dateColumns.Keys)
            {
              if (dateColumns[k][l].HasValue)
              {
                keep = true;
                break;
              }
            }
          }
        }
        if (keep) keptRows.Add(l);
      }
      int keptCount = keptRows.Count;
      for (int l = 0; l < columnCount; l++)
      {
        // Null columns are always kept, even when removeEmptyColumns is set.
        int type = columnTypes[l];
        if (type == 1) // string column
        {
          bool keepColumn = false;
          if (removeEmptyColumns)
          {
            // A text column needs a non-empty string among the kept rows, so a column of empty
            // strings is dropped even though those strings kept their rows.
            foreach (int row in keptRows)
            {
              if (!string.IsNullOrEmpty(textColumns[l][row]))
              {
                keepColumn = true;
                break; // one value is enough
              }
            }
          }
          else keepColumn = true;
          if (keepColumn)
          {
            string[] sArray = new string[keptCount];
            int iz = 0;
            foreach (int i in keptRows)
            {
              sArray[iz] = textColumns[l][i];
              iz++;
            }
            // Kept columns are re-added with addColumn, so indices close up where columns were
            // dropped: dropping column 1 of 3 turns column 2 into column 1.
            result.addColumn(sArray, columnNames[l]);
          }
        }
        else if (type == 2)
        {
          bool keepColumn = false;
          if (removeEmptyColumns)
          {
            foreach (int row in keptRows)
            {
              if (numericColumns[l][row].HasValue)
              {
                keepColumn = true;
                break; // one value is enough
              }
            }
          }
          else keepColumn = true;
          if (keepColumn)
          {
            double?[] nArray = new double?[keptCount];
            int iz = 0;
            foreach (int i in keptRows)
            {
              nArray[iz] = numericColumns[l][i];
              iz++;
            }
            result.addColumn(nArray, columnNames[l]);
          }
        }
        else if (type == 3)
        {
          bool keepColumn = false;
          if (removeEmptyColumns)
          {
            foreach (int row in keptRows)
            {
              if (dateColumns[l][row].HasValue)
              {
                keepColumn = true;
                break; // one value is enough
              }
            }
          }
          else keepColumn = true;
          if (keepColumn)
          {
            DateTime?[] nArray = new DateTime?[keptCount];
            int iz = 0;
            foreach (int i in keptRows)
            {
              nArray[iz] = dateColumns[l][i];
              iz++;
            }
            result.addColumn(nArray, columnNames[l]);
          }
        }
        else result.addNullColumn(columnNames[l]);
      }
      return result;
    }

    /// <summary>
    /// Reshapes the table in place into one row per group and one numeric column per distinct key
    /// value, summing duplicates. Example: rows (East, Jan, 5), (East, Feb, 3), (West, Jan, 2),
    /// (East, Jan, 4), grouped by region with month as the key, give columns Region, Jan, Feb and
    /// rows East 9 3 and West 2 0. valueColumn must be numeric, because its values are read from
    /// numericColumns.
    /// </summary>
    internal void Pivot(List<int> groupColumns, int keyColumn, int valueColumn)
    {
      // groupColumns are the row groups of the result
      // the values of keyColumn become new column headers
      // the numbers of valueColumn are placed under those headers; rows with the same group and key are summed
      string tempName = aeCore.g[851];
      int groupCount = groupColumns.Count;

      // the group columns as text column indices
      List<int> groupTextColumns = new List<int>();

      // non-text group columns are added as temporary text columns
      foreach (int i in groupColumns)
      {
        // Groups are compared as text, so non-text group columns are added as temporary text
        // copies at the end of this table; they disappear when the fields are replaced by the
        // result at the end.
        if (columnTypes[i] == 1)
          groupTextColumns.Add(i);
        else
        {
          addColumn(GetTextColumn(i), ae + tempName);
          groupTextColumns.Add(columnCount - 1);
        }
      }

      // the key column is read as text
      int keyTextColumn = keyColumn;
      // A date key is formatted as yyyy-MM-dd with its time dropped, so times on the same day
      // share one header; a text key is used as it is.
      if (columnTypes[keyColumn] == 2)
      {
        addColumn(GetTextColumn(keyColumn), ae + tempName);
        keyTextColumn = columnCount - 1;
      }
      else if (columnTypes[keyColumn] == 3)
      {
        addColumn(GetTextColumn(keyColumn, "yyyy-MM-dd"), ae + tempName);
        keyTextColumn = columnCount - 1;
      }

      // Initialize the variables for the group by operation
      var groupOfRow = new int?[rowCount];
      var headerOfRow = new int?[rowCount];
      var firstRowOfGroup = new Dictionary<string, int>();
      var headerIndexOfKey = new Dictionary<string, int>();
      var firstRowOfCombination = new Dictionary<string, int>();
      var duplicateRows = new SortedList<int, List<int>>();
      int groupTotal = 0;
      int headerTotal = 0;
      var headerTextsList = new SortedList<int, string>();

      // loop by row in the table
      for (int i = 0; i < rowCount; i++)
      {
        // concat all the group by columns with a delimiter that doesn't occur in values
        string groupKey = null;
        // groupKey joins the trimmed group texts, each preceded by the ae delimiter, and null
        // cells count as empty strings.
        StringBuilder sb = new StringBuilder();
        for (int l = 0; l < groupCount; l++)
        {
          int textColumn = groupTextColumns[l];
          string[] texts = GetTextColumn(textColumn);
          string text = (texts[i] ?? string.Empty).Trim();
          sb.Append(ae);
          sb.Append(text);
        }
        groupKey = sb.ToString();

        // the key value as text
        string[] keyTexts = GetTextColumn(keyTextColumn);
        string keyText = (keyTexts[i] ?? string.Empty).Trim();

        // key of group and key value together
        string combinedKey = groupKey + ae + keyText;

        // rows with a combination already seen are summed later
        if (firstRowOfCombination.TryGetValue(combinedKey, out var firstRow))
        {
          // A repeated group-and-key combination is not placed itself; its row is listed under the
          // first row with that combination, for the summation pass.
          duplicateRows.TryGetValue(firstRow, out List<int> rows);
          if (rows is null) rows = new List<int>();
          rows.Add(i);
          duplicateRows[firstRow] = rows;
        }
        else if (!string.IsNullOrEmpty(keyText))
        {
          // Rows with an empty key are dropped, since their combination is never stored.
          firstRowOfCombination.Add(combinedKey, i);
          if (firstRowOfGroup.TryGetValue(groupKey, out int groupRow))
          {
            // Group numbers are handed out in order of first appearance, and later rows of a group
            // reuse the number of its first row.
            groupOfRow[i] = groupOfRow[groupRow];
          }
          else
          {
            groupOfRow[i] = groupTotal;
            firstRowOfGroup.Add(groupKey, i);
            groupTotal++;
          }

          // map the key value to its header column
          if (headerIndexOfKey.TryGetValue(keyText, out int headerIndex))
          {
            headerOfRow[i] = headerIndex;
          }
          else
          {
            // Header columns follow the group columns in the result, so the first new key gets
            // index groupCount, which is also its index in result.numericColumns.
            int newIndex = headerTotal + groupCount;
            headerOfRow[i] = newIndex;
            headerIndexOfKey.Add(keyText, newIndex);
            headerTextsList.Add(newIndex, keyText);
            headerTotal++;
          }
        }
      }

      // Make a result table
      var result = new aeTable();

      // add the group by columns with one row per group
      foreach (int column in groupColumns)
      {
        // The iz-th entry of firstRowOfGroup supplies the value for group iz, read from the
        // original column, so group columns keep their type.
        if (columnTypes[column] == 1) // string
        {
          var texts = new string[groupTotal];
          int iz = 0;
          foreach (var kp in firstRowOfGroup)
          {
            for (int i = 0; i < groupOfRow.Length; i++)
            {
              if (groupOfRow[i] == iz)
              {
                texts[iz] = textColumns[column][kp.Value];
                break;
              }
            }
            iz++;
          }
          result.addColumn(texts, columnNames[column]);
        }
        else if (columnTypes[column] == 2)
        {
          var numbers = new double?[groupTotal];
          int iz = 0;
          foreach (var kp in firstRowOfGroup)
          {
            for (int i = 0; i < groupOfRow.Length; i++)
            {
              if (groupOfRow[i] == iz)
              {
                numbers[iz] = numericColumns[column][kp.Value];
                break;
              }
            }
            iz++;
          }
          result.addColumn(numbers, columnNames[column]);
        }
        else if (columnTypes[column] == 3)
        {
          var dates = new DateTime?[groupTotal];
          int iz = 0;
          foreach (var kp in firstRowOfGroup)
          {
            for (int i = 0; i < groupOfRow.Length; i++)
            {
              if (groupOfRow[i] == iz)
              {
                dates[iz] = dateColumns[column][kp.Value];
                break;
              }
            }
            iz++;
          }
          result.addColumn(dates, columnNames[column]);
        }
        else result.addNullColumn(columnNames[column]); // null column
      }

      // Add a numeric column for each header
      foreach (var kp in headerTextsList)
      {
        // One numeric column per key, in header-index order as kept by the SortedList, so column
        // positions match the indices stored in headerOfRow.
        var numbers = new double?[groupTotal];
        result.addColumn(numbers, kp.Value);
      }

      // place the values under their headers
      for (int i = 0; i < rowCount; i++)
      {
        // Only the first row of each combination has both indices set; duplicates are left to the
        // loop below.
        if (groupOfRow[i].HasValue && headerOfRow[i].HasValue)
        {
          result.numericColumns[headerOfRow[i].Value][groupOfRow[i].Value] = numericColumns[valueColumn][i];
        }
      }
      // sum the values of rows with the same group and header
      foreach (var kp in duplicateRows)
      { // Summation
        int firstRowIndex = kp.Key;
        List<int> rows = kp.Value;
        // The sum starts from the first row's value and adds each duplicate's non-null value: 5
        // then 4 gives 9, and null then 4 gives 4.
        double? sum = numericColumns[valueColumn][firstRowIndex];
        foreach (var i in rows)
        {
          double? value = numericColumns[valueColumn][i];
          if (value.HasValue)
          {
            if (!sum.HasValue)
              sum = value;
            else
              sum = sum + value;
          }
        }
        if (headerOfRow[firstRowIndex].HasValue && groupOfRow[firstRowIndex].HasValue)
          result.numericColumns[headerOfRow[firstRowIndex].Value][groupOfRow[firstRowIndex].Value] = sum;
      }
      // Make NULL -> 0.0 in the header columns
      for (int iz = groupCount; iz < result.columnCount; iz++)
      {
        // A group with no value for a key shows 0.0 instead of null, like West under Feb in the
        // example above.
        if (result.columnTypes[iz] == 2)
        {
          var numbers = result.numericColumns[iz];
          for (int i = 0; i < result.rowCount; i++)
          {
            if (!numbers[i].HasValue) // make 0.0s
              numbers[i] = 0.0;
          }
        }
      }
      // The result replaces this table's state field by field, which also discards the temporary
      // text columns added above.
      textColumns = result.textColumns;
      numericColumns = result.numericColumns;
      dateColumns = result.dateColumns;
      columnExtras = result.columnExtras;
      columnNames = result.columnNames;
      columnTypes = result.columnTypes;
      textColumnCount = result.textColumnCount;
      numericColumnCount = result.numericColumnCount;
      dateColumnCount = result.dateColumnCount;
      columnCount = result.columnCount;
      rowCount = result.rowCount;
    }
    internal static int LettersToIndex(string letters)
    { // returns the 0-based column index for letters e.g. 1 for B
      // Example: B gives 1, and AA gives 26.
      return LettersToNumber(letters) - 1;
    }
    internal static int LettersToNumber(string letters)
    { // returns 1-based column index
      // Input longer than three letters gives 0. Each letter counts as its alphabet position, with
      // A as 1, weighted by powers of 26 from the right, so AB is 1 × 26 + 2 = 28; lowercase is
      // uppercased first.
      int number = 0;
      string s = letters.ToUpper();
      if (letters.Length > 3) return 0;
      for (int i = s.Length - 1; i >= 0; i--)
      {
        char letter = s[i];
        int digit = letter - 64;
        number += digit * (int)Math.Pow(26, (s.Length - (i + 1)));
      }
      return number;
    }
    internal static string IndexToLetters(int index)
    { // for a 0-based index A = 0, B = 1
      // Example: 0 gives A, and 26 gives AA.
      return NumberToLetters(index + 1);
    }
    internal static string NumberToLetters(int number)
    { // returns 1-based spreadsheet column for number e.g. Z for 26
      string x = aeCore.g[280];
      decimal dec = (decimal)number;
      // Bijective base 26: subtracting 1 before taking the remainder makes 26 map to Z instead of
      // carrying. Example: 28 leaves remainder 1, giving B, then (28 - 2) / 26 = 1 gives A, so the
      // result is AB. A number of 0 or less skips the loop.
      while (dec > 0)
      {
        decimal mod = (dec - 1) % 26;
        x = ((char)(65 + mod)) + x;
        dec = (dec - (mod + 1)) / 26;
      }
      return x;
    }
    internal int GetColumnType(int column)
    {
      // Unknown indices give 0, the null-column code.
      if (columnTypes.TryGetValue(column, out int type)) return type;
      else return 0;
    }
    internal string GetColumnName(int column)
    {
      // Unknown indices give null.
      if (columnNames.TryGetValue(column, out string name)) return name;
      else return null;
    }
    internal object[,] GetColumnNamesArray(bool vertical)
    {
      // Shaped for writing into a range: a column of names when vertical, otherwise a row; an
      // empty table gives a 1-by-1 array holding null.
      if (columnCount == 0)
      {
        return new object[1, 1];
      }
      else if (vertical)
      { // vertical (column names only)
        object[,] names = new object[columnCount, 1];
        for (int i = 0; i < columnCount; i++)
        {
          names[i, 0] = GetColumnName(i);
        }
        return names;
      }
      else
      {
        object[,] names = new object[1, columnCount];
        for (int i = 0; i < columnCount; i++)
        {
          names[0, i] = GetColumnName(i);
        }
        return names;
      }
    }
    /// <summary>
    /// Joins group and key texts in Pivot and prefixes the names of its temporary columns.
    /// </summary>
    internal static string ae = "ᴁ";
  }
}
