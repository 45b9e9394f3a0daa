/*
 * Converts loosely typed values to nullable strings, dates and doubles, maps between
 * spreadsheet-style column letters and numbers, and works out report date ranges and request
 * parameters as static helpers of the connector's partial class. Parameters are held in a
 * string-keyed dictionary whose values are a single string or, once a name repeats, a
 * List<string>; the line parsers build it and the getters flatten it back to one string. A date
 * range is resolved in order: an explicit date, else a named period counted from today, else a
 * fallback value. ApplyPeriod then derives the other end of the range from a count and a unit.
 * Date strings are cut apart by the positions of their fields in the format, with a four-digit
 * year and two-digit month and day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace PririTia.aeConnectorWebmasterTools
{
    internal partial class Connector
    {
        /// <summary>
        /// Static instance slot shared across the process; it starts null and nothing in these
        /// helpers reads or writes it.
        /// </summary>
        internal static Connector Current = null;
        /// <summary>
        /// Returns null for null input instead of throwing, so callers can pass database or
        /// dictionary values straight through.
        /// </summary>
        internal static string ToString(object o)
        {
            if (o == null) return null; else return o.ToString();
        }

        /// <summary>
        /// A boxed DateTime is unboxed directly. Any other value is turned into text and parsed
        /// with DateTime.TryParse, which uses the current culture, so the same string can parse
        /// differently on machines with different regional settings. Returns null when the input is
        /// null or does not parse.
        /// </summary>
        internal static DateTime? ToDateTime(object o)
        {
            if (o == null) return null;
            else if (o.GetType() == typeof(DateTime)) return (DateTime?)o;
            else
            {
                DateTime d;
                bool ok = DateTime.TryParse(o.ToString(), out d);
                if (ok) return d; else return null;
            }
        }
        /// <summary>
        /// Unlike the object overload, the string must match the format exactly and is read with
        /// the invariant culture. For example, the format "yyyy-MM-dd" accepts "2020-01-31" but
        /// rejects "31/01/2020" and returns null.
        /// </summary>
        internal static DateTime? ToDateTime(string s, string format)
        {
            if (s == null) return null;
            else
            {
                DateTime d;
                bool ok = DateTime.TryParseExact(s, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
                if (ok) return d; else return null;
            }
        }


        internal static double? ToDouble(object o)
        {
            if (o == null) return null;
            else if (o.GetType() == typeof(double)) return (double?)o;
            else if (o.GetType() == typeof(decimal)) return Convert.ToDouble(o);
            else
            {
                double d;
                bool ok = double.TryParse(o.ToString(), out d);
                if (ok) return d; else return null;
            }
        }
        /// <summary>
        /// Parses with the current culture and default number styles, so the decimal separator
        /// accepted depends on the machine's settings.
        /// </summary>
        internal static double? ToDouble(string s)
        {
            if (s == null) return null;
            else
            {
                double d;
                bool ok = double.TryParse(s, out d);
                if (ok) return d; else return null;
            }
        }
        /// <summary>
        /// NumberStyles.Any also accepts currency symbols, thousands separators, parentheses and
        /// exponents, read according to the supplied format, so "1,234.5" parses as 1234.5 when the
        /// format uses a comma for grouping and a point for decimals.
        /// </summary>
        internal static double? ToDouble(string s, NumberFormatInfo numberFormat)
        {
            if (s == null) return null;
            else
            {
                double d;
                bool ok = double.TryParse(s, NumberStyles.Any, numberFormat, out d);
                if (ok) return d; else return null;
            }
        }

        /// <summary>
        /// Zero-based version of LettersToNumber: "A" gives 0 and "AB" gives 27. Input that
        /// LettersToNumber rejects (longer than three letters) gives -1.
        /// </summary>
        internal static int LettersToIndex(string letters)
        {

            return LettersToNumber(letters) - 1;

        }

        /// <summary>
        /// Reads the letters as a base-26 number whose digits run from 1 to 26 and which has no
        /// zero digit, so column letters map to 1-based numbers. For "AB": 'B' is 2 × 26^0 = 2 and
        /// 'A' is 1 × 26^1 = 26, giving 28.
        /// </summary>
        internal static int LettersToNumber(string letters)
        {
            int number = 0;
            string upper = letters.ToUpper();
            // Limits input to three letters, which keeps the result within "ZZZ" = 18278; longer
            // input returns 0 instead of a number.
            if (letters.Length > 3)
            {
                return 0;
            }

            for (int i = upper.Length - 1; i >= 0; i--)
            {
                char letter = upper[i];
                // The ASCII code of 'A' is 65, so subtracting 64 maps 'A' to 1 through 'Z' to 26.
                // Characters that are not letters give digits outside that range and are not
                // rejected.
                int digit = letter - 64;
                number += digit * (int)Math.Pow(26, upper.Length - (i + 1));
            }
            return number;
        }

        /// <summary>
        /// Inverse of LettersToIndex: index 0 gives "A" and index 27 gives "AB".
        /// </summary>
        internal static string IndexToLetters(int index)
        {

            return NumberToLetters(index + 1);

        }

        /// <summary>
        /// Builds the letters from the lowest digit up, prepending each one. Zero or negative input
        /// never enters the loop and yields an empty string.
        /// </summary>
        internal static string NumberToLetters(int columnNumber)
        {
            string columnName = String.Empty;

            decimal dividend = (decimal)columnNumber;
            while (dividend > 0)
            {
                // Subtracting 1 before the modulo handles the missing zero digit. For 28, (28 - 1)
                // % 26 = 1 gives 'B', then (28 - 2) / 26 = 1. The next pass gives modulo 0, which
                // is 'A', and dividend 0, so the result is "AB".
                decimal modulo = (dividend - 1) % 26;

                columnName = ((char)(modulo + 65)).ToString() + columnName;

                dividend = (dividend - (modulo + 1)) / 26;
            }

            return columnName;
        }

        /// <summary>
        /// Empty or null input is never numeric. The parse uses NumberStyles.Any with the given
        /// format, so the same text can count as numeric under one number format and not under
        /// another.
        /// </summary>
        internal static bool IsNumeric(string s, NumberFormatInfo numberFormat)
        {
            if (string.IsNullOrEmpty(s)) return false;
            double d;
            bool parsed = double.TryParse(s, NumberStyles.Any, numberFormat, out d);
            // Text that starts with '0' but whose value is 1 or more, such as "007", is reported
            // as not numeric, so codes with leading zeros keep being treated as text. "0.5" and
            // "0" still count as numeric. On a failed parse d is 0, so this check cannot change
            // that result.
            if (s[0] == '0' && d >= 1) return false;
            return parsed;
        }


        /// <summary>
        /// Reads the explicit start date and the named start period from the parameters. It then
        /// fetches a fallback through Ae2x1kQv using the first of two keys, and the second key only
        /// if the first gives nothing. The string overload then decides between them.
        /// </summary>
        internal static string GetStartDate(Dictionary<string, object> parameters, string dateFormat)
        {

            string startDate = GetParameter(parameters, aeCore.g[789]);
            string startPeriod = GetParameter(parameters, aeCore.g[790]);

            string startFallback = Ae2x1kQv(parameters, aeCore.g[791], dateFormat);
            if (string.IsNullOrEmpty(startFallback)) startFallback = Ae2x1kQv(parameters, aeCore.g[792], dateFormat);

            return GetStartDate(startDate, startPeriod, startFallback, dateFormat);

        }

        /// <summary>
        /// Precedence: a non-empty explicit date is returned as given and is not reformatted.
        /// Otherwise a non-empty period is computed from today in the requested format, and only
        /// when the period is empty is the fallback used. Some branches match the period by prefix
        /// (StartsWith) and others by exact value, so the order of the checks decides which branch
        /// wins when one period name begins with another.
        /// </summary>
        internal static string GetStartDate(string startDate, string startPeriod, string startFallback, string dateFormat)
        {
            if (!string.IsNullOrEmpty(startDate)) return startDate;
            if (!string.IsNullOrEmpty(startPeriod))
            {
                DateTime today = DateTime.Today;
                // Each branch returns at once, so only the first matching period is applied.
                if (startPeriod.Equals(aeCore.g[350], StringComparison.Ordinal)) return today.ToString(dateFormat);
                if (startPeriod.Equals(aeCore.g[351], StringComparison.Ordinal))
                {
                    DateTime date = today.AddDays(-1);
                    return date.ToString(dateFormat);
                }
                if (startPeriod.Equals(aeCore.g[352], StringComparison.Ordinal))
                {
                    // Sunday-based week start: DayOfWeek counts Sunday as 0, so going back
                    // DayOfWeek days lands on Sunday. On a Wednesday (3) the offset is -3; on a
                    // Sunday it is 0, giving today.
                    int offset = 0 - (int)today.DayOfWeek;
                    DateTime date = today.AddDays(offset);
                    return date.ToString(dateFormat);
                }
                if (startPeriod.Equals(aeCore.g[353], StringComparison.Ordinal))
                {
                    // Monday-based week start: 1 - DayOfWeek gives -2 on a Wednesday. On a Sunday
                    // it gives +1, a future Monday, so subtracting 7 turns it into -6, the Monday
                    // that opened the week ending today.
                    int offset = 1 - (int)today.DayOfWeek;
                    if (offset > 0) offset -= 7;
                    DateTime date = today.AddDays(offset);
                    return date.ToString(dateFormat);
                }
                if (startPeriod.StartsWith(aeCore.g[354], StringComparison.Ordinal))
                {
                    // Moves back to day 1 of the current month, so the 17th goes back 16 days.
                    int offset = 1 - today.Day;
                    DateTime date = today.AddDays(offset);
                    return date.ToString(dateFormat);
                }
                if (startPeriod.StartsWith(aeCore.g[355], StringComparison.Ordinal))
                {
                    // Months 1–3, 4–6, 7–9 and 10–12 form calendar quarters, and the start is the
                    // first day of the quarter holding today. The final unconditioned block
                    // catches months 10–12.
                    int ymonth = today.Month;
                    if (ymonth < 4)
                    {
                        DateTime date = new DateTime(today.Year, 1, 1);
                        return date.ToString(dateFormat);
                    }
                    if (ymonth < 7)
                    {
                        DateTime date = new DateTime(today.Year, 4, 1);
                        return date.ToString(dateFormat);
                    }
                    if (ymonth < 10)
                    {
                        DateTime date = new DateTime(today.Year, 7, 1);
                        return date.ToString(dateFormat);
                    }
                    {
                        DateTime date = new DateTime(today.Year, 10, 1);
                        return date.ToString(dateFormat);
                    }
                }
                if (startPeriod.StartsWith(aeCore.g[356], StringComparison.Ordinal))
                {
                    DateTime date = new DateTime(today.Year, 1, 1);
                    return date.ToString(dateFormat);
                }
                if (startPeriod.Equals(aeCore.g[357], StringComparison.Ordinal))
                {
                    // Previous Sunday-based week: the same Sunday as the current-week case, moved
                    // a further 7 days back. On a Wednesday that is -3 - 7 = -10 days.
                    int offset = 0 - (int)today.DayOfWeek;
                    DateTime date = today.AddDays(offset - 7);
                    return date.ToString(dateFormat);
                }
                if (startPeriod.Equals(aeCore.g[358], StringComparison.Ordinal))
                {
                    // Previous Monday-based week: the current week's Monday moved back 7 days. On
                    // a Sunday the offset is -6 - 7 = -13, and on a Wednesday it is -2 - 7 = -9.
                    int offset = 1 - (int)today.DayOfWeek;
                    if (offset > 0) offset -= 7;
                    DateTime date = today.AddDays(offset - 7);
                    return date.ToString(dateFormat);
                }
                if (startPeriod.Equals(aeCore.g[359], StringComparison.Ordinal))
                {
                    // Goes to the first of this month first and then back one month, so the month
                    // length never affects the result: the 31st of March becomes the 1st of March,
                    // then the 1st of February.
                    int offset = 1 - today.Day;
                    DateTime date = today.AddDays(offset);
                    date = date.AddMonths(-1);
                    return date.ToString(dateFormat);
                }
                if (startPeriod.StartsWith(aeCore.g[360], StringComparison.Ordinal))
                {
                    // Start of the quarter before the current one. In months 1–3 that quarter is
                    // October–December of the previous year, so the year is decreased.
                    int ymonth = today.Month;
                    if (ymonth < 4)
                    {
                        DateTime date = new DateTime(today.Year - 1, 10, 1);
                        return date.ToString(dateFormat);
                    }
                    if (ymonth < 7)
                    {
                        DateTime date = new DateTime(today.Year, 1, 1);
                        return date.ToString(dateFormat);
                    }
                    if (ymonth < 10)
                    {
                        DateTime date = new DateTime(today.Year, 4, 1);
                        return date.ToString(dateFormat);
                    }
                    {
                        DateTime date = new DateTime(today.Year, 7, 1);
                        return date.ToString(dateFormat);
                    }
                }
                if (startPeriod.StartsWith(aeCore.g[361], StringComparison.Ordinal))
                {
                    // First day of the previous calendar year.
                    DateTime date = new DateTime(today.Year - 1, 1, 1);
                    return date.ToString(dateFormat);
                }
            }
            else if (!string.IsNullOrEmpty(startFallback))
            {
                return startFallback;
            }
            // Also reached when a period is set but matches no known name: the fallback is only
            // used when the period is empty, so an unknown period gives an empty string and not
            // the fallback.
            return string.Empty;
        }

        /// <summary>
        /// Mirror of the start-date lookup for the end of the range: explicit end date, named end
        /// period, then a fallback from Ae2x1kQv using the first of two keys, with the second key
        /// tried only when the first gives nothing.
        /// </summary>
        internal static string GetEndDate(Dictionary<string, object> parameters, string dateFormat)
        {

            string endDate = GetParameter(parameters, aeCore.g[794]);
            string endPeriod = GetParameter(parameters, aeCore.g[795]);

            string endFallback = Ae2x1kQv(parameters, aeCore.g[796], dateFormat);
            if (string.IsNullOrEmpty(endFallback)) endFallback = Ae2x1kQv(parameters, aeCore.g[797], dateFormat);

            return GetEndDate(endDate, endPeriod, endFallback, dateFormat);

        }

        /// <summary>
        /// Uses the same precedence and the same period names as GetStartDate, but returns the last
        /// day of each period, so a start and end computed from the same period name bound the same
        /// span.
        /// </summary>
        internal static string GetEndDate(string endDate, string endPeriod, string endFallback, string dateFormat)
        {
            if (!string.IsNullOrEmpty(endDate)) return endDate;
            if (!string.IsNullOrEmpty(endPeriod))
            {
                DateTime today = DateTime.Today;
                if (endPeriod.Equals(aeCore.g[350], StringComparison.Ordinal)) return today.ToString(dateFormat);
                if (endPeriod.Equals(aeCore.g[351], StringComparison.Ordinal))
                {
                    DateTime date = today.AddDays(-1);
                    return date.ToString(dateFormat);
                }
                if (endPeriod.Equals(aeCore.g[352], StringComparison.Ordinal))
                {
                    // Saturday that closes the Sunday-based week: 6 - DayOfWeek is +3 on a
                    // Wednesday and 0 on a Saturday.
                    int offset = 6 - (int)today.DayOfWeek;
                    if (offset < 0) offset += 7;
                    DateTime date = today.AddDays(offset);
                    return date.ToString(dateFormat);
                }
                if (endPeriod.Equals(aeCore.g[353], StringComparison.Ordinal))
                {
                    // Sunday that closes the Monday-based week: on a Wednesday -3 becomes +4. On a
                    // Sunday the offset stays 0 because Sunday is the week's last day.
                    int offset = 0 - (int)today.DayOfWeek;
                    if (offset < 0) offset += 7;
                    DateTime date = today.AddDays(offset);
                    return date.ToString(dateFormat);
                }
                if (endPeriod.StartsWith(aeCore.g[354], StringComparison.Ordinal))
                {
                    // Last day of the month, found as the first of the next month minus one day,
                    // so February in a leap year correctly ends on the 29th.
                    DateTime date = new DateTime(today.Year, today.Month, 1);
                    date = date.AddMonths(1);
                    date = date.AddDays(-1);
                    return date.ToString(dateFormat);
                }
                if (endPeriod.StartsWith(aeCore.g[355], StringComparison.Ordinal))
                {
                    // Fixed quarter-end days: the 31st of March, 30th of June, 30th of September
                    // and 31st of December.
                    int ymonth = today.Month;
                    if (ymonth < 4)
                    {
                        DateTime date = new DateTime(today.Year, 3, 31);
                        return date.ToString(dateFormat);
                    }
                    if (ymonth < 7)
                    {
                        DateTime date = new DateTime(today.Year, 6, 30);
                        return date.ToString(dateFormat);
                    }
                    if (ymonth < 10)
                    {
                        DateTime date = new DateTime(today.Year, 9, 30);
                        return date.ToString(dateFormat);
                    }
                    {
                        DateTime date = new DateTime(today.Year, 12, 31);
                        return date.ToString(dateFormat);
                    }
                }
                if (endPeriod.StartsWith(aeCore.g[356], StringComparison.Ordinal))
                {
                    DateTime date = new DateTime(today.Year, 12, 31);
                    return date.ToString(dateFormat);
                }
                if (endPeriod.Equals(aeCore.g[357], StringComparison.Ordinal))
                {
                    // Saturday that closed the previous Sunday-based week: DayOfWeek + 1 days
                    // back. On a Wednesday that is 4 days back; on a Sunday it is 1 day back, to
                    // yesterday. Together with the matching start branch this spans exactly seven
                    // days.
                    int offset = (int)today.DayOfWeek - 0; offset++;
                    DateTime date = today.AddDays(-offset);
                    return date.ToString(dateFormat);
                }
                if (endPeriod.Equals(aeCore.g[358], StringComparison.Ordinal))
                {
                    // The Sunday before today ends the previous Monday-based week. On a Sunday
                    // that is seven days back, because today is the last day of the current
                    // Monday-based week.
                    int offset = (int)today.DayOfWeek - 0;
                    if (offset == 0) offset = 7;
                    DateTime date = today.AddDays(-offset);
                    return date.ToString(dateFormat);
                }
                if (endPeriod.Equals(aeCore.g[359], StringComparison.Ordinal))
                {
                    // Day before the first of the current month, which is the last day of the
                    // previous month whatever its length.
                    DateTime date = new DateTime(today.Year, today.Month, 1);
                    date = date.AddDays(-1);
                    return date.ToString(dateFormat);
                }
                if (endPeriod.StartsWith(aeCore.g[360], StringComparison.Ordinal))
                {
                    // End of the previous quarter. In months 1–3 that is the 31st of December of
                    // the previous year.
                    int ymonth = today.Month;
                    if (ymonth < 4)
                    {
                        DateTime date = new DateTime(today.Year - 1, 12, 31);
                        return date.ToString(dateFormat);
                    }
                    if (ymonth < 7)
                    {
                        DateTime date = new DateTime(today.Year, 3, 31);
                        return date.ToString(dateFormat);
                    }
                    if (ymonth < 10)
                    {
                        DateTime date = new DateTime(today.Year, 6, 30);
                        return date.ToString(dateFormat);
                    }
                    {
                        DateTime date = new DateTime(today.Year, 9, 30);
                        return date.ToString(dateFormat);
                    }
                }
                if (endPeriod.StartsWith(aeCore.g[361], StringComparison.Ordinal))
                {
                    // Last day of the previous calendar year.
                    DateTime date = new DateTime(today.Year - 1, 12, 31);
                    return date.ToString(dateFormat);
                }
            }
            else if (!string.IsNullOrEmpty(endFallback))
            {
                return endFallback;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the period count and unit from the parameters and passes them on with the caller's
        /// start and end strings, which may be overwritten.
        /// </summary>
        internal static void ApplyPeriod(Dictionary<string, object> parameters, ref string startDate, ref string endDate, string dateFormat)
        {
            string periodCount = GetParameter(parameters, aeCore.g[650]);
            string periodUnit = GetParameter(parameters, aeCore.g[801]);

            ApplyPeriod(periodCount, periodUnit, ref startDate, ref endDate, dateFormat);
        }

        /// <summary>
        /// Given one end of a range and a length, computes the other end. When both dates are set,
        /// the start wins and the end is overwritten. Any exception, such as a date part that does
        /// not parse and leaves 0 for the DateTime constructor, is swallowed, and both strings keep
        /// whatever value they held at that point.
        /// </summary>
        internal static void ApplyPeriod(string periodCount, string periodUnit, ref string startDate, ref string endDate, string dateFormat)
        {
            // An empty format falls back to ISO year-month-day, so the field positions below are
            // always found in some format.
            if (string.IsNullOrEmpty(dateFormat)) dateFormat = "yyyy-MM-dd";
            try
            {
                // Nothing is changed unless the format contains all three required parts and each
                // non-empty date has exactly the format's length. Fields are cut out by position,
                // so a date written in another layout would otherwise produce wrong numbers.
                if (dateFormat.Contains(aeCore.g[798]) && dateFormat.Contains(aeCore.g[799]) && dateFormat.Contains(aeCore.g[800]))
                    if ((startDate.Length == 0 || dateFormat.Length == startDate.Length) && (endDate.Length == 0 || dateFormat.Length == endDate.Length))
                    {
                        int count = 0;
                        int year = 0;
                        int month = 0;
                        int day = 0;
                        // Each field's position in the format is also its position in the date
                        // string, because the length check above ensured the date follows the
                        // format character for character.
                        int yearIndex = dateFormat.IndexOf(aeCore.g[802]);
                        int monthIndex = dateFormat.IndexOf(aeCore.g[803]);
                        int dayIndex = dateFormat.IndexOf(aeCore.g[804]);
                        // A count that is not an integer leaves both dates untouched.
                        bool parsed = int.TryParse(periodCount, out count);
                        if (parsed)
                        {
                            if (!string.IsNullOrEmpty(startDate))
                            {
                                // The results of these parses are not checked. A failed part stays
                                // 0 and makes the DateTime constructor throw, which the outer
                                // catch absorbs.
                                parsed = int.TryParse(startDate.Substring(yearIndex, 4), out year);
                                parsed = int.TryParse(startDate.Substring(monthIndex, 2), out month);
                                parsed = int.TryParse(startDate.Substring(dayIndex, 2), out day);
                                DateTime start = new DateTime(year, month, day);
                                // The period count includes the start day itself, so every unit
                                // ends the day before the next period would begin.
                                if (periodUnit == aeCore.g[805])
                                {
                                    // Days: 3 days from the 10th end on the 12th (start + 2).
                                    endDate = start.AddDays((count - 1)).ToString(dateFormat);
                                }
                                else if (periodUnit == aeCore.g[806])
                                {
                                    // Weeks: 2 weeks give start + 13 days.
                                    endDate = start.AddDays((count * 7 - 1)).ToString(dateFormat);
                                }
                                else if (periodUnit == aeCore.g[807])
                                {
                                    // Months: from the 15th of January with count 1, adding a
                                    // month gives the 15th of February, and the day before is the
                                    // 14th.
                                    endDate = start.AddMonths(count).AddDays(-1).ToString(dateFormat);
                                }
                                else if (periodUnit == aeCore.g[808])
                                {
                                    // Quarters are calendar quarters, not spans of three months
                                    // from the start. The end is the last day of the count-th
                                    // quarter, counting the start's own quarter as the first.
                                    // Starting in month 11 (quarter 4) with count 2, the loop
                                    // moves once to quarter 1 of the next year, so the end is the
                                    // 31st of March of that year.
                                    int quarterYear = start.Year;
                                    int quarterMonth = start.Month;
                                    int quarter = 0;
                                    if (quarterMonth < 4) quarter = 1; else if (quarterMonth < 7) quarter = 2; else if (quarterMonth < 10) quarter = 3; else quarter = 4;
                                    // Counts of 0 or 1 skip the loop and end the range at the
                                    // close of the start's own quarter.
                                    for (int step = 2; step <= count; step++)
                                    {
                                        quarter++;
                                        if (quarter > 4)
                                        {
                                            quarter = 1;
                                            quarterYear++;
                                        }
                                    }
                                    if (quarter == 1)
                                        endDate = new DateTime(quarterYear, 3, 31).ToString(dateFormat);
                                    else if (quarter == 2)
                                        endDate = new DateTime(quarterYear, 6, 30).ToString(dateFormat);
                                    else if (quarter == 3)
                                        endDate = new DateTime(quarterYear, 9, 30).ToString(dateFormat);
                                    else
                                        endDate = new DateTime(quarterYear, 12, 31).ToString(dateFormat);
                                }
                                else if (periodUnit == aeCore.g[809])
                                {
                                    // Years: count years forward, minus one day, so one year from
                                    // the 1st of July ends on the 30th of June of the following
                                    // year.
                                    endDate = start.AddYears(count).AddDays(-1).ToString(dateFormat);
                                }
                            }
                            else if (!string.IsNullOrEmpty(endDate))
                            {
                                // Used only when no start date is given: the end is fixed and the
                                // start is computed backwards with the same rules.
                                parsed = int.TryParse(endDate.Substring(yearIndex, 4), out year);
                                parsed = int.TryParse(endDate.Substring(monthIndex, 2), out month);
                                parsed = int.TryParse(endDate.Substring(dayIndex, 2), out day);
                                DateTime end = new DateTime(year, month, day);
                                if (periodUnit == aeCore.g[805])
                                {
                                    // Days backwards: 3 days ending on the 12th start on the 10th.
                                    startDate = end.AddDays(-(count - 1)).ToString(dateFormat);
                                }
                                else if (periodUnit == aeCore.g[806])
                                {
                                    // Weeks backwards: 2 weeks give end - 13 days.
                                    startDate = end.AddDays(-(count * 7) + 1).ToString(dateFormat);
                                }
                                else if (periodUnit == aeCore.g[807])
                                {
                                    // Adds a day before subtracting the months so that month ends
                                    // line up: an end on the 14th of February with count 1 becomes
                                    // the 15th, then the 15th of January.
                                    startDate = end.AddDays(1).AddMonths(-count).ToString(dateFormat);
                                }
                                else if (periodUnit == aeCore.g[808])
                                {
                                    int quarterYear = end.Year;
                                    int quarterMonth = end.Month;
                                    int quarter = 0;
                                    if (quarterMonth < 4) quarter = 1; else if (quarterMonth < 7) quarter = 2; else if (quarterMonth < 10) quarter = 3; else quarter = 4;
                                    // Walks back count - 1 quarters, moving to quarter 4 of the
                                    // previous year when it passes quarter 1. An end in month 2
                                    // (quarter 1) with count 2 gives a start on the 1st of October
                                    // of the previous year.
                                    for (int step = 2; step <= count; step++)
                                    {
                                        quarter--;
                                        if (quarter < 1)
                                        {
                                            quarter = 4;
                                            quarterYear--;
                                        }
                                    }
                                    if (quarter == 1)
                                        startDate = new DateTime(quarterYear, 1, 1).ToString(dateFormat);
                                    else if (quarter == 2)
                                        startDate = new DateTime(quarterYear, 4, 1).ToString(dateFormat);
                                    else if (quarter == 3)
                                        startDate = new DateTime(quarterYear, 7, 1).ToString(dateFormat);
                                    else
                                        startDate = new DateTime(quarterYear, 10, 1).ToString(dateFormat);
                                }
                                else if (periodUnit == aeCore.g[809])
                                {
                                    // Years backwards: one day past the end, then count years
                                    // back.
                                    startDate = end.AddDays(1).AddYears(-count).ToString(dateFormat);
                                }
                            }
                        }
                    }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Works on a fixed year-month-day layout. When previousYear is set, each non-empty date is
        /// first moved back exactly one year. If the count parses, the same period rules as the
        /// other overload then rebuild the missing or second end from the shifted values.
        /// Exceptions are swallowed, and a start already shifted stays shifted even if handling the
        /// end fails afterwards.
        /// </summary>
        internal static void ApplyPeriod(ref string startDate, ref string endDate, bool previousYear, string periodCount, string periodUnit)
        {
            string dateFormat = "yyyy-MM-dd";

            int yearIndex = dateFormat.IndexOf(aeCore.g[802]);
            int monthIndex = dateFormat.IndexOf(aeCore.g[803]);
            int dayIndex = dateFormat.IndexOf(aeCore.g[804]);
            try
            {
                // Only dates that are empty or exactly as long as the fixed format are processed.
                // Otherwise both strings come back unchanged.
                if ((startDate.Length == 0 || dateFormat.Length == startDate.Length) && (endDate.Length == 0 || dateFormat.Length == endDate.Length))
                {
                    int year = 0;
                    int month = 0;
                    int day = 0;
                    if (!string.IsNullOrEmpty(startDate))
                    {
                        int.TryParse(startDate.Substring(yearIndex, 4), out year);
                        int.TryParse(startDate.Substring(monthIndex, 2), out month);
                        int.TryParse(startDate.Substring(dayIndex, 2), out day);
                        DateTime shiftedStart = new DateTime(year, month, day);
                        // The string is only rewritten when shifting. Without previousYear the
                        // parsed date is just checked, so an invalid date still throws and skips
                        // all remaining steps.
                        if (previousYear) { shiftedStart = shiftedStart.AddYears(-1); startDate = shiftedStart.ToString(dateFormat); }
                    }
                    if (!string.IsNullOrEmpty(endDate))
                    {
                        int.TryParse(endDate.Substring(yearIndex, 4), out year);
                        int.TryParse(endDate.Substring(monthIndex, 2), out month);
                        int.TryParse(endDate.Substring(dayIndex, 2), out day);
                        DateTime shiftedEnd = new DateTime(year, month, day);
                        if (previousYear) { shiftedEnd = shiftedEnd.AddYears(-1); endDate = shiftedEnd.ToString(dateFormat); }
                    }
                    // The year shift above has already been written back, so an unparsable count
                    // returns the shifted dates without applying any period.
                    int count = 0;
                    bool parsed = int.TryParse(periodCount, out count);
                    if (!parsed)
                        return;
                    // From here on the start takes precedence over the end, exactly as in the
                    // format-driven overload, including the quarter walk and the inclusive
                    // counting of days.
                    if (!string.IsNullOrEmpty(startDate))
                    {
                        parsed = int.TryParse(startDate.Substring(yearIndex, 4), out year);
                        parsed = int.TryParse(startDate.Substring(monthIndex, 2), out month);
                        parsed = int.TryParse(startDate.Substring(dayIndex, 2), out day);
                        DateTime start = new DateTime(year, month, day);
                        if (periodUnit == aeCore.g[805])
                        {
                            endDate = start.AddDays((count - 1)).ToString(dateFormat);
                        }
                        else if (periodUnit == aeCore.g[806])
                        {
                            endDate = start.AddDays((count * 7 - 1)).ToString(dateFormat);
                        }
                        else if (periodUnit == aeCore.g[807])
                        {
                            endDate = start.AddMonths(count).AddDays(-1).ToString(dateFormat);
                        }
                        else if (periodUnit == aeCore.g[808])
                        {
                            int quarterYear = start.Year;
                            int quarterMonth = start.Month;
                            int quarter = 0;
                            if (quarterMonth < 4) quarter = 1; else if (quarterMonth < 7) quarter = 2; else if (quarterMonth < 10) quarter = 3; else quarter = 4;
                            for (int step = 2; step <= count; step++)
                            {
                                quarter++;
                                if (quarter > 4)
                                {
                                    quarter = 1;
                                    quarterYear++;
                                }
                            }
                            if (quarter == 1)
                                endDate = new DateTime(quarterYear, 3, 31).ToString(dateFormat);
                            else if (quarter == 2)
                                endDate = new DateTime(quarterYear, 6, 30).ToString(dateFormat);
                            else if (quarter == 3)
                                endDate = new DateTime(quarterYear, 9, 30).ToString(dateFormat);
                            else
                                endDate = new DateTime(quarterYear, 12, 31).ToString(dateFormat);
                        }
                        else if (periodUnit == aeCore.g[809])
                        {
                            endDate = start.AddYears(count).AddDays(-1).ToString(dateFormat);
                        }
                    }
                    else if (!string.IsNullOrEmpty(endDate))
                    {
                        parsed = int.TryParse(endDate.Substring(yearIndex, 4), out year);
                        parsed = int.TryParse(endDate.Substring(monthIndex, 2), out month);
                        parsed = int.TryParse(endDate.Substring(dayIndex, 2), out day);
                        DateTime end = new DateTime(year, month, day);
                        if (periodUnit == aeCore.g[805])
                        {
                            startDate = end.AddDays(-(count - 1)).ToString(dateFormat);
                        }
                        else if (periodUnit == aeCore.g[806])
                        {
                            startDate = end.AddDays(-(count * 7) + 1).ToString(dateFormat);
                        }
                        else if (periodUnit == aeCore.g[807])
                        {
                            startDate = end.AddDays(1).AddMonths(-count).ToString(dateFormat);
                        }
                        else if (periodUnit == aeCore.g[808])
                        {
                            int quarterYear = end.Year;
                            int quarterMonth = end.Month;
                            int quarter = 0;
                            if (quarterMonth < 4) quarter = 1; else if (quarterMonth < 7) quarter = 2; else if (quarterMonth < 10) quarter = 3; else quarter = 4;
                            for (int step = 2; step <= count; step++)
                            {
                                quarter--;
                                if (quarter < 1)
                                {
                                    quarter = 4;
                                    quarterYear--;
                                }
                            }
                            if (quarter == 1)
                                startDate = new DateTime(quarterYear, 1, 1).ToString(dateFormat);
                            else if (quarter == 2)
                                startDate = new DateTime(quarterYear, 4, 1).ToString(dateFormat);
                            else if (quarter == 3)
                                startDate = new DateTime(quarterYear, 7, 1).ToString(dateFormat);
                            else
                                startDate = new DateTime(quarterYear, 10, 1).ToString(dateFormat);
                        }
                        else if (periodUnit == aeCore.g[809])
                        {
                            startDate = end.AddDays(1).AddYears(-count).ToString(dateFormat);
                        }
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Collects only lines that start with the marker prefix and ignores all others. Each line
        /// is split at the first separator into a name and a value. The first value for a name is
        /// stored as a string, and repeats turn it into a List&lt;string&gt; in the order the lines
        /// appear.
        /// </summary>
        internal static Dictionary<string, object> ParseParameters(List<string> lines)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (string line in lines)
            {
                if (line.StartsWith(aeCore.g[105]))
                {
                    string entry = line.Substring(aeCore.g[105].Length);
                    // Only the first separator splits the line, so a value may itself contain the
                    // separator character.
                    string name = entry.Substring(0, entry.IndexOf(aeCore.g[106]));
                    string value = entry.Substring(entry.IndexOf(aeCore.g[106]) + 1);
                    // A second occurrence turns the stored string into a list of both values.
                    // Later occurrences copy the list, append to the copy and store that, so a
                    // list handed out earlier is never changed afterwards.
                    if (result.ContainsKey(name))
                    {
                        object existing = result[name];
                        if (existing.GetType() == typeof(string))
                        {
                            List<string> values = new List<string>();
                            values.Add((string)existing);
                            values.Add(value);
                            result.Remove(name);
                            result.Add(name, values);
                        }
                        else if (existing.GetType() == typeof(List<string>))
                        {
                            List<string> copy = new List<string>((List<string>)existing);
                            copy.Add(value);
                            result.Remove(name);
                            result.Add(name, copy);
                        }
                    }
                    else
                        result.Add(name, value);
                }
            }
            return result;
        }

        /// <summary>
        /// Removes every entry whose key lacks the leading marker character and keeps the rest; a
        /// null dictionary is ignored.
        /// </summary>
        internal static void KeepPrefixedParameters(Dictionary<string, object> parameters)
        {
            if (parameters != null)
            {
                // The keys are gathered first and removed afterwards, because removing from a
                // Dictionary while enumerating its Keys throws InvalidOperationException.
                List<string> toRemove = new List<string>();
                foreach (string key in parameters.Keys)
                {
                    if (!key.StartsWith(("ᴁ")))
                        toRemove.Add(key);
                }
                foreach (string key in toRemove)
                {
                    parameters.Remove(key);
                }
            }
        }


        /// <summary>
        /// Replaces a value written as "[name]" with the stored parameter whose key is the marker
        /// character followed by that name. For example, the key made of the marker plus "region"
        /// matches "[region]". A list yields its first element, or null when empty. Text that is
        /// not bracketed, or that matches no key, is returned unchanged.
        /// </summary>
        internal static string ResolveParameter(Dictionary<string, object> parameters, string p)
        {
            if (!string.IsNullOrEmpty(p))
            {
                if (p.StartsWith(char.ToString('[')) && p.EndsWith(char.ToString(']')))
                {
                    foreach (string key in parameters.Keys)
                    {
                        if (!string.IsNullOrEmpty(key) && key.StartsWith(("ᴁ"),
                                StringComparison.Ordinal))
                        {
                            // Dropping the key's first character removes the one-character marker,
                            // so the placeholder is compared against the name without it.
                            string placeholder = "[" + key.Substring(1) + "]";
                            if (p == placeholder)
                            {
                                object o = parameters[key];
                                if (o.GetType() == typeof(List<string>))
                                {
                                    List<string> values = (List<string>)o;
                                    if (values.Count > 0)
                                        return values[0];
                                    else
                                        return null;
                                }
                                else if (o.GetType() == typeof(string))
                                {
                                    return (string)o;
                                }
                                else
                                {
                                    return o.ToString();
                                }
                            }
                        }
                    }
                }
            }
            return p;
        }

        /// <summary>
        /// Same parsing and duplicate handling as ParseParameters, but merges the lines into an
        /// existing dictionary. An existing value that is neither a string nor a List&lt;string&gt;
        /// is left as it is, and the new value for that name is dropped.
        /// </summary>
        internal static void AddParameters(Dictionary<string, object> parameters, List<string> lines)
        {
            foreach (string line in lines)
            {
                if (line.StartsWith(aeCore.g[105]))
                {
                    string entry = line.Substring(aeCore.g[105].Length);
                    string name = entry.Substring(0, entry.IndexOf(aeCore.g[106]));
                    string value = entry.Substring(entry.IndexOf(aeCore.g[106]) + 1);
                    if (parameters.ContainsKey(name))
                    {
                        object existing = parameters[name];
                        if (existing.GetType() == typeof(string))
                        {
                            List<string> values = new List<string>();
                            values.Add((string)existing);
                            values.Add(value);
                            parameters.Remove(name);
                            parameters.Add(name, values);
                        }
                        else if (existing.GetType() == typeof(List<string>))
                        {
                            List<string> copy = new List<string>((List<string>)existing);
                            copy.Add(value);
                            parameters.Remove(name);
                            parameters.Add(name, copy);
                        }

                    }
                    else
                        parameters.Add(name, value);
                }
            }
        }

        /// <summary>
        /// Replaces any existing value, whatever its type, so a name that held a list becomes a
        /// single string.
        /// </summary>
        internal static void SetParameter(Dictionary<string, object> parameters, string key, string value)
        {
            if (parameters.ContainsKey(key))
                parameters[key] = value;
            else
                parameters.Add(key, value);
        }
        /// <summary>
        /// List overload: stores the caller's list itself, so later changes the caller makes to
        /// that list show up in the dictionary.
        /// </summary>
        internal static void SetParameter(Dictionary<string, object> parameters, string key, List<string> value)
        {
            if (parameters.ContainsKey(key))
                parameters[key] = value;
            else
                parameters.Add(key, value);
        }

        /// <summary>
        /// Flattens a stored value to one string: a string as it is, a list as its first element,
        /// any other type through ToString. A missing key, a null value or an empty list gives an
        /// empty string rather than null, so callers can test the result with string.IsNullOrEmpty.
        /// </summary>
        internal static string GetParameter(Dictionary<string, object> parameters, string key)
        {
            if (parameters.ContainsKey(key) && parameters[key] != null)
            {
                object o = parameters[key];
                if (o.GetType() == typeof(string))
                    return (string)o;
                else if (o.GetType() == typeof(List<string>))
                {
                    if (((List<string>)o).Count > 0)
                        return ((List<string>)o)[0];
                    else
                        return string.Empty;
                }
                else
                    return o.ToString();
            }
            else
                return string.Empty;
        }


    }
}
