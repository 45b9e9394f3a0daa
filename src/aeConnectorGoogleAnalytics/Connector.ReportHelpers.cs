/*
 * Provides the partial Connector class's helpers for URL-safe Base64, URL encoding and decoding,
 * ordering rows of a result table by several columns, turning filter parameters into filter
 * expression strings, and working out report start and end dates. SortRows reads one column, hands
 * a copy to ConvertItToInt (a heap sort that moves a parallel index array along with the values),
 * then sends each run of tied rows back into SortRows for the next column. The date helpers read
 * parameters through UtilityFunctions.GetParameter. An explicit date takes precedence over a named
 * period, and a named period over a date expression. ApplyDynamicDateRange can afterwards fill in
 * whichever of the two dates is still empty from a count and a period unit.
 */
using SeriesData = PririTia.ResultTable;
namespace PririTia.aeConnectorGoogleAnalytics
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    internal partial class Connector
    {
        /// <summary>
        /// Produces URL-safe Base64 from the UTF-8 bytes: '+' and '/' are swapped for '-' and '_',
        /// and the '=' padding is trimmed. For example "hi" encodes to "aGk=" and comes out as
        /// "aGk".
        /// </summary>
        internal static string _base64UrlEncode(string _src)
        {
            byte[] _bytes = Encoding.UTF8.GetBytes(_src);
            return Convert.ToBase64String(_bytes).Replace('+', '-').Replace('/', '_').TrimEnd('=');
        }

        /// <summary>
        /// Same as the two-argument overload with the extra substitution turned off.
        /// </summary>
        internal static string UrlEncode(string value)
        {
            return UrlEncode(value, false);
        }

        internal static string UrlEncode(string value, bool quotePlusSymbol)
        {
            // Null and empty input both give an empty string, never null.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            else
            {
                // Uri.EscapeDataString percent-encodes everything except the RFC 3986 unreserved
                // characters, so a space becomes %20 rather than '+'.
                value = Uri.EscapeDataString(value);
                if (quotePlusSymbol)
                {
                    // The substitution runs on the already escaped text, so its replacement is not
                    // escaped again.
                    value = value.Replace(aeCore.g[140], aeCore.g[141]);
                }
                return value;
            }
        }

        /// <summary>
        /// Characters up to 255 are stored as a single byte equal to their code, whatever e is;
        /// only characters above 255 are encoded through e. For example 'é' (0xE9) is added as the
        /// byte 0xE9.
        /// </summary>
        internal static void WriteCharBytes(IList buf, char ch, Encoding e)
        {
            if (ch > 255)
            {
                foreach (byte b in e.GetBytes(new char[] { ch }))
                    buf.Add(b);
            }
            else
                buf.Add((byte)ch);
        }

        /// <summary>
        /// Reads length hex digits starting at offset, shifting the total left 4 bits per digit, so
        /// "2F" gives 2*16+15 = 47. A non-ASCII or non-hex character makes it return -1. The caller
        /// must keep offset+length inside the string, because indexing past the end throws.
        /// </summary>
        internal static int GetHexValue(string str, int offset, int length)
        {
            int num = 0;
            int num2 = length + offset;
            for (int i = offset; i < num2; i++)
            {
                char c = str[i];
                if (c > '\x007f')
                {
                    return -1;
                }
                int num4 = GetHexDigit((byte)c);
                if (num4 == -1)
                {
                    return -1;
                }
                num = ((num << 4) + num4);
            }
            return num;
        }

        /// <summary>
        /// Maps an ASCII hex digit of either case to 0–15, and anything else to -1.
        /// </summary>
        internal static int GetHexDigit(byte b)
        {
            char c = (char)b;
            if ((c >= '0') && (c <= '9'))
            {
                return (c - '0');
            }
            if ((c >= 'a') && (c <= 'f'))
            {
                return ((c - 'a') + 10);
            }
            if ((c >= 'A') && (c <= 'F'))
            {
                return ((c - 'A') + 10);
            }
            return -1;
        }
        /// <summary>
        /// Decodes with UTF-8, the default encoding of the two-argument overload.
        /// </summary>
        static internal string UrlDecode(string str)
        {
            return UrlDecode(str, Encoding.UTF8);
        }

        /// <summary>
        /// Collects the decoded bytes in a list and turns them into text with e only at the end, so
        /// several %XX escapes can together form one multi-byte UTF-8 character.
        /// </summary>
        static internal string UrlDecode(string s, Encoding e)
        {
            if (s == null)
                return null;

            // Text with no '%' and no '+' has nothing to decode, so it comes back unchanged
            // without being copied.
            if (s.IndexOf('%') == -1 && s.IndexOf('+') == -1)
                return s;

            // A null encoding falls back to UTF-8.
            if (e == null)
                e = Encoding.UTF8;

            long len = s.Length;
            var bytes = new System.Collections.ArrayList();
            int xchar;
            char ch;

            for (int i = 0; i < len; i++)
            {
                ch = s[i];
                // An escape needs at least two characters after the '%'. A '%' near the end of the
                // text, or one followed by another '%', falls through and is written as a literal
                // '%'.
                if (ch == '%' && i + 2 < len && s[i + 1] != '%')
                {
                    // For the %uXXXX form, "%u0041" at i=0 decodes to 'A' and i moves to 5, so the
                    // loop's i++ steps past the escape. Bad hex writes a literal '%' and moves on,
                    // so the 'u' and the digits are then copied as ordinary characters.
                    if (s[i + 1] == 'u' && i + 5 < len)
                    {
                        xchar = GetHexValue(s, i + 2, 4);
                        if (xchar != -1)
                        {
                            WriteCharBytes(bytes, (char)xchar, e);
                            i += 5;
                        }
                        else
                        {
                            WriteCharBytes(bytes, '%', e);
                        }
                        continue;
                    }
                    // Two hex digits, such as "%2B", give one byte, here 0x2B. A 'u' with fewer
                    // than four characters after it also ends up here, where it fails to parse as
                    // hex and falls through to a literal '%'.
                    if ((xchar = GetHexValue(s, i + 1, 2)) != -1)
                    {
                        WriteCharBytes(bytes, (char)xchar, e);
                        i += 2;
                        continue;
                    }
                }
                // '+' means a space, as in form-encoded data; an escaped "%2B" is handled above
                // and stays '+'.
                if (ch == '+')
                    WriteCharBytes(bytes, ' ', e);
                else
                    WriteCharBytes(bytes, ch, e);
            }

            // ToArray(typeof(byte)) needs every element to be a boxed byte, which WriteCharBytes
            // keeps true.
            byte[] buf = (byte[])bytes.ToArray(typeof(byte));
            return e.GetString(buf);
        }
        /// <summary>
        /// Adds row indexes to sorteds in the order given by the columns in indexOrders, using the
        /// column at position orderIdx at this level. A null currentPath means every row of srs.
        /// Otherwise currentPath lists the table rows that tied on earlier columns, and the
        /// positions the sort returns are mapped back through it. Any non-null string a deeper call
        /// returns is passed straight up.
        /// </summary>
        private string SortRows(List<int> currentPath, SeriesData srs, ref List<int> sorteds, int orderIdx, List<int> indexOrders, Dictionary<int, bool> ascendings)
        {
            // When no sort column is left, nothing is added to sorteds.
            if (orderIdx > indexOrders.Count - 1)
                return null;

            int index = indexOrders[orderIdx];
            // A column with no entry in ascendings is sorted descending.
            bool ascending = false;
            if (ascendings.ContainsKey(index))
                ascending = ascendings[index];

            // An index past the last column adds nothing to sorteds.
            if (index >= srs.ColumnNames.Count)
                return null;

            // Type 2 (number) and type 3 (ratio) columns are sorted as nullable doubles. Type 1
            // and any other type are sorted as text.
            int type = srs.GetColumnType(index);
            var results = new List<int>();

            // text
            string[] sortData1 = new string[0];
            int[] sortData2 = new int[0];
            double?[] sortData3 = new double?[0];

            // Picks which array the tie scan below reads: 1 for the text array, 2 for the nullable
            // doubles.
            int sortDataType = 0;

            if (type == 1)
            {
                sortDataType = 1;

                // Values of this one column are swapped through a fixed lookup before sorting, so
                // the column sorts by the mapped keys and not by its raw text. Values missing from
                // the lookup keep their own text. Only the sort keys change, not what is appended
                // to sorteds.
                if (srs.GetColumnName(index) == aeCore.g[1772])
                {
                    var newCK = new Dictionary<string, string>();
                    newCK.Add(aeCore.g[1773], aeCore.g[518]);
                    newCK.Add(aeCore.g[1774], aeCore.g[1315]);
                    newCK.Add(aeCore.g[1775], aeCore.g[1776]);
                    newCK.Add(aeCore.g[1777], aeCore.g[1778]);
                    newCK.Add(aeCore.g[1779], aeCore.g[1780]);
                    newCK.Add(aeCore.g[1781], aeCore.g[1782]);
                    newCK.Add(aeCore.g[1783], aeCore.g[1784]);

                    if (currentPath == null)
                    {
                        sortData1 = new string[srs.RowCount];

                        for (int row = 0; row < srs.RowCount; row++)
                        {
                            string temp = srs.TextColumns[index][row];
                            if (newCK.ContainsKey(temp))
                                sortData1[row] = newCK[temp];
                            else
                                sortData1[row] = temp;
                        }
                    }
                    else
                    {
                        sortData1 = srs.GetTextValues(index, currentPath);
                        for (int row = 0; row < sortData1.Count(); row++)
                        {
                            string temp = sortData1[row];

                            if (newCK.ContainsKey(temp))
                                sortData1[row] = newCK[temp];
                        }
                    }
                }
                else
                {
                    if (currentPath == null)
                        sortData1 = (string[])srs.GetTextColumn(index).ToArray().Clone();
                    else
                        sortData1 = srs.GetTextValues(index, currentPath);
                }

                // Use the helper function for multiple sorting
                results = ConvertItToInt<string>(ref sortData1, ascending);

            }

            else if (type == 2)
            {
                sortDataType = 2;

                if (currentPath == null)
                    sortData3 = (double?[])srs.GetNumberColumn(index).ToArray().Clone();
                else
                    sortData3 = srs.GetNumberValues(index, currentPath);

                results = ConvertItToInt<double?>(ref sortData3, ascending);
            }
            else if (type == 3)
            {
                sortDataType = 2;

                if (currentPath == null)
                    sortData3 = (double?[])srs.GetRatioColumn(index).ToArray().Clone();
                else
                    sortData3 = srs.GetRatioValues(index, currentPath);

                results = ConvertItToInt<double?>(ref sortData3, ascending);
            }
            else
            {
                sortDataType = 1;
                if (currentPath == null)
                    sortData1 = (string[])srs.GetTextColumn(index).ToArray().Clone();
                else
                    sortData1 = srs.GetTextValues(index, currentPath);

                results = ConvertItToInt<string>(ref sortData1, ascending);
            }

            // Holds the current run of neighbouring equal values, already mapped to table row
            // indexes.
            List<int> moreResults = new List<int>();

            // Trace for the sorted values a, b, b, c. a differs from b and no run is open, so it
            // is appended. The first b equals the next value and starts a run. The second b
            // differs from c, so it closes the run [b, b], which is either sorted by the next
            // column or appended. c is appended on its own.
            for (int row = 0; row < results.Count; row++)
            {
                bool add = false;

                // The last row has no neighbour after it, so it can only close a run, never start
                // one.
                if (row < results.Count - 1)
                {
                    if (sortDataType == 1)
                    {
                        // String == compares by value, and for double? two nulls count as equal,
                        // so nulls form a run of their own.
                        if (sortData1[row] == sortData1[row + 1])
                            add = true;
                    }
                    else if (sortDataType == 2)
                    {
                        if (sortData3[row] == sortData3[row + 1])
                            add = true;
                    }
                    else if (sortDataType == 4)
                    {
                        if (sortData2[row] == sortData2[row + 1])
                            add = true;
                    }
                }

                if (add)
                {
                    // Positions are relative to currentPath when it is set, so they are translated
                    // back to table rows.
                    if (currentPath == null)
                        moreResults.Add(results[row]);
                    else
                        moreResults.Add(currentPath[results[row]]);
                }
                else
                {
                    if (moreResults.Count > 0)
                    {
                        if (currentPath == null)
                            moreResults.Add(results[row]);
                        else
                            moreResults.Add(currentPath[results[row]]);

                        // With more sort columns left, the run becomes the new currentPath and the
                        // deeper call adds its rows to sorteds. At the last column, tied rows keep
                        // the order the heap sort gave them, because that sort does not keep ties
                        // in their original order.
                        if (orderIdx < indexOrders.Count - 1)
                        {
                            string newBreakout = SortRows(moreResults, srs, ref sorteds, orderIdx + 1, indexOrders, ascendings);

                            if (!string.IsNullOrEmpty(newBreakout))
                            {
                                // return early
                                return newBreakout;
                            }
                        }
                        else
                        {
                            foreach (int rowIndex in moreResults)
                            {
                                sorteds.Add(rowIndex);
                            }
                        }
                        // Starts an empty run for the next group of equal values.
                        moreResults = new List<int>();
                    }
                    else
                    {
                        // A value with no equal neighbour is final at this level and goes straight
                        // into sorteds.
                        if (currentPath == null)
                            sorteds.Add(results[row]);
                        else
                            sorteds.Add(currentPath[results[row]]);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Heap sort of arr in place, with a parallel array recording each value's original
        /// position; it returns those positions in sorted order. Trace with [3, 1, 2] ascending:
        /// the heap is [3, 1, 2], and the two swap-and-sift steps leave arr as [1, 2, 3] and the
        /// positions as [1, 2, 0]. An empty array gives an empty list.
        /// </summary>
        private List<int> ConvertItToInt<T>(ref T[] arr, bool asc)
        {
            int n = arr.GetLength(0);
            int[] index = new int[n];
            
            for (int k = 0; k < n; k++)
                index[k] = k;

            // Builds the heap bottom-up, starting from the last node that has a child (n/2-1).
            for (int i = n / 2 - 1; i >= 0; i--)
            {
                Heapify<T>(i, n, ref arr, ref index, asc);
            }

            // Each pass moves the top of the heap to the end of the shrinking unsorted part and
            // then sifts the new root down.
            for (int i = n - 1; i >= 1; i--)
            {
                Swap<T>(0, i, ref arr, ref index);
                Heapify<T>(0, i, ref arr, ref index, asc);
            }

            return index.ToList();
        }

        /// <summary>
        /// Sifts the value at i down through the first n slots. At each step it picks the child
        /// that Compare ranks higher, and it stops once no child outranks the parent.
        /// </summary>
        private void Heapify<T>(int i, int n, ref T[] arr, ref int[] _sortedIndices, bool asc)
        {
            
            int iw = i;
            int largest;
            int l = iw * 2 + 1;
            int r = l + 1;

            while (true)
            {
                try
                {
                    if (l >= n)
                        return;

                    if (r >= n)
                        largest = l;
                    else if (Compare<T>(arr[r], arr[l], asc))
                        largest = r;
                    else
                        largest = l;

                    // A child that outranks its parent swaps places with it, and the walk
                    // continues from the child's old slot with its children.
                    if (Compare<T>(arr[largest], arr[iw], asc))
                    {
                        Swap<T>(iw, largest, ref arr, ref _sortedIndices);
                        iw = largest;
                        l = largest * 2 + 1;
                        r = l + 1;
                        continue;
                    }

                    break;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Tells whether a should sit above b in the heap. A null a always wins, even against
        /// another null, and a non-null value never beats a null. Nulls therefore act as the top of
        /// the heap and end up last in both directions, so [null, 2, 1] ascending gives [1, 2,
        /// null].
        /// </summary>
        private bool Compare<T>(T a, T b, bool asc)
        {
            if (a == null)
                return true;

            if (b == null)
                return false;

            int cp = Comparer<T>.Default.Compare(a, b);

            // When ascending, the larger value wins, which builds a max-heap and sorts from low to
            // high. When descending, the smaller value wins and the order is reversed.
            // Comparer<string>.Default compares strings using the current culture.
            if (asc)
            {
                if (cp > 0)
                    return true;
                return false;
            }
            else
            {
                if (cp < 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Swaps the value and its position entry together, so _sortedIndices[k] stays the original
        /// position of arr[k].
        /// </summary>
        private void Swap<T>(int x, int y, ref T[] arr, ref int[] _sortedIndices)
        {
            var tt = arr[x];
            arr[x] = arr[y];
            arr[y] = tt;
            int z = _sortedIndices[x];
            _sortedIndices[x] = _sortedIndices[y];
            _sortedIndices[y] = z;
        }

        /// <summary>
        /// Reads the parameter named p. A value that is empty or lacks the separator gives an empty
        /// filter.
        /// </summary>
        private string GetDimensionFilter(string p)
        {
            var filterValue = UtilityFunctions.GetParameter(p);

            if (string.IsNullOrEmpty(filterValue) || !filterValue.Contains(aeCore.g[1369]))
                return string.Empty;

            return BuildDimensionFilter(filterValue);
        }

        /// <summary>
        /// Splits the value at the first separator into an operator key (s1) and an operand (s2),
        /// then builds the filter text the key maps to. The operand starts one character after
        /// where the separator begins.
        /// </summary>
        private string BuildDimensionFilter(string val)
        {
            int idx = val.IndexOf(aeCore.g[1369]);

            string s1 = val.Substring(0, idx);

            string s2 = val.Substring(idx + 1);

            if (s1 == aeCore.g[2521])
                return aeCore.g[2522] + s2;

            if (s1 == aeCore.g[2523])
                return aeCore.g[2524] + s2;

            // \Q...\E makes the operand match as literal text inside the regex, and ^ anchors it
            // to the start.
            if (s1 == aeCore.g[2525]) // Begins With
                return "=~^\\Q" + s2 + "\\E";

            if (s1 == aeCore.g[2526]) // Ends With
                return "=~\\Q" + s2 + "\\E$";

            if (s1 == aeCore.g[2527])
                return aeCore.g[2528] + s2;

            if (s1 == aeCore.g[2529])
            {
                // A list operand first has one token replaced by the join text, is then split on
                // '|', and the pieces are joined back with the join text. The separator is only
                // added once the builder has text, so "a||b" keeps its empty middle item, while
                // empty items at the start are dropped.
                string[] arItemList = s2.Replace(aeCore.g[2793], aeCore.g[2210]).Split('|');
                var joined = new StringBuilder();

                foreach (string item in arItemList)
                {
                    if (joined.Length > 0)
                        joined.Append(aeCore.g[2210]);

                    joined.Append(item);
                }

                return aeCore.g[2530] + joined.ToString();
            }

            if (s1 == aeCore.g[2531])
                return aeCore.g[2532] + s2;

            if (s1 == aeCore.g[2533])
                return aeCore.g[2534] + s2;

            // Same quoting as Begins With, behind a negated regex operator.
            if (s1 == aeCore.g[2535]) // Not Begins With
                return "!~^\\Q" + s2 + "\\E";

            if (s1 == aeCore.g[2536]) // Not Ends With
                return "!~\\Q" + s2 + "\\E$";

            if (s1 == aeCore.g[2537])
                return aeCore.g[2538] + s2;

            // Builds the list just as the other list operator does, behind a different prefix.
            if (s1 == aeCore.g[2539])
            {
                string[] arItemList = s2.Replace(aeCore.g[2793], aeCore.g[2210]).Split('|');
                var joined = new StringBuilder();

                foreach (string item in arItemList)
                {
                    if (joined.Length > 0)
                        joined.Append(aeCore.g[2210]);

                    joined.Append(item);
                }

                return aeCore.g[2540] + joined.ToString();
            }

            // An operator key that matches nothing gives an empty filter, the same result as a
            // missing parameter.
            return string.Empty;
        }

	    /// <summary>
	    /// Works like GetDimensionFilter, but goes through the metric operator table.
	    /// </summary>
	    private string GetMetricFilter(string p)
	    {
		    var filterValue = UtilityFunctions.GetParameter(p);

		    if (string.IsNullOrEmpty(filterValue) || !filterValue.Contains(aeCore.g[1369]))
			    return string.Empty;

		    return BuildMetricFilter(filterValue);
	    }

	    /// <summary>
	    /// Splits at the first separator as the dimension version does. Most operator keys are
	    /// written out as their own prefix, but the first key maps to a different prefix. An
	    /// unknown key gives an empty string.
	    /// </summary>
	    private string BuildMetricFilter(string val)
	    {
		    int idx = val.IndexOf(aeCore.g[1369]);

		    string s1 = val.Substring(0, idx);

		    string s2 = val.Substring(idx + 1);

		    if (s1 == aeCore.g[106])
			    return aeCore.g[2522] + s2;

		    if (s1 == aeCore.g[2532])
			    return aeCore.g[2532] + s2;

		    if (s1 == aeCore.g[494])
			    return aeCore.g[494] + s2;

		    if (s1 == aeCore.g[2541])
			    return aeCore.g[2541] + s2;

		    if (s1 == aeCore.g[196])
			    return aeCore.g[196] + s2;

		    if (s1 == aeCore.g[2542])
			    return aeCore.g[2542] + s2;

		    if (s1 == aeCore.g[2543])
			    return aeCore.g[2543] + s2;

		    return string.Empty;
	    }



        /// <summary>
        /// Returns null at once if cancellation was already requested. An explicit start date wins.
        /// Failing that, a named period is resolved against DateTime.Today in local time. Failing
        /// that, the expression parameter is used. Dates are formatted with dateFormat.
        /// </summary>
        private async Task<string> GetStartDateAsync(string dateFormat, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested)
                return null;

            string startDate = UtilityFunctions.GetParameter(aeCore.g[2794]);

            string startPeriod = UtilityFunctions.GetParameter(aeCore.g[2795]);

            string startExpression = UtilityFunctions.GetParameter(aeCore.g[2796], dateFormat);

            if (!string.IsNullOrEmpty(startDate))
                return startDate;

            // A period name that is set but matches no branch skips the expression entirely and
            // reaches the fallback value at the end.
            if (!string.IsNullOrEmpty(startPeriod))
            {
                DateTime today = DateTime.Today;

                if (startPeriod.Equals(aeCore.g[350], StringComparison.Ordinal))
                    return today.ToString(dateFormat);

                else if (startPeriod.Equals(aeCore.g[351], StringComparison.Ordinal))
                    return today.AddDays(-1).ToString(dateFormat);

                else if (startPeriod.Equals(aeCore.g[352], StringComparison.Ordinal)) // This week (Sunday - Saturday)
                {
                    // DayOfWeek counts Sunday as 0, so going back DayOfWeek days reaches this
                    // week's Sunday; a Wednesday (3) goes back 3 days.
                    int offset = 0 - (int)today.DayOfWeek;

                    return today.AddDays(offset).ToString(dateFormat);
                }
                else if (startPeriod.Equals(aeCore.g[353], StringComparison.Ordinal)) // This week (Monday - Sunday)
                {
                    // For a Monday-based week, a Wednesday gives -2. A Sunday gives +1, which the
                    // check turns into -6, so it goes back to the Monday that began its week.
                    int offset = 1 - (int)today.DayOfWeek;

                    if (offset > 0)
                        offset -= 7;

                    return today.AddDays(offset).ToString(dateFormat);
                }
                else if (startPeriod.StartsWith(aeCore.g[354], StringComparison.Ordinal)) // This month
                {
                    // Going back Day-1 days lands on the 1st of the current month.
                    int offset = 1 - today.Day;
                    return today.AddDays(offset).ToString(dateFormat);
                }
                else if (startPeriod.StartsWith(aeCore.g[355], StringComparison.Ordinal)) // This quarter
                {
                    // Months 1–3, 4–6, 7–9 and 10–12 map to quarters that start on the 1st of
                    // January, April, July and October.
                    int month = today.Month;

                    if (month < 4)
                        return (new DateTime(today.Year, 1, 1)).ToString(dateFormat);
                    if (month < 7)
                        return (new DateTime(today.Year, 4, 1)).ToString(dateFormat);
                    if (month < 10)
                        return (new DateTime(today.Year, 7, 1)).ToString(dateFormat);
                    return (new DateTime(today.Year, 10, 1)).ToString(dateFormat);
                }
                else if (startPeriod.StartsWith(aeCore.g[356], StringComparison.Ordinal)) // This year
                {
                    return (new DateTime(today.Year, 1, 1)).ToString(dateFormat);
                }
                else if (startPeriod.Equals(aeCore.g[357], StringComparison.Ordinal)) // Last week (Sunday - Saturday)
                {
                    // Goes back to this week's Sunday and then 7 more days; a Wednesday goes back
                    // 10 days.
                    int offset = 0 - (int)today.DayOfWeek;

                    return today.AddDays(offset - 7).ToString(dateFormat);
                }
                else if (startPeriod.Equals(aeCore.g[358], StringComparison.Ordinal)) // Last week (Monday - Sunday)
                {
                    // Works out this week's Monday as in the Monday-to-Sunday branch above, then
                    // goes back 7 more days.
                    int offset = 1 - (int)today.DayOfWeek;

                    if (offset > 0)
                        offset -= 7;

                    return today.AddDays(offset - 7).ToString(dateFormat);
                }
                else if (startPeriod.Equals(aeCore.g[359], StringComparison.Ordinal)) // Last month
                {
                    int offset = 1 - today.Day;
                    // Moving to the 1st before AddMonths avoids end-of-month clamping. The 31st of
                    // March goes to the 1st of March and then the 1st of February. Doing the steps
                    // in the other order would clamp to the end of February and then land in
                    // January.
                    return today.AddDays(offset).AddMonths(-1).ToString(dateFormat);
                }
                else if (startPeriod.StartsWith(aeCore.g[360], StringComparison.Ordinal)) // Last quarter
                {
                    int month = today.Month;

                    if (month < 4)
                        return (new DateTime(today.Year - 1, 10, 1)).ToString(dateFormat);
                    if (month < 7)
                        return (new DateTime(today.Year, 1, 1)).ToString(dateFormat);
                    if (month < 10)
                        return (new DateTime(today.Year, 4, 1)).ToString(dateFormat);
                    return (new DateTime(today.Year, 7, 1)).ToString(dateFormat); // Otherwise between Oct-Dec (Q4)
                }
                else if (startPeriod.StartsWith(aeCore.g[361], StringComparison.Ordinal)) // Last year
                {
                    return (new DateTime(today.Year - 1, 1, 1)).ToString(dateFormat);
                }
            }
            else if (!string.IsNullOrEmpty(startExpression))
            {
                // Only text containing this marker goes to the expression evaluator, and a null
                // result becomes an empty string. Any other text is returned as the date itself.
                if (startExpression.Contains(aeCore.g[56]))
                {
                    return await UtilityFunctions.EvaluateDateExpressionAsync(startExpression, dateFormat, cts) ?? string.Empty;
                }
                else
                {
                    return startExpression;
                }
            }

            // Used when no parameter is set or when the period name matched nothing.
            return aeCore.g[280];
        }

        /// <summary>
        /// Mirrors GetStartDateAsync for the end of the range: the same cancellation check, the
        /// same precedence and the same fallback, but each period resolves to its last day.
        /// </summary>
        private async Task<string> GetEndDateAsync(string dateFormat, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested)
                return null;

            string endDate = UtilityFunctions.GetParameter(aeCore.g[2797]);

            string endPeriod = UtilityFunctions.GetParameter(aeCore.g[2798]);

            string end = UtilityFunctions.GetParameter(aeCore.g[2799], dateFormat);

            if (!string.IsNullOrEmpty(endDate))
                return endDate;

            if (!string.IsNullOrEmpty(endPeriod))
            {
                DateTime today = DateTime.Today;

                if (endPeriod.Equals(aeCore.g[350], StringComparison.Ordinal))
                    return today.ToString(dateFormat);

                else if (endPeriod.Equals(aeCore.g[351], StringComparison.Ordinal))
                    return today.AddDays(-1).ToString(dateFormat);

                else if (endPeriod.Equals(aeCore.g[352], StringComparison.Ordinal)) // This week (Sunday - Saturday)
                {
                    // Counts forward to Saturday, the last day of a Sunday-based week; a Wednesday
                    // moves forward 3 days.
                    int offset = 6 - (int)today.DayOfWeek;

                    if (offset < 0)
                        offset += 7;

                    return today.AddDays(offset).ToString(dateFormat);
                }
                else if (endPeriod.Equals(aeCore.g[353], StringComparison.Ordinal)) // This week (Monday - Sunday)
                {
                    // Counts forward to Sunday, the end of a Monday-based week; a Wednesday gives
                    // -3+7 = 4 days, and a Sunday stays on today.
                    int offset = 0 - (int)today.DayOfWeek;

                    if (offset < 0)
                        offset += 7;

                    return today.AddDays(offset).ToString(dateFormat);
                }
                else if (endPeriod.StartsWith(aeCore.g[354], StringComparison.Ordinal)) // This month
                {
                    // The 1st of next month minus one day is the last day of this month, so
                    // February gives the 28th or the 29th as the year has it.
                    return (new DateTime(today.Year, today.Month, 1)).AddMonths(1).AddDays(-1).ToString(dateFormat); // Last day
                }
                else if (endPeriod.StartsWith(aeCore.g[355], StringComparison.Ordinal)) // This quarter
                {
                    int month = today.Month;

                    if (month < 4) // Between Jan-Mar (Q1)
                        return (new DateTime(today.Year, 3, 31)).ToString(dateFormat);
                    if (month < 7)
                        return (new DateTime(today.Year, 6, 30)).ToString(dateFormat);
                    if (month < 10)
                        return (new DateTime(today.Year, 9, 30)).ToString(dateFormat);
                    return (new DateTime(today.Year, 12, 31)).ToString(dateFormat);
                }
                else if (endPeriod.StartsWith(aeCore.g[356], StringComparison.Ordinal)) // This year
                {
                    return (new DateTime(today.Year, 12, 31)).ToString(dateFormat);
                }
                else if (endPeriod.Equals(aeCore.g[357], StringComparison.Ordinal)) // Last week (Sunday - Saturday)
                {
                    // The Saturday before this week is DayOfWeek+1 days back; a Wednesday goes
                    // back 4 days, and a Sunday goes back 1.
                    int offset = (int)today.DayOfWeek - 0;

                    offset++;

                    return today.AddDays(-offset).ToString(dateFormat);
                }
                else if (endPeriod.Equals(aeCore.g[358], StringComparison.Ordinal)) // Last week (Monday - Sunday)
                {
                    // Going back DayOfWeek days gives the most recent Sunday, which ends the
                    // previous Monday-based week. On a Sunday this goes back a full week.
                    int offset = (int)today.DayOfWeek - 0;

                    if (offset == 0)
                        offset = 7;

                    return today.AddDays(-offset).ToString(dateFormat);
                }
                else if (endPeriod.Equals(aeCore.g[359], StringComparison.Ordinal)) // Last month
                {
                    // The day before the 1st of this month is the last day of the previous month.
                    return (new DateTime(today.Year, today.Month, 1)).AddDays(-1).ToString(dateFormat);
                }
                else if (endPeriod.StartsWith(aeCore.g[360], StringComparison.Ordinal)) // Last quarter
                {
                    int month = today.Month;

                    if (month < 4) // Between Jan-Mar (Q1)
                        return (new DateTime(today.Year - 1, 12, 31)).ToString(dateFormat);
                    if (month < 7)
                        return (new DateTime(today.Year, 3, 31)).ToString(dateFormat);
                    if (month < 10)
                        return (new DateTime(today.Year, 6, 30)).ToString(dateFormat);
                    return (new DateTime(today.Year, 9, 30)).ToString(dateFormat); // Otherwise between Oct-Dec (Q4)
                }
                else if (endPeriod.StartsWith(aeCore.g[361], StringComparison.Ordinal)) // Last year
                {
                    return (new DateTime(today.Year - 1, 12, 31)).ToString(dateFormat);
                }
            }

            else if (!string.IsNullOrEmpty(end))
            {
                // Handled the same way as the start expression: text with the marker is evaluated,
                // and other text is used as the date itself.
                if (end.Contains(aeCore.g[56]))
                {
                    return await UtilityFunctions.EvaluateDateExpressionAsync(end, dateFormat, cts) ?? string.Empty;
                }
                else
                {
                    return end;
                }
            }

            return aeCore.g[280];
        }

        /// <summary>
        /// Fills in the missing date when exactly one of startDate and endDate is set, using a
        /// count parameter and a period unit parameter. The format must contain all three date
        /// parts, and each date that is present must be as long as the format, so fixed-width
        /// slices line up. Any exception, such as a part that fails to parse and so leaves 0 for
        /// new DateTime, is caught, and both dates are left unchanged.
        /// </summary>
        private void ApplyDynamicDateRange(ref string startDate, ref string endDate, string dateFormat)
        {
            try
            {
                if (dateFormat.Contains(aeCore.g[798]) && dateFormat.Contains(aeCore.g[799]) &&
                    dateFormat.Contains(aeCore.g[800]) &&
                    ((startDate.Length == 0 || dateFormat.Length == startDate.Length) &&
                     (endDate.Length == 0 || dateFormat.Length == endDate.Length)))
                {
                    string countText = UtilityFunctions.GetParameter(aeCore.g[2800]);
                    string GA_DynDate_TimePeriod = UtilityFunctions.GetParameter(aeCore.g[2801]);

                    int count = 0,
                        year = 0,
                        monthNum = 0,
                        day = 0;

                    // Finds where the year, month and day sit in the format; the year is read as 4
                    // characters, the month and day as 2 each.
                    int yearPos = dateFormat.IndexOf(aeCore.g[802]),
                        monthPos = dateFormat.IndexOf(aeCore.g[803]),
                        dayPos = dateFormat.IndexOf(aeCore.g[804]);

                    bool parsed = int.TryParse(countText, out count);

                    // A count that is not an integer leaves both dates unchanged.
                    if (!parsed) { return; }

                    // When both dates are set, or both are empty, nothing changes.
                    if (string.IsNullOrEmpty(endDate) && !string.IsNullOrEmpty(startDate))
                    {
                        parsed = int.TryParse(startDate.Substring(yearPos, 4), out year);
                        parsed = int.TryParse(startDate.Substring(monthPos, 2), out monthNum);
                        parsed = int.TryParse(startDate.Substring(dayPos, 2), out day);

                        DateTime ValueNew = new DateTime(year, monthNum, day);

                        // The day and week units count the start day itself. Starting on the 10th,
                        // 3 days ends on the 12th, and 2 weeks ends 13 days later.
                        if (GA_DynDate_TimePeriod == aeCore.g[805])
                            endDate = ValueNew.AddDays(count - 1).ToString(dateFormat);
                        else if (GA_DynDate_TimePeriod == aeCore.g[806])
                            endDate = ValueNew.AddDays((count * 7) - 1).ToString(dateFormat);
                        else if (GA_DynDate_TimePeriod == aeCore.g[807])
                            endDate = ValueNew.AddMonths(count).AddDays(-1).ToString(dateFormat);
                        else if (GA_DynDate_TimePeriod == aeCore.g[808])
                        {
                            // The end is the last day of the start's quarter, moved on count-1
                            // quarters with a year rollover. Starting in May (Q2) with count 3
                            // goes Q2, Q3, Q4 and ends on 31 December of that year. A count of 1
                            // or less ends the start's own quarter.
                            int yr = ValueNew.Year,
                                q = ValueNew.Month;

                            int zt = 0;

                            if (q < 4)
                                zt = 1;
                            else if (q < 7)
                                zt = 2;
                            else if (q < 10)
                                zt = 3;
                            else
                                zt = 4;

                            for (int k = 2; k <= count; k++)
                            {
                                zt++;
                                if (zt > 4)
                                {
                                    zt = 1; yr++;
                                }
                            }

                            if (zt == 1)
                                endDate = new DateTime(yr, 3, 31).ToString(dateFormat);
                            else if (zt == 2)
                                endDate = new DateTime(yr, 6, 30).ToString(dateFormat);
                            else if (zt == 3)
                                endDate = new DateTime(yr, 9, 30).ToString(dateFormat);
                            else
                                endDate = new DateTime(yr, 12, 31).ToString(dateFormat);
                        }
                        else if (GA_DynDate_TimePeriod == aeCore.g[809])
                            endDate = ValueNew.AddYears(count).AddDays(-1).ToString(dateFormat);
                    }
                    else if (string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                    {
                        parsed = int.TryParse(endDate.Substring(yearPos, 4), out year);
                        parsed = int.TryParse(endDate.Substring(monthPos, 2), out monthNum);
                        parsed = int.TryParse(endDate.Substring(dayPos, 2), out day);

                        DateTime ValueNew = new DateTime(year, monthNum, day);

                        // Mirrors the forward case. Ending on the 12th, 3 days starts on the 10th,
                        // and 2 weeks starts 13 days earlier.
                        if (GA_DynDate_TimePeriod == aeCore.g[805])
                            startDate = ValueNew.AddDays(-(count - 1)).ToString(dateFormat);
                        else if (GA_DynDate_TimePeriod == aeCore.g[806])
                            startDate = ValueNew.AddDays(-(count * 7) + 1).ToString(dateFormat);
                        else if (GA_DynDate_TimePeriod == aeCore.g[807])
                            startDate = ValueNew.AddDays(1).AddMonths(-count).ToString(dateFormat);
                        else if (GA_DynDate_TimePeriod == aeCore.g[808])
                        {
                            // The start is the first day of the end's quarter, moved back count-1
                            // quarters. Ending in February (Q1) with count 2 steps to Q4 of the
                            // year before and starts on 1 October of that year.
                            int yr = ValueNew.Year,
                                q = ValueNew.Month;

                            int zt = 0;

                            if (q < 4)
                                zt = 1;
                            else if (q < 7)
                                zt = 2;
                            else if (q < 10)
                                zt = 3;
                            else
                                zt = 4;

                            for (int k = 2; k <= count; k++)
                            {
                                zt--;
                                if (zt < 1)
                                {
                                    zt = 4; yr--;
                                }
                            }

                            if (zt == 1)
                                startDate = new DateTime(yr, 1, 1).ToString(dateFormat);
                            else if (zt == 2)
                                startDate = new DateTime(yr, 4, 1).ToString(dateFormat);
                            else if (zt == 3)
                                startDate = new DateTime(yr, 7, 1).ToString(dateFormat);
                            else
                                startDate = new DateTime(yr, 10, 1).ToString(dateFormat);
                        }
                        else if (GA_DynDate_TimePeriod == aeCore.g[809])
                            startDate = ValueNew.AddDays(1).AddYears(-count).ToString(dateFormat);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds the column for key in dic and returns that cell of row r as text from the [row,
        /// column] array. An unknown key or a null cell gives null.
        /// </summary>
        static string GetCellText(Dictionary<string, int> dic, object[,] vsh, string key, int r)
        {
            if (dic.ContainsKey(key) && vsh[r, dic[key]] != null)
                return vsh[r, dic[key]].ToString();

            return null;
        }
    }
}
