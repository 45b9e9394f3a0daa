/*
 * Builds a pivot of this table as a new aeTable. Source rows are grouped by the joined text of the
 * key columns. Each distinct category value becomes an output column, and each cell holds an
 * aggregate of the value column over the source rows that share that key and category. Non-text
 * key and category columns are first copied to temporary text columns on this table, and those
 * columns are deleted again before returning. One pass over the source rows records where each row
 * lands in targetRow and targetCol, and pools any later row that repeats a key-and-category pair
 * under the first row with that pair. The output gets the key columns first and then the category
 * columns; the chosen aggregation is applied per pool, and fillEmptyWithZero may finally turn
 * empty number cells into zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// keyColumns are indexes of this table's columns whose joined values define an output row,
        /// categoryColumn supplies the output column headers, and valueColumn supplies the values
        /// that are aggregated. The type code in Ae3xzj4x selects the storage: code 1 reads
        /// Aex1xZK, code 2 reads AeJ6bzg and code 3 reads Ae6xj8wV. The result is a separate table
        /// whose first keyColumns.Count columns mirror the keys, followed by one column per
        /// category.
        /// </summary>
        public aeTable Ae1jv7jJ(List<int> keyColumns, bool ignoreCase, bool skipEmptyCategories, int categoryColumn, int valueColumn, CommandEngine.AggregateFunction aggregation, string dateFormat, CommandEngine.TimeInterval dateGrouping, DateTime? dateFrom, DateTime? dateTo, bool fillEmptyWithZero)
        {
            // The separator goes before every key cell and between the key and the category, so
            // cell boundaries stay visible. For example, key cells "a","" give <sep>a<sep> while
            // "","a" give <sep><sep>a, so the two keys differ. The same character also starts the
            // names of the temporary columns.
            char forSqueeze = '\u1D01'; // ᴁ
            aeTable newTable = new aeTable();
            // The category columns in the result start at this index. Because of that, the
            // targetCol values computed below can index newTable directly.
            int origColLen = keyColumns.Count;
            // These are the columns actually read when building keys: the key column itself when
            // its type code is 1, otherwise a temporary text copy of it.
            List<int> forColList = new List<int>();
            // Collects every temporary column added to this table, so that all of them can be
            // deleted before the method returns.
            List<int> delCols = new List<int>();
            foreach (int intCol in keyColumns)
            {
                // Only type code 1 is read directly. A missing entry or any other code takes the
                // temporary-copy path below.
                if (Ae3xzj4x.ContainsKey(intCol) && Ae3xzj4x[intCol] == 1)
                {
                    forColList.Add(intCol);
                }
                else
                {
                    // AejvQq(intCol) yields the column as a string array, which is appended as a
                    // temporary column. The index Aejk8zw.Count - 1, read right after addColumn,
                    // is where the code expects that new column to be.
                    addColumn(AejvQq(intCol), forSqueeze + AeQ9xvV); //temporary added column
                    forColList.Add(Aejk8zw.Count - 1);
                    delCols.Add(Aejk8zw.Count - 1);
                }
            }
            // forCtg is the column the category text is read from. It stays the original column
            // when that column is type 1 or has no type code.
            int forCtg = categoryColumn;
            if (Ae3xzj4x.ContainsKey(categoryColumn))
            {
                if (Ae3xzj4x[categoryColumn] == 2)
                {
                    // A number category is compared as text, read from a temporary copy, so each
                    // distinct printed number becomes its own column.
                    addColumn(AejvQq(categoryColumn), forSqueeze + AeQ9xvV);
                    forCtg = Aejk8zw.Count - 1;
                    delCols.Add(Aejk8zw.Count - 1);
                }
                else if (Ae3xzj4x[categoryColumn] == 3)
                {
                    // Turning ignoreCase off here holds for the rest of the call. From this point
                    // key columns are also matched case-sensitively, not only the date labels.
                    ignoreCase = false;
                    // This overload of AejvQq, given dateFormat and dateGrouping, produces the
                    // labels that rows are grouped under. Rows with the same label share one
                    // category column.
                    addColumn(AejvQq(categoryColumn, dateFormat, dateGrouping), forSqueeze + AeQ9xvV);
                    forCtg = Aejk8zw.Count - 1;
                    delCols.Add(Aejk8zw.Count - 1);
                }
            }
            // For each source row, the output row and column it lands in. Null means the row was
            // skipped or repeats an earlier key-and-category pair, so the direct copy loops
            // further down write only first rows.
            int?[] targetRow = new int?[Ae2xw3gb];
            int?[] targetCol = new int?[Ae2xw3gb];
            // Maps each row key to the first source row that had it. New output rows are numbered
            // in the order these keys are added.
            Dictionary<string, int> firstRowByKey = new Dictionary<string, int>();
            // Maps each category, in its lookup form (lowercased when ignoreCase is on), to its
            // output column index in newTable.
            Dictionary<string, int> colByCategory = new Dictionary<string, int>();
            // Maps key plus category to the first source row with that pair. A later row with the
            // same pair gets no cell of its own and is pooled instead.
            Dictionary<string, int> firstRowByCombined = new Dictionary<string, int>();
            // Keyed by the first row of a pair; each entry holds the later rows with the same
            // pair, in source order. Aggregation combines the first row's value with its pool, and
            // pairs seen only once have no entry. Example: rows 0, 3 and 5 share a pair, giving
            // the entry 0 -> [3, 5].
            SortedList<int, List<int>> newRowPoolListAbundance = new SortedList<int, List<int>>();
            int newRowCount = 0;
            int newColCount = 0;
            // Output category columns by index, each with its header text. Because the list is
            // sorted by index, iterating it adds the columns in the same order as their targetCol
            // numbers.
            SortedList<int, string> newColSchemeListRev = new SortedList<int, string>();
            // When this is false, a non-empty category that has no column yet does not get one,
            // and its rows are left out of the values.
            bool addNewCategories = true;
            // With a date grouping other than AeVQBK and both bounds given, the category columns
            // are fixed up front from the list AeQQb5b returns, in its order. Every label in that
            // list gets a column even when no row falls under it.
            if (dateGrouping != CommandEngine.TimeInterval.AeVQBK && dateFrom != null && dateTo != null)
            {
                List<string> dateCategories = AeQQb5b(dateFormat, dateGrouping, dateFrom.Value, dateTo.Value);
                foreach (string dateCategory in dateCategories)
                {
                    // Indexes start right after the key columns. Example: with two key columns and
                    // three labels, the columns are 2, 3 and 4.
                    int newCol = newColCount + origColLen;
                    colByCategory.Add(dateCategory, newCol);
                    newColSchemeListRev.Add(newCol, dateCategory);
                    newColCount++;
                }
                addNewCategories = false;
            }
            // Single pass over the source rows: build each row's key and category, then either
            // give the row a position or pool it.
            for (int row = 0; row < Ae2xw3gb; row++)
            {
                //first make string row concatenating all chosen columns values
                string rowKey = null;
                // The key is rebuilt from scratch for each row by joining the cells of every
                // column in forColList.
                StringBuilder rowBuilder = new StringBuilder();
                foreach (int col in forColList)
                {
                    string[] colValues = AejvQq(col);
                    // A column shorter than the row count adds nothing for this row, not even a
                    // separator.
                    if (colValues.Length > row)
                    {
                        // Null becomes empty and surrounding whitespace is dropped, so " a" and
                        // "a" give the same key.
                        string cellValue = (colValues[row] ?? string.Empty).Trim();
                        rowBuilder.Append(forSqueeze);
                        rowBuilder.Append(cellValue);
                    }
                }
                // Lowercasing here and for the category is what makes ignoreCase work. The output
                // cells are filled later from the original columns, so they keep their original
                // case.
                if (ignoreCase)
                {
                    rowKey = rowBuilder.ToString().ToLower();
                }
                else
                {
                    rowKey = rowBuilder.ToString();
                }

                // The category stays null when its column has no cell for this row.
                string? category = null;
                // AejvQq is called again on every row to get the category text.
                string[] categoryValues = AejvQq(forCtg);
                string categoryText = string.Empty;

                //saving category values to variables
                if (categoryValues.Length > row)
                {
                    // categoryText keeps its original case and becomes the column header. category
                    // is the form used for lookups.
                    categoryText = (categoryValues[row] ?? string.Empty).Trim();
                    if (ignoreCase)
                    { category = categoryText.ToLower(); }
                    else
                    { category = categoryText; }
                }
                // Example: key <sep>north and category q1 give <sep>north<sep>q1. A null category
                // adds nothing to the string, exactly like an empty one.
                string? combinedKey = rowKey + forSqueeze + category;

                //checking if this key and category combination was already seen
                int firstRow = 0;
                // firstRow receives the earliest row that had this exact pair.
                bool found = firstRowByCombined.TryGetValue(combinedKey, out firstRow); //index of the first row with the same combination
                if (found)
                {
                    List<int> pooled = new List<int>();
                    // TryGetValue leaves pooled null when the pair has no pool yet, which is why
                    // the null check below replaces it with a new list before adding.
                    newRowPoolListAbundance.TryGetValue(firstRow, out pooled);
                    if (pooled == null) { pooled = new List<int>(); }
                    pooled.Add(row);
                    // Storing the list back registers a newly created list. For an existing list
                    // it is the same reference.
                    newRowPoolListAbundance[firstRow] = pooled;
                }
                else if (!skipEmptyCategories || !string.IsNullOrEmpty(categoryText))
                {
                    // Reached for a new pair unless skipEmptyCategories is set and the category
                    // text is empty. Skipped rows get no position, so a key whose rows are all
                    // skipped gets no output row. The pair is recorded only here, so every later
                    // repeat of a skipped pair is tested and skipped again.
                    firstRowByCombined.Add(combinedKey, row); //adding to the key set
                    // decisive part about which new row the row will go into
                    int keyRow;
                    // keyRow is the first source row with this key, and its output row is shared
                    // with this row.
                    bool keyFound = firstRowByKey.TryGetValue(rowKey, out keyRow);

                    if (keyFound)
                    { // has already been pooled to an earlier row
                        // targetRow[keyRow] is always set, because a key is only added to
                        // firstRowByKey together with that assignment.
                        targetRow[row] = targetRow[keyRow];
                    }
                    else
                    { //has not been pooled yet, so it starts a new row
                        // Output rows are numbered 0, 1, 2 in order of first appearance. Example:
                        // keys A, B, A, C give rows 0, 1, 0, 2.
                        targetRow[row] = newRowCount;
                        firstRowByKey.Add(rowKey, row); // so that later rows with the same key share this row
                        newRowCount++;
                    }
                    int catCol;
                    // Looks up the category's column. An unknown category may add a new column
                    // below.
                    bool catFound = colByCategory.TryGetValue(category, out catCol);
                    if (catFound)
                    {
                        targetCol[row] = catCol;
                    }
                    else if (addNewCategories || string.IsNullOrEmpty(categoryText))
                    {
                        // A new column is added when categories are open, or when the category
                        // text is empty, even if the date list is fixed. Otherwise targetCol stays
                        // null: the row's key still gets an output row, but its value is never
                        // written.
                        int newCol = newColCount + origColLen;
                        targetCol[row] = newCol;
                        colByCategory.Add(category, newCol);
                        // The header is the original text, not the lookup form. With ignoreCase
                        // on, the first spelling met names the column.
                        newColSchemeListRev.Add(newCol, categoryText);
                        newColCount++;
                    }
                }
            }
            // Writes the key columns into newTable, one column per entry of keyColumns whatever
            // its type, so the category columns begin exactly at origColLen.
            foreach (int col in keyColumns)
            {
                // Each output key cell takes the stored typed value from the key's first source
                // row. Values are not trimmed or lowercased here.
                if (Ae3xzj4x[col] == 1)
                {
                    string[] textValues = new string[newRowCount];
                    int newRow = 0;
                    // The n-th entry of firstRowByKey is taken as the key of output row n, because
                    // output rows were numbered in the same order the keys were added. The inner
                    // search only confirms that some source row maps to row n; the value itself
                    // comes from keyEntry.Value. Example: targetRow [0, 1, 0] and keys {A: 0, B:
                    // 1} fill row 0 from source row 0 and row 1 from source row 1.
                    foreach (var keyEntry in firstRowByKey)
                    {
                        // find where it was squeezed to
                        for (int row = 0; row < targetRow.Length; row++)
                        {
                            if (targetRow[row] == newRow)
                            {
                                textValues[newRow] = Aex1xZK[col][keyEntry.Value];
                                break;
                            }
                        }
                        newRow++;
                    }
                    // The header is copied from the source column.
                    newTable.addColumn(textValues, Aejk8zw[col]);
                }
                else if (Ae3xzj4x[col] == 2)
                {
                    // Same fill as the text branch, reading the number storage instead.
                    double?[] numberValues = new double?[newRowCount];
                    int newRow = 0;
                    foreach (var keyEntry in firstRowByKey)
                    {
                        // find where it was squeezed to
                        for (int row = 0; row < targetRow.Length; row++)
                        {
                            if (targetRow[row] == newRow)
                            {
                                numberValues[newRow] = AeJ6bzg[col][keyEntry.Value];
                                break;
                            }
                        }
                        newRow++;
                    }
                    newTable.addColumn(numberValues, Aejk8zw[col]);
                }
                else if (Ae3xzj4x[col] == 3)
                {
                    // Same fill again, reading the date storage.
                    DateTime?[] dateValues = new DateTime?[newRowCount];
                    int newRow = 0;
                    foreach (var keyEntry in firstRowByKey)
                    {
                        // find where it was squeezed to
                        for (int row = 0; row < targetRow.Length; row++)
                        {
                            if (targetRow[row] == newRow)
                            {
                                dateValues[newRow] = Ae6xj8wV[col][keyEntry.Value];
                                break;
                            }
                        }
                        newRow++;
                    }
                    newTable.addColumn(dateValues, Aejk8zw[col]);
                }
                else
                {
                    // Any other type code gets a column from Aej1wqy, given only the header; no
                    // values are copied.
                    newTable.Aej1wqy(Aejk8zw[col]);
                }
            }

            // The result columns take the value column's type code, so text values give text cells
            // and dates give date cells.
            int resultType = Ae3xzj4x[valueColumn];
            // switched to number, if function is supposed to return a count
            if (aggregation == CommandEngine.AggregateFunction.AekGzb || aggregation == CommandEngine.AggregateFunction.Aejbwx || aggregation == CommandEngine.AggregateFunction.Ae0x5q2zk)
            { resultType = 2; }

            // Adds one empty column per category, in index order and of the result type. All cells
            // start null and are filled below.
            if (resultType == 1)
            {
                foreach (var newCol in newColSchemeListRev)
                {
                    string[] emptyTexts = new string[newRowCount];
                    newTable.addColumn(emptyTexts, newCol.Value);
                }
            }
            else if (resultType == 2)
            {
                foreach (var newCol in newColSchemeListRev)
                {
                    double?[] emptyNumbers = new double?[newRowCount];
                    newTable.addColumn(emptyNumbers, newCol.Value);
                }
            }
            else if (resultType == 3)
            {
                foreach (var newCol in newColSchemeListRev)
                {
                    DateTime?[] emptyDates = new DateTime?[newRowCount];
                    newTable.addColumn(emptyDates, newCol.Value);
                }
            }
            else
            {
                // Any other result type gets its columns through Aej1wqy, and none of the
                // aggregation branches below writes to them.
                foreach (var newCol in newColSchemeListRev)
                {
                    newTable.Aej1wqy(newCol.Value);
                }
            }

            // Every text aggregation starts by copying each first row's value into its cell. For
            // pairs that occur once, this copy is the final value; pooled pairs are overwritten
            // below. A text aggregation not listed below keeps this first-row value.
            if (resultType == 1)
            {
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    if (targetRow[row].HasValue && targetCol[row].HasValue)
                    {
                        // Only first rows have both targets set, so repeated rows never overwrite
                        // a cell here.
                        newTable.Aex1xZK[targetCol[row].Value][targetRow[row].Value] = Aex1xZK[valueColumn][row];
                    }
                }

                if (aggregation == CommandEngine.AggregateFunction.Ae5j3bW7k)
                {
                    //select first nonempty string
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Starts from the first row's value and takes pooled values only while the
                        // result is still null, stopping at the first non-null. Example: null,
                        // null, "x", "y" gives "x".
                        string result = Aex1xZK[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            if (result == null)
                            { result = Aex1xZK[valueColumn][i]; }
                            else { break; }
                        }
                        // Both targets are checked because a first row whose category got no
                        // column still has a pool but no cell to write to.
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.Aex1xZK[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Ae9jwbG)
                {
                    //select last nonempty string
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Every non-null pooled value replaces the result, so the last one wins.
                        // If all pooled values are null, the first row's value stays. Example:
                        // "a", "b", null gives "b".
                        string result = Aex1xZK[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            string? value = Aex1xZK[valueColumn][i];
                            if (value != null)
                            { result = value; }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.Aex1xZK[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.AeKX9q0j)
                {
                    //select longest string
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        string result = Aex1xZK[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            string value = Aex1xZK[valueColumn][i];
                            if (value != null)
                            {
                                // The strict comparison keeps the earlier string on ties. Example:
                                // "ab", "cd", "e" gives "ab".
                                if (result == null || value.Length > result.Length)
                                    result = value;
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.Aex1xZK[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Ae4xggY)
                {
                    //select shortest string
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        string result = Aex1xZK[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            string value = Aex1xZK[valueColumn][i];
                            if (value != null)
                            {
                                // Ties likewise keep the earlier string. Null never counts as
                                // shortest, but an empty string does.
                                if (result == null || value.Length < result.Length)
                                    result = value;
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.Aex1xZK[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Ae9v7x9gZ)
                {
                    //concatenating unique values, comma separated
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Starts from the first row's value; if that is null, the first non-null
                        // pooled value takes its place.
                        string result = Aex1xZK[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            string value = Aex1xZK[valueColumn][i];
                            if (value != null)
                            {
                                if (result == null)
                                {
                                    result = value;
                                }
                                else
                                {
                                    // Membership is tested, case-sensitively, against the result
                                    // split at commas. Example: "a", "b", "a" gives "a,b". A value
                                    // that itself contains a comma is never found among the parts,
                                    // so it is appended every time it occurs, while a later "a"
                                    // after "a,b" counts as already present.
                                    string[] parts = result.Split(',');
                                    if (!parts.Contains(value))
                                    {
                                        result = result + "," + value;
                                    }
                                }
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.Aex1xZK[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
            }
            else if (resultType == 2)
            {
                // Each number aggregation first writes every first row's value with the same copy
                // step; pooled cells are then overwritten.
                if (aggregation == CommandEngine.AggregateFunction.Aek7g1z2w)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row];
                        }
                    }

                    //select first nonempty number
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Example: first row null with pool 4, 7 gives 4.
                        double? result = AeJ6bzg[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            if (result == null)
                            {
                                result = AeJ6bzg[valueColumn][i];
                            }
                            else { break; }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.AevQV2w)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row];
                        }
                    }

                    //select last nonempty number
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Example: 1, 5, null gives 5.
                        double? result = AeJ6bzg[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            double? value = AeJ6bzg[valueColumn][i];
                            if (value != null)
                            { result = value; }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.AeJWB9y)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            double? value = AeJ6bzg[valueColumn][row];
                            // Zeros are treated like empty here, so a first row holding 0 leaves
                            // its cell null.
                            if (value != null && value != 0)
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = value;
                        }
                    }

                    //select first nonzero number
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        double? result = AeJ6bzg[valueColumn][keyRow];
                        // A first row holding 0 is replaced by the first nonzero pooled value.
                        // Example: 0, null, 3, 8 gives 3; if no value is nonzero, the cell is
                        // null.
                        if (result == 0) { result = null; }
                        if (result == null)
                        {
                            foreach (int i in pooledRows)
                            {
                                double? value = AeJ6bzg[valueColumn][i];
                                if (value != null && value != 0)
                                { result = value; break; }
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Aex1qZw)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            double? value = AeJ6bzg[valueColumn][row];
                            if (value != null && value != 0)
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = value;
                        }
                    }

                    //select last nonzero number
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // The starting value is the first row's value as it is, so with no nonzero
                        // pooled value a first-row 0 is written. Otherwise the last nonzero value
                        // wins. Example: 2, 0, 6, 0 gives 6.
                        double? result = AeJ6bzg[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            double? value = AeJ6bzg[valueColumn][i];
                            if (value != null && value != 0)
                            {
                                result = value;
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Aevxg2g)
                {
                    //sum
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row];
                        }
                    }

                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Nulls are skipped, and the result stays null only if every value is
                        // null. Example: 2, null, 3 gives 5.
                        double? result = AeJ6bzg[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            double? value = AeJ6bzg[valueColumn][i];
                            if (value != null)
                            {
                                if (result == null)
                                {
                                    result = value;
                                }
                                else
                                {
                                    result = result + value;
                                }
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Aek2xzg)
                {
                    //average
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row];
                        }
                    }

                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        double? result = AeJ6bzg[valueColumn][keyRow];
                        // count includes only non-null values, so empty cells do not pull the mean
                        // down. Example: 2, null, 4 gives 6 / 2 = 3.
                        double? count = 0;
                        if (result != null)
                        { count = count + 1; }

                        foreach (int i in pooledRows)
                        {
                            double? value = AeJ6bzg[valueColumn][i];
                            if (value != null)
                            {
                                count = count + 1;
                                if (result == null)
                                {
                                    result = value;
                                }
                                else
                                {
                                    result = result + value;
                                }
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                        {
                            // With no non-null value, the cell keeps the null copied from the
                            // first row.
                            if (count > 0)
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = result / count;
                        }
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Aekb1x9j)
                {
                    //median
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row];
                        }
                    }

                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Nulls are left out before sorting, so the median is taken over present
                        // values only.
                        List<double?> values = new List<double?>();
                        double? value = AeJ6bzg[valueColumn][keyRow];
                        if (value != null)
                            values.Add(value);

                        foreach (int i in pooledRows)
                        {
                            value = AeJ6bzg[valueColumn][i];
                            if (value != null)
                                values.Add(value);
                        }

                        values.Sort();

                        if (values.Count > 1)
                        {
                            int index;
                            // Example: 1, 3, 5, 7 gives index 1 and (3 + 5) / 2 = 4; 1, 3, 5 gives
                            // index 1 and the value 3.
                            if (values.Count % 2 == 0)
                            {
                                index = (values.Count) / 2 - 1;
                                if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                                    newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = (values[index] + values[index + 1]) / 2;
                            }
                            else
                            {
                                index = (values.Count) / 2;
                                if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                                    newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = values[index];
                            }
                        }
                        else if (values.Count == 1)
                        {
                            // A single value is its own median. With no values, the cell keeps the
                            // copied null.
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = values[0];
                        }
                    }

                }
                else if (aggregation == CommandEngine.AggregateFunction.Ae9vX3gB)
                {
                    //first quartile
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row];
                        }
                    }
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        List<double> values = new List<double>();
                        double? value = AeJ6bzg[valueColumn][keyRow];
                        if (value != null)
                            values.Add(value.Value);

                        foreach (int i in pooledRows)
                        {
                            value = AeJ6bzg[valueColumn][i];
                            if (value != null)
                            {
                                values.Add(value.Value);
                            }
                        }

                        values.Sort();

                        if (values.Count > 2)
                        {
                            // With more than two values, the result is interpolated between index
                            // and index + 1 using a fraction in quarters. Example: 1, 2, 3, 4, 5
                            // gives index (5 + 2) / 4 - 1 = 0, fraction 3 / 4, and 1 + 0.75 * 1 =
                            // 1.75. With six values, index 1 and fraction 0 give the second value.
                            // index + 1 stays inside the list for any count of three or more.
                            int index = (values.Count + 2) / 4 - 1;
                            double step = values[index + 1] - values[index];
                            double fraction = ((double)((values.Count + 2) % 4)) / 4;
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = values[index] + fraction * step;
                        }
                        else if (values.Count > 0)
                        {
                            // One or two values give the smallest one.
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = values[0];
                        }
                    }

                }
                else if (aggregation == CommandEngine.AggregateFunction.AevxgY)
                {
                    //third quartile
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row];
                        }
                    }
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        List<double> values = new List<double>();
                        double? value = AeJ6bzg[valueColumn][keyRow];
                        if (value != null)
                            values.Add(value.Value);

                        foreach (int i in pooledRows)
                        {
                            value = AeJ6bzg[valueColumn][i];
                            if (value != null)
                            {
                                values.Add(value.Value);
                            }
                        }

                        values.Sort();

                        if (values.Count > 2)
                        {
                            // Example: 1, 2, 3, 4, 5 gives index (15 + 2) / 4 - 1 = 3, fraction
                            // (17 % 4) / 4 = 0.25, and 4 + 0.25 * 1 = 4.25. With three values, the
                            // index is 1 and the fraction 0.75, and index + 1 is still the last
                            // element.
                            int index = ((3 * values.Count + 2) / 4) - 1;
                            double step = values[index + 1] - values[index];
                            double fraction = ((double)((3 * values.Count + 2) % 4)) / 4;
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = values[index] + fraction * step;
                        }
                        else if (values.Count > 1)
                        {
                            // Two values give the larger one, and a single value gives itself.
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = values[1];
                        }
                        else if (values.Count > 0)
                        {
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = values[0];
                        }
                    }

                }
                else if (aggregation == CommandEngine.AggregateFunction.AekX6qb)
                {
                    //select minimum
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row];
                        }
                    }

                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Nulls are skipped, and the cell is null only if every value is null.
                        // Example: 5, null, 2 gives 2.
                        double? result = AeJ6bzg[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            double? value = AeJ6bzg[valueColumn][i];
                            if (value != null)
                            {
                                if (result == null)
                                {
                                    result = value;
                                }
                                else if (value < result)
                                {
                                    result = value;
                                }
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Aek0xQv)
                {
                    //select maximum
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (targetRow[row].HasValue && targetCol[row].HasValue)
                        {
                            newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row];
                        }
                    }

                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Example: 5, null, 9 gives 9.
                        double? result = AeJ6bzg[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            double? value = AeJ6bzg[valueColumn][i];
                            if (value != null)
                            {
                                if (result == null)
                                {
                                    result = value;
                                }
                                else if (value > result)
                                {
                                    result = value;
                                }
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.AekGzb)
                {
                    //count of values
                    if (Ae3xzj4x[valueColumn] == 2)
                    {
                        //numeric
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            if (targetRow[row].HasValue && targetCol[row].HasValue)
                            {
                                // A first row not followed by duplicates gets 1 here, or 0 when its
                                // value is null, and keeps it, because only grouped combinations
                                // are recounted below.
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row] != null ? 1 : 0;
                            }
                        }

                        // For pooled pairs, the first row's value and every pooled value are
                        // tested, so the cell holds the number of non-null values. Example: 3,
                        // null, 4 gives 2.
                        foreach (var pool in newRowPoolListAbundance)
                        {
                            int keyRow = pool.Key;
                            List<int> pooledRows = pool.Value;
                            double? first = AeJ6bzg[valueColumn][keyRow];
                            double? count = 0;
                            if (first != null)
                            { count = count + 1; }

                            foreach (int i in pooledRows)
                            {
                                double? value = AeJ6bzg[valueColumn][i];
                                if (value != null)
                                {
                                    count = count + 1;
                                }
                            }
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = count;
                            }
                        }
                    }
                    else if (Ae3xzj4x[valueColumn] == 1)
                    {
                        //text
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            if (targetRow[row].HasValue && targetCol[row].HasValue)
                            {
                                // Text cells are counted by null only, so an empty string counts
                                // as a value.
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = Aex1xZK[valueColumn][row] != null ? 1 : 0;
                            }
                        }

                        foreach (var pool in newRowPoolListAbundance)
                        {
                            int keyRow = pool.Key;
                            List<int> pooledRows = pool.Value;
                            string first = Aex1xZK[valueColumn][keyRow];
                            double? count = 0;
                            if (first != null)
                            { count = count + 1; }

                            foreach (int i in pooledRows)
                            {
                                string value = Aex1xZK[valueColumn][i];
                                if (value != null)
                                {
                                    count = count + 1;
                                }
                            }
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = count;
                            }
                        }
                    }
                    else if (Ae3xzj4x[valueColumn] == 3)
                    {
                        //date
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            if (targetRow[row].HasValue && targetCol[row].HasValue)
                            {
                                // Dates follow the same non-null count, written to the number
                                // storage because resultType was forced to 2.
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = Ae6xj8wV[valueColumn][row] != null ? 1 : 0;
                            }
                        }

                        foreach (var pool in newRowPoolListAbundance)
                        {
                            int keyRow = pool.Key;
                            List<int> pooledRows = pool.Value;
                            DateTime? first = Ae6xj8wV[valueColumn][keyRow];
                            double? count = 0;
                            if (first != null)
                            { count = count + 1; }

                            foreach (int i in pooledRows)
                            {
                                DateTime? value = Ae6xj8wV[valueColumn][i];
                                if (value != null)
                                {
                                    count = count + 1;
                                }
                            }
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = count;
                            }
                        }
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Aejbwx)
                {
                    //count of values
                    if (Ae3xzj4x[valueColumn] == 2)
                    {
                        //numeric
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            if (targetRow[row].HasValue && targetCol[row].HasValue)
                            {
                                // The same counting as the branch above: 1 or 0 per first row,
                                // then the non-null total over each pool.
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row] != null ? 1 : 0;
                            }
                        }

                        foreach (var pool in newRowPoolListAbundance)
                        {
                            int keyRow = pool.Key;
                            List<int> pooledRows = pool.Value;
                            double? first = AeJ6bzg[valueColumn][keyRow];
                            double? count = 0;
                            if (first != null)
                            { count = count + 1; }

                            foreach (int i in pooledRows)
                            {
                                double? value = AeJ6bzg[valueColumn][i];
                                if (value != null)
                                {
                                    count = count + 1;
                                }
                            }
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = count;
                            }
                        }
                    }
                    else if (Ae3xzj4x[valueColumn] == 1)
                    {
                        //text
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            if (targetRow[row].HasValue && targetCol[row].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = Aex1xZK[valueColumn][row] != null ? 1 : 0;
                            }
                        }

                        foreach (var pool in newRowPoolListAbundance)
                        {
                            int keyRow = pool.Key;
                            List<int> pooledRows = pool.Value;
                            string first = Aex1xZK[valueColumn][keyRow];
                            double? count = 0;
                            if (first != null)
                            { count = count + 1; }

                            foreach (int i in pooledRows)
                            {
                                string value = Aex1xZK[valueColumn][i];
                                if (value != null)
                                {
                                    count = count + 1;
                                }
                            }
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = count;
                            }
                        }
                    }
                    else if (Ae3xzj4x[valueColumn] == 3)
                    {
                        //date
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            if (targetRow[row].HasValue && targetCol[row].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = Ae6xj8wV[valueColumn][row] != null ? 1 : 0;
                            }
                        }

                        foreach (var pool in newRowPoolListAbundance)
                        {
                            int keyRow = pool.Key;
                            List<int> pooledRows = pool.Value;
                            DateTime? first = Ae6xj8wV[valueColumn][keyRow];
                            double? count = 0;
                            if (first != null)
                            { count = count + 1; }

                            foreach (int i in pooledRows)
                            {
                                DateTime? value = Ae6xj8wV[valueColumn][i];
                                if (value != null)
                                {
                                    count = count + 1;
                                }
                            }
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = count;
                            }
                        }
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Ae0x5q2zk)
                {
                    //count of distinct values
                    if (Ae3xzj4x[valueColumn] == 2)
                    {
                        //numeric
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            if (targetRow[row].HasValue && targetCol[row].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = AeJ6bzg[valueColumn][row] != null ? 1 : 0;
                            }
                        }

                        foreach (var pool in newRowPoolListAbundance)
                        {
                            int keyRow = pool.Key;
                            List<int> pooledRows = pool.Value;
                            double? first = AeJ6bzg[valueColumn][keyRow];
                            double? count = 0;
                            // Helper holds the values seen so far in this pool. Contains uses
                            // equality, so count grows only when a new value appears. Example: 2,
                            // 2, 3 gives 2.
                            List<double?> Helper = new List<double?>();
                            if (first != null)
                            {
                                count = count + 1;
                                Helper.Add(first);
                            }

                            foreach (int i in pooledRows)
                            {
                                double? value = AeJ6bzg[valueColumn][i];
                                if (value != null)
                                {
                                    if (!Helper.Contains<double?>(value))
                                    {
                                        Helper.Add(value);
                                        count = count + 1;
                                    }
                                }
                            }
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = count;
                            }
                        }
                    }
                    else if (Ae3xzj4x[valueColumn] == 1)
                    {
                        //text
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            if (targetRow[row].HasValue && targetCol[row].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = Aex1xZK[valueColumn][row] != null ? 1 : 0;
                            }
                        }

                        foreach (var pool in newRowPoolListAbundance)
                        {
                            int keyRow = pool.Key;
                            List<int> pooledRows = pool.Value;
                            string first = Aex1xZK[valueColumn][keyRow];
                            double? count = 0;
                            List<string> Helper = new List<string>();
                            if (first != null)
                            {
                                count = count + 1;
                                Helper.Add(first);
                            }

                            foreach (int i in pooledRows)
                            {
                                string value = Aex1xZK[valueColumn][i];
                                if (value != null)
                                {
                                    // Strings are compared exactly, case included, even when
                                    // ignoreCase was set for the keys.
                                    if (!Helper.Contains<string>(value))
                                    {
                                        Helper.Add(value);
                                        count = count + 1;
                                    }
                                }
                            }
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = count;
                            }
                        }
                    }
                    else if (Ae3xzj4x[valueColumn] == 3)
                    {
                        //date
                        for (int row = 0; row < Ae2xw3gb; row++)
                        {
                            if (targetRow[row].HasValue && targetCol[row].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[row].Value][targetRow[row].Value] = Ae6xj8wV[valueColumn][row] != null ? 1 : 0;
                            }
                        }

                        foreach (var pool in newRowPoolListAbundance)
                        {
                            int keyRow = pool.Key;
                            List<int> pooledRows = pool.Value;
                            DateTime? first = Ae6xj8wV[valueColumn][keyRow];
                            double? count = 0;
                            List<DateTime?> Helper = new List<DateTime?>();
                            if (first != null)
                            {
                                count = count + 1;
                                Helper.Add(first);
                            }

                            foreach (int i in pooledRows)
                            {
                                DateTime? value = Ae6xj8wV[valueColumn][i];
                                if (value != null)
                                {
                                    // DateTime equality compares the full value, so two different
                                    // times on the same day count as distinct.
                                    if (!Helper.Contains<DateTime?>(value))
                                    {
                                        Helper.Add(value);
                                        count = count + 1;
                                    }
                                }
                            }
                            if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            {
                                newTable.AeJ6bzg[targetCol[keyRow].Value][targetRow[keyRow].Value] = count;
                            }
                        }
                    }
                }
            }
            else if (resultType == 3)
            {
                // Dates are copied first as for the other types. A date aggregation not listed
                // below keeps the first row's date.
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    if (targetRow[row].HasValue && targetCol[row].HasValue)
                    {
                        newTable.Ae6xj8wV[targetCol[row].Value][targetRow[row].Value] = Ae6xj8wV[valueColumn][row];
                    }
                }

                if (aggregation == CommandEngine.AggregateFunction.Ae5j3bW7k)
                {
                    //select first nonempty date
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // The same first non-null walk as for text.
                        DateTime? result = Ae6xj8wV[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            if (result == null)
                            {
                                result = Ae6xj8wV[valueColumn][i];
                            }
                            else { break; }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.Ae6xj8wV[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Ae9jwbG)
                {
                    //select last nonempty date
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        DateTime? result = Ae6xj8wV[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            DateTime? value = Ae6xj8wV[valueColumn][i];
                            if (value != null)
                            { result = value; }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.Ae6xj8wV[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.Ae5xgWK)
                {
                    //select minimum
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Keeps the earliest non-null date, skipping nulls.
                        DateTime? result = Ae6xj8wV[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            DateTime? value = Ae6xj8wV[valueColumn][i];
                            if (value != null)
                            {
                                if (result == null)
                                {
                                    result = value;
                                }
                                else if (value < result)
                                {
                                    result = value;
                                }
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.Ae6xj8wV[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
                else if (aggregation == CommandEngine.AggregateFunction.AeKbj2g)
                {
                    //select maximum
                    foreach (var pool in newRowPoolListAbundance)
                    {
                        int keyRow = pool.Key;
                        List<int> pooledRows = pool.Value;
                        // Keeps the latest non-null date, skipping nulls.
                        DateTime? result = Ae6xj8wV[valueColumn][keyRow];
                        foreach (int i in pooledRows)
                        {
                            DateTime? value = Ae6xj8wV[valueColumn][i];
                            if (value != null)
                            {
                                if (result == null)
                                {
                                    result = value;
                                }
                                else if (value > result)
                                {
                                    result = value;
                                }
                            }
                        }
                        if (targetCol[keyRow].HasValue && targetRow[keyRow].HasValue)
                            newTable.Ae6xj8wV[targetCol[keyRow].Value][targetRow[keyRow].Value] = result;
                    }
                }
            }

            // Sorting in descending order deletes the highest index first, so no index still
            // waiting to be deleted sits behind a removed column. Example: temporary columns 4 and
            // 5 are deleted as 5, then 4.
            delCols.Sort();
            delCols.Reverse();
            foreach (int i in delCols)
            {
                // AeQ8wKk removes one temporary column from this table. The source values were
                // already read, so removing the column no longer affects the result.
                AeQ8wKk(i);
            }
            if (fillEmptyWithZero)
            {
                // Only category columns are touched, starting at origColLen, so null key cells
                // stay null. Only number columns are filled, so text and date results keep their
                // nulls.
                for (int col = origColLen; col < newTable.Aejk8zw.Count; col++)
                {
                    if (newTable.Ae3xzj4x[col] == 2)
                    {
                        // numbers is the array held by newTable, so writing into it changes the
                        // table itself.
                        double?[] numbers = newTable.AeJ6bzg[col];
                        for (int row = 0; row < newTable.Ae2xw3gb; row++)
                        {
                            if (numbers[row] == null)
                                numbers[row] = 0;
                        }
                    }
                }
            }
            // The caller gets the new table. This table keeps its data, with its temporary columns
            // already deleted.
            return newTable;

        }
    }
}
