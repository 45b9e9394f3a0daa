/*
 * Rescales a chosen set of table rows in place. The given row indices are first filtered to rows
 * whose Ae3xzj4x flag is 2. Their values are then reduced to a center (sum, average, minimum or
 * maximum, chosen by AeKQ1jk), and each row is rewritten against that center by standardizing,
 * subtracting, dividing or taking a percentage, chosen by a prefix match on AeKQjj. AekQJX picks
 * the scope of the center: one value per element position across all rows, one value per row, or
 * one scalar over every value of every row. Row vectors are read through AeQG4bZ and written back
 * into AeJ6bzg or via AeXZBk, and in the column and combined scopes every center is finished
 * before any row is rewritten. Null entries add nothing to sums, are left out of averages, minima,
 * maxima and deviations, and are never changed by the rewrite.
 */
using System;
using System.Collections.Generic;

namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// Returns aeCore.g[882] when no row indices are given and null in every other case,
        /// including when a key matches no branch. Its effects are side effects: AeKxbz is sorted
        /// in place, and the selected rows are overwritten as they are processed.
        /// </summary>
        public string Ae9qK7qJ(List<int> AeKxbz, string AeKQjj, string AekQJX, string AeKQ1jk)
        {
            // A null or empty index list returns here, before anything is sorted or changed.
            if (AeKxbz == null || AeKxbz.Count == 0) return aeCore.g[882];
            // Sorting ascending makes rows get processed and written in index order. Duplicates
            // are kept, so a repeated index is counted once per occurrence in the statistics and
            // rewritten once per occurrence.
            AeKxbz.Sort();
            List<int> rangeRows = new List<int>();
            for (int i = 0; i < AeKxbz.Count; i++)
            {
                int index = AeKxbz[i];
                {
                    // Only rows whose flag is 2 take part, and indices at or past Aejk8zw.Count
                    // are dropped, which assumes Ae3xzj4x has at least that many entries. If no
                    // index passes, rowCount is 0 and every loop below does nothing.
                    if (index < Aejk8zw.Count && Ae3xzj4x[index] == 2) //only range var should be allowed
                    {
                        rangeRows.Add(AeKxbz[i]);
                    }
                }
            }
            int rowCount = rangeRows.Count;
            // If any of the three keys is null or empty, the empty block runs and the method falls
            // through to return null with no row changed. The same happens when AekQJX matches
            // none of the three scope keys.
            if (string.IsNullOrEmpty(AeKQjj) || string.IsNullOrEmpty(AekQJX) || string.IsNullOrEmpty(AeKQ1jk)) { }
            else if (AekQJX.Equals(aeCore.g[887], StringComparison.OrdinalIgnoreCase))
            {
                // Initialize accumulator for combined column vector (1D)
                double?[] center = new double?[Ae2xw3gb];
                // Column scope: center[j] is the statistic of position j taken down all selected
                // rows, and counts[j] is the number of non-null values seen at j for the average.
                // A center entry left null means no row gave a value at that position, or no
                // statistic key matched.
                double[] counts = new double[Ae2xw3gb];
                if (AeKQ1jk.Equals(aeCore.g[879], StringComparison.OrdinalIgnoreCase)) //sum
                {
                    // Nulls count as 0, so after at least one row every center[j] is a number,
                    // even for a position that is null in every row. For example, 2, null and 5 at
                    // one position give 7.
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        // The loops assume the vector from AeQG4bZ has at least Ae2xw3gb entries.
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            // Sum element-wise across all specified rows
                            center[j] = (center[j] ?? 0) + (values[j] ?? 0);
                        }
                    }
                }
                else if (AeKQ1jk.Equals(aeCore.g[880], StringComparison.OrdinalIgnoreCase)) //avg
                {
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                center[j] = (center[j] ?? 0) + values[j];
                                counts[j]++;
                            }
                            // The division happens on the final row's pass, so it relies on the
                            // loop reaching i == rowCount - 1. For example, a position holding 2,
                            // null and 6 ends with center 8 over count 2, giving 4, and a position
                            // null in every row becomes null rather than dividing by zero.
                            if (i == rowCount - 1) //at very end
                            {
                                if (counts[j] > 0) center[j] = center[j] / counts[j];
                                else center[j] = null;
                            }
                        }
                    }
                }
                else if (AeKQ1jk.Equals(aeCore.g[873], StringComparison.OrdinalIgnoreCase)) //min
                {
                    // Min and max start from null and take the first non-null value seen, so a
                    // position with no values stays null. For 5, 3 and 8 the minimum is 3.
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center[j] != null)
                                {
                                    if (values[j] < center[j]) center[j] = values[j];
                                }
                                else center[j] = values[j];
                            }
                        }
                    }
                }
                else if (AeKQ1jk.Equals(aeCore.g[872], StringComparison.OrdinalIgnoreCase)) //max
                {
                    // Mirror of the minimum branch with the comparison reversed; for 5, 3 and 8
                    // the maximum is 8.
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center[j] != null)
                                {
                                    if (values[j] > center[j]) center[j] = values[j];
                                }
                                else center[j] = values[j];
                            }
                        }
                    }
                }
                // Every rewrite below runs only after the whole center vector is finished, because
                // each row's output depends on all rows; rewriting rows during accumulation would
                // feed changed values into the statistics. The method key is matched as a prefix,
                // unlike the exact match used for the scope and statistic keys.
                if (AeKQjj.StartsWith(aeCore.g[888], StringComparison.OrdinalIgnoreCase)) //standardize (using standard deviation)
                {
                    // Accumulate squared deviations element-wise
                    double[] stdDev = new double[Ae2xw3gb];
                    // stdDev first holds per-position sums of squared deviations from center and
                    // then their root-mean, while valueCounts counts non-null values per position.
                    // The deviation is taken from whatever center was chosen, so with a sum, min
                    // or max center it is a root-mean-square distance from that value, not a
                    // spread about the mean.
                    double[] valueCounts = new double[Ae2xw3gb];
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        // Accumulate squared deviations per index
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                // A null center is treated as 0 here. Those positions are zeroed
                                // later anyway, because the apply step requires a non-null center.
                                var diff = (values[j] ?? 0) - (center[j] ?? 0);
                                stdDev[j] += diff * diff;
                                valueCounts[j]++;
                            }
                        }
                    }
                    for (int j = 0; j < Ae2xw3gb; j++)
                    {
                        // Divides by the count n, not n - 1. With an average center, 2, 4 and 6
                        // give center 4, squared deviations 4, 0 and 4, a sum of 8, 8 / 3 ≈ 2.667
                        // and a root of ≈ 1.633.
                        if (valueCounts[j] > 0) stdDev[j] = Math.Sqrt(stdDev[j] / valueCounts[j]); else stdDev[j] = 0;
                    }
                    // Apply standardization per row and store results
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                // Continuing the example, 2, 4 and 6 become about -1.225, 0 and
                                // 1.225. When the spread is 0 (all values equal, or a single
                                // value) or the center is null, each non-null value becomes 0
                                // instead of being divided by zero, and nulls stay null.
                                if (center[j] != null && stdDev[j] != 0)
                                {
                                    values[j] = (values[j] - center[j]) / stdDev[j];
                                }
                                else
                                {
                                    values[j] = 0; // Handle zero std dev
                                }
                            }
                        }
                        // Rows whose flag is 2 are stored directly into AeJ6bzg at their index,
                        // and any other row is passed to AeXZBk. The selected rows all had flag 2
                        // when filtered, so the direct store is the usual path; the same pattern
                        // ends every rewrite branch.
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                }
                else if (AeKQjj.StartsWith(aeCore.g[883], StringComparison.OrdinalIgnoreCase)) //normalize
                {
                    // Apply normalization per row and store results
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center[j] != null)
                                {
                                    // Normalize subtracts the center; with a minimum center, 3, 7
                                    // and 5 become 0, 4 and 2. A position with a null center turns
                                    // every value there to null.
                                    values[j] = values[j] - center[j];
                                }
                                else
                                {
                                    values[j] = null;
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                }
                else if (AeKQjj.StartsWith(aeCore.g[884], StringComparison.OrdinalIgnoreCase)) //relative
                {
                    // Apply relative normalization per row and store results
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                // A null center also passes this test, because null != 0 is true
                                // for nullable doubles, and the division then yields null. So a
                                // zero or a null center leaves null. Example: value 10 with a sum
                                // center of 40 gives 0.25.
                                if (center[j] != 0)
                                {
                                    values[j] = values[j] / center[j];
                                }
                                else
                                {
                                    values[j] = null; // Handle zero sum
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                }
                else if (AeKQjj.StartsWith(aeCore.g[889], StringComparison.OrdinalIgnoreCase)) //percentage
                {
                    // Apply percentage calculation per row and store results
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center[j] != 0)
                                {
                                    // Same as the relative branch scaled by 100: value 10 against
                                    // a sum center of 50 gives 20.
                                    values[j] = 100 * values[j] / center[j];
                                }
                                else
                                {
                                    values[j] = null; // Handle zero sum
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                }
            }
            else if (AekQJX.Equals(aeCore.g[603], StringComparison.OrdinalIgnoreCase))
            {
                // Row scope: each row gets its own scalar center from its own values and is
                // rewritten before the next row is read, so rows do not affect each other. center
                // and valueCount are reset for every row.
                for (int i = 0; i < rowCount; i++)
                {
                    double? center = null;
                    double valueCount = 0;
                    int rowIndex = rangeRows[i];
                    double?[] values = AeQG4bZ(rowIndex);
                    if (AeKQ1jk.Equals(aeCore.g[879], StringComparison.OrdinalIgnoreCase)) //sum
                    {
                        // Nulls count as 0, so the row sum is a number whenever the row width is
                        // positive; [1, null, 5] sums to 6.
                        for (int j = 0; j < Ae2xw3gb; j++)
                            center = (center ?? 0) + (values[j] ?? 0);
                    }
                    else if (AeKQ1jk.Equals(aeCore.g[880], StringComparison.OrdinalIgnoreCase)) //avg
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                center = (center ?? 0) + (values[j] ?? 0);
                                valueCount++;
                            }
                        }
                        // The average is over non-null entries only: [1, null, 5] gives 6 / 2 = 3,
                        // and an all-null row leaves center null.
                        if (valueCount > 0) center = center / valueCount;
                        else center = null;
                    }
                    else if(AeKQ1jk.Equals(aeCore.g[873], StringComparison.OrdinalIgnoreCase)) //min
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != null)
                                {
                                    if (values[j] < center) center = values[j];
                                }
                                else center = values[j];
                            }
                        }
                    }
                    else if (AeKQ1jk.Equals(aeCore.g[872], StringComparison.OrdinalIgnoreCase)) //max
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != null)
                                {
                                    if (values[j] > center) center = values[j];
                                }
                                else center = values[j];
                            }
                        }
                    }
                    // Same root-mean deviation as the column scope, but over the row's own
                    // entries. [1, null, 5] with average center 3 gives squared deviations 4 and
                    // 4, 8 / 2 = 4 and a spread of 2, so the row becomes [-1, null, 1].
                    if (AeKQjj.StartsWith(aeCore.g[888], StringComparison.OrdinalIgnoreCase)) //standardize (using standard deviation)
                    {
                        double stdDev = 0;
                        int devCount = 0;
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                double diff = (values[j] ?? 0) - (center ?? 0);
                                stdDev += diff * diff;
                                devCount++;
                            }
                        }
                        if (devCount > 0) stdDev = Math.Sqrt(stdDev / devCount); else stdDev = 0;
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                // A zero spread, such as a row with only one non-null value, or a
                                // null center sets each non-null entry to 0.
                                if (center != null && stdDev != 0)
                                {
                                    values[j] = ((values[j] ?? 0) - (center ?? 0)) / stdDev;
                                }
                                else
                                {
                                    values[j] = 0; // Handle zero std dev
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                    else if (AeKQjj.StartsWith(aeCore.g[883], StringComparison.OrdinalIgnoreCase)) //normalize
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != null)
                                {
                                    values[j] = (values[j] ?? 0) - (center ?? 0);
                                }
                                else
                                {
                                    values[j] = null;
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                    else if (AeKQjj.StartsWith(aeCore.g[884], StringComparison.OrdinalIgnoreCase)) //relative
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                // As in the column scope, a null center passes this test and the
                                // division returns null, so only a nonzero numeric center yields a
                                // number.
                                if (center != 0)
                                {
                                    values[j] = values[j] / center;
                                }
                                else
                                {
                                    values[j] = null; // Handle zero sum
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                    else if (AeKQjj.StartsWith(aeCore.g[889], StringComparison.OrdinalIgnoreCase)) //percentage
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != 0)
                                {
                                    values[j] = 100 * values[j] / center;
                                }
                                else
                                {
                                    values[j] = null; // Handle zero sum
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                }
            }
            else if (AekQJX.Equals(aeCore.g[499], StringComparison.OrdinalIgnoreCase)) //both
            {
                //first get column vector as usual
                double? center = null;
                // Combined scope: one scalar center and one spread are taken over every non-null
                // value of every selected row, so all entries of all rows are rescaled against the
                // same numbers. stdDev is set to 0 below before its first use, which gives it a
                // definite value when the method is not standardize.
                double valueCount = 0, stdDev;
                if (AeKQ1jk.Equals(aeCore.g[879], StringComparison.OrdinalIgnoreCase)) //sum
                {
                    for (int i = 0; i < rowCount; i++) {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        // Summing adds each row's entries into one total, with nulls counted as 0;
                        // rows [1, 2] and [3, null] give 6.
                        for (int j = 0; j < Ae2xw3gb; j++)
                            center = (center ?? 0) + (values[j] ?? 0);
                    }
                }
                else if (AeKQ1jk.Equals(aeCore.g[880], StringComparison.OrdinalIgnoreCase)) //avg
                {
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                center = (center ?? 0) + (values[j] ?? 0);
                                valueCount++;
                            }
                        }
                    }
                    // The average divides the grand total by the count of non-null values across
                    // all rows: rows [1, 2] and [3, null] give 6 / 3 = 2.
                    if (valueCount > 0) center = center / valueCount;
                    else center = null;
                }
                else if (AeKQ1jk.Equals(aeCore.g[873], StringComparison.OrdinalIgnoreCase)) //min
                {
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != null)
                                {
                                    if (values[j] < center) center = values[j];
                                }
                                else center = values[j];
                            }
                        }
                    }
                }
                else if (AeKQ1jk.Equals(aeCore.g[872], StringComparison.OrdinalIgnoreCase)) //max
                {
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != null)
                                {
                                    if (values[j] > center) center = values[j];
                                }
                                else center = values[j];
                            }
                        }
                    }
                }
                stdDev = 0;
                // The spread pass reads all rows again before any row is rewritten, because the
                // single spread needs every value. With the average center 2 above, squared
                // deviations 1, 0 and 1 give sqrt(2 / 3) ≈ 0.816.
                if (AeKQjj.StartsWith(aeCore.g[888], StringComparison.OrdinalIgnoreCase)) //standardize (using standard deviation)
                {
                    int devCount = 0;
                    for (int i = 0; i < rowCount; i++)
                    {
                        int rowIndex = rangeRows[i];
                        double?[] values = AeQG4bZ(rowIndex);
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                double diff = (values[j] ?? 0) - (center ?? 0);
                                stdDev += diff * diff;
                                devCount++;
                            }
                        }
                    }
                    if (devCount > 0) stdDev = Math.Sqrt(stdDev / devCount); else stdDev = 0;
                }
                //then apply methods
                for (int i = 0; i < rowCount; i++)
                {
                    // Second pass: each row is read, rewritten against the shared center and
                    // spread, and stored in turn. The branches match the column scope except that
                    // the center is one number for all positions.
                    int rowIndex = rangeRows[i];
                    double?[] values = AeQG4bZ(rowIndex);
                    if (AeKQjj.StartsWith(aeCore.g[888], StringComparison.OrdinalIgnoreCase)) //standardize (using standard deviation)
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != null && stdDev != 0)
                                {
                                    values[j] = ((values[j] ?? 0) - (center ?? 0)) / stdDev;
                                }
                                else
                                {
                                    values[j] = 0; // Handle zero std dev
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                    else if (AeKQjj.StartsWith(aeCore.g[883], StringComparison.OrdinalIgnoreCase)) //normalize
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != null)
                                {
                                    values[j] = (values[j] ?? 0) - (center ?? 0);
                                }
                                else
                                {
                                    values[j] = null;
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                    else if (AeKQjj.StartsWith(aeCore.g[884], StringComparison.OrdinalIgnoreCase)) //relative
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != 0)
                                {
                                    values[j] = values[j] / center;
                                }
                                else
                                {
                                    values[j] = null; // Handle zero sum
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                    else if (AeKQjj.StartsWith(aeCore.g[889], StringComparison.OrdinalIgnoreCase)) //percentage
                    {
                        for (int j = 0; j < Ae2xw3gb; j++)
                        {
                            if (values[j] != null)
                            {
                                if (center != 0)
                                {
                                    values[j] = 100 * values[j] / center;
                                }
                                else
                                {
                                    values[j] = null; // Handle zero sum
                                }
                            }
                        }
                        if (Ae3xzj4x[rowIndex] == 2) AeJ6bzg[rowIndex] = values;
                        else AeXZBk(rowIndex, values);
                    }
                }
            }

            // Reached after processing and also whenever a key is empty or unmatched, so the
            // return value alone does not show whether any row changed.
            return null;
        }
    } // ************ END aeTable ************
}
