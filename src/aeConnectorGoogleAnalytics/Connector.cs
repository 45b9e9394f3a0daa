/*
 * Static helpers on the partial Connector class turn loosely typed parameter values into strings,
 * dates, doubles, integers and lists, convert spreadsheet-style column letters to and from
 * numbers, and pull single values out of JSON text. The dictionary overloads read entries with
 * GetString under keys taken from aeCore.g and pass the plain strings to matching string
 * overloads, so both call styles follow one set of rules. RelativeStartDate and RelativeEndDate
 * choose an explicit date, a relative keyword resolved against today, or a fallback.
 * RelativeCalculation then derives the missing side of a range from a period count and unit. None
 * of the methods depend on shared state or on call order.
 */
using PririTia.aeConnectorGoogleAnalytics;
using PririTia;
using System.Collections.Generic;
using System;
using System.Linq;

namespace PririTia.aeConnectorGoogleAnalytics
{
    partial class Connector
    {
        /// <summary>
        /// Static Connector reference that starts out null; none of the helpers here read or write
        /// it.
        /// </summary>
        internal static Connector Instance = null;

        /// <summary>
        /// "ToString" returns null if variable is null
        /// </summary>
        internal static string ToString(object o)
        {
            // Non-null values use their own ToString, so numbers and dates come out in that type's
            // default formatting.
            if (o == null)
                return null;
            else
                return o.ToString();
        }

        /// <summary>
        /// Converts into a date
        /// </summary>
        internal static DateTime? ToDate(object o)
        {
            // Null maps to null rather than DateTime.MinValue, so callers can tell "no value" from
            // a real date.
            if (o == null)
            {
                return null;
            }
            else if (o.GetType() == typeof(DateTime))
            {
                // Only an exact DateTime is unboxed directly; every other type, strings included,
                // goes through text parsing below.
                return (DateTime?)o;
            }
            else
            {
                DateTime result;
                // TryParse uses the current culture, so text such as "03/04" can read as different
                // days on differently configured machines; unparsable text yields null instead of
                // throwing.
                bool success = DateTime.TryParse(o.ToString(), out result);
                if (success)
                    return result;
                else
                    return null;
            }
        }

        /// <summary>
        /// Converts into a date
        /// </summary>
        internal static DateTime? ToDate(string s, string format)
        {
            // Unlike the object overload, this one requires the text to match the given format
            // exactly under the invariant culture; any mismatch returns null.
            if (s == null)
            {
                return null;
            }
            else
            {
                DateTime result;
                bool success = DateTime.TryParseExact(s, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result);
                if (success)
                    return result;
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Converts into a double
        /// </summary>
        internal static double? ToDouble(object o)
        {
            // Same null rule as ToDate: null in, null out.
            if (o == null)
            {
                return null;
            }
            else if (o.GetType() == typeof(double))
            {
                // A boxed double is returned as is; other types such as int or float are turned
                // into text and parsed below, which follows the current culture's decimal
                // separator.
                return (double?)o;
            }
            else if (o.GetType() == typeof(decimal))
            {
                // A decimal is converted numerically, so its value does not pass through
                // culture-dependent text.
                return Convert.ToDouble(o);
            }
            else
            {
                double result;
                // Parsing uses the current culture, so "1,5" and "1.5" may read differently
                // depending on the machine; failures give null.
                bool success = double.TryParse(o.ToString(), out result);
                if (success)
                    return result;
                else
                    return null;
            }
        }

        /// <summary>
        /// Converts into a double
        /// </summary>
        internal static double? ToDouble(string s)
        {
            if (s == null)
            {
                return null;
            }
            else
            {
                double result;
                // A plain string follows the same rule: null or unparsable text yields null,
                // parsed with the current culture.
                bool success = double.TryParse(s, out result);
                if (success)
                    return result;
                else
                    return null;
            }
        }

        /// <summary>
        /// Converts into a double
        /// </summary>
        internal static double? ToDouble(string s, System.Globalization.NumberFormatInfo numberFormat)
        {
            if (s == null)
            {
                return null;
            }
            else
            {
                double result;
                // NumberStyles.Any accepts signs, thousands separators, currency symbols,
                // parentheses and exponents as defined by the supplied format, so "(1,234.5)"
                // parses as -1234.5 under an invariant-style format.
                bool success = double.TryParse(s, System.Globalization.NumberStyles.Any, numberFormat, out result);
                if (success)
                    return result;
                else
                    return null;
            }
        }

        /// <summary>
        /// Convert column ids ("A", "B", "C"..."AA"...)  into indicies (0, 1, 2, ..., 26...)
        /// </summary>
        internal static int ColumnNameToIndex(string column)
        {
            // Shifts the 1-based result down by one, so "A" gives 0 and "AB" gives 27; text longer
            // than three characters gives -1 because the helper returns 0 for it.
            return ColumnLetterToInt(column) - 1;
        }

        /// <summary>
        /// Converts an excel column letter into a column integer (A -> 1, B -> 2, N -> 13, etc.)
        /// </summary>
        internal static int ColumnLetterToInt(string column)
        {
            // Reads the letters as a base-26 number whose digits run from 1 to 26 rather than 0 to
            // 25.
            int total = 0;

            string upper = column.ToUpper();

            // More than three letters is rejected with 0, which keeps the sum within the
            // three-letter range, at most 26 + 26·26 + 26·26·26 = 18278 for "ZZZ".
            if (column.Length > 3)
                return 0;

            // Walks from the rightmost letter: for "AB", B adds 2 × 26^0 = 2 and A adds 1 × 26^1 =
            // 26, giving 28.
            for (int i = upper.Length - 1; i >= 0; i--)
            {
                char letter = upper[i];
                // Subtracting 64 maps uppercase 'A' (code 65) to 1 through 'Z' (code 90) to 26;
                // the text is upper-cased first, so "ab" gives the same result as "AB".
                int value = (int)letter - 64;
                total += value * (int)Math.Pow(26, (upper.Length - (i + 1)));
            }

            return total;
        }

        /// <summary>
        /// Convert 0-based index to Excel column reference (0, 1, 2, 3, 25, 26, ...) into (A, B, C, D, Z, AA, ...)
        /// </summary>
        internal static string IndexToLetters(int index)
        {
            // Adds one because ColumnLetter is 1-based: index 0 becomes "A" and 26 becomes "AA".
            return ColumnLetter(index + 1);
        }

        /// <summary>
        /// Convert column number (1, 2, 3, ..., 26, 27, ... etc.) into A, B, C, ... Z, AA, etc.
        /// </summary>
        internal static string ColumnLetter(int columnNumber)
        {
            // Letters are prepended, so the text is built right to left; zero or a negative number
            // skips the loop and returns an empty string.
            string text = string.Empty;

            // Working in decimal keeps the division exact, since n - (b + 1) is always a multiple
            // of 26.
            decimal n = (decimal)columnNumber;
            while (n > 0)
            {
                // The n - 1 step removes the zero digit. For 28: b = 27 % 26 = 1 gives 'B', then n
                // = (28 - 2) / 26 = 1; next b = 0 gives 'A', so the result is "AB".
                decimal b = (n - 1) % 26;
                text = ((char)(b + 65)).ToString() + text;
                n = (n - (b + 1)) / 26;
            }

            return text;
        }

        /// <summary>
        /// Checks whether a string is a number
        /// </summary>
        internal static bool StringIsNumber(string s, System.Globalization.NumberFormatInfo numberFormat)
        {
            // Null or empty text is never a number, which also guards the s[0] lookup below.
            if (string.IsNullOrEmpty(s))
                return false;

            double result;
            // result holds 0 when parsing fails. A first character '0' together with a value of 1
            // or more, as in "0123", is reported as not a number, while "0.5" and "0" still pass.
            bool isNumber = double.TryParse(s, System.Globalization.NumberStyles.Any, numberFormat, out result);

            // Check for leading zeroes
            if (s[0] == '0' && result >= 1)
                return false;

            return isNumber;
        }

        /// <summary>
        /// Calculates the relative start date from a list of possibly parameters. Returns an empty string if no options succeed.
        /// </summary>
        internal static string RelativeStartDate(Dictionary<string, object> parameters, string dateFormat)
        {
            // The explicit start under aeCore.g[789] and the relative keyword under aeCore.g[790]
            // are read without a date format, so a DateTime stored there becomes its
            // culture-dependent ToString text.
            string startDate = GetString(parameters, aeCore.g[789]);
            string relativeStart = GetString(parameters, aeCore.g[790]);
            // The fallback is looked up under aeCore.g[791] first and under aeCore.g[792] only if
            // that yields nothing; DateTime values here are formatted with dateFormat.
            string defaultStart = GetString(parameters, aeCore.g[791], dateFormat);
            if (string.IsNullOrEmpty(defaultStart))
                defaultStart = GetString(parameters, aeCore.g[792], dateFormat);
            // Delegating to the string overload means both call styles share one set of selection
            // rules.
            return RelativeStartDate(startDate, relativeStart, defaultStart, dateFormat);            
        }

        /// <summary>
        /// Calculates the relative start date. Returns an empty string if no options succeed.
        /// </summary>
        internal static string RelativeStartDate(string startDate, string relativeStart, string defaultStart, string dateFormat)
        {
            // Precedence is explicit date, then relative keyword, then fallback; an explicit date
            // is returned untouched and is not checked against dateFormat.
            if (!string.IsNullOrEmpty(startDate))
            {
                return startDate;
            }
            else
            {
                // A non-empty keyword that matches none of the branches falls through to the empty
                // string and never reaches the fallback, because the fallback sits in the else
                // branch.
                if (!string.IsNullOrEmpty(relativeStart))
                {
                    // Every keyword is resolved against the local date at midnight, so results
                    // change only when the calendar day changes.
                    DateTime today = DateTime.Today;

                    // The first two keywords, aeCore.g[350] and [351], need an exact ordinal match
                    // and give today and yesterday.
                    if (relativeStart.Equals(aeCore.g[350], StringComparison.Ordinal))
                        return today.ToString(dateFormat);
                    else if (relativeStart.Equals(aeCore.g[351], StringComparison.Ordinal))
                        return today.AddDays(-1).ToString(dateFormat);
                    else if (relativeStart.Equals(aeCore.g[352], StringComparison.Ordinal))
                    {
                        // DayOfWeek counts Sunday as 0, so this goes back to the Sunday that opens
                        // the current week; on a Sunday it returns today.
                        int offset = (0 - (int)today.DayOfWeek);
                        return today.AddDays(offset).ToString(dateFormat);
                    }
                    else if (relativeStart.Equals(aeCore.g[353], StringComparison.Ordinal))
                    {
                        // Monday-based week start: 1 - day lands on Monday, but on a Sunday that
                        // would be tomorrow, so 7 is taken off to reach the Monday six days back.
                        // A Wednesday (3) gives -2.
                        int offset = (1 - (int)today.DayOfWeek);
                        if (offset > 0)
                            offset -= 7;
                        return today.AddDays(offset).ToString(dateFormat);
                    }
                    else if (relativeStart.StartsWith(aeCore.g[354], StringComparison.Ordinal))
                    {
                        // Keywords from here through aeCore.g[356] match by prefix, so any value
                        // starting with that text selects the branch, and because branches are
                        // tried in order, earlier ones win. This branch returns the 1st of the
                        // current month.
                        int offset = (1 - today.Day);
                        return today.AddDays(offset).ToString(dateFormat);
                    }
                    else if (relativeStart.StartsWith(aeCore.g[355], StringComparison.Ordinal))
                    {
                        // Calendar quarters start in months 1, 4, 7 and 10; in month 5, for
                        // example, this returns the first day of month 4 this year.
                        int month = today.Month;
                        if (month < 4)
                        {
                            return new DateTime(today.Year, 1, 1).ToString(dateFormat);
                        }
                        else if (month < 7)
                        {
                            return new DateTime(today.Year, 4, 1).ToString(dateFormat);
                        }
                        else if (month < 10)
                        {
                            return new DateTime(today.Year, 7, 1).ToString(dateFormat);
                        }
                        else
                        {
                            return new DateTime(today.Year, 10, 1).ToString(dateFormat);
                        }
                    }
                    else if (relativeStart.StartsWith(aeCore.g[356], StringComparison.Ordinal))
                    {
                        // Start of the current calendar year.
                        return new DateTime(today.Year, 1, 1).ToString(dateFormat);
                    }
                    else if (relativeStart.Equals(aeCore.g[357], StringComparison.Ordinal))
                    {
                        // Sunday that opens the previous Sunday-based week: seven days before the
                        // current week's Sunday.
                        int offset = (0 - (int)today.DayOfWeek);
                        return today.AddDays(offset-7).ToString(dateFormat);
                    }
                    else if (relativeStart.Equals(aeCore.g[358], StringComparison.Ordinal))
                    {
                        // Same Monday rule as above, moved one week earlier; on a Sunday this
                        // reaches 13 days back.
                        int offset = (1 - (int)today.DayOfWeek);
                        if (offset > 0)
                            offset -= 7;
                        return today.AddDays(offset-7).ToString(dateFormat);
                    }
                    else if (relativeStart.Equals(aeCore.g[359], StringComparison.Ordinal))
                    {
                        // Moving to day 1 before going back one month avoids month-length
                        // problems, because day 1 always exists in the prior month.
                        int offset = (1 - today.Day);
                        return today.AddDays(offset).AddMonths(-1).ToString(dateFormat);
                    }
                    else if (relativeStart.StartsWith(aeCore.g[360], StringComparison.Ordinal))
                    {
                        // Start of the previous quarter; in months 1 to 3 this crosses into the
                        // prior year and returns the first day of month 10 there.
                        int month = today.Month;
                        if (month < 4)
                        {
                            return new DateTime(today.Year-1, 10, 1).ToString(dateFormat);
                        }
                        else if (month < 7)
                        {
                            return new DateTime(today.Year, 1, 1).ToString(dateFormat);
                        }
                        else if (month < 10)
                        {
                            return new DateTime(today.Year, 4, 1).ToString(dateFormat);
                        }
                        else
                        {
                            return new DateTime(today.Year, 7, 1).ToString(dateFormat);
                        }
                    }
                    else if (relativeStart.StartsWith(aeCore.g[361], StringComparison.Ordinal))
                    {
                        // First day of the previous calendar year.
                        return new DateTime(today.Year-1, 1, 1).ToString(dateFormat);
                    }
                    
                }
                else if (!string.IsNullOrEmpty(defaultStart))
                {
                    // The fallback is used only when both the explicit date and the keyword are
                    // empty.
                    return defaultStart;
                }

                // An empty string signals that no option produced a start date.
                return string.Empty;
            }
        }

        /// <summary>
        /// Calculates the relative end date from a list of possibly parameters. Returns an empty string if no options succeed.
        /// </summary>
        internal static string RelativeEndDate(Dictionary<string, object> parameters, string dateFormat)
        {
            // Mirrors RelativeStartDate, with keys aeCore.g[794] and [795] for the explicit and
            // relative values, and [796] then [797] for the formatted fallback.
            string startDate = GetString(parameters, aeCore.g[794]);
            string relativeStart = GetString(parameters, aeCore.g[795]);
            string defaultStart = GetString(parameters, aeCore.g[796], dateFormat);
            if (string.IsNullOrEmpty(defaultStart))
                defaultStart = GetString(parameters, aeCore.g[797], dateFormat);
            return RelativeEndDate(startDate, relativeStart, defaultStart, dateFormat);
        }

        /// <summary>
        /// Calculates the relative end date. Returns an empty string if no options succeed.
        /// </summary>
        internal static string RelativeEndDate(string endDate, string relativeEnd, string defaultEnd, string dateFormat)
        {
            // Same precedence as the start overload. The keyword strings at aeCore.g[350] to [361]
            // are shared with it, so one keyword yields the start from one method and the end from
            // the other.
            if (!string.IsNullOrEmpty(endDate))
            {
                return endDate;
            }
            else
            {
                if (!string.IsNullOrEmpty(relativeEnd))
                {
                    DateTime today = DateTime.Today;

                    if (relativeEnd.Equals(aeCore.g[350], StringComparison.Ordinal))
                        return today.ToString(dateFormat);
                    else if (relativeEnd.Equals(aeCore.g[351], StringComparison.Ordinal))
                        return today.AddDays(-1).ToString(dateFormat);
                    else if (relativeEnd.Equals(aeCore.g[352], StringComparison.Ordinal))
                    {
                        // Saturday that closes the current Sunday-based week: on a Wednesday (3)
                        // the offset is 3, and on a Saturday it is 0, giving today.
                        int offset = 6 - (int)today.DayOfWeek;
                        if (offset < 0)
                            offset += 7;
                        return today.AddDays(offset).ToString(dateFormat);
                    }
                    else if (relativeEnd.Equals(aeCore.g[353], StringComparison.Ordinal))
                    {
                        // Sunday that closes the current Monday-based week; on a Sunday the offset
                        // stays 0 and today is returned, otherwise the result is up to six days
                        // ahead.
                        int offset = 0 - (int)today.DayOfWeek;
                        if (offset < 0)
                            offset += 7;
                        return today.AddDays(offset).ToString(dateFormat);
                    }
                    else if (relativeEnd.StartsWith(aeCore.g[354], StringComparison.Ordinal))
                    {
                        // Last day of the current month: the first of the month, plus one month,
                        // minus one day, which handles months of 28 to 31 days alike.
                        return new DateTime(today.Year, today.Month, 1).AddMonths(1).AddDays(-1).ToString(dateFormat);
                    }
                    else if (relativeEnd.StartsWith(aeCore.g[355], StringComparison.Ordinal))
                    {
                        // Quarter ends are fixed as the last days of months 3, 6, 9 and 12.
                        int month = today.Month;
                        if (month < 4)
                        {
                            return new DateTime(today.Year, 3, 31).ToString(dateFormat);
                        }
                        else if (month < 7)
                        {
                            return new DateTime(today.Year, 6, 30).ToString(dateFormat);
                        }
                        else if (month < 10)
                        {
                            return new DateTime(today.Year, 9, 30).ToString(dateFormat);
                        }
                        else
                        {
                            return new DateTime(today.Year, 12, 31).ToString(dateFormat);
                        }
                    }
                    else if (relativeEnd.StartsWith(aeCore.g[356], StringComparison.Ordinal))
                    {
                        // Last day of the current year.
                        return new DateTime(today.Year, 12, 31).ToString(dateFormat);
                    }
                    else if (relativeEnd.Equals(aeCore.g[357], StringComparison.Ordinal))
                    {
                        // Saturday that closes the previous Sunday-based week: the method steps
                        // back DayOfWeek + 1 days, so a Wednesday goes back 4 and a Sunday goes
                        // back 1.
                        int offset = (int)today.DayOfWeek - 0;
                        offset += 1;
                        return today.AddDays(-offset).ToString(dateFormat);
                    }
                    else if (relativeEnd.Equals(aeCore.g[358], StringComparison.Ordinal))
                    {
                        // This steps back to the Sunday that ends the previous Monday-start week.
                        // On a Sunday the offset becomes 7, so the Sunday a week ago is returned.
                        int offset = (int)today.DayOfWeek - 0;
                        if (offset == 0)
                            offset = 7;
                        return today.AddDays(-offset).ToString(dateFormat);
                    }
                    else if (relativeEnd.Equals(aeCore.g[359], StringComparison.Ordinal))
                    {
                        // The day before the first of the current month is the last day of the
                        // previous month.
                        return new DateTime(today.Year, today.Month, 1).AddDays(-1).ToString(dateFormat);
                    }
                    else if (relativeEnd.StartsWith(aeCore.g[360], StringComparison.Ordinal))
                    {
                        // End of the previous quarter; months 1 to 3 return the last day of the
                        // prior year.
                        int month = today.Month;
                        if (month < 4)
                        {
                            return new DateTime(today.Year-1, 12, 31).ToString(dateFormat);
                        }
                        else if (month < 7)
                        {
                            return new DateTime(today.Year, 3, 31).ToString(dateFormat);
                        }
                        else if (month < 10)
                        {
                            return new DateTime(today.Year, 6, 30).ToString(dateFormat);
                        }
                        else
                        {
                            return new DateTime(today.Year, 9, 30).ToString(dateFormat);
                        }
                    }
                    else if (relativeEnd.StartsWith(aeCore.g[361], StringComparison.Ordinal))
                    {
                        // Last day of the previous calendar year.
                        return new DateTime(today.Year -1, 12,31).ToString(dateFormat);
                    }
                }
                else if (!string.IsNullOrEmpty(defaultEnd))
                {
                    return defaultEnd;
                }

                // As with the start date, an unmatched keyword yields the empty string rather than
                // the fallback.
                return string.Empty;
            }
        }

        /// <summary>
        /// Takes date parameter info from a dictionary and calculates the start and end date.
        /// </summary>
        internal static void RelativeCalculation(Dictionary<string, object> parameters, ref string startDate, ref string endDate, string dateFormat)
        {
            // The count is read under aeCore.g[650] and the unit under aeCore.g[801]; missing keys
            // become empty strings, which fail the count parse and leave both dates unchanged.
            string periodCount = GetString(parameters, aeCore.g[650]);
            string periodUnit = GetString(parameters, aeCore.g[801]);
            RelativeCalculation(periodCount, periodUnit, ref startDate, ref endDate, dateFormat);
        }

        /// <summary>
        /// Calculates the relative start and/or end date.
        /// </summary>
        internal static void RelativeCalculation(string periodCount, string periodUnit, ref string startDate, ref string endDate, string dateFormat)
        {
            // A null or empty format falls back to a four-digit year with two-digit month and day.
            if (string.IsNullOrEmpty(dateFormat))
                dateFormat = "yyyy-MM-dd";   

            // Any exception is absorbed, such as a null date, a position outside the text, an
            // impossible day or an out-of-range result. Each date is assigned only after its whole
            // expression succeeds, so a failure leaves the dates unchanged.
            try
            {
                // Work happens only when the format contains each of the tokens aeCore.g[798],
                // [799] and [800], and each non-empty date is exactly as long as the format. That
                // length match is what allows fixed positions to be used below.
                if (dateFormat.Contains(aeCore.g[798]) && dateFormat.Contains(aeCore.g[799]) && dateFormat.Contains(aeCore.g[800]) &&
                    (startDate.Length == 0 || dateFormat.Length == startDate.Length) && (endDate.Length == 0 || dateFormat.Length == endDate.Length))
                {
                    int count = 0;
                    int year = 0;
                    int month = 0;
                    int day = 0;

                    // The positions of aeCore.g[802], [803] and [804] in the format mark where the
                    // 4-digit year and the 2-digit month and day sit in the date text; a missing
                    // token gives -1, and Substring then throws into the catch.
                    int yearIndex = dateFormat.IndexOf(aeCore.g[802]);
                    int monthIndex = dateFormat.IndexOf(aeCore.g[803]);
                    int dayIndex = dateFormat.IndexOf(aeCore.g[804]);

                    // A count that is not an integer ends the method with no change.
                    bool parsed = int.TryParse(periodCount, out count);

                    if (parsed)
                    {
                        // When both dates are set, the start wins and the end is recomputed from
                        // it; the end date is used as the anchor only when the start is empty.
                        if (!string.IsNullOrEmpty(startDate))
                        {
                            // The parse results are overwritten and not checked; a failed parse
                            // leaves 0, and the DateTime constructor then throws into the catch.
                            parsed = int.TryParse(startDate.Substring(yearIndex, 4), out year);
                            parsed = int.TryParse(startDate.Substring(monthIndex, 2), out month);
                            parsed = int.TryParse(startDate.Substring(dayIndex, 2), out day);
                            DateTime date = new DateTime(year, month, day);

                            // The end is inclusive. With the aeCore.g[805] unit, a start on the
                            // 10th with count 7 ends on the 16th. aeCore.g[806] adds count × 7 - 1
                            // days. aeCore.g[807] ends one day before the same day count months
                            // later, so the 15th with count 1 ends on the 14th of the next month.
                            // aeCore.g[809] does the same with years.
                            if (periodUnit == aeCore.g[805])
                                endDate = date.AddDays(count - 1).ToString(dateFormat);
                            else if (periodUnit == aeCore.g[806])
                                endDate = date.AddDays((count * 7) -1).ToString(dateFormat);
                            else if (periodUnit == aeCore.g[807])
                                endDate = date.AddMonths(count).AddDays(-1).ToString(dateFormat);
                            else if (periodUnit == aeCore.g[808])
                            {
                                // The quarter unit ignores where the start falls within its
                                // quarter: it treats the start's quarter as the first, advances
                                // count - 1 quarters, and uses the last day of that quarter.
                                int quarterYear = date.Year;
                                int dateMonth = date.Month;
                                int quarter = 0;
                                if (dateMonth < 4)
                                    quarter = 1;
                                else if (dateMonth < 7)
                                    quarter = 2;
                                else if (dateMonth < 10)
                                    quarter = 3;
                                else
                                    quarter = 4;

                                // A start in month 5 (quarter 2) with count 3 runs the loop twice
                                // to reach quarter 4, so the end is the last day of month 12; a
                                // count of 1 or less stays in the current quarter.
                                for(int i = 2; i <= count; i++)
                                {
                                    quarter++;
                                    if(quarter > 4)
                                    {
                                        quarter = 1;
                                        quarterYear++;
                                    }
                                }

                                // quarter is always between 1 and 4 here, so the default case is
                                // never taken.
                                switch (quarter)
                                {
                                    case 1:
                                        endDate = new DateTime(quarterYear, 3, 31).ToString(dateFormat);
                                        break;
                                    case 2:
                                        endDate = new DateTime(quarterYear, 6, 30).ToString(dateFormat);
                                        break;
                                    case 3:
                                        endDate = new DateTime(quarterYear, 9, 30).ToString(dateFormat);
                                        break;
                                    case 4:
                                        endDate = new DateTime(quarterYear, 12, 31).ToString(dateFormat);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (periodUnit == aeCore.g[809])
                                endDate = date.AddYears(count).AddDays(-1).ToString(dateFormat);
                        }
                        else if (!string.IsNullOrEmpty(endDate))
                        {
                            // Mirror image of the start branch: the start is built backwards from
                            // the end, using the same fixed positions.
                            parsed = int.TryParse(endDate.Substring(yearIndex, 4), out year);
                            parsed = int.TryParse(endDate.Substring(monthIndex, 2), out month);
                            parsed = int.TryParse(endDate.Substring(dayIndex, 2), out day);

                            DateTime date = new DateTime(year, month, day);

                            // Counting back is inclusive. Days go back count - 1, so an end on the
                            // 16th with count 7 starts on the 10th. Weeks go back count × 7 - 1
                            // days. Months and years add a day first, so an end on the last day of
                            // a month with count 1 month starts on the 1st of that month.
                            if (periodUnit == aeCore.g[805])
                                startDate = date.AddDays(-(count - 1)).ToString(dateFormat);
                            else if (periodUnit == aeCore.g[806])
                                startDate = date.AddDays(-(count * 7) + 1).ToString(dateFormat);
                            else if (periodUnit == aeCore.g[807])
                                startDate = date.AddDays(1).AddMonths(-count).ToString(dateFormat);
                            else if (periodUnit == aeCore.g[808])
                            {
                                // The quarter unit treats the end's quarter as the last and steps
                                // back count - 1 quarters, wrapping below 1 to quarter 4 of the
                                // previous year, then uses that quarter's first day.
                                int quarterYear = date.Year;
                                int dateMonth = date.Month;
                                int quarter = 0;
                                if (dateMonth < 4)
                                    quarter = 1;
                                else if (dateMonth < 7)
                                    quarter = 2;
                                else if (dateMonth < 10)
                                    quarter = 3;
                                else
                                    quarter = 4;

                                for (int i = 2; i <= count; i++)
                                {
                                    quarter--;
                                    if (quarter < 1)
                                    {
                                        quarter = 4;
                                        quarterYear--;
                                    }
                                }

                                switch (quarter)
                                {
                                    case 1:
                                        startDate = new DateTime(quarterYear, 1, 1).ToString(dateFormat);
                                        break;
                                    case 2:
                                        startDate = new DateTime(quarterYear, 4, 1).ToString(dateFormat);
                                        break;
                                    case 3:
                                        startDate = new DateTime(quarterYear, 7, 1).ToString(dateFormat);
                                        break;
                                    case 4:
                                        startDate = new DateTime(quarterYear, 10, 1).ToString(dateFormat);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (periodUnit == aeCore.g[809])
                                startDate = date.AddDays(1).AddYears(-count).ToString(dateFormat);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Calculates the relative end or start date (if end date empty) and the other side (start/end date) from calculation
        /// </summary>
        internal static void RelativeCalculation(ref string startDate, ref string endDate, bool previousYear, string periodCount, string periodUnit)
        {
            // The dates are always read as a four-digit year with two-digit month and day; unlike
            // the other string overload, no format tokens are checked, only lengths.
            string dateFormat = "yyyy-MM-dd";

            int yearIndex = dateFormat.IndexOf(aeCore.g[802]);
            int monthIndex = dateFormat.IndexOf(aeCore.g[803]);
            int dayIndex = dateFormat.IndexOf(aeCore.g[804]);

            try
            {
                // Each non-empty date must be exactly ten characters long, otherwise nothing
                // changes.
                if ((startDate.Length == 0 || dateFormat.Length == startDate.Length) &&
                (endDate.Length == 0 || dateFormat.Length == endDate.Length))
                {
                    int year = 0;
                    int month = 0;
                    int day = 0;

                    if (!string.IsNullOrEmpty(startDate))
                    {
                        int.TryParse(startDate.Substring(yearIndex, 4), out year);
                        int.TryParse(startDate.Substring(monthIndex, 2), out month);
                        int.TryParse(startDate.Substring(dayIndex, 2), out day);
                        DateTime date = new DateTime(year, month, day);
                        // With previousYear set, each supplied date is moved back one year and
                        // written back before any period arithmetic, so the range below is built
                        // from the shifted values; day 29 of month 2 becomes day 28.
                        if (previousYear)
                        {
                            date = date.AddYears(-1);
                            startDate = date.ToString(dateFormat);
                        }
                    }

                    // The end date is shifted on its own, even when the start will later overwrite
                    // it.
                    if (!string.IsNullOrEmpty(endDate))
                    {
                        int.TryParse(endDate.Substring(yearIndex, 4), out year);
                        int.TryParse(endDate.Substring(monthIndex, 2), out month);
                        int.TryParse(endDate.Substring(dayIndex, 2), out day);

                        DateTime date = new DateTime(year, month, day);

                        if (previousYear)
                        {
                            date = date.AddYears(-1);
                            endDate = date.ToString(dateFormat);
                        }
                    }

                    int count = 0;

                    // The year shift has already been applied, so an unparsable count returns with
                    // the shifted dates kept.
                    bool parsed = int.TryParse(periodCount, out count);

                    if (!parsed)
                        return;

                    // From here the logic matches the other string overload: a set start is the
                    // anchor, and the end is recomputed from it.
                    if (!string.IsNullOrEmpty(startDate))
                    {
                        parsed = int.TryParse(startDate.Substring(yearIndex, 4), out year);
                        parsed = int.TryParse(startDate.Substring(monthIndex, 2), out month);
                        parsed = int.TryParse(startDate.Substring(dayIndex, 2), out day);
                        DateTime date = new DateTime(year, month, day);

                        // Add x days with start date
                        if (periodUnit == aeCore.g[805])
                            endDate = date.AddDays(count - 1).ToString(dateFormat);
                        // Add weeks with start date
                        else if (periodUnit == aeCore.g[806])
                            endDate = date.AddDays((count * 7) - 1).ToString(dateFormat);
                        // Add months with start date
                        else if (periodUnit == aeCore.g[807])
                            endDate = date.AddMonths(count).AddDays(-1).ToString(dateFormat);
                        // Add quarters with start date
                        else if (periodUnit == aeCore.g[808])
                        {
                            int quarterYear = date.Year;
                            int dateMonth = date.Month;
                            int quarter = 0;
                            if (dateMonth < 4)
                                quarter = 1;
                            else if (dateMonth < 7)
                                quarter = 2;
                            else if (dateMonth < 10)
                                quarter = 3;
                            else
                                quarter = 4;

                            for (int i = 2; i <= count; i++)
                            {
                                quarter++;
                                if (quarter > 4)
                                {
                                    quarter = 1;
                                    quarterYear++;
                                }
                            }

                            switch (quarter)
                            {
                                case 1:
                                    endDate = new DateTime(quarterYear, 3, 31).ToString(dateFormat);
                                    break;
                                case 2:
                                    endDate = new DateTime(quarterYear, 6, 30).ToString(dateFormat);
                                    break;
                                case 3:
                                    endDate = new DateTime(quarterYear, 9, 30).ToString(dateFormat);
                                    break;
                                case 4:
                                    endDate = new DateTime(quarterYear, 12, 31).ToString(dateFormat);
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Add years with start date
                        else if (periodUnit == aeCore.g[809])
                            endDate = date.AddYears(count).AddDays(-1).ToString(dateFormat);
                    }
                    else if (!string.IsNullOrEmpty(endDate))
                    {
                        // Parsing the end again picks up the shifted value when previousYear was
                        // set.
                        parsed = int.TryParse(endDate.Substring(yearIndex, 4), out year);
                        parsed = int.TryParse(endDate.Substring(monthIndex, 2), out month);
                        parsed = int.TryParse(endDate.Substring(dayIndex, 2), out day);

                        DateTime date = new DateTime(year, month, day);

                        // Same inclusive back-counting as the other overload.
                        if (periodUnit == aeCore.g[805])
                            startDate = date.AddDays(-(count - 1)).ToString(dateFormat);
                        else if (periodUnit == aeCore.g[806])
                            startDate = date.AddDays(-(count * 7) + 1).ToString(dateFormat);
                        else if (periodUnit == aeCore.g[807])
                            startDate = date.AddDays(1).AddMonths(-count).ToString(dateFormat);
                        else if (periodUnit == aeCore.g[808])
                        {
                            int quarterYear = date.Year;
                            int dateMonth = date.Month;
                            int quarter = 0;
                            if (dateMonth < 4)
                                quarter = 1;
                            else if (dateMonth < 7)
                                quarter = 2;
                            else if (dateMonth < 10)
                                quarter = 3;
                            else
                                quarter = 4;

                            for (int i = 2; i <= count; i++)
                            {
                                quarter--;
                                if (quarter < 1)
                                {
                                    quarter = 4;
                                    quarterYear--;
                                }
                            }

                            switch (quarter)
                            {
                                case 1:
                                    startDate = new DateTime(quarterYear, 1, 1).ToString(dateFormat);
                                    break;
                                case 2:
                                    startDate = new DateTime(quarterYear, 4, 1).ToString(dateFormat);
                                    break;
                                case 3:
                                    startDate = new DateTime(quarterYear, 7, 1).ToString(dateFormat);
                                    break;
                                case 4:
                                    startDate = new DateTime(quarterYear, 10, 1).ToString(dateFormat);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (periodUnit == aeCore.g[809])
                            startDate = date.AddDays(1).AddYears(-count).ToString(dateFormat);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Gets the first value of a key from a list of strings or string values and returns an empty string if key does not exist.
        /// </summary>
        internal static string GetString(Dictionary<string, object> parameters, string key)
        {
            // Missing keys and null values both give the empty string, so callers cannot tell them
            // apart; HasValue does that.
            if (parameters.ContainsKey(key) && parameters[key] != null)
            {
                object value = parameters[key];
                // Types are compared exactly with GetType, so a subclass of List<string> falls
                // through to ToString.
                if (value.GetType() == typeof(string))
                    return (string)value;
                else if (value.GetType() == typeof(List<string>))
                {
                    // An empty list is treated like a missing key.
                    if (((List<string>)value).Count > 0)
                        return ((List<string>)value)[0];
                    else
                        return string.Empty;
                }
                else
                    return value.ToString();
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Gets the first value of a key from a list of strings or string values and returns an empty string if key does not exist. Formats date values with the given format.
        /// </summary>
        internal static string GetString(Dictionary<string, object> parameters, string key, string dateFormat)
        {
            // Behaves like the two-argument GetString, except that a boxed DateTime is formatted
            // with dateFormat instead of the culture default.
            if (parameters.ContainsKey(key) && parameters[key] != null)
            {
                object value = parameters[key];
                if (value.GetType() == typeof(string))
                    return (string)value;
                else if (value.GetType() == typeof(List<string>))
                {
                    if (((List<string>)value).Count > 0)
                        return ((List<string>)value)[0];
                    else
                        return string.Empty;
                }
                else if (value.GetType() == typeof(DateTime))
                {
                    // A null or empty dateFormat makes DateTime.ToString use its general default
                    // pattern.
                    return ((DateTime)value).ToString(dateFormat);
                }
                else
                    return value.ToString();
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Gets a list from a dictionary of values. If only one string value is given, it becomes a list of one value. Returns an empty list if key does not exit.
        /// </summary>
        internal static List<string> GetList(Dictionary<string, object> parameters, string key)
        {
            // Missing or null keys give a new empty list rather than null.
            if (parameters.ContainsKey(key) && parameters[key] != null)
            {
                object value = parameters[key];
                // A stored List<string> is returned as the same instance, not a copy, so the
                // caller's changes show up in the dictionary; single values are wrapped in a new
                // one-item list.
                if (value.GetType() == typeof(string))
                    return new List<string> { (string)value };
                else if (value.GetType() == typeof(List<string>))
                    return (List<string>)value;
                else
                    return new List<string> { value.ToString() };
            }
            else
                return new List<string>();
        }

        /// <summary>
        /// Key exists in dictionary and is not null
        /// </summary>
        internal static bool HasValue(Dictionary<string, object> parameters, string key)
        {
            // Returns true even when the value is an empty string or an empty list.
            if (parameters.ContainsKey(key) && parameters[key] != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Key exists in dictionary, is not null, and lowercase value equals "true"
        /// </summary>
        internal static bool IsTrue(Dictionary<string, object> parameters, string key)
        {
            if (parameters.ContainsKey(key) && parameters[key] != null)
            {
                // The "as string" cast makes any non-string value, such as a boxed bool or a
                // List<string>, count as false; the comparison against aeCore.g[107] ignores case.
                if (string.Equals(parameters[key] as string, aeCore.g[107], StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets an integer value from dictionary. Returns 0 if does not exist.
        /// </summary>
        internal static int GetInt(Dictionary<string, object> parameters, string key)
        {
            // Missing, null and unparsable values all give 0, so they cannot be told apart from a
            // stored zero.
            if (parameters.ContainsKey(key) && parameters[key] != null)
            {
                object value = parameters[key];
                if (value.GetType() == typeof(string))
                {
                    int number = 0;
                    bool success = int.TryParse((string)value, out number);
                    if (success)
                        return number;
                    return 0;
                }
                else if (value.GetType() == typeof(List<string>))
                {
                    // For a list, the first item that parses wins, so ["x", "5", "7"] returns 5.
                    foreach (string item in (List<string>)value)
                    {
                        int number = 0;
                        bool success = int.TryParse(item, out number);
                        if (success)
                            return number;
                    }
                    return 0;
                }
                else if (value.GetType() == typeof(int))
                {
                    // A boxed int is returned directly; other numeric types such as long or double
                    // reach the final return and give 0.
                    return (int)value;
                }
            }
            return 0;
        }


        /// <summary>
        /// Returns false if the text parses as a date that is not in the past, otherwise true.
        /// </summary>
        internal static bool IsNotFutureDate(string dateText)
        {
            // Empty text, and text that does not match the format at aeCore.g[63], both count as
            // not in the future.
            if (!string.IsNullOrEmpty(dateText))
            {
                try
                {
                    DateTime date = DateTime.MinValue;
                    // ParseExact uses the invariant culture and throws on a mismatch, which the
                    // empty catch turns into a true result.
                    date = DateTime.ParseExact(dateText, aeCore.g[63],System.Globalization.CultureInfo.InvariantCulture);
                    // The comparison is against the current local date and time, so a date-only
                    // value for today (midnight) is already past and returns true, while any later
                    // moment returns false.
                    if (date >= DateTime.Now)
                    {
                        return false;
                    }
                }
                catch
                {

                }
            }
            return true;
        }

        /// <summary>
        /// Gets the data from a JSON response.
        /// </summary>
        internal static string GetJsonValue(string key, string json)
        {
            // The key is inserted into the pattern from aeCore.g[138] by string.Format without
            // escaping, so characters such as '.' or '(' in it act as regex syntax; only the first
            // match is used.
            var m = System.Text.RegularExpressions.Regex.Match(json, string.Format(aeCore.g[138], key));

            // The value comes from the named group aeCore.g[139]; no match gives an empty string.
            return m.Success ? m.Groups[aeCore.g[139]].Value : string.Empty;
        }

        /// <summary>
        /// Returns only the first item from JSON data... for example, if the JSON data input is {"my-id":["a", "b"]}, then the output for JsonGetFirstDataItem("my-id", jsondata) will be "a".
        /// </summary>
        internal static string JsonGetFirstDataItem(string key, string json)
        {
            JsonDecoder decoder = new JsonDecoder();
            // The decoded array is read as keys in row 0 and values in row 1, one column per
            // entry.
            object[,] decoded = decoder.JsonDecode(json, string.Empty, key);
            if (decoded != null && decoded.GetLength(0) == 2)
            {
                for (int i = 0; i < decoded.GetLength(1); i++)
                {
                    // Columns are scanned in order and the first exact key match wins; a missing
                    // key or an array of another shape gives null, not an empty string.
                    if (decoded[0, i].ToString() == key)
                        return decoded[1, i].ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a list from a JSON string. If multiple values (a, b, c) are returned, this returns a list of several values. Returns null if key does not exist.
        /// </summary>
        internal static List<string> ParseJson(string key, string json)
        {
            JsonDecoder decoder = new JsonDecoder();
            // This JsonDecode call passes only the key, and its result is read as one value per
            // row.
            object[,] decoded = decoder.JsonDecode(json, key);
            List<string> result = new List<string>();

            // At least two rows are required; a single-row result is treated like a missing key
            // and gives null.
            if (decoded != null && decoded.GetLength(0) > 1)
            {
                for (int i = 0; i < decoded.GetLength(0); i++)
                {
                    // The first column of every row is collected, row 0 included, and null cells
                    // become null entries rather than being skipped.
                    result.Add(decoded[i, 0]?.ToString());
                }
                    
                return result;
            }
            return null;
        }
    }
}
