/*
 * Moves a column-typed table in and out of files and reshapes its columns. Each column has a type
 * code in Ae3xzj4x (1 text, 2 number, 3 date), and its cells live in the matching dictionary:
 * Aex1xZK, AeJ6bzg or Ae6xj8wV. Every per-row loop is bounded by Ae2xw3gb. The loaders read
 * delimited, text, fixed-width or JSON sources through aeCore, then build columns;
 * makeTableFromColumns infers each column's type from its cells. The writer emits either one line
 * per row or one line per column, quoting any cell that contains a quote or the divider. The
 * remaining methods copy, reorder, trim or retype columns, and they depend on the type code and
 * the matching dictionary entry staying in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// Returns a new table with up to iNumRows rows starting at iFromRow, and keeps every
        /// column's name and type. For example, with 10 rows, iFromRow 7 and iNumRows 5, toRow is
        /// cut to 3, so rows 7 to 9 are copied. A start at or past the end, or a count that leaves
        /// no rows, gives an empty table. Any exception raised while copying is swallowed, and the
        /// table built so far is returned.
        /// </summary>
        public aeTable Subset(Int32 iFromRow, Int32 iNumRows)
        {
            // toRow is the number of rows to copy, not an end index; it is only reduced when the
            // request runs past the last row.
            int toRow = iNumRows;
            if (iFromRow + iNumRows > Ae2xw3gb) toRow = Ae2xw3gb - iFromRow;
            aeTable nr = new aeTable();
            if (iFromRow >= Ae2xw3gb || toRow < 1) return nr;
            try
            {
                for (int nc = 0; nc < Aejk8zw.Count; ++nc)
                {
                    // Each column is copied into a fresh array of its own type. A column with any
                    // other type code gets only its name through addDataDescriptor, so the copy
                    // has the same column count.
                    if (Ae3xzj4x[nc] == 1)
                    {
                        string[] nrColI = new string[toRow];
                        for (int r = 0; r < toRow; ++r)
                        {
                            nrColI[r] = Aex1xZK[nc][r + iFromRow];
                        }
                        nr.addColumn(nrColI, Aejk8zw[nc]);
                    }
                    else if (Ae3xzj4x[nc] == 2)
                    {
                        Double?[] nrColD = new Double?[toRow];
                        for (int r = 0; r < toRow; ++r)
                        {
                            nrColD[r] = AeJ6bzg[nc][r + iFromRow];
                        }
                        nr.addColumn(nrColD, Aejk8zw[nc]);
                    }
                    else if (Ae3xzj4x[nc] == 3)
                    {
                        Nullable<DateTime>[] nrColT = new Nullable<DateTime>[toRow];
                        for (int r = 0; r < toRow; ++r)
                        {
                            nrColT[r] = Ae6xj8wV[nc][r + iFromRow];
                        }
                        nr.addColumn(nrColT, Aejk8zw[nc]);
                    }
                    else nr.addDataDescriptor(Aejk8zw[nc]);
                }
            }
            catch { }
            return nr;
        }
        /// <summary>
        /// Dots are removed and the text is lowercased before it is compared with fixed entries, so
        /// input that differs only in case or dots selects the same pattern. Several inputs can
        /// share one result. Null is returned when nothing matches, and a null argument throws.
        /// </summary>
        string coerceDatePattern(string aeDataI)
        {
            string tmp = aeDataI.Replace(char.ToString('.'), string.Empty).ToLower();
            if (tmp == aeCore.g[969] || tmp == aeCore.g[970] || tmp == aeCore.g[971])
                return aeCore.g[972];
            else if (tmp == aeCore.g[973])
                return aeCore.g[974];
            else if (tmp == aeCore.g[975] || tmp == aeCore.g[976])
                return aeCore.g[977];
            else if (tmp == aeCore.g[978])
                return aeCore.g[979];
            else if (tmp == aeCore.g[980])
                return aeCore.g[981];
            else if (tmp == aeCore.g[982])
                return aeCore.g[983];
            else if (tmp == aeCore.g[984])
                return aeCore.g[985];
            else if (tmp == aeCore.g[986])
                return aeCore.g[987];
            else if (tmp == aeCore.g[988])
                return aeCore.g[989];
            else if (tmp == aeCore.g[990])
                return aeCore.g[991];
            else if (tmp == aeCore.g[992])
                return aeCore.g[993];
            else if (tmp == aeCore.g[994])
                return aeCore.g[995];
            else if (tmp == aeCore.g[996])
                return aeCore.g[997];
            else if (tmp == aeCore.g[998])
                return aeCore.g[999];
            else if (tmp == aeCore.g[1000])
                return aeCore.g[1001];
            else if (tmp == aeCore.g[1002])
                return aeCore.g[1003];
            else if (tmp == aeCore.g[1004])
                return aeCore.g[1005];
            else if (tmp == aeCore.g[1006])
                return aeCore.g[1007];
            else if (tmp == aeCore.g[1008])
                return aeCore.g[1009];
            else if (tmp == aeCore.g[1010])
                return aeCore.g[1011];
            else
                return null;
        }

        /// <summary>
        /// Dots are removed and the text is lowercased, then it is compared case-insensitively with
        /// 17 entries. The entry from the list is returned, not the input, so the caller always
        /// gets the list's spelling. Null means no match.
        /// </summary>
        string coerceTimePattern(string aeDataI)
        {
            string tmp = aeDataI.Replace(char.ToString('.'), string.Empty).ToLower();
            string[] prefix = { aeCore.g[1012], aeCore.g[1013], aeCore.g[1014], aeCore.g[1015], aeCore.g[1016],
                aeCore.g[1017], aeCore.g[1018], aeCore.g[1019], aeCore.g[1020], aeCore.g[1021], aeCore.g[1022],
                aeCore.g[1023], aeCore.g[1024], aeCore.g[1025], aeCore.g[1026], aeCore.g[1027], aeCore.g[1028] };
            for (int i = 0; i < prefix.Length; ++i)
            {
                string pref = prefix[i];
                if (tmp.Equals(pref, System.StringComparison.OrdinalIgnoreCase)) return pref;
            }
            return null;

        }

        /// <summary>
        /// The lowercased input must equal one of 15 fixed entries. Enumerable.Contains uses exact
        /// ordinal equality, so surrounding spaces prevent a match.
        /// </summary>
        bool cannotBeNumeric(string aeDataI)
        {
            string tmp = aeDataI.ToLower();
            string[] options = { aeCore.g[1029], aeCore.g[1030], aeCore.g[1031], aeCore.g[1032], aeCore.g[1033], aeCore.g[1034],
                aeCore.g[1035], aeCore.g[1036], aeCore.g[1037], aeCore.g[1038], aeCore.g[1039], aeCore.g[1040],
                aeCore.g[1041], aeCore.g[1042], aeCore.g[1043] };
            if (options.Contains(tmp))
                return true;
            else
                return false;
        }

        /// <summary>
        /// A one-character value, or a two-character value ending in a dot, counts as too short.
        /// For example, "7" and "7." give true, while "12" and ".5" give false. A null argument
        /// throws.
        /// </summary>
        bool dataTooShortForNumeric(string aeDataI)
        {
            return aeDataI.Length == 1 || (aeDataI.Length == 2 && aeDataI[1] == '.');
        }

        /// <summary>
        /// Writes the table to aeFileNameI and returns a message: the number of lines written
        /// followed by a fixed suffix, or a fixed prefix followed by the exception text. With
        /// aeBlockI each column becomes one line; otherwise a header line is followed by one line
        /// per row. The header line is not counted, so with 4 columns and 50 rows block mode
        /// reports 4 and row mode reports 50. Numbers use the invariant culture, and dates use
        /// aeDateTimeFormatI.
        /// </summary>
        public string writeDataToFile(string aeFileNameI, string aeDividerI, bool aeExcludeHeaderCommentI,
            bool aeBlockI, string aeDateTimeFormatI)
        {
            string outMess = null;
            int nTables = 0;
            try
            {
                // The writer is disposed on every path. An exception part way through leaves a
                // partial file, and the error message is still returned.
                using (StreamWriter sw = new StreamWriter(aeFileNameI))
                {
                    if (aeBlockI)
                    {
                        int rows = this.Ae2xw3gb;
                        for (int col = 0; col < this.Aejk8zw.Count; ++col)
                        {
                            // colhas records whether something is already on the line, so a
                            // divider is written only before later items.
                            bool colhas = false;
                            if (!aeExcludeHeaderCommentI)
                            {
                                string colI = this.aeColumnName(col);
                                if (!string.IsNullOrEmpty(colI))
                                {
                                    // IndexOf gives -1 when a match is absent, so the sum exceeds
                                    // -2 when at least one of quote or divider occurs. With
                                    // divider "," the name a,b gives -1 + 1 = 0 and is written as
                                    // "a,b". Quotes inside are doubled.
                                    if (colI.IndexOf('"') + colI.IndexOf(aeDividerI) > -2)
                                        sw.Write("\"" + colI.Replace("\"", "\"\"") + "\"");
                                    else
                                        sw.Write(colI);
                                }
                                // This is set even when the name is empty, so an empty name still
                                // produces a leading divider and the values stay aligned with
                                // header-bearing lines.
                                colhas = true;
                            }
                            // In block mode this loop walks rows within the current column, so
                            // each line holds one column's values.
                            for (int i = 0; i < rows; ++i)
                            {
                                if (colhas)
                                    sw.Write(aeDividerI);
                                else colhas = true;
                                int type = Ae3xzj4x[col];
                                if (type == 1)
                                {
                                    string item = Aex1xZK[col][i];
                                    // Null or empty text, a null number and a null date are all
                                    // written as nothing between dividers.
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        if (item.IndexOf('"') + item.IndexOf(aeDividerI) > -2)
                                            sw.Write("\"" + item.Replace("\"", "\"\"") + "\"");
                                        else
                                            sw.Write(item);
                                    }
                                }
                                else if (type == 2)
                                {
                                    Nullable<double> item = AeJ6bzg[col][i];
                                    if (item.HasValue)
                                    {
                                        // Invariant formatting always uses '.' as the decimal
                                        // mark, whatever the machine's culture.
                                        sw.Write(((double)item).ToString(CultureInfo.InvariantCulture));
                                    }
                                }
                                else if (type == 3)
                                {
                                    Nullable<DateTime> item = Ae6xj8wV[col][i];
                                    if (item.HasValue)
                                    {
                                        // A formatted date is quoted only when the format output
                                        // contains a quote or the divider, for example a format
                                        // that includes a comma when the divider is a comma.
                                        string s = ((DateTime)item).ToString(aeDateTimeFormatI);
                                        if (s.IndexOf('"') + s.IndexOf(aeDividerI) > -2)
                                            sw.Write("\"" + s.Replace("\"", "\"\"") + "\"");
                                        else
                                            sw.Write(s);
                                    }
                                }
                            }
                            sw.WriteLine();
                            ++nTables;
                        }
                    }
                    else
                    {
                        // Unlike block mode, the header here quotes and writes every name, empty
                        // or not. A null name reaches IndexOf and throws, which ends the write
                        // with the error message.
                        if (!aeExcludeHeaderCommentI)
                        {
                            for (int col = 0; col < this.Aejk8zw.Count; ++col)
                            {
                                if (col > 0)
                                    sw.Write(aeDividerI);
                                string colI = this.aeColumnName(col);
                                if (colI.IndexOf('"') + colI.IndexOf(aeDividerI) > -2)
                                    sw.Write("\"" + colI.Replace("\"", "\"\"") + "\"");
                                else
                                    sw.Write(colI);
                            }
                            sw.WriteLine();
                        }
                        int rows = this.Ae2xw3gb;
                        for (int i = 0; i < rows; ++i)
                        {
                            // colHas starts false on each row, so the first cell of the row has no
                            // divider before it.
                            bool colHas = false;
                            for (int col = 0; col < this.Aejk8zw.Count; ++col)
                            {
                                if (colHas)
                                    sw.Write(aeDividerI);
                                else colHas = true;
                                int type = Ae3xzj4x[col];
                                if (type == 1)
                                {
                                    string item = Aex1xZK[col][i];
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        if (item.IndexOf('"') + item.IndexOf(aeDividerI) > -2)
                                            sw.Write("\"" + item.Replace("\"", "\"\"") + "\"");
                                        else
                                            sw.Write(item);
                                    }
                                }
                                else if (type == 2)
                                {
                                    Nullable<double> item = AeJ6bzg[col][i];
                                    if (item.HasValue)
                                        sw.Write(((double)item).ToString(CultureInfo.InvariantCulture));
                                }
                                else if (type == 3)
                                {
                                    Nullable<DateTime> item = Ae6xj8wV[col][i];
                                    if (item.HasValue)
                                    {
                                        string s = ((DateTime)item).ToString(aeDateTimeFormatI);
                                        if (s.IndexOf('"') + s.IndexOf(aeDividerI) > -2)
                                            sw.Write("\"" + s.Replace("\"", "\"\"") + "\"");
                                        else
                                            sw.Write(s);
                                    }
                                }
                            }
                            sw.WriteLine();
                            ++nTables;
                        }
                    }
                }
                outMess = nTables.ToString() + aeCore.g[1044];
            }
            catch (Exception exc)
            {
                outMess = aeCore.g[449] + exc.Message;
            }
            return outMess;
        }

        /// <summary>
        /// The file is split on aeDividerI by aeCore.ReadDelimitedAsync, and
        /// aeExcludeHeaderCommentI is inverted to tell the builder whether the first row holds
        /// names. aeBlockI chooses makeBlockTable over makeTable. Nothing is built when no rows
        /// come back. The result is always null, so callers cannot detect errors from it.
        /// </summary>
        public async Task<string> loadUserFile(string aeFileNameI, string aeDividerI, string aeDateTimeFormatI,
            bool aeExcludeHeaderCommentI, bool aeBlockI, bool aeProcessInnerI,
            Dictionary<int, string> aeDataTypesI, string aeDecimalI,
            string aeGroupI, CancellationTokenSource cts)
        {
            // A token that is already cancelled returns before any read starts. A cancellation
            // during the read is handled by the reader.
            if (cts.IsCancellationRequested)
                return null;
            List<List<string>> nTable = await aeCore.ReadDelimitedAsync(aeFileNameI, aeDividerI, aeDateTimeFormatI, aeExcludeHeaderCommentI,
                aeProcessInnerI, cts);
            if (nTable.Count > 0)
            {
                if (!aeBlockI)
                    makeTable(nTable, !aeExcludeHeaderCommentI, aeDateTimeFormatI, aeDataTypesI, aeDecimalI, aeGroupI);
                else
                    makeBlockTable(nTable, !aeExcludeHeaderCommentI, aeDateTimeFormatI, aeDataTypesI, aeDecimalI, aeGroupI);
            }
            return null;
        }

        /// <summary>
        /// Reads plain text and builds it with makeTable. No header row is used, and the empty type
        /// map makes every column's type inferred. The decimal mark is fixed to "." and the group
        /// mark to ",", whatever the culture. The result is always null.
        /// </summary>
        public async Task<string> loadLexFile(string aeFileNameI,
            string aeDateTimeFormatI, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested)
                return null;
            List<List<string>> nTable = await aeCore.ReadTextAsync(aeFileNameI, cts);
            if (nTable.Count > 0)
            {
                Dictionary<int, string> nDTs = new Dictionary<int, string>();
                makeTable(nTable, false, aeDateTimeFormatI, nDTs, ".", ",");
            }
            return null;
        }

        /// <summary>
        /// This overload reads through aeCore.ReadFixedWidthAsync, passing the requested sheet
        /// indexes in aeSheetsI. After that it follows the same build path as loadUserFile and also
        /// always returns null.
        /// </summary>
        public async Task<string> loadAEJsonFile(string aeFileNameI, List<int> aeSheetsI,
            string aeDateTimeFormatI, bool aeExcludeHeaderCommentI, bool aeBlockI, bool aeProcessInnerI,
            Dictionary<int, string> aeDataTypesI, string aeDecimalI,
            string aeGroupI, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested)
                return null;
            List<List<string>> nTable = await aeCore.ReadFixedWidthAsync(aeFileNameI, aeSheetsI, aeDateTimeFormatI,
                aeExcludeHeaderCommentI, aeProcessInnerI, cts);
            if (nTable.Count > 0)
            {
                if (!aeBlockI)
                    makeTable(nTable, !aeExcludeHeaderCommentI, aeDateTimeFormatI, aeDataTypesI, aeDecimalI, aeGroupI);
                else
                    makeBlockTable(nTable, !aeExcludeHeaderCommentI, aeDateTimeFormatI, aeDataTypesI, aeDecimalI, aeGroupI);
            }
            return null;
        }

        /// <summary>
        /// Loads JSON text from an HTTP GET when the name starts with a fixed prefix, and from a
        /// local file otherwise. The text is decoded into a grid, which writeQueryResults turns
        /// into columns. Returns null on success, a fixed message on cancellation after the
        /// request, or the read error.
        /// </summary>
        public async Task<string> loadAEJsonFile(string aeFileNameI, string aeDateTimeFormatI, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested)
                return null;
            // The table is cleared before loading, so a failed read leaves it empty and returns
            // its error.
            Clear();
            string err = null;
            string transcript = string.Empty;

            try
            {
                // An empty or null name reads nothing, so transcript stays empty and that empty
                // text is what gets decoded.
                if (string.IsNullOrEmpty(aeFileNameI))
                {
                }
                else if (aeFileNameI.StartsWith(aeCore.g[220]))
                {
                    // ConfigureAwait(false) lets the rest of this method, including the writes
                    // into the table, run on a thread-pool thread rather than the caller's
                    // context.
                    transcript = await aeCore.SendRequestAsync("GET", aeFileNameI,
                        null, null, null, null, false, 100, cts).ConfigureAwait(false);
                    if (cts.IsCancellationRequested)
                        return aeCore.g[47];
                }
                else
                {
                    using StreamReader sr = new StreamReader(aeFileNameI);
                    transcript = sr.ReadToEnd();
                }
            }
            catch (Exception exc)
            {
                // A file that cannot be read is reported, as the writer reports its failures.
                err = aeCore.g[449] + exc.Message;
            }
            // Decoding runs even after a read error, on whatever text was gathered, which is an
            // empty string if the read failed.
            object[,] items = aeCore.SharedJsonDecoder.JsonDecode(transcript, aeDateTimeFormatI);
            // Only a grid with at least one row is written into the table; otherwise the cleared
            // table stays empty.
            if (items != null && items.GetLength(0) > 0)
            {
                writeQueryResults(items, true);
            }
            return err;
        }

        /// <summary>
        /// For a numeric column, every 0 becomes null and every other value is divided by 10, in
        /// place. For example 25 becomes 2.5 and 0 becomes null; a null stays null, because null ==
        /// 0d is false and null / 10 is null. An index at or past the column count is ignored.
        /// </summary>
        public void numberStringToDouble(int c)
        {
            if (c < Ae3xzj4x.Count && Ae3xzj4x[c] == 2)
            {
                Nullable<double>[] v = AeJ6bzg[c];
                // The loop runs to the row count, not the array length, so it relies on each
                // numeric column holding at least Ae2xw3gb cells.
                for (int i = 0; i < Ae2xw3gb; ++i)
                {
                    Nullable<double> vi = v[i];
                    if (vi == 0d)
                        v[i] = null;
                    else v[i] = vi / 10;
                }
                AeJ6bzg[c] = v;
            }

        }

        /// <summary>
        /// Builds a new table whose columns are reordered by type: date columns first, then text,
        /// then numbers, keeping the original order within each group. A column whose type code is
        /// unknown, or whose data array is missing from the matching dictionary, goes last as a
        /// name-only descriptor. The column arrays are passed to addColumn as they are.
        /// </summary>
        public aeTable groupColumnsByType()
        {
            List<int> strs = new List<int>();
            List<int> dbls = new List<int>();
            List<int> dats = new List<int>();
            List<int> othr = new List<int>();
            for (int n = 0; n < Ae3xzj4x.Count; ++n)
            {
                if (Ae3xzj4x[n] == 1)
                    if (Aex1xZK.ContainsKey(n)) strs.Add(n); else othr.Add(n);
                else if (Ae3xzj4x[n] == 2)
                    if (AeJ6bzg.ContainsKey(n)) dbls.Add(n); else othr.Add(n);
                else if (Ae3xzj4x[n] == 3)
                    if (Ae6xj8wV.ContainsKey(n)) dats.Add(n); else othr.Add(n);
                else
                {
                    othr.Add(n);
                }
            }
            aeTable aeTableOut = new aeTable();
            foreach (int c in dats)
                aeTableOut.addColumn(Ae6xj8wV[c], Aejk8zw[c]);
            foreach (int c in strs)
                aeTableOut.addColumn(Aex1xZK[c], Aejk8zw[c]);
            foreach (int c in dbls)
                aeTableOut.addColumn(AeJ6bzg[c], Aejk8zw[c]);
            foreach (int n in othr)
                aeTableOut.addDataDescriptor(Aejk8zw[n]);
            return aeTableOut;
        }

        /// <summary>
        /// Converts a text column whose cells hold a millisecond count between fixed markers into
        /// dates measured from 1970-01-01. Cells that are null, start with the first fixed prefix
        /// or lack the surrounding markers stay null. A column that is not text gives an all-null
        /// array of Ae2xw3gb entries.
        /// </summary>
        public Nullable<DateTime>[] castAsDateTime(int aeColI)
        {
            Nullable<DateTime>[] results;
            if (Ae3xzj4x[aeColI] == 1)
            {
                string[] aeStringsI = Aex1xZK[aeColI];
                int n = aeStringsI.Length;
                results = new Nullable<DateTime>[n];
                for (int i = 0; i < n; ++i)
                {
                    string s = aeStringsI[i];
                    DateTime value = DateTime.Today;
                    // Empty cells, cells matching the first prefix, or neither pattern, stay null.
                    if (s == null || s.StartsWith(aeCore.g[1045]))
                    {
                    }
                    else if (s.StartsWith(aeCore.g[1046]) && s.EndsWith(aeCore.g[1047]))
                    {
                        bool neg = true;
                        // The first marker is searched first and means the offset is subtracted;
                        // if it is absent, the second marker is searched and its offset is added.
                        int sgn = s.LastIndexOf(aeCore.g[850]);
                        if (sgn < 0)
                        {
                            neg = false;
                            sgn = s.LastIndexOf(aeCore.g[141]);
                        }
                        // The digits run from offset 6 up to the marker. The two characters after
                        // the marker are hours and the next two are minutes. For example, hours 1
                        // and minutes 30 shift the count by 1*3,600,000 + 30*60,000 = 5,400,000
                        // ms. A failed TryParse leaves 0, so unreadable digits give the 1970 base
                        // itself.
                        if (sgn > 0)
                        {
                            double dt = 0d;
                            // double.TryParse without a culture uses the current culture, so group
                            // and decimal marks follow the machine's settings.
                            double.TryParse(s.Substring(6, sgn - 6), out dt);
                            double hrs = 0d;
                            double.TryParse(s.Substring(sgn + 1, 2), out hrs);
                            double min = 0d;
                            double.TryParse(s.Substring(sgn + 3, 2), out min);
                            if (neg)
                                dt = dt - hrs * 60d * 60d * 1000d - min * 60d * 1000d;
                            else
                                dt = dt + hrs * 60d * 60d * 1000d + min * 60d * 1000d;
                            DateTime dt0 = new DateTime(1970, 1, 1);
                            value = dt0.AddMilliseconds(dt);
                            results[i] = value;
                        }
                        else
                        {
                            double dt = 0d;
                            // Without an offset, the digits are everything between the first 6 and
                            // the last 2 characters. The result is cut to midnight by .Date,
                            // unlike the offset branch, which keeps the time of day.
                            double.TryParse(s.Substring(6, s.Length - 8), out dt);
                            DateTime dt0 = new DateTime(1970, 1, 1);
                            dt0 = dt0.AddMilliseconds(dt);
                            value = dt0.Date;
                            results[i] = value;
                        }
                    }
                }
            }
            else results = new Nullable<DateTime>[Ae2xw3gb];
            return results;
        }

        /// <summary>
        /// Shrinks every typed column to its first aeMaxRowI cells and sets the row count to match.
        /// A value at or above the current row count changes nothing, so this never grows the
        /// table. For example, 100 rows trimmed to 40 leave arrays of length 40. Columns with other
        /// type codes are left untouched.
        /// </summary>
        internal void trimUnusedRows(int aeMaxRowI)
        {
            if (aeMaxRowI >= this.Ae2xw3gb) return;
            // The row count is set before the copies because each new array's length is read from
            // it.
            this.Ae2xw3gb = aeMaxRowI;
            for (int n = 0; n < Ae3xzj4x.Count; ++n)
            {
                if (Ae3xzj4x[n] == 1)
                {
                    string[] col = new string[this.Ae2xw3gb];
                    Array.Copy(Aex1xZK[n], col, this.Ae2xw3gb);
                    Aex1xZK[n] = col;
                }
                else if (Ae3xzj4x[n] == 2)
                {
                    Nullable<double>[] col = new Nullable<double>[this.Ae2xw3gb];
                    Array.Copy(AeJ6bzg[n], col, this.Ae2xw3gb);
                    AeJ6bzg[n] = col;
                }
                else if (Ae3xzj4x[n] == 3)
                {
                    Nullable<DateTime>[] col = new Nullable<DateTime>[this.Ae2xw3gb];
                    Array.Copy(Ae6xj8wV[n], col, this.Ae2xw3gb);
                    Ae6xj8wV[n] = col;
                }
            }
        }

        /// <summary>
        /// Turns column aeColN into a date column and returns false only for an index outside the
        /// named columns. Text cells are parsed exactly with aeDateTimeFormatI in the current
        /// culture, and a cell that fails stays null. The array then moves from the text dictionary
        /// to the date dictionary, and the type code becomes 3.
        /// </summary>
        internal bool parseColumnAsDate(int aeColN, string aeDateTimeFormatI)
        {
            System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.CurrentCulture;
            if (aeColN < 0 || aeColN >= Aejk8zw.Count()) return false;
            if (Ae3xzj4x[aeColN] == 1)
            {
                string[] dateStrings = Aex1xZK[aeColN];
                Nullable<DateTime>[] dates = new Nullable<DateTime>[this.Ae2xw3gb];
                for (int r = 0; r < this.Ae2xw3gb; ++r)
                {
                    string ds = dateStrings[r];
                    if (ds != null)
                    {
                        try
                        {
                            DateTime dt =
                                DateTime.ParseExact(ds, aeDateTimeFormatI, provider);
                            // ToLocalTime treats a parsed value of unspecified kind as UTC, so the
                            // stored time is shifted by the local offset unless the format itself
                            // carries an offset.
                            dates[r] = dt.ToLocalTime();
                        }
                        catch { }
                    }
                }
                // Dictionary.Add throws if a date array already exists under this index, so the
                // column must not already have one.
                Ae6xj8wV.Add(aeColN, dates);
                Aex1xZK.Remove(aeColN);
                Ae3xzj4x[aeColN] = 3;
            }
            else if (Ae3xzj4x[aeColN] != 3)
            {
                // A column that is not text or date becomes an all-null date column; a date
                // column stays as it is.
                Nullable<DateTime>[] dates = new Nullable<DateTime>[this.Ae2xw3gb];
                Ae6xj8wV.Add(aeColN, dates);
                AeJ6bzg.Remove(aeColN);
                Ae3xzj4x[aeColN] = 3;
            }
            return true;
        }

        /// <summary>
        /// aeInData is a list of columns, each a list of cells, so the loop named for rows walks
        /// columns and the bounds named for columns walk cells. Each column's type comes from
        /// aeDataTypesI when present, or is inferred from its cells. The column is then stored
        /// under a compacted index, actualC, so skipped columns leave no gap. The first cell
        /// supplies the name when aeUseFirstRowN is set.
        /// </summary>
        internal void makeTableFromColumns(List<List<string>> aeInData,
            bool aeUseFirstRowN, string aeDateTimeFormatI,
            Dictionary<int, string> aeDataTypesI, string aeDecimalI, string aeGroupI)
        {
            // A separate number format is built from the current culture so that the given group
            // and decimal marks can override it without touching the culture's own settings.
            System.Globalization.NumberFormatInfo numberFormat =
                new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.LCID).NumberFormat;
            if (!string.IsNullOrEmpty(aeGroupI))
                numberFormat.NumberGroupSeparator = aeGroupI;
            if (!string.IsNullOrEmpty(aeDecimalI))
                numberFormat.NumberDecimalSeparator = aeDecimalI;
            this.Aejk8zw = new Dictionary<int, string>();
            this.Ae3xzj4x = new Dictionary<int, int>();
            // Only the names, type codes and row count are reset here. The three data dictionaries
            // receive new entries through Add, which throws on a key that is already there.
            Ae2xw3gb = 0;
            int actualC = 0;
            int startCol = 0;
            // The cell range comes from the first column's length. Columns longer than that are
            // cut to it; shorter ones read as blank past their end.
            int endCol = aeInData[0].Count - 1;
            int startRow = 0;
            int endRow = aeInData.Count - 1;
            for (int c = startRow; c <= endRow; ++c)
            {
                int aeDataTypeN = 0;
                // Fixed type names map to 1, 2 or 3. A name with the date prefix also carries its
                // own format, and one fixed name gives -1, which drops the column. Any other text
                // falls through to inference.
                if (aeDataTypesI != null && aeDataTypesI.ContainsKey(c))
                {
                    if (aeDataTypesI[c] == aeCore.g[1048]) aeDataTypeN = 1;
                    else if (aeDataTypesI[c] == aeCore.g[1049]) aeDataTypeN = 2;
                    else if (aeDataTypesI[c].StartsWith(aeCore.g[856])) aeDataTypeN = 3;
                    else if (aeDataTypesI[c] == aeCore.g[1050]) aeDataTypeN = -1;
                }
                if (aeDataTypeN == 0)  // not yet assigned data type
                {
                    // Inference scans from the first data cell, after the header when there is
                    // one, and stops at Aex3gV. When the column is shorter, reads past its end
                    // return null from ElementAtOrDefault and are skipped.
                    int startR = startCol;
                    int endR = endCol;
                    if (aeUseFirstRowN)
                        startR += 1;
                    if (endR > Aex3gV)
                        endR = Aex3gV;
                    if (endR > aeInData[c].Count)
                        endR = aeInData[c].Count - 1;
                    for (int r = startR; r <= endR; ++r)
                    {
                        string s = aeInData[c].ElementAtOrDefault(r);
                        int m = 0;
                        // Empty cells do not vote. Each filled cell is tested as a date first,
                        // then as a number, and otherwise counts as text.
                        if (!string.IsNullOrEmpty(s))
                        {
                            m = 1;  // defaults to string 
                            if (castAsDateTimeORI(s, aeDateTimeFormatI).HasValue) m = 3;
                            else if (isDoubleORI(s, numberFormat))
                                m = 2;
                            if (m > 0)
                                switch (aeDataTypeN)
                                {
                                    case 0:
                                        if (m == 2) aeDataTypeN = 2;
                                        else if (m == 3) aeDataTypeN = 3;
                                        else aeDataTypeN = 1;
                                        break;
                                    case 2:
                                        if (m != 2)
                                            aeDataTypeN = 1;
                                        break;
                                    case 3:
                                        if (m != 3)
                                            aeDataTypeN = 1;
                                        break;
                                    case 1: break;
                                }
                            // Text is final, so scanning stops at the first cell that forces it.
                            if (aeDataTypeN == 1) break;
                        }
                    }
                }
                // A column whose cells are all empty keeps type 0, and a column marked -1 keeps
                // -1. Neither is stored or counted in actualC.
                if (aeDataTypeN > 0)
                {
                    Ae3xzj4x.Add(actualC, aeDataTypeN);
                    int startR = startCol;
                    if (aeUseFirstRowN)
                        startR += 1;
                    // nrows comes from the first column's cell range. For example, 11 cells with a
                    // header row give endCol 10 and startR 1, so nrows is 10 for every column.
                    int nrows = 1 + endCol - startR;
                    if (aeDataTypeN == 1)
                    {
                        string[] col = new string[nrows];
                        for (int r = startR; r <= endCol; ++r)
                        {
                            col[r - startR] = aeInData[c].ElementAtOrDefault(r);
                        }
                        Aex1xZK.Add(actualC, col);
                        if (col.Length > this.Ae2xw3gb)
                            this.Ae2xw3gb = col.Length;
                    }
                    else if (aeDataTypeN == 2)
                    {
                        Nullable<double>[] col = new Nullable<double>[nrows];
                        for (int r = startR; r <= endCol; ++r)
                        {
                            string item = aeInData[c].ElementAtOrDefault(r);
                            // A cell that does not parse with numberFormat stores whatever
                            // castAsDoubleORI returns for it, so one column can mix parsed values
                            // with its result for bad input.
                            col[r - startR] = castAsDoubleORI(item, numberFormat);
                        }
                        AeJ6bzg.Add(actualC, col);
                        if (col.Length > this.Ae2xw3gb)
                            this.Ae2xw3gb = col.Length;
                    }
                    else if (aeDataTypeN == 3)
                    {
                        Nullable<DateTime>[] col = new Nullable<DateTime>[nrows];
                        string dtt = aeDateTimeFormatI;
                        // A declared date type carries its own format after its first five
                        // characters, and that format replaces aeDateTimeFormatI for this column
                        // only.
                        if (aeDataTypesI != null && aeDataTypesI.ContainsKey(c) && aeDataTypesI[c].StartsWith(aeCore.g[856]))
                            dtt = aeDataTypesI[c].Substring(5);
                        for (int r = startR; r <= endCol; ++r)
                        {
                            string item = aeInData[c].ElementAtOrDefault(r);
                            col[r - startR] = castAsDateTimeORI(item, dtt);
                        }
                        Ae6xj8wV.Add(actualC, col);
                        if (col.Length > this.Ae2xw3gb)
                            this.Ae2xw3gb = col.Length;
                    }
                    // The first cell is read even without a header, but it is used as the name
                    // only when aeUseFirstRowN is set and it is not empty. Otherwise the name is a
                    // fixed prefix followed by letters from the original column position c, not
                    // from actualC.
                    string aeColNameI = aeInData[c][0];
                    if (aeUseFirstRowN && aeColNameI != null && !string.IsNullOrEmpty(aeColNameI))
                        Aejk8zw.Add(actualC, aeColNameI.ToString().Trim());
                    else
                        Aejk8zw.Add(actualC, aeCore.g[834] + aeCore.IndexToLetters(c));
                    ++actualC;
                }
            }
        }

        /// <summary>
        /// Returns date values for a column without changing the table. Text cells are parsed
        /// exactly with aeDateTimeFormatI in the invariant culture, and unmatched or empty cells
        /// become null. Numbers are read as OLE Automation dates, so 1.5 gives 1899-12-31 12:00.
        /// For a date column, the stored array itself is returned. Any other type, or a date column
        /// with no stored array, gives an all-null array of Ae2xw3gb entries.
        /// </summary>
        internal Nullable<DateTime>[] aeDateValue(int aeColI, string aeDateTimeFormatI)
        {
            Nullable<DateTime>[] results;
            if (Ae3xzj4x[aeColI] == 1)
            {
                string[] aeStringsI = Aex1xZK[aeColI];
                int n = aeStringsI.Length;
                results = new Nullable<DateTime>[n];
                for (int i = 0; i < n; ++i)
                {
                    DateTime dt = DateTime.MinValue;
                    bool matched = false;
                    string aeString = aeStringsI[i];
                    if (!string.IsNullOrEmpty(aeString))
                        matched = DateTime.TryParseExact(aeString, aeDateTimeFormatI,
                            CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt);
                    if (matched)
                    {
                        // As in parseColumnAsDate, ToLocalTime treats an unspecified parsed time
                        // as UTC and shifts it to local time.
                        results[i] = dt.ToLocalTime();
                    }
                    else results[i] = null;
                }
            }
            else if (Ae3xzj4x[aeColI] == 2)
            {
                Nullable<double>[] aeNumbersI = AeJ6bzg[aeColI];
                int n = aeNumbersI.Length;
                results = new Nullable<DateTime>[n];
                for (int i = 0; i < n; ++i)
                {
                    Nullable<double> v = aeNumbersI[i];
                    if (v != null)
                        results[i] = DateTime.FromOADate((double)v);
                }
            }
            else if (Ae3xzj4x[aeColI] == 3)
            {
                // The array is returned without copying, so changes the caller makes to it change
                // the table.
                bool b = Ae6xj8wV.TryGetValue(aeColI, out results);
                if (b) return results;
                else return new Nullable<DateTime>[Ae2xw3gb];
            }
            else results = new Nullable<DateTime>[Ae2xw3gb];
            return results;
        }
    }
}
