/*
 * Runs three table commands over the named-table dictionary Ae7xW7w0w. Each command first creates
 * an empty entry under "ᴁ Current Table", so later reads of that key cannot miss. The filter
 * command picks columns by position or by name, asks the current table for matching row groups,
 * and builds a new current table from them. The slice command keeps or drops a count of rows at
 * the start or end. The get command copies a table between the current slot and a named slot, or
 * publishes every current column into the script context Ae6jbjG. Filter and slice replace the
 * current entry with a new table instead of editing it in place.
 */
namespace PririTia {
    public partial class CommandEngine {
        // ##################################################################################################
        // Filter Table
        private string Ae3x5bG9q(string p) {
            // add the table if it doesn't already exist
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table"))
                Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            // retrieve the new table
            aeTable table = Ae7xW7w0w["ᴁ Current Table"];
            // do nothing if table is empty
            if (table.Ae2xw3gb == 0) return default(string);
            // get some info about the current table
            var dataTypes = table.Ae3xzj4x;
            var columnNames = table.Aejk8zw;
            // byPosition decides whether the requested columns are read as numbers from option
            // g[512] or as header names from option g[539].
            var byPosition = Ae1qZK0x(aeCore.g[509]);
                                                  // store the selected columns (indices), will be sorted later
            var selected = new System.Collections.Generic.List<int>();
            var columnCount = table.Aejk8zw.Count;
            if (byPosition) {
                System.Collections.Generic.List<string> positions = Aeq7k3bZ(aeCore.g[512]);
                foreach (string position in positions) {
                    // convert to 0-based indexing
                    int index = aeCore.Ae4j7y0j4j(position);
                    // Indices at or beyond the column count are skipped silently. A position
                    // listed twice is added twice, so that column appears twice in the result.
                    if (index < columnCount) selected.Add(index);
                }
            }
            // use column names instead of column numbers
            else {
                System.Collections.Generic.List<string> names = Aeq7k3bZ(aeCore.g[539]);
                // Each name takes the first column whose header is exactly equal, using
                // case-sensitive string equality. A name with no match adds nothing.
                foreach (string name in names) {
                    // search for matching column
                    for (int count = columnNames.Count, col = 0; col < count; col++) {
                        if (name == columnNames[col]) {
                            selected.Add(col);
                            break;
                        }
                    }
                }
            }
            // sort the column numbers
            if (selected.Count > 0) selected.Sort();
            // The criteria string is tokenized once here, and only the tokens are passed on, to
            // the numeric-column step near the end.
            var criteria = Ae2x1kQv(aeCore.g[637]);
            var criteriaTokens = Aeq4gVW(criteria); // criteria tokens
            var numericOnly = Ae1qZK0x(aeCore.g[750]);
            var searchString = Ae2x1kQv(aeCore.g[751]);
            var caseSensitive = Ae1qZK0x(aeCore.g[752]);
            var caseSensitiveSearch = Ae2x1kQv(aeCore.g[753]);
            var ignoreCase = Ae1qZK0x("ignorecase");
            var useAsterisk = Ae1qZK0x(aeCore.g[572]);
            // Each entry of filteredRows holds a list of source row indices in its Value. The
            // entry count sets the length of every selected column copied below.
            var filteredRows = table.Ae1qkvK(selected, ignoreCase, useAsterisk, false);
            // create the new current table
            aeTable newTable = new aeTable(this);
            // add the columns to the new table and remove from original
            var rowCount = filteredRows.Count;
            // Because selected was sorted, the leading columns follow source order whatever order
            // they were requested in. Requesting indices 3 then 1 puts column 1 before column 3.
            foreach (int colIndex in selected) {
                var dataType = dataTypes[colIndex];
                if (dataType == 1) {
                    string[] sourceColumn = table.Aex1xZK[colIndex];
                    string[] newColumn = new string[rowCount];
                    int row = 0;
                    // fill only filtered rows, and in selected order
                    foreach (var entry in filteredRows) {
                        System.Collections.Generic.List<int> rowIndices = entry.Value;
                        // Only the first row index of each entry is read, so a group of several
                        // source rows contributes a single output row.
                        newColumn[row] = sourceColumn[rowIndices[0]];
                        row++;
                    }
                    string header = table.Aexyjg(colIndex);
                    newTable.addColumn(newColumn, header);
                }
                else if (dataType == 2) {
                    double?[] sourceColumn = table.AeJ6bzg[colIndex];
                    double?[] newColumn = new double?[rowCount];
                    int row = 0;
                    // fill only filtered rows, and in selected order
                    foreach (var entry in filteredRows) {
                        System.Collections.Generic.List<int> rowIndices = entry.Value;
                        newColumn[row] = sourceColumn[rowIndices[0]];
                        row++;
                    }
                    string header = table.Aexyjg(colIndex);
                    newTable.addColumn(newColumn, header);
                }
                else if (dataType == 3) {
                    System.DateTime?[] sourceColumn = table.Ae6xj8wV[colIndex];
                    System.DateTime?[] newColumn = new System.DateTime?[rowCount];
                    int row = 0;
                    // fill only filtered rows, and in selected order
                    foreach (var entry in filteredRows) {
                        System.Collections.Generic.List<int> rowIndices = entry.Value;
                        newColumn[row] = sourceColumn[rowIndices[0]];
                        row++;
                    }
                    string header = table.Aexyjg(colIndex);
                    newTable.addColumn(newColumn, header);
                }
                else
                {
                    // A column whose type code is not 1, 2 or 3 is added by its header only,
                    // without copying any values.
                    newTable.Aej1wqy(table.Aexyjg(colIndex));
                }
            }
            // add all of the remaining columns after the selected columns are added
            var remaining = new System.Collections.Generic.List<int>();
            // Only numeric (type 2) columns that were not selected are appended, in ascending
            // index order. Unselected text and date columns are left out of the new table.
            foreach (var key in dataTypes.Keys) {
                if (dataTypes[key] == 2 && !selected.Contains(key)) remaining.Add(key);
            }
            remaining.Sort();
            foreach (int colIndex in remaining) {
                // These columns are built by the new table from the source table, the filtered row
                // groups and the criteria tokens, instead of being copied here.
                newTable.AeYvv(table, colIndex, filteredRows, criteriaTokens);
            }
            // replace current table with the new table               
            Ae7xW7w0w["ᴁ Current Table"] = newTable;
            // Returns null both when filtering happened and when the table was empty.
            return default(string);
        }

        // ##################################################################################################
        // Get Table
        private string AexX2yY(string p) {
            // add the table if it doesn't already exist
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table"))
                Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            // inputName names a slot to copy the current table into, and outputName names an
            // existing slot to copy into the current table. When both are given, inputName wins
            // because it is tested first.
            var inputName = Ae2x1kQv(aeCore.g[499]);
            var outputName = Ae2x1kQv(aeCore.g[754]);
            var doAll = Ae1qZK0x(aeCore.g[691]);
            string sourceName = default(string);
            string targetName = default(string);
            if (Ae7xW7w0w != null && Ae7xW7w0w.ContainsKey("ᴁ Current Table") && !string.IsNullOrEmpty(inputName)) {
                sourceName = "ᴁ Current Table";
                targetName = inputName;
            }
            // swap the names...
            else if (Ae7xW7w0w != null && !string.IsNullOrEmpty(outputName) && Ae7xW7w0w.ContainsKey(outputName)) {
                sourceName = outputName;
                targetName = "ᴁ Current Table";
            }
            // doAll is tested before any copy, so when it is set the copy chosen above is skipped
            // and only the current columns are exported.
            if (Ae7xW7w0w != null && Ae7xW7w0w.ContainsKey("ᴁ Current Table") && doAll) {
                aeTable current = Ae7xW7w0w["ᴁ Current Table"];
                int columnCount = current.Aejk8zw.Count;
                for (int col = 0; col < columnCount; col++) {
                    // get column
                    string[] values = current.AejvQq(col);
                    // add an accent to the variable name
                    string variableName = "ᴁ" + current.Aexyjg(col);
                    // put in the script context, if it already exists then remove it first
                    System.Collections.Generic.List<string> valueList = System.Linq.Enumerable.ToList<string>(values);
                    // Each header, prefixed with ᴁ, becomes a script variable that holds the
                    // column as a list of strings. An existing variable is replaced, so two
                    // columns with the same header leave only the later one.
                    if (Ae6jbjG.ContainsKey(variableName)) Ae6jbjG.Remove(variableName);
                    Ae6jbjG.Add(variableName, valueList);
                }
                return default(string);
            }
            else if (!string.IsNullOrEmpty(sourceName) && !string.IsNullOrEmpty(targetName)) {
                // remove the output name if it exists
                if (Ae7xW7w0w.ContainsKey(targetName)) Ae7xW7w0w.Remove(targetName);
                // The target slot was removed just before this, so the Add at the end cannot fail
                // on a duplicate key.
                aeTable source = Ae7xW7w0w[sourceName];
                // create a local copy of the table
                aeTable copy = new aeTable(this);
                // Columns are copied by the type code from Aej5wg1b: 1 text, 2 numbers, 3 dates.
                // Any other code becomes a header-only column.
                int columnCount = source.Aejk8zw.Count;
                for (int col = 0; col < columnCount; col++) {
                    if (source.Aej5wg1b(col) == 1) {
                        // Clone makes a new array, so the copy does not share the array the source
                        // returned. The string, double? and DateTime? elements need no deeper
                        // copy.
                        string[] texts = (string[])source.AeJ3g5zZ(col).Clone();
                        copy.addColumn(texts, source.Aexyjg(col));
                    }
                    else if (source.Aej5wg1b(col) == 2) {
                        double?[] numbers = (double?[])source.AeJx7qJ(col).Clone();
                        copy.addColumn(numbers, source.Aexyjg(col));
                    }
                    else if (source.Aej5wg1b(col) == 3) {
                        System.DateTime?[] dates = (System.DateTime?[])source.AeJWGY(col).Clone();
                        copy.addColumn(dates, source.Aexyjg(col));
                    }
                    else {
                        copy.Aej1wqy(source.Aexyjg(col));
                    }
                }
                // set the table in the new location, may be same location (overwrite)
                Ae7xW7w0w.Add(targetName, copy);
                return default(string);
            }
            else return aeCore.g[755];
        }

        // ##################################################################################################
        // Slice Table
        private string AeV1qVj(string p, bool Aev2j7jq) {
            // add the table if it doesn't already exist
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table"))
                Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            // When Aev2j7jq is false, the two options are not read and both stay true, which makes
            // the command keep the first rows.
            bool fromEnd = true;
            if (Aev2j7jq) fromEnd = Ae1qZK0x(aeCore.g[756]);
            bool keep = true;
            if (Aev2j7jq) keep = Ae1qZK0x(aeCore.g[757]);
            int rows = Aej0yzW(aeCore.g[758]);
            // A count of zero or less skips all work and leaves the current table as it was.
            if (rows > 0 && Ae7xW7w0w != null && Ae7xW7w0w.ContainsKey("ᴁ Current Table")) {
                aeTable source = Ae7xW7w0w["ᴁ Current Table"];
                // create a local copy of the table
                aeTable sliced = new aeTable(this);
                int rowCount = source.Ae2xw3gb;
                // The count is clamped to the row count, so asking for more rows than exist acts
                // on all of them.
                if (rows > rowCount) rows = rowCount;
                // The defaults cover keep with fromEnd, which copies rows 0 to rows-1. With 10
                // rows and a count of 3, this case keeps rows 0-2. Keep without fromEnd keeps 3-9,
                // fromEnd without keep keeps 7-9, and neither flag keeps 0-6.
                int start = 0;
                int end = rows - 1;
                int length = rows;
                if (keep && !fromEnd) {
                    start = rows;
                    end = rowCount - 1;
                    length = rowCount - rows;
                }
                else if (!keep && fromEnd) {
                    start = rowCount - rows;
                    end = rowCount - 1;
                    length = rows;
                }
                else if (!keep && !fromEnd) {
                    start = 0;
                    end = rowCount - 1 - rows;
                    length = rowCount - rows;
                }
                int columnCount = source.Aejk8zw.Count;
                for (int col = 0; col < columnCount; col++) {
                    // When length is 0, as when the count equals the row count and rows are
                    // dropped, every column falls to the last branch and keeps only its header.
                    if (length > 0 && source.Aej5wg1b(col) == 1) {
                        string[] newColumn = new string[length];
                        string[] sourceColumn = source.Aex1xZK[col];
                        int target = 0;
                        for (int row = start; row <= end; row++) {
                            newColumn[target] = sourceColumn[row];
                            target++;
                        }
                        sliced.addColumn(newColumn, source.Aexyjg(col));
                    }
                    else if (length > 0 && source.Aej5wg1b(col) == 2) {
                        double?[] newColumn = new double?[length];
                        double?[] sourceColumn = source.AeJ6bzg[col];
                        int target = 0;
                        for (int row = start; row <= end; row++) {
                            newColumn[target] = sourceColumn[row];
                            target++;
                            // Copying stops once length values are written. In all four cases end
                            // - start + 1 equals length, so this is the same point where the loop
                            // bounds end.
                            if (target >= length) {
                                break;
                            }
                        }
                        sliced.addColumn(newColumn, source.Aexyjg(col));
                    }
                    else if (length > 0 && source.Aej5wg1b(col) == 3) {
                        System.DateTime?[] newColumn = new System.DateTime?[length];
                        System.DateTime?[] sourceColumn = source.Ae6xj8wV[col];
                        int target = 0;
                        for (int row = start; row <= end; row++) {
                            newColumn[target] = sourceColumn[row];
                            target++;
                        }
                        sliced.addColumn(newColumn, source.Aexyjg(col));
                    }
                    else {
                        sliced.Aej1wqy(source.Aexyjg(col));
                    }
                }
                // add the new table back to the dictionary
                Ae7xW7w0w["ᴁ Current Table"] = sliced;
            }
            // Returns null whether or not the table was sliced.
            return default(string);
        }
    }
}
