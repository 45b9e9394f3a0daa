/*
 * Rearranges the columns of the table stored under the "ᴁ Current Table" key of Ae7xW7w0w, driven
 * by which option keys are present in Ae6jbjG. One method checks those options in a fixed order
 * and runs only the first branch that matches: pick columns by name, reorder a run of columns by
 * their headers as text, number or date, fold numbered header variants into extra rows, remove
 * columns, insert a new column, or rename and then pick columns by reference. Most branches build
 * a fresh aeTable by copying each kept column through the accessor that fits its type code, then
 * store it back under the same key. The rename step and the type conversion in the folding branch
 * change the stored table in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    public partial class CommandEngine
    {
        /// <summary>
        /// Returns null when it finishes or is cancelled, and an error text only from the
        /// pick-by-name branch. When execute is false, the remove and insert branches do nothing
        /// and the pick-by-name branch never reports a missing column. The other branches still
        /// replace the current table.
        /// </summary>
        private async Task<string?> AeJbY7j(string p, bool execute, CancellationTokenSource cts)
        {
            // Cancellation is checked only here, before any change. After this point the branches
            // run to the end, and the insert branch only passes cts on to its awaited calls.
            if (cts.IsCancellationRequested) return null;

            // Creates an empty table on first use so every branch below has one to read. An empty
            // table has no headers, so the column loops below run zero times.
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            aeTable currentTable = Ae7xW7w0w["ᴁ Current Table"];

            // Builds a table that holds only the named columns, in the order the names are listed.
            // For example, names "Price,Id" on a table with headers Id, Name, Price give Price,
            // Id. Because the old table is discarded, any column not named disappears.
            if (Ae6jbjG.ContainsKey(aeCore.g[506]))
            {
                aeTable newTable = new aeTable(this);
                Dictionary<int, string> headers = currentTable.Aejk8zw;
                Dictionary<int, int> columnTypes = currentTable.Ae3xzj4x;
                int columnCount = currentTable.Aejk8zw.Count;
                List<string> columnNames = Aeq7k3bZ(aeCore.g[507]);
                bool errorIfMissing = false;
                // The missing-column check needs both execute and the option read through
                // aeCore.g[519]. Otherwise a name with no matching column still gets a column,
                // through the call that takes only the header.
                if (execute) errorIfMissing = Ae1qZK0x(aeCore.g[519]);
                foreach (string key in columnNames)
                {
                    bool found = false;
                    // Every column is scanned, not just the first match, so a header that occurs
                    // twice in the source is copied twice into the result.
                    for (int index = 0; index < columnCount; index++)
                    {
                        if (headers[index] == key)
                        {
                            found = true;
                            // The type codes match the array kinds used in the folding branch: 1
                            // holds strings, 2 holds double? and 3 holds DateTime?. Any other code
                            // falls through to the call that takes only the header.
                            if (columnTypes[index] == 3) newTable.addColumn(currentTable.AeJWGY(index), key);
                            else if (columnTypes[index] == 2) newTable.addColumn(currentTable.AeJx7qJ(index), key);
                            else if (columnTypes[index] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(index), key);
                            else newTable.Aej1wqy(key);
                        }
                    }
                    if (!found)
                    {
                        // Returning here happens before the store at the end of this branch, so a
                        // missing name leaves the current table exactly as it was.
                        if (errorIfMissing) return aeCore.g[508] + key;
                        else newTable.Aej1wqy(key);
                    }
                }
                // Replacing the whole entry drops every column that was not named.
                Ae7xW7w0w["ᴁ Current Table"] = newTable;
            }
            else if (Ae6jbjG.ContainsKey(aeCore.g[511]))
            {
                // Builds a list of column indexes from letter references and then reorders only
                // those positions by their header values. If none of the three sort options is
                // present, the list is built but the table is left alone.
                int columnCount = currentTable.Aejk8zw.Count;
                Dictionary<int, string> headers = currentTable.Aejk8zw;
                Dictionary<int, int> columnTypes = currentTable.Ae3xzj4x;
                List<int> selectedColumns = new List<int>();
                List<string> columnLetters = Aeq7k3bZ(aeCore.g[512]);
                foreach (string key in columnLetters)
                {
                    // "ZZZ" is a marker and is never turned into an index. It is handled after
                    // this loop.
                    if (key != "ZZZ")
                    {
                        int index = aeCore.Ae4j7y0j4j(key);
                        // References that point past the last column are dropped without an error.
                        if (index < columnCount) selectedColumns.Add(index);
                    }
                }
                // With "ZZZ" present, the selection widens to run from its smallest index to the
                // last column. For example, indexes 3 and 1 plus "ZZZ" on a six-column table
                // become 1, 2, 3, 4, 5. The widened list is already ascending.
                if (columnLetters.Contains("ZZZ") && selectedColumns.Count > 0)
                {
                    selectedColumns.Sort();
                    int firstColumn = selectedColumns[0];
                    if (firstColumn < columnCount)
                    {
                        selectedColumns.Clear();
                        for (int i = firstColumn; i < columnCount; i++)
                        {
                            selectedColumns.Add(i);
                        }
                    }
                }
                if (Ae6jbjG.ContainsKey(aeCore.g[513]))
                {
                    // The descending flag is read through the same option, aeCore.g[514], in all
                    // three sort modes.
                    bool descending = Ae1qZK0x(aeCore.g[514]);
                    // Columns are grouped by exact header text. sortKeys holds each distinct
                    // header once, in the order it was first seen, and each group keeps its column
                    // indexes in selection order.
                    Dictionary<string, List<int>> groups = new Dictionary<string, List<int>>();
                    List<string> sortKeys = new List<string>();
                    List<int> groupColumns = new List<int>();
                    foreach (int index in selectedColumns)
                    {
                        if (groups.ContainsKey(headers[index]))
                        {
                            List<int> x = groups[headers[index]];
                            x.Add(index);
                            groups[headers[index]] = x;
                        }
                        else
                        {
                            sortKeys.Add(headers[index]);
                            groups.Add(headers[index], [index]);
                        }
                    }
                    // List<string>.Sort uses the default, culture-aware string comparer. Reverse
                    // flips only the order of the groups. Columns that share a header keep their
                    // selection order even when descending.
                    sortKeys.Sort();
                    if (descending) sortKeys.Reverse();
                    aeTable newTable = new aeTable(this);
                    // Two cursors are used: enu walks the sorted keys and columnEnumerator walks
                    // the columns of the current key. The cursor starts on an empty list, so with
                    // no keys every MoveNext fails and each position copies itself.
                    IEnumerator enu = sortKeys.GetEnumerator();
                    IEnumerator columnEnumerator = new List<int>().GetEnumerator();
                    if (enu.MoveNext())
                    {
                        string key = (string)enu.Current;
                        groupColumns = groups[key];
                        columnEnumerator = groupColumns.GetEnumerator();
                    }
                    // Columns that are not selected keep their index. Selected positions are
                    // filled left to right, each from the next column taken from the sorted
                    // groups.
                    for (int col = 0; col < columnCount; col++)
                    {
                        if (!selectedColumns.Contains(col))
                        {
                            if (columnTypes[col] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(col), headers[col]);
                            else if (columnTypes[col] == 2) newTable.addColumn(currentTable.AeJx7qJ(col), headers[col]);
                            else if (columnTypes[col] == 3) newTable.addColumn(currentTable.AeJWGY(col), headers[col]);
                            else newTable.Aej1wqy(headers[col]);
                        }
                        else
                        {
                            int sourceCol = col;
                            // The next source comes from the current group. When that group runs
                            // out, the cursor moves to the next key's group. For example, selected
                            // indexes 0, 1, 2 with headers "b", "a", "c" sort to the groups a:[1],
                            // b:[0], c:[2], so positions 0, 1, 2 take source columns 1, 0, 2. If
                            // both cursors are exhausted, the position copies itself.
                            if (columnEnumerator.MoveNext())
                            {
                                sourceCol = (int)columnEnumerator.Current;
                            }
                            else if (enu.MoveNext())
                            {
                                string key = (string)enu.Current;
                                groupColumns = groups[key];
                                columnEnumerator = groupColumns.GetEnumerator();
                                if (columnEnumerator.MoveNext())
                                {
                                    sourceCol = (int)columnEnumerator.Current;
                                }
                            }
                            if (columnTypes[sourceCol] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(sourceCol), headers[sourceCol]);
                            else if (columnTypes[sourceCol] == 2) newTable.addColumn(currentTable.AeJx7qJ(sourceCol), headers[sourceCol]);
                            else if (columnTypes[sourceCol] == 3) newTable.addColumn(currentTable.AeJWGY(sourceCol), headers[sourceCol]);
                            else newTable.Aej1wqy(headers[sourceCol]);
                        }
                    }
                    // The new table has the same number of columns as the old one. Only the order
                    // of the selected positions changes.
                    Ae7xW7w0w["ᴁ Current Table"] = newTable;
                }
                else if (Ae6jbjG.ContainsKey(aeCore.g[515]))
                {
                    // Same reordering as the text mode, but headers are grouped and ordered by
                    // their numeric value, so "9" comes before "10".
                    bool descending = Ae1qZK0x(aeCore.g[514]);
                    Dictionary<double, List<int>> groups = new Dictionary<double, List<int>>();
                    List<double> sortKeys = new List<double>();
                    List<int> groupColumns = new List<int>();
                    foreach (int index in selectedColumns)
                    {
                        string text = headers[index];
                        // double.TryParse uses the current culture. On failure it sets val to
                        // zero, so every non-numeric header falls into the group for 0 rather than
                        // double.MinValue.
                        double val = double.MinValue; double.TryParse(text, out val);
                        if (groups.ContainsKey(val))
                        {
                            List<int> x = groups[val];
                            x.Add(index);
                            groups[val] = x;
                        }
                        else
                        {
                            sortKeys.Add(val);
                            groups.Add(val, [index]);
                        }
                    }
                    // Sorting by double compares magnitudes. For example, headers "10", "9", "2.5"
                    // sort to 2.5, 9, 10, while the text mode would give "10", "2.5", "9".
                    sortKeys.Sort();
                    if (descending) sortKeys.Reverse();
                    aeTable newTable = new aeTable(this);
                    IEnumerator enu = sortKeys.GetEnumerator();
                    IEnumerator columnEnumerator = new List<int>().GetEnumerator();
                    if (enu.MoveNext())
                    {
                        double key = (double)enu.Current;
                        groupColumns = groups[key];
                        columnEnumerator = groupColumns.GetEnumerator();
                    }
                    for (int col = 0; col < columnCount; col++)
                    {
                        if (!selectedColumns.Contains(col))
                        {
                            if (columnTypes[col] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(col), headers[col]);
                            else if (columnTypes[col] == 2) newTable.addColumn(currentTable.AeJx7qJ(col), headers[col]);
                            else if (columnTypes[col] == 3) newTable.addColumn(currentTable.AeJWGY(col), headers[col]);
                            else newTable.Aej1wqy(headers[col]);
                        }
                        else
                        {
                            int sourceCol = col;
                            if (columnEnumerator.MoveNext())
                            {
                                sourceCol = (int)columnEnumerator.Current;
                            }
                            else if (enu.MoveNext())
                            {
                                double key = (double)enu.Current;
                                groupColumns = groups[key];
                                columnEnumerator = groupColumns.GetEnumerator();
                                if (columnEnumerator.MoveNext())
                                {
                                    sourceCol = (int)columnEnumerator.Current;
                                }
                            }
                            if (columnTypes[sourceCol] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(sourceCol), headers[sourceCol]);
                            else if (columnTypes[sourceCol] == 2) newTable.addColumn(currentTable.AeJx7qJ(sourceCol), headers[sourceCol]);
                            else if (columnTypes[sourceCol] == 3) newTable.addColumn(currentTable.AeJWGY(sourceCol), headers[sourceCol]);
                            else newTable.Aej1wqy(headers[sourceCol]);
                        }
                    }
                    // As in the text mode, unselected columns keep their position and the column
                    // count stays the same.
                    Ae7xW7w0w["ᴁ Current Table"] = newTable;
                }
                else if (Ae6jbjG.ContainsKey(aeCore.g[516]))
                {
                    // Same reordering, with headers grouped and ordered as dates parsed in the
                    // current culture.
                    bool descending = Ae1qZK0x(aeCore.g[514]);
                    Dictionary<DateTime, List<int>> groups = new Dictionary<DateTime, List<int>>();
                    List<DateTime> sortKeys = new List<DateTime>();
                    List<int> groupColumns = new List<int>();
                    foreach (int index in selectedColumns)
                    {
                        string text = headers[index];
                        // DateTime.TryParse sets val to DateTime.MinValue on failure, so headers
                        // that are not dates share one group that sorts first when ascending.
                        DateTime val = DateTime.MinValue; DateTime.TryParse(text, out val);
                        if (groups.ContainsKey(val))
                        {
                            List<int> x = groups[val];
                            x.Add(index);
                            groups[val] = x;
                        }
                        else
                        {
                            sortKeys.Add(val);
                            groups.Add(val, [index]);
                        }
                    }
                    // DateTime comparison orders by ticks. Descending reverses the group order
                    // only.
                    sortKeys.Sort();
                    if (descending) sortKeys.Reverse();
                    aeTable newTable = new aeTable(this);
                    IEnumerator enu = sortKeys.GetEnumerator();
                    IEnumerator columnEnumerator = new List<int>().GetEnumerator();
                    if (enu.MoveNext())
                    {
                        DateTime key = (DateTime)enu.Current;
                        groupColumns = groups[key];
                        columnEnumerator = groupColumns.GetEnumerator();
                    }
                    for (int col = 0; col < columnCount; col++)
                    {
                        if (!selectedColumns.Contains(col))
                        {
                            if (columnTypes[col] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(col), headers[col]);
                            else if (columnTypes[col] == 2) newTable.addColumn(currentTable.AeJx7qJ(col), headers[col]);
                            else if (columnTypes[col] == 3) newTable.addColumn(currentTable.AeJWGY(col), headers[col]);
                            else newTable.Aej1wqy(headers[col]);
                        }
                        else
                        {
                            int sourceCol = col;
                            if (columnEnumerator.MoveNext())
                            {
                                sourceCol = (int)columnEnumerator.Current;
                            }
                            else if (enu.MoveNext())
                            {
                                DateTime key = (DateTime)enu.Current;
                                groupColumns = groups[key];
                                columnEnumerator = groupColumns.GetEnumerator();
                                if (columnEnumerator.MoveNext())
                                {
                                    sourceCol = (int)columnEnumerator.Current;
                                }
                            }
                            if (columnTypes[sourceCol] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(sourceCol), headers[sourceCol]);
                            else if (columnTypes[sourceCol] == 2) newTable.addColumn(currentTable.AeJx7qJ(sourceCol), headers[sourceCol]);
                            else if (columnTypes[sourceCol] == 3) newTable.addColumn(currentTable.AeJWGY(sourceCol), headers[sourceCol]);
                            else newTable.Aej1wqy(headers[sourceCol]);
                        }
                    }
                    // Stores the date-ordered table, as in the other two modes.
                    Ae7xW7w0w["ᴁ Current Table"] = newTable;
                }
            }
            else if (Ae6jbjG.ContainsKey(aeCore.g[517]))
            {
                // Folds columns whose header segments end in "-number" into extra rows. Headers
                // are split on '/'. Each segment whose trailing number follows a name already seen
                // at that segment position becomes a counter, and columns that differ only in
                // counters share one base column. Each source row becomes one row per distinct
                // counter combination.
                Dictionary<int, string> headers = currentTable.Aejk8zw;
                Dictionary<int, int> columnTypes = currentTable.Ae3xzj4x;
                int columnCount = currentTable.Aejk8zw.Count;
                int maxSegments = 0;
                // Finds the largest number of '/'-separated segments in any header, which sizes
                // the per-segment arrays below. A header without '/' counts as one segment, and a
                // null header counts as an empty one.
                for (int c = 0; c < columnCount; c++)
                {
                    string header = headers[c]??string.Empty; int segmentCount = 1;
                    if (header.Contains('/')) segmentCount = header.Split('/').Length;
                    if (segmentCount > maxSegments) maxSegments = segmentCount;
                }
                // counters holds, for each column and segment position, the trailing number taken
                // from it, or 0. maxCounters holds the largest counter seen at each position.
                // segmentNames lists the plain names seen at each position.
                int[,] counters = new int[columnCount, maxSegments];
                int[] maxCounters = new int[maxSegments];
                List<string>[] segmentNames = new List<string>[maxSegments];
                for (int x = 0; x < maxSegments; x++) segmentNames[x] = new List<string>();
                for (int c = 0; c < columnCount; c++)
                {
                    string header = headers[c]??string.Empty;
                    string[] segments;
                    if (header.Contains('/')) segments = header.Split('/');
                    else segments = [header];
                    for (int s1 = 0; s1 < segments.Length; s1++)
                    {
                        string segment = segments[s1];
                        // A segment counts as numbered only if the text after its last '-' parses
                        // as an int and the part before it is already a plain name at this
                        // position. Column order therefore matters: with headers "Q", "Q-2", the
                        // second gets counter 2, but "Q-2" placed before "Q" is recorded as a
                        // plain name.
                        if (segment.Contains(char.ToString('-')))
                        {
                            string suffix = segment.Substring(segment.LastIndexOf('-') + 1); int ctr = 0; bool isNumber = int.TryParse(suffix, out ctr);
                            if (isNumber)
                            {
                                string prefix = segment.Substring(0, segment.LastIndexOf('-'));
                                if (segmentNames[s1].Contains(prefix))
                                {
                                    counters[c, s1] = ctr; if (ctr > maxCounters[s1]) maxCounters[s1] = ctr;
                                }
                                else
                                {
                                    // A numbered-looking segment whose prefix is unknown is stored
                                    // whole as a new plain name. A later "Q-2" then does not match
                                    // it, because the lookup uses the prefix "Q".
                                    counters[c, s1] = 0; if (!segmentNames[s1].Contains(segment)) segmentNames[s1].Add(segment);
                                }
                            }
                            else
                            {
                                counters[c, s1] = 0; if (!segmentNames[s1].Contains(segment)) segmentNames[s1].Add(segment);
                            }
                        }
                        else
                        {
                            counters[c, s1] = 0; if (!segmentNames[s1].Contains(segment)) segmentNames[s1].Add(segment);
                        }
                    }
                }
                // maxCounter starts at 1, so a table with no counters still gets a one-digit
                // width.
                int maxCounter = 1; foreach (int max in maxCounters)
                {
                    if (maxCounter < max) maxCounter = max;
                }
                int digits = 6;
                // Sets the width every counter is padded to. For example, a largest counter of 12
                // gives 2 digits and 150 gives 3. Anything above 9999 is capped at 5, so larger
                // counters produce longer keys.
                if (maxCounter > 9999) digits = 5; else if (maxCounter > 999) digits = 4; else if (maxCounter > 99) digits = 3; else if (maxCounter > 9) digits = 2; else digits = 1;
                List<string> baseHeaders = new List<string>();
                List<int> baseTypes = new List<int>();
                int[] baseIndex = new int[columnCount];
                SortedList<string, List<int>> counterGroups = new SortedList<string, List<int>>();
                for (int c = 0; c < columnCount; c++)
                {
                    string header = headers[c]??string.Empty;
                    string[] segments;
                    if (header.Contains('/')) segments = header.Split('/');
                    else segments = [header];
                    StringBuilder baseHeader = new StringBuilder();
                    StringBuilder counterKey = new StringBuilder();
                    // For each column this loop builds two strings. One is the base header:
                    // segments joined with '/', with any counted "-number" suffix removed. The
                    // other is a counter key made of one fixed-width field per segment position.
                    for (int s = 0; s < maxSegments; s++)
                    {
                        if (segments.Length > s)
                        {
                            if (counters[c, s] == 0)
                            {
                                if (baseHeader.Length > 0) baseHeader.Append('/');
                                baseHeader.Append(segments[s]);
                            }
                            else
                            {
                                string trimmed = segments[s];
                                trimmed = trimmed.Substring(0, trimmed.LastIndexOf('-'));
                                if (baseHeader.Length > 0) baseHeader.Append('/');
                                baseHeader.Append(trimmed);
                            }
                            // Each counter is left-padded with aeCore.g[518] up to the digit
                            // width, so all keys have the same length per segment position.
                            char[] counterChars = counters[c, s].ToString().ToCharArray();
                            int padding = digits - counterChars.Length;
                            if (padding > 0)
                            {
                                for (int i = 0; i < padding; i++) counterKey.Append(aeCore.g[518]);
                            }
                            counterKey.Append(counterChars);
                        }
                        else
                        {
                            // Positions beyond this header's own segments are filled with padding
                            // only, which keeps the key length the same for every column.
                            for (int i = 0; i < digits; i++) counterKey.Append(aeCore.g[518]);
                        }
                    }
                    // Columns with the same base header map to one base column, recorded in
                    // baseIndex.
                    if (baseHeaders.Contains(baseHeader.ToString()))
                    {
                        for (int count = baseHeaders.Count, j = 0; j < count; j++)
                        {
                            if (baseHeaders[j] == baseHeader.ToString())
                            {
                                baseIndex[c] = j;
                                // When the columns of one base disagree on type, a base of type 0
                                // takes the column's type. Otherwise any mismatch with a non-zero
                                // type turns the base into type 1, which holds strings.
                                if (!(columnTypes[c] == baseTypes[j]))
                                {
                                    if (baseTypes[j] == 0) baseTypes[j] = columnTypes[c];
                                    else if (columnTypes[c] > 0) baseTypes[j] = 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        baseHeaders.Add(baseHeader.ToString());
                        baseIndex[c] = baseHeaders.Count - 1;
                        baseTypes.Add(columnTypes[c]);
                    }
                    // SortedList orders the keys with the default string comparer, and that order
                    // becomes the row offset of each counter combination. Columns with the same
                    // key share a group.
                    if (counterGroups.ContainsKey(counterKey.ToString())) counterGroups[counterKey.ToString()].Add(c); else counterGroups.Add(counterKey.ToString(), [c]);
                }
                Dictionary<int, int> rowOffsets = new Dictionary<int, int>();
                int groupIndex = 0; List<int> sharedColumns = new List<int>();
                // Each column's row offset is the sorted position of its counter key.
                // sharedColumns starts with the base columns of the first group. A base drops out
                // of it when a later group also writes to it.
                foreach (string key in counterGroups.Keys)
                {
                    foreach (int c in counterGroups[key])
                    {
                        rowOffsets[c] = groupIndex;
                        if (groupIndex == 0) sharedColumns.Add(baseIndex[c]); else if (sharedColumns.Contains(baseIndex[c])) sharedColumns.Remove(baseIndex[c]);
                    }
                    groupIndex++;
                }
                aeTable newTable = new aeTable(this);
                // Every source row expands to groupCount rows. For example, headers "ID", "Q",
                // "Q-2" over 2 rows give the keys "0" (ID, Q) and "2" (Q-2). That makes groupCount
                // 2, newRowCount 4, base columns ID and Q, and ID as the only shared column.
                int rowCount = currentTable.Ae2xw3gb;
                int groupCount = counterGroups.Count;
                int newRowCount = rowCount * groupCount;
                // Creates one column per base header, with an array of newRowCount empty slots of
                // the merged type. Type 0 gets the call that takes only the header.
                for (int baseCount = baseHeaders.Count, b = 0; b < baseCount; b++)
                {
                    int type = baseTypes[b];
                    if (type == 1)
                    {
                        string[] values = new string[newRowCount];
                        newTable.addColumn(values, baseHeaders[b]);
                    }
                    else if (type == 2)
                    {
                        double?[] values = new double?[newRowCount];
                        newTable.addColumn(values, baseHeaders[b]);
                    }
                    else if (type == 3)
                    {
                        DateTime?[] values = new DateTime?[newRowCount];
                        newTable.addColumn(values, baseHeaders[b]);
                    }
                    else
                    {
                        newTable.Aej1wqy(baseHeaders[b]);
                    }
                }
                // Before any copying, source columns whose type differs from their merged base are
                // converted in the current table itself through AeXZBk. That way the reads below
                // find arrays of the base's type. This changes the stored table even though it is
                // replaced afterwards.
                for (int c = 0; c < columnCount; c++)
                {
                    int target = baseIndex[c]; int targetType = baseTypes[target];
                    if (!(targetType == columnTypes[c]))
                    {
                        if (targetType == 1) currentTable.AeXZBk(c, currentTable.AejvQq(c));
                        else if (targetType == 2) currentTable.AeXZBk(c, currentTable.AeQG4bZ(c));
                        else if (targetType == 3) currentTable.AeXZBk(c, currentTable.AeJv7q5z(c));
                    }
                }
                // Copies each non-null value into slot r * groupCount + offset of its base column.
                // usedOffsets records which counter groups actually have data in this row.
                for (int r = 0; r < rowCount; r++)
                {
                    List<int> usedOffsets = new List<int>();
                    for (int c = 0; c < columnCount; c++)
                    {
                        int target = baseIndex[c];
                        int type = baseTypes[target];
                        if (type == 1)
                        {
                            string[] values = currentTable.Aex1xZK[c];
                            if (values[r] != null)
                            {
                                string[] targetValues = newTable.Aex1xZK[target];
                                int offset = rowOffsets[c];
                                if (!usedOffsets.Contains(offset)) usedOffsets.Add(offset);
                                // With groupCount 2, source row 1's "Q-2" value lands in slot 1 *
                                // 2 + 1 = 3 of column Q, and its "Q" value in slot 2.
                                targetValues[r * groupCount + offset] = values[r];
                            }
                        }
                        else if (type == 2)
                        {
                            double?[] values = currentTable.AeJ6bzg[c];
                            if (values[r] != null)
                            {
                                double?[] targetValues = newTable.AeJ6bzg[target];
                                int offset = rowOffsets[c];
                                if (!usedOffsets.Contains(offset)) usedOffsets.Add(offset);
                                targetValues[r * groupCount + offset] = values[r];
                            }
                        }
                        else if (type == 3)
                        {
                            DateTime?[] values = currentTable.Ae6xj8wV[c];
                            if (values[r] != null)
                            {
                                DateTime?[] targetValues = newTable.Ae6xj8wV[target];
                                int offset = rowOffsets[c];
                                if (!usedOffsets.Contains(offset)) usedOffsets.Add(offset);
                                targetValues[r * groupCount + offset] = values[r];
                            }
                        }
                    }
                    // Only when a row spreads over more than one group are the shared columns
                    // repeated into every used slot. In the example, ID is written to slots 2 and
                    // 3 for row 1, so each folded row keeps its identifier.
                    if (usedOffsets.Count > 1)
                    {
                        foreach (int target in sharedColumns)
                        {
                            int sourceIndex = 0;
                            // The value is read from the first source column that maps to this
                            // base. sourceIndex stays 0 if none is found.
                            for (int x = 0; x < baseIndex.Length; x++)
                            {
                                if (baseIndex[x] == target) { sourceIndex = x; break; }
                            }
                            int type = baseTypes[target];
                            if (type == 1)
                            {
                                string[] values = currentTable.Aex1xZK[sourceIndex];
                                string[] targetValues = newTable.Aex1xZK[target];
                                foreach (int offset in usedOffsets)
                                {
                                    targetValues[r * groupCount + offset] = values[r];
                                }
                            }
                            else if (type == 2)
                            {
                                double?[] values = currentTable.AeJ6bzg[sourceIndex];
                                double?[] targetValues = newTable.AeJ6bzg[target];
                                foreach (int offset in usedOffsets)
                                {
                                    targetValues[r * groupCount + offset] = values[r];
                                }
                            }
                            else if (type == 3)
                            {
                                DateTime?[] values = currentTable.Ae6xj8wV[sourceIndex];
                                DateTime?[] targetValues = newTable.Ae6xj8wV[target];
                                foreach (int offset in usedOffsets)
                                {
                                    targetValues[r * groupCount + offset] = values[r];
                                }
                            }
                        }
                    }
                }
                // The folded table is passed through AeG4xx(true, false), and that call's return
                // value is what gets stored.
                aeTable result = newTable.AeG4xx(true, false);
                Ae7xW7w0w["ᴁ Current Table"] = result;
            }
            else if (Ae6jbjG.ContainsKey(aeCore.g[520]))
            {
                // Removes columns in a real run only. The new table copies every column that is
                // not listed, in the original order.
                if (execute)
                {
                    aeTable newTable = new aeTable(this);
                    Dictionary<int, string> headers = currentTable.Aejk8zw;
                    Dictionary<int, int> columnTypes = currentTable.Ae3xzj4x;
                    List<string> names = Aeq7k3bZ(aeCore.g[521]);
                    List<string> letters = Aeq7k3bZ(aeCore.g[522]);
                    // Names take precedence. The letter list is consulted only when no names were
                    // given.
                    if (names.Count > 0)
                    {
                        for (int count = headers.Count, index = 0; index < count; index++)
                        {
                            if (!names.Contains(headers[index]))
                            {
                                if (columnTypes[index] == 3) newTable.addColumn(currentTable.AeJWGY(index), headers[index]);
                                else if (columnTypes[index] == 2) newTable.addColumn(currentTable.AeJx7qJ(index), headers[index]);
                                else if (columnTypes[index] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(index), headers[index]);
                                else newTable.Aej1wqy(headers[index]);
                            }
                        }
                    }
                    else if (letters.Count > 0)
                    {
                        for (int count = headers.Count, index = 0; index < count; index++)
                        {
                            // Each index is turned into its letter reference through
                            // aeCore.IndexToLetters and compared with the listed references as
                            // exact strings.
                            string letter = aeCore.IndexToLetters(index);
                            if (!letters.Contains(letter))
                            {
                                if (columnTypes[index] == 3) newTable.addColumn(currentTable.AeJWGY(index), headers[index]);
                                else if (columnTypes[index] == 2) newTable.addColumn(currentTable.AeJx7qJ(index), headers[index]);
                                else if (columnTypes[index] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(index), headers[index]);
                                else newTable.Aej1wqy(headers[index]);
                            }
                        }
                    }
                    Ae7xW7w0w["ᴁ Current Table"] = newTable;
                }
            }
            else if (Ae6jbjG.ContainsKey(aeCore.g[523]))
            {
                // Inserts a new column next to each listed column, in a real run only. If several
                // columns match, each gets its own copy of the new column, all with the same name.
                if (execute)
                {
                    aeTable newTable = new aeTable(this);
                    Dictionary<int, string> headers = currentTable.Aejk8zw;
                    Dictionary<int, int> columnTypes = currentTable.Ae3xzj4x;
                    List<string> names = Aeq7k3bZ(aeCore.g[524]);
                    List<string> letters = Aeq7k3bZ(aeCore.g[525]);
                    string newName = Ae2x1kQv(aeCore.g[526]);
                    // Names and values that contain '!' are passed through the awaited Ae9qJy0q
                    // together with cts before use.
                    if (newName.Contains(char.ToString('!'))) newName = await Ae9qJy0q(newName, cts);
                    string newValue = Ae2x1kQv(aeCore.g[527]);
                    if (newValue.Contains(char.ToString('!'))) newValue = await Ae9qJy0q(newValue, cts);
                    string newType = Ae2x1kQv(aeCore.g[528]);
                    // When no type is given, it defaults to the one in aeCore.g[529], which the
                    // branches below fill with the value as a string.
                    if (string.IsNullOrEmpty(newType)) newType = aeCore.g[529];
                    bool insertAfter = Ae1qZK0x(aeCore.g[530]);
                    if (names.Count > 0)
                    {
                        for (int count = headers.Count, index = 0; index < count; index++)
                        {
                            // Without the after flag, the new column goes in front of the matched
                            // column. With it, the same code runs after the original column has
                            // been copied.
                            if (!insertAfter)
                            {
                                if (names.Contains(headers[index]))
                                {
                                    // The numbering type ignores the value and fills 1-based row
                                    // numbers as doubles: 1, 2, 3 for a three-row table.
                                    if (newType == aeCore.g[531])
                                    {
                                        double?[] values = new double?[currentTable.Ae2xw3gb];
                                        for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = (double)(r + 1);
                                        newTable.addColumn(values, newName);
                                    }
                                    else if (!string.IsNullOrEmpty(newValue))
                                    {
                                        // With a non-empty value, each row gets that value as a
                                        // string, a double or a DateTime. A type that matches none
                                        // of these adds no column. An empty value instead adds a
                                        // column through the call that takes only the new name.
                                        if (newType == aeCore.g[529])
                                        {
                                            string[] values = new string[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = newValue;
                                            newTable.addColumn(values, newName);
                                        }
                                        else if (newType == aeCore.g[532])
                                        {
                                            double?[] values = new double?[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = Convert.ToDouble(newValue, CultureInfo.CurrentCulture);
                                            newTable.addColumn(values, newName);
                                        }
                                        else if (newType == aeCore.g[156])
                                        {
                                            DateTime?[] values = new DateTime?[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = Convert.ToDateTime(newValue, CultureInfo.CurrentCulture);
                                            newTable.addColumn(values, newName);
                                        }
                                    }
                                    else newTable.Aej1wqy(newName);
                                }
                            }
                            // Every original column is copied whether or not it matched, so this
                            // branch only ever adds columns.
                            if (columnTypes[index] == 3) newTable.addColumn(currentTable.AeJWGY(index), headers[index]);
                            else if (columnTypes[index] == 2) newTable.addColumn(currentTable.AeJx7qJ(index), headers[index]);
                            else if (columnTypes[index] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(index), headers[index]);
                            else newTable.Aej1wqy(headers[index]);
                            if (insertAfter)
                            {
                                if (names.Contains(headers[index]))
                                {
                                    if (newType == aeCore.g[531])
                                    {
                                        double?[] values = new double?[currentTable.Ae2xw3gb];
                                        for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = (double)(r + 1);
                                        newTable.addColumn(values, newName);
                                    }
                                    else if (!string.IsNullOrEmpty(newValue))
                                    {
                                        if (newType == aeCore.g[529])
                                        {
                                            string[] values = new string[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = newValue;
                                            newTable.addColumn(values, newName);
                                        }
                                        else if (newType == aeCore.g[532])
                                        {
                                            double?[] values = new double?[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = Convert.ToDouble(newValue, CultureInfo.CurrentCulture);
                                            newTable.addColumn(values, newName);
                                        }
                                        else if (newType == aeCore.g[156])
                                        {
                                            DateTime?[] values = new DateTime?[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = Convert.ToDateTime(newValue, CultureInfo.CurrentCulture);
                                            newTable.addColumn(values, newName);
                                        }
                                    }
                                    else newTable.Aej1wqy(newName);
                                }
                            }
                        }
                    }
                    else if (letters.Count > 0)
                    {
                        // Same insertion as above, with each column matched through its letter
                        // reference from aeCore.IndexToLetters instead of its header.
                        for (int count = headers.Count, index = 0; index < count; index++)
                        {
                            string letter = aeCore.IndexToLetters(index);
                            if (!insertAfter)
                            {
                                if (letters.Contains(letter))
                                {
                                    if (newType == aeCore.g[531])
                                    {
                                        double?[] values = new double?[currentTable.Ae2xw3gb];
                                        for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = (double)(r + 1);
                                        newTable.addColumn(values, newName);
                                    }
                                    else if (!string.IsNullOrEmpty(newValue))
                                    {
                                        if (newType == aeCore.g[529])
                                        {
                                            string[] values = new string[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = newValue;
                                            newTable.addColumn(values, newName);
                                        }
                                        else if (newType == aeCore.g[532])
                                        {
                                            double?[] values = new double?[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = Convert.ToDouble(newValue, CultureInfo.CurrentCulture);
                                            newTable.addColumn(values, newName);
                                        }
                                        else if (newType == aeCore.g[156])
                                        {
                                            DateTime?[] values = new DateTime?[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = Convert.ToDateTime(newValue, CultureInfo.CurrentCulture);
                                            newTable.addColumn(values, newName);
                                        }
                                    }
                                    else newTable.Aej1wqy(newName);
                                }
                            }
                            if (columnTypes[index] == 3) newTable.addColumn(currentTable.AeJWGY(index), headers[index]);
                            else if (columnTypes[index] == 2) newTable.addColumn(currentTable.AeJx7qJ(index), headers[index]);
                            else if (columnTypes[index] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(index), headers[index]);
                            else newTable.Aej1wqy(headers[index]);
                            // The insert-after path mirrors the insert-before path exactly. Only
                            // its position relative to the original column differs.
                            if (insertAfter)
                            {
                                if (letters.Contains(letter))
                                {
                                    if (newType == aeCore.g[531])
                                    {
                                        double?[] values = new double?[currentTable.Ae2xw3gb];
                                        for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = (double)(r + 1);
                                        newTable.addColumn(values, newName);
                                    }
                                    else if (!string.IsNullOrEmpty(newValue))
                                    {
                                        if (newType == aeCore.g[529])
                                        {
                                            string[] values = new string[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = newValue;
                                            newTable.addColumn(values, newName);
                                        }
                                        else if (newType == aeCore.g[532])
                                        {
                                            double?[] values = new double?[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = Convert.ToDouble(newValue, CultureInfo.CurrentCulture);
                                            newTable.addColumn(values, newName);
                                        }
                                        else if (newType == aeCore.g[156])
                                        {
                                            DateTime?[] values = new DateTime?[currentTable.Ae2xw3gb];
                                            for (int r = 0; r < currentTable.Ae2xw3gb; r++) values[r] = Convert.ToDateTime(newValue, CultureInfo.CurrentCulture);
                                            newTable.addColumn(values, newName);
                                        }
                                    }
                                    else newTable.Aej1wqy(newName);
                                }
                            }
                        }
                    }
                    // Stores the widened table. If neither names nor letters were given, it holds
                    // the original columns unchanged.
                    Ae7xW7w0w["ᴁ Current Table"] = newTable;
                }
            }
            else if (Ae6jbjG.ContainsKey(aeCore.g[509]))
            {
                // Renaming edits the current table in place and runs before the optional selection
                // below, so the selection sees the new headers.
                if (Ae6jbjG.ContainsKey(aeCore.g[533]))
                {
                    List<string> renames = Aeq7k3bZ(aeCore.g[533]);
                    foreach (string cmd in renames)
                    {
                        // Each entry is split at its first space into a column reference and the
                        // new header text. For example, "C Total Sales" gives reference "C" and
                        // text "Total Sales".
                        int spc = ( cmd ?? string.Empty).IndexOf(' ');
                        // Entries with no space, or with a space as their last character, are
                        // skipped.
                        if (spc > -1 && spc < cmd.Length - 1)
                        {
                            string reference = cmd.Substring(0, spc);
                            string text = cmd.Substring(spc + 1);
                            // If the reference points past the last column, the loop below appends
                            // columns with empty headers through Aej1wqy until that index exists.
                            // The index and text are then passed to Ae2xW7x6y.
                            int columnIndex = aeCore.Ae4j7y0j4j(reference);
                            while (columnIndex > currentTable.Aejk8zw.Count - 1) currentTable.Aej1wqy(string.Empty);
                            currentTable.Ae2xW7x6y(columnIndex, text);
                        }
                    }
                }
                // Builds a table from a comma-separated list of references, in the listed order. A
                // reference listed twice is copied twice.
                if (Ae6jbjG.ContainsKey(aeCore.g[510]))
                {
                    aeTable newTable = new aeTable(this);
                    Dictionary<int, string> headers = currentTable.Aejk8zw;
                    Dictionary<int, int> columnTypes = currentTable.Ae3xzj4x;
                    string cmd = Ae3qBkz(aeCore.g[510]);
                    // The option text is split on ',' as it stands, and each piece goes to
                    // aeCore.Ae4j7y0j4j unchanged.
                    string[] references = (cmd ?? string.Empty).Split(',');
                    foreach (string reference in references)
                    {
                        int index = aeCore.Ae4j7y0j4j(reference);
                        // References past the last column are skipped without an error.
                        if (index < currentTable.Aejk8zw.Count)
                        {
                            if (columnTypes[index] == 1) newTable.addColumn(currentTable.AeJ3g5zZ(index), headers[index]);
                            else if (columnTypes[index] == 2) newTable.addColumn(currentTable.AeJx7qJ(index), headers[index]);
                            else if (columnTypes[index] == 3) newTable.addColumn(currentTable.AeJWGY(index), headers[index]);
                            else newTable.Aej1wqy(headers[index]);
                        }
                    }
                    // Columns not referenced are dropped when the new table replaces the current
                    // one.
                    Ae7xW7w0w["ᴁ Current Table"] = newTable;
                }
            }
            // Every path that reaches this point reports success with null, including branches
            // that skipped their work because execute was false.
            return null;
        }
    }
}
