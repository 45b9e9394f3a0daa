/*
 * Computes running aggregates, step-by-step comparisons and windowed aggregates over selected
 * numeric columns of a table, writing the results into the column arrays. Each of the three
 * methods takes a list of column indexes plus mode strings, which are matched by case-insensitive
 * prefix against entries in aeCore.g. One direction carries state across the selected columns for
 * each row index; the other walks down the rows of each column on its own. Columns are read
 * through AeQG4bZ, and only indexes below Aejk8zw.Count whose Ae3xzj4x code is 2 are touched. The
 * loops treat Ae2xw3gb as the number of cells per column.
 */
using System;
using System.Collections.Generic;

namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// Replaces cells of the selected columns with a running Sum, Average, Min or Max, picked
        /// by the prefix of Ae7xXVy, with the direction picked by the prefix of Ae9xxv2w. Returns a
        /// string from aeCore.g when the column list is null or empty, and null otherwise. That
        /// includes an empty mode string, or one that matches no branch, in which case cell values
        /// are left as read.
        /// </summary>
        public string AeQqjJ(List<int> AeKby5j, string Ae7xXVy, string Ae9xxv2w)
        {
            if (AeKby5j == null || AeKby5j.Count == 0) return aeCore.g[877];
            // Mode strings are checked only after the column list, so an empty list with empty
            // modes still yields the aeCore.g string rather than null.
            if (string.IsNullOrEmpty(Ae7xXVy) || string.IsNullOrEmpty(Ae9xxv2w)) return null;

            // Keeps one accumulator per row index across the selected columns, so cell i of each
            // column depends on cell i of the columns before it in sorted order.
            if (Ae9xxv2w.StartsWith(aeCore.g[878], StringComparison.OrdinalIgnoreCase)) // cumulative
            {
                // Sorting fixes the accumulation order to ascending column index whatever order
                // the caller used; it also reorders the caller's list in place.
                AeKby5j.Sort();
                // running holds, per row index, the Sum, Average total, Min or Max so far, with
                // null meaning no value seen yet; counts is used only by Average.
                var running = new double?[Ae2xw3gb];
                var counts = new double[Ae2xw3gb];

                foreach (int col in AeKby5j)
                {
                    // Skipped columns neither read nor advance the accumulators, so the next kept
                    // column continues from the last kept one.
                    if (col >= Aejk8zw.Count) continue;
                    if (Ae3xzj4x[col] != 2) continue;

                    // The column's cells, one per row index, are overwritten below with the
                    // running result.
                    var row = AeQG4bZ(col);

                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (Ae7xXVy.StartsWith(aeCore.g[879], StringComparison.OrdinalIgnoreCase)) // Sum
                        {
                            // Sum treats missing cells as 0, so its result is never null: values
                            // 5, null, 2 in one row give 5, 5, 7, and a leading null gives 0.
                            double val = row[i].GetValueOrDefault();
                            double sum = running[i].GetValueOrDefault(); // 0 default
                            sum += val;
                            running[i] = sum;
                            row[i] = sum; // Result
                        }
                        else if (Ae7xXVy.StartsWith(aeCore.g[880], StringComparison.OrdinalIgnoreCase)) // Average
                        {
                            // Running Average: Sum / Count
                            // running stores Sum, counts stores Count.
                            if (row[i].HasValue)
                            {
                                // Only non-null cells add to the total and the count, so nulls do
                                // not pull the average down: 5, null, 2 give 5, 5, 3.5.
                                if (running[i].HasValue) running[i] = running[i].GetValueOrDefault() + row[i].GetValueOrDefault();
                                else running[i] = row[i];

                                counts[i]++;
                            }

                            // Until a first value appears the count is 0, and the cell becomes
                            // null instead of dividing by zero.
                            if (counts[i] > 0)
                                row[i] = running[i] / counts[i];
                            else
                                row[i] = null;
                        }
                        else if (Ae7xXVy.StartsWith(aeCore.g[873], StringComparison.OrdinalIgnoreCase)) // Min
                        {
                            // Null cells leave the running minimum unchanged, so they take the
                            // minimum of earlier columns, and the cell stays null before any
                            // value: 5, null, 2 give 5, 5, 2.
                            if (row[i].HasValue)
                            {
                                if (running[i].HasValue)
                                {
                                    if (row[i] < running[i]) running[i] = row[i];
                                }
                                else running[i] = row[i];
                            }
                            // Current "Min seen so far" is in running
                            row[i] = running[i];
                        }
                        else if (Ae7xXVy.StartsWith(aeCore.g[872], StringComparison.OrdinalIgnoreCase)) // Max
                        {
                            if (row[i].HasValue)
                            {
                                if (running[i].HasValue)
                                {
                                    if (row[i] > running[i]) running[i] = row[i];
                                }
                                else running[i] = row[i];
                            }
                            // Same rule as Min with the comparison reversed: 5, null, 2 give 5, 5,
                            // 5.
                            row[i] = running[i];
                        }
                    }

                    // Store
                    if (Ae3xzj4x[col] == 2) AeJ6bzg[col] = row;
                    else AeXZBk(col, row);
                }
            }
            else if (Ae9xxv2w.StartsWith(aeCore.g[881], StringComparison.OrdinalIgnoreCase)) // moving
            {
                // Works down the rows of each column independently, so column order does not
                // matter and the list is not sorted; each aggregate restarts per column.
                foreach (int col in AeKby5j)
                {
                    if (col >= Aejk8zw.Count) continue;
                    if (Ae3xzj4x[col] != 2) continue;

                    var row = AeQG4bZ(col);
                    // Loops in this branch run over the array's own length rather than Ae2xw3gb.
                    int count = row.Length;

                    if (Ae7xXVy.StartsWith(aeCore.g[879], StringComparison.OrdinalIgnoreCase)) // Sum
                    {
                        // Running total down the column with nulls counted as 0: cells 1, null, 3
                        // give 1, 1, 4, and a leading null gives 0.
                        double sum = 0;
                        for (int i = 0; i < count; i++)
                        {
                            if (row[i].HasValue) sum += row[i].GetValueOrDefault();
                            row[i] = sum;
                        }
                    }
                    else if (Ae7xXVy.StartsWith(aeCore.g[880], StringComparison.OrdinalIgnoreCase)) // Average
                    {
                        double sum = 0;
                        double cnt = 0;
                        for (int i = 0; i < count; i++)
                        {
                            if (row[i].HasValue)
                            {
                                sum += row[i].GetValueOrDefault();
                                cnt++;
                            }
                            // Average of the non-null cells seen so far: 4, null, 2 give 4, 4, 3,
                            // and cells before the first value become null.
                            if (cnt > 0) row[i] = sum / cnt;
                            else row[i] = null;
                        }
                    }
                    else if (Ae7xXVy.StartsWith(aeCore.g[873], StringComparison.OrdinalIgnoreCase)) // Min
                    {
                        // double.MaxValue marks that no value has been seen, so leading nulls stay
                        // null and later nulls repeat the current minimum: null, 3, 1, null give
                        // null, 3, 1, 1.
                        double min = double.MaxValue;
                        for (int i = 0; i < count; i++)
                        {
                            if (row[i].HasValue)
                            {
                                if ((double)row[i] < min) min = (double)row[i];
                            }
                            if (min == double.MaxValue) row[i] = null; // No value seen yet
                            else row[i] = min;
                        }
                    }
                    else if (Ae7xXVy.StartsWith(aeCore.g[872], StringComparison.OrdinalIgnoreCase)) // Max
                    {
                        // double.MinValue plays the same no-value role for the running maximum.
                        double max = double.MinValue;
                        for (int i = 0; i < count; i++)
                        {
                            if (row[i].HasValue)
                            {
                                if ((double)row[i] > max) max = (double)row[i];
                            }
                            if (max == double.MinValue) row[i] = null;
                            else row[i] = max;
                        }
                    }

                    // Writes the rewritten array back into AeJ6bzg for this column.
                    if (Ae3xzj4x[col] == 2) AeJ6bzg[col] = row;
                    else AeXZBk(col, row);
                }
            }

            // Null is returned both after the work and when no direction string matched.
            return null;
        }

        /// <summary>
        /// Replaces cells with the change from the previous value, picked by the prefix of
        /// AeX0w5qq: difference, ratio, ratio times 100, or ratio minus 1. AexWqJ chooses whether
        /// "previous" means the previous selected column in the same row or the previous row in the
        /// same column. Returns aeCore.g[882] for a missing list and null otherwise. Results go
        /// into the arrays AeQG4bZ returns, and no store into AeJ6bzg is made here.
        /// </summary>
        public string Aeqjw3z(List<int> AeKby5j, string AeX0w5qq, string AexWqJ)
        {
            if (AeKby5j == null || AeKby5j.Count == 0) return aeCore.g[882];
            if (string.IsNullOrEmpty(AeX0w5qq) || string.IsNullOrEmpty(AexWqJ)) return null;

            if (AexWqJ.StartsWith(aeCore.g[878], StringComparison.OrdinalIgnoreCase)) // cumulative
            {
                // Ascending column order defines which column counts as previous; the caller's
                // list is sorted in place.
                AeKby5j.Sort();

                // Each cell is compared with the original value of the previous selected column in the same row.
                for (int i = 0; i < Ae2xw3gb; i++)
                {
                    // prev restarts for every row index, so the first kept column of each row
                    // always gets null.
                    double? prev = null;

                    if (AeX0w5qq.StartsWith(aeCore.g[883], StringComparison.OrdinalIgnoreCase)) // Difference
                    {
                        foreach (int col in AeKby5j)
                        {
                            // Skipped columns do not reset prev, so the next kept column is
                            // compared with the last kept one.
                            if (col >= Aejk8zw.Count) continue;
                            if (Ae3xzj4x[col] != 2) continue;

                            // AeQG4bZ is called once per column for every row index in this
                            // branch.
                            var row = AeQG4bZ(col);
                            double? current = row[i];

                            // Difference needs both values present: row values 10, 12, 0, 6 across
                            // columns give null, 2, -12, 6.
                            if (prev.HasValue && current.HasValue)
                                row[i] = current - prev;
                            else
                                row[i] = null;
                            // prev takes the value read before overwriting; a null current also
                            // becomes prev, so the next column gets null too.
                            prev = current;
                        }
                    }
                    else if (AeX0w5qq.StartsWith(aeCore.g[884], StringComparison.OrdinalIgnoreCase)) // div
                    {
                        foreach (int col in AeKby5j)
                        {
                            if (col >= Aejk8zw.Count) continue;
                            if (Ae3xzj4x[col] != 2) continue;

                            var row = AeQG4bZ(col);
                            double? current = row[i];

                            // Division also requires a non-zero previous value: 10, 12, 0, 6 give
                            // null, 1.2, 0, null, the last being null because its previous value
                            // is 0.
                            if (prev.HasValue && prev != 0 && current.HasValue)
                                row[i] = current / prev;
                            else
                                row[i] = null;
                            prev = current;
                        }
                    }
                    else if (AeX0w5qq.StartsWith(aeCore.g[885], StringComparison.OrdinalIgnoreCase)) // diffPct
                    {
                        foreach (int col in AeKby5j)
                        {
                            if (col >= Aejk8zw.Count) continue;
                            if (Ae3xzj4x[col] != 2) continue;

                            var row = AeQG4bZ(col);
                            double? current = row[i];

                            // Same guards as division, scaled by 100: 10, 12, 0, 6 give null, 120,
                            // 0, null.
                            if (prev.HasValue && prev != 0 && current.HasValue)
                                row[i] = (100 * current) / prev;
                            else
                                row[i] = null;
                            prev = current;
                        }
                    }
                    else if (AeX0w5qq.StartsWith(aeCore.g[886], StringComparison.OrdinalIgnoreCase)) // divByMinusOne
                    {
                        foreach (int col in AeKby5j)
                        {
                            if (col >= Aejk8zw.Count) continue;
                            if (Ae3xzj4x[col] != 2) continue;

                            var row = AeQG4bZ(col);
                            double? current = row[i];

                            // Relative change: 10, 12, 0, 6 give null, 0.2, -1, null.
                            if (prev.HasValue && prev != 0 && current.HasValue)
                                row[i] = (current / prev) - 1;
                            else
                                row[i] = null;
                            prev = current;
                        }
                    }
                }
            }
            else if (AexWqJ.StartsWith(aeCore.g[881], StringComparison.OrdinalIgnoreCase)) // moving
            {
                // Each column is handled on its own: prev is reset per column and walks the rows
                // in order, so row 0 always becomes null.
                foreach (int col in AeKby5j)
                {
                    if (col >= Aejk8zw.Count) continue;
                    if (Ae3xzj4x[col] != 2) continue;

                    var row = AeQG4bZ(col);

                    if (AeX0w5qq.StartsWith(aeCore.g[883], StringComparison.OrdinalIgnoreCase)) // Difference
                    {
                        double? prev = null;
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            double? current = row[i];
                            // A null current or a null prev yields null: cells 3, null, 5 give
                            // null, null, null.
                            if (prev.HasValue && current.HasValue)
                                row[i] = current - prev;
                            else
                                row[i] = null;
                            prev = current;
                        }
                    }
                    else if (AeX0w5qq.StartsWith(aeCore.g[884], StringComparison.OrdinalIgnoreCase)) // div
                    {
                        double? prev = null;
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            double? current = row[i];
                            // A zero previous cell gives null rather than infinity: 2, 4, 0, 5
                            // give null, 2, 0, null.
                            if (prev.HasValue && prev != 0 && current.HasValue)
                                row[i] = current / prev;
                            else
                                row[i] = null;
                            prev = current;
                        }
                    }
                    else if (AeX0w5qq.StartsWith(aeCore.g[885], StringComparison.OrdinalIgnoreCase)) // diffPct
                    {
                        double? prev = null;
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            double? current = row[i];
                            // 2, 4, 0, 5 give null, 200, 0, null.
                            if (prev.HasValue && prev != 0 && current.HasValue)
                                row[i] = (100 * current) / prev;
                            else
                                row[i] = null;
                            prev = current;
                        }
                    }
                    else if (AeX0w5qq.StartsWith(aeCore.g[886], StringComparison.OrdinalIgnoreCase)) // divByMinusOne
                    {
                        double? prev = null;
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            double? current = row[i];
                            // 2, 4, 0, 5 give null, 1, -1, null.
                            if (prev.HasValue && prev != 0 && current.HasValue)
                                row[i] = (current / prev) - 1;
                            else
                                row[i] = null;
                            prev = current;
                        }
                    }
                }
            }

            // Null is returned both after the work and when no direction string matched.
            return null;
        }

        /// <summary>
        /// Replaces cells with Sum, Avg, Min or Max over a window of |value| entries, picked by
        /// AeK3k2b6k. AeKKb5v chooses whether the window spans selected columns in the same row or
        /// rows in the same column. A non-negative value reaches toward lower indexes and a
        /// negative one toward higher indexes. Returns aeCore.g[882] for a missing list and null
        /// otherwise.
        /// </summary>
        public string AeQVwK(List<int> AeKby5j, int value, string AeK3k2b6k, string AeKKb5v)
        {
            if (AeKby5j == null || AeKby5j.Count == 0) return aeCore.g[882];

            bool useNextColumns = false;
            if (value < 0) useNextColumns = true;
            // Math.Abs throws OverflowException for int.MinValue. A value of 0 empties the window
            // right after each enqueue, so Avg, Min and Max give null, while Sum gives null across
            // columns but 0 down rows.
            int windowSize = Math.Abs(value);

            if (string.IsNullOrEmpty(AeK3k2b6k) || string.IsNullOrEmpty(AeKKb5v)) return null;

            // Across columns: each processed column's cells become the aggregate, for the same row
            // index, over that column and up to windowSize-1 columns processed before it.
            if (AeKKb5v.StartsWith(aeCore.g[878], StringComparison.OrdinalIgnoreCase)) // cumulative
            {
                AeKby5j.Sort();
                var window = new Queue<double?[]>();

                for (int j = 0; j < AeKby5j.Count; j++)
                {
                    int col;
                    // A negative value walks the sorted columns from the highest index down, so
                    // the window covers the current column and the ones above it.
                    if (useNextColumns) col = AeKby5j[AeKby5j.Count - 1 - j];
                    else col = AeKby5j[j];

                    if (col >= Aejk8zw.Count) continue;
                    if (Ae3xzj4x[col] != 2) continue;

                    var currentRow = AeQG4bZ(col);
                    // The clone keeps the column's original values in the window, because
                    // currentRow is overwritten below. Enqueuing it directly would make later
                    // columns aggregate already-aggregated values.
                    window.Enqueue((double?[])currentRow.Clone()); // Clone needed!
                    // Drops the oldest copy so at most windowSize remain; skipped columns never
                    // enter the window.
                    if (window.Count > windowSize) window.Dequeue();

                    if (AeK3k2b6k.StartsWith(aeCore.g[879], StringComparison.OrdinalIgnoreCase)) // Sum
                    {
                        double?[] totals = new double?[Ae2xw3gb];
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            // Nulls count as 0: with row values 1, 2, 3 in three columns and value
                            // 2 the results are 1, 3, 5, and with value -2 they are 3, 5, 3.
                            foreach (var w in window) totals[i] = totals[i].GetValueOrDefault() + w[i].GetValueOrDefault();
                            currentRow[i] = totals[i];
                        }
                    }
                    else if (AeK3k2b6k.StartsWith(aeCore.g[880], StringComparison.OrdinalIgnoreCase)) // Avg
                    {
                        double?[] totals = new double?[Ae2xw3gb];
                        double[] counts = new double[Ae2xw3gb];
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            foreach (var w in window)
                            {
                                if (w[i].HasValue)
                                {
                                    totals[i] = totals[i].GetValueOrDefault() + w[i].GetValueOrDefault();
                                    counts[i]++;
                                }
                            }
                            // Only the non-null copies in the window are averaged, and a window
                            // holding only nulls gives null.
                            if (counts[i] > 0) currentRow[i] = totals[i] / counts[i];
                            else currentRow[i] = null;
                        }
                    }
                    else if (AeK3k2b6k.StartsWith(aeCore.g[873], StringComparison.OrdinalIgnoreCase)) // Min
                    {
                        double?[] totals = new double?[Ae2xw3gb];
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            // double.MaxValue stands for no value found and becomes null when no
                            // copy in the window has a value.
                            totals[i] = double.MaxValue; // Init
                            foreach (var w in window)
                            {
                                if (w[i].HasValue)
                                {
                                    if ((double)w[i] < totals[i]) totals[i] = (double)w[i];
                                }
                            }
                            if (totals[i] == double.MaxValue) currentRow[i] = null;
                            else currentRow[i] = totals[i];
                        }
                    }
                    else if (AeK3k2b6k.StartsWith(aeCore.g[872], StringComparison.OrdinalIgnoreCase)) // Max
                    {
                        double?[] totals = new double?[Ae2xw3gb];
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            // double.MinValue is the no-value marker for Max, turned into null in
                            // the same way.
                            totals[i] = double.MinValue;
                            foreach (var w in window)
                            {
                                if (w[i].HasValue)
                                {
                                    if ((double)w[i] > totals[i]) totals[i] = (double)w[i];
                                }
                            }
                            if (totals[i] == double.MinValue) currentRow[i] = null;
                            else currentRow[i] = totals[i];
                        }
                    }

                    // Stores the aggregated array for the column, while the window still holds the
                    // column's original values.
                    if (Ae3xzj4x[col] == 2) AeJ6bzg[col] = currentRow;
                    else AeXZBk(col, currentRow);
                }
            }
            else if (AeKKb5v.StartsWith(aeCore.g[881], StringComparison.OrdinalIgnoreCase)) // moving
            {
                // Down the rows of each column, with the queue rebuilt from empty for every
                // column.
                foreach (int col in AeKby5j)
                {
                    if (col >= Aejk8zw.Count) continue;
                    if (Ae3xzj4x[col] != 2) continue;

                    var row = AeQG4bZ(col);

                    if (AeK3k2b6k.StartsWith(aeCore.g[879], StringComparison.OrdinalIgnoreCase)) // Sum
                    {
                        if (useNextColumns) // Window spans [i ... i+N-1] (Forward Window)
                        {
                            // Queue maintains [x_i, x_i+1, ..., x_i+N-1]
                            var q = new Queue<double?>();
                            // Walking from the last row upward lets the queue hold the current
                            // cell and the next windowSize-1 cells below it: cells 1, 2, 3, 4 with
                            // window 2 give 3, 5, 7, 4.
                            for (int i = Ae2xw3gb - 1; i >= 0; i--)
                            {
                                // Nulls add 0, so Sum is never null in this branch.
                                double val = 0;
                                var current = row[i];
                                q.Enqueue(current);
                                if (q.Count > windowSize) q.Dequeue();

                                foreach (var item in q) val += item.GetValueOrDefault();
                                row[i] = val;
                            }
                        }
                        else // Window spans [i-N+1 ... i] (Backward Window)
                        {
                            // Queue maintains [x_i-N+1, ..., x_i]
                            var q = new Queue<double?>();
                            // Walking downward keeps the current cell and the windowSize-1 cells
                            // above it: cells 1, 2, 3, 4 with window 2 give 1, 3, 5, 7.
                            for (int i = 0; i < Ae2xw3gb; i++)
                            {
                                double val = 0;
                                // Earlier rows are already overwritten, but the queue holds their
                                // original values because each cell is read before it is written.
                                var current = row[i];
                                q.Enqueue(current);
                                if (q.Count > windowSize) q.Dequeue();

                                foreach (var item in q) val += item.GetValueOrDefault();
                                row[i] = val;
                            }
                        }
                    }
                    else if (AeK3k2b6k.StartsWith(aeCore.g[880], StringComparison.OrdinalIgnoreCase)) // Avg
                    {
                        // Same window directions as Sum, but nulls are left out of both total and
                        // count: 2, null, 4 with window 2 walking downward give 2, 2, 4.
                        if (useNextColumns) // Window [i ... i+N-1]
                        {
                            var q = new Queue<double?>();
                            for (int i = Ae2xw3gb - 1; i >= 0; i--)
                            {
                                double sum = 0;
                                double cnt = 0;
                                var current = row[i];
                                q.Enqueue(current);
                                if (q.Count > windowSize) q.Dequeue();

                                foreach (var item in q)
                                {
                                    if (item.HasValue) { sum += item.GetValueOrDefault(); cnt++; }
                                }
                                // A window holding only nulls gives null.
                                if (cnt > 0) row[i] = sum / cnt; else row[i] = null;
                            }
                        }
                        else // Window [i-N+1 ... i]
                        {
                            var q = new Queue<double?>();
                            for (int i = 0; i < Ae2xw3gb; i++)
                            {
                                double sum = 0;
                                double cnt = 0;
                                var current = row[i];
                                q.Enqueue(current);
                                if (q.Count > windowSize) q.Dequeue();

                                foreach (var item in q)
                                {
                                    if (item.HasValue) { sum += item.GetValueOrDefault(); cnt++; }
                                }
                                if (cnt > 0) row[i] = sum / cnt; else row[i] = null;
                            }
                        }
                    }
                    else if (AeK3k2b6k.StartsWith(aeCore.g[873], StringComparison.OrdinalIgnoreCase)) // Min
                    {
                        // double.MaxValue is the no-value marker in both directions, so a window
                        // holding only nulls yields null.
                        if (useNextColumns)
                        {
                            var q = new Queue<double?>();
                            for (int i = Ae2xw3gb - 1; i >= 0; i--)
                            {
                                double min = double.MaxValue;
                                var current = row[i];
                                q.Enqueue(current);
                                if (q.Count > windowSize) q.Dequeue();

                                foreach (var item in q)
                                {
                                    if (item.HasValue) { if (item.Value < min) min = item.Value; }
                                }
                                if (min == double.MaxValue) row[i] = null; else row[i] = min;
                            }
                        }
                        else
                        {
                            var q = new Queue<double?>();
                            for (int i = 0; i < Ae2xw3gb; i++)
                            {
                                double min = double.MaxValue;
                                var current = row[i];
                                q.Enqueue(current);
                                if (q.Count > windowSize) q.Dequeue();

                                foreach (var item in q)
                                {
                                    if (item.HasValue) { if (item.Value < min) min = item.Value; }
                                }
                                if (min == double.MaxValue) row[i] = null; else row[i] = min;
                            }
                        }
                    }
                    else if (AeK3k2b6k.StartsWith(aeCore.g[872], StringComparison.OrdinalIgnoreCase)) // Max
                    {
                        // Mirror of Min: 5, 1, 3 with window 2 give 5, 5, 3 walking downward and
                        // 5, 3, 3 walking upward.
                        if (useNextColumns)
                        {
                            var q = new Queue<double?>();
                            for (int i = Ae2xw3gb - 1; i >= 0; i--)
                            {
                                double max = double.MinValue;
                                var current = row[i];
                                q.Enqueue(current);
                                if (q.Count > windowSize) q.Dequeue();

                                foreach (var item in q)
                                {
                                    if (item.HasValue) { if (item.Value > max) max = item.Value; }
                                }
                                if (max == double.MinValue) row[i] = null; else row[i] = max;
                            }
                        }
                        else
                        {
                            var q = new Queue<double?>();
                            for (int i = 0; i < Ae2xw3gb; i++)
                            {
                                double max = double.MinValue;
                                var current = row[i];
                                q.Enqueue(current);
                                if (q.Count > windowSize) q.Dequeue();

                                foreach (var item in q)
                                {
                                    if (item.HasValue) { if (item.Value > max) max = item.Value; }
                                }
                                if (max == double.MinValue) row[i] = null; else row[i] = max;
                            }
                        }
                    }

                    // Writes the rewritten column array back into AeJ6bzg.
                    if (Ae3xzj4x[col] == 2) AeJ6bzg[col] = row;
                    else AeXZBk(col, row);
                }
            }

            // Null is returned after the work and also when no direction string matched.
            return null;
        }
    }
}
