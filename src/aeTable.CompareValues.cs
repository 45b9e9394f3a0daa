/*
 * Adds a column to this table by pairing each of its rows with a row of a second table and
 * comparing one value taken from each side. When no key columns are named, rows pair by position.
 * Otherwise both tables build a composite text key per row from the named key columns, and text
 * keys can be lowercased and stripped of whitespace; each row of this table then uses the
 * lowest-index matching row of the other table. The operation string selects one of two kinds of
 * comparison. The numeric kind is a difference, relative change, percentage or ratio; the date
 * kind is a difference floored to whole seconds, minutes, hours or days. The per-row results go to
 * addColumn under the output name; null is returned on success and an aeCore.g message string
 * otherwise.
 */
using System;
using System.Collections.Generic;
namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// AekjkZ is the table compared against and Aex5yV2x the key column names looked up in both
        /// tables. Ae4x5y5xW lowercases text keys and AeX0qvQ removes their whitespace. Ae9jzgy and
        /// AeJKYB name the value columns in this table and the other, AeJ8g4x3x names the new
        /// column and Aej7bV8y selects the operation. Changes made by Aej1wqy and AeXZBk in the
        /// early steps stay in place even when a later check returns an error.
        /// </summary>
        public string Ae8qGb0j(aeTable AekjkZ, List<string> Aex5yV2x, bool Ae4x5y5xW, bool AeX0qvQ, string Ae9jzgy, string AeJKYB, string AeJ8g4x3x, string Aej7bV8y)
        {
            Dictionary<string, int> columnByName = new Dictionary<string, int>();
            // rowsByKey groups this table's row indexes under their composite key, each list in
            // ascending row order.
            Dictionary<string, List<int>> rowsByKey = new Dictionary<string, List<int>>();
            // matchedRows maps a row of this table to the other-table rows sharing its key; a row
            // missing from it gets a null result in every operation.
            SortedList<int, List<int>> matchedRows = new SortedList<int, List<int>>();
            if (Ae2xw3gb == 0 && Aejk8zw.Count == 1 && Aejk8zw[0] == string.Empty)
                Ae5x9j0jz(0);
            // Each key name that no column of this table carries is passed to Aej1wqy; the second
            // lookup further down returns g[890] if the name is still absent after that call.
            for (int keyIndex = 0; keyIndex < Aex5yV2x.Count; keyIndex++)
            {
                int keyColumn = -1;
                foreach (int column in Aejk8zw.Keys)
                {
                    if (Aex5yV2x[keyIndex].Equals(Aejk8zw[column]))
                    {
                        keyColumn = column;
                        break;
                    }
                }
                if (keyColumn < 0)
                    Aej1wqy(Aex5yV2x[keyIndex]);
            }
            // Maps each column name to an index; when names repeat, the first column met in Keys
            // order wins, and only that column is considered for retyping below.
            foreach (int column in Aejk8zw.Keys)
            {
                string columnName = Aejk8zw[column];
                if (!columnByName.ContainsKey(columnName))
                    columnByName.Add(columnName, column);
            }
            Dictionary<int, string> otherColumns = AekjkZ.Aejk8zw;
            // Walks the other table's columns by name so that a column present in both tables can
            // take its storage type from the other side.
            foreach (int otherColumn in otherColumns.Keys)
            {
                string otherName = otherColumns[otherColumn];
                if (columnByName.ContainsKey(otherName))
                {
                    int columnType = Ae3xzj4x[columnByName[otherName]];
                    int otherType = AekjkZ.Aej5wg1b(otherColumn);
                    // Only a column of this table still at type 0 is changed: AeXZBk receives an
                    // all-null array sized to this table's row count. The array type follows the
                    // other column: 1 text, 2 number, 3 date, the same codes that select the
                    // storage dictionaries read below. Columns already typed keep their type even
                    // when the other side differs.
                    if (columnType == 0)
                    {
                        if (otherType == 1)
                            AeXZBk(columnByName[otherName], new string[Ae2xw3gb]);
                        else if (otherType == 2)
                            AeXZBk(columnByName[otherName], new double?[Ae2xw3gb]);
                        else if (otherType == 3)
                            AeXZBk(columnByName[otherName], new DateTime?[Ae2xw3gb]);
                    }
                }
            }
            // Without keys, rows pair by position up to the shorter table: with 5 rows here and 3
            // there, rows 0 to 2 match the same index and rows 3 and 4 have no match, so their
            // results stay null.
            if (Aex5yV2x.Count == 0)
            {
                int rowCount = Ae2xw3gb;
                if (AekjkZ.Ae2xw3gb < rowCount)
                    rowCount = AekjkZ.Ae2xw3gb;
                for (int row = 0; row < rowCount; row++)
                {
                    List<int> matches = new List<int>();
                    matches.Add(row);
                    matchedRows.Add(row, matches);
                }
            }
            else
            {
                // keyValues keeps one normalized text per row and key part; a part left null,
                // because the cell is null or the column has no stored array, contributes nothing
                // to the composite key.
                int keyCount = Aex5yV2x.Count;
                string[,] keyValues = new string[Ae2xw3gb, keyCount];
                for (int keyIndex = 0; keyIndex < keyCount; keyIndex++)
                {
                    int keyColumn = -1;
                    foreach (int column in Aejk8zw.Keys)
                    {
                        if (Aex5yV2x[keyIndex].Equals(Aejk8zw[column]))
                        {
                            keyColumn = column;
                            break;
                        }
                    }
                    // Reached only when Aej1wqy did not make the key name present in this table.
                    if (keyColumn < 0)
                        return aeCore.g[890];
                    int keyType = Ae3xzj4x[keyColumn];
                    if (keyType == 1)
                    {
                        string[] texts;
                        if (Aex1xZK.TryGetValue(keyColumn, out texts))
                        {
                            for (int row = 0; row < texts.Length; row++)
                            {
                                string text = texts[row];
                                if (text is not null)
                                {
                                    // ToLower follows the current culture, and both text
                                    // normalizations touch only text keys. Number and date keys
                                    // are compared through their default ToString form, so a text
                                    // key on one side matches a number on the other only if the
                                    // texts are equal.
                                    if (Ae4x5y5xW)
                                        text = text.ToLower();
                                    if (AeX0qvQ)
                                    {
                                        System.Text.StringBuilder stripped = new System.Text.StringBuilder(text.Length);
                                        for (int position = 0; position < text.Length; position++)
                                            if (!char.IsWhiteSpace(text, position))
                                                stripped.Append(text[position]);
                                        text = stripped.ToString();
                                    }
                                    keyValues[row, keyIndex] = text;
                                }
                            }
                        }
                    }
                    else if (keyType == 2)
                    {
                        // If the storage dictionary holds no array for this column, the key part
                        // stays null for every row.
                        double?[] numbers;
                        if (AeJ6bzg.TryGetValue(keyColumn, out numbers))
                        {
                            for (int row = 0; row < numbers.Length; row++)
                                if (numbers[row].HasValue)
                                    keyValues[row, keyIndex] = numbers[row].ToString();
                        }
                    }
                    else if (keyType == 3)
                    {
                        DateTime?[] dates;
                        if (Ae6xj8wV.TryGetValue(keyColumn, out dates))
                        {
                            for (int row = 0; row < dates.Length; row++)
                                if (dates[row].HasValue)
                                    keyValues[row, keyIndex] = dates[row].ToString();
                        }
                    }
                }
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    System.Text.StringBuilder keyBuilder = new System.Text.StringBuilder();
                    // Every part is preceded by the separator, so with S standing for it, values a
                    // and null give SaS and keep the part count visible. A null part and an empty
                    // text give the same key.
                    string separator = "ᴁ";
                    for (int keyIndex = 0; keyIndex < keyCount; keyIndex++)
                    {
                        keyBuilder.Append(separator);
                        keyBuilder.Append(keyValues[row, keyIndex]);
                    }
                    string rowKey = keyBuilder.ToString();
                    // The two branches are equivalent: an existing key's list gets the row
                    // appended, and a new key gets a list holding just this row.
                    if (rowsByKey.ContainsKey(rowKey))
                    {
                        List<int> rows = rowsByKey[rowKey];
                        rows.Add(row);
                        rowsByKey[rowKey] = rows;
                    }
                    else
                    {
                        List<int> rows = new List<int>();
                        rows.Add(row);
                        rowsByKey.Add(rowKey, rows);
                    }
                }
                // The other table's keys are built the same way, reading its columns through
                // Aej5wg1b for the type and AeJ3g5zZ, AeJx7qJ or AeJWGY for the values.
                int otherRowCount = AekjkZ.Ae2xw3gb;
                int otherKeyCount = Aex5yV2x.Count;
                string[,] otherKeyValues = new string[otherRowCount, otherKeyCount];
                for (int keyIndex = 0; keyIndex < otherKeyCount; keyIndex++)
                {
                    int otherKeyColumn = -1;
                    foreach (int column in otherColumns.Keys)
                    {
                        if (Aex5yV2x[keyIndex].Equals(otherColumns[column]))
                        {
                            otherKeyColumn = column;
                            break;
                        }
                    }
                    // A key name the other table lacks leaves type 0 and no error, so that part is
                    // empty for every other row; only rows here whose part is also null or empty
                    // can still match.
                    int otherKeyType = 0;
                    if (otherKeyColumn >= 0)
                        otherKeyType = AekjkZ.Aej5wg1b(otherKeyColumn);
                    if (otherKeyType == 1)
                    {
                        string[] texts = AekjkZ.AeJ3g5zZ(otherKeyColumn);
                        for (int row = 0; row < texts.Length; row++)
                        {
                            string text = texts[row];
                            if (text is not null)
                            {
                                if (Ae4x5y5xW)
                                    text = text.ToLower();
                                if (AeX0qvQ)
                                {
                                    System.Text.StringBuilder stripped = new System.Text.StringBuilder(text.Length);
                                    for (int position = 0; position < text.Length; position++)
                                        if (!char.IsWhiteSpace(text, position))
                                            stripped.Append(text[position]);
                                    text = stripped.ToString();
                                }
                                otherKeyValues[row, keyIndex] = text;
                            }
                        }
                    }
                    else if (otherKeyType == 2)
                    {
                        double?[] numbers = AekjkZ.AeJx7qJ(otherKeyColumn);
                        for (int row = 0; row < numbers.Length; row++)
                            if (numbers[row].HasValue)
                                otherKeyValues[row, keyIndex] = numbers[row].ToString();
                    }
                    else if (otherKeyType == 3)
                    {
                        DateTime?[] dates = AekjkZ.AeJWGY(otherKeyColumn);
                        for (int row = 0; row < dates.Length; row++)
                            if (dates[row].HasValue)
                                otherKeyValues[row, keyIndex] = dates[row].ToString();
                    }
                }
                // Other rows are visited in ascending order, so every matches list is ascending
                // and matches[0] used below is the lowest-index other row with the same key.
                for (int otherRow = 0; otherRow < otherRowCount; otherRow++)
                {
                    System.Text.StringBuilder keyBuilder = new System.Text.StringBuilder();
                    string separator = "ᴁ";
                    for (int keyIndex = 0; keyIndex < otherKeyCount; keyIndex++)
                    {
                        keyBuilder.Append(separator);
                        keyBuilder.Append(otherKeyValues[otherRow, keyIndex]);
                    }
                    string rowKey = keyBuilder.ToString();
                    if (rowsByKey.ContainsKey(rowKey))
                    {
                        // One other row pairs with every row of this table sharing its key, so
                        // duplicate keys here all see the same other row.
                        foreach (int row in rowsByKey[rowKey])
                        {
                            if (matchedRows.ContainsKey(row))
                            {
                                List<int> matches = matchedRows[row];
                                matches.Add(otherRow);
                                matchedRows[row] = matches;
                            }
                            else
                            {
                                List<int> matches = new List<int>();
                                matches.Add(otherRow);
                                matchedRows.Add(row, matches);
                            }
                        }
                    }
                }
            }
            // This scan indexes Aejk8zw by position 0 to Count-1, so it relies on column keys
            // running contiguously from zero. The == test compares names ordinally and
            // case-sensitively.
            int valueColumn = -1;
            for (int column = 0; column < Aejk8zw.Count; column++)
            {
                if (Aejk8zw[column] == Ae9jzgy)
                {
                    valueColumn = column;
                    break;
                }
            }
            // g[896] reports that the value column is missing from this table, and g[897] below
            // reports the same for the other table.
            if (valueColumn == -1)
                return aeCore.g[896];
            int otherValueColumn = -1;
            for (int column = 0; column < AekjkZ.Aejk8zw.Count; column++)
            {
                if (AekjkZ.Aejk8zw[column] == AeJKYB)
                {
                    otherValueColumn = column;
                    break;
                }
            }
            if (otherValueColumn == -1)
                return aeCore.g[897];
            // The four numeric operations are chosen by whole-string, case-insensitive equality
            // with g[883] to g[886]. Each requires both value columns to be type 2, returning
            // g[898] when this table's column is not and g[899] when the other table's is not.
            if (Aej7bV8y.Equals(aeCore.g[883], StringComparison.OrdinalIgnoreCase))
            {
                if (!(Ae3xzj4x[valueColumn] == 2))
                    return aeCore.g[898];
                if (!(AekjkZ.Aej5wg1b(otherValueColumn) == 2))
                    return aeCore.g[899];
                double?[] values = AeJ6bzg[valueColumn];
                double?[] otherValues = AekjkZ.AeJx7qJ(otherValueColumn);
                double?[] results = new double?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    double? result = null;
                    double? value = values[row];
                    // This is the only operation that treats a missing value on either side as 0:
                    // values 7 and null give 7, and null and 4 give -4. A row with no matched
                    // other row still yields null.
                    if (!value.HasValue)
                        value = 0.0;
                    if (matchedRows.ContainsKey(row))
                    {
                        List<int> matches = matchedRows[row];
                        if (matches.Count > 0)
                        {
                            // Only the first matched other row takes part; later duplicates in the
                            // other table are ignored.
                            double? otherValue = otherValues[matches[0]];
                            if (!otherValue.HasValue)
                                otherValue = 0.0;
                            result = value - otherValue;
                        }
                    }
                    results[row] = result;
                }
                addColumn(results, AeJ8g4x3x);
                return null;
            }
            // Relative change (v - o) / o: 30 against 20 gives 0.5. A null on either side or an
            // other value of exactly 0 leaves the result null instead of dividing by zero.
            if (Aej7bV8y.Equals(aeCore.g[886], StringComparison.OrdinalIgnoreCase))
            {
                if (!(Ae3xzj4x[valueColumn] == 2))
                    return aeCore.g[898];
                if (!(AekjkZ.Aej5wg1b(otherValueColumn) == 2))
                    return aeCore.g[899];
                double?[] values = AeJ6bzg[valueColumn];
                double?[] otherValues = AekjkZ.AeJx7qJ(otherValueColumn);
                double?[] results = new double?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    double? result = null;
                    double? value = values[row];
                    if (value.HasValue)
                    {
                        if (matchedRows.ContainsKey(row))
                        {
                            List<int> matches = matchedRows[row];
                            if (matches.Count > 0)
                            {
                                double? otherValue = otherValues[matches[0]];
                                if (otherValue.HasValue)
                                {
                                    // Only exact zero is excluded; a tiny nonzero other value
                                    // still divides and can give a very large result.
                                    if (otherValue.Value != 0.0)
                                        result = (value - otherValue) / otherValue;
                                }
                            }
                        }
                    }
                    results[row] = result;
                }
                addColumn(results, AeJ8g4x3x);
                return null;
            }
            // Percentage 100 * v / o: 30 against 20 gives 150, with the same null and zero rules
            // as the relative change.
            if (Aej7bV8y.Equals(aeCore.g[885], StringComparison.OrdinalIgnoreCase))
            {
                if (!(Ae3xzj4x[valueColumn] == 2))
                    return aeCore.g[898];
                if (!(AekjkZ.Aej5wg1b(otherValueColumn) == 2))
                    return aeCore.g[899];
                double?[] values = AeJ6bzg[valueColumn];
                double?[] otherValues = AekjkZ.AeJx7qJ(otherValueColumn);
                double?[] results = new double?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    double? result = null;
                    double? value = values[row];
                    if (value.HasValue)
                    {
                        if (matchedRows.ContainsKey(row))
                        {
                            List<int> matches = matchedRows[row];
                            if (matches.Count > 0)
                            {
                                double? otherValue = otherValues[matches[0]];
                                if (otherValue.HasValue)
                                {
                                    if (otherValue.Value != 0.0)
                                        result = 100.0 * value / otherValue;
                                }
                            }
                        }
                    }
                    results[row] = result;
                }
                addColumn(results, AeJ8g4x3x);
                return null;
            }
            // Plain ratio v / o: 30 against 20 gives 1.5, again null when either side is null or
            // the other value is 0.
            if (Aej7bV8y.Equals(aeCore.g[884], StringComparison.OrdinalIgnoreCase))
            {
                if (!(Ae3xzj4x[valueColumn] == 2))
                    return aeCore.g[898];
                if (!(AekjkZ.Aej5wg1b(otherValueColumn) == 2))
                    return aeCore.g[899];
                double?[] values = AeJ6bzg[valueColumn];
                double?[] otherValues = AekjkZ.AeJx7qJ(otherValueColumn);
                double?[] results = new double?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    double? result = null;
                    double? value = values[row];
                    if (value.HasValue)
                    {
                        if (matchedRows.ContainsKey(row))
                        {
                            List<int> matches = matchedRows[row];
                            if (matches.Count > 0)
                            {
                                double? otherValue = otherValues[matches[0]];
                                if (otherValue.HasValue)
                                {
                                    if (otherValue.Value != 0.0)
                                        result = value / otherValue;
                                }
                            }
                        }
                    }
                    results[row] = result;
                }
                addColumn(results, AeJ8g4x3x);
                return null;
            }
            // Date operations use Contains, which is ordinal and case-sensitive unlike the
            // equality checks above. They are tried in the order seconds, minutes, hours, days, so
            // a string holding more than one token takes the first. Both columns must be type 3,
            // else g[900] for this table or g[901] for the other.
            if (Aej7bV8y.Contains(aeCore.g[892]))
            {
                if (!(Ae3xzj4x[valueColumn] == 3))
                    return aeCore.g[900];
                if (!(AekjkZ.Aej5wg1b(otherValueColumn) == 3))
                    return aeCore.g[901];
                DateTime?[] dates = Ae6xj8wV[valueColumn];
                DateTime?[] otherDates = AekjkZ.AeJWGY(otherValueColumn);
                double?[] results = new double?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    double? result = null;
                    DateTime? date = dates[row];
                    if (date.HasValue)
                    {
                        if (matchedRows.ContainsKey(row))
                        {
                            List<int> matches = matchedRows[row];
                            if (matches.Count > 0)
                            {
                                DateTime? otherDate = otherDates[matches[0]];
                                if (otherDate.HasValue)
                                {
                                    // Math.Floor rounds toward negative infinity: a difference of
                                    // 90.5 seconds gives 90, and one of -0.5 seconds gives -1.
                                    result = Math.Floor((date.Value - otherDate.Value).TotalSeconds);
                                }
                            }
                        }
                    }
                    results[row] = result;
                }
                addColumn(results, AeJ8g4x3x);
                return null;
            }
            if (Aej7bV8y.Contains(aeCore.g[893]))
            {
                if (!(Ae3xzj4x[valueColumn] == 3))
                    return aeCore.g[900];
                if (!(AekjkZ.Aej5wg1b(otherValueColumn) == 3))
                    return aeCore.g[901];
                DateTime?[] dates = Ae6xj8wV[valueColumn];
                DateTime?[] otherDates = AekjkZ.AeJWGY(otherValueColumn);
                double?[] results = new double?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    double? result = null;
                    DateTime? date = dates[row];
                    if (date.HasValue)
                    {
                        if (matchedRows.ContainsKey(row))
                        {
                            List<int> matches = matchedRows[row];
                            if (matches.Count > 0)
                            {
                                DateTime? otherDate = otherDates[matches[0]];
                                if (otherDate.HasValue)
                                {
                                    // A date 2.5 minutes after its match gives 2, and one 2.5
                                    // minutes before gives -3.
                                    result = Math.Floor((date.Value - otherDate.Value).TotalMinutes);
                                }
                            }
                        }
                    }
                    results[row] = result;
                }
                addColumn(results, AeJ8g4x3x);
                return null;
            }
            if (Aej7bV8y.Contains(aeCore.g[894]))
            {
                if (!(Ae3xzj4x[valueColumn] == 3))
                    return aeCore.g[900];
                if (!(AekjkZ.Aej5wg1b(otherValueColumn) == 3))
                    return aeCore.g[901];
                DateTime?[] dates = Ae6xj8wV[valueColumn];
                DateTime?[] otherDates = AekjkZ.AeJWGY(otherValueColumn);
                double?[] results = new double?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    double? result = null;
                    DateTime? date = dates[row];
                    if (date.HasValue)
                    {
                        if (matchedRows.ContainsKey(row))
                        {
                            List<int> matches = matchedRows[row];
                            if (matches.Count > 0)
                            {
                                DateTime? otherDate = otherDates[matches[0]];
                                if (otherDate.HasValue)
                                {
                                    // A difference of 18 hours 40 minutes gives 18; the same gap
                                    // the other way round gives -19.
                                    result = Math.Floor((date.Value - otherDate.Value).TotalHours);
                                }
                            }
                        }
                    }
                    results[row] = result;
                }
                addColumn(results, AeJ8g4x3x);
                return null;
            }
            if (Aej7bV8y.Contains(aeCore.g[895]))
            {
                if (!(Ae3xzj4x[valueColumn] == 3))
                    return aeCore.g[900];
                if (!(AekjkZ.Aej5wg1b(otherValueColumn) == 3))
                    return aeCore.g[901];
                DateTime?[] dates = Ae6xj8wV[valueColumn];
                DateTime?[] otherDates = AekjkZ.AeJWGY(otherValueColumn);
                double?[] results = new double?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    double? result = null;
                    DateTime? date = dates[row];
                    if (date.HasValue)
                    {
                        if (matchedRows.ContainsKey(row))
                        {
                            List<int> matches = matchedRows[row];
                            if (matches.Count > 0)
                            {
                                DateTime? otherDate = otherDates[matches[0]];
                                if (otherDate.HasValue)
                                {
                                    // Noon on one day minus 18:00 the day before is 0.75 days,
                                    // floored to 0; swapping the two dates gives -1.
                                    result = Math.Floor((date.Value - otherDate.Value).TotalDays);
                                }
                            }
                        }
                    }
                    results[row] = result;
                }
                addColumn(results, AeJ8g4x3x);
                return null;
            }
            // No operation matched, so no column is added and g[902] is returned.
            return aeCore.g[902];
        }
    }
}
