/*
 * Derives new columns from existing ones, or adjusts one column in place, working row by row over
 * Ae2xw3gb rows. Ae7qVwx combines exactly two columns. It uses date arithmetic when the first
 * column has type code 3 in Ae3xzj4x, and otherwise reads both columns as nullable doubles through
 * AeQG4bZ. Ae7gg5k folds any number of numeric columns into one per-row aggregate, and AejZW3x
 * applies a single operand to one column. The two combining methods append their result with
 * addColumn under the given name, while AejZW3x writes the changed array back into the column's
 * own storage. Column indices at or above Aejk8zw.Count are skipped silently, and only the
 * argument-count checks return anything other than null.
 */
using System;
using System.Collections.Generic;
namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// Combines the two columns listed in AeKby5j into a new column named AeVK1bZ, using
        /// operation AeKZb4v. A null list, or one without exactly two indices, returns the
        /// aeCore.g[862] string and adds nothing. In every other case the method returns null,
        /// whether or not a column was added.
        /// </summary>
        public String Ae7qVwx(List<int> AeKby5j, String AeVK1bZ, CommandEngine.ColumnOperation AeKZb4v)
        {
            if (AeKby5j == null || AeKby5j.Count != 2) return aeCore.g[862];
            int first = AeKby5j[0];
            int second = AeKby5j[1];
            // Both columns have type 3 and are read as DateTime? arrays from Ae6xj8wV. Only three
            // operations are handled here, and any other operation adds no column.
            if (first < Aejk8zw.Count && second < Aejk8zw.Count && Ae3xzj4x[first] == 3 && Ae3xzj4x[second] == 3)
            {
                DateTime?[] firstValues = Ae6xj8wV[first];
                DateTime?[] secondValues = Ae6xj8wV[second];
                // Date difference, first minus second, in fractional days through
                // TimeSpan.TotalDays, stored as a numeric column. A gap of 36 hours gives 1.5, and
                // a first date earlier than the second gives a negative number. A row that is
                // empty in either column stays empty.
                if (AeKZb4v == CommandEngine.ColumnOperation.Aex4ggw)
                {
                    double?[] days = new double?[Ae2xw3gb];
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                                days[i] = (firstValues[i].Value - secondValues[i].Value).TotalDays;
                        }
                    }
                    addColumn(days, AeVK1bZ);
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.AekX6qb)
                {
                    DateTime?[] result = new DateTime?[Ae2xw3gb];
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                            {
                                if (firstValues[i].Value < secondValues[i].Value)
                                    result[i] = firstValues[i];
                                else
                                    result[i] = secondValues[i];
                            }
                            else
                                result[i] = firstValues[i];
                        }
                        else if (secondValues[i].HasValue)
                            result[i] = secondValues[i];
                    }
                    addColumn(result, AeVK1bZ);
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.Aek0xQv)
                {
                    DateTime?[] result = new DateTime?[Ae2xw3gb];
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                            {
                                if (firstValues[i].Value > secondValues[i].Value)
                                    result[i] = firstValues[i];
                                else
                                    result[i] = secondValues[i];
                            }
                            else
                                result[i] = firstValues[i];
                        }
                        else if (secondValues[i].HasValue)
                            result[i] = secondValues[i];
                    }
                    addColumn(result, AeVK1bZ);
                }
            }
            else if (first < Aejk8zw.Count && second < Aejk8zw.Count && Ae3xzj4x[first] == 3 && Ae3xzj4x[second] != 3)
            {
                DateTime?[] firstValues = Ae6xj8wV[first];
                double?[] secondValues = AeQG4bZ(second);
                DateTime?[] result = new DateTime?[Ae2xw3gb];
                // Moves each date forward by the second column's days; adding 1.5 moves a date 36
                // hours later.
                if (AeKZb4v == CommandEngine.ColumnOperation.AeV0xwg)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                                result[i] = firstValues[i].Value.AddDays(secondValues[i].Value);
                            else
                                result[i] = firstValues[i];
                        }
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.Aex4ggw)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                                result[i] = firstValues[i].Value.AddDays(-secondValues[i].Value);
                            else
                                result[i] = firstValues[i];
                        }
                    }
                }
                addColumn(result, AeVK1bZ);
            }
            else if (first < Aejk8zw.Count && second < Aejk8zw.Count)
            {
                double?[] firstValues = AeQG4bZ(first);
                double?[] secondValues = AeQG4bZ(second);
                double?[] result = new double?[Ae2xw3gb];
                // Sum: 4 and 6 give 10, and 4 with an empty cell gives 4.
                if (AeKZb4v == CommandEngine.ColumnOperation.AeV0xwg)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                                result[i] = firstValues[i] + secondValues[i];
                            else
                                result[i] = firstValues[i];
                        }
                        else if (secondValues[i].HasValue)
                            result[i] = secondValues[i];
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.Aex4ggw)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                                result[i] = firstValues[i] - secondValues[i];
                            else
                                result[i] = firstValues[i];
                        }
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.AeXQqV)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (secondValues[i].HasValue)
                        {
                            if (firstValues[i].HasValue)
                                result[i] = secondValues[i] - firstValues[i];
                            else
                                result[i] = secondValues[i];
                        }
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.AeX2ggJ)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue && secondValues[i].HasValue)
                            result[i] = firstValues[i] * secondValues[i];
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.AeK0bjb)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue && secondValues[i].HasValue && secondValues[i].Value != 0)
                            result[i] = firstValues[i] / secondValues[i];
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.AexbG7b)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (secondValues[i].HasValue && firstValues[i].HasValue && firstValues[i].Value != 0)
                            result[i] = secondValues[i] / firstValues[i];
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.Ae4kbjW)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue && secondValues[i].HasValue && firstValues[i].Value != 0)
                            result[i] = (secondValues[i] - firstValues[i]) / firstValues[i];
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.AeXbgW)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (secondValues[i].HasValue && firstValues[i].HasValue && secondValues[i].Value != 0)
                            result[i] = (firstValues[i] - secondValues[i]) / secondValues[i];
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.Aek2xzg)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                                result[i] = (firstValues[i] + secondValues[i]) / 2;
                            else
                                result[i] = firstValues[i];
                        }
                        else if (secondValues[i].HasValue)
                            result[i] = secondValues[i];
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.AekX6qb)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                            {
                                if (firstValues[i].Value < secondValues[i].Value)
                                    result[i] = firstValues[i];
                                else
                                    result[i] = secondValues[i];
                            }
                            else
                                result[i] = firstValues[i];
                        }
                        else if (secondValues[i].HasValue)
                            result[i] = secondValues[i];
                    }
                }
                else if (AeKZb4v == CommandEngine.ColumnOperation.Aek0xQv)
                {
                    for (int i = 0; i < Ae2xw3gb; i++)
                    {
                        if (firstValues[i].HasValue)
                        {
                            if (secondValues[i].HasValue)
                            {
                                if (firstValues[i].Value > secondValues[i].Value)
                                    result[i] = firstValues[i];
                                else
                                    result[i] = secondValues[i];
                            }
                            else
                                result[i] = firstValues[i];
                        }
                        else if (secondValues[i].HasValue)
                            result[i] = secondValues[i];
                    }
                }
                addColumn(result, AeVK1bZ);
            }
            return null;
        }
        /// <summary>
        /// Folds every column listed in AeKby5j into one new numeric column named AeVK1bZ, row by
        /// row, using operation AeK0zB7b. A null or empty list returns the aeCore.g[869] string;
        /// otherwise null is returned after the column is added. Listed indices at or above
        /// Aejk8zw.Count are skipped, and an index listed twice contributes twice.
        /// </summary>
        public String Ae7gg5k(List<int> AeKby5j, String AeVK1bZ, CommandEngine.ColumnOperation AeK0zB7b)
        {
            if (AeKby5j == null || AeKby5j.Count == 0) return aeCore.g[869];

            // Starts with every row empty. A row stays empty unless at least one listed column has
            // a value there, so none of the aggregates reports 0 for a row with no data.
            double?[] result = new double?[Ae2xw3gb];
            // Sum of the present values. Empty cells are ignored rather than counted as 0, so 2,
            // empty and 5 give 7.
            if (AeK0zB7b == CommandEngine.ColumnOperation.Aevxg2g)
            {
                foreach (int column in AeKby5j)
                {
                    if (column < Aejk8zw.Count)
                    {
                        double?[] values = AeQG4bZ(column);
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue)
                            {
                                if (!result[i].HasValue)
                                    result[i] = values[i];
                                else
                                    result[i] += values[i];
                            }
                        }
                    }
                }
            }
            // A new if chain begins here, separate from the sum test. The sum operation matches
            // none of the tests below, so a sum result reaches addColumn unchanged.
            if (AeK0zB7b == CommandEngine.ColumnOperation.Aek2xzg)
            {
                // Per-row number of present values, used as the mean's divisor. For example, 2,
                // empty and 7 accumulate 9 with a count of 2 and give 4.5.
                double[] counts = new double[Ae2xw3gb];
                foreach (int column in AeKby5j)
                {
                    if (column < Aejk8zw.Count)
                    {
                        double?[] values = AeQG4bZ(column);
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue)
                            {
                                counts[i]++;
                                if (!result[i].HasValue)
                                    result[i] = values[i];
                                else
                                    result[i] += values[i];
                            }
                        }
                    }
                }
                for (int i = 0; i < Ae2xw3gb; i++)
                {
                    // A present result implies a count of at least 1, so the count test only
                    // matters for rows that are still empty.
                    if (result[i].HasValue && counts[i] > 0)
                        result[i] /= counts[i];
                }
            }
            else if (AeK0zB7b == CommandEngine.ColumnOperation.AekX6qb)
            {
                foreach (int column in AeKby5j)
                {
                    if (column < Aejk8zw.Count)
                    {
                        double?[] values = AeQG4bZ(column);
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue)
                            {
                                if (!result[i].HasValue)
                                    result[i] = values[i];
                                else
                                {
                                    if (result[i] > values[i])
                                        result[i] = values[i];
                                }
                            }
                        }
                    }
                }
            }
            else if (AeK0zB7b == CommandEngine.ColumnOperation.Aek0xQv)
            {
                foreach (int column in AeKby5j)
                {
                    if (column < Aejk8zw.Count)
                    {
                        double?[] values = AeQG4bZ(column);
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue)
                            {
                                if (!result[i].HasValue)
                                    result[i] = values[i];
                                else
                                {
                                    if (result[i] < values[i])
                                        result[i] = values[i];
                                }
                            }
                        }
                    }
                }
            }
            else if (AeK0zB7b == CommandEngine.ColumnOperation.AekGzb)
            {

                foreach (int column in AeKby5j)
                {
                    if (column < Aejk8zw.Count)
                    {
                        double?[] values = AeQG4bZ(column);
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue)
                            {
                                if (!result[i].HasValue)
                                    result[i] = 1;
                                else
                                    result[i] += 1;
                            }
                        }
                    }
                }
            }
            addColumn(result, AeVK1bZ);
            return null;
        }

        /// <summary>
        /// Changes column Ae3vqgj using the operation named by the start of Aevj7j2x and the
        /// operand text in value, then stores the result back. Type-3 columns, as reported by
        /// Aej5wg1b, can be shifted by days or clamped to a date limit. Other columns are read
        /// through AeQG4bZ and support arithmetic, clamping and filling of empty rows. An
        /// out-of-range index, an empty operation or an unmatched prefix changes no values, and the
        /// method always returns null.
        /// </summary>
        public String AejZW3x(int Ae3vqgj, String Aevj7j2x, String value)
        {
            // The operand is parsed with the current culture, and text that is not a number
            // becomes 0. With 0, add and subtract change nothing, while multiply turns every
            // present value into 0.
            double number = 0;
            bool parsed = double.TryParse(value, out number);
            if (!parsed)
                number = 0;
            if (Ae3vqgj < Aejk8zw.Count)
            {
                if (Aej5wg1b(Ae3vqgj) == 3)
                {
                    DateTime?[] dates = Ae6xj8wV[Ae3vqgj];
                    if (String.IsNullOrEmpty(Aevj7j2x))
                    { }
                    else if (Aevj7j2x.StartsWith(aeCore.g[870], StringComparison.OrdinalIgnoreCase))
                    {
                        // Shifts each present date by number days; an operand of 2.5 moves a date
                        // 60 hours later.
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (dates[i].HasValue)
                                dates[i] = dates[i].Value.AddDays(number);
                        }
                    }
                    else if (Aevj7j2x.StartsWith(aeCore.g[871], StringComparison.OrdinalIgnoreCase))
                    {
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (dates[i].HasValue)
                                dates[i] = dates[i].Value.AddDays(-number);
                        }
                    }
                    else if (Aevj7j2x.StartsWith(aeCore.g[872], StringComparison.OrdinalIgnoreCase))
                    {
                        DateTime lowerLimit = DateTime.MinValue;
                        bool lowerParsed = DateTime.TryParse(value, out lowerLimit);
                        if (lowerParsed)
                        {
                            for (int i = 0; i < Ae2xw3gb; i++)
                            {
                                if (dates[i].HasValue && lowerLimit > dates[i]) dates[i] = lowerLimit;
                            }
                        }
                    }
                    else if (Aevj7j2x.StartsWith(aeCore.g[873], StringComparison.OrdinalIgnoreCase))
                    {
                        DateTime upperLimit = DateTime.MinValue;
                        bool upperParsed = DateTime.TryParse(value, out upperLimit);
                        if (upperParsed)
                        {
                            for (int i = 0; i < Ae2xw3gb; i++)
                            {
                                if (dates[i].HasValue && upperLimit < dates[i]) dates[i] = upperLimit;
                            }
                        }
                    }
                    // Writes the adjusted array back at the same index, so the column's storage
                    // holds the result.
                    Ae6xj8wV[Ae3vqgj] = dates;
                }
                else
                {
                    double?[] values = AeQG4bZ(Ae3vqgj);
                    if (String.IsNullOrEmpty(Aevj7j2x))
                    { }
                    else if (Aevj7j2x.StartsWith(aeCore.g[870], StringComparison.OrdinalIgnoreCase))
                    {
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue)
                                values[i] = values[i] + number;
                        }
                    }
                    else if (Aevj7j2x.StartsWith(aeCore.g[871], StringComparison.OrdinalIgnoreCase))
                    {
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue)
                                values[i] = values[i] - number;
                        }
                    }
                    else if (Aevj7j2x.StartsWith(aeCore.g[874], StringComparison.OrdinalIgnoreCase))
                    {
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue)
                                values[i] = values[i] * number;
                        }
                    }
                    else if (Aevj7j2x.StartsWith(aeCore.g[875], StringComparison.OrdinalIgnoreCase) && number != 0)
                    {
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue)
                                values[i] = values[i] / number;
                        }
                    }
                    else if (Aevj7j2x.StartsWith(aeCore.g[872], StringComparison.OrdinalIgnoreCase))
                    {
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (values[i].HasValue && number > values[i]) values[i] = number;
                        }
                    }
                    else if (Aevj7j2x.StartsWith(aeCore.g[873], StringComparison.OrdinalIgnoreCase))
                    {
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (number < values[i]) values[i] = number;
                        }
                    }
                    else if (Aevj7j2x.StartsWith(aeCore.g[876], StringComparison.OrdinalIgnoreCase))
                    {
                        for (int i = 0; i < Ae2xw3gb; i++)
                        {
                            if (!values[i].HasValue)
                            {
                                values[i] = number;
                            }
                        }
                    }

                    // The storage path depends on the code in Ae3xzj4x: columns with code 2 are
                    // assigned straight into AeJ6bzg, and all others go through AeXZBk.
                    if (Ae3xzj4x[Ae3vqgj] != 2)
                        AeXZBk(Ae3vqgj, values);
                    else
                        AeJ6bzg[Ae3vqgj] = values;
                }
            }
            // Always null; no path in this method reports a failure.
            return null;
        }
    }
}
