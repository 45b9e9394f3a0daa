/*
 * Runs table commands against the shared dictionary Ae7xW7w0w, whose "ᴁ Current Table" entry every
 * method here creates if it is missing. Each method first reads its settings: single values
 * through Ae2x1kQv, lists through Aeq7k3bZ and booleans through Ae1qZK0x. Columns are chosen
 * either by ID, mapped to an index by aeCore.Ae4j7y0j4j, or by exact header text. The resulting
 * index list is passed to aeTable methods. Most commands build a new aeTable and store it back
 * under the current-table key, so later commands see the result. Errors come back as strings, and
 * null is returned when no step sets one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;
using System.Reflection.Metadata;
using System.Threading;


namespace PririTia
{
    public partial class CommandEngine // Table manipulation commands
    {
        /// <summary>
        /// Selects columns from the current table according to the mode setting, then passes them
        /// to the aeTable method for that mode. The selection runs only while table.Ae2xw3gb is
        /// above zero. The general path (any mode other than g[535] to g[538]) skips IDs that are
        /// out of range and can extend the selection to the end. The g[535] to g[538] modes instead
        /// return g[540] on any unknown column.
        /// </summary>
        private async Task<string> AeJjWJ(string command, CancellationTokenSource cts)
        {
            // A cancelled run returns null, which is the same value a run with no error returns.
            if (cts.IsCancellationRequested) return null;

            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));    // Ensure table exists
            string err = null;
            // This reference is read before any command runs. The command modes act on this
            // object, and none of them swaps it out of the dictionary.
            aeTable table = Ae7xW7w0w["ᴁ Current Table"];

            // Get column header list and types
            Dictionary<int, string> headers = table.Aejk8zw;
            Dictionary<int, int> types = table.Ae3xzj4x;
            // When true, keys are column IDs converted by aeCore.Ae4j7y0j4j. When false, keys must
            // equal a header string exactly.
            bool useColumnIds = Ae1qZK0x(aeCore.g[509]);

            List<int> columns = new List<int>();

            // Bounds check for IDs. An index at or beyond this count is either dropped or
            // rejected, depending on the mode.
            int columnCount = table.Aejk8zw.Count;

            bool extendToEnd = false;
            // The same mode string drives both the column-selection branch and the command
            // dispatch further down.
            string mode = Ae2x1kQv(aeCore.g[534]);

            // If Ae2xw3gb is zero, columns stays empty. Most command branches then return null,
            // but mode g[535] still calls its table method with an empty list.
            if (table.Ae2xw3gb > 0)
            {
                if (!mode.Equals(aeCore.g[535]) && !mode.Equals(aeCore.g[536]) && !mode.Equals(aeCore.g[537]) && !mode.Equals(aeCore.g[538]))
                {   // Get column selection to be common throughout the choice of column selection modes
                    if (useColumnIds)
                    {
                        List<string> keys = Aeq7k3bZ(aeCore.g[512]);
                        // "ZZZ" is a marker rather than a column ID. It is never converted and
                        // only sets extendToEnd.
                        if (keys.Contains("ZZZ")) extendToEnd = true;

                        foreach (string key in keys)
                            if (key != "ZZZ")
                            {
                                int index = aeCore.Ae4j7y0j4j(key);
                                // In this general path, an ID past the last column is silently
                                // skipped instead of causing an error.
                                if (index < columnCount) columns.Add(index);
                            }
                    }
                    else    // Column header
                    {
                        // Header mode reads its keys from a different setting than ID mode.
                        List<string> keys = Aeq7k3bZ(aeCore.g[539]);

                        foreach (string key in keys)
                        {
                            bool found = false;

                            for (int count = headers.Count, i = 0; i < count; i++)
                            {
                                if (key == headers[i])
                                {
                                    found = true;
                                    columns.Add(i);
                                    break;
                                }
                            }
                            if (!found)
                            {
                                // An unmatched header is tolerated only when the key list contains
                                // "LastColumn" and at least one column has already matched.
                                // Otherwise the whole command stops with g[540].
                                if (keys.Contains("LastColumn") && columns.Count > 0)  // Special case
                                {
                                    extendToEnd = true;
                                }
                                else return aeCore.g[540];
                            }
                        }
                    }
                    if (extendToEnd && columns.Count > 0)
                    {
                        // Sorting lets the largest selected index act as the starting point for
                        // extension. Example: selected {3,1} becomes {1,3} and extension starts at
                        // 4.
                        columns.Sort();
                        int last = columns[columns.Count - 1];
                        if (last + 1 < headers.Count)
                        {

                            for (int count = headers.Count, i = last + 1; i < count; i++)
                                if (types[i] == 2 || types[i] == 0) columns.Add(i);
                        }
                    }
                }   // Column selecttion common part complete
                else if (mode.Equals(aeCore.g[535]))
                {
                    if (useColumnIds)
                    {
                        // Unlike the general path, any ID in this mode that is out of range aborts
                        // with g[540].
                        List<string> keys = Aeq7k3bZ(aeCore.g[541]);
                        foreach (string key in keys)
                        {
                            int index = aeCore.Ae4j7y0j4j(key);
                            if (index < columnCount) columns.Add(index);
                            else return aeCore.g[540];
                        }
                    }
                    else
                    {
                        // Every listed header must match, or the command returns g[540].
                        List<string> keys = Aeq7k3bZ(aeCore.g[542]);
                        foreach (string key in keys)
                        {
                            bool found = false;

                            for (int count = headers.Count, i = 0; i < count; i++)
                            {
                                if (key == headers[i])
                                {
                                    found = true;
                                    columns.Add(i);
                                    break;
                                }
                            }
                            if (!found)
                            {
                                return aeCore.g[540];
                            }
                        }
                    }
                }
                else if (mode.Equals(aeCore.g[536]))
                {
                    if (useColumnIds)
                    {
                        // Mode g[536] selects columns exactly as g[535] does, including the strict
                        // range check.
                        List<string> keys = Aeq7k3bZ(aeCore.g[541]);
                        foreach (string key in keys)
                        {
                            int index = aeCore.Ae4j7y0j4j(key);
                            if (index < columnCount) columns.Add(index);
                            else return aeCore.g[540];
                        }
                    }
                    else
                    {
                        List<string> keys = Aeq7k3bZ(aeCore.g[542]);
                        foreach (string key in keys)
                        {
                            bool found = false;

                            for (int count = headers.Count, i = 0; i < count; i++)
                            {
                                if (key == headers[i])
                                {
                                    found = true;
                                    columns.Add(i);
                                    break;
                                }
                            }
                            if (!found)
                            {
                                return aeCore.g[540];
                            }
                        }
                    }
                }
                else if (mode.Equals(aeCore.g[537]))
                {
                    if (useColumnIds)
                    {
                        // Only the first key is used: the loop breaks after adding it, so this
                        // mode has a single start column.
                        List<string> keys = Aeq7k3bZ(aeCore.g[541]);
                        foreach (string key in keys)
                        {
                            int index = aeCore.Ae4j7y0j4j(key);
                            if (index < columnCount)
                            {
                                columns.Add(index);
                                break;
                            }
                            else return aeCore.g[540];
                        }
                        // The end column likewise comes from just the first end key.
                        List<string> endKeys = Aeq7k3bZ(aeCore.g[543]);
                        foreach (string key in endKeys)
                        {
                            if (key == "ZZZ")
                            {
                                // "ZZZ" stands for the last column, taken as types.Count - 1.
                                // Example: with 5 types it adds index 4.
                                columns.Add(types.Count - 1);
                                break;
                            }
                            int index = aeCore.Ae4j7y0j4j(key);
                            if (index < columnCount)
                            {
                                columns.Add(index);
                                break;
                            }
                            else return aeCore.g[540];
                        }
                    }
                    else
                    {
                        // In header mode every start key is added, not only the first, and each
                        // must match.
                        List<string> keys = Aeq7k3bZ(aeCore.g[542]);

                        foreach (string key in keys)
                        {
                            bool found = false;

                            for (int count = headers.Count, i = 0; i < count; i++)
                            {
                                if (key == headers[i])
                                {
                                    found = true;
                                    columns.Add(i);
                                    break;
                                }
                            }
                            if (!found)
                            {
                                return aeCore.g[540];
                            }
                        }
                        // End keys are matched against headers the same way, and each one adds its
                        // index.
                        List<string> endKeys = Aeq7k3bZ(aeCore.g[544]);
                        foreach (string key in endKeys)
                        {
                            bool found = false;
                            int count = headers.Count;

                            for (int i = 0; i < count; i++)
                            {
                                if (key == headers[i])
                                {
                                    found = true;
                                    columns.Add(i);
                                    break;
                                }
                            }
                            if (!found)
                            {
                                // "LastColumn" resolves to the final index. The loop leaves
                                // lastIndex at types.Count - 1, or 0 when types is empty. Example:
                                // 4 types gives 3.
                                if (key == "LastColumn")
                                {
                                    int lastIndex;
                                    lastIndex = 0;
                                    for (int i = 0; i < types.Count; i++)
                                    {
                                        lastIndex = i;
                                    }
                                    columns.Add(lastIndex);
                                }
                                else return aeCore.g[540];
                            }
                        }
                    }
                }
                else if (mode.Equals(aeCore.g[538]))
                {
                    if (useColumnIds)
                    {
                        // The range mode reads one start value and one end value, not lists.
                        string key = Ae2x1kQv(aeCore.g[541]);
                        int index = aeCore.Ae4j7y0j4j(key);
                        if (index < columnCount)
                        {
                            columns.Add(index);
                        }
                        else return aeCore.g[540];

                        // The start column is the only entry so far, so last equals index.
                        int last = columns[columns.Count - 1];
                        string endKey = Ae2x1kQv(aeCore.g[543]);
                        int endIndex = aeCore.Ae4j7y0j4j(endKey);

                        // Fills the columns after the start up to and including endIndex. Example:
                        // start 2, end 4, 7 types gives {2,3,4}. An end at or before the start
                        // leaves only {2}.
                        if (last + 1 < types.Count)
                        {
                            for (int i = last + 1; i < types.Count; i++)
                            {
                                if (i > endIndex) continue;
                                columns.Add(i);
                            }
                        }
                    }
                    else
                    {
                        // Header form of the range: the start header must match exactly or the
                        // command returns g[540].
                        string key = Ae2x1kQv(aeCore.g[542]);
                        {
                            bool found = false;
                            {
                                for (int count = headers.Count, i = 0; i < count; i++)
                                {
                                    if (key == headers[i])
                                    {
                                        found = true;
                                        columns.Add(i);
                                        break;
                                    }
                                }
                            }
                            if (!found)
                            {
                                return aeCore.g[540];
                            }
                        }

                        int last = columns[columns.Count - 1];
                        // If the end header matches nothing and is not "LastColumn", the command
                        // returns g[540] before this default is used.
                        int endIndex = last;
                        string endKey = Ae2x1kQv(aeCore.g[544]);
                        {
                            bool found = false;
                            {
                                for (int count = headers.Count, i = 0; i < count; i++)
                                {
                                    if (endKey == headers[i])
                                    {
                                        found = true;
                                        endIndex = i;
                                        break;
                                    }
                                }
                            }
                            if (!found)
                            {
                                // headers.Count lies past every valid index, so the fill below
                                // runs through types.Count - 1.
                                if (endKey == "LastColumn") endIndex = headers.Count;
                                else return aeCore.g[540];
                            }
                        }
                        if (last + 1 < types.Count)
                        {
                            for (int i = last + 1; i < types.Count; i++)
                            {
                                if (i > endIndex) continue;
                                columns.Add(i);
                            }
                        }
                    }
                }
            }// end columns selection

            // The command branches start here. Each one reads its own settings, so only the
            // matched mode's arguments are fetched.
            if (mode == aeCore.g[545])
            {
                if (table.Ae2xw3gb == 0) return null;

                string firstArg = Ae2x1kQv(aeCore.g[546]);
                // The second argument goes through Ae9qJy0q, which is awaited and receives the
                // cancellation source.
                string secondArg = await Ae9qJy0q(Ae2x1kQv(aeCore.g[547]), cts);

                // AejZW3x is called once per selected column. err is overwritten on each pass, so
                // only the last column's result is returned.
                foreach (int column in columns)
                    err = table.AejZW3x(column, firstArg, secondArg);
            }
            else if (mode == aeCore.g[548])
            {
                if (table.Ae2xw3gb == 0) return null;

                string firstArg = Ae2x1kQv(aeCore.g[549]);
                string secondArg = Ae2x1kQv(aeCore.g[550]);

                err = table.AeQqjJ(columns, firstArg, secondArg);
            }
            else if (mode == aeCore.g[551])
            {
                if (table.Ae2xw3gb == 0) return null;

                string firstArg = Ae2x1kQv(aeCore.g[552]);
                string secondArg = Ae2x1kQv(aeCore.g[553]);

                err = table.Aeqjw3z(columns, firstArg, secondArg);
            }
            else if (mode == aeCore.g[554])
            {
                if (table.Ae2xw3gb == 0) return null;

                string sizeText = Ae2x1kQv(aeCore.g[555]);
                string secondArg = Ae2x1kQv(aeCore.g[556]);
                string thirdArg = Ae2x1kQv(aeCore.g[557]);

                int value = 0;
                bool ok = int.TryParse(sizeText, out value);
                // A size that is not an integer, or is zero, returns g[558] and leaves the table
                // untouched.
                if (!ok || value == 0) return aeCore.g[558];

                err = table.AeQVwK(columns, value, secondArg, thirdArg);
            }
            else if (mode == aeCore.g[559])
            {
                if (table.Ae2xw3gb == 0) return null;

                string firstArg = Ae2x1kQv(aeCore.g[560]);
                string secondArg = Ae2x1kQv(aeCore.g[561]);
                string thirdArg = Ae2x1kQv(aeCore.g[562]);

                err = table.Ae9qK7qJ(columns, firstArg, secondArg, thirdArg);
            }
            else if (mode == aeCore.g[535])
            {
                string targetName = Ae2x1kQv(aeCore.g[563]);
                string value = await Ae9qJy0q(Ae2x1kQv(aeCore.g[139]), cts);
                // The match-mode text is turned into a CommandEngine.ColumnOperation by Aex3kqq
                // before it is passed on.
                CommandEngine.ColumnOperation matchMode = Aex3kqq(Ae2x1kQv(aeCore.g[564]));

                err = table.AeQ5vWJ(columns, targetName, matchMode, value);
            }
            else if (mode == aeCore.g[536])
            {
                string targetName = Ae2x1kQv(aeCore.g[563]);
                // With Ae2xw3gb at zero, this mode only calls Aej1wqy with the target name and
                // returns null.
                if (table.Ae2xw3gb == 0)
                {
                    table.Aej1wqy(targetName);
                    return null;
                }
                CommandEngine.ColumnOperation matchMode = Aex3kqq(Ae2x1kQv(aeCore.g[564]));
                string thirdArg = Ae2x1kQv(aeCore.g[565]);

                err = table.AevWJ(columns, targetName, matchMode, thirdArg);
            }
            else if (mode == aeCore.g[537])
            {
                string targetName = Ae2x1kQv(aeCore.g[563]);
                // Mode g[537] handles Ae2xw3gb at zero the same way, calling only Aej1wqy.
                if (table.Ae2xw3gb == 0)
                {
                    table.Aej1wqy(targetName);
                    return null;
                }
                // This mode reads its match mode from g[566] instead of g[564].
                CommandEngine.ColumnOperation matchMode = Aex3kqq(Ae2x1kQv(aeCore.g[566]));

                err = table.Ae7qVwx(columns, targetName, matchMode);
            }
            else if (mode == aeCore.g[538])
            {
                string targetName = Ae2x1kQv(aeCore.g[563]);
                // Mode g[538] also calls only Aej1wqy when Ae2xw3gb is zero.
                if (table.Ae2xw3gb == 0)
                {
                    table.Aej1wqy(targetName);
                    return null;
                }
                CommandEngine.ColumnOperation matchMode = Aex3kqq(Ae2x1kQv(aeCore.g[567]));

                err = table.Ae7gg5k(columns, targetName, matchMode);
            }
            return err;
        }
        /// <summary>
        /// Combines the current table with another table, taken either from the source text through
        /// AeJkqJ.AeG3xj or from a named dictionary entry. The output of Ae9jqJ2b is written to a
        /// fresh aeTable.
        /// </summary>
        private async Task<string> Ae3jbY6k(string p, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));    // Ensure table exists
            string tableName = Ae2x1kQv(aeCore.g[499]);
            // When this flag is set, the table name is first passed through the awaited Ae5vx0b.
            if (Ae1qZK0x(aeCore.g[500])) tableName = await Ae5vx0b(tableName, cts);

            string source = Ae2x1kQv(aeCore.g[501]);
            if (Ae1qZK0x(aeCore.g[502])) source = await Ae5vx0b(source, cts);

            aeTable other = null;
            // A non-empty source takes priority over tableName. If both are empty, other stays
            // null and g[569] is returned.
            if (!string.IsNullOrEmpty(source)) other = await AeJkqJ.AeG3xj(source, cts);
            else if (!string.IsNullOrEmpty(tableName))
            {
                // A name that is not in the dictionary returns g[568] before anything is read.
                if (!Ae7xW7w0w.ContainsKey(tableName)) return aeCore.g[568];
                other = Ae7xW7w0w[tableName];
            }

            if (other == null) return aeCore.g[569];

            aeTable current = Ae7xW7w0w["ᴁ Current Table"];
            aeTable result = new aeTable(this);

            // Key columns are given as header text.
            List<string> keys = Aeq7k3bZ(aeCore.g[539]);

            bool firstOption = Ae1qZK0x(aeCore.g[570]);
            bool secondOption = Ae1qZK0x(aeCore.g[571]);
            bool ignoreCase = Ae1qZK0x("ignorecase");
            bool extraOption = Ae1qZK0x(aeCore.g[572]);

            string spec1 = Ae2x1kQv(aeCore.g[573]);
            // Each of the three specs is turned into a CommandEngine.AggregateFunction by Aeq4gVW.
            CommandEngine.AggregateFunction set1 = Aeq4gVW(spec1);

            string spec2 = Ae2x1kQv(aeCore.g[574]);
            CommandEngine.AggregateFunction set2 = Aeq4gVW(spec2);

            string spec3 = Ae2x1kQv(aeCore.g[575]);
            CommandEngine.AggregateFunction set3 = Aeq4gVW(spec3);

            string err = current.Ae9jqJ2b(other, result, keys, firstOption, secondOption, ignoreCase, extraOption, set1, set2, set3);
            // The new table replaces the current one whether or not err is set.
            Ae7xW7w0w["ᴁ Current Table"] = result;

            return err;
        }

        /// <summary>
        /// Reads another table the same way Ae3jbY6k does, then runs one of two operations on it.
        /// Mode g[582] changes the current table in place through Ae8qGb0j. Any other mode builds a
        /// new table with Ae2j5q3j6y.
        /// </summary>
        private async Task<string> AeJB7yV(string command, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));    // Ensure table exists
            string tableName = Ae2x1kQv(aeCore.g[499]);
            if (Ae1qZK0x(aeCore.g[500])) tableName = await Ae5vx0b(tableName, cts);

            string source = Ae2x1kQv(aeCore.g[501]);
            if (Ae1qZK0x(aeCore.g[502])) source = await Ae5vx0b(source, cts);

            aeTable other = null;
            if (!string.IsNullOrEmpty(source)) other = await AeJkqJ.AeG3xj(source, cts);
            else if (!string.IsNullOrEmpty(tableName))
            {
                if (!Ae7xW7w0w.ContainsKey(tableName)) return aeCore.g[568];
                other = Ae7xW7w0w[tableName];
            }

            // Neither a source nor a known table name yielded a table.
            if (other == null) return aeCore.g[569];

            aeTable current = Ae7xW7w0w["ᴁ Current Table"];
            aeTable result = new aeTable(this);

            List<string> keys = Aeq7k3bZ(aeCore.g[539]);

            bool ignoreCase = Ae1qZK0x("ignorecase");
            bool extraOption = Ae1qZK0x(aeCore.g[572]);

            string mode = Ae2x1kQv(aeCore.g[576]);
            string spec3 = Ae2x1kQv(aeCore.g[575]);
            string spec2 = Ae2x1kQv(aeCore.g[574]);

            List<string> list = Aeq7k3bZ(aeCore.g[577]);
            string arg1 = Ae2x1kQv(aeCore.g[578]);
            string arg2 = Ae2x1kQv(aeCore.g[579]);

            string arg3 = Ae2x1kQv(aeCore.g[580]);

            string arg4 = Ae2x1kQv(aeCore.g[581]);

            string err;
            // In this branch, result is created but never stored. The current table keeps its
            // identity and its changes are written back under the same key.
            if (mode == aeCore.g[582])
            {
                err = current.Ae8qGb0j(other, keys, ignoreCase, extraOption, arg1, arg2, arg3, arg4);
                Ae7xW7w0w["ᴁ Current Table"] = current;
            }
            else
            {
                // Here spec3 and spec2 are passed as raw strings, not as aggregate functions.
                err = current.Ae2j5q3j6y(other, result, keys, spec3, spec2, ignoreCase, extraOption);
                Ae7xW7w0w["ᴁ Current Table"] = result;
            }

            return err;
        }
        /// <summary>
        /// Applies one kind conversion per entry to the current table. Each entry names a column
        /// and contains aeCore.Ae3kQKK, followed by a conversion word and its argument. Processing
        /// stops at the first entry whose column cannot be found, and entries already applied stay
        /// applied.
        /// </summary>
        private string AexG1yy(string p)
        {
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));    // Ensure table exists

            string err = null;
            bool useColumnIds = Ae1qZK0x(aeCore.g[509]);
            List<string> entries = Aeq7k3bZ(aeCore.g[583]);
            aeTable table = Ae7xW7w0w["ᴁ Current Table"];
            // With Ae2xw3gb at zero, no entry is processed.
            if (table.Ae2xw3gb == 0) return null;
            foreach (string entry in entries)
            {
                string item = entry;
                // An entry ending in a space and '♦' gets an extra space, so the later splits on '
                // ' still find one after that final token.
                if (item != null && item.EndsWith(" " + '♦')) item += " ";
                // An entry without aeCore.Ae3kQKK is skipped without an error.
                if (item.Contains(aeCore.Ae3kQKK))
                {
                    int column = -1;
                    if (useColumnIds)
                    {
                        // In ID form, the column ID is the text before the first space.
                        string columnId = item.Substring(0, item.IndexOf(' '));
                        column = aeCore.Ae4j7y0j4j(columnId);
                    }
                    else
                    {
                        // In header form, the header is the text between the first space and
                        // aeCore.Ae3kQKK. It is compared with table.Aexyjg(i) for each column.
                        string header = item.Substring(item.IndexOf(' ') + 1, item.IndexOf(aeCore.Ae3kQKK) - item.IndexOf(' ') - 1);
                        for (int count = table.Aejk8zw.Count, i = 0; i < count; i++)
                        {
                            if (table.Aexyjg(i) == header)
                            {
                                column = i;
                                break;
                            }
                        }
                    }
                    // If nothing matched, the command returns g[584]. Conversions from earlier
                    // entries are not rolled back.
                    if (column == -1)
                    {
                        err = aeCore.g[584];
                        break;
                    }

                    // The conversion word starts three characters after the start of
                    // aeCore.Ae3kQKK.
                    string rest = item.Substring(item.IndexOf(aeCore.Ae3kQKK)+3);
                    int kind;
                    kind = table.Aej5wg1b(column);
                    ColumnConversion conversion;
                    // The word up to the next space picks the ColumnConversion through AeQyGg.
                    // Everything after that space is the argument.
                    conversion = AeQyGg(rest.Substring(0, rest.IndexOf(' ')));
                    string argument = rest.Substring(rest.IndexOf(' ') + 1);
                    if (conversion == CommandEngine.ColumnConversion.Ae0x3yzV)
                    {
                        // In these two branches, a column of kind 2 or 3 is first handled with an
                        // empty argument. Since this call changes the kind, the kind is read
                        // again before the kind 1 test.
                        if (kind == 2) table.AeQGxw(column, string.Empty);
                        else if (kind == 3) table.Ae5jjY9x(column, string.Empty);
                        kind = table.Aej5wg1b(column);
                        if (kind == 1) table.AejJ9y6v(column, argument);
                    }
                    else if (conversion == CommandEngine.ColumnConversion.AexQq1b)
                    {
                        // For AexQq1b, a kind 3 column first goes through Ae5jjY9x with an empty
                        // argument. AeQGX6g runs only if the kind reads 1 afterwards.
                        if (kind == 3) table.Ae5jjY9x(column, string.Empty);
                        kind = table.Aej5wg1b(column);
                        if (kind == 1) table.AeQGX6g(column, argument);
                    }
                    else if (conversion == CommandEngine.ColumnConversion.AexY4zk)
                    {
                        // For AexY4zk, a kind 2 column first goes through AeQGxw with an empty
                        // argument. AejjyK runs only if the kind is then 1.
                        if (kind == 2) table.AeQGxw(column, string.Empty);
                        kind = table.Aej5wg1b(column);
                        if (kind == 1) table.AejjyK(column, argument);
                    }
                    else if (conversion == CommandEngine.ColumnConversion.Aexqqk)
                    {
                        // For Aexqqk, kind 3 is first passed to AeQgXB with an empty argument. The
                        // argument is applied through AeQGxw only if the kind is then 2.
                        if (kind == 3) table.AeQgXB(column, string.Empty);
                        kind = table.Aej5wg1b(column);
                        if (kind == 2) table.AeQGxw(column, argument);
                    }
                    else if (conversion == CommandEngine.ColumnConversion.AeJ8bgz)
                    {
                        // For AeJ8bgz, kinds 1 and 3 each get their own empty-argument step.
                        // Ae7q2bzB runs only once the kind reads 2.
                        if (kind == 1) table.AeQGX6g(column, string.Empty);
                        else if (kind == 3) table.AeQgXB(column, string.Empty);
                        kind = table.Aej5wg1b(column);
                        if (kind == 2) table.Ae7q2bzB(column, argument);
                    }
                    else if (conversion == CommandEngine.ColumnConversion.AeXQqx)
                    {
                        // For AeXQqx, only kind 1 gets a preparatory step, and AeQGxY then needs
                        // kind 2.
                        if (kind == 1) table.AeQGX6g(column, string.Empty);
                        kind = table.Aej5wg1b(column);
                        if (kind == 2) table.AeQGxY(column, argument);
                    }
                    else if (conversion == CommandEngine.ColumnConversion.Ae7xBgV)
                    {
                        // For Ae7xBgV, a kind 2 column goes through AeQGxY with an empty argument,
                        // and Ae5jjY9x needs kind 3 afterwards.
                        if (kind == 2) table.AeQGxY(column, string.Empty);
                        kind = table.Aej5wg1b(column);
                        if (kind == 3) table.Ae5jjY9x(column, argument);
                    }
                    else if (conversion == CommandEngine.ColumnConversion.Aex9qz7v)
                    {
                        // For Aex9qz7v, kind 1 goes through AejjyK first, and AeQgXB then needs
                        // kind 3.
                        if (kind == 1) table.AejjyK(column, string.Empty);
                        kind = table.Aej5wg1b(column);
                        if (kind == 3) table.AeQgXB(column, argument);
                    }
                    else if (conversion == CommandEngine.ColumnConversion.AeXbG3k)
                    {
                        // For AeXbG3k, kinds 1 and 2 each take their own preparatory step, and
                        // AeJjYJ applies the argument only at kind 3.
                        if (kind == 1) table.AejjyK(column, string.Empty);
                        else if (kind == 2) table.AeQGxY(column, string.Empty);
                        kind = table.Aej5wg1b(column);
                        if (kind == 3) table.AeJjYJ(column, argument);
                    }
                }
            }
            return err;
        }
        /// <summary>
        /// Builds a new table from the current one. Ae1qkvK groups rows on the selected columns and
        /// returns a SortedList of row positions. Each column is then filled from that list, either
        /// plainly or through the aggregate functions. An optional final pass through Ae7jbJ4k
        /// follows, and the result replaces the current table.
        /// </summary>
        private string AeXqZz(string p)
        {
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));    // Ensure table exists

            bool primary = Ae1qZK0x(aeCore.g[585]);

            bool secondary = Ae1qZK0x(aeCore.g[586]);
            bool perColumn = Ae1qZK0x(aeCore.g[587]);

            bool ignoreCase = Ae1qZK0x("ignorecase");
            bool extraOption = Ae1qZK0x(aeCore.g[572]);

            bool finalPass = Ae1qZK0x(aeCore.g[588]);

            string spec1 = Ae2x1kQv(aeCore.g[589]);
            CommandEngine.AggregateFunction set1 = Aeq4gVW(spec1);

            string spec2 = Ae2x1kQv(aeCore.g[590]);
            CommandEngine.AggregateFunction set2 = Aeq4gVW(spec2);
            string spec3 = Ae2x1kQv(aeCore.g[591]);
            CommandEngine.AggregateFunction set3 = Aeq4gVW(spec3);

            aeTable current = Ae7xW7w0w["ᴁ Current Table"];
            // When Ae2xw3gb is zero, the table is left in place. With finalPass set it only
            // receives Aej1wqy(g[373]).
            if (current.Ae2xw3gb == 0)
            {
                if (finalPass) current.Aej1wqy(aeCore.g[373]);
                return null;
            }
            int columnCount = current.Aejk8zw.Count;
            Dictionary<int, string> headers = current.Aejk8zw;

            bool useColumnIds = Ae1qZK0x(aeCore.g[509]);

            List<int> columns = new List<int>();
            if (useColumnIds)
            { 
                List<string> keys = Aeq7k3bZ(aeCore.g[512]);
                foreach (string key in keys)
                {
                    int index = aeCore.Ae4j7y0j4j(key);
                    // Any column ID in this command that is out of range aborts with g[540].
                    // Nothing is skipped.
                    if (index < columnCount) columns.Add(index); else return aeCore.g[540];
                }
            }
            else
            {
                List<string> keys = Aeq7k3bZ(aeCore.g[539]);
                foreach (string key in keys)
                {
                    bool found = false;

                    for (int count = headers.Count, i = 0; i < count; i++)
                        if (key == headers[i])
                        {
                            found = true;
                            columns.Add(i);
                            break;
                        }
                    // Every header key must match, or the command returns g[540] before any table
                    // is built.
                    if (!found) return aeCore.g[540];
                }
            }
            // Ae1qkvK receives the inverse of the primary flag.
            bool reversed = !primary;    // Reverse logic
            SortedList<int, List<int>> positions = 
                current.Ae1qkvK(columns, ignoreCase, extraOption, reversed);

            aeTable result = new aeTable(this);
            string err = null;

            // Every column index of the current table is visited, selected or not. Example: with 4
            // columns and selection {1}, index 1 takes the perColumn key path and 0, 2 and 3 take
            // the aggregate path.
            for (int i = 0; i < columnCount; i++)
            {
                if (perColumn)
                {
                    if (columns.Contains(i))
                    {
                        // Selected columns use Ae8xZ9k0v, while the rest are filled by Ae4qYXV
                        // using set1 to set3.
                        err = result.Ae8xZ9k0v(current, i, positions);
                    }
                    else
                    {
                        err = result.Ae4qYXV(current, i, positions, set1, set2, set3);
                    }
                }
                else
                {
                    // Without perColumn, every column goes through AeJZyZ with the primary and
                    // secondary flags.
                    err = result.AeJZyZ(current, i, positions, primary, secondary);
                }
            }

            if (finalPass)
            {
                // This call receives the original table and the same positions, after every column
                // has been filled.
                result.Ae7jbJ4k(current, positions, perColumn, primary, secondary);
            }
            Ae7xW7w0w["ᴁ Current Table"] = result;
            return err;
        }

        /// <summary>
        /// Replaces the current table with the output of AejXZY, driven by a mode compared without
        /// case and a key list. The three option flags are read only when withOptions is true, and
        /// otherwise stay false.
        /// </summary>
        private string Aekxzv(string p, bool withOptions)
        {
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));    // Ensure table exists

            string modeText = Ae2x1kQv(aeCore.g[592]);
            // matchMode is true only when the mode text equals g[593], ignoring case. Any other
            // text, including empty, gives false.
            bool matchMode = modeText.Equals(aeCore.g[593], System.StringComparison.OrdinalIgnoreCase);
            bool firstOption = false;
            if (withOptions) firstOption = Ae1qZK0x(aeCore.g[594]);
            bool secondOption = false;
            if (withOptions) secondOption = Ae1qZK0x(aeCore.g[595]);
            bool failIfEmpty = false;
            if (withOptions) failIfEmpty = Ae1qZK0x(aeCore.g[596]);

            List<string> keys = Aeq7k3bZ(aeCore.g[597]);

            aeTable table = Ae7xW7w0w["ᴁ Current Table"];
            // failIfEmpty turns a table whose Ae2xw3gb is zero into error g[598]. Without it, the
            // call returns null and leaves the table unchanged.
            if (failIfEmpty && table.Ae2xw3gb == 0) return aeCore.g[598];
            if (table.Ae2xw3gb == 0) return null;
            aeTable result = table.AejXZY(matchMode, firstOption, secondOption, keys);
            // The result is stored before the second check, so an empty result replaces the table
            // even when g[598] is returned.
            Ae7xW7w0w["ᴁ Current Table"] = result;

            if (failIfEmpty && result.Ae2xw3gb == 0)
            {
                return aeCore.g[598];
            }

            return null;
        }
    }
}
