/*
 * Holds per-column read and edit helpers for the table, which stores each column's values in a
 * store chosen by its type code in Ae3xzj4x (1 text, 2 number, 3 date), keyed by column index,
 * with Ae2xw3gb as the shared row count. Most readers return one entry per requested row, and when
 * the column has the wrong type they return an all-empty array sized to the full row count. AeYgv
 * coerces any column to doubles by routing to the number and date selectors, and AeXwk packs every
 * number column into one matrix. The remaining methods change headings, drop the last column, or
 * find text columns whose values all carry one of two prefixes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PririTia
{
    public partial class aeTable
    {
        // date formatting
        private string[] AejvQq(int column, string format, CommandEngine.TimeInterval period)
        {
            // Entries stay null for null dates and for every row of a non-date column, so callers
            // get an array of the full row count either way.
            string[] result = new string[Ae2xw3gb];
            if (Ae3xzj4x[column] == 3)
            {
                DateTime?[] dates = Ae6xj8wV[column];
                for (int q = 0; q < Ae2xw3gb; q++)
                {
                    if (dates[q].HasValue)
                    {
                        DateTime date = (DateTime)dates[q];
                        // Each branch moves the date back to the start of its period. A period
                        // matching no branch leaves the full timestamp, which is then formatted as
                        // is.
                        if (period == CommandEngine.TimeInterval.AeKxQy)
                        {
                            date = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
                        }
                        else if (period == CommandEngine.TimeInterval.AeK1g8zG)
                        {
                            date = new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0);
                        }
                        else if (period == CommandEngine.TimeInterval.AevQvY)
                        {
                            date = date.Date;
                        }
                        else if (period == CommandEngine.TimeInterval.Aek2g3jz)
                        {
                            // DayOfWeek counts Sunday as 0, so subtracting the raw value lands on
                            // the previous or same Sunday, for example Wednesday (3) goes back 3
                            // days.
                            int offset = (int)date.DayOfWeek;
                            if (0 == (int)DayOfWeek.Sunday)
                            {
                                offset -= 0;
                                if (offset < 0)
                                {
                                    offset += 7;
                                }
                            }
                            date = (new DateTime(date.Year, date.Month, date.Day)).AddDays(-1 * offset);
                        }
                        else if (period == CommandEngine.TimeInterval.Ae9xGW3b)
                        {
                            // Monday is 1, so offset is DayOfWeek minus 1, and Sunday's -1 wraps
                            // to 6. Wednesday (3) goes back 2 days to Monday, and Sunday goes back
                            // 6 days.
                            int offset = (int)date.DayOfWeek;
                            if (1 == (int)DayOfWeek.Monday)
                            {
                                offset -= 1;
                                if (offset < 0)
                                {
                                    offset += 7;
                                }
                            }
                            date = (new DateTime(date.Year, date.Month, date.Day)).AddDays(-1 * offset);
                        }
                        else if (period == CommandEngine.TimeInterval.AeK5b2xX)
                        {
                            date = new DateTime(date.Year, date.Month, 1);
                        }
                        else if (period == CommandEngine.TimeInterval.AexgG3b)
                        {
                            // Maps the month to the first month of its quarter, so August becomes
                            // 1 July of the same year.
                            if (date.Month >= 1 && date.Month <= 3)
                            {
                                date = new DateTime(date.Year, 1, 1);
                            }
                            else if (date.Month >= 4 && date.Month <= 6)
                            {
                                date = new DateTime(date.Year, 4, 1);
                            }
                            else if (date.Month >= 7 && date.Month <= 9)
                            {
                                date = new DateTime(date.Year, 7, 1);
                            }
                            else if (date.Month >= 10 && date.Month <= 12)
                            {
                                date = new DateTime(date.Year, 10, 1);
                            }
                        }
                        else if (period == CommandEngine.TimeInterval.Ae3k2gjK)
                        {
                            date = new DateTime(date.Year, 1, 1);
                        }
                        result[q] = date.ToString(format);
                    }
                }
            }
            return result;
        }

        // length
        public int[] Ae1q0zXB(int column)
        {
            int[] result;
            // Null text counts as length 0. For any other column type the result is all zeros, one
            // per table row.
            if (Ae3xzj4x[column] == 1) // text
            {
                string[] texts = Aex1xZK[column];
                int count = texts.Length;
                result = new int[count];
                for (int i = 0; i < count; i++)
                {
                    string text = texts[i];
                    if (text is not null)
                        result[i] = text.Length;
                    else
                        result[i] = 0;
                }
            }
            else // column class is not text
                result = new int[Ae2xw3gb];
            return result;
        }

        // length
        public int[] Ae2x3q1g(int column, List<int> rows)
        {
            int[] result;
            if (Ae3xzj4x[column] == 1) // text
            {
                string[] texts = Aex1xZK[column];
                int count = rows.Count;
                result = new int[count];
                // Each entry in rows indexes the text array directly, with no bounds check. A
                // non-text column yields Ae2xw3gb zeros rather than rows.Count entries.
                for (int e = 0; e < rows.Count; e++)
                {
                    string text = texts[rows[e]];
                    if (text is not null)
                        result[e] = text.Length;
                    else
                        result[e] = 0;
                }
            }
            else // column class is not text
                result = new int[Ae2xw3gb];
            return result;
        }

        // numbers
        public double?[] Ae9q4z2k4q(int column, List<int> rows)
        {
            // Row indices at or beyond the row count are skipped, not padded. The result can then
            // be shorter than rows, and later positions shift.
            bool found = AeJ6bzg.TryGetValue(column, out var numbers);
            if (found) // number
            {
                var selected = new List<double?>();
                foreach (int row in rows)
                {
                    if (row < Ae2xw3gb)
                        selected.Add(numbers[row]);
                }
                return selected.ToArray();
            }
            else
                return new double?[Ae2xw3gb];
        }
        
        // numbers: extract numerical values from text or coerce to numeric values from numbers and dates
        public double?[] AeYgv(int column, List<int> rows)
        {
            double?[] result;
            if (Ae3xzj4x[column] == 1) // text
            {
                // double.TryParse here uses the current culture, so "1,5" parses as 1.5 only where
                // the comma is the decimal separator.
                string[] texts = AeQKvY(column, rows);
                int count = texts.Length;
                result = new double?[count];
                for (int i = 0; i < count; i++)
                {
                    string text = texts[i];
                    if (text is not null)
                    {
                        if (double.TryParse(text, out double value))
                            result[i] = value;
                        else
                        {
                            // The fallback keeps the digits, a decimal separator between digits and
                            // a leading minus sign, so "-12.5 kg" becomes "-12.5". Text without any
                            // digit stays null.
                            text = ColumnTable.NumberText(text, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
                            if (double.TryParse(text, out value))
                                result[i] = value;
                        }
                    }
                }
            }
            else if (Ae3xzj4x[column] == 2) // number
            {
                result = Ae9q4z2k4q(column, rows);
            }
            else if (Ae3xzj4x[column] == 3) // date
            {
                // ToOADate gives days since 30 December 1899 as a fractional number, so 1 January
                // 2000 at noon becomes 36526.5.
                var dates = AeQkv0b(column, rows);
                int count = dates.Length;
                result = new double?[count];
                for (int i = 0; i < count; i++)
                {
                    DateTime? date = dates[i];
                    if (date is DateTime value)
                        result[i] = value.ToOADate();
                }
            }
            else // column class is not number, text or date
                result = new double?[Ae2xw3gb];
            return result;
        }

        // numbers mxn
        public double?[,] AeXwk(bool reverse)
        {
            // With no number columns, the matrix has zero width, not even the row index column.
            if (AeJ6bzg.Count == 0)
                return new double?[Ae2xw3gb, 0];
            else
            {
                // Column 0 holds each row's index as a double, and columns 1 to N hold the number
                // columns. The loops count columns whose type code is 2 and read AeJ6bzg by that
                // same index, so the type codes and the number store must agree.
                double?[,] result = new double?[Ae2xw3gb, AeJ6bzg.Count + 1];
                for (int row = 0; row < Ae2xw3gb; row++)
                    result[row, 0] = row;
                // In reverse mode the number columns fill from the right. With number columns at
                // table positions 0, 2 and 5, forward order puts them at matrix columns 1, 2, 3,
                // and reverse order puts them at 3, 2, 1.
                if (reverse)
                {
                    int target = AeJ6bzg.Count;
                    for (int col = 0; col < Aejk8zw.Count; col++)
                        if (Ae3xzj4x[col] == 2)
                        {
                            for (int row = 0; row < Ae2xw3gb; row++)
                                result[row, target] = AeJ6bzg[col][row];
                            target--;
                        }
                }
                else
                {
                    int target = 1;
                    for (int col = 0; col < Aejk8zw.Count; col++)
                        if (Ae3xzj4x[col] == 2)
                        {
                            for (int row = 0; row < Ae2xw3gb; row++)
                                result[row, target] = AeJ6bzg[col][row];
                            target++;
                        }
                }
                return result;
            }
        }

        // dates
        public DateTime?[] AeQkv0b(int column, List<int> rows)
        {
            // Mirrors the number selector: out-of-range rows are dropped, and a non-date column
            // gives Ae2xw3gb nulls.
            bool found = Ae6xj8wV.TryGetValue(column, out var dates);
            if (found) // date
            {
                var selected = new List<DateTime?>();
                foreach (int row in rows)
                {
                    if (row < Ae2xw3gb)
                        selected.Add(dates[row]);
                }
                return selected.ToArray();
            }
            else
                return new DateTime?[Ae2xw3gb];
        }

        // Headings
        public void Ae2xW7x6y(int column, string heading)
        {
            // An out-of-range column or a null or empty heading leaves the headings unchanged,
            // with no error.
            if (column < Aejk8zw.Count)
                if (!string.IsNullOrEmpty(heading))
                    Aejk8zw[column] = heading;
        }
        public void AeQ8wKk(int column)
        {
            int count = Aejk8zw.Count;
            // Only the last column is removed. Any other index is ignored, which keeps the
            // remaining columns at their index keys in the per-type stores.
            if ((column) == (count - 1))
            {
                // The value store is picked by the column's type code before the type entry itself
                // is removed, because that code is needed to find the store.
                int type = Ae3xzj4x[column];
                if (type == 1) 
                    Aex1xZK.Remove(column);
                else if (type == 2) 
                    AeJ6bzg.Remove(column);
                else if (type == 3) 
                    Ae6xj8wV.Remove(column);
                Aejk8zw.Remove(column);
                Ae3xzj4x.Remove(column);
            }
        }

        // text columns whose non-empty values in the first 10000 rows all start with one of two prefixes
        public List<int> AegQ1z()
        {
            var result = new List<int>();
            // At most the first 10000 rows are examined, or fewer when the table is shorter.
            int limit = 10000;
            if (Ae2xw3gb < 10000)
                limit = Ae2xw3gb;
            int columnCount = Aejk8zw.Count;
            for (int e = 0; e < columnCount; e++)
            {
                bool marked = false;
                if (Ae3xzj4x[e] == 1) // text
                {
                    for (int row = 0; row < limit; row++)
                    {
                        // Null and empty cells are skipped and do not affect the result.
                        string text = Aex1xZK[e][row] ?? string.Empty;
                        if (!string.IsNullOrEmpty(text))
                        {
                            // Each prefixed non-empty value sets the mark, and the first non-empty
                            // value without either prefix clears it and stops the scan. A column
                            // is therefore listed only if it has at least one non-empty value and
                            // every non-empty scanned value starts with one of the two prefixes.
                            // An all-empty column is not listed.
                            if (text.StartsWith(aeCore.g[854]) || text.StartsWith(aeCore.g[855]))
                                marked = true;
                            else
                            {
                                marked = false; break;
                            }
                        }
                    }
                }
                if (marked)
                    result.Add(e);
            }
            return result;
        }
    }
}
