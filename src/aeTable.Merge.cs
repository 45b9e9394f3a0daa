/*
 * Merges a lookup table into this table and writes the outcome into a separate result table, like
 * a keyed join that aggregates the values it pulls in. MergeTable first aligns column types and
 * collects the lookup columns this table lacks. It then pairs rows, either by position when no key
 * columns are given or by a composite text key that BuildRowKeys builds for each table. Own rows
 * map to lists of matching lookup rows, and lookup rows with no match are grouped by key so they
 * can be appended. Each result column comes from MergeValues, which passes an own value plus its
 * matched lookup values to a Combine or Count function chosen by the column's data type and
 * aggregate type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AggregateType = PririTia.aeAggregation.AggregateType;

namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// Written before every key cell so that values from different key columns stay apart; for
        /// example, ("ab","c") gives "ᴁabᴁc" while ("a","bc") gives "ᴁaᴁbc".
        /// </summary>
        private const string KeySeparator = "ᴁ";

        /// <summary>
        /// Columns are appended to result in this table's column order, followed by any new lookup
        /// columns, and the method always returns null. Column types are 1 for string arrays, 2 for
        /// double? arrays and 3 for DateTime? arrays. With appendUnmatched, lookup rows that match
        /// nothing are added below the own rows.
        /// </summary>
        public string MergeTable(aeTable lookup, aeTable result, List<string> keyColumns, bool appendUnmatched, bool addNewColumns, bool ignoreCase, bool ignoreSpaces, AggregateType textAggregate, AggregateType numberAggregate, AggregateType dateAggregate)
        {
            // Maps an own row index to the lookup rows that match it, in lookup order, and is
            // sorted by own row.
            var matches = new SortedList<int, List<int>>();
            // Maps the first lookup row of each unmatched key group to every lookup row with that
            // key. The ascending sort makes appended rows follow the order in which each key first
            // appears in the lookup.
            var unmatched = new SortedList<int, List<int>>();
            Dictionary<int, string> lookupNames = lookup.ColumnNames;
            var newColumns = new List<int>();

            // A table with no rows and one unnamed column is treated as blank, so that placeholder
            // column is dropped before key columns are added.
            if (RowCount == 0 && ColumnNames.Count == 1 && ColumnNames[0] == string.Empty) RemoveColumn(0);

            foreach (string key in keyColumns)
            {
                // Key columns missing from this table are added empty, so every key has a column
                // in the result and can receive appended lookup keys.
                if (IndexOfColumnName(ColumnNames, key) < 0) AddEmptyColumn(key);
            }

            // When a name occurs more than once, only its first column index is kept, and all
            // lookup columns with that name resolve to it.
            var firstIndexByName = new Dictionary<string, int>();
            foreach (int index in ColumnNames.Keys)
            {
                string name = ColumnNames[index];
                if (!firstIndexByName.ContainsKey(name)) firstIndexByName.Add(name, index);
            }

            foreach (int lookupIndex in lookupNames.Keys)
            {
                string name = lookupNames[lookupIndex];
                if (firstIndexByName.TryGetValue(name, out int index))
                {
                    int lookupType = lookup.GetColumnType(lookupIndex);
                    // A column of type 0 has no data type yet. It gets an array of RowCount nulls
                    // matching the lookup column's type, so the merge loop below treats it as
                    // text, numbers or dates instead of writing an empty column.
                    if (ColumnTypes[index] == 0)
                    {
                        if (lookupType == 1) SetColumnData(index, new string[RowCount]);
                        else if (lookupType == 2) SetColumnData(index, new double?[RowCount]);
                        else if (lookupType == 3) SetColumnData(index, new DateTime?[RowCount]);
                    }
                }
                else
                {
                    // Lookup columns whose name is not in this table are collected here and are
                    // written only when addNewColumns is set.
                    newColumns.Add(lookupIndex);
                }
            }

            // With no key columns, rows pair by position. For example, 3 own rows and 5 lookup
            // rows match rows 0 to 2 one to one, and lookup rows 3 and 4 each become their own
            // unmatched group.
            if (keyColumns.Count == 0)
            {
                int common = Math.Min(RowCount, lookup.RowCount);
                for (int row = 0; row < common; row++)
                {
                    matches.Add(row, new List<int> { row });
                }
                if (appendUnmatched)
                {
                    for (int row = RowCount; row < lookup.RowCount; row++)
                    {
                        unmatched.Add(row, new List<int> { row });
                    }
                }
            }
            else
            {
                // Own rows that share a key all collect under one list, so a single lookup row can
                // match several own rows.
                string[] ownKeys = BuildRowKeys(this, ColumnNames, i => ColumnTypes[i], keyColumns, RowCount, ignoreCase, ignoreSpaces);
                var rowsByKey = new Dictionary<string, List<int>>();
                for (int row = 0; row < RowCount; row++)
                {
                    if (rowsByKey.TryGetValue(ownKeys[row], out List<int> rows)) rows.Add(row);
                    else rowsByKey.Add(ownKeys[row], new List<int> { row });
                }

                string[] lookupKeys = BuildRowKeys(lookup, lookupNames, lookup.GetColumnType, keyColumns, lookup.RowCount, ignoreCase, ignoreSpaces);
                var unmatchedByKey = new Dictionary<string, int>();
                for (int lookupRow = 0; lookupRow < lookup.RowCount; lookupRow++)
                {
                    string key = lookupKeys[lookupRow];
                    // A matching lookup row is added to every own row with that key, so duplicate
                    // own keys each receive the same lookup values.
                    if (rowsByKey.TryGetValue(key, out List<int> rows))
                    {
                        foreach (int row in rows)
                        {
                            if (matches.TryGetValue(row, out List<int> matched)) matched.Add(lookupRow);
                            else matches.Add(row, new List<int> { lookupRow });
                        }
                    }
                    else if (appendUnmatched)
                    {
                        // Unmatched lookup rows sharing a key collapse into one group stored under
                        // the row where that key first appeared, so each distinct key adds only
                        // one result row.
                        if (unmatchedByKey.TryGetValue(key, out int first))
                        {
                            unmatched[first].Add(lookupRow);
                        }
                        else
                        {
                            unmatchedByKey.Add(key, lookupRow);
                            unmatched.Add(lookupRow, new List<int> { lookupRow });
                        }
                    }
                }
            }

            // Result columns are sized to the own rows plus one row per unmatched group; for
            // example, 3 own rows and 2 groups give 5 rows, and the groups fill rows 3 and 4.
            int size = RowCount;
            if (appendUnmatched) size += unmatched.Count;

            for (int column = 0; column < ColumnNames.Count; column++)
            {
                string name = ColumnNames[column];
                bool isKey = keyColumns.Contains(name);
                // Matching is by exact name against the first lookup column that has it; found is
                // false when the lookup has no such column, and then only the own values are
                // combined.
                int lookupIndex = FindLookupColumn(lookup, name);
                bool found = lookupIndex >= 0;
                int type = ColumnTypes[column];

                if (type == 1)
                {
                    string[] own = StringColumns[column];
                    string[] other = null;
                    // A lookup column of another type is converted to strings so it can be
                    // combined with this text column.
                    if (found) other = lookup.GetColumnType(lookupIndex) == 1 ? lookup.GetStringColumn(lookupIndex) : lookup.GetColumnAsStrings(lookupIndex);

                    // Key columns are copied unchanged, and the unmatched rows below them stay
                    // empty until FillUnmatchedKeys writes the lookup keys. When textAggregate is
                    // neither a combine nor a count type, no column is added for this name. Count
                    // types yield a numeric column.
                    if (isKey) result.addColumn(CopyToSize(own, RowCount, size), name);
                    else if (IsTextCombine(textAggregate)) result.addColumn(MergeValues(size, RowCount, own, other, matches, unmatched, found, (start, values, isGroup) => CombineText(textAggregate, start, values, false)), name);
                    else if (IsCount(textAggregate)) result.addColumn(MergeValues(size, RowCount, own, other, matches, unmatched, found, (start, values, isGroup) => CountText(textAggregate, start, values, false)), name);
                }
                else if (type == 2)
                {
                    double?[] own = DoubleColumns[column];
                    double?[] other = null;
                    if (found) other = lookup.GetColumnType(lookupIndex) == 2 ? lookup.GetDoubleColumn(lookupIndex) : lookup.GetColumnAsDoubles(lookupIndex);

                    // Number columns are always merged, because CombineNumbers handles every
                    // aggregate type itself and returns null for types it does not know.
                    if (isKey) result.addColumn(CopyToSize(own, RowCount, size), name);
                    else result.addColumn(MergeValues(size, RowCount, own, other, matches, unmatched, found, (start, values, isGroup) => CombineNumbers(numberAggregate, start, values, isGroup)), name);
                }
                else if (type == 3)
                {
                    DateTime?[] own = DateColumns[column];
                    DateTime?[] other = null;
                    if (found) other = lookup.GetColumnType(lookupIndex) == 3 ? lookup.GetDateColumn(lookupIndex) : lookup.GetColumnAsDates(lookupIndex);

                    // As with text, a date column is written only for combine or count date
                    // aggregates, and counting yields a numeric column.
                    if (isKey) result.addColumn(CopyToSize(own, RowCount, size), name);
                    else if (IsDateCombine(dateAggregate)) result.addColumn(MergeValues(size, RowCount, own, other, matches, unmatched, found, (start, values, isGroup) => CombineDates(dateAggregate, start, values, false)), name);
                    else if (IsCount(dateAggregate)) result.addColumn(MergeValues(size, RowCount, own, other, matches, unmatched, found, (start, values, isGroup) => CountDates(dateAggregate, start, values)), name);
                }
                else
                {
                    result.AddEmptyColumn(name);
                }
            }

            // Appended rows hold no own values, so their key cells are filled here from the first
            // lookup row of each group.
            if (appendUnmatched)
            {
                Dictionary<int, string> resultNames = result.ColumnNames;
                foreach (string key in keyColumns)
                {
                    // A key column missing from the lookup leaves its appended cells empty.
                    int lookupIndex = IndexOfColumnName(lookupNames, key);
                    if (lookupIndex < 0) continue;
                    int resultIndex = IndexOfColumnName(resultNames, key);
                    int type = result.GetColumnType(resultIndex);
                    if (type == 1) FillUnmatchedKeys(result.GetStringColumn(resultIndex), lookup.GetColumnAsStrings(lookupIndex), RowCount, unmatched);
                    else if (type == 2) FillUnmatchedKeys(result.GetDoubleColumn(resultIndex), lookup.GetColumnAsDoubles(lookupIndex), RowCount, unmatched);
                    else if (type == 3) FillUnmatchedKeys(result.GetDateColumn(resultIndex), lookup.GetColumnAsDates(lookupIndex), RowCount, unmatched);
                }
            }

            if (addNewColumns)
            {
                // Sorting puts new columns in lookup column order, because the dictionary
                // enumeration used to collect them does not promise any order.
                newColumns.Sort();
                foreach (int lookupIndex in newColumns)
                {
                    int type = lookup.GetColumnType(lookupIndex);
                    if (type == 1)
                    {
                        string[] other = lookup.GetStringColumn(lookupIndex);
                        // New columns have no own values, so own is null and every combine starts
                        // from a default value. Passing true for skipEmpty makes empty strings
                        // count as missing values.
                        if (IsTextCombine(textAggregate)) result.addColumn(MergeValues(size, RowCount, null, other, matches, unmatched, true, (start, values, isGroup) => CombineText(textAggregate, start, values, true)), lookup.GetColumnName(lookupIndex));
                        else if (IsCount(textAggregate)) result.addColumn(MergeValues(size, RowCount, null, other, matches, unmatched, true, (start, values, isGroup) => CountText(textAggregate, start, values, true)), lookup.GetColumnName(lookupIndex));
                    }
                    else if (type == 2)
                    {
                        double?[] other = lookup.GetDoubleColumn(lookupIndex);
                        result.addColumn(MergeValues(size, RowCount, null, other, matches, unmatched, true, (start, values, isGroup) => CombineNumbers(numberAggregate, start, values, isGroup)), lookup.GetColumnName(lookupIndex));
                    }
                    else if (type == 3)
                    {
                        DateTime?[] other = lookup.GetDateColumn(lookupIndex);
                        if (IsDateCombine(dateAggregate)) result.addColumn(MergeValues(size, RowCount, null, other, matches, unmatched, true, (start, values, isGroup) => CombineDates(dateAggregate, start, values, true)), lookup.GetColumnName(lookupIndex));
                        else if (IsCount(dateAggregate)) result.addColumn(MergeValues(size, RowCount, null, other, matches, unmatched, true, (start, values, isGroup) => CountDates(dateAggregate, start, values)), lookup.GetColumnName(lookupIndex));
                    }
                    else
                    {
                        result.AddEmptyColumn(lookup.GetColumnName(lookupIndex));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first dictionary key, in enumeration order, whose name is equal to name, or
        /// -1 when there is none.
        /// </summary>
        private static int IndexOfColumnName(Dictionary<int, string> names, string name)
        {
            foreach (int index in names.Keys)
            {
                if (name.Equals(names[index])) return index;
            }
            return -1;
        }

        /// <summary>
        /// Unlike IndexOfColumnName, this searches positional indexes 0 to Count-1 through
        /// GetColumnName.
        /// </summary>
        private static int FindLookupColumn(aeTable table, string name)
        {
            int count = table.ColumnNames.Count;
            for (int index = 0; index < count; index++)
            {
                if (table.GetColumnName(index) == name) return index;
            }
            return -1;
        }

        /// <summary>
        /// Builds one composite key per row by concatenating the separator and the cell text of
        /// each key column in keyColumns order. Null cells and key columns missing from the table
        /// add nothing but the separator, so a null key value and an empty string give the same
        /// key. Numbers and dates use their default ToString text, so they match only when both
        /// tables format them identically.
        /// </summary>
        private static string[] BuildRowKeys(aeTable table, Dictionary<int, string> names, Func<int, int> columnType, List<string> keyColumns, int rowCount, bool ignoreCase, bool ignoreSpaces)
        {
            // Cells left null here come from null values or missing columns, and
            // StringBuilder.Append adds no text for them.
            var cells = new string[rowCount, keyColumns.Count];
            for (int k = 0; k < keyColumns.Count; k++)
            {
                int index = IndexOfColumnName(names, keyColumns[k]);
                if (index < 0) continue;
                int type = columnType(index);
                if (type == 1)
                {
                    string[] values = table.GetStringColumn(index);
                    for (int row = 0; row < values.Length; row++)
                    {
                        // Only text keys are normalized; case and spacing options have no effect
                        // on number or date keys.
                        if (values[row] != null) cells[row, k] = NormalizeKey(values[row], ignoreCase, ignoreSpaces);
                    }
                }
                else if (type == 2)
                {
                    double?[] values = table.GetDoubleColumn(index);
                    for (int row = 0; row < values.Length; row++)
                    {
                        if (values[row].HasValue) cells[row, k] = values[row].ToString();
                    }
                }
                else if (type == 3)
                {
                    DateTime?[] values = table.GetDateColumn(index);
                    for (int row = 0; row < values.Length; row++)
                    {
                        if (values[row].HasValue) cells[row, k] = values[row].ToString();
                    }
                }
            }

            var keys = new string[rowCount];
            for (int row = 0; row < rowCount; row++)
            {
                var builder = new StringBuilder();
                for (int k = 0; k < keyColumns.Count; k++)
                {
                    builder.Append(KeySeparator);
                    builder.Append(cells[row, k]);
                }
                keys[row] = builder.ToString();
            }
            return keys;
        }

        /// <summary>
        /// For example, with both options on, " New York" becomes "newyork". ToLower uses the
        /// current culture. Whitespace is removed anywhere in the string, not just at the ends.
        /// </summary>
        private static string NormalizeKey(string value, bool ignoreCase, bool ignoreSpaces)
        {
            if (ignoreCase) value = value.ToLower();
            if (ignoreSpaces)
            {
                var builder = new StringBuilder(value.Length);
                for (int i = 0; i < value.Length; i++)
                {
                    if (!char.IsWhiteSpace(value, i)) builder.Append(value[i]);
                }
                value = builder.ToString();
            }
            return value;
        }

        /// <summary>
        /// Copies the first count values into a new array of length size; the extra slots keep the
        /// default (null for the nullable column types) for rows that are filled later.
        /// </summary>
        private static T[] CopyToSize<T>(T[] values, int count, int size)
        {
            var copy = new T[size];
            for (int i = 0; i < count; i++)
            {
                copy[i] = values[i];
            }
            return copy;
        }

        /// <summary>
        /// Writes rows from start onward in the same ascending group order MergeValues uses, so
        /// each appended key lines up with its aggregated values.
        /// </summary>
        private static void FillUnmatchedKeys<T>(T[] target, T[] source, int start, SortedList<int, List<int>> unmatched)
        {
            int position = start;
            foreach (KeyValuePair<int, List<int>> group in unmatched)
            {
                target[position] = source[group.Value[0]];
                position++;
            }
        }

        /// <summary>
        /// Builds one result value per own row from the own value and its matched lookup values,
        /// then, when useLookup is set, one value per unmatched group with no own value. The
        /// isGroup flag passed to combine is false for own rows and true for appended groups. When
        /// useLookup is false, own rows see an empty value list and appended rows stay default.
        /// </summary>
        private static TResult[] MergeValues<TValue, TResult>(int size, int rowCount, TValue[] own, TValue[] other, SortedList<int, List<int>> matches, SortedList<int, List<int>> unmatched, bool useLookup, Func<TValue, List<TValue>, bool, TResult> combine)
        {
            var merged = new TResult[size];
            int position = 0;
            for (int row = 0; row < rowCount; row++)
            {
                var values = new List<TValue>();
                if (useLookup && matches.TryGetValue(row, out List<int> rows))
                {
                    foreach (int lookupRow in rows) values.Add(other[lookupRow]);
                }
                // A missing own column gives default(TValue), which is null for the string and
                // nullable types used here.
                merged[position] = combine(own != null ? own[row] : default(TValue), values, false);
                position++;
            }
            if (useLookup)
            {
                foreach (KeyValuePair<int, List<int>> group in unmatched)
                {
                    var values = new List<TValue>();
                    foreach (int lookupRow in group.Value) values.Add(other[lookupRow]);
                    merged[position] = combine(default(TValue), values, true);
                    position++;
                }
            }
            return merged;
        }

        /// <summary>
        /// Returns a new list with start at position 0 followed by values, so the own value is
        /// always considered first.
        /// </summary>
        private static List<T> WithStart<T>(T start, List<T> values)
        {
            var all = new List<T>(values.Count + 1) { start };
            all.AddRange(values);
            return all;
        }

        private static bool IsTextCombine(AggregateType type)
        {
            return type == AggregateType.Concatenate || type == AggregateType.First || type == AggregateType.Last || type == AggregateType.Shortest || type == AggregateType.Longest;
        }

        private static bool IsDateCombine(AggregateType type)
        {
            return type == AggregateType.First || type == AggregateType.Last || type == AggregateType.Earliest || type == AggregateType.Latest;
        }

        private static bool IsCount(AggregateType type)
        {
            return type == AggregateType.Count || type == AggregateType.CountValues || type == AggregateType.CountDistinct;
        }

        /// <summary>
        /// Concatenate joins distinct non-empty values with commas, own value first. For example,
        /// own "a" with lookup ["b","a",""] gives "a,b". First and Last take the first or last
        /// non-empty value, and every mode returns null when nothing qualifies.
        /// </summary>
        private static string CombineText(AggregateType type, string start, List<string> values, bool skipEmpty)
        {
            List<string> all = WithStart(start, values);
            if (type == AggregateType.Concatenate)
            {
                var parts = new List<string>();
                foreach (string value in all)
                {
                    if (!string.IsNullOrEmpty(value) && !parts.Contains(value)) parts.Add(value);
                }
                return parts.Count > 0 ? string.Join(",", parts) : null;
            }
            if (type == AggregateType.First)
            {
                foreach (string value in all)
                {
                    if (!string.IsNullOrEmpty(value)) return value;
                }
                return null;
            }
            if (type == AggregateType.Last)
            {
                string last = null;
                foreach (string value in all)
                {
                    if (!string.IsNullOrEmpty(value)) last = value;
                }
                return last;
            }
            if (type == AggregateType.Shortest || type == AggregateType.Longest)
            {
                string best = null;
                foreach (string value in all)
                {
                    // Without skipEmpty only null is skipped, so an empty own value can win
                    // Shortest with length 0. On equal lengths the earlier value is kept.
                    if (skipEmpty ? string.IsNullOrEmpty(value) : value == null) continue;
                    if (best == null) best = value;
                    else if (type == AggregateType.Shortest && value.Length < best.Length) best = value;
                    else if (type == AggregateType.Longest && value.Length > best.Length) best = value;
                }
                return best;
            }
            return null;
        }

        /// <summary>
        /// Counts the own value together with the lookup values, so Count and CountValues give the
        /// same result. For example, own "x" with ["x", null, "y"] gives 3, or 2 for CountDistinct.
        /// Returned as double? so it fits a numeric column.
        /// </summary>
        private static double? CountText(AggregateType type, string start, List<string> values, bool skipEmpty)
        {
            var distinct = new List<string>();
            int count = 0;
            foreach (string value in WithStart(start, values))
            {
                if (skipEmpty ? string.IsNullOrEmpty(value) : value == null) continue;
                count++;
                if (!distinct.Contains(value)) distinct.Add(value);
            }
            return type == AggregateType.CountDistinct ? distinct.Count : count;
        }

        /// <summary>
        /// Collects the non-null values, own value included, in ascending order for the median and
        /// quartile modes.
        /// </summary>
        private static List<double> SortedValues(double? start, List<double?> values)
        {
            var sorted = new List<double>();
            if (start.HasValue) sorted.Add(start.Value);
            foreach (double? value in values)
            {
                if (value.HasValue) sorted.Add(value.Value);
            }
            sorted.Sort();
            return sorted;
        }

        private static double? CombineNumbers(AggregateType type, double? start, List<double?> values, bool isGroup)
        {
            // Null lookup values are read as 0 and skipped. For example, own 0 with [null, 0, 4,
            // 5] gives 4. When nothing is non-zero, the own value is returned as it is, even if it
            // is 0 or null.
            if (type == AggregateType.FirstNonZero)
            {
                if (start.HasValue && start.Value != 0d) return start;
                foreach (double? value in values)
                {
                    double number = value.GetValueOrDefault();
                    if (number != 0d) return number;
                }
                return start;
            }
            if (type == AggregateType.LastNonZero)
            {
                // Unlike FirstNonZero, an own 0 with no non-zero lookup value gives null.
                double? last = start.HasValue && start.Value != 0d ? start : null;
                foreach (double? value in values)
                {
                    double number = value.GetValueOrDefault();
                    if (number != 0d) last = number;
                }
                return last;
            }
            if (type == AggregateType.FirstValue)
            {
                // Only appended groups take their first lookup value, even a null one; own rows
                // get isGroup false and keep their own value.
                if (isGroup && values.Count > 0) return values[0];
                return start;
            }
            if (type == AggregateType.LastValue)
            {
                // The last lookup value wins even when it is null; for example, own 3 with [5,
                // null] gives null. The own value is returned only when there are no lookup
                // values.
                double? last = start;
                foreach (double? value in values) last = value;
                return last;
            }
            // Nulls are ignored and the own value counts as one entry. For example, own 2 with [4,
            // null, 6] gives a sum of 12 over 3 values, so the average is 4. All-null input gives
            // null.
            if (type == AggregateType.Sum || type == AggregateType.Average)
            {
                double? sum = start;
                int count = start.HasValue ? 1 : 0;
                foreach (double? value in values)
                {
                    if (!value.HasValue) continue;
                    sum = sum.HasValue ? sum + value : value;
                    count++;
                }
                if (type == AggregateType.Sum) return sum;
                return count > 0 ? sum / count : null;
            }
            if (type == AggregateType.Median)
            {
                List<double> sorted = SortedValues(start, values);
                if (sorted.Count > 1)
                {
                    // For an even count, the median averages the two middle values; for example,
                    // [1,3,4,8] uses indexes 1 and 2 and gives 3.5.
                    if (sorted.Count % 2 == 0)
                    {
                        int index = sorted.Count / 2 - 1;
                        return (sorted[index] + sorted[index + 1]) / 2d;
                    }
                    return sorted[sorted.Count / 2];
                }
                if (sorted.Count == 1) return sorted[0];
                return null;
            }
            if (type == AggregateType.LowerQuartile)
            {
                List<double> sorted = SortedValues(start, values);
                if (sorted.Count > 2)
                {
                    // Interpolates at 1-based position (n+2)/4. For [1,2,3,4,5], index 0 and
                    // fraction 3/4 give 1 + 0.75 × 1 = 1.75. With two values or fewer, the
                    // smallest value is returned.
                    int index = (sorted.Count + 2) / 4 - 1;
                    double step = sorted[index + 1] - sorted[index];
                    double fraction = Convert.ToDouble((sorted.Count + 2) % 4) / 4d;
                    return sorted[index] + fraction * step;
                }
                if (sorted.Count > 0) return sorted[0];
                return null;
            }
            if (type == AggregateType.UpperQuartile)
            {
                List<double> sorted = SortedValues(start, values);
                if (sorted.Count > 2)
                {
                    // Interpolates at 1-based position (3n+2)/4. For [1,2,3,4,5], index 3 and
                    // fraction 1/4 give 4.25. With exactly two values, the larger one is returned.
                    int index = (3 * sorted.Count + 2) / 4 - 1;
                    double step = sorted[index + 1] - sorted[index];
                    double fraction = Convert.ToDouble((3 * sorted.Count + 2) % 4) / 4d;
                    return sorted[index] + fraction * step;
                }
                if (sorted.Count > 1) return sorted[1];
                if (sorted.Count > 0) return sorted[0];
                return null;
            }
            if (type == AggregateType.Minimum || type == AggregateType.Maximum)
            {
                double? best = start;
                foreach (double? value in values)
                {
                    if (!value.HasValue) continue;
                    if (!best.HasValue) best = value;
                    else if (type == AggregateType.Minimum && value.Value < best.Value) best = value;
                    else if (type == AggregateType.Maximum && value.Value > best.Value) best = value;
                }
                return best;
            }
            // Counts the own value and every non-null lookup value; zeros are counted too.
            if (type == AggregateType.Count || type == AggregateType.CountValues)
            {
                int count = start.HasValue ? 1 : 0;
                foreach (double? value in values)
                {
                    if (value.HasValue) count++;
                }
                return count;
            }
            if (type == AggregateType.CountDistinct)
            {
                // List.Contains compares nullable doubles by value, so repeated numbers count
                // once.
                var distinct = new List<double?>();
                foreach (double? value in WithStart(start, values))
                {
                    if (value.HasValue && !distinct.Contains(value)) distinct.Add(value);
                }
                return distinct.Count;
            }
            return null;
        }

        /// <summary>
        /// First keeps the own date when present. Otherwise it returns the first lookup value,
        /// which may be null unless skipEmpty is set. Last, Earliest and Latest ignore null lookup
        /// values and fall back to the own date.
        /// </summary>
        private static DateTime? CombineDates(AggregateType type, DateTime? start, List<DateTime?> values, bool skipEmpty)
        {
            if (type == AggregateType.First)
            {
                if (start.HasValue) return start;
                foreach (DateTime? value in values)
                {
                    if (!skipEmpty || value.HasValue) return value;
                }
                return null;
            }
            if (type == AggregateType.Last)
            {
                DateTime? last = start;
                foreach (DateTime? value in values)
                {
                    if (value.HasValue) last = value;
                }
                return last;
            }
            if (type == AggregateType.Earliest || type == AggregateType.Latest)
            {
                DateTime? best = start;
                foreach (DateTime? value in values)
                {
                    if (!value.HasValue) continue;
                    if (!best.HasValue) best = value;
                    else if (type == AggregateType.Earliest && value.Value < best.Value) best = value;
                    else if (type == AggregateType.Latest && value.Value > best.Value) best = value;
                }
                return best;
            }
            return null;
        }

        /// <summary>
        /// Works like CountText for dates: null is the only missing value, and CountDistinct counts
        /// each distinct date once.
        /// </summary>
        private static double? CountDates(AggregateType type, DateTime? start, List<DateTime?> values)
        {
            var distinct = new List<DateTime?>();
            int count = 0;
            foreach (DateTime? value in WithStart(start, values))
            {
                if (!value.HasValue) continue;
                count++;
                if (!distinct.Contains(value)) distinct.Add(value);
            }
            return type == AggregateType.CountDistinct ? distinct.Count : count;
        }
    }
}
