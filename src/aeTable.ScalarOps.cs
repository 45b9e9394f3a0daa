/*
 * Derives a new column from one existing column by combining each row with a single scalar, and
 * hands the result to addColumn. The scalar is either a constant parsed from text or a statistic
 * computed from the same column. Both methods first require exactly one column index, then branch
 * on the column's type code in Ae3xzj4x. Code 2 is read as double?[] through AeQG4bZ; code 3, in
 * the first method only, is read as DateTime?[] from Ae6xj8wV. Rows run from 0 to Ae2xw3gb, null
 * inputs stay null unless noted, and an unhandled column adds nothing yet still returns null.
 */
namespace PririTia {
    public partial class aeTable {
        // Applies an operator between one column and a constant value, element by element,
        // and adds the result as a new column.
        // Returns an error message if not exactly one column is given, else null.
        public string AeQ5vWJ(List<int> columns, string newColumnName, CommandEngine.ColumnOperation operation, string rhsText) {
            // Text that is not a number falls back to 0. Add and subtract then copy the column
            // unchanged, multiply gives zeros, and the operations that divide by the constant give
            // all nulls.
            double rhsvalue;
            bool isdouble = double.TryParse(rhsText, out rhsvalue);
            if (!isdouble)
                rhsvalue = 0;

            // This check runs after parsing but before any column access. A null list, an empty
            // list or two or more indices returns the text at aeCore.g[862] and adds no column.
            if (columns == null || columns.Count != 1)
                return aeCore.g[862];

            int lhscolumnname = columns[0];

            // The index is bounded only above by Aejk8zw.Count. An index that passes but has a
            // type code other than 2 or 3 falls through to return null without adding a column.
            if (lhscolumnname < Aejk8zw.Count && Ae3xzj4x[lhscolumnname] == 2) {
                double?[] answer = new double?[Ae2xw3gb];

                double?[] lhsarray = AeQG4bZ(lhscolumnname);

                // Each branch leaves answer[i] null when the input row is null. An operation
                // matched by no branch still adds a column whose rows are all null.
                if (operation == CommandEngine.ColumnOperation.AeV0xwg) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = lhsarray[i]!.Value + rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.Aex4ggw) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = lhsarray[i]!.Value - rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AeXQqV) {
                    // Gives the constant minus the row, e.g. row 3 with constant 10 gives 7.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = -lhsarray[i]!.Value + rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AeX2ggJ) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = lhsarray[i]!.Value * rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AeK0bjb) {
                    // A zero constant leaves every row null rather than dividing by zero.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null && rhsvalue != 0)
                            answer[i] = lhsarray[i]!.Value / rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AexbG7b) {
                    // Divides the constant by the row, e.g. constant 10 over row 4 gives 2.5; rows
                    // equal to 0 stay null.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null && lhsarray[i]!.Value != 0)
                            answer[i] = rhsvalue / lhsarray[i]!.Value;
                    }
                } else if (operation == CommandEngine.ColumnOperation.Ae4kbjW) {
                    // Relative change from the constant: row 12 with constant 10 gives (12 - 10) /
                    // 10 = 0.2. A zero constant leaves all rows null.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null && rhsvalue != 0)
                            answer[i] = (lhsarray[i]!.Value - rhsvalue) / rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AeXbgW) {
                    // Relative change from the row to the constant: row 8 with constant 10 gives
                    // (10 - 8) / 8 = 0.25. Rows equal to 0 stay null.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null && lhsarray[i]!.Value != 0)
                            answer[i] = (rhsvalue - lhsarray[i]!.Value) / lhsarray[i];
                    }
                } else if (operation == CommandEngine.ColumnOperation.Aek2xzg) {
                    // Midpoint of row and constant, e.g. 4 and 10 give 7.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = (lhsarray[i]!.Value + rhsvalue) / 2;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AekX6qb) {
                    // Caps each row at the constant: row 12 with constant 10 gives 10, and row 7
                    // keeps 7.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            if (lhsarray[i]!.Value < rhsvalue)
                                answer[i] = lhsarray[i];
                            else
                                answer[i] = rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.Aek0xQv) {
                    // Floors each row at the constant; this is the counterpart of the capping
                    // branch above.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null) {
                            if (lhsarray[i]!.Value > rhsvalue) {
                                answer[i] = lhsarray[i];
                            } else {
                                answer[i] = rhsvalue;
                            }
                        }
                    }
                }
                addColumn(answer, newColumnName);
            } else if (lhscolumnname < Aejk8zw.Count && Ae3xzj4x[lhscolumnname] == 3) {
                // Holds the chosen column's dates. Only add, subtract, max and min branches exist
                // for dates, so any other operation adds no column.
                DateTime?[] rhsarray = Ae6xj8wV[lhscolumnname];

                if (operation == CommandEngine.ColumnOperation.AeV0xwg) {
                    DateTime?[] answer = new DateTime?[Ae2xw3gb];

                    // The parsed number counts days, fractions included, so 1.5 moves each date
                    // forward by one day and twelve hours. A date-like text fails the double
                    // parse, becomes 0 and leaves dates unchanged.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (rhsarray[i] != null)
                            answer[i] = rhsarray[i]!.Value.AddDays(rhsvalue);
                    }
                    addColumn(answer, newColumnName);

                } else if (operation == CommandEngine.ColumnOperation.Aex4ggw) {
                    DateTime?[] answer = new DateTime?[Ae2xw3gb];

                    // Moves each date back by the same number of days by adding its negation.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (rhsarray[i] != null)
                            answer[i] = rhsarray[i]!.Value.AddDays(-rhsvalue);
                    }
                    addColumn(answer, newColumnName);

                } else if (operation == CommandEngine.ColumnOperation.Aek0xQv) // max
                  {
                    DateTime?[] answer = new DateTime?[Ae2xw3gb];

                    var minv = DateTime.MinValue;
                    // The text is parsed again, now as a date. On failure TryParse sets minv to
                    // DateTime.MinValue, which no present date is below, so present dates are
                    // copied unchanged.
                    bool isDateTime = DateTime.TryParse(rhsText, out minv);
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (rhsarray[i] != null) {
                            if (minv > rhsarray[i])
                                answer[i] = minv;
                            else
                                answer[i] = rhsarray[i];
                        } else if (isDateTime) {
                            // Unlike the numeric path, null dates are filled here with the parsed
                            // date; they stay null if the text did not parse.
                            answer[i] = minv; // nulls are set to the given value
                        }
                    }
                    addColumn(answer, newColumnName);
                } else if (operation == CommandEngine.ColumnOperation.AekX6qb) // min
                  {
                    DateTime?[] answer = new DateTime?[Ae2xw3gb];

                    var maxvalue = DateTime.MaxValue;
                    // If the parse fails, TryParse sets the value to DateTime.MinValue, not
                    // MaxValue, so it is reset to MaxValue. Present dates are then kept and null
                    // rows stay null.
                    bool isDateTime = DateTime.TryParse(rhsText, out maxvalue);
                    if (!isDateTime)
                        maxvalue = DateTime.MaxValue;

                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (rhsarray[i] != null) {
                            // A row later than the parsed date is replaced by that date; earlier
                            // or equal rows are kept.
                            if (maxvalue < rhsarray[i])
                                answer[i] = maxvalue;
                            else
                                answer[i] = rhsarray[i];
                        } else if (maxvalue < DateTime.MaxValue) {
                            // Reached only when the text parsed to a date other than
                            // DateTime.MaxValue itself.
                            answer[i] = maxvalue; // nulls are set to the given value
                        }
                    }
                    addColumn(answer, newColumnName);
                }
            }

            // Success and every skipped case both return null, so the return value alone does not
            // show whether a column was added.
            return null;
        }

        /// <summary>
        /// Works like AeQ5vWJ for numeric columns, but the scalar is a statistic of the same
        /// column. The statistic is chosen by comparing aggregate with the texts at aeCore.g[863]
        /// to [868], and a text matching none leaves it at 0. Date columns are not handled here.
        /// </summary>
        public string AevWJ(List<int> columns, string newColumnName, CommandEngine.ColumnOperation operation, string aggregate) {
            if (columns == null || columns.Count != 1)
                return aeCore.g[862];

            int lhscolumnname = columns[0];

            if (lhscolumnname < Aejk8zw.Count && Ae3xzj4x[lhscolumnname] == 2) {
                double?[] answer = new double?[Ae2xw3gb];

                double?[] lhsarray = AeQG4bZ(lhscolumnname);

                // operator is sum,max,min,avg,median etc...
                // rhsvalue[row] for a vector variable doesn't change for each row
                double rhsvalue = 0;

                // Sums the non-null rows; if every row is null the sum stays 0.
                if (aggregate == aeCore.g[863]) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            rhsvalue += lhsarray[i]!.Value;
                    }
                } else if (aggregate == aeCore.g[864]) {
                    // Starts at double.MinValue so that any present value replaces it. If all rows
                    // are null it stays there, but every output row is then null anyway, because
                    // each operation skips null rows.
                    rhsvalue = double.MinValue;
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null) {
                            if (rhsvalue < lhsarray[i]!.Value)
                                rhsvalue = lhsarray[i]!.Value;
                        }
                    }
                } else if (aggregate == aeCore.g[865]) {
                    // Mean of the non-null rows. num is a double, so cs / num is floating
                    // division, and with no values the mean stays 0 instead of dividing by zero.
                    double cs = 0;
                    double num = 0;
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null) {
                            cs += lhsarray[i]!.Value;
                            num++;
                        }
                    }
                    if (num > 0)
                        rhsvalue = cs / num;
                } else if (aggregate == aeCore.g[866]) {
                    // Median of the sorted non-null rows: [1, 3, 4, 9] uses index 1 and gives (3 +
                    // 4) / 2 = 3.5, and [2, 5, 7] uses index 1 and gives 5. An empty list leaves
                    // 0.
                    List<double> vals = new List<double>();
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null) {
                            double val = lhsarray[i]!.Value;
                            vals.Add(val);
                        }
                    }
                    vals.Sort();
                    if (vals.Count > 1) {
                        if (vals.Count % 2 == 0) {
                            int num1 = vals.Count / 2 - 1;
                            rhsvalue = (vals[num1] + vals[num1 + 1]) / 2;
                        } else {
                            int num1 = vals.Count / 2;
                            rhsvalue = vals[num1];
                        }
                    } else if (vals.Count == 1) {
                        rhsvalue = vals[0];
                    }
                } else if (aggregate == aeCore.g[867]) {
                    // Minimum, starting at double.MaxValue. That start value is kept when every
                    // row is null, which the min operation below checks for.
                    rhsvalue = double.MaxValue;
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null) {
                            if (rhsvalue > lhsarray[i]!.Value)
                                rhsvalue = lhsarray[i]!.Value;
                        }
                    }
                } else if (aggregate == aeCore.g[868]) {
                    // Counts present rows, e.g. 5 rows with 2 nulls give 3.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null) // counts non-null values only
                            rhsvalue++;
                    }
                }

                // These operations match the constant version row by row, with the statistic in
                // place of the parsed constant. For example, subtracting the mean from [2, 4, 6]
                // uses mean 4 and gives -2, 0, 2.
                if (operation == CommandEngine.ColumnOperation.AeV0xwg) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = lhsarray[i]!.Value + rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.Aex4ggw) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = lhsarray[i]!.Value - rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AeXQqV) {
                    // Statistic minus row, the same result as the constant version's negated row
                    // plus constant.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = rhsvalue - lhsarray[i]!.Value;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AeX2ggJ) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = lhsarray[i]!.Value * rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AeK0bjb) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null && rhsvalue != 0)
                            answer[i] = lhsarray[i]!.Value / rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AexbG7b) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null && lhsarray[i]!.Value != 0)
                            answer[i] = rhsvalue / lhsarray[i]!.Value;
                    }
                } else if (operation == CommandEngine.ColumnOperation.Ae4kbjW) {
                    // Relative deviation from the statistic: with mean 4, row 6 gives (6 - 4) / 4
                    // = 0.5. A statistic of 0, such as the sum of an all-null column, leaves all
                    // rows null.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null && rhsvalue != 0)
                            answer[i] = (lhsarray[i]!.Value - rhsvalue) / rhsvalue;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AeXbgW) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null && lhsarray[i]!.Value != 0)
                            answer[i] = (rhsvalue - lhsarray[i]!.Value) / lhsarray[i];
                    }
                } else if (operation == CommandEngine.ColumnOperation.Aek2xzg) {
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null)
                            answer[i] = (lhsarray[i]!.Value + rhsvalue) / 2;
                    }
                } else if (operation == CommandEngine.ColumnOperation.AekX6qb) {
                    if (rhsvalue < double.MaxValue) // if MAX then all possible values have been null, in which case ignore
                    {
                        for (int i = 0; i < Ae2xw3gb; i++) {
                            if (lhsarray[i] != null)
                                if (lhsarray[i]!.Value < rhsvalue)
                                    answer[i] = lhsarray[i];
                                else if (rhsvalue < double.MaxValue)
                                    answer[i] = rhsvalue;
                        }
                    }
                } else if (operation == CommandEngine.ColumnOperation.Aek0xQv) {
                    // Floors each row at the statistic. When the statistic is the column maximum,
                    // every present row ends up equal to that maximum.
                    for (int i = 0; i < Ae2xw3gb; i++) {
                        if (lhsarray[i] != null) {
                            if (lhsarray[i]!.Value > rhsvalue) {
                                answer[i] = lhsarray[i];
                            } else {
                                answer[i] = rhsvalue;
                            }
                        }
                    }
                }

                // Reached for any operation value on a numeric column, so an unmatched operation
                // adds a column of all nulls.
                addColumn(answer, newColumnName);
            }

            return null;
        }
    }
}
