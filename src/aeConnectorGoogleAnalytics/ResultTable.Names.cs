/*
 * Gives ResultTable's members readable names through extension members that forward each call
 * straight to the table, holding no state of their own. Several names share one target: Headers,
 * ColumnNames and colnames read the same dictionary, and Append, AeAddRows and
 * MakePeriodQueryQueryColumns make the same call. A change to an underlying member therefore
 * reaches every name built on it.
 */
using System;
using System.Collections.Generic;

namespace PririTia
{
    /// <summary>
    /// The readable names under which the connector parts use the list-column table ResultTable
    /// (as ResultTable, SeriesData, aeObject and AeSEVectorClass).
    /// </summary>
    internal static class ResultTableNames
    {
        extension(ResultTable t)
        {
            // Headers, ColumnNames and colnames return one dictionary keyed by column index, so an
            // edit made through one shows through the others.
            internal Dictionary<int, string> Headers => t.Aejk8zw;
            internal Dictionary<int, string> ColumnNames => t.Aejk8zw;
            internal Dictionary<int, string> colnames => t.Aejk8zw;
            internal Dictionary<int, int> ColumnTypes => t.Ae3xzj4x;
            internal Dictionary<int, int> ColumnModes => t.Ae3xzj4x;
            internal Dictionary<int, List<string>> TextColumns => t.Ae2xv3gY;
            internal Dictionary<int, List<double?>> NumberColumns => t.Ae3j2wzj;
            // DateColumns and ObjectColumns return the same dictionary, so ObjectColumns holds
            // nullable DateTime lists.
            internal Dictionary<int, List<DateTime?>> DateColumns => t.AexV5wV;
            internal Dictionary<int, List<DateTime?>> ObjectColumns => t.AexV5wV;
            // RowCount and Length read the same value.
            internal int RowCount => t.Ae2xw3gb;
            internal int Length => t.Ae2xw3gb;
            // The search-analytics page request sets this to "OK" or to the response text.
            internal string Status { get => t.Ae3kv6kx; set => t.Ae3kv6kx = value; }

            internal int GetColumnType(int column) => t.Aej5wg1b(column);
            internal string GetColumnName(int column) => t.Aexyjg(column);
            internal List<string> GetTextColumn(int column) => t.AeJ3g5zZ(column);
            internal List<double?> GetNumberColumn(int column) => t.AeJx7qJ(column);
            // GetRatioColumn calls a different member from GetNumberColumn, even though both
            // return nullable doubles.
            internal List<double?> GetRatioColumn(int column) => t.AeQG4bZ(column);
            internal string[] GetTextValues(int column, List<int> rows) => t.AeQKvY(column, rows);
            internal double?[] GetNumberValues(int column, List<int> rows) => t.Ae9q4z2k4q(column, rows);
            internal double?[] GetRatioValues(int column, List<int> rows) => t.AeYgv(column, rows);
            internal void AddEmptyColumn(string name) => t.Aej1wqy(name);
            // These three names call the same append.
            internal void Append(ResultTable rows) => t.AeQ8yK1q(rows);
            internal void AeAddRows(ResultTable rows) => t.AeQ8yK1q(rows);
            internal void MakePeriodQueryQueryColumns(ResultTable rows) => t.AeQ8yK1q(rows);
            internal void InsertColumn(int position, List<string> values, string name) => t.Aex6qvy(position, values, name);
            // This makes the same call as InsertColumn with the given position, so it does not
            // force the column to the back.
            internal void AeInsertColumnToBack(int position, List<string> values, string name) => t.Aex6qvy(position, values, name);
            internal void MakeExtendedColumns(ResultTable rows, List<string> keys, string label) => t.AeX1zyg(rows, keys, label);

            internal int AeGetColumnIndex(string name) => t.findStringColumn(name);
            internal List<DateTime?> Aegsplite(int column, string format) => t.getColumnAsDates(column, format);
            internal List<double?> AeGetDoubleColumn(int column) => t.getColumnAsDoubleCopy(column);
            // The overload is chosen by the type of the value list, dates or doubles.
            internal void Aesubsplite(int column, List<DateTime?> values, string name) => t.setColumn(column, values, name);
            internal void Aesubsplite(int column, List<double?> values, string name) => t.setColumn(column, values, name);
            // The column's current name is read first and passed back, so only the values change.
            internal void SetNumberColumn(int column, List<double?> values) => t.setColumn(column, values, t.getColumnName(column));
            internal void RemoveColumn(int column) => t.removeColumn(column);
            internal void Lookup(List<int> keyColumns, int lookupColumn, int valueColumn) => t.summarize(keyColumns, lookupColumn, valueColumn);
        }
    }
}
