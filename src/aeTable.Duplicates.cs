/*
 * Groups table rows whose selected cells render to the same text. It builds typed columns from raw
 * string grids by sampling cells to choose text, number or date, and it collapses groups of
 * duplicate rows into count or aggregated columns. _aeFindDuplicates returns groups keyed by each
 * group's first row. The aeSummary overloads and aeSumText take such a SortedList and emit values
 * through addColumn. The two detection methods share one type-voting scheme and differ only in
 * whether data is read column-major or row-major. Text cells live in Aex1xZK, numbers in AeJ6bzg
 * and dates in Ae6xj8wV, chosen by the code in Ae3xzj4x.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PririTia
{
    // Class to represent a table, where the table can have multiple data types
    public partial class aeTable
    {
        // Finds duplicate rows, based on a list of columns
        // Returns a sorted list
        //    Key = Line number of first duplicate
        //    Value = List of duplicates (including first)
        // If there are no duplicates, returns null
        public SortedList<int, List<int>> _aeFindDuplicates(List<int> ColumnsIndex, bool ignoreCase, bool removeSpaces, bool consecutive)
        {

            // s holds one normalized string per row and chosen column, and its first dimension
            // Ae2xw3gb sets how many rows are compared. Cells left null append nothing to the key
            // later, so a null cell and an empty text cell match.
            string[,] s = new string[Ae2xw3gb, ColumnsIndex.Count];

            for (int ii = 0; ii < ColumnsIndex.Count; ii++)
            {
                int i = ColumnsIndex[ii];
                // Returns null, not an empty list, when a requested column index is at or past
                // Aejk8zw.Count or Ae2xw3gb is zero. With no columns requested this loop never
                // runs, so every row gets the same empty key and all rows fall into one group.
                if (i >= Aejk8zw.Count || Ae2xw3gb == 0) return null;

                // The code picks the store: 1 text, 2 number, 3 date. Any other code leaves the
                // column's cells null, so that column never splits rows.
                int ci = Ae3xzj4x[i];

                if (ci == 1)
                {
                    string[] sv;
                    bool yes = Aex1xZK.TryGetValue(i, out sv);
                    if (yes)
                    {
                        for (int j = 0; j < sv.Length; j++)
                        {
                            string st = sv[j];
                            if (st is not null)
                            {
                                // ToLower uses the current culture. ignoreCase and removeSpaces
                                // apply only to text columns.
                                if (ignoreCase) st = st.ToLower();
                                if (removeSpaces)
                                {
                                    var len = st.Length;
                                    var sb = new StringBuilder(len);
                                    // Drops every whitespace character, inner ones included, so
                                    // "New  York" and "newyork" match when both flags are set.
                                    for (int i2 = 0; i2 < len; i2++)
                                        if (!char.IsWhiteSpace(st, i2))
                                            sb.Append(st[i2]);
                                    st = sb.ToString();
                                }
                                s[j, ii] = st;
                            }
                        }
                    }
                }
                else if (ci == 2)
                {
                    double?[] dv;
                    bool yes = AeJ6bzg.TryGetValue(i, out dv);
                    if (yes)
                    {
                        // Number and date cells use their default ToString form in the current
                        // culture, so two values match only if they print the same.
                        for (int j = 0; j < dv.Length; j++) if (dv[j] is not null) s[j, ii] = dv[j].ToString();
                    }
                }
                else if (ci == 3)
                {
                    DateTime?[] dv;
                    bool yes = Ae6xj8wV.TryGetValue(i, out dv);
                    if (yes)
                    {
                        for (int j = 0; j < dv.Length; j++) if (dv[j] is not null) s[j, ii] = dv[j].ToString();
                    }
                }

            }

            var hastable = new Dictionary<string, int>();
            var duplicates = new SortedList<int, List<int>>();
            var removed = new SortedList<int, List<int>>();

            for (int i = 0; i < s.GetLength(0); i++)
            {
                var sb = new StringBuilder();
                var sep = '\u1D01';

                for (int j = 0; j < s.GetLength(1); j++)
                {
                    sb.Append(sep);
                    sb.Append(s[i, j]);
                }

                var ks = sb.ToString();

                // See if we have already seen this key. If so, it is a duplicate
                int rowIndex;
                // hastable maps a key to the first row that produced it, and that row is also the
                // key of the group's list in duplicates.
                bool found = hastable.TryGetValue(ks, out rowIndex);

                if (found)
                {
                    List<int> l = duplicates[rowIndex];
                    l.Add(i);

                    // l[0] is always that first row, so these writes store the same list object
                    // under it. removed gets a group only once a second row joins, and later rows
                    // extend it through the shared reference.
                    int index = l[0];
                    duplicates[index] = l;
                    removed[index] = l;
                }
                else
                {
                    List<int> l = new List<int>();
                    l.Add(i);
                    duplicates.Add(i, l);
                    hastable.Add(ks, i);
                }

            }

            // With keys A,B,A,C,B on rows 0-4, duplicates is {0:[0,2],1:[1,4],3:[3]} and removed
            // is {0:[0,2],1:[1,4]}. consecutive picks the latter, which holds only groups of two
            // or more rows and is empty, not null, when no row repeats.
            return consecutive ? removed : duplicates;

        }

        // Detect the data types for the columns, where each inner list holds one column
        internal void _aeDetectDataTypesFromColumns(List<List<string>> data, bool headers, string DateFormat, Dictionary<int, string> OverrideDataType, string DecimalSeparator, string GroupSeparator)
        {

            // Create the CultureInfo for the number
            NumberFormatInfo numberFormat = new CultureInfo(System.Globalization.CultureInfo.CurrentCulture.LCID).NumberFormat;
            // Starts from a new NumberFormatInfo built from the current culture, so these
            // separator changes don't alter CurrentCulture. A null or empty argument keeps the
            // culture's own separator.
            if (!string.IsNullOrEmpty(GroupSeparator)) numberFormat.NumberGroupSeparator = GroupSeparator;
            if (!string.IsNullOrEmpty(DecimalSeparator)) numberFormat.NumberDecimalSeparator = DecimalSeparator;

            // Clear runs before the first addColumn call below.
            Clear();

            // faIndex counts columns added, plus skipped columns that have a header, and feeds
            // IndexToLetters for generated names.
            int faIndex = 0;

            int fIndex = 0;
            // Here data is column-major: each inner list is one column. The row count comes from
            // the first column, so every column is read as having that many cells (blank past
            // the end of a shorter one).
            int lIndex = data.Count - 1;

            int fbIndex = 0;
            int lbIndex = data[0].Count - 1;

            for (int i = fIndex; i <= lIndex; i++)
            {

                int type = 0;

                // Overrides are "Text", "Number", a value starting with aeCore.g[856] (date, with
                // its format read after the first five characters), or "Skip", which drops the
                // column with no name and no faIndex step. Any other value leaves type 0 so
                // detection runs.
                if (OverrideDataType.ContainsKey(i))
                {
                    if (OverrideDataType[i] == "Text") type = 1;
                    else if (OverrideDataType[i] == "Number") type = 2;
                    else if ((OverrideDataType[i] ?? string.Empty).StartsWith(aeCore.g[856])) type = 3;
                    else if (OverrideDataType[i] == "Skip") continue;
                }

                // Detect the type of column (text, number, datetime)
                if (type == 0)
                {
                    // Determine the type of data
                    int j1 = fbIndex;
                    int j2 = lbIndex;

                    // The header cell is not sampled, and sampling stops at row Aex3gV at most, so
                    // later cells don't affect the type.
                    if (headers) j1++;

                    if (j2 > Aex3gV) j2 = Aex3gV;
                    // When j2 equals data[i].Count it is not lowered, but ElementAtOrDefault then
                    // yields null, which is skipped as blank.
                    if (j2 > data[i].Count) j2 = data[i].Count - 1;

                    for (int j = j1; j <= j2; j++)
                    {
                        string val = data[i].ElementAtOrDefault(j);
                        // Each cell's vote is 1 for text, or 3 if AevzY7x parses it with
                        // DateFormat. Otherwise it is 2 if AekqwW parses it and it is longer than
                        // one character or a single digit, so a lone non-digit that parses still
                        // votes text.
                        int cType = 0;

                        // Empty and null cells don't vote, so a number column with gaps stays a
                        // number column.
                        if (!string.IsNullOrEmpty(val))
                        {

                            // Text
                            cType = 1;

                            // Datetime
                            if (aeCore.AevzY7x(val, DateFormat) != null)
                            {
                                // Dates are tested first, so a string that both parsers accept
                                // votes date.
                                cType = 3;
                            }
                            else if (aeCore.AekqwW(val, numberFormat) != null && (val.Length > 1 || char.IsDigit(val[0])))
                            {
                                // Number
                                cType = 2;
                            }

                            // cType was set to at least 1 above, so this switch always runs for a
                            // non-empty cell.
                            if (cType != 0)
                            {
                                // The first non-empty cell sets the type, and a number or date
                                // column turns to text on the first cell of another kind; the loop
                                // then stops, since text is final. Example: "12","7","abc" gives
                                // 2, 2, then 1. A column whose sampled cells are all blank keeps
                                // type 0 and reaches the skip branch.
                                switch (type)
                                {
                                    case 0:
                                        if (cType == 2)
                                        {
                                            type = 2;
                                        }
                                        else if (cType == 3)
                                        {
                                            type = 3;
                                        }
                                        else
                                        {
                                            type = 1;
                                        }
                                        break;
                                    case 2:
                                        if (cType != 2)
                                        {
                                            type = 1;
                                        }
                                        break;
                                    case 3:
                                        if (cType != 3)
                                        {
                                            type = 1;
                                        }
                                        break;
                                    case 1:
                                        break;
                                }
                            }

                            if (type == 1) break;
                        }
                    }
                }


                // With headers this first cell is the name. Otherwise the name is aeCore.g[834]
                // followed by the letters for faIndex, and the first cell is loaded as data
                // because startIndex stays 0.
                var name = data[i][0];

                if (headers && !string.IsNullOrEmpty(name)) name = name.Trim();
                else name = aeCore.g[834] + aeCore.IndexToLetters(faIndex);

                int startIndex = fbIndex;
                if (headers)
                {
                    startIndex++;
                }

                // Length comes from the first column: 11 cells with headers gives startIndex 1,
                // lbIndex 10 and count 10. A shorter column pads with null and a longer one is
                // cut.
                int count = 1 + lbIndex - startIndex;

                switch (type)
                {
                    case 1:
                        {
                            // Ok, it's a string
                            var v = new string[count];
                            for (int j = startIndex; j <= lbIndex; j++)
                            {
                                v[j - startIndex] = data[i].ElementAtOrDefault(j);
                            }
                            addColumn(v, name);
                            faIndex++;
                            break;
                        }
                    case 2:
                        {
                            // Ok, it's a number
                            var v = new double?[count];
                            for (int j = startIndex; j <= lbIndex; j++)
                            {
                                string sNum = data[i].ElementAtOrDefault(j);
                                // Every cell, including those past the sampled rows, is reparsed
                                // with the same numberFormat used in detection.
                                v[j - startIndex] = aeCore.AekqwW(sNum, numberFormat);

                            }
                            addColumn(v, name);
                            faIndex++;
                            break;
                        }
                    case 3:
                        {
                            // Ok, it's a datetime
                            var v = new DateTime?[count];

                            var fmt = DateFormat;
                            // An override's date format replaces DateFormat when reading.
                            // Overridden columns skip detection, so DateFormat never judged them.
                            if (OverrideDataType.ContainsKey(i) && (OverrideDataType[i] ?? string.Empty).StartsWith(aeCore.g[856])) fmt = OverrideDataType[i].Substring(5);

                            for (int j = startIndex; j <= lbIndex; j++)
                            {
                                string sDate = data[i].ElementAtOrDefault(j);
                                v[j - startIndex] = aeCore.AevzY7x(sDate, fmt);
                            }

                            addColumn(v, name);
                            faIndex++;
                            break;
                        }
                    default:
                        {
                            // We skip this column
                            if (headers && !string.IsNullOrEmpty(name))
                            {
                                _aeColumnNameExists(name);
                                faIndex++;
                            }
                            break;
                        }

                }
            }




        }

        // Detect the data types for the columns
        private void _aeDetectDataTypes(List<List<string>> data, bool headers, string DateFormat, Dictionary<int, string> OverrideDataType, string DecimalSeparator, string GroupSeparator)
        {
            // Create the CultureInfo for the number
            NumberFormatInfo numberFormat = new CultureInfo(System.Globalization.CultureInfo.CurrentCulture.LCID).NumberFormat;
            if (!string.IsNullOrEmpty(GroupSeparator)) numberFormat.NumberGroupSeparator = GroupSeparator;
            if (!string.IsNullOrEmpty(DecimalSeparator)) numberFormat.NumberDecimalSeparator = DecimalSeparator;

            Clear();

            int faIndex = 0;

            int fIndex = 0;
            // Here data is row-major: the column count comes from the first row and the row count
            // from data.Count.
            int lIndex = data[0].Count - 1;

            int fbIndex = 0;
            int lbIndex = data.Count - 1;

            for (int i = fIndex; i <= lIndex; i++)
            {

                int type = 0;

                if (OverrideDataType.ContainsKey(i))
                {
                    // Same override values as the column-major method, except that "Skip" sets
                    // type -1. The column then goes through the default branch, where its name is
                    // passed to _aeColumnNameExists and faIndex still advances.
                    if (OverrideDataType[i] == "Text") type = 1;
                    else if (OverrideDataType[i] == "Number") type = 2;
                    else if ((OverrideDataType[i] ?? string.Empty).StartsWith(aeCore.g[856])) type = 3;
                    else if (OverrideDataType[i] == "Skip") type = -1;
                }

                // Detect the type of column (text, number, datetime)
                if (type == 0)
                {
                    // Determine the type of data
                    int j1 = fbIndex;
                    int j2 = lbIndex;

                    if (headers) j1++;

                    if (j2 > Aex3gV) j2 = Aex3gV;
                    // lbIndex is already data.Count - 1, so only the Aex3gV cap can shorten the
                    // scan here.
                    if (j2 > data.Count) j2 = data.Count - 1;

                    for (int j = j1; j <= j2; j++)
                    {
                        // ElementAtOrDefault tolerates a row shorter than the first one while
                        // sampling. Loading below uses data[j][i] directly, so each loaded row
                        // needs at least i+1 cells.
                        string val = data[j].ElementAtOrDefault(i);
                        // Voting matches the column-major method except for the number test. Under
                        // it "0.5" and "0" vote number, since they are below 1, while "0042" votes
                        // text.
                        int cType = 0;

                        if (!string.IsNullOrEmpty(val))
                        {

                            // Text
                            cType = 1;

                            // Datetime
                            if (aeCore.AevzY7x(val, DateFormat) != null) cType = 3;
                            // Number; a leading zero on a value of 1 or more, such as "0042", marks a code
                            else if (aeCore.AekqwW(val, numberFormat) is double number && !(val[0] == '0' && number >= 1)) cType = 2;

                            if (cType != 0)
                            {
                                switch (type)
                                {
                                    case 0:
                                        if (cType == 2)
                                        {
                                            type = 2;
                                        }
                                        else if (cType == 3)
                                        {
                                            type = 3;
                                        }
                                        else
                                        {
                                            type = 1;
                                        }
                                        break;
                                    case 2:
                                        if (cType != 2)
                                        {
                                            type = 1;
                                        }
                                        break;
                                    case 3:
                                        if (cType != 3)
                                        {
                                            type = 1;
                                        }
                                        break;
                                    case 1:
                                        break;
                                }
                            }

                            if (type == 1) break;
                        }
                    }
                }

                // Get the name
                var name = data[0][i];

                if (headers && !string.IsNullOrEmpty(name)) name = name.Trim();
                else name = aeCore.g[834] + aeCore.IndexToLetters(faIndex);
                // faIndex advances for every column here, skipped ones included, so generated
                // names follow the column's position in the source.
                faIndex++;

                // Load the data;

                int startIndex = fbIndex;
                if (headers)
                {
                    startIndex++;
                }

                // count is the number of data rows; 11 rows with headers gives 10 values per
                // column.
                int count = 1 + lbIndex - startIndex;

                switch (type)
                {
                    case 1:
                        {
                            // Ok, it's a string
                            var v = new string[count];
                            for (int j = startIndex; j <= lbIndex; j++)
                            {
                                v[j - startIndex] = data[j][i];
                            }
                            addColumn(v, name);
                            break;
                        }
                    case 2:
                        {
                            // Ok, it's a number
                            var v = new double?[count];
                            for (int j = startIndex; j <= lbIndex; j++)
                            {
                                string sNum = data[j][i];
                                // Cells are reparsed with the same numberFormat that detection
                                // used.
                                v[j - startIndex] = aeCore.AekqwW(sNum, numberFormat);

                            }
                            addColumn(v, name);
                            break;
                        }
                    case 3:
                        {
                            // Ok, it's a datetime
                            var v = new DateTime?[count];

                            var fmt = DateFormat;
                            // An override's date format, read after its first five characters,
                            // replaces DateFormat when loading.
                            if (OverrideDataType.ContainsKey(i) && (OverrideDataType[i] ?? string.Empty).StartsWith(aeCore.g[856])) fmt = OverrideDataType[i].Substring(5);

                            for (int j = startIndex; j <= lbIndex; j++)
                            {
                                string sDate = data[j][i];
                                v[j - startIndex] = aeCore.AevzY7x(sDate, fmt);
                            }

                            addColumn(v, name);
                            break;
                        }
                    // Reached for "Skip" (type -1) and for columns whose sampled cells were all
                    // blank (type 0). No column is added.
                    default:
                        // We skip this column
                        _aeColumnNameExists(name);
                        break;

                }
            }

        }

        // Function to summarize some columns by consolidating duplicates
        public string aeSummary(aeTable src, SortedList<int, List<int>> duplicateList,
            bool aggByCount, bool aggDupOnly, bool aggNonDupOnly)
        {

            // ret is never assigned, so this overload returns null.
            string ret = null;

            if (aggByCount)
            {
                // Produces one value per group in duplicateList order, namely the group's row
                // count. Groups [0,2], [1] and [3,4,5] give 2, 1 and 3.
                int n = duplicateList.Count;

                double?[] aggCol = new double?[n];

                int i = 0;
                foreach (KeyValuePair<int, List<int>> kvp in duplicateList)
                {
                    List<int> j = kvp.Value;
                    double cnt = 0;

                    foreach (int k in j)
                    {
                        cnt++;
                    }

                    aggCol[i] = cnt;
                    i++;
                }

                // The count column is named aeCore.g[373].
                string totalColName = aeCore.g[373];
                addColumn(aggCol, totalColName);

            }
            else
            {

                List<double?> aggCol = [];

                foreach (KeyValuePair<int, List<int>> kvp in duplicateList)
                {
                    List<int> j = kvp.Value;

                    // A one-row group qualifies when aggDupOnly is set, and a larger group when
                    // aggNonDupOnly is set. Each row of a qualifying group adds a 1, so the column
                    // length is that row total, not the group count: with both flags set, groups
                    // [0,2] and [1] yield three 1s.
                    if (((j.Count == 1) & aggDupOnly) | (!(j.Count == 1) & aggNonDupOnly))
                    {
                        foreach (int l in j)
                        {
                            aggCol.Add(1);
                        }
                    }
                }

                // The collected values become a column also named aeCore.g[373].
                addColumn([.. aggCol], aeCore.g[373]);

            }

            return ret;

        }

        // Function to summarize one column'
        public string aeSummary(aeTable src, int colIndex, SortedList<int, List<int>> duplicateList,
            CommandEngine.AggregateFunction repMin, CommandEngine.AggregateFunction repMax,
            CommandEngine.AggregateFunction repMinMax)
        {

            string ret = null;

            // The source column's type code picks the helper and the parameter that applies:
            // repMin for text (1), repMax for numbers (2), repMinMax for dates (3).
            int colType = src._aeColumnType(colIndex);

            if (colType == 1)
            {
                // For a text column, AekGzb, Aejbwx and Ae0x5q2zk go to aeSumNum, and every other
                // value goes to aeSumText.
                switch (repMin)
                {
                    case CommandEngine.AggregateFunction.AekGzb:
                    case CommandEngine.AggregateFunction.Aejbwx:
                    case CommandEngine.AggregateFunction.Ae0x5q2zk:
                        ret = aeSumNum(src, colIndex, duplicateList, repMin);
                        break;
                    default:
                        ret = aeSumText(src, colIndex, duplicateList, repMin);
                        break;
                }
            }
            else if (colType == 2)
            {
                // A number column always goes to aeSumNum, whatever repMax holds.
                ret = aeSumNum(src, colIndex, duplicateList, repMax);
            }
            else if (colType == 3)
            {
                // For a date column the same three values go to aeSumNum, and every other value
                // goes to aeSumDate.
                switch (repMinMax)
                {
                    case CommandEngine.AggregateFunction.AekGzb:
                    case CommandEngine.AggregateFunction.Aejbwx:
                    case CommandEngine.AggregateFunction.Ae0x5q2zk:
                        ret = aeSumNum(src, colIndex, duplicateList, repMinMax);
                        break;
                    default:
                        ret = aeSumDate(src, colIndex, duplicateList, repMinMax);
                        break;
                }
            }
            else
            {
                // Any other type code adds no column; only the source column's name is passed to
                // _aeColumnNameExists.
                string name = src._aeColumnName(colIndex);
                _aeColumnNameExists(name);
            }

            // Returns the helper's string, or null when no helper ran.
            return ret;

        }

        // Function to consolidate duplicates into one row
        // Keeps a string column
        private string aeSumText(aeTable src, int colIndex, SortedList<int, List<int>> duplicateList,
            CommandEngine.AggregateFunction aggregationType)
        {

            string result = null;

            // One output value per group, in key order, which is ascending first row.
            int n = duplicateList.Count;

            // Group row numbers index straight into this source text column, so each must be below
            // its length.
            string[] sColData = src.Aex1xZK[colIndex];

            string[] aggColumn = new string[n];

            int i = 0;
            foreach (KeyValuePair<int, List<int>> kvp in duplicateList)
            {
                List<int> j = kvp.Value;

                string val = null;

                switch (aggregationType)
                {
                    // Joins distinct non-empty values in first-seen order.
                    case CommandEngine.AggregateFunction.Ae9v7x9gZ:
                        // Combine all, comma separated

                        // Keep track of distinct values
                        List<string> seenIt = [];
                        foreach (int k in j)
                        {
                            string v2 = sColData[k];
                            if (!string.IsNullOrEmpty(v2))
                            {
                                // List.Contains compares strings ordinally, so "a" and "A" both
                                // stay. Example: [b, a, b, null, ""] gives "b,a".
                                if (!seenIt.Contains(v2))
                                {
                                    seenIt.Add(v2);
                                }
                            }
                        }
                        // Concatenate all the distinct values
                        var sb = new StringBuilder();
                        foreach (string x in seenIt)
                        {
                            if (sb.Length > 0) sb.Append(',');
                            sb.Append(x);
                        }
                        val = sb.ToString();
                        break;
                    case CommandEngine.AggregateFunction.Ae5j3bW7k:
                        // Find the first value
                        string v3 = null;
                        // Empty strings count as values here, and an all-null group gives null.
                        foreach (int k in j)
                        {
                            v3 = sColData[k];
                            if (v3 is not null) break;
                        }
                        val = v3;
                        break;
                    case CommandEngine.AggregateFunction.Ae9jwbG:
                        // Find the last value
                        foreach (int k in j)
                        {
                            string val2 = sColData[k];
                            if (val2 is not null) val = val2;
                        }
                        break;
                    case CommandEngine.AggregateFunction.Aek7g1z2w:
                        // Takes the group's first row as it is, null included.
                        val = sColData[j[0]];
                        break;
                    case CommandEngine.AggregateFunction.AevQV2w:
                        // ^1 takes the group's last row as it is, null included.
                        val = sColData[j[^1]];
                        break;
                    case CommandEngine.AggregateFunction.Ae4xggY:
                        // Find the shortest value
                        string val3 = null;
                        // Ties keep the earliest row. Any null cell makes the result null and ends
                        // the scan, even after a shorter value was found.
                        int len2 = int.MaxValue;
                        foreach (int k in j)
                        {
                            val3 = sColData[k];
                            if (val3 is not null)
                            {
                                if (val3.Length < len2)
                                {
                                    val = val3;
                                    len2 = val3.Length;
                                }
                            }
                            else
                            {
                                val = null;
                                break;
                            }
                        }
                        break;
                    case CommandEngine.AggregateFunction.AeKX9q0j:
                        // Find the longest value
                        string val4 = null;
                        // Nulls are ignored, and ties keep the earliest row because only a
                        // strictly longer value replaces it. An all-null group gives null.
                        int len4 = -1;
                        foreach (int k in j)
                        {
                            val4 = sColData[k];
                            if (val4 is not null)
                            {
                                if (val4.Length > len4)
                                {
                                    val = val4;
                                    len4 = val4.Length;
                                }
                            }
                        }
                        break;
                    default:
                        // An unhandled aggregation leaves val null for every group, so a column of
                        // nulls is still added and result returns aeCore.g[857] to the caller.
                        result = aeCore.g[857];
                        break;
                }

                aggColumn[i] = val;
                i++;

            }

            // The output column takes the source column's name.
            string name = src._aeColumnName(colIndex);
            addColumn(aggColumn, name);

            return result;

        }
    }
}
