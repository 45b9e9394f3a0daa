/*
 * Rebuilds the shared current table kept in aeData according to which control keys are present in
 * memory. It tries four modes in turn and runs only the first one that matches. One mode picks
 * columns by header name in a given order, and another picks them by comma-separated index. A
 * third reorders a chosen run of columns by their header text, read as strings, numbers or dates.
 * The fourth folds headers that carry numbered suffixes into shared columns and spreads each
 * source row over several output rows. Each mode that runs copies columns into a fresh aeTable and
 * stores it back under the same key, so later steps see the result.
 */
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace PririTia
{
    public partial class Parser
    {
        /// <summary>
        /// Reads the control keys from memory and the table from aeData, and returns null once the
        /// chosen mode has finished.
        /// </summary>
        private string SortTable(string input)
        {
            // Makes sure a current table exists. When the key is absent, an empty aeTable is
            // registered, so every branch below has a table to read even if that table has no
            // columns.
            aeTable original;
            if (aeData.ContainsKey("ᴁ Current Table"))
                original = aeData["ᴁ Current Table"];
            else
                aeData.Add("ᴁ Current Table", new aeTable(this));

            // Re-read after the possible insert, so original always refers to the stored instance,
            // whether it is new or existing.
            original = aeData["ᴁ Current Table"];

            // The branches are tested in this order and only the first matching one runs. If no
            // key is present, the table is left as it is.
            if (memory.ContainsKey(aeCore.strings[506]))
            {
                // Name-ordered projection: the output holds only the columns named in the argument
                // list, in that list's order. Columns that are not named are dropped.
                aeTable ordered = new aeTable(this);
                var originalColumnName = original.columns;
                var originalColumnType = original.datatypes;

                int originalColCount = original.columns.Count;
                // The argument list comes from SplitAndClean over the configured entry, and each
                // item is a header name to look up.
                var OrderedArguments = SplitAndClean(aeCore.strings[507]);
                var AdditionalColumn = false;

                foreach (var orderedArgument in OrderedArguments)
                {
                    // Tracks whether any column matched, so that an unmatched name can still get a
                    // placeholder.
                    bool OrderedInserted = false;
                    // Every column is scanned rather than stopping at the first hit, so a name
                    // shared by two source columns yields two output columns.
                    for (int i = 0; i < originalColCount; i++)
                    {
                        if (originalColumnName[i] == orderedArgument)
                        {
                            OrderedInserted = true;
                            // Type codes used throughout the method: 1 is string, 2 is double and
                            // 3 is DateTime. Any other code is copied as a null column that keeps
                            // only the name.
                            if (originalColumnType[i] == 3)
                                ordered.addColumn(original.getDateColumn(i), orderedArgument);
                            else if (originalColumnType[i] == 2)
                                ordered.addColumn(original.getDoubleColumn(i), orderedArgument);
                            else if (originalColumnType[i] == 1)
                                ordered.addColumn(original.getStringColumn(i), orderedArgument);
                            else
                                ordered.addNullColumn(orderedArgument);
                        }
                    }
                    // With AdditionalColumn left false, a name with no match becomes an empty
                    // column under that name, so each listed name yields at least one output
                    // column.
                    if (!OrderedInserted)
                    {
                        if (AdditionalColumn)
                            return aeCore.strings[508]+orderedArgument;
                        else
                            ordered.addNullColumn(orderedArgument);
                    }
                }

                aeData["ᴁ Current Table"] = ordered;

            }
            else if (memory.ContainsKey(aeCore.strings[509])) {
                // Index projection runs only when both keys are present. With just the outer key,
                // nothing changes.
                if (memory.ContainsKey(aeCore.strings[510]))
                {
                    aeTable selected = new aeTable(this);
                    var orderedColumnNames = original.columns;
                    var originalColumnType = original.datatypes;
                    // The index list is read from the workspace as text. For example, "2,0,2"
                    // gives column 2, then column 0, then column 2 again, because repeats are not
                    // filtered.
                    var SelectList = readInWorkspace(aeCore.strings[510]);
                    // An empty or missing list skips the loop, yet the empty selected table is
                    // still stored below, so the current table ends up with no columns.
                    if (!String.IsNullOrEmpty(SelectList))
                    {
                        var selectedColumns = SelectList.Split(',');
                        foreach (var selectedColumn in selectedColumns)
                        {
                            // Indices at or past the column count are skipped without error.
                            int selectedColumnIndex = aeCore.stringToIntFast(selectedColumn);
                            if (selectedColumnIndex < original.columns.Count)
                            {
                                if (originalColumnType[selectedColumnIndex] == 1)
                                    selected.addColumn(original.getStringColumn(selectedColumnIndex), orderedColumnNames[selectedColumnIndex]);
                                else if (originalColumnType[selectedColumnIndex] == 2)
                                    selected.addColumn(original.getDoubleColumn(selectedColumnIndex), orderedColumnNames[selectedColumnIndex]);
                                else if (originalColumnType[selectedColumnIndex] == 3)
                                    selected.addColumn(original.getDateColumn(selectedColumnIndex), orderedColumnNames[selectedColumnIndex]);
                                else
                                    selected.addNullColumn(orderedColumnNames[selectedColumnIndex]);
                            }
                        }
                    }

                    aeData["ᴁ Current Table"] = selected;
                }
                
            }
            else if (memory.ContainsKey(aeCore.strings[511]))
            {
                // Header reordering: a set of column positions is chosen, and those positions are
                // refilled with the same columns sorted by their header text. Every other column
                // keeps its place.
                int originalColCount = original.columns.Count;
                var originalColumnName = original.columns;
                var originalColumnType = original.datatypes;
                // Holds the column positions that take part in the reorder.
                var KeepRowIndex = new List<int>();

                // Each item is either a column number or the marker ZZZ, which means from the
                // lowest given number through the last column.
                var SortIndex = SplitAndClean(aeCore.strings[512]);
                foreach (var S in SortIndex)
                {
                    if (S != "ZZZ")
                    {
                        int ColNum = aeCore.stringToIntFast(S);
                        // Numbers at or beyond the column count are dropped here, so every kept
                        // position is valid.
                        if (ColNum < originalColCount)
                            KeepRowIndex.Add(ColNum);
                    }
                }
                // With ZZZ present, the list is widened to a contiguous run. For example, with
                // eight columns and the items "3" and "ZZZ", the smallest number 3 gives positions
                // 3, 4, 5, 6 and 7. ZZZ with no number selects nothing.
                if (SortIndex.Contains("ZZZ") && KeepRowIndex.Count > 0) {
                    // Sorting puts the smallest selected number at index 0, which becomes the
                    // start of the run.
                    KeepRowIndex.Sort();
                    int FirstColNum = KeepRowIndex[0];
                    if (FirstColNum < originalColCount)
                    {
                        KeepRowIndex.Clear();
                        for (int i = FirstColNum; i < originalColCount; i++)
                        {
                            KeepRowIndex.Add(i);
                        }
                    }
                }

                // The three sub-branches are identical except for how a header is turned into a
                // sort key: as text, parsed as a double, or parsed as a DateTime.
                if (memory.ContainsKey(aeCore.strings[513]))
                {
                    // Keys are sorted from smallest to largest, and the list is reversed when this
                    // flag is true, so true puts the largest key first.
                    bool Ascending = readInWorkspaceBoolean(aeCore.strings[514]);
                    // Groups positions by header text. orderedKeys records each distinct header
                    // once. Each group lists its positions in the order they were selected, which
                    // is how equal headers keep their relative order.
                    var uniqueColumnSortKeyToOrderedDictionary = new Dictionary<string, List<int>>();
                    var orderedKeys = new List<string>();
                    var newOrderedIndex = new List<int>();
                    foreach (int i in KeepRowIndex)
                    {
                        if (uniqueColumnSortKeyToOrderedDictionary.ContainsKey(originalColumnName[i]) == true)
                        {
                            var duplicate = uniqueColumnSortKeyToOrderedDictionary[originalColumnName[i]];
                            duplicate.Add(i);
                            uniqueColumnSortKeyToOrderedDictionary[originalColumnName[i]] = duplicate;
                        }
                        else
                        {
                            orderedKeys.Add(originalColumnName[i]);
                            uniqueColumnSortKeyToOrderedDictionary.Add(originalColumnName[i],new List<int>() { i });
                        }
                    }
                    // Uses the default string comparer, which is culture-sensitive rather than
                    // ordinal.
                    orderedKeys.Sort();
                    if(Ascending == true)
                        orderedKeys.Reverse();
                    //orderedKeys sorted!
                    var ordered = new aeTable(this);
                    // Two cursors walk the result: the outer one runs over the sorted keys, and
                    // the inner one runs over the positions that share the current key. Only the
                    // outer cursor is advanced here. The inner one is first advanced when the
                    // first selected position is reached.
                    var orderedEnumerator = orderedKeys.GetEnumerator();
                    // Starts as an enumerator over an empty list, so if no key exists, its
                    // MoveNext fails at once.
                    var newInnerOrderedEnumerator = new List<int>().GetEnumerator();
                    if (orderedEnumerator.MoveNext())
                    {
                        string currentKey = orderedEnumerator.Current;
                        newOrderedIndex = uniqueColumnSortKeyToOrderedDictionary[currentKey];
                        newInnerOrderedEnumerator = newOrderedIndex.GetEnumerator();
                    }

                    // Walks output positions in order. Example: headers id, b, c, a with positions
                    // 1 to 3 selected and the flag false. The keys sort to a, b, c, so position 0
                    // keeps id, position 1 takes column 3, position 2 takes column 1 and position
                    // 3 takes column 2, giving id, a, b, c.
                    for (int i = 0; i < originalColCount; i++)
                    {
                        // Unselected positions copy their own column unchanged.
                        if (!KeepRowIndex.Contains(i)) {
                            if (originalColumnType[i] == 1)
                                ordered.addColumn(original.getStringColumn(i), originalColumnName[i]);
                            else if (originalColumnType[i] == 2)
                                ordered.addColumn(original.getDoubleColumn(i), originalColumnName[i]);
                            else if (originalColumnType[i] == 3)
                                ordered.addColumn(original.getDateColumn(i), originalColumnName[i]);
                            else
                                ordered.addNullColumn(originalColumnName[i]);
                        }
                        else
                        {
                            int currentNumber = i;
                            // Takes the next position in the current key's group. Once that group
                            // is spent, the outer cursor moves to the next key and its group is
                            // started.
                            if (newInnerOrderedEnumerator.MoveNext())
                            {
                                currentNumber = newInnerOrderedEnumerator.Current;
                            }
                            else if (orderedEnumerator.MoveNext())
                            {
                                string currentKey = orderedEnumerator.Current;
                                newOrderedIndex = uniqueColumnSortKeyToOrderedDictionary[currentKey];
                                newInnerOrderedEnumerator = newOrderedIndex.GetEnumerator();
                                // Stepping the new group's enumerator at once lets this same
                                // output position take the first member of the next group.
                                if (newInnerOrderedEnumerator.MoveNext())
                                {
                                    currentNumber = newInnerOrderedEnumerator.Current;
                                }
                            }

                            // The column that lands here keeps its own header and type; only its
                            // position changes.
                            if (originalColumnType[currentNumber] == 1)
                                ordered.addColumn(original.getStringColumn(currentNumber), originalColumnName[currentNumber]);
                            else if (originalColumnType[currentNumber] == 2)
                                ordered.addColumn(original.getDoubleColumn(currentNumber), originalColumnName[currentNumber]);
                            else if (originalColumnType[currentNumber] == 3)
                                ordered.addColumn(original.getDateColumn(currentNumber), originalColumnName[currentNumber]);
                            else
                                ordered.addNullColumn(originalColumnName[currentNumber]);
                        }
                    }

                    aeData["ᴁ Current Table"] = ordered;
                }
                else if (memory.ContainsKey(aeCore.strings[515]))
                {
                    // Same procedure as the text branch, but headers are parsed as numbers, so
                    // "10" sorts after "9".
                    bool Ascending = readInWorkspaceBoolean(aeCore.strings[514]);
                    var uniqueColumnSortKeyToOrderedDictionary = new Dictionary<double, List<int>>();
                    var orderedKeys = new List<double>();
                    var newOrderedIndex = new List<int>();
                    foreach (int i in KeepRowIndex)
                    {
                        var current = originalColumnName[i];
                        double currentValue = double.MinValue;
                        // Parsing follows the current culture. When parsing fails, TryParse sets
                        // the value to 0, overwriting the initial MinValue, so all non-numeric
                        // headers share the key 0 and fall into one group.
                        Double.TryParse(current, out currentValue);
                        if (uniqueColumnSortKeyToOrderedDictionary.ContainsKey(currentValue) == true)
                        {
                            var duplicate = uniqueColumnSortKeyToOrderedDictionary[currentValue];
                            duplicate.Add(i);
                            uniqueColumnSortKeyToOrderedDictionary[currentValue] = duplicate;
                        }
                        else
                        {
                            orderedKeys.Add(currentValue);
                            uniqueColumnSortKeyToOrderedDictionary.Add(currentValue, new List<int>() { i });
                        }
                    }
                    // Numeric order of the parsed values. The positions are then refilled exactly
                    // as in the text branch.
                    orderedKeys.Sort();
                    if (Ascending == true)
                        orderedKeys.Reverse();

                    //orderedKeys sorted!
                    var ordered = new aeTable(this);
                    var orderedEnumerator = orderedKeys.GetEnumerator();
                    var newInnerOrderedEnumerator = new List<int>().GetEnumerator();
                    if (orderedEnumerator.MoveNext())
                    {
                        double currentKey = orderedEnumerator.Current;
                        newOrderedIndex = uniqueColumnSortKeyToOrderedDictionary[currentKey];
                        newInnerOrderedEnumerator = newOrderedIndex.GetEnumerator();
                    }

                    // Example: headers 10, 9 and x at positions 0 to 2, all selected, with the
                    // flag false. The keys 0 (from x), 9 and 10 give the column order x, 9, 10.
                    for (int i = 0; i < originalColCount; i++)
                    {
                        if (!KeepRowIndex.Contains(i))
                        {
                            if (originalColumnType[i] == 1)
                                ordered.addColumn(original.getStringColumn(i), originalColumnName[i]);
                            else if (originalColumnType[i] == 2)
                                ordered.addColumn(original.getDoubleColumn(i), originalColumnName[i]);
                            else if (originalColumnType[i] == 3)
                                ordered.addColumn(original.getDateColumn(i), originalColumnName[i]);
                            else
                                ordered.addNullColumn(originalColumnName[i]);
                        }
                        else
                        {
                            int currentNumber = i;
                            if (newInnerOrderedEnumerator.MoveNext())
                            {
                                currentNumber = newInnerOrderedEnumerator.Current;
                            }
                            else if (orderedEnumerator.MoveNext())
                            {
                                double currentKey = orderedEnumerator.Current;
                                newOrderedIndex = uniqueColumnSortKeyToOrderedDictionary[currentKey];
                                newInnerOrderedEnumerator = newOrderedIndex.GetEnumerator();
                                if (newInnerOrderedEnumerator.MoveNext())
                                {
                                    currentNumber = newInnerOrderedEnumerator.Current;
                                }
                            }

                            if (originalColumnType[currentNumber] == 1)
                                ordered.addColumn(original.getStringColumn(currentNumber), originalColumnName[currentNumber]);
                            else if (originalColumnType[currentNumber] == 2)
                                ordered.addColumn(original.getDoubleColumn(currentNumber), originalColumnName[currentNumber]);
                            else if (originalColumnType[currentNumber] == 3)
                                ordered.addColumn(original.getDateColumn(currentNumber), originalColumnName[currentNumber]);
                            else
                                ordered.addNullColumn(originalColumnName[currentNumber]);
                        }
                    }

                    aeData["ᴁ Current Table"] = ordered;
                }
                else if (memory.ContainsKey(aeCore.strings[516]))
                {
                    // Date variant: headers are parsed as DateTime values in the current culture.
                    bool Ascending = readInWorkspaceBoolean(aeCore.strings[514]);
                    var uniqueColumnSortKeyToOrderedDictionary = new Dictionary<DateTime, List<int>>();
                    var orderedKeys = new List<DateTime>();
                    var newOrderedIndex = new List<int>();
                    foreach (int i in KeepRowIndex)
                    {
                        var current = originalColumnName[i];
                        DateTime currentValue = DateTime.MinValue;
                        // A failed parse leaves DateTime.MinValue, so unparseable headers share
                        // one group and sort first when the flag is false.
                        DateTime.TryParse(current, out currentValue);
                        if (uniqueColumnSortKeyToOrderedDictionary.ContainsKey(currentValue) == true)
                        {
                            var duplicate = uniqueColumnSortKeyToOrderedDictionary[currentValue];
                            duplicate.Add(i);
                            uniqueColumnSortKeyToOrderedDictionary[currentValue] = duplicate;
                        }
                        else
                        {
                            orderedKeys.Add(currentValue);
                            uniqueColumnSortKeyToOrderedDictionary.Add(currentValue, new List<int>() { i });
                        }
                    }
                    // DateTime values compare by ticks, and the Kind of a parsed value plays no
                    // part in the order.
                    orderedKeys.Sort();
                    if (Ascending == true)
                        orderedKeys.Reverse();
                    //orderedKeys sorted!
                    var ordered = new aeTable(this);
                    var orderedEnumerator = orderedKeys.GetEnumerator();
                    var newInnerOrderedEnumerator = new List<int>().GetEnumerator();
                    if (orderedEnumerator.MoveNext())
                    {
                        DateTime currentKey = orderedEnumerator.Current;
                        newOrderedIndex = uniqueColumnSortKeyToOrderedDictionary[currentKey];
                        newInnerOrderedEnumerator = newOrderedIndex.GetEnumerator();
                    }

                    // The refill step is the same as in the other two sub-branches.
                    for (int i = 0; i < originalColCount; i++)
                    {
                        if (!KeepRowIndex.Contains(i))
                        {
                            if (originalColumnType[i] == 1)
                                ordered.addColumn(original.getStringColumn(i), originalColumnName[i]);
                            else if (originalColumnType[i] == 2)
                                ordered.addColumn(original.getDoubleColumn(i), originalColumnName[i]);
                            else if (originalColumnType[i] == 3)
                                ordered.addColumn(original.getDateColumn(i), originalColumnName[i]);
                            else
                                ordered.addNullColumn(originalColumnName[i]);
                        }
                        else
                        {
                            int currentNumber = i;
                            if (newInnerOrderedEnumerator.MoveNext())
                            {
                                currentNumber = newInnerOrderedEnumerator.Current;
                            }
                            else if (orderedEnumerator.MoveNext())
                            {
                                DateTime currentKey = orderedEnumerator.Current;
                                newOrderedIndex = uniqueColumnSortKeyToOrderedDictionary[currentKey];
                                newInnerOrderedEnumerator = newOrderedIndex.GetEnumerator();
                                if (newInnerOrderedEnumerator.MoveNext())
                                {
                                    currentNumber = newInnerOrderedEnumerator.Current;
                                }
                            }

                            if (originalColumnType[currentNumber] == 1)
                                ordered.addColumn(original.getStringColumn(currentNumber), originalColumnName[currentNumber]);
                            else if (originalColumnType[currentNumber] == 2)
                                ordered.addColumn(original.getDoubleColumn(currentNumber), originalColumnName[currentNumber]);
                            else if (originalColumnType[currentNumber] == 3)
                                ordered.addColumn(original.getDateColumn(currentNumber), originalColumnName[currentNumber]);
                            else
                                ordered.addNullColumn(originalColumnName[currentNumber]);
                        }
                    }

                    aeData["ᴁ Current Table"] = ordered;
                }
            }
            else if (memory.ContainsKey(aeCore.strings[517]))
            {
                // Suffix folding: headers are split into levels on '/'. A level written as name-N
                // is treated as entry N of name when name already appeared on its own at that
                // level in an earlier column. Columns that differ only by those numbers merge into
                // one output column, and each number gets its own output row for every source row.
                var originalColumnName = original.columns;
                var originalColumnType = original.datatypes;
                int originalColCount = original.columns.Count;
                // Deepest level count over all headers. A header without '/' counts as one level,
                // and null headers are treated as empty text.
                int sortHierarchySize = 0;

                for(int i = 0; i < originalColCount; i++)
                {
                    var cur = originalColumnName[i] ?? string.Empty;
                    var curSize = 1;
                    if (cur.Contains('/'))
                        curSize = cur.Split('/').Length;
                    if (curSize > sortHierarchySize)
                        sortHierarchySize = curSize;
                }

                // sortMatrix holds each column's number at each level, with 0 meaning not
                // numbered. maxComparatorNum holds the largest number seen per level.
                // uniqueComparator holds the plain segments seen per level, which later numbered
                // segments are matched against.
                var sortMatrix = new int[originalColCount, sortHierarchySize];
                var maxComparatorNum = new int[sortHierarchySize];
                var uniqueComparator = new List<string>[sortHierarchySize];
                for(int i = 0; i < sortHierarchySize; i++)
                    uniqueComparator[i] = new List<string>();

                for (int i = 0; i < originalColCount; i++)
                {
                    var current = originalColumnName[i] ?? string.Empty;
                    string[] sortHierarchy;
                    if (current.Contains('/'))
                        sortHierarchy = current.Split('/');
                    else
                        sortHierarchy = new string[] { current };

                    // Classifies each segment. Example with the headers Sales, Sales-1 and Sales-2
                    // in that order: Sales is stored as a plain segment at level 0, then Sales-1
                    // and Sales-2 find the prefix Sales and get the numbers 1 and 2. Had Sales-1
                    // come before Sales, it would be stored as a plain segment itself, so the
                    // result depends on column order.
                    for (int k = 0; k < sortHierarchy.Length; k++)
                    {
                        var cur = sortHierarchy[k];
                        if (cur.Contains(char.ToString('-')))
                        {
                            // Only the text after the last '-' is tried as the number, so
                            // Net-Income-3 splits into Net-Income and 3.
                            var curCompartorNumString = cur.Substring(cur.LastIndexOf('-') + 1);
                            int curComparatorNum = 0;
                            // A suffix that is not an integer, or is empty because the segment
                            // ends with '-', makes the whole segment plain.
                            if (Int32.TryParse(curCompartorNumString, out curComparatorNum))
                            {
                                var builtupString = cur.Substring(0, cur.LastIndexOf('-'));
                                if (uniqueComparator[k].Contains(builtupString))
                                {
                                    // Keeps the number and raises the level's maximum, which later
                                    // decides the padding width.
                                    sortMatrix[i, k] = curComparatorNum;
                                    if (curComparatorNum > maxComparatorNum[k])
                                        maxComparatorNum[k] = curComparatorNum;
                                }
                                else
                                {
                                    // Numbered but with an unmatched prefix: the full segment,
                                    // suffix included, is kept as a plain value.
                                    sortMatrix[i, k] = 0;
                                    if (!uniqueComparator[k].Contains(cur))
                                        uniqueComparator[k].Add(cur);
                                }
                            }
                            else
                            {
                                sortMatrix[i, k] = 0;
                                if (!uniqueComparator[k].Contains(cur))
                                    uniqueComparator[k].Add(cur);
                            }
                        }
                        else
                        {
                            sortMatrix[i, k] = 0;
                            if (!uniqueComparator[k].Contains(cur))
                                uniqueComparator[k].Add(cur);
                        }
                    }
                }

                // Largest number over all levels, at least 1. It sets the width that every level's
                // number is padded to.
                int maxNumbers = 1;
                foreach (var num in maxComparatorNum)
                {
                    if (maxNumbers < num)
                        maxNumbers = num;
                }

                // numLength becomes the digit count of maxNumbers for values of up to five digits;
                // the 6 is overwritten on every path. Example: a largest number of 12 gives a
                // width of 2.
                int numLength = 6;
                if (maxNumbers > 9999)
                    numLength = 5;
                else if (maxNumbers > 999)
                    numLength = 4;
                else if (maxNumbers > 99)
                    numLength = 3;
                else if (maxNumbers > 9)
                    numLength = 2;
                else
                    numLength = 1;

                // uniqueHierarchyAndType lists the merged header names that become output columns,
                // and storedOriginalType holds their merged type codes. convertBackHierarchyNum
                // maps each source column to its merged column. sortedMap groups source columns by
                // their padded number key, in key order.
                var uniqueHierarchyAndType = new List<string>();
                var storedOriginalType = new List<int>();
                var convertBackHierarchyNum = new int[originalColCount];
                var sortedMap = new SortedList<string, List<int>>();

                for (int i = 0; i < originalColCount; i++)
                {
                    var current = originalColumnName[i] ?? string.Empty;
                    string[] sortHierarchy;
                    if (current.Contains('/'))
                        sortHierarchy = current.Split('/');
                    else
                        sortHierarchy = new string[] { current };

                    // sb builds the header with numbered suffixes removed. hsb builds a sort key
                    // of fixed-width numbers, one per level.
                    StringBuilder sb = new StringBuilder();
                    StringBuilder hsb = new StringBuilder();

                    for (int k = 0; k < sortHierarchySize; k++)
                    {
                        if (sortHierarchy.Length > k)
                        {
                            // An entry of 0 keeps the segment whole, including a segment such as
                            // Sales-0 whose number parsed as 0, so that segment stays a separate
                            // name.
                            if (sortMatrix[i,k] == 0)
                            {
                                if (sb.Length > 0)
                                    sb.Append('/');
                                sb.Append(sortHierarchy[k]);
                            }
                            else
                            {
                                var builtupString = sortHierarchy[k];
                                // Cuts the segment at its last '-', leaving the prefix that
                                // matched at this level.
                                builtupString = builtupString.Substring(0, builtupString.LastIndexOf('-'));
                                if (sb.Length > 0)
                                    sb.Append('/');
                                sb.Append(builtupString);
                            }

                            // Each level's number is left-padded with the configured pad text up
                            // to numLength, so keys of equal width compare level by level. Example
                            // with width 2 and the header Sales-1/East: level 0 contributes 1 and
                            // level 1 contributes 0, each padded to two places.
                            var curKeyChars = sortMatrix[i, k].ToString().ToCharArray();
                            var paddingLength = numLength - curKeyChars.Length;
                            if (paddingLength > 0)
                            {
                                for (int z = 0; z < paddingLength; z++)
                                    hsb.Append(aeCore.strings[518]);
                            }
                            hsb.Append(curKeyChars);
                        }
                        else
                        {
                            // Levels the header lacks are filled with numLength copies of the pad
                            // text, keeping every key the same shape.
                            for (int z = 0; z < numLength; z++)
                                hsb.Append(aeCore.strings[518]);
                        }
                    }

                    // Source columns whose stripped headers match share one output column, and
                    // their types merge. A stored code of 0 takes the new code, and two different
                    // non-zero codes fall back to 1, string. A code of 0 never changes a stored
                    // non-zero one.
                    if (uniqueHierarchyAndType.Contains(sb.ToString()))
                    {
                        var count = uniqueHierarchyAndType.Count;
                        // The scan runs over every entry, but names in the list are unique, so
                        // only one index matches.
                        for (int j = 0; j < count; j++)
                        {
                            if (uniqueHierarchyAndType[j] == sb.ToString())
                            {
                                convertBackHierarchyNum[i] = j;
                                if (originalColumnType[i] != storedOriginalType[j])
                                {
                                    if (storedOriginalType[j] == 0)
                                        storedOriginalType[j] = originalColumnType[i];
                                    else if (originalColumnType[i] > 0)
                                        storedOriginalType[j] = 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // First sighting of this stripped name: it becomes a new output column and
                        // starts with the source column's own type.
                        uniqueHierarchyAndType.Add(sb.ToString());
                        convertBackHierarchyNum[i] = uniqueHierarchyAndType.Count - 1;
                        storedOriginalType.Add(originalColumnType[i]);
                    }

                    // Columns with the same number key fall into one group. SortedList orders the
                    // keys with the default string comparer.
                    if (sortedMap.ContainsKey(hsb.ToString()))
                        sortedMap[hsb.ToString()].Add(i);
                    else
                        sortedMap.Add(hsb.ToString(), new List<int>() { i });
                }

                // Assigns each number key a slot in key order. Slot 0 is the smallest key, and
                // every source column gets the slot of its group.
                var originalIndexToOrderedIndex = new Dictionary<int, int>();
                int newIndex = 0;
                var newHeaderIndices = new List<int>();
                foreach (var key in sortedMap.Keys)
                {
                    foreach (var heading in sortedMap[key])
                    {
                        originalIndexToOrderedIndex[heading] = newIndex;
                        // Merged columns seen only in slot 0 become header columns: they are added
                        // from the first group and removed again if any later group also feeds
                        // them. Example: for the headers Region, Sales, Sales-1 and Sales-2, slot
                        // 0 adds Region and Sales. Slot 1 feeds Sales again and removes it,
                        // leaving Region as the only header.
                        if (newIndex == 0)
                            newHeaderIndices.Add(convertBackHierarchyNum[heading]);
                        else
                        {
                            if (newHeaderIndices.Contains(convertBackHierarchyNum[heading]))
                                newHeaderIndices.Remove(convertBackHierarchyNum[heading]);
                        }
                    }
                    // The slot advances once per key, not once per source column, so all columns
                    // in a group share a slot.
                    newIndex++;
                }

                //initialize new table
                var ordered = new aeTable(this);
                // Each source row expands into colSize output rows, one per slot, stored at index
                // row*colSize+slot. In the Region and Sales example there are three slots, so
                // source row 4 fills output rows 12, 13 and 14, with Sales taking the plain, -1
                // and -2 values in turn.
                var rowSize = original.rowcount;
                var colSize = sortedMap.Count;
                var totalSize = rowSize * colSize;

                var newColumnCount = uniqueHierarchyAndType.Count;
                // Creates one column per merged name, sized for the expanded row count and typed
                // by its merged code. Slots that receive no source value stay null.
                for(int i = 0; i < newColumnCount; i++)
                {
                    var dataType = storedOriginalType[i];
                    if (dataType == 1)
                    {
                        var newCol = new string[totalSize];
                        ordered.addColumn(newCol, uniqueHierarchyAndType[i]);
                    }
                    else if (dataType == 2)
                    {
                        var newCol = new double?[totalSize];
                        ordered.addColumn(newCol, uniqueHierarchyAndType[i]);
                    }
                    else if (dataType == 3)
                    {
                        var newCol = new DateTime?[totalSize];
                        ordered.addColumn(newCol, uniqueHierarchyAndType[i]);
                    }
                    else
                    {
                        ordered.addNullColumn(uniqueHierarchyAndType[i]);
                    }
                }

                //Standardize Column Type
                for(int i = 0; i < originalColCount; i++)
                {
                    // Converts each source column to its merged type in place, so the copy loop
                    // can read every column that feeds a merged column from the same typed store.
                    // This changes the table that was current before the call.
                    var convertBack = convertBackHierarchyNum[i];
                    var oldCol = storedOriginalType[convertBack];
                    if (oldCol != originalColumnType[i])
                    {
                        if (oldCol == 1)
                            original.replaceColumn(i, original.getColumnAsString(i));
                        else if (oldCol == 2)
                            original.replaceColumn(i, original.getColumnAsDouble(i));
                        else if (oldCol == 3)
                            original.replaceColumn(i, original.getColumnAsDate(i));
                    }
                }

                //Populate Headers
                for (int i = 0; i < rowSize; i++)
                {
                    // mergeGroup collects the slots that received a value in this row, and it
                    // decides which generated rows get header values copied in.
                    var mergeGroup = new List<int>();
                    for(int j = 0; j < originalColCount; j++)
                    {
                        var convertBack = convertBackHierarchyNum[j];
                        var newType = storedOriginalType[convertBack];
                        if(newType == 1)
                        {
                            // The store is picked by the merged type. The source column is read by
                            // its own number, and the target by the merged column number.
                            var original_col = original.datatable[j];
                            // Null source values are not written and do not mark their slot.
                            if (original_col[i] != null)
                            {
                                var new_col = ordered.datatable[convertBack];
                                var newIndexAdjusted = originalIndexToOrderedIndex[j];
                                if(!mergeGroup.Contains(newIndexAdjusted))
                                    mergeGroup.Add(newIndexAdjusted);
                                // If two source columns feed the same merged column and slot, the
                                // later one overwrites the earlier value.
                                new_col[i * colSize + newIndexAdjusted] = original_col[i];
                            }
                        }
                        else if(newType == 2)
                        {
                            var original_col = original.populatedColumnDouble[j];
                            if (original_col[i].HasValue)
                            {
                                var new_col = ordered.populatedColumnDouble[convertBack];
                                var newIndexAdjusted = originalIndexToOrderedIndex[j];
                                if (!mergeGroup.Contains(newIndexAdjusted))
                                    mergeGroup.Add(newIndexAdjusted);
                                new_col[i * colSize + newIndexAdjusted] = original_col[i];
                            }
                        }
                        else if(newType == 3)
                        {
                            var original_col = original.populatedColumnDate[j];
                            if (original_col[i].HasValue)
                            {
                                var new_col = ordered.populatedColumnDate[convertBack];
                                var newIndexAdjusted = originalIndexToOrderedIndex[j];
                                if (!mergeGroup.Contains(newIndexAdjusted))
                                    mergeGroup.Add(newIndexAdjusted);
                                new_col[i * colSize + newIndexAdjusted] = original_col[i];
                            }
                        }
                    }
                    // When at least two slots got values, each header column's value from this row
                    // is copied into all of those slots, so every generated row carries the row's
                    // identifiers. With a single filled slot, nothing is copied here.
                    if(mergeGroup.Count > 1)
                    {
                        foreach (var headerIndex in newHeaderIndices)
                        {
                            // Finds the first source column that maps to this header. Its value is
                            // the one copied, and column 0 is used if none is found.
                            var originalHeaderIndex = 0;
                            for(int k = 0; k < convertBackHierarchyNum.Length; k++)
                            {
                                if(convertBackHierarchyNum[k] == headerIndex)
                                {
                                    originalHeaderIndex = k;
                                    break;
                                }
                            }
                            // The header's merged type selects the store, matching the conversion
                            // done above.
                            var headerType = storedOriginalType[headerIndex];
                            if (headerType == 1)
                            {
                                var original_col = original.datatable[originalHeaderIndex];
                                var new_col = ordered.datatable[headerIndex];
                                foreach (var j in mergeGroup)
                                {
                                    new_col[i * colSize + j] = original_col[i];
                                }
                            }
                            else if(headerType == 2)
                            {
                                var original_col = original.populatedColumnDouble[originalHeaderIndex];
                                var new_col = ordered.populatedColumnDouble[headerIndex];
                                foreach (var j in mergeGroup)
                                {
                                    new_col[i * colSize + j] = original_col[i];
                                }
                            }
                            else if (headerType == 3)
                            {
                                var original_col = original.populatedColumnDate[originalHeaderIndex];
                                var new_col = ordered.populatedColumnDate[headerIndex];
                                foreach (var j in mergeGroup)
                                {
                                    new_col[i * colSize + j] = original_col[i];
                                }
                            }
                        }
                    }
                }
                
                // The expanded table is passed through writeout, and that result is stored as the
                // current table.
                aeData["ᴁ Current Table"] = ordered.writeout(true, false);
            }
            // Reached after every branch, including when no mode key was present and the table was
            // left as it was.
            return null;
        }
    }
}
