using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PririTia
{
    /// <summary>
    /// The readable names under which the connector parts use the list-column table Ae9xXjV
    /// (as ResultTable, SeriesData, aeObject and AeSEVectorClass), and the few table operations
    /// only those parts call.
    /// </summary>
    internal static class Ae9xXjVNames
    {
        extension(Ae9xXjV t)
        {
            internal Dictionary<int, string> Headers => t.Aejk8zw;
            internal Dictionary<int, string> ColumnNames => t.Aejk8zw;
            internal Dictionary<int, string> colnames => t.Aejk8zw;
            internal Dictionary<int, int> ColumnTypes => t.Ae3xzj4x;
            internal Dictionary<int, int> ColumnModes => t.Ae3xzj4x;
            internal Dictionary<int, List<string>> TextColumns => t.Ae2xv3gY;
            internal Dictionary<int, List<double?>> NumberColumns => t.Ae3j2wzj;
            internal Dictionary<int, List<DateTime?>> DateColumns => t.AexV5wV;
            internal Dictionary<int, List<DateTime?>> ObjectColumns => t.AexV5wV;
            internal int RowCount => t.Ae2xw3gb;
            internal int Length => t.Ae2xw3gb;
            internal string Status { get => t.Ae3kv6kx; set => t.Ae3kv6kx = value; }

            internal int GetColumnType(int column) => t.Aej5wg1b(column);
            internal string GetColumnName(int column) => t.Aexyjg(column);
            internal List<string> GetTextColumn(int column) => t.AeJ3g5zZ(column);
            internal List<double?> GetNumberColumn(int column) => t.AeJx7qJ(column);
            internal List<double?> GetRatioColumn(int column) => t.AeQG4bZ(column);
            internal string[] GetTextValues(int column, List<int> rows) => t.AeQKvY(column, rows);
            internal double?[] GetNumberValues(int column, List<int> rows) => t.Ae9q4z2k4q(column, rows);
            internal double?[] GetRatioValues(int column, List<int> rows) => t.AeYgv(column, rows);
            internal void AddEmptyColumn(string name) => t.Aej1wqy(name);
            internal void Append(Ae9xXjV rows) => t.AeQ8yK1q(rows);
            internal void AeAddRows(Ae9xXjV rows) => t.AeQ8yK1q(rows);
            internal void MakePeriodQueryQueryColumns(Ae9xXjV rows) => t.AeQ8yK1q(rows);
            internal void InsertColumn(int position, List<string> values, string name) => t.Aex6qvy(position, values, name);
            internal void AeInsertColumnToBack(int position, List<string> values, string name) => t.Aex6qvy(position, values, name);
            internal void MakeExtendedColumns(Ae9xXjV rows, List<string> keys, string label) => t.AeX1zyg(rows, keys, label);

            /// <summary>The index of the first column of that name; -1 when there is none.</summary>
            internal int AeGetColumnIndex(string name)
            {
                foreach (KeyValuePair<int, string> column in t.Aejk8zw)
                {
                    if (column.Value == name) return column.Key;
                }
                return -1;
            }

            /// <summary>A text column read as dates of the given format; cells that do not parse give null.</summary>
            internal List<DateTime?> Aegsplite(int column, string format)
            {
                List<DateTime?> dates = new List<DateTime?>();
                foreach (string text in ColumnText(t, column))
                {
                    if (!string.IsNullOrEmpty(text) && DateTime.TryParseExact(text.Length > format.Length ? text.Substring(0, format.Length) : text, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)) dates.Add(date);
                    else dates.Add(null);
                }
                return dates;
            }

            /// <summary>A text column read as numbers (invariant culture); cells that do not parse give null.</summary>
            internal List<double?> AeGetDoubleColumn(int column)
            {
                List<double?> numbers = new List<double?>();
                foreach (string text in ColumnText(t, column))
                {
                    if (!string.IsNullOrEmpty(text) && double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double number)) numbers.Add(number);
                    else numbers.Add(null);
                }
                return numbers;
            }

            /// <summary>Replaces a column by date values under the given name.</summary>
            internal void Aesubsplite(int column, List<DateTime?> values, string name)
            {
                RemoveStore(t, column);
                t.AexV5wV[column] = values;
                t.Ae3xzj4x[column] = 3;
                t.Aejk8zw[column] = name;
            }

            /// <summary>Replaces a column by number values under the given name.</summary>
            internal void Aesubsplite(int column, List<double?> values, string name)
            {
                RemoveStore(t, column);
                t.Ae3j2wzj[column] = values;
                t.Ae3xzj4x[column] = 2;
                t.Aejk8zw[column] = name;
            }

            /// <summary>Replaces a column by number values, keeping its name.</summary>
            internal void SetNumberColumn(int column, List<double?> values) => t.Aesubsplite(column, values, t.Aejk8zw[column]);

            /// <summary>Removes a column; the columns after it move one place to the front.</summary>
            internal void RemoveColumn(int column)
            {
                int count = t.Aejk8zw.Count;
                if (column < 0 || column >= count) return;
                RemoveStore(t, column);
                for (int c = column + 1; c < count; c++) MoveColumn(t, c, c - 1);
                t.Aejk8zw.Remove(count - 1);
                t.Ae3xzj4x.Remove(count - 1);
            }

            /// <summary>
            /// Pivots the table: one row per distinct combination of the key columns, then one
            /// number column per distinct text of the lookup column holding the sum of the value
            /// column for that row and text.
            /// </summary>
            internal void Lookup(List<int> keyColumns, int lookupColumn, int valueColumn)
            {
                int rows = t.Ae2xw3gb;
                List<string> lookups = new List<string>();
                List<string> rowKeys = new List<string>();
                Dictionary<string, int> rowIndex = new Dictionary<string, int>();
                List<int> firstRows = new List<int>();
                Dictionary<(int, int), double?> sums = new Dictionary<(int, int), double?>();
                List<string> lookupText = ColumnText(t, lookupColumn);
                for (int r = 0; r < rows; r++)
                {
                    string key = string.Join("\u0001", keyColumns.Select(c => CellText(t, c, r)));
                    if (!rowIndex.TryGetValue(key, out int row))
                    {
                        row = firstRows.Count;
                        rowIndex[key] = row;
                        firstRows.Add(r);
                    }
                    string lookup = lookupText[r] ?? string.Empty;
                    int col = lookups.IndexOf(lookup);
                    if (col < 0) { lookups.Add(lookup); col = lookups.Count - 1; }
                    double? value = t.Ae3j2wzj.ContainsKey(valueColumn) ? t.Ae3j2wzj[valueColumn][r] : null;
                    sums.TryGetValue((row, col), out double? sum);
                    sums[(row, col)] = value == null ? sum : (sum ?? 0) + value;
                }

                Ae9xXjV result = new Ae9xXjV();
                foreach (int c in keyColumns)
                {
                    string name = t.Aejk8zw[c];
                    if (t.Ae3j2wzj.ContainsKey(c)) result.addColumn(firstRows.Select(r => t.Ae3j2wzj[c][r]).ToList(), name);
                    else if (t.AexV5wV.ContainsKey(c)) result.addColumn(firstRows.Select(r => t.AexV5wV[c][r]).ToList(), name);
                    else result.addColumn(firstRows.Select(r => CellText(t, c, r)).ToList(), name);
                }
                for (int col = 0; col < lookups.Count; col++)
                {
                    List<double?> values = new List<double?>();
                    for (int row = 0; row < firstRows.Count; row++) values.Add(sums.TryGetValue((row, col), out double? v) ? v : null);
                    result.addColumn(values, lookups[col]);
                }

                t.Aejk8zw.Clear(); t.Ae3xzj4x.Clear(); t.Ae2xv3gY.Clear(); t.Ae3j2wzj.Clear(); t.AexV5wV.Clear(); t.Ae2xw3gb = 0;
                t.AeQ8yK1q(result);
            }
        }

        static List<string> ColumnText(Ae9xXjV t, int column)
        {
            List<string> text = new List<string>();
            for (int r = 0; r < t.Ae2xw3gb; r++) text.Add(CellText(t, column, r));
            return text;
        }

        static string CellText(Ae9xXjV t, int column, int row)
        {
            if (t.Ae2xv3gY.TryGetValue(column, out List<string> texts)) return row < texts.Count ? texts[row] : null;
            if (t.Ae3j2wzj.TryGetValue(column, out List<double?> numbers)) return row < numbers.Count ? numbers[row]?.ToString(CultureInfo.InvariantCulture) : null;
            if (t.AexV5wV.TryGetValue(column, out List<DateTime?> dates)) return row < dates.Count ? dates[row]?.ToString(CultureInfo.InvariantCulture) : null;
            return null;
        }

        static void RemoveStore(Ae9xXjV t, int column)
        {
            t.Ae2xv3gY.Remove(column);
            t.Ae3j2wzj.Remove(column);
            t.AexV5wV.Remove(column);
        }

        static void MoveColumn(Ae9xXjV t, int from, int to)
        {
            t.Aejk8zw[to] = t.Aejk8zw[from];
            if (t.Ae3xzj4x.TryGetValue(from, out int type)) t.Ae3xzj4x[to] = type; else t.Ae3xzj4x.Remove(to);
            RemoveStore(t, to);
            if (t.Ae2xv3gY.Remove(from, out List<string> texts)) t.Ae2xv3gY[to] = texts;
            if (t.Ae3j2wzj.Remove(from, out List<double?> numbers)) t.Ae3j2wzj[to] = numbers;
            if (t.AexV5wV.Remove(from, out List<DateTime?> dates)) t.AexV5wV[to] = dates;
        }
    }
}
