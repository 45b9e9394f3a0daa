/*
 * Merges a source table into this one by matching rows on the values of named key columns, and
 * writes the merged columns into the result table instead of back into this one. It first makes
 * sure this table has the key columns and typed arrays for columns the source fills, then turns
 * every row of both tables into one composite key string. Source rows are mapped onto this table's
 * rows with equal keys, and unmatched source rows can be grouped by key and appended after the
 * existing rows. Each column of type 1, 2 or 3 is then rebuilt by one fill rule, and source-only
 * columns can follow. It returns null when done and a value from aeCore.g when a key column is
 * absent.
 */
using System;
using System.Collections.Generic;

namespace PririTia {

  public partial class aeTable {

    /// <summary>
    /// Key names are matched by exact, case-sensitive comparison against both tables' column names.
    /// onlyFillEmpty lets a source value replace only a null or empty one, and skipEmptyValues
    /// stops a null or empty source value from replacing anything. ignoreCase and ignoreWhitespace
    /// reshape only text key parts, never stored values. appendUnmatched adds rows for source keys
    /// with no match here, and addNewColumns adds source columns this table lacks. This table
    /// itself can gain key columns or typed arrays during the call, even when it later returns
    /// early.
    /// </summary>
    public string AeJv7j8x(aeTable source, aeTable result, List<string> keyColumns, bool onlyFillEmpty, bool skipEmptyValues, bool ignoreCase, bool ignoreWhitespace, bool appendUnmatched, bool addNewColumns) {
      // Maps each column name to the first index carrying that name in Aejk8zw's enumeration
      // order; later duplicates are ignored.
      Dictionary<string, int> columnIndex = new Dictionary<string, int>();
      // Composite key to this table's rows with that key, in ascending row order.
      Dictionary<string, List<int>> rowsByKey = new Dictionary<string, List<int>>();
      // Composite key of an unmatched source row to a one-element list holding the first source
      // row that produced it; filled only when appendUnmatched is set.
      Dictionary<string, List<int>> unmatchedByKey = new Dictionary<string, List<int>>();
      // This table's row to every source row sharing its key, each list in ascending source order.
      SortedList<int, List<int>> matchedRows = new SortedList<int, List<int>>();
      // First unmatched source row of each key to all source rows with that key. Being sorted by
      // that first row, appended rows come out in order of first appearance: unmatched source rows
      // 0 (key X), 2 (key X) and 3 (key Y) give {0:[0,2], 3:[3]}, so two appended rows.
      SortedList<int, List<int>> appendedRows = new SortedList<int, List<int>>();
      // A table with zero rows whose single column has the empty string as its name goes through
      // Ae5x9j0jz(0) before any key lookup.
      if (Ae2xw3gb == 0 && Aejk8zw.Count == 1 && Aejk8zw[0] == string.Empty)
        Ae5x9j0jz(0);
      // Any key name not found here is passed to Aej1wqy; if it is still absent afterwards, the
      // search further down returns early.
      for (int keyPosition = 0; keyPosition < keyColumns.Count; keyPosition++) {
        int foundColumn = -1;
        foreach (int col in Aejk8zw.Keys) {
          if (keyColumns[keyPosition].Equals(Aejk8zw[col])) {
            foundColumn = col;
            break;
          }
        }
        if (foundColumn < 0)
          Aej1wqy(keyColumns[keyPosition]);
      }
      // Built only after the key loop, so names passed to Aej1wqy there are included if they now
      // appear in Aejk8zw.
      foreach (int col in Aejk8zw.Keys) {
        string columnName = Aejk8zw[col];
        if (!columnIndex.ContainsKey(columnName)) columnIndex.Add(columnName, col);
      }
      Dictionary<int, string> sourceColumns = source.Aejk8zw;
      List<int> extraColumns = new List<int>();
      // Sorts source columns into those merged into an existing column here and those kept in
      // extraColumns for addNewColumns.
      foreach (int sourceColumn in sourceColumns.Keys) {
        string columnName = sourceColumns[sourceColumn];
        if (keyColumns.Contains(columnName)) {
          if (columnIndex.ContainsKey(columnName)) {
            int type = this.Ae3xzj4x[columnIndex[columnName]];
            int sourceType = source.Aej5wg1b(sourceColumn);
            // A column here of type 0 is handed a new all-null array of the kind the source type
            // selects (1 string, 2 double?, 3 DateTime?), sized to this table's row count.
            if (type == 0) {
              if (sourceType == 1) this.AeXZBk(columnIndex[columnName], new string[Ae2xw3gb]);
              else if (sourceType == 2) this.AeXZBk(columnIndex[columnName], new double?[Ae2xw3gb]);
              else if (sourceType == 3) this.AeXZBk(columnIndex[columnName], new DateTime?[Ae2xw3gb]);
            }
          }
        } else {
          // A non-key source column whose name does not occur here always becomes an extra column.
          if (columnIndex.ContainsKey(columnName)) {
            int type = this.Ae3xzj4x[columnIndex[columnName]];
            int sourceType = source.Aej5wg1b(sourceColumn);
            if (type == 0) {
              if (sourceType == 1) this.AeXZBk(columnIndex[columnName], new string[Ae2xw3gb]);
              else if (sourceType == 2) this.AeXZBk(columnIndex[columnName], new double?[Ae2xw3gb]);
              else if (sourceType == 3) this.AeXZBk(columnIndex[columnName], new DateTime?[Ae2xw3gb]);
            }
            // type was read before AeXZBk, so a column that was type 0 is never counted here. A
            // type 2 column here facing a type 1 source column of the same name is added, and with
            // addNewColumns the result gets a second column under that name.
            if (type != 0 && sourceType != 0 && type != sourceType) extraColumns.Add(sourceColumn);
          } else
            extraColumns.Add(sourceColumn);
        }
      }
      int sourceColumnCount = source.Aejk8zw.Count;
      int keyCount = keyColumns.Count;
      // Entries stay null where the value is null, past the end of the stored array, or where the
      // column has no typed array.
      string[,] keys = new string[this.Ae2xw3gb, keyCount];
      for (int keyPosition = 0; keyPosition < keyCount; keyPosition++) {
        int keyColumn = -1;
        foreach (int col in Aejk8zw.Keys) {
          if (keyColumns[keyPosition].Equals(Aejk8zw[col])) {
            keyColumn = col;
            break;
          }
        }
        // Leaves before anything is written to result, but after any changes made to this table
        // above.
        if (keyColumn < 0)
          return aeCore.g[890];
        int type = this.Ae3xzj4x[keyColumn];
        if (type == 1) {
          string[] texts;
          bool hasTexts = this.Aex1xZK.TryGetValue(keyColumn, out texts);
          if (hasTexts) {
            int length = texts.Length;
            for (int row = 0; row < length; row++) {
              string text = texts[row];
              if (text != null) {
                // Both tables go through the same steps, so " Ab C" and "abc" give the same key
                // part when both flags are set. ToLower uses the current culture.
                if (ignoreCase) text = text.ToLower();
                if (ignoreWhitespace) {
                  int textLength = text.Length;
                  System.Text.StringBuilder builder = new System.Text.StringBuilder(textLength);
                  for (int i = 0; i < textLength; i++)
                    if (!char.IsWhiteSpace(text, i)) builder.Append(text[i]);
                  text = builder.ToString();
                }
                keys[row, keyPosition] = text;
              }
            }
          }
        } else if (type == 2) {
          double?[] numbers;
          bool hasNumbers = this.AeJ6bzg.TryGetValue(keyColumn, out numbers);
          if (hasNumbers) {
            int length = numbers.Length;
            for (int row = 0; row < length; row++)
              if (numbers[row] != null) keys[row, keyPosition] = numbers[row].ToString();
          }
        } else if (type == 3) {
          DateTime?[] dates;
          bool hasDates = this.Ae6xj8wV.TryGetValue(keyColumn, out dates);
          if (hasDates) {
            int length = dates.Length;
            for (int row = 0; row < length; row++)
              if (dates[row] != null) keys[row, keyPosition] = dates[row].ToString();
          }
        }
      }
      for (int row = 0; row < this.Ae2xw3gb; row++) {
        System.Text.StringBuilder keyBuilder = new System.Text.StringBuilder();
        // The separator comes before every part, so ("a", null) gives separator + "a" + separator.
        // A null part and an empty string give the same key. With no key columns, every row's key
        // is "" and all rows match each other.
        string separator = "ᴁ";
        for (int keyPosition = 0; keyPosition < keyCount; keyPosition++) {
          keyBuilder.Append(separator);
          keyBuilder.Append(keys[row, keyPosition]);
        }
        string key = keyBuilder.ToString();
        // Rows with equal keys share one list, so duplicate keys here are all kept.
        if (rowsByKey.ContainsKey(key)) {
          List<int> rows = rowsByKey[key];
          rows.Add(row);
          rowsByKey[key] = rows;
        } else {
          List<int> rows = new List<int>();
          rows.Add(row);
          rowsByKey.Add(key, rows);
        }
      }
      int sourceRowCount = source.Ae2xw3gb;
      int sourceKeyCount = keyColumns.Count;
      string[,] sourceKeys = new string[sourceRowCount, sourceKeyCount];
      for (int keyPosition = 0; keyPosition < sourceKeyCount; keyPosition++) {
        int keyColumn = -1;
        foreach (int col in sourceColumns.Keys) {
          if (keyColumns[keyPosition].Equals(sourceColumns[col])) {
            keyColumn = col;
            break;
          }
        }
        // A key column missing from the source leaves type 0, so that part stays null for every
        // source row. Such rows can match only rows here whose part is also null or empty.
        int type = 0;
        if (keyColumn >= 0)
          type = source.Aej5wg1b(keyColumn);
        if (type == 1) {
          string[] texts = source.AeJ3g5zZ(keyColumn);
          int length = texts.Length;
          for (int row = 0; row < length; row++) {
            string text = texts[row];
            if (text != null) {
              if (ignoreCase) text = text.ToLower();
              if (ignoreWhitespace) {
                int textLength = text.Length;
                System.Text.StringBuilder builder = new System.Text.StringBuilder(textLength);
                for (int i = 0; i < textLength; i++)
                  if (!char.IsWhiteSpace(text, i)) builder.Append(text[i]);
                text = builder.ToString();
              }
              sourceKeys[row, keyPosition] = text;
            }
          }
        } else if (type == 2) {
          double?[] numbers = source.AeJx7qJ(keyColumn);
          int length = numbers.Length;
          for (int row = 0; row < length; row++)
            if (numbers[row] != null) sourceKeys[row, keyPosition] = numbers[row].ToString();
        } else if (type == 3) {
          DateTime?[] dates = source.AeJWGY(keyColumn);
          int length = dates.Length;
          for (int row = 0; row < length; row++)
            if (dates[row] != null) sourceKeys[row, keyPosition] = dates[row].ToString();
        }
      }
      for (int sourceRow = 0; sourceRow < sourceRowCount; sourceRow++) {
        System.Text.StringBuilder keyBuilder = new System.Text.StringBuilder();
        string separator = "ᴁ";
        for (int keyPosition = 0; keyPosition < sourceKeyCount; keyPosition++) {
          keyBuilder.Append(separator);
          keyBuilder.Append(sourceKeys[sourceRow, keyPosition]);
        }
        string key = keyBuilder.ToString();
        // A source row is added to every row here with its key. Two rows here with key K and
        // source rows 1 and 4 with key K leave both rows with [1, 4].
        if (rowsByKey.ContainsKey(key)) {
          List<int> rows = rowsByKey[key];
          for (int i = 0; i < rows.Count; i++) {
            int row = rows[i];
            if (matchedRows.ContainsKey(row)) {
              List<int> matches = matchedRows[row];
              matches.Add(sourceRow);
              matchedRows[row] = matches;
            } else {
              List<int> matches = new List<int>();
              matches.Add(sourceRow);
              matchedRows.Add(row, matches);
            }
          }
        } else {
          // Without appendUnmatched, source rows without a match are dropped.
          if (appendUnmatched) {
            if (unmatchedByKey.ContainsKey(key)) {
              List<int> firstRows = unmatchedByKey[key];
              for (int i = 0; i < firstRows.Count; i++) {
                int firstRow = firstRows[i];
                if (appendedRows.ContainsKey(firstRow)) {
                  List<int> group = appendedRows[firstRow];
                  group.Add(sourceRow);
                  appendedRows[firstRow] = group;
                } else {
                  List<int> group = new List<int>();
                  group.Add(sourceRow);
                  appendedRows.Add(firstRow, group);
                }
              }
            } else {
              // The first unmatched row of a key starts both its lookup entry and its group. Later
              // rows with that key join this group through the branch above.
              List<int> firstRows = new List<int>();
              List<int> group = new List<int>();
              firstRows.Add(sourceRow);
              group.Add(sourceRow);
              unmatchedByKey.Add(key, firstRows);
              appendedRows.Add(sourceRow, group);
            }
          }
        }
      }
      // Columns are visited by index from 0 to Count-1, and the result gets them in that order; a
      // column whose type is not 1, 2 or 3 gets no column in result.
      for (int column = 0; column < Aejk8zw.Count; column++) {
        if (Ae3xzj4x[column] == 1) {
          string[] values = Aex1xZK[column];
          bool found = false;
          string[] sourceValues = null;
          // Uses the first source column with the same name by ordinal comparison. A source column
          // of another type is read through AejvQq, which returns a string array for it.
          for (int sourceColumn = 0; sourceColumn < sourceColumnCount; sourceColumn++) {
            if (source.Aexyjg(sourceColumn) == Aejk8zw[column]) {
              if (source.Aej5wg1b(sourceColumn) == 1)
                sourceValues = source.AeJ3g5zZ(sourceColumn);
              else
                sourceValues = source.AejvQq(sourceColumn);
              found = true;
              break;
            }
          }
          int size = Ae2xw3gb;
          // Each key group in appendedRows adds exactly one row after the existing ones.
          if (appendUnmatched) size += appendedRows.Count;
          string[] merged = new string[size];
          int position = 0;
          for (int row = 0; row < Ae2xw3gb; row++) {
            string value = values[row];
            if (found) {
              if (matchedRows.ContainsKey(row)) {
                List<int> matches = matchedRows[row];
                for (int i = 0; i < matches.Count; i++) {
                  int match = matches[i];
                  bool isEmpty = string.IsNullOrEmpty(value);
                  string candidate = sourceValues[match];
                  bool candidateEmpty = string.IsNullOrEmpty(candidate);
                  // Matches are applied in ascending source order. With own value "a" and matches
                  // ["b", ""]: no flags gives ""; skipEmptyValues gives "b"; onlyFillEmpty keeps
                  // "a". With own null and onlyFillEmpty, the first non-empty match fills it. With
                  // ignoreCase, a key column "ABC" here is overwritten by the source's "abc".
                  if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                    value = candidate;
                  }
                }
              }
            }
            // Rows without matches, and every row when the source lacks this column, keep their
            // own value.
            merged[position] = value;
            position++;
          }
          // When the source lacks this column, the appended positions keep their default null.
          if (found) {
            foreach (KeyValuePair<int, List<int>> group in appendedRows) {
              List<int> groupRows = group.Value;
              // Appended rows start from null, so onlyFillEmpty takes the first non-empty value of
              // the group and otherwise the last that passes the rule.
              string value = null;
              for (int i = 0; i < groupRows.Count; i++) {
                int groupRow = groupRows[i];
                bool isEmpty = string.IsNullOrEmpty(value);
                string candidate = sourceValues[groupRow];
                bool candidateEmpty = string.IsNullOrEmpty(candidate);
                if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                  value = candidate;
                }
              }
              merged[position] = value;
              position++;
            }
          }
          // Written under this table's column name, whatever name the source column uses.
          result.addColumn(merged, Aejk8zw[column]);
        } else if (Ae3xzj4x[column] == 2) {
          // The same steps as the text branch, with HasValue deciding emptiness.
          double?[] values = AeJ6bzg[column];
          bool found = false;
          double?[] sourceValues = null;
          for (int sourceColumn = 0; sourceColumn < sourceColumnCount; sourceColumn++) {
            if (source.Aexyjg(sourceColumn) == Aejk8zw[column]) {
              // A source column of another type is read through AeQG4bZ, which returns a double?
              // array for it.
              if (source.Aej5wg1b(sourceColumn) == 2)
                sourceValues = source.AeJx7qJ(sourceColumn);
              else
                sourceValues = source.AeQG4bZ(sourceColumn);
              found = true;
              break;
            }
          }
          int size = Ae2xw3gb;
          if (appendUnmatched) size += appendedRows.Count;
          double?[] merged = new double?[size];
          int position = 0;
          for (int row = 0; row < Ae2xw3gb; row++) {
            double? value = values[row];
            if (found) {
              if (matchedRows.ContainsKey(row)) {
                List<int> matches = matchedRows[row];
                for (int i = 0; i < matches.Count; i++) {
                  int match = matches[i];
                  bool isEmpty = !value.HasValue;
                  double? candidate = sourceValues[match];
                  bool candidateEmpty = !candidate.HasValue;
                  if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                    value = candidate;
                  }
                }
              }
            }
            merged[position] = value;
            position++;
          }
          if (found) {
            foreach (KeyValuePair<int, List<int>> group in appendedRows) {
              List<int> groupRows = group.Value;
              double? value = null;
              for (int i = 0; i < groupRows.Count; i++) {
                int groupRow = groupRows[i];
                bool isEmpty = !value.HasValue;
                double? candidate = sourceValues[groupRow];
                bool candidateEmpty = !candidate.HasValue;
                if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                  value = candidate;
                }
              }
              merged[position] = value;
              position++;
            }
          }
          result.addColumn(merged, Aejk8zw[column]);
        } else if (Ae3xzj4x[column] == 3) {
          // The same steps as the text branch, for DateTime? values.
          DateTime?[] values = Ae6xj8wV[column];
          bool found = false;
          DateTime?[] sourceValues = null;
          for (int sourceColumn = 0; sourceColumn < sourceColumnCount; sourceColumn++) {
            if (source.Aexyjg(sourceColumn) == Aejk8zw[column]) {
              // A source column of another type is read through AeJv7q5z, which returns a
              // DateTime? array for it.
              if (source.Aej5wg1b(sourceColumn) == 3)
                sourceValues = source.AeJWGY(sourceColumn);
              else
                sourceValues = source.AeJv7q5z(sourceColumn);
              found = true;
              break;
            }
          }
          int size = Ae2xw3gb;
          if (appendUnmatched) size += appendedRows.Count;
          DateTime?[] merged = new DateTime?[size];
          int position = 0;
          for (int row = 0; row < Ae2xw3gb; row++) {
            DateTime? value = values[row];
            if (found) {
              if (matchedRows.ContainsKey(row)) {
                List<int> matches = matchedRows[row];
                for (int i = 0; i < matches.Count; i++) {
                  int match = matches[i];
                  bool isEmpty = !value.HasValue;
                  DateTime? candidate = sourceValues[match];
                  bool candidateEmpty = !candidate.HasValue;
                  if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                    value = candidate;
                  }
                }
              }
            }
            merged[position] = value;
            position++;
          }
          if (found) {
            foreach (KeyValuePair<int, List<int>> group in appendedRows) {
              List<int> groupRows = group.Value;
              DateTime? value = null;
              for (int i = 0; i < groupRows.Count; i++) {
                int groupRow = groupRows[i];
                bool isEmpty = !value.HasValue;
                DateTime? candidate = sourceValues[groupRow];
                bool candidateEmpty = !candidate.HasValue;
                if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                  value = candidate;
                }
              }
              merged[position] = value;
              position++;
            }
          }
          result.addColumn(merged, Aejk8zw[column]);
        }
      }
      // Without addNewColumns, source-only and type-conflicting columns are left out of result.
      if (addNewColumns) {
        int size = Ae2xw3gb;
        if (appendUnmatched) size += appendedRows.Count;
        // Ascending source indexes make these columns follow the source's column order after all
        // of this table's columns.
        extraColumns.Sort();
        for (int extra = 0; extra < extraColumns.Count; extra++) {
          int type = source.Aej5wg1b(extraColumns[extra]);
          if (type == 1) {
            string[] sourceValues = source.AeJ3g5zZ(extraColumns[extra]);
            string[] merged = new string[size];
            int position = 0;
            for (int row = 0; row < Ae2xw3gb; row++) {
              // Extra columns have no own values, so every row starts from null and rows without a
              // match stay null.
              string value = null;
              if (matchedRows.ContainsKey(row)) {
                List<int> matches = matchedRows[row];
                for (int i = 0; i < matches.Count; i++) {
                  int match = matches[i];
                  bool isEmpty = string.IsNullOrEmpty(value);
                  string candidate = sourceValues[match];
                  bool candidateEmpty = string.IsNullOrEmpty(candidate);
                  if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                    value = candidate;
                  }
                }
              }
              merged[position] = value;
              position++;
            }
            // No found check is needed here, since these values come from the extra column itself.
            // appendedRows stays empty unless appendUnmatched is set.
            foreach (KeyValuePair<int, List<int>> group in appendedRows) {
              List<int> groupRows = group.Value;
              string value = null;
              for (int i = 0; i < groupRows.Count; i++) {
                int groupRow = groupRows[i];
                bool isEmpty = string.IsNullOrEmpty(value);
                string candidate = sourceValues[groupRow];
                bool candidateEmpty = string.IsNullOrEmpty(candidate);
                if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                  value = candidate;
                }
              }
              merged[position] = value;
              position++;
            }
            // Named after the source column, unlike the merged columns above.
            result.addColumn(merged, source.Aexyjg(extraColumns[extra]));
          } else if (type == 2) {
            // The same steps as the text extra column, with HasValue deciding emptiness.
            double?[] sourceValues = source.AeJx7qJ(extraColumns[extra]);
            double?[] merged = new double?[size];
            int position = 0;
            for (int row = 0; row < Ae2xw3gb; row++) {
              double? value = null;
              if (matchedRows.ContainsKey(row)) {
                List<int> matches = matchedRows[row];
                for (int i = 0; i < matches.Count; i++) {
                  int match = matches[i];
                  bool isEmpty = !value.HasValue;
                  double? candidate = sourceValues[match];
                  bool candidateEmpty = !candidate.HasValue;
                  if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                    value = candidate;
                  }
                }
              }
              merged[position] = value;
              position++;
            }
            foreach (KeyValuePair<int, List<int>> group in appendedRows) {
              List<int> groupRows = group.Value;
              double? value = null;
              for (int i = 0; i < groupRows.Count; i++) {
                int groupRow = groupRows[i];
                bool isEmpty = !value.HasValue;
                double? candidate = sourceValues[groupRow];
                bool candidateEmpty = !candidate.HasValue;
                if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                  value = candidate;
                }
              }
              merged[position] = value;
              position++;
            }
            result.addColumn(merged, source.Aexyjg(extraColumns[extra]));
          } else if (type == 3) {
            // The same steps as the text extra column, for DateTime? values.
            DateTime?[] sourceValues = source.AeJWGY(extraColumns[extra]);
            DateTime?[] merged = new DateTime?[size];
            int position = 0;
            for (int row = 0; row < Ae2xw3gb; row++) {
              DateTime? value = null;
              if (matchedRows.ContainsKey(row)) {
                List<int> matches = matchedRows[row];
                for (int i = 0; i < matches.Count; i++) {
                  int match = matches[i];
                  bool isEmpty = !value.HasValue;
                  DateTime? candidate = sourceValues[match];
                  bool candidateEmpty = !candidate.HasValue;
                  if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                    value = candidate;
                  }
                }
              }
              merged[position] = value;
              position++;
            }
            foreach (KeyValuePair<int, List<int>> group in appendedRows) {
              List<int> groupRows = group.Value;
              DateTime? value = null;
              for (int i = 0; i < groupRows.Count; i++) {
                int groupRow = groupRows[i];
                bool isEmpty = !value.HasValue;
                DateTime? candidate = sourceValues[groupRow];
                bool candidateEmpty = !candidate.HasValue;
                if ((!onlyFillEmpty || isEmpty) && !(skipEmptyValues && candidateEmpty)) {
                  value = candidate;
                }
              }
              merged[position] = value;
              position++;
            }
            result.addColumn(merged, source.Aexyjg(extraColumns[extra]));
          } else
            result.Aej1wqy(source.Aexyjg(extraColumns[extra]));
        }
      }
      // Null signals a completed merge; the only non-null return happens when a key column is
      // absent.
      return null;
    }
  }
}
