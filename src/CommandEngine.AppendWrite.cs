/*
 * Appends the rows of a second table under the table stored as "ᴁ Current Table" in the Ae7xW7w0w
 * dictionary, and hands that current table to AeJkqJ.AeqjYk together with a file name, sheet name
 * and two flags. In the append, the second table is either loaded from a file through
 * AeJkqJ.AeG3xj or taken from the same dictionary by name. Columns are matched by name and type
 * code, where 1 holds strings, 2 nullable doubles and 3 nullable dates. A new table is built and
 * then replaces the stored one. Both methods return a string that is null or an error.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PririTia
{
    public partial class CommandEngine
    {
        /// <summary>
        /// Builds a merged table whose row count is the sum of both tables' rows: current values
        /// first, then the other table's values in the same column. Column order is the current
        /// table's columns by index, then the other table's unmatched columns. The method always
        /// returns null, whether or not a merge took place.
        /// </summary>
        private async Task<string> Ae2jW3b9x(string p, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            // Creates an empty current table on first use, so the merge and the indexer below
            // always find the key.
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            string sourceName = Ae2x1kQv(aeCore.g[499]);
            // When Ae1qZK0x is true for the paired entry, the name read just above is passed
            // through Ae5vx0b before use. The file name below is handled the same way.
            if (Ae1qZK0x(aeCore.g[500])) sourceName = await Ae5vx0b(sourceName, cts);
            string fileName = Ae2x1kQv(aeCore.g[501]);
            if (Ae1qZK0x(aeCore.g[502])) fileName = await Ae5vx0b(fileName, cts);
            aeTable otherTable = null;
            // A non-empty file name takes priority. The source name is only looked up in the
            // dictionary when no file name is given.
            if (!string.IsNullOrEmpty(fileName))
            {
                otherTable = await AeJkqJ.AeG3xj(fileName, cts);
            }
            else if (!string.IsNullOrEmpty(sourceName))
            {
                // An unknown source name leaves otherTable null.
                if (Ae7xW7w0w.ContainsKey(sourceName)) otherTable = Ae7xW7w0w[sourceName];
            }
            // With no table to append, the method returns early and the stored current table is
            // left unchanged.
            if (otherTable == null) return null;
            aeTable currentTable = Ae7xW7w0w["ᴁ Current Table"];
            aeTable mergedTable = new aeTable(this);
            // Example: 3 current rows and 2 other rows give totalRows 5. Current values fill
            // indexes 0 to 2, and other values land at 3 and 4 through the offset r2 +
            // currentRows.
            int totalRows = currentTable.Ae2xw3gb + otherTable.Ae2xw3gb;
            int currentColumnCount = currentTable.Aejk8zw.Count;
            int otherColumnCount = otherTable.Aejk8zw.Count;
            int currentRows = currentTable.Ae2xw3gb;
            int otherRows = otherTable.Ae2xw3gb;
            int columnType;
            int otherType;
            string columnName;
            string otherName;
            string[] sourceValues;
            string[] mergedValues;
            string[] otherValues;
            // Current columns are read by index from 0 to Count - 1, so the merged table keeps the
            // current table's column order.
            for (int c1 = 0; c1 < currentColumnCount; c1++)
            {
                columnType = currentTable.Aej5wg1b(c1);
                columnName = currentTable.Aexyjg(c1);
                if (columnType == 1)
                {
                    sourceValues = currentTable.AeJ3g5zZ(c1);
                    mergedValues = new string[totalRows];
                    for (int r1 = 0; r1 < currentRows; r1++)
                    {
                        mergedValues[r1] = sourceValues[r1];
                    }
                    // Only a column with the same name and the same type code contributes rows.
                    // With no match, indexes currentRows and above stay null. If several columns
                    // match, each one overwrites the same tail slots, so the last match wins.
                    foreach (int key in otherTable.Aejk8zw.Keys)
                    {
                        if (columnName == otherTable.Aexyjg(key) && otherTable.Aej5wg1b(key) == 1)
                        {
                            otherValues = otherTable.AeJ3g5zZ(key);
                            for (int r2 = 0; r2 < otherRows; r2++)
                            {
                                mergedValues[r2 + currentRows] = otherValues[r2];
                            }
                        }
                    }
                    mergedTable.addColumn(mergedValues, columnName);
                }
                else if (columnType == 2)
                {
                    double?[] sourceNumbers;
                    double?[] mergedNumbers;
                    double?[] otherNumbers;
                    // Same pattern as the string branch, using nullable doubles, so unmatched rows
                    // become null rather than 0.
                    sourceNumbers = currentTable.AeJx7qJ(c1);
                    mergedNumbers = new double?[totalRows];
                    for (int r1 = 0; r1 < currentRows; r1++)
                    {
                        mergedNumbers[r1] = sourceNumbers[r1];
                    }
                    foreach (int key in otherTable.Aejk8zw.Keys)
                    {
                        if (columnName == otherTable.Aexyjg(key) && otherTable.Aej5wg1b(key) == 2)
                        {
                            otherNumbers = otherTable.AeJx7qJ(key);
                            for (int r2 = 0; r2 < otherRows; r2++)
                            {
                                mergedNumbers[r2 + currentRows] = otherNumbers[r2];
                            }
                        }
                    }
                    mergedTable.addColumn(mergedNumbers, columnName);
                }
                else if (columnType == 3)
                {
                    DateTime?[] sourceDates;
                    DateTime?[] mergedDates;
                    DateTime?[] otherDates;
                    // Same pattern again for nullable dates.
                    sourceDates = currentTable.AeJWGY(c1);
                    mergedDates = new DateTime?[totalRows];
                    for (int r1 = 0; r1 < currentRows; r1++)
                    {
                        mergedDates[r1] = sourceDates[r1];
                    }
                    foreach (int key in otherTable.Aejk8zw.Keys)
                    {
                        if (columnName == otherTable.Aexyjg(key) && otherTable.Aej5wg1b(key) == 3)
                        {
                            otherDates = otherTable.AeJWGY(key);
                            for (int r2 = 0; r2 < otherRows; r2++)
                            {
                                mergedDates[r2 + currentRows] = otherDates[r2];
                            }
                        }
                    }
                    mergedTable.addColumn(mergedDates, columnName);
                }
                else if (columnType == 0)
                {
                    // A type-0 column in the current table has no data read here. It survives only
                    // when the other table has a same-named column of type 1, 2 or 3. The merged
                    // column then takes that type, with nulls for the current rows. Without such a
                    // match, the column is dropped from the merged table.
                    foreach (int key in otherTable.Aejk8zw.Keys)
                    {
                        if (columnName == otherTable.Aexyjg(key))
                        {
                            if (otherTable.Aej5wg1b(key) == 1)
                            {
                                mergedValues = new string[totalRows];
                                otherValues = otherTable.AeJ3g5zZ(key);
                                for (int r2 = 0; r2 < otherRows; r2++)
                                {
                                    mergedValues[r2 + currentRows] = otherValues[r2];
                                }
                                mergedTable.addColumn(mergedValues, columnName);
                            }
                            else if (otherTable.Aej5wg1b(key) == 2)
                            {
                                double?[] mergedNumbers;
                                double?[] otherNumbers;
                                mergedNumbers = new double?[totalRows];
                                otherNumbers = otherTable.AeJx7qJ(key);
                                for (int r2 = 0; r2 < otherRows; r2++)
                                {
                                    mergedNumbers[r2 + currentRows] = otherNumbers[r2];
                                }
                                mergedTable.addColumn(mergedNumbers, columnName);
                            }
                            else if (otherTable.Aej5wg1b(key) == 3)
                            {
                                DateTime?[] mergedDates;
                                DateTime?[] otherDates;
                                mergedDates = new DateTime?[totalRows];
                                otherDates = otherTable.AeJWGY(key);
                                for (int r2 = 0; r2 < otherRows; r2++)
                                {
                                    mergedDates[r2 + currentRows] = otherDates[r2];
                                }
                                mergedTable.addColumn(mergedDates, columnName);
                            }
                        }
                    }
                }
            }
            // Second pass: columns of the other table that no current column already absorbed are
            // appended after all current-derived columns. Their first currentRows entries stay
            // null.
            for (int c2 = 0; c2 < otherColumnCount; c2++)
            {
                otherType = otherTable.Aej5wg1b(c2);
                otherName = otherTable.Aexyjg(c2);
                if (otherType == 1)
                {
                    bool found = false;
                    foreach (int key in currentTable.Aejk8zw.Keys)
                    {
                        // A current column counts as the same column when the name matches and its
                        // type is either equal or 0. A same-named column of a different non-zero
                        // type is not a match, so both columns end up in the merged table under
                        // one name.
                        if (currentTable.Aexyjg(key) == otherName && (currentTable.Aej5wg1b(key) == 1 || currentTable.Aej5wg1b(key) == 0))
                        {
                            found = true; break;
                        }
                    }
                    if (!found)
                    {
                        // A new string array already defaults to null, so only the tail is filled.
                        mergedValues = new string[totalRows];
                        otherValues = otherTable.AeJ3g5zZ(c2);
                        for (int r2 = 0; r2 < otherRows; r2++)
                        {
                            mergedValues[r2 + currentRows] = otherValues[r2];
                        }
                        mergedTable.addColumn(mergedValues, otherName);
                    }
                }
                else if (otherType == 2)
                {
                    bool found = false;
                    foreach (int key in currentTable.Aejk8zw.Keys)
                    {
                        if (currentTable.Aexyjg(key) == otherName && (currentTable.Aej5wg1b(key) == 2 || currentTable.Aej5wg1b(key) == 0))
                        {
                            found = true; break;
                        }
                    }
                    if (!found)
                    {
                        double?[] mergedNumbers;
                        double?[] otherNumbers;
                        mergedNumbers = new double?[totalRows];
                        // Sets the current-row slots to null explicitly. A new nullable array
                        // already holds null, so the result is the same as in the string branch.
                        for (int r2 = 0; r2 < currentRows; r2++)
                        {
                            mergedNumbers[r2] = null;
                        }
                        otherNumbers = otherTable.AeJx7qJ(c2);
                        for (int r2 = 0; r2 < otherRows; r2++)
                        {
                            mergedNumbers[r2 + currentRows] = otherNumbers[r2];
                        }
                        mergedTable.addColumn(mergedNumbers, otherName);
                    }
                }
                else if (otherType == 3)
                {
                    bool found = false;
                    foreach (int key in currentTable.Aejk8zw.Keys)
                    {
                        if (currentTable.Aexyjg(key) == otherName && (currentTable.Aej5wg1b(key) == 3 || currentTable.Aej5wg1b(key) == 0))
                        {
                            found = true; break;
                        }
                    }
                    if (!found)
                    {
                        DateTime?[] mergedDates;
                        DateTime?[] otherDates;
                        mergedDates = new DateTime?[totalRows];
                        for (int r2 = 0; r2 < currentRows; r2++)
                        {
                            mergedDates[r2] = null;
                        }
                        otherDates = otherTable.AeJWGY(c2);
                        for (int r2 = 0; r2 < otherRows; r2++)
                        {
                            mergedDates[r2 + currentRows] = otherDates[r2];
                        }
                        mergedTable.addColumn(mergedDates, otherName);
                    }
                }
                else if (otherType == 0)
                {
                    // A type-0 column in the other table is skipped if any current column has its
                    // name, whatever that column's type.
                    bool found = false;
                    foreach (int key in currentTable.Aejk8zw.Keys)
                    {
                        if (currentTable.Aexyjg(key) == otherName)
                        {
                            found = true; break;
                        }
                    }
                    if (!found)
                    {
                        // Aej1wqy receives only the name, with no values, unlike addColumn above.
                        mergedTable.Aej1wqy(otherName);
                    }
                }
            }
            // Replaces the stored current table only now, after all columns are built, so an early
            // return leaves the old table in place.
            Ae7xW7w0w["ᴁ Current Table"] = mergedTable;
            return null;
        }

        /// <summary>
        /// Passes the current table, creating an empty one if none exists, to AeJkqJ.AeqjYk. That
        /// call's string result is returned unchanged as the error value.
        /// </summary>
        private async Task<string> Ae7qzjK(bool useCurrentPosition, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            aeTable currentTable = Ae7xW7w0w["ᴁ Current Table"];
            string fileName = Ae2x1kQv(aeCore.g[501]);
            // Without a file name the call is not made, and the message string at aeCore.g[503] is
            // returned instead.
            if (string.IsNullOrEmpty(fileName)) return aeCore.g[503];
            string sheetName = Ae2x1kQv(aeCore.g[269]);
            // An empty sheet name falls back to the default string at aeCore.g[268].
            if (string.IsNullOrEmpty(sheetName))
            {
                sheetName = aeCore.g[268];
            }
            // Each flag comes from Ae1qZK0x on its own table entry. Both flags are forwarded as
            // they are.
            bool firstOption = Ae1qZK0x(aeCore.g[504]);
            bool secondOption = Ae1qZK0x(aeCore.g[505]);
            string err = await AeJkqJ.AeqjYk(Aexw6g1y, fileName, sheetName, firstOption, secondOption, currentTable, cts);
            return err;
        }
    }
}
