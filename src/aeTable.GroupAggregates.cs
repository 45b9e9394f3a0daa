/*
 * Builds new columns of this table from one column of another aeTable (AexvKW, at index Aex3jKW),
 * given groups as a SortedList that maps each key to a list of row indices. Every method walks the
 * groups in key order, turns each group into one value (or, in AeJZyZ, into the group's rows), and
 * appends the result with addColumn under the source column's name from Aexyjg. The code Aej5wg1b
 * returns picks the storage that is read: 1 for the string arrays in Aex1xZK, 2 for the double?
 * arrays in AeJ6bzg, 3 for the DateTime? arrays in Ae6xj8wV. The aggregating methods return null,
 * or an aeCore.g entry when the requested function has no case for that column type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// Reduces each group to one double? and appends the results as one new column. Numeric
        /// columns support every listed function; string and date columns support only the three
        /// counting functions. Slot i of the result belongs to the i-th group in SortedList key
        /// order.
        /// </summary>
        public String AeYvv(aeTable AexvKW, int Aex3jKW, SortedList<int, List<int>> AeJZZK, CommandEngine.AggregateFunction AeXxJb)
        {
            string s = null;
            int c = AeJZZK.Count;
            // Sized to the group count. If the type code is not 1, 2 or 3, no branch runs and an
            // all-null column of this length is still added below.
            double?[] values = new double?[c];
            string name;
            // Aej5wg1b is called again in each else-if. Each branch reads the typed array that
            // matches its code at index Aex3jKW.
            if (AexvKW.Aej5wg1b(Aex3jKW) == 2)
            {
                double?[] x = AexvKW.AeJ6bzg[Aex3jKW];
                int i = 0;
                foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
                {
                    List<int> row = cc.Value;
                    double? result = null;
                    // A function with no case here falls to default, which sets s while result
                    // stays null. The loop still fills every group, so a full all-null column is
                    // added and s is returned.
                    switch (AeXxJb)
                    {
                        // Takes the first value in row order that is neither null nor zero, so
                        // zeros are skipped like missing values. [null, 0, 4, 7] gives 4. A group
                        // holding only nulls or zeros gives null.
                        case CommandEngine.AggregateFunction.AeJWB9y:
                            {
                                result = null;
                                foreach (int rowidx in row)
                                {
                                    double? v = x[rowidx];
                                    if (v != null && v != 0.0)
                                    {
                                        result = v;
                                        break;
                                    }
                                }
                                break;
                            }

                        // Takes the last value that is neither null nor zero, because later
                        // matches overwrite earlier ones. [3, 0, null] gives 3.
                        case CommandEngine.AggregateFunction.Aex1qZw:
                            {
                                result = null;
                                foreach (int rowidx in row)
                                {
                                    double? v = x[rowidx];
                                    if (v != null && v != 0.0)
                                        result = v;
                                }
                                break;
                            }

                        // Uses the stored value at the group's first row even when it is null. An
                        // empty group list makes row[0] throw ArgumentOutOfRangeException.
                        case CommandEngine.AggregateFunction.Aek7g1z2w:
                            {
                                result = x[row[0]];
                                break;
                            }

                        // Same as above, but for the group's last row index.
                        case CommandEngine.AggregateFunction.AevQV2w:
                            {
                                result = x[row[row.Count - 1]];
                                break;
                            }

                        // Sums the non-null values. total starts as null, so a group of only nulls
                        // gives null rather than 0. [2, null, 5] gives 7.
                        case CommandEngine.AggregateFunction.Aevxg2g:
                            {
                                double? total = null;
                                foreach (int rowidx in row)
                                    if (x[rowidx] != null)
                                        if (total == null)
                                            total = x[rowidx];
                                        else total += x[rowidx];
                                result = total;
                                break;
                            }

                        // Averages only the non-null values. [2, null, 4] gives 6 / 2 = 3. If
                        // every value is null, total stays null and null / 0 lifts to null, so the
                        // group gets null, not NaN.
                        case CommandEngine.AggregateFunction.Aek2xzg:
                            {
                                double? total = null;
                                double count = 0;
                                foreach (int rowidx in row)
                                {
                                    if (x[rowidx] != null)
                                    {
                                        if (total == null)
                                            total = x[rowidx];
                                        else
                                            total += x[rowidx];
                                        count++;
                                    }
                                }
                                result = total / count;
                                break;
                            }

                        // Median of the non-null values after sorting. With an even count the two
                        // middle values are averaged: [1, 3, 5, 9] gives idx 1 and (3 + 5) / 2 =
                        // 4. With an odd count the middle value is used: [1, 3, 5] gives 3. One
                        // value is returned as is, and none leaves null.
                        case CommandEngine.AggregateFunction.Aekb1x9j:
                            {
                                List<double?> col = new List<double?>();
                                foreach (int rowidx in row)
                                {
                                    double? v = x[rowidx];
                                    if (v != null)
                                        col.Add(v);
                                }
                                col.Sort();
                                if (col.Count > 1)
                                {
                                    if (col.Count % 2 == 0)
                                    {
                                        int idx = col.Count / 2 - 1;
                                        result = (col[idx] + col[idx + 1]) / 2;
                                    }
                                    else
                                    {
                                        int idx = col.Count / 2;
                                        result = col[idx];
                                    }
                                }
                                else if (col.Count == 1)
                                {
                                    result = col[0];
                                }
                                break;
                            }

                        // Lower quartile at position (n + 2) / 4. The integer quotient picks the
                        // index and the remainder, in quarters, interpolates toward the next
                        // value. For n = 5 and [10, 20, 30, 40, 50]: idx 0, rest 0.75, result 10 +
                        // 0.75 * 10 = 17.5. For n = 3: idx 0, rest 0.25. With one or two values
                        // the smallest is returned.
                        case CommandEngine.AggregateFunction.Ae9vX3gB:
                            {
                                List<double> col = new List<double>();
                                foreach (int rowidx in row)
                                {
                                    double? v = x[rowidx];
                                    if (v != null)
                                        col.Add((double)v);
                                }
                                col.Sort();
                                if (col.Count > 2)
                                {
                                    int idx = (col.Count + 2) / 4 - 1;
                                    double diff = col[idx + 1] - col[idx];
                                    double rest = Convert.ToDouble((col.Count + 2) % 4) / 4;
                                    result = col[idx] + rest * diff;
                                }
                                else if (col.Count > 0)
                                {
                                    result = col[0];
                                }
                                break;
                            }

                        // Upper quartile at position (3n + 2) / 4, using the same interpolation.
                        // For n = 5 and [10, 20, 30, 40, 50]: 17 / 4 = 4, so idx 3, rest 0.25,
                        // result 40 + 0.25 * 10 = 42.5. For n = 3: idx 1, rest 0.75. Two values
                        // give the larger one, and one value gives itself.
                        case CommandEngine.AggregateFunction.AevxgY:
                            {
                                List<double> col = new List<double>();
                                foreach (int rowidx in row)
                                {
                                    double? v = x[rowidx];
                                    if (v != null)
                                        col.Add((double)v);
                                }
                                col.Sort();
                                if (col.Count > 2)
                                {
                                    int idx = (3 * col.Count + 2) / 4 - 1;
                                    double diff = col[idx + 1] - col[idx];
                                    double rest = Convert.ToDouble((3 * col.Count + 2) % 4) / 4;
                                    result = col[idx] + rest * diff;
                                }
                                else if (col.Count > 1)
                                {
                                    result = col[1];
                                }
                                else if (col.Count > 0)
                                {
                                    result = col[0];
                                }
                                break;
                            }

                        // Minimum of the non-null values, starting from double.MaxValue. If
                        // nothing fell below that start, the group gets null.
                        case CommandEngine.AggregateFunction.AekX6qb:
                            {
                                double? min = double.MaxValue;
                                int idx = row[0];
                                foreach (int rowidx in row)
                                {
                                    double? v = x[rowidx];
                                    if (v != null && v < min)
                                        min = v;
                                }
                                result = min < double.MaxValue ? min : null;
                                break;
                            }

                        // Maximum of the non-null values, starting from double.MinValue. If
                        // nothing rose above that start, the group gets null.
                        case CommandEngine.AggregateFunction.Aek0xQv:
                            {
                                double? max = double.MinValue;
                                int idx = row[0];
                                foreach (int rowidx in row)
                                {
                                    double? v = x[rowidx];
                                    if (v != null && v > max)
                                        max = v;
                                }
                                result = max > double.MinValue ? max : null;
                                break;
                            }

                        // Counts the non-null values, and zero counts as present. [5, null, 0]
                        // gives 2. A group of only nulls gives 0, not null.
                        case CommandEngine.AggregateFunction.AekGzb:
                            {
                                double total = 0;
                                foreach (int rowidx in row)
                                {
                                    double? v = x[rowidx];
                                    if (v != null)
                                    {
                                        total += 1;
                                    }
                                }
                                result = total;
                                break;
                            }

                        // Same non-null count as the case above.
                        case CommandEngine.AggregateFunction.Aejbwx:
                            {
                                double total = 0;
                                foreach (int rowidx in row)
                                {
                                    double? v = x[rowidx];
                                    if (v != null)
                                    {
                                        total += 1;
                                    }
                                }
                                result = total;
                                break;
                            }

                        // Counts distinct non-null values. Duplicates are found with
                        // List.Contains, a linear scan, so cost grows with the square of the
                        // distinct count. [1, 1, 2, null] gives 2.
                        case CommandEngine.AggregateFunction.Ae0x5q2zk:
                            {
                                double total = 0;
                                double? v;
                                List<double?> list = new List<double?>();
                                foreach (int rowidx in row)
                                {
                                    v = x[rowidx];
                                    if (v != null)
                                    {
                                        if (!list.Contains(v))
                                        {
                                            list.Add(v);
                                            total += 1;
                                        }
                                    }
                                }
                                result = total;
                                break;
                            }

                        default:
                            {
                                s = aeCore.g[858];
                                break;
                            }
                    }
                    // Results are stored in the order the SortedList yields its groups, which
                    // matches the key order.
                    values[i] = result;
                    i++;
                }
            }
            else if (AexvKW.Aej5wg1b(Aex3jKW) == 1)
            {
                // String column: only the counting functions apply. Any other function sets s from
                // aeCore.g[859] and leaves every group null.
                string[] x = AexvKW.Aex1xZK[Aex3jKW];
                int i = 0;
                foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
                {
                    List<int> row = cc.Value;
                    double? result = null;
                    switch (AeXxJb)
                    {
                        // Counts non-null strings. An empty string is not null, so it is counted.
                        case CommandEngine.AggregateFunction.AekGzb:
                            {
                                double? total = 0.0;
                                foreach (int rowidx in row)
                                {
                                    if (x[rowidx] != null)
                                        total += 1.0;
                                }
                                result = total;
                                break;
                            }

                        case CommandEngine.AggregateFunction.Aejbwx:
                            {
                                double? total = 0.0;
                                foreach (int rowidx in row)
                                {
                                    if (x[rowidx] != null)
                                        total += 1.0;
                                }
                                result = total;
                                break;
                            }

                        // Distinct strings are matched by string equality, which is ordinal and
                        // case-sensitive. ["a", "A", "a"] gives 2.
                        case CommandEngine.AggregateFunction.Ae0x5q2zk:
                            {
                                double total = 0.0;
                                List<string> list = new List<string>();
                                foreach (int rowidx in row)
                                {
                                    string v = x[rowidx];
                                    if (v != null)
                                    {
                                        if (!list.Contains(v))
                                        {
                                            list.Add(v);
                                            total += 1.0;
                                        }
                                    }
                                }
                                result = total;
                                break;
                            }

                        default:
                            {
                                s = aeCore.g[859];
                                break;
                            }
                    }
                    values[i] = result;
                    i++;
                }
            }
            else if (AexvKW.Aej5wg1b(Aex3jKW) == 3)
            {
                // Date column: the same three counts as the string branch. Any other function sets
                // s from aeCore.g[860].
                DateTime?[] x = AexvKW.Ae6xj8wV[Aex3jKW];
                int i = 0;
                foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
                {
                    List<int> row = cc.Value;
                    double? result = null;
                    switch (AeXxJb)
                    {
                        case CommandEngine.AggregateFunction.AekGzb:
                            {
                                double? total = 0.0;
                                foreach (int rowidx in row)
                                {
                                    if (x[rowidx] != null)
                                        total += 1.0;
                                }
                                result = total;
                                break;
                            }

                        case CommandEngine.AggregateFunction.Aejbwx:
                            {
                                double? total = 0.0;
                                foreach (int rowidx in row)
                                {
                                    if (x[rowidx] != null)
                                        total += 1.0;
                                }
                                result = total;
                                break;
                            }

                        // DateTime equality compares ticks only, so two equal instants with a
                        // different Kind count once.
                        case CommandEngine.AggregateFunction.Ae0x5q2zk:
                            {
                                double total = 0.0;
                                DateTime? v;
                                List<DateTime?> list = new List<DateTime?>();
                                foreach (int rowidx in row)
                                {
                                    v = x[rowidx];
                                    if (v != null)
                                    {
                                        if (!list.Contains(v))
                                        {
                                            list.Add(v);
                                            total += 1;
                                        }
                                    }
                                }
                                result = total;
                                break;
                            }

                        default:
                            {
                                s = aeCore.g[860];
                                break;
                            }
                    }
                    values[i] = result;
                    i++;
                }
            }
            // The new column always takes the source column's name, and it is added even when s
            // was set.
            name = AexvKW.Aexyjg(Aex3jKW);
            addColumn(values, name);
            return s;
        }
        /// <summary>
        /// Date aggregation producing a DateTime? column, one value per group in key order. It
        /// reads Ae6xj8wV without consulting Aej5wg1b, so Aex3jKW is expected to be a type 3
        /// column. An unhandled function sets s from aeCore.g[861] and leaves that group null.
        /// </summary>
        String AeQqQ7j(aeTable AexvKW, int Aex3jKW, SortedList<int, List<int>> AeJZZK, CommandEngine.AggregateFunction AeXxJb)
        {
            string s = null;
            int c = AeJZZK.Count;
            DateTime?[] x = AexvKW.Ae6xj8wV[Aex3jKW];
            DateTime?[] values = new DateTime?[c];
            int i = 0;
            foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
            {
                List<int> row = cc.Value;
                DateTime? currentvalue;
                currentvalue = null;
                switch (AeXxJb)
                {
                    // Takes the first non-null date in row order, not the chronologically
                    // earliest. earliest is overwritten on every row until a non-null value stops
                    // the loop, so a group of only nulls ends with null.
                    case CommandEngine.AggregateFunction.Ae5j3bW7k:
                        {
                            DateTime? earliest = null;
                            foreach (int rowidx in row)
                            {
                                earliest = x[rowidx];
                                if (earliest != null)
                                    break;
                            }
                            currentvalue = earliest;
                            break;
                        }

                    // Takes the last non-null date in row order. currentvalue changes only on
                    // non-null values, so trailing nulls do not erase an earlier hit.
                    case CommandEngine.AggregateFunction.Ae9jwbG:
                        {
                            DateTime? latest = null;
                            foreach (int rowidx in row)
                            {
                                latest = x[rowidx];
                                if (latest != null)
                                    currentvalue = latest;
                            }
                            break;
                        }

                    // Uses the value at the group's first row even when it is null. An empty group
                    // throws on row[0].
                    case CommandEngine.AggregateFunction.Aek7g1z2w:
                        {
                            currentvalue = x[row[0]];
                            break;
                        }

                    // Uses the value at the group's last row even when it is null.
                    case CommandEngine.AggregateFunction.AevQV2w:
                        {
                            currentvalue = x[row[row.Count - 1]];
                            break;
                        }

                    // Chronologically earliest non-null date, starting from DateTime.MaxValue. If
                    // nothing was earlier, the group gets null.
                    case CommandEngine.AggregateFunction.Ae5xgWK:
                        {
                            DateTime? earliest = DateTime.MaxValue;
                            int idx = row[0];
                            foreach (int rowidx in row)
                            {
                                DateTime? v = x[rowidx];
                                if (v != null && v < earliest)
                                    earliest = v;
                            }
                            currentvalue = earliest < DateTime.MaxValue ? earliest : null;
                            break;
                        }

                    // Chronologically latest non-null date, starting from DateTime.MinValue. If
                    // nothing was later, the group gets null.
                    case CommandEngine.AggregateFunction.AeKbj2g:
                        {
                            DateTime? latest = DateTime.MinValue;
                            int idx = row[0];
                            foreach (int rowidx in row)
                            {
                                DateTime? v = x[rowidx];
                                if (v != null && v > latest)
                                    latest = v;
                            }
                            currentvalue = latest > DateTime.MinValue ? latest : null;
                            break;
                        }

                    default:
                        {
                            s = aeCore.g[861];
                            break;
                        }
                }
                values[i] = currentvalue;
                i++;
            }
            string name = AexvKW.Aexyjg(Aex3jKW);
            addColumn(values, name);
            return s;
        }
        /// <summary>
        /// Builds one value per group from the group's first row index and keeps the source
        /// column's type. It returns null on every path. For a type code other than 1, 2 or 3, it
        /// adds no values and passes the column name to Aej1wqy.
        /// </summary>
        public string Ae8xZ9k0v(aeTable AexvKW, int Aex3jKW, SortedList<int, List<int>> AeJZZK)
        {
            int c = AeJZZK.Count;
            int type = AexvKW.Aej5wg1b(Aex3jKW);
            string name = AexvKW.Aexyjg(Aex3jKW);
            if (type == 1)
            {
                string[] x = AexvKW.Aex1xZK[Aex3jKW];
                string[] values = new string[c];
                int i = 0;
                foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
                {
                    List<int> row = cc.Value;
                    // row[0] is whichever index was listed first for the group, so the
                    // representative row depends on how the lists were filled. An empty list
                    // throws here.
                    values[i] = x[row[0]];
                    i++;
                }
                addColumn(values, name);
            }
            else if (type == 2)
            {
                double?[] x = AexvKW.AeJ6bzg[Aex3jKW];
                double?[] values = new double?[c];
                int i = 0;
                foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
                {
                    List<int> row = cc.Value;
                    values[i] = x[row[0]];
                    i++;
                }
                addColumn(values, name);
            }
            else if (type == 3)
            {
                DateTime?[] x = AexvKW.Ae6xj8wV[Aex3jKW];
                DateTime?[] values = new DateTime?[c];
                int i = 0;
                foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
                {
                    List<int> row = cc.Value;
                    values[i] = x[row[0]];
                    i++;
                }
                addColumn(values, name);
            }
            else
            {
                Aej1wqy(name);
            }
            return null;
        }
        /// <summary>
        /// Copies rows instead of aggregating them. Groups with exactly one row are kept when
        /// Ae9x3k4x1v is true, and groups with any other size when AeJY5q5v is true. Kept rows are
        /// emitted in key order, then in list order, so the new column's length is the total size
        /// of the kept groups and can differ from the source row count. Both flags false give an
        /// empty column; both true give every grouped row, reordered by group.
        /// </summary>
        public String AeJZyZ(aeTable AexvKW, int Aex3jKW, SortedList<int, List<int>> AeJZZK, bool Ae9x3k4x1v, bool AeJY5q5v)
        {
            string s = null;
            int type = AexvKW.Aej5wg1b(Aex3jKW);
            string name = AexvKW.Aexyjg(Aex3jKW);
            if (type == 1)
            {
                string[] x = AexvKW.Aex1xZK[Aex3jKW];
                List<string> y = new List<string>();
                int i = 0;
                foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
                {
                    List<int> rows = cc.Value;
                    bool size1 = rows.Count == 1;
                    // && binds tighter than ||, so this reads (single and keep-single) or (not
                    // single and keep-rest). For groups {1: [0]} and {2: [1, 3]}, only the first
                    // flag gives [x[0]], and only the second gives [x[1], x[3]]. An empty group
                    // counts as not single but adds nothing.
                    if (size1 && Ae9x3k4x1v || !size1 && AeJY5q5v)
                    {
                        foreach (int j in rows)
                        {
                            y.Add(x[j]);
                            i++;
                        }
                    }
                }
                addColumn(y.ToArray(), name);
                return s;
            }
            else if (type == 2)
            {
                double?[] x = AexvKW.AeJ6bzg[Aex3jKW];
                List<double?> y = new List<double?>();
                int i = 0;
                foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
                {
                    List<int> rows = cc.Value;
                    bool size1 = (rows.Count == 1);
                    if (size1 && Ae9x3k4x1v || !size1 && AeJY5q5v)
                    {
                        foreach (int j in rows)
                        {
                            y.Add(x[j]);
                            i++;
                        }
                    }
                }
                addColumn(y.ToArray(), name);
                return s;
            }
            else if (type == 3)
            {
                DateTime?[] x = AexvKW.Ae6xj8wV[Aex3jKW];
                List<DateTime?> y = new List<DateTime?>();
                int i = 0;
                foreach (KeyValuePair<int, List<int>> cc in AeJZZK)
                {
                    List<int> rows = cc.Value;
                    bool size1 = rows.Count == 1;
                    if (size1 && Ae9x3k4x1v || !size1 && AeJY5q5v)
                    {
                        foreach (int j in rows)
                        {
                            y.Add(x[j]);
                            i++;
                        }
                    }
                }
                addColumn(y.ToArray(), name);
                return s;
            }
            else
            {
                // For other type codes the name goes to Aej1wqy and s, still null, is returned.
                Aej1wqy(name);
                return s;
            }
        }
    }
}
