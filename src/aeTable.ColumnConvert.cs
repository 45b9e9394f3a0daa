/*
 * Methods of the table that reshape it and convert its columns between types. The table keeps
 * parallel per-column metadata (col_names, col_type) and one array per column in aeTable_s,
 * aeTable_d or aeTable_t, looked up by the column's position, with numberRecords rows. The
 * reshaping methods (transposing by the first string column, stacking several same-type columns
 * into one) build and return a new aeTable through addColumn. The conversions build a new array
 * for the column and hand it to ae_replace_column, while the string edits and rounding change the
 * stored array in place. ae_get_min_max_for_time_array leaves the MaxValue/MinValue pair that
 * ae_make_x_axis_labels treats as an empty range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PririTia
{
    /// <summary>
    /// This class represents a single data table with multiple data types, organized as dictionaries for each data type.
    /// Column types: 1 - string, 2 - double, 3 - DateTime.
    /// </summary>
    public partial class aeTable
    {
        /// <summary>
        /// Transposes the table: the first column of the result holds the names of the numeric columns, and each row
        /// of this table becomes a numeric column named after its entry in the first (string) column.
        /// If the table has fewer than two columns or its first column is not of string type, the table itself is returned.
        /// </summary>
        /// <returns></returns>
        public aeTable ae_table_with_col_one_as_strings()
        {
            // In both early-return cases T is discarded and this same instance is returned, not a
            // copy, so a caller that edits the result edits this table.
            aeTable T = new aeTable();
            if (this.col_names.Count < 2) return this;
            else if (this.col_type[0] != 1) return this;
            else
            {
                // The first-column strings of each record become the column names of the result.
                string[] records = this.aeTable_s[0];
                int n1 = records.Count();
                // n is the number of arrays held in the numeric dictionary, used as the number of
                // numeric columns and so the row count of the result.
                int n = this.aeTable_d.Count();
                string[] numeric_cols = new string[n];
                int index = 0;
                // Maps a position among the numeric columns (0..n-1) to that column's real index
                // in this table, so the copy loop below can find the source array.
                Dictionary<int, int> numeric_index = new Dictionary<int, int>();
                for (int i = 0; i < this.col_type.Count(); i++)
                {
                    if (this.col_type[i] == 2)
                    {
                        // Keeps writes inside numeric_cols when col_type lists more numeric
                        // columns than aeTable_d holds; any extra ones are counted but skipped.
                        if (index < n)
                        {
                            numeric_index.Add(index, i);
                            numeric_cols[index] = this.col_names[i];
                        }
                        index++;
                    }
                }
                // Column 0 of the result lists the numeric column names and keeps the title of
                // this table's first column.
                T.addColumn(numeric_cols, this.col_names[0]);
                // Each record becomes one numeric column of length n, named by its first-column
                // string and filled with nulls until the loop below copies the values in.
                for (int i = 0; i < n1; i++)
                {
                    double?[] numeric_record = new double?[n];
                    T.addColumn(numeric_record, records[i]);
                }
                for (int i = 0; i < n; i++)
                {
                    double?[] temp = this.aeTable_d[numeric_index[i]];
                    for (int j = 0; j < n1; j++)
                    {
                        // The j + 1 skips the name column at position 0. Example: columns Name, A,
                        // B with rows "x" and "y" give result columns Name = [A, B], x = [A[0],
                        // B[0]] and y = [A[1], B[1]].
                        T.aeTable_d[j + 1][i] = temp[j];
                    }
                }
                return T;
            }
        }

        /// <summary>
        /// Builds the axis labels from pX1 to pX2. pX1 is first moved back to the start of its
        /// interval, then stepped one interval at a time while it is not past pX2. Each step is
        /// formatted with dateType, and a label string that is already present is not added again,
        /// so steps whose formatted text is the same collapse into one label. Each branch stops
        /// after 64000 steps. If dt matches none of the branches, the list comes back empty.
        /// </summary>
        private List<string> ae_make_x_axis_labels(string dateType, aeTime.aeXTimeIntervalType dt, DateTime pX1, DateTime pX2)
        {
            List<string> labels = new List<string>();
            // These are the sentinel values ae_get_min_max_for_time_array leaves when it finds no
            // time values, so that case yields no labels.
            if (pX1 == DateTime.MaxValue || pX2 == DateTime.MinValue) return labels;
            DateTime X = pX1;
            int index = 0;
            if (dt == aeTime.aeXTimeIntervalType.aeXMins)
            {
                // Drops seconds and sub-second parts so the steps fall on whole minutes.
                X = new DateTime(X.Year, X.Month, X.Day, X.Hour, X.Minute, 0);
                while (X <= pX2 && index < 64000)
                {
                    string lbl = X.ToString(dateType);
                    if (!labels.Contains(lbl)) labels.Add(lbl);
                    X = X.AddMinutes(1);
                    index = index + 1;
                }
            }
            else if (dt == aeTime.aeXTimeIntervalType.aeXHours)
            {
                X = new DateTime(X.Year, X.Month, X.Day, X.Hour, 0, 0);
                while (X <= pX2 && index < 64000)
                {
                    string lbl = X.ToString(dateType);
                    if (!labels.Contains(lbl)) labels.Add(lbl);
                    X = X.AddHours(1);
                    index = index + 1;
                }
            }
            else if (dt == aeTime.aeXTimeIntervalType.aeXDays)
            {
                // Date keeps midnight of the same day, so daily steps start at the day boundary.
                X = X.Date;
                while (X <= pX2 && index < 64000)
                {
                    string lbl = X.ToString(dateType);
                    if (!labels.Contains(lbl)) labels.Add(lbl);
                    X = X.AddDays(1);
                    index = index + 1;
                }
            }
            else if (dt == aeTime.aeXTimeIntervalType.aeXWeeksSunStart)
            {
                // DayOfWeek counts Sunday as 0, so the offset is the number of days since the last
                // Sunday. Example: a Wednesday (3) moves back 3 days.
                int offset1 = (int)X.DayOfWeek - 0; if (offset1 < 0) offset1 = offset1 + 7;
                // Building the value from year, month and day also drops the time of day before
                // moving back to the week start.
                X = new DateTime(X.Year, X.Month, X.Day).AddDays(-1 * offset1);
                while (X <= pX2 && index < 64000)
                {
                    string lbl = X.ToString(dateType);
                    if (!labels.Contains(lbl)) labels.Add(lbl);
                    X = X.AddDays(7);
                    index = index + 1;
                }
            }
            else if (dt == aeTime.aeXTimeIntervalType.aeXWeeksMonStart)
            {
                // Counts days back to Monday. Example: Wednesday gives 3 - 1 = 2 days back; Sunday
                // gives 0 - 1 = -1, which the wrap makes 6, so it moves to the Monday before.
                int offset1 = (int)X.DayOfWeek - 1; if (offset1 < 0) offset1 = offset1 + 7;
                X = new DateTime(X.Year, X.Month, X.Day).AddDays(-1 * offset1);
                while (X <= pX2 && index < 64000)
                {
                    string lbl = X.ToString(dateType);
                    if (!labels.Contains(lbl)) labels.Add(lbl);
                    X = X.AddDays(7);
                    index = index + 1;
                }
            }
            else if (dt == aeTime.aeXTimeIntervalType.aeXMonths)
            {
                // Starts at the first day of pX1's month, at midnight.
                X = new DateTime(X.Year, X.Month, 1);
                while (X <= pX2 && index < 64000)
                {
                    string lbl = X.ToString(dateType);
                    if (!labels.Contains(lbl)) labels.Add(lbl);
                    X = X.AddMonths(1);
                    index = index + 1;
                }
            }
            else if (dt == aeTime.aeXTimeIntervalType.aeXQuarters)
            {
                // Moves to the first day of the quarter holding pX1: January, April, July or
                // October.
                if (X.Month >= 1 && X.Month <= 3) X = new DateTime(X.Year, 1, 1);
                else if (X.Month >= 4 && X.Month <= 6) X = new DateTime(X.Year, 4, 1);
                else if (X.Month >= 7 && X.Month <= 9) X = new DateTime(X.Year, 7, 1);
                else if (X.Month >= 10 && X.Month <= 12) X = new DateTime(X.Year, 10, 1);
                while (X <= pX2 && index < 64000)
                {
                    string lbl = X.ToString(dateType);
                    if (!labels.Contains(lbl)) labels.Add(lbl);
                    X = X.AddMonths(3);
                    index = index + 1;
                }
            }
            else if (dt == aeTime.aeXTimeIntervalType.aeXYears)
            {
                // Starts at the first of January of pX1's year, and each step adds a year.
                X = new DateTime(X.Year, 1, 1);
                while (X <= pX2 && index < 64000)
                {
                    string lbl = X.ToString(dateType);
                    if (!labels.Contains(lbl)) labels.Add(lbl);
                    X = X.AddYears(1);
                    index = index + 1;
                }
            }
            return labels;
        }

        /// <summary>
        /// Finds the earliest and latest non-null values of a time column. If col is out of range,
        /// the column is not time type (3), or it holds no values, pX1 stays DateTime.MaxValue and
        /// pX2 stays DateTime.MinValue, so pX1 &gt; pX2 marks an empty result.
        /// </summary>
        public void ae_get_min_max_for_time_array(int col, out DateTime pX1, out DateTime pX2)
        {
            pX1 = DateTime.MaxValue;
            pX2 = DateTime.MinValue;
            if (col < 0 || col >= this.col_names.Count || this.col_type[col] != 3) return;
            foreach (DateTime? Y in this.aeTable_t[col])
            {
                if (Y != null)
                {
                    // Comparing the nullable with a DateTime uses lifted operators; the null check
                    // above already excludes empty entries.
                    if (Y > pX2) pX2 = (DateTime)Y;
                    if (Y < pX1) pX1 = (DateTime)Y;
                }
            }
        }

        /// <summary>
        /// This function stacks the selected columns into one value column. Every non-empty entry of a selected column becomes
        /// one row of the result, together with the name of the column it came from and the entries of all other columns of the same row.
        /// All selected columns must be of the same type; otherwise an empty table is returned.
        /// </summary>
        /// <param name="cols">list of columns as integers</param>
        /// <param name="ConcName">name of the new column that holds the names of the source columns</param>
        /// <param name="Sep">name of the new column that holds the stacked values</param>
        /// <returns>aeTable, the other columns followed by the column of source column names and the column of stacked values</returns>
        public aeTable ae_rearrange_table_for_concatenation(List<int> cols, string ConcName, string Sep)
        {
            // NoCols ends up as the total count of non-empty entries over all selected columns,
            // which is the number of rows the output needs. A column listed twice in cols is
            // counted twice and also written twice below, so the two stay in step.
            int NoCols = 0;
            // TableType is 0 until a selected column is seen, then 1, 2 or 3 for the shared type;
            // any second type turns it into 5 and an empty table is returned. With an empty cols
            // it stays 0, giving the other columns, ConcName and a blank Sep column, all with zero
            // rows.
            int TableType = 0;
            List<int> OtherCols = new List<int>();
            for (int j = 0; j < this.col_names.Count; j++)
            {
                // Every column not selected is carried over, in its original order.
                if (!cols.Contains(j))
                {
                    OtherCols.Add(j);
                }
            }
            foreach (int i in cols)
            {
                if (this.col_type[i] == 1)
                {
                    if (TableType == 0 || TableType == 1) TableType = 1; else TableType = 5;
                    foreach (string S in this.aeTable_s[i]) if (!String.IsNullOrEmpty(S)) NoCols++;
                }
                else if (this.col_type[i] == 2)
                {
                    if (TableType == 0 || TableType == 2) TableType = 2; else TableType = 5;
                    foreach (double? D in this.aeTable_d[i]) if (D != null) NoCols++;
                }
                else if (this.col_type[i] == 3)
                {
                    if (TableType == 0 || TableType == 3) TableType = 3; else TableType = 5;
                    foreach (DateTime? t in this.aeTable_t[i]) if (t != null) NoCols++;
                }
            }
            aeTable output = new aeTable();
            if (TableType == 5) return output;
            Dictionary<int, int> mapping = new Dictionary<int, int>();
            foreach (int j in OtherCols)
            {
                // Columns whose type is not 1, 2 or 3 become blank columns and receive no values
                // in the copy loop.
                if (this.col_type[j] == 1) output.addColumn(new string[NoCols], col_names[j]);
                else if (this.col_type[j] == 2) output.addColumn(new double?[NoCols], col_names[j]);
                else if (this.col_type[j] == 3) output.addColumn(new DateTime?[NoCols], col_names[j]);
                else output.ae_add_blank_column(col_names[j]);
                // Maps a source column index to its position in the output, which the copy loop
                // needs because the output drops the selected columns.
                mapping.Add(j, output.col_names.Count() - 1);
            }
            output.addColumn(new string[NoCols], ConcName);
            // nn is the output column holding the source column names; sepInd below is the one
            // holding the stacked values.
            int nn = output.col_names.Count() - 1;
            if (TableType == 1) output.addColumn(new string[NoCols], Sep);
            else if (TableType == 2) output.addColumn(new double?[NoCols], Sep);
            else if (TableType == 3) output.addColumn(new DateTime?[NoCols], Sep);
            else output.ae_add_blank_column(Sep);
            int sepInd = output.col_names.Count() - 1;
            int counter = 0;
            // Rows are produced record by record, and within a record in the order of cols.
            // Example: a record with A = 1, B = null and C = 3 and cols [A, B, C] gives two rows
            // ("A", 1) and ("C", 3), each carrying that record's other columns. counter stays
            // below NoCols because the same emptiness tests were used when counting.
            for (int k = 0; k < this.numberRecords; k++)
            {
                foreach (int j in cols)
                {
                    if (TableType == 1)
                    {
                        string s1 = this.aeTable_s[j][k];
                        if (!String.IsNullOrEmpty(s1))
                        {
                            output.aeTable_s[sepInd][counter] = s1;
                            output.aeTable_s[nn][counter] = this.col_names[j];
                            foreach (int i in OtherCols)
                            {
                                if (this.col_type[i] == 1) output.aeTable_s[mapping[i]][counter] = this.aeTable_s[i][k];
                                else if (this.col_type[i] == 2) output.aeTable_d[mapping[i]][counter] = this.aeTable_d[i][k];
                                else if (this.col_type[i] == 3) output.aeTable_t[mapping[i]][counter] = this.aeTable_t[i][k];
                            }
                            counter++;
                        }
                    }
                    else if (TableType == 2)
                    {
                        double? d = this.aeTable_d[j][k];
                        if (d != null)
                        {
                            output.aeTable_d[sepInd][counter] = d;
                            output.aeTable_s[nn][counter] = this.col_names[j];
                            foreach (int i in OtherCols)
                            {
                                if (this.col_type[i] == 1) output.aeTable_s[mapping[i]][counter] = this.aeTable_s[i][k];
                                else if (this.col_type[i] == 2) output.aeTable_d[mapping[i]][counter] = this.aeTable_d[i][k];
                                else if (this.col_type[i] == 3) output.aeTable_t[mapping[i]][counter] = this.aeTable_t[i][k];
                            }
                            counter++;
                        }
                    }
                    else if (TableType == 3)
                    {
                        DateTime? d = this.aeTable_t[j][k];
                        if (d != null)
                        {
                            output.aeTable_t[sepInd][counter] = d;
                            output.aeTable_s[nn][counter] = this.col_names[j];
                            foreach (int i in OtherCols)
                            {
                                if (this.col_type[i] == 1) output.aeTable_s[mapping[i]][counter] = this.aeTable_s[i][k];
                                else if (this.col_type[i] == 2) output.aeTable_d[mapping[i]][counter] = this.aeTable_d[i][k];
                                else if (this.col_type[i] == 3) output.aeTable_t[mapping[i]][counter] = this.aeTable_t[i][k];
                            }
                            counter++;
                        }
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// This subroutine changes the entries of a string column: trimming, removing line breaks, replacing control characters,
        /// upper or lower case, URL encoding, hashing or limiting the text length.
        /// </summary>
        /// <param name="col">number of the column to update</param>
        /// <param name="func">the string data for what action to apply to the entries of the selected colummn</param>
        public void ae_apply_string_manipulations(int col, string func)
        {
            // records is the array stored in the table, so the writes at the end of the loop
            // change the column in place.
            string[] records = this.aeTable_s[col];
            bool trimwhite = false;
            bool removecr = false;
            bool removeallwhitespace = false;
            bool toUpper = false;
            bool toLower = false;
            bool textlimit = false;
            bool textEncode = false;
            bool textHash = false;
            int tl = 0;
            // Each marker from aeCore.g that appears anywhere in func switches on one action, so
            // several can be combined in one call.
            if (func.Contains(aeCore.g[903])) trimwhite = true;
            if (func.Contains(aeCore.g[904])) removecr = true;
            if (func.Contains(aeCore.g[905])) removeallwhitespace = true;
            if (func.Contains(aeCore.g[906])) toUpper = true;
            if (func.Contains(aeCore.g[907])) toLower = true;
            if (func.Contains(aeCore.g[908])) textEncode = true;
            if (func.Contains(aeCore.g[909])) textHash = true;
            if (func.Contains(aeCore.g[910]))
            {
                textlimit = true;
                // The length is read from the text after the first ':' in func up to the next
                // space. If there is no ':', the search starts from the beginning of func. If
                // parsing fails, tl stays 0 and every non-empty entry is cut to an empty string.
                string s = func.Substring(func.IndexOf(System.Char.ToString(':')) + 1);
                if (s.Contains(System.Char.ToString(' '))) s = s.Substring(0, s.IndexOf(' '));
                int.TryParse(s, out tl);
            }
            for (int i = 0; i < this.numberRecords; i++)
            {
                string temp = records[i];
                // Null and empty entries are left as they are.
                if (!String.IsNullOrEmpty(temp))
                {
                    if (trimwhite) temp = temp.Trim();
                    if (removecr || removeallwhitespace)
                    {
                        char[] charsInString = temp.ToCharArray();
                        int charArrayLength = charsInString.Length;
                        StringBuilder sb = new StringBuilder(charArrayLength);
                        foreach (char c in charsInString)
                        {
                            // Carriage returns and line feeds are dropped when removecr is set.
                            // With only removeallwhitespace set, they count as control characters
                            // and become spaces instead. Ordinary spaces are kept in both cases.
                            if (removecr && (c == '\r' || c == '\n'))
                            {
                                continue;
                            }
                            else if (removeallwhitespace && (char.IsControl(c) || char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.LineSeparator || char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.ParagraphSeparator))
                            {
                                sb.Append(' ');
                            }
                            else
                            {
                                sb.Append(c);
                            }
                        }
                        temp = sb.ToString();
                    }
                    // The steps run in a fixed order: trim, line-break handling, upper case, lower
                    // case, encoding, hashing, length limit. So lower case wins when both case
                    // markers are present, and the limit cuts the encoded or hashed text.
                    if (toUpper) temp = temp.ToUpper();
                    if (toLower) temp = temp.ToLower();
                    if (textEncode) temp = aeCore.UrlEncode(temp);
                    if (textHash) temp = aeCore.ae_GetSha512Hash(temp);
                    if (textlimit && temp.Length > tl)
                    {
                        temp = temp.Substring(0, tl);
                    }
                    records[i] = temp;
                }
            }
        }

        /// <summary>
        /// This subroutine changes the selected column to a numeric column, either by the default conversion or by parsing
        /// the string entries with the culture given in func.
        /// </summary>
        /// <param name="col">number of the column to update</param>
        /// <param name="func">the string data for what action to apply to the entries of the selected colummn</param>
        public void ae_change_to_num_col(int col, string func)
        {
            // An empty func or the g[911] marker, compared without regard to case, uses the
            // default conversion. A func that matches neither branch leaves the column unchanged.
            if ((String.IsNullOrEmpty(func)) || func.Equals(aeCore.g[911], StringComparison.OrdinalIgnoreCase))
            {
                double?[] new_col = ae_make_num_col(col);
                ae_replace_column(col, new_col);
            }
            else if (func.StartsWith(aeCore.g[912], StringComparison.OrdinalIgnoreCase))
            {
                // The culture name is everything after the first ':'. CreateSpecificCulture throws
                // for a name it does not recognise.
                string culturestring = func.Substring(func.IndexOf(System.Char.ToString(':')) + 1);
                string[] records = this.aeTable_s[col];
                double?[] dataCol = new double?[numberRecords];
                System.IFormatProvider currentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(culturestring);
                for (int i = 0; i < this.numberRecords; i++)
                {
                    string s = records[i];
                    if (s != null)
                    {
                        double v;
                        // NumberStyles.Any also accepts thousands separators, currency symbols,
                        // exponents and parentheses in that culture. Entries that fail to parse
                        // stay null in the new column.
                        bool success = Double.TryParse(s, System.Globalization.NumberStyles.Any, currentCulture, out v);
                        if (success) dataCol[i] = v;
                    }
                }
                ae_replace_column(col, dataCol);

            }
        }

        /// <summary>
        /// This subroutine changes the entries of the string-type column of interest to DateTime-type, either from Unix epoch values
        /// or by parsing with a date/time format, optionally converting to local time or UTC.
        /// </summary>
        /// <param name="col">number of the column to update</param>
        /// <param name="func">the string data for what action to apply to the entries of the selected colummn</param>
        public void ae_change_to_time_col(int col, string func)
        {
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            string text = func;
            bool local = false;
            bool utc = false;
            // The local and UTC markers are checked in that order, so local wins if both appear.
            // Either one cuts func at its last space to get the format spec. With no space,
            // LastIndexOf gives -1, Math.Max turns that into 0, and the spec becomes empty.
            if (String.IsNullOrEmpty(func))
            {
            }
            else if (func.Contains(aeCore.g[913])) { local = true; text = func.Substring(0, Math.Max(0, func.LastIndexOf(' '))); }
            else if (func.Contains(aeCore.g[914])) { utc = true; text = func.Substring(0, Math.Max(0, func.LastIndexOf(' '))); }
            string[] records = this.aeTable_s[col];
            DateTime?[] dataCol = new DateTime?[numberRecords];
            // The null guard covers an empty func, which leaves text null.
            if ((text ?? string.Empty).StartsWith(aeCore.g[915], StringComparison.OrdinalIgnoreCase))
            {
                DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
                for (int i = 0; i < this.numberRecords; i++)
                {
                    string s = records[i];
                    if (s != null)
                    {
                        // double.Parse uses the current culture. Parse failures and values that
                        // AddMilliseconds cannot represent both land in the empty catch, leaving
                        // that entry null.
                        try
                        {
                            double v = double.Parse(s);
                            // Picks the unit from the size of the value. Below 1e11 it is taken as
                            // seconds and scaled to milliseconds, above 1e14 as microseconds and
                            // scaled down, and in between as milliseconds. Example: 86400 becomes
                            // 86,400,000 ms, one day after the epoch start.
                            if (v < 100000000000) v = v * 1000;
                            else if (v > 100000000000000) v = v / 1000;
                            // The result keeps Kind Utc. ToUniversalTime then leaves it unchanged,
                            // while ToLocalTime shifts it to local time.
                            DateTime d = Jan1st1970.AddMilliseconds(v);
                            if (local)
                            {
                                dataCol[i] = d.ToLocalTime();
                            }
                            else if (utc)
                            {
                                dataCol[i] = d.ToUniversalTime();
                            }
                            else
                            {
                                dataCol[i] = d;
                            }
                        }
                        catch { }
                    }
                }
            }
            else
            {
                string dateTimeFormat = aeCore.g[804];
                // The format is the text after the first ':' when text starts with the g[916]
                // marker; otherwise the default format from aeCore.g[804] is used.
                if ((text ?? string.Empty).StartsWith(aeCore.g[916], StringComparison.OrdinalIgnoreCase)) dateTimeFormat = text.Substring(text.IndexOf(System.Char.ToString(':')) + 1);
                if (local)
                {
                    for (int i = 0; i < this.numberRecords; i++)
                    {
                        string s = records[i];
                        if (s != null)
                        {
                            try
                            {
                                DateTime d = DateTime.ParseExact(s, dateTimeFormat, culture);
                                // ParseExact usually returns Kind Unspecified, which ToLocalTime
                                // treats as UTC, so the value is shifted from UTC to local time.
                                dataCol[i] = d.ToLocalTime();
                            }
                            catch { };
                        }
                    }
                }
                else if (utc)
                {
                    for (int i = 0; i < this.numberRecords; i++)
                    {
                        string s = records[i];
                        if (s != null)
                        {
                            try
                            {
                                DateTime d = DateTime.ParseExact(s, dateTimeFormat, culture);
                                // An Unspecified value is treated as local time by
                                // ToUniversalTime, so here the shift goes the other way.
                                dataCol[i] = d.ToUniversalTime();
                            }
                            catch { };
                        }
                    }
                }
                else if (dateTimeFormat.Contains(aeCore.g[917]) || dateTimeFormat.Contains(aeCore.g[918]))
                {
                    for (int i = 0; i < this.numberRecords; i++)
                    {
                        string s = records[i];
                        if (s != null)
                        {
                            try
                            {
                                dataCol[i] = DateTime.ParseExact(s, dateTimeFormat, culture);
                            }
                            catch { };
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < this.numberRecords; i++)
                    {
                        string s = records[i];
                        if (s != null)
                        {
                            try
                            {
                                DateTime d = DateTime.ParseExact(s, dateTimeFormat, culture);
                                dataCol[i] = new DateTime(d.Year, d.Month, d.Day);
                            }
                            catch { }
                        }
                    }
                }
            }
            // The column is replaced even when no entry parsed, leaving a time column of nulls.
            ae_replace_column(col, dataCol);
        }

        /// <summary>
        /// This subroutine changes a numeric column to a string column, formatting every value with a number format and culture;
        /// both may be given in func, otherwise the default format and the current culture are used.
        /// </summary>
        /// <param name="col">number of the column to update</param>
        /// <param name="func">the string data for the culture and the number format to use</param>
        public void ae_change_to_string_col(int col, string func)
        {
            // Only numeric (type 2) columns are converted; for other types the call does nothing.
            if (this.col_type[col] == 2)
            {
                string numberFormat = aeCore.g[919];
                string culturestring = string.Empty;
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                // An empty func, or one missing either marker, keeps the default format from
                // aeCore.g[919] and the current culture.
                if (String.IsNullOrEmpty(func))
                {
                }
                else if (func.Contains(aeCore.g[912]) && func.Contains(aeCore.g[920]))
                {
                    // The culture name starts eight characters after the start of the g[912]
                    // marker and ends where the g[920] marker begins. The number format starts
                    // eight characters after the start of that second marker.
                    culturestring = func.Substring(func.IndexOf(aeCore.g[912]) + 8);
                    int formatPos = culturestring.IndexOf(aeCore.g[920]);
                    numberFormat = culturestring.Substring(formatPos + 8);
                    culturestring = culturestring.Substring(0, formatPos);
                    culture = System.Globalization.CultureInfo.CreateSpecificCulture(culturestring);
                }
                double?[] records = this.aeTable_d[col];
                string[] dataCol = new string[numberRecords];
                for (int i = 0; i < this.numberRecords; i++)
                {
                    double? d = records[i];
                    if (d != null)
                    {
                        // Null values stay null in the new string column.
                        dataCol[i] = ((double)d).ToString(numberFormat, culture);
                    }
                }
                ae_replace_column(col, dataCol);
            }
        }

        /// <summary>
        /// This subroutine rounds the entries of a numeric column, either to a number of decimal digits given in func
        /// or to the nearest ten, hundred, thousand or million.
        /// </summary>
        /// <param name="col">number of the column to update</param>
        /// <param name="func">the string data for the kind of rounding to apply</param>
        public void ae_round_num_col(int col, string func)
        {
            if (String.IsNullOrEmpty(func)) return;
            double?[] records;
            // The digit count is read after the first ':' and stays 0 when parsing fails.
            // Math.Round uses round-half-to-even by default, so 2.5 with 0 digits gives 2, and it
            // throws for digit counts outside 0 to 15.
            if (func.StartsWith(aeCore.g[921], StringComparison.OrdinalIgnoreCase))
            {
                int digits = 0;
                int.TryParse(func.Substring(func.IndexOf(System.Char.ToString(':')) + 1), out digits);
                records = this.aeTable_d[col];
                for (int i = 0; i < this.numberRecords; i++)
                {
                    // The values are rounded in the stored array; no replacement column is made.
                    if (records[i] != null) records[i] = Math.Round((double)records[i], digits);
                }
                return;
            }
            double unit = 0;
            // Unlike the digit prefix, these markers must match func exactly and with the same
            // case. Any other func leaves unit at 0 and returns without changes.
            if (func == aeCore.g[922]) unit = 10;
            else if (func == aeCore.g[923]) unit = 100;
            else if (func == aeCore.g[924]) unit = 1000;
            else if (func == aeCore.g[925]) unit = 1000000;
            if (unit == 0) return;
            records = this.aeTable_d[col];
            for (int i = 0; i < this.numberRecords; i++)
            {
                // Divides, rounds to a whole number, and multiplies back. Example: 1234 with unit
                // 100 gives 12.34 → 12 → 1200, and 1250 gives 12.5 → 12 (half to even) → 1200.
                if (records[i] != null) records[i] = Math.Round((double)records[i] / unit, 0) * unit;
            }
        }

    }
}
