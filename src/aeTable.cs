/*
 * Holds a table as columns keyed by a zero-based column index, with each column's values in the
 * dictionary for its type and a parallel name and type-code entry. It can be built from a
 * two-dimensional object array through one of two readers, or from the object arrays that
 * objects() and objectsWithExpressions() produce. Columns can be added at the end, inserted with
 * the later columns shifted up, or have their data replaced. The getters return stored columns or
 * convert them to strings, numbers, millions or dates. rowCount is the shared length that fallback
 * arrays are sized to, so it should be set before columns are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PririTia {
    public partial class aeTable {
        private const int DefaultLimit = 200;

        /// <summary>
        /// The typed dictionaries share one key space with columnNames and columnTypes: a column's
        /// index appears in columnNames and columnTypes, and in the data dictionary that matches
        /// its type code, if any.
        /// </summary>
        public Dictionary<int, string[]> stringColumns;
        public Dictionary<int, double?[]> numberColumns;
        public Dictionary<int, DateTime?[]> dateColumns;
        public Dictionary<int, string> expressionColumns;
        public Dictionary<int, string> columnNames;
        /// <summary>
        /// Type codes used here: 0 for an empty column with no data, 1 for string, 2 for number, 3
        /// for date and 10 for an expression column stored in expressionColumns.
        /// </summary>
        public Dictionary<int, int> columnTypes; 
        /// <summary>
        /// Common row count; getters size the null-filled arrays they return for missing columns to
        /// this value.
        /// </summary>
        public int rowCount;
        private readonly string resourceText = aeCore.g[851];

        /// <summary>
        /// Starts with empty dictionaries and zero rows.
        /// </summary>
        public aeTable() {
            Clear();
        }

        /// <summary>
        /// Clear runs first so the reader fills fresh dictionaries; hasHeader is passed through to
        /// AeqzbQ unchanged.
        /// </summary>
        public aeTable(object[,] data, bool hasHeader) {
            Clear();
            AeqzbQ(data, hasHeader);
        }

        /// <summary>
        /// Same as the two-argument constructor, except that useAlternateReader selects Aej5zv
        /// instead of AeqzbQ.
        /// </summary>
        public aeTable(object[,] data, bool hasHeader, bool useAlternateReader) {  
            Clear();
            if (useAlternateReader)
            {
                Aej5zv(data, hasHeader);
            }
            else
            {
                AeqzbQ(data, hasHeader);
            }
        }

        /// <summary>
        /// Returns the live dictionaries in the order the object constructor expects, so later
        /// changes to the table show up in the returned array; expressionColumns is left out, and a
        /// table rebuilt from this array has none.
        /// </summary>
        public object[] objects() {
            return new object[] { columnTypes, columnNames, stringColumns, numberColumns, dateColumns };
        }

        /// <summary>
        /// Six-element form of objects(); the extra last element lets the object constructor
        /// restore expression columns.
        /// </summary>
        public object[] objectsWithExpressions() {
            return new object[] { columnTypes, columnNames, stringColumns, numberColumns, dateColumns, expressionColumns };
        }

        /// <summary>
        /// Rebuilds a table from an array made by objects() or objectsWithExpressions(); anything
        /// else that is not object[], or an array of another length, leaves the table empty from
        /// Clear, and elements of the wrong type throw InvalidCastException on the casts.
        /// </summary>
        public aeTable(object o) {
            Clear();
            if (o.GetType() == typeof(object[])) {
                object[] parts = (object[])o;
                // Six parts carry expressionColumns as well; the stored dictionaries are used
                // directly rather than copied.
                if (parts.Length == 6) {
                    columnTypes = (Dictionary<int, int>)parts[0];
                    columnNames = (Dictionary<int, string>)parts[1];
                    stringColumns = (Dictionary<int, string[]>)parts[2];
                    numberColumns = (Dictionary<int, double?[]>)parts[3];
                    dateColumns = (Dictionary<int, DateTime?[]>)parts[4];
                    expressionColumns = (Dictionary<int, string>)parts[5];

                    // rowCount becomes the longest column over all three typed dictionaries; for
                    // example, string columns of length 3 and a number column of length 5 give
                    // rowCount 5.
                    rowCount = 0;
                    List<int> stringKeys = stringColumns.Keys.ToList();
                    foreach (int key in stringKeys) {
                        if (rowCount < stringColumns[key].Length) rowCount = stringColumns[key].Length;
                    }
                    List<int> numberKeys = numberColumns.Keys.ToList();
                    foreach (int key in numberKeys) {
                        if (rowCount < numberColumns[key].Length) rowCount = numberColumns[key].Length;
                    }
                    List<int> dateKeys = dateColumns.Keys.ToList();
                    foreach (int key in dateKeys) {
                        if (rowCount < dateColumns[key].Length) rowCount = dateColumns[key].Length;
                    }
                    // Shorter columns are padded to rowCount so every column has the same length;
                    // Array.Resize fills the new slots with null, so in the example above the
                    // string columns end with two nulls.
                    foreach (int key in stringKeys) if (rowCount > stringColumns[key].Length) {
                            string[] column = stringColumns[key];
                            Array.Resize(ref column, rowCount);
                            stringColumns[key] = column;
                        }
                    foreach (int key in numberKeys) if (rowCount > numberColumns[key].Length) {
                            double?[] column = numberColumns[key];
                            Array.Resize(ref column, rowCount);
                            numberColumns[key] = column;
                        }

                    foreach (int key in dateKeys) if (rowCount > dateColumns[key].Length) {
                            DateTime?[] column = dateColumns[key];
                            Array.Resize(ref column, rowCount);
                            dateColumns[key] = column;
                        }
                } else if (parts.Length == 5) {
                    columnTypes = (Dictionary<int, int>)parts[0];
                    columnNames = (Dictionary<int, string>)parts[1];
                    stringColumns = (Dictionary<int, string[]>)parts[2];
                    numberColumns = (Dictionary<int, double?[]>)parts[3];
                    dateColumns = (Dictionary<int, DateTime?[]>)parts[4];

                    rowCount = 0;
                    List<int> stringKeys = stringColumns.Keys.ToList();
                    foreach (int key in stringKeys) {
                        if (rowCount < stringColumns[key].Length) rowCount = stringColumns[key].Length;
                    }
                    List<int> numberKeys = numberColumns.Keys.ToList();
                    foreach (int key in numberKeys) {
                        if (rowCount < numberColumns[key].Length) rowCount = numberColumns[key].Length;
                    }
                    List<int> dateKeys = dateColumns.Keys.ToList();
                    foreach (int key in dateKeys) {
                        if (rowCount < dateColumns[key].Length) rowCount = dateColumns[key].Length;
                    }

                    foreach (int key in stringKeys) if (rowCount > stringColumns[key].Length) {
                            string[] column = stringColumns[key];
                            Array.Resize(ref column, rowCount);
                            stringColumns[key] = column;
                        }
                    foreach (int key in numberKeys) if (rowCount > numberColumns[key].Length) {
                            double?[] column = numberColumns[key];
                            Array.Resize(ref column, rowCount);
                            numberColumns[key] = column;
                        }
                    foreach (int key in dateKeys) if (rowCount > dateColumns[key].Length) {
                            DateTime?[] column = dateColumns[key];
                            Array.Resize(ref column, rowCount);
                            dateColumns[key] = column;
                        }
                }
            }
        }

        /// <summary>
        /// New dictionaries replace the old ones instead of emptying them, so arrays handed out
        /// earlier by objects() keep their data.
        /// </summary>
        public void Clear() {
            // Clears all columns
            stringColumns = new Dictionary<int, string[]>();
            numberColumns = new Dictionary<int, double?[]>();
            dateColumns = new Dictionary<int, DateTime?[]>();
            expressionColumns = new Dictionary<int, string>();
            columnNames = new Dictionary<int, string>();
            columnTypes = new Dictionary<int, int>();
            rowCount = 0;
        }

        /// <summary>
        /// Null stays null instead of throwing.
        /// </summary>
        private static string ToString(object o) {
            if (o == null) return null;
            else return o.ToString();
        }

        /// <summary>
        /// DateTime values pass through unchanged; anything else goes through its ToString text and
        /// the current culture's date parsing, and text that fails to parse gives null.
        /// </summary>
        private static DateTime? ToDate(object o) {
            if (o == null) return null;
            else if (o.GetType() == typeof(DateTime)) return (DateTime)o;
            else {
                bool parsed = DateTime.TryParse(o.ToString(), out DateTime value);
                if (parsed)
                    return value;
                else return null;
            }
        }

        /// <summary>
        /// Parses with the invariant culture and only the exact pattern given, so with format
        /// "yyyy-MM-dd" the text "2020/01/05" would fail and give null.
        /// </summary>
        private static DateTime? ToDate(string s, string format) {
            if (s == null) return null;
            else {
                bool parsed = DateTime.TryParseExact(s, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime value);
                if (parsed)
                    return value;
                else return null;
            }
        }

        /// <summary>
        /// double and decimal are converted directly; other types such as int go through ToString
        /// and the current culture's parse, so an int 5 becomes "5" and then 5.0, and unparseable
        /// text gives null.
        /// </summary>
        private static double? ToNumber(object o) {
            if (o == null) return null;
            else if (o.GetType() == typeof(double)) return (double)o;
            else if (o.GetType() == typeof(decimal)) return Convert.ToDouble(o);
            else {
                bool parsed = double.TryParse(o.ToString(), out double value);
                if (parsed)
                    return value;
                else return null;
            }
        }

        /// <summary>
        /// NumberStyles.Number with the invariant culture accepts ',' as a thousands separator and
        /// '.' as the decimal point, so "1,234.5" gives 1234.5 whatever the current culture is.
        /// </summary>
        private static double? ToNumberInvariant(object o) {
            #region large european numbers with compatible thousand character
            if (o == null) return null;
            else if (o.GetType() == typeof(double)) return (double)o;
            else if (o.GetType() == typeof(decimal)) return Convert.ToDouble(o);
            else {
                bool parsed = double.TryParse(o.ToString(), System.Globalization.NumberStyles.Number,
                    System.Globalization.CultureInfo.InvariantCulture, out double value);
                if (parsed)
                    return value;
                else return null;
            }
            #endregion
        }

        /// <summary>
        /// Current-culture parse of a string; null or unparseable text gives null.
        /// </summary>
        private static double? ToNumber(string s) {
            if (s == null) return null;
            else {
                bool parsed = double.TryParse(s, out double value);
                if (parsed)
                    return value;
                else return null;
            }
        }

        /// <summary>
        /// Invariant-culture version of ToNumber(string), with the same separator rules as
        /// ToNumberInvariant(object).
        /// </summary>
        private static double? ToNumberInvariant(string s) {
            #region large european numbers with compatible thousand character
            if (s == null) return null;
            else {
                bool parsed = double.TryParse(s, System.Globalization.NumberStyles.Number,
                    System.Globalization.CultureInfo.InvariantCulture, out double value);
                if (parsed)
                    return value;
                else return null;
            }
            #endregion
        }

        /// <summary>
        /// NumberStyles.Any with the caller's format also accepts currency symbols, parentheses,
        /// exponents and that format's group separators.
        /// </summary>
        private static double? ToNumber(string s, System.Globalization.NumberFormatInfo numberFormat) {
            if (s == null) return null;
            else {
                bool parsed = double.TryParse(s, System.Globalization.NumberStyles.Any, numberFormat, out double value);
                if (parsed)
                    return value;
                else return null;
            }
        }

        /// <summary>
        /// Null or empty text is never a number; otherwise the result is whether the parse
        /// succeeded under NumberStyles.Any and the given format.
        /// </summary>
        private static bool IsNumber(string s, System.Globalization.NumberFormatInfo numberFormat) {
            #region check if this expression is a number in large european format with thousands
            if (string.IsNullOrEmpty(s)) return false;
            else {
                // try to parse string
                bool parsed = double.TryParse(s, System.Globalization.NumberStyles.Any, numberFormat, out double value);
                // Text starting with '0' whose value is at least 1 is rejected, so "0123" gives
                // false while "0", "0.5" and "0,5" with a matching format still pass; a failed
                // parse leaves value at 0, so this test never overrides it.
                if (s[0] == '0' && value >= 1) return false;
                else return parsed;
            }
            #endregion
        }

        /// <summary>
        /// Returns the same codes that columnTypes uses for empty, string, number and date columns.
        /// </summary>
        private static int DetectType(object o) {
            #region 0 = type empty; 1 = string; 2 = double; 3 = datetime
            if (o == null) {
                return 0;
            }
            else {
                bool parsed = false;
                // The number test runs before the date test, so text that parses as both, such as
                // "12", is classed as a number; both parses use the current culture.
                parsed = double.TryParse(o.ToString(), out double number);
                if (parsed) return 2;
                else {
                    parsed = DateTime.TryParse(o.ToString(), out DateTime date);
                    if (parsed) return 3;
                    else return 1;
                }
            }
            #endregion
        }

        #region Adding Columns

        /// <summary>
        /// The new column always takes index columnNames.Count, which assumes the existing keys run
        /// 0 to Count-1; Dictionary.Add throws ArgumentException if that key is already taken, and
        /// Trim throws on a null name.
        /// </summary>
        public void addColumn(string[] values, string name) {
            int index = columnNames.Count;

            columnTypes.Add(index, 1);

            columnNames.Add(index, name.Trim());
            stringColumns.Add(index, values);

            // A column whose length differs from rowCount makes the method call Ae5yJQ.
            if (values.Length != rowCount)
                Ae5yJQ();
        }

        /// <summary>
        /// Number version of addColumn, stored under type code 2.
        /// </summary>
        public void addColumn(double?[] values, string name) {
            int index = columnNames.Count;

            columnTypes.Add(index, 2);

            columnNames.Add(index, name.Trim());
            numberColumns.Add(index, values);

            if (values.Length != rowCount)
                Ae5yJQ();
        }

        /// <summary>
        /// Date version of addColumn, stored under type code 3.
        /// </summary>
        public void addColumn(DateTime?[] values, string name) {
            int index = columnNames.Count;

            columnTypes.Add(index, 3);

            columnNames.Add(index, name.Trim());
            dateColumns.Add(index, values);

            if (values.Length != rowCount)
                Ae5yJQ();
        }

        /// <summary>
        /// Only the expression text is stored, under type code 10; no data array is created and
        /// rowCount is not checked.
        /// </summary>
        public void addExpressionColumn(string expression, string name) {
            int index = columnNames.Count;
            expressionColumns.Add(index, expression);
            columnTypes.Add(index, 10);
            columnNames.Add(index, name.Trim());
        }

        /// <summary>
        /// An empty column has a name and type 0 but no entry in any data dictionary, so the
        /// getters return fresh null-filled arrays for it.
        /// </summary>
        public void addEmptyColumn(string name) {
            int index = columnNames.Count;

            columnNames.Add(index, name.Trim());
            columnTypes.Add(index, 0);
        }
        #endregion

        #region Replacing Columns (keeping scheme)

        /// <summary>
        /// The name stays the same and only the data and type change; columnTypes[index] throws
        /// KeyNotFoundException for an index that was never added, and rowCount is not checked
        /// against values.Length.
        /// </summary>
        public void replaceColumn(int index, string[] values) {
            if (columnTypes[index] == 1) stringColumns.Remove(index);
            else if (columnTypes[index] == 2) numberColumns.Remove(index);
            else if (columnTypes[index] == 3) dateColumns.Remove(index);
            // Because the old entry was removed first, Add does not clash when the column already
            // held strings.
            stringColumns.Add(index, values); columnTypes[index] = 1;
        }

        /// <summary>
        /// Number version of replaceColumn: removes the old typed entry and stores values under
        /// type 2.
        /// </summary>
        public void replaceColumn(int index, double?[] values) {
            if (columnTypes[index] == 1) stringColumns.Remove(index);
            else if (columnTypes[index] == 2) numberColumns.Remove(index);
            else if (columnTypes[index] == 3) dateColumns.Remove(index);
            numberColumns.Add(index, values); columnTypes[index] = 2;
        }

        /// <summary>
        /// Date version of replaceColumn: removes the old typed entry and stores values under type
        /// 3.
        /// </summary>
        public void replaceColumn(int index, DateTime?[] values) {
            if (columnTypes[index] == 1) stringColumns.Remove(index);
            else if (columnTypes[index] == 2) numberColumns.Remove(index);
            else if (columnTypes[index] == 3) dateColumns.Remove(index);
            dateColumns.Add(index, values); columnTypes[index] = 3;
        }


        #endregion

        #region Index-based access
        /// <summary>
        /// Returns null for an unknown index instead of throwing.
        /// </summary>
        public string getColumnName(int index) {
            bool found = columnNames.TryGetValue(index, out string name);

            if (found) return name;
            else return null;
        }

        /// <summary>
        /// An unknown index returns 0, the same code as an empty column, so callers cannot tell the
        /// two apart from this value.
        /// </summary>
        public int getColumnType(int index) {
            // Check if index is within range
            bool found = columnTypes.TryGetValue(index, out int type);

            if (found) return type;
            else return 0;
        }

        /// <summary>
        /// Returns the stored array itself, so writes to it change the table; a missing column
        /// gives a new array of rowCount nulls that is not stored.
        /// </summary>
        public string[] getStringColumn(int index) {
            bool found = stringColumns.TryGetValue(index, out string[] column);

            if (found) {
                return column;
            } else {
                return new string[rowCount];
            }
        }

        /// <summary>
        /// Unlike the other "As" getters, an index missing from columnTypes gives a null-filled
        /// array instead of throwing.
        /// </summary>
        public string[] getColumnAsStrings(int index) {
            #region string representation of the column (whatever its internal type is)

            if (!columnTypes.ContainsKey(index)) return new string[rowCount];

            if (columnTypes[index] == 1) {
                bool found = stringColumns.TryGetValue(index, out string[] column);

                if (found) {
                    return column;
                } else {
                    return new string[rowCount];
                }
            } else {
                string[] result;
                if (columnTypes[index] == 2) {
                    double?[] numbers = numberColumns[index];
                    result = new string[numbers.Count()];

                    for (int row = 0; row < numbers.Count(); row++) {
                        if (numbers[row].HasValue) {
                            // Numbers are formatted with the current culture, so 3.5 becomes "3,5"
                            // under a culture that uses a decimal comma; null entries stay null.
                            result[row] = (numbers[row]).ToString();
                        }

                    }
                } else if (columnTypes[index] == 3) {
                    DateTime?[] dates = dateColumns[index];
                    result = new string[dates.Count()];

                    for (int row = 0; row < dates.Count(); row++) {
                        if (dates[row].HasValue) {
                            // Dates are written as year-month-day only, so any time of day is
                            // dropped.
                            result[row] = ((DateTime)dates[row]).ToString("yyyy-MM-dd");
                        }
                    }
                } else {
                    // Empty and expression columns come back as rowCount nulls.
                    result = new string[rowCount];
                }
                return result;
            }
            #endregion
        }

        /// <summary>
        /// Stored array returned by reference; a missing column gives rowCount nulls.
        /// </summary>
        public double?[] getNumberColumn(int index) {
            bool found = numberColumns.TryGetValue(index, out double?[] column);

            if (found) return column;

            else return new double?[rowCount];
        }

        /// <summary>
        /// columnTypes[index] throws KeyNotFoundException for an unknown index; string and date
        /// columns are converted into a new array, while number columns come back as the stored
        /// array.
        /// </summary>
        public double?[] getColumnAsNumbers(int index) {
            #region Double representation of the column (whatever its internal type is)
            double?[] result;
            if (columnTypes[index] == 1) {
                string[] texts = stringColumns[index];
                int count = texts.Length;
                result = new double?[count];
                for (int row = 0; row < count; row++) {
                    string s = texts[row];
                    if (s != null) {
                        bool parsed = double.TryParse(s, out double number);
                        if (parsed) result[row] = number;
                        else {
                            // When the culture-aware parse fails, only the digits, a decimal
                            // separator between digits and a leading minus sign are kept, so
                            // "12.5 kg" becomes 12.5 and "(5)" becomes 5; a string with no digits
                            // stays null.
                            s = ColumnTable.NumberText(s, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
                            parsed = double.TryParse(s, out number);
                            if (parsed) result[row] = number;
                        }
                    }
                }
            } else if (columnTypes[index] == 2) {
                bool found = numberColumns.TryGetValue(index, out double?[] column);
                if (found) return column; // returns a reference
                return new double?[0];
            }

            else if (columnTypes[index] == 3) {
                // Dates become OLE Automation values: whole days from that epoch plus the fraction
                // of the day, so a time of noon adds 0.5.
                DateTime?[] dates = dateColumns[index];
                int count = dates.Length;
                result = new double?[count];
                for (int row = 0; row < count; row++) {
                    DateTime? s = dates[row];
                    if (s.HasValue) result[row] = ((DateTime)s).ToOADate();
                }
            } else result = new double?[rowCount];

            return result; // new object
            #endregion
        }

        /// <summary>
        /// Same as getColumnAsNumbers, but string cells are parsed with NumberStyles.Any and the
        /// invariant culture, so "1,234.5" gives 1234.5 regardless of the current culture.
        /// </summary>
        public double?[] getColumnAsNumbersInvariant(int index) {
            #region double representation of the column (whatever its internal type is)
            double?[] result;
            if (columnTypes[index] == 1) {
                string[] texts = stringColumns[index];
                int count = texts.Length;
                result = new double?[count];
                for (int row = 0; row < count; row++) {
                    string s = texts[row];
                    if (s != null) {
                        bool parsed = double.TryParse(s, System.Globalization.NumberStyles.Any,
                            System.Globalization.CultureInfo.InvariantCulture, out double number);
                        if (parsed) result[row] = number;
                        else {
                            // Same fallback as the culture-aware version, with the invariant
                            // decimal point, so "12.5kg" becomes 12.5.
                            s = ColumnTable.NumberText(s, '.');
                            parsed = double.TryParse(s, System.Globalization.NumberStyles.Any,
                                System.Globalization.CultureInfo.InvariantCulture, out number);
                            if (parsed) result[row] = number;
                        }
                    }
                }
            } else if (columnTypes[index] == 2) {
                bool found = numberColumns.TryGetValue(index, out double?[] column);
                if (found) return column; // returns a reference
                return new double?[0];
            }

            else if (columnTypes[index] == 3) {
                DateTime?[] dates = dateColumns[index];
                int count = dates.Length;
                result = new double?[count];
                for (int row = 0; row < count; row++) {
                    DateTime? s = dates[row];
                    if (s.HasValue) result[row] = ((DateTime)s).ToOADate();
                }
            } else result = new double?[rowCount];

            return result; // new object
            #endregion
        }

        /// <summary>
        /// Like getColumnAsNumbers, but string and number values are divided by one million, so
        /// "2500000" gives 2.5; date columns give OLE Automation values without that division.
        /// </summary>
        public double?[] getColumnAsMillions(int index) {
            #region double representation of the column (whatever its internal type is)
            double?[] result;
            if (columnTypes[index] == 1) {
                string[] texts = stringColumns[index];
                int count = texts.Length;
                result = new double?[count];
                for (int row = 0; row < count; row++) {
                    string s = texts[row];
                    if (s != null) {
                        bool parsed = double.TryParse(s, out double number);
                        if (parsed) result[row] = number / 1e6;
                        else {
                            // The same fallback runs before scaling.
                            s = ColumnTable.NumberText(s, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
                            parsed = double.TryParse(s, out number);
                            if (parsed) result[row] = number / 1e6;
                        }
                    }
                }
            } else if (columnTypes[index] == 2) {
                bool found = numberColumns.TryGetValue(index, out double?[] column);
                if (found) {
                    // The scaled values go into a new array, so the stored column keeps its
                    // original values.
                    result = new double?[column.Length];
                    // Dividing a null double? gives null, so missing values stay missing.
                    for (int count = column.Length, row = 0; row < count; row++) result[row] = column[row] / 1e6;
                    return result;
                }
                // A number-typed index with no stored array falls back to rowCount nulls here.
                return new double?[rowCount];
            } else if (columnTypes[index] == 3) {
                DateTime?[] dates = dateColumns[index];
                int count = dates.Length;
                result = new double?[count];
                for (int row = 0; row < count; row++) {
                    DateTime? s = dates[row];
                    if (s.HasValue) result[row] = ((DateTime)s).ToOADate();
                }
            } else result = new double?[rowCount];

            return result; // new object
            #endregion
        }

        /// <summary>
        /// Stored array returned by reference; a missing column gives rowCount nulls.
        /// </summary>
        public DateTime?[] getDateColumn(int index) {
            bool found = dateColumns.TryGetValue(index, out DateTime?[] column);

            if (found) return column;

            else return new DateTime?[rowCount];
        }

        /// <summary>
        /// columnTypes[index] throws KeyNotFoundException for an unknown index; empty strings are
        /// skipped like nulls.
        /// </summary>
        public DateTime?[] getColumnAsDates(int index) {
            #region DateTime representation of the column (whatever its internal type is)
            DateTime?[] result;
            if (columnTypes[index] == 1) {
                string[] texts = stringColumns[index];
                int count = texts.Length;
                result = new DateTime?[count];
                for (int row = 0; row < count; row++) {
                    string s = texts[row];
                    if (!string.IsNullOrEmpty(s)) {
                        DateTime parsedDate = DateTime.MinValue;
                        bool parsed = DateTime.TryParse(s, out parsedDate);
                        if (parsed) {
                            // The parsed value is marked Local without shifting its clock time, so
                            // "10:00" stays 10:00.
                            DateTime localDate = DateTime.SpecifyKind(parsedDate, DateTimeKind.Local);
                            result[row] = localDate;
                        }
                    }
                }
            } else if (columnTypes[index] == 2) {
                double?[] numbers = numberColumns[index];
                int count = numbers.Length;
                result = new DateTime?[count];
                for (int row = 0; row < count; row++) {
                    double? s = numbers[row];
                    // Numbers are read as OLE Automation dates, the inverse of the ToOADate
                    // conversions above; FromOADate throws ArgumentException for values outside
                    // its supported range.
                    if (s.HasValue) result[row] = DateTime.FromOADate((double)s);
                }
            } else if (columnTypes[index] == 3) {
                bool found = dateColumns.TryGetValue(index, out DateTime?[] column);

                // Date columns come back as the stored array by reference.
                if (found) return column;

                else return new DateTime?[rowCount];
            } else result = new DateTime?[rowCount];

            return result; // new object
            #endregion
        }


        #endregion

        #region Insertion

        /// <summary>
        /// Inserts a string column at index by moving every column from index upward one key
        /// higher; the name is stored as given, without the Trim that addColumn applies, and
        /// rowCount is not checked.
        /// </summary>
        public void insertColumn(int index, string[] values, string name) {
            int columnCount = columnNames.Count;
            // The loop walks from the last column down so each move targets a key that is already
            // free; with three columns and index 1 it moves 2 to 3, then 1 to 2, then fills 1, and
            // with index equal to the count nothing moves and the column is appended.
            for (int col = columnCount; col > index; col--) {
                #region moving columns so new column can be inserted
                if (columnTypes[col - 1] == 1) {
                    stringColumns.Add(col, stringColumns[col - 1]);
                    stringColumns.Remove(col - 1);
                    columnNames.Add(col, columnNames[col - 1]);
                    columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 1);
                } else if (columnTypes[col - 1] == 2) {
                    numberColumns.Add(col, numberColumns[col - 1]);
                    numberColumns.Remove(col - 1);
                    columnNames.Add(col, columnNames[col - 1]);
                    columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 2);
                } else if (columnTypes[col - 1] == 3) {
                    dateColumns.Add(col, dateColumns[col - 1]);
                    dateColumns.Remove(col - 1);
                    columnNames.Add(col, columnNames[col - 1]);
                    columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 3);
                } else if (columnTypes[col - 1] == 10) {
                    expressionColumns.Add(col, expressionColumns[col - 1]);
                    expressionColumns.Remove(col - 1);
                    columnNames.Add(col, columnNames[col - 1]);
                    columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 10);
                } else {
                    columnNames.Add(col, columnNames[col - 1]); columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 0);
                }
                #endregion
            }
            // Each move above needs keys 0 to Count-1 to exist in columnTypes, otherwise the
            // lookup throws KeyNotFoundException before anything is stored here.
            stringColumns.Add(index, values); columnNames.Add(index, name); columnTypes.Add(index, 1);
        }

        /// <summary>
        /// Number version of insertColumn; the shifting works the same way and the new column gets
        /// type 2.
        /// </summary>
        public void insertColumn(int index, System.Nullable<double>[] values, string name) {
            int columnCount = columnNames.Count;
            for (int col = columnCount; col > index; col--) {
                #region moving columns so new column can be inserted
                if (columnTypes[col - 1] == 1) {
                    stringColumns.Add(col, stringColumns[col - 1]);
                    stringColumns.Remove(col - 1);
                    columnNames.Add(col, columnNames[col - 1]);
                    columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 1);
                } else if (columnTypes[col - 1] == 2) {
                    numberColumns.Add(col, numberColumns[col - 1]);
                    numberColumns.Remove(col - 1);
                    columnNames.Add(col, columnNames[col - 1]);
                    columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 2);
                } else if (columnTypes[col - 1] == 3) {
                    dateColumns.Add(col, dateColumns[col - 1]);
                    dateColumns.Remove(col - 1);
                    columnNames.Add(col, columnNames[col - 1]);
                    columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 3);
                } else if (columnTypes[col - 1] == 10) {
                    expressionColumns.Add(col, expressionColumns[col - 1]);
                    expressionColumns.Remove(col - 1);
                    columnNames.Add(col, columnNames[col - 1]);
                    columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 10);
                } else {
                    columnNames.Add(col, columnNames[col - 1]); columnNames.Remove(col - 1);
                    columnTypes.Remove(col - 1); columnTypes.Add(col, 0);
                }
                #endregion
            }
            // Stores the number column at the freed index; the name is not trimmed and rowCount is
            // not checked.
            numberColumns.Add(index, values); columnNames.Add(index, name); columnTypes.Add(index, 2);
        }

        #endregion


    }
}
