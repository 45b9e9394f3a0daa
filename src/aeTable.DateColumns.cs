/*
 * Converts one table column at a time between numeric, date and text forms, adjusts date columns,
 * and builds a copy of the table without empty rows or columns. Columns live in three stores
 * indexed by column number: AeJ6bzg holds numbers, Ae6xj8wV holds dates and Aex1xZK holds strings.
 * Ae2xw3gb is the row count that sizes every new array. Each conversion reads the source array,
 * fills a fresh array row by row, and hands it to AeXZBk for the same column index. Null rows stay
 * null. The format string picks the case, and the text after its first colon is the case's
 * argument.
 */
using PririTia;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Channels;


namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        /// Turns the numeric column into dates. Rows with no number get null. A format that is not
        /// empty or "DateTime" and starts with neither "Rel" nor "Date" reaches no branch, so
        /// AeXZBk is never called and the column is left as it was.
        /// </summary>
        public void AeQGxY(int columnIndex, string format)
        {
            // The check is an exact, case-sensitive match on "DateTime", while the other branches
            // use case-insensitive prefixes.
            if (string.IsNullOrEmpty(format) || format == "DateTime")
            {
                double?[] numbers = AeJ6bzg[columnIndex];
                DateTime?[] dates = new DateTime?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    if (numbers[row] != null)
                    {
                        // The number is read as an OLE Automation date, counted in days from
                        // 1899-12-30, so 0 gives 1899-12-30 and 1.5 gives 1899-12-31 12:00. Values
                        // outside the range that DateTime can hold throw.
                        dates[row] = DateTime.FromOADate((double)numbers[row]);
                    }
                }
                AeXZBk(columnIndex, dates);
            }

            else if (format.StartsWith("Rel", StringComparison.OrdinalIgnoreCase)) // Relative datetime
            {
                // IndexOf returns -1 when there is no colon, so Substring(0) keeps the whole
                // format string; then no relative name matches and every row stays null.
                string relative = format.Substring(format.IndexOf(':') + 1) ?? string.Empty;
                // DateTime.Today has no time part, so every base date below is midnight and only a
                // fractional offset adds a time of day.
                DateTime today = DateTime.Today;

                double?[] numbers = AeJ6bzg[columnIndex];
                DateTime?[] dates = new DateTime?[Ae2xw3gb];

                // Relative day of week
                if (relative.Equals("thisweekSun", StringComparison.OrdinalIgnoreCase)) // This week (Sunday start)
                {
                    int dayOfWeek = (int)today.DayOfWeek;
                    // DayOfWeek counts Sunday as 0, so the base is this week's Sunday. On a
                    // Wednesday (3) the base is today minus 3 days, and an offset of 2 gives
                    // Tuesday.
                    System.DateTime weekStart = today.AddDays(-dayOfWeek);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            dates[row] = weekStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("thisweekMon", StringComparison.OrdinalIgnoreCase)) // This week (Monday start)
                {
                    int dayOfWeek = (int)today.DayOfWeek;
                    // Sunday is remapped to 7 so that it counts as the end of a Monday-start week.
                    // The base is then the Sunday just before that week's Monday: on a Wednesday
                    // (3) it is today minus 3, so an offset of 1 lands on Monday and 7 lands on
                    // Sunday.
                    if (dayOfWeek == 0) dayOfWeek = 7;
                    System.DateTime weekStart = today.AddDays(-dayOfWeek);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            dates[row] = weekStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("lastweekSun", StringComparison.OrdinalIgnoreCase)) // Last week (Sunday start)
                {
                    int dayOfWeek = (int)today.DayOfWeek;
                    // The extra 7 days moves the same Sunday-based anchor back one week.
                    System.DateTime weekStart = today.AddDays(-dayOfWeek - 7);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            dates[row] = weekStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("lastweekMon", StringComparison.OrdinalIgnoreCase)) // Last week (Monday start)
                {
                    int dayOfWeek = (int)today.DayOfWeek;
                    if (dayOfWeek == 0) dayOfWeek = 7;
                    // This uses the same Sunday-as-7 remap as the Monday-start week, then steps
                    // back 7 days, so offset 1 is last week's Monday.
                    System.DateTime weekStart = today.AddDays(-dayOfWeek - 7);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            dates[row] = weekStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("thismonth", StringComparison.OrdinalIgnoreCase)) // This month
                {
                    System.DateTime monthStart = new System.DateTime(today.Year, today.Month, 1);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            // Offsets count from the 1st, so 0 is the 1st and 14 is the 15th.
                            // Offsets past the month's end roll into the next month.
                            dates[row] = monthStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("lastmonth", StringComparison.OrdinalIgnoreCase)) // Last month
                {
                    // Building the 1st of the month before AddMonths avoids month-length clipping;
                    // in January this gives December 1 of the previous year.
                    System.DateTime monthStart = new System.DateTime(today.Year, today.Month, 1).AddMonths(-1);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            dates[row] = monthStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("thisquarter", StringComparison.OrdinalIgnoreCase)) // This quarter
                {
                    System.DateTime quarterStart = today; // Default to today if something goes wrong
                    // Months 1–3, 4–6, 7–9 and 10–12 map to quarter starts of January, April, July
                    // and October 1.
                    if (today.Month <= 3) quarterStart = new System.DateTime(today.Year, 1, 1);
                    else if (today.Month <= 6) quarterStart = new System.DateTime(today.Year, 4, 1);
                    else if (today.Month <= 9) quarterStart = new System.DateTime(today.Year, 7, 1);
                    else if (today.Month <= 12) quarterStart = new System.DateTime(today.Year, 10, 1);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            dates[row] = quarterStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("lastquarter", StringComparison.OrdinalIgnoreCase)) // Last quarter
                {
                    System.DateTime quarterStart = today;
                    if (today.Month <= 3) quarterStart = new System.DateTime(today.Year, 1, 1);
                    else if (today.Month <= 6) quarterStart = new System.DateTime(today.Year, 4, 1);
                    else if (today.Month <= 9) quarterStart = new System.DateTime(today.Year, 7, 1);
                    else if (today.Month <= 12) quarterStart = new System.DateTime(today.Year, 10, 1);
                    // Stepping back three months from the current quarter start crosses the year
                    // when needed: in February this gives October 1 of the previous year.
                    quarterStart = quarterStart.AddMonths(-3);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            dates[row] = quarterStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("thisyear", StringComparison.OrdinalIgnoreCase)) // This year
                {
                    System.DateTime yearStart = new System.DateTime(today.Year, 1, 1);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            dates[row] = yearStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("lastyear", StringComparison.OrdinalIgnoreCase)) // Last year
                {
                    System.DateTime yearStart = new System.DateTime(today.Year - 1, 1, 1);

                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            dates[row] = yearStart.AddDays((double)numbers[row]);
                        }
                    }
                }
                else if (relative.Equals("thisweek", StringComparison.OrdinalIgnoreCase)) // This ISO-8601 week
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            // Convert.ToInt32 rounds to the nearest integer with ties going to the
                            // even one, so 2.5 becomes 2 and 3.5 becomes 4. The number is passed
                            // to aeCore.Ae2qGv8v together with the current year.
                            dates[row] = aeCore.Ae2qGv8v(today.Year, Convert.ToInt32(numbers[row]));
                        }
                    }
                }
                else if (relative.Equals("lastweek", StringComparison.OrdinalIgnoreCase)) // Last ISO-8601 week
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            // This passes the previous calendar year with the row's week number.
                            // It does not step back one week from today.
                            dates[row] = aeCore.Ae2qGv8v(today.Year - 1, Convert.ToInt32(numbers[row]));
                        }
                    }
                }
                else if (relative.Equals("thismonthnum", StringComparison.OrdinalIgnoreCase)) // This month number (1-12)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            // The number is the month, giving the 1st of that month in the current
                            // year. A value that rounds outside 1–12 makes the DateTime
                            // constructor throw ArgumentOutOfRangeException.
                            dates[row] = new System.DateTime(today.Year, Convert.ToInt32(numbers[row]), 1);
                        }
                    }
                }
                else if (relative.Equals("lastmonthnum", StringComparison.OrdinalIgnoreCase)) // Last month number (1-12)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            // This is the same as the month-number case but in the previous
                            // calendar year, so 3 gives March 1 of last year.
                            dates[row] = new System.DateTime(today.Year - 1, Convert.ToInt32(numbers[row]), 1);
                        }
                    }
                }
                else if (relative.Equals("thisquarternum", StringComparison.OrdinalIgnoreCase)) // This quarter number (1-4)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            // The double is compared with the constants exactly, so only 1.0, 2.0,
                            // 3.0 and 4.0 set a date. A value such as 2.5 or 5 leaves the row
                            // null.
                            switch (numbers[row])
                            {
                                case 1: dates[row] = new System.DateTime(today.Year, 1, 1); break;
                                case 2: dates[row] = new System.DateTime(today.Year, 4, 1); break;
                                case 3: dates[row] = new System.DateTime(today.Year, 7, 1); break;
                                case 4: dates[row] = new System.DateTime(today.Year, 10, 1); break;
                            }
                        }
                    }
                }
                else if (relative.Equals("lastquarternum", StringComparison.OrdinalIgnoreCase)) // Last quarter number (1-4)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            // These are the same quarter starts as in the current-year case, taken
                            // in the previous year.
                            switch (numbers[row])
                            {
                                case 1: dates[row] = new System.DateTime(today.Year - 1, 1, 1); break;
                                case 2: dates[row] = new System.DateTime(today.Year - 1, 4, 1); break;
                                case 3: dates[row] = new System.DateTime(today.Year - 1, 7, 1); break;
                                case 4: dates[row] = new System.DateTime(today.Year - 1, 10, 1); break;
                            }
                        }
                    }
                }
                else if (relative.Equals("Year", StringComparison.OrdinalIgnoreCase)) // Year number
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (numbers[row] != null)
                        {
                            // The number is the year itself, rounded with Convert.ToInt32, giving
                            // January 1. Years outside 1–9999 throw.
                            dates[row] = new System.DateTime(Convert.ToInt32(numbers[row]), 1, 1);
                        }
                    }
                }


                // This is reached for any "Rel" format, even when the relative name matched no
                // branch, in which case the column is replaced with an all-null array.
                AeXZBk(columnIndex, dates);
            }
            else if (format.StartsWith("Date", StringComparison.OrdinalIgnoreCase)) // Date format
            {
                System.DateTime baseDate = DateTime.Today;
                // When TryParse fails it sets baseDate to DateTime.MinValue (0001-01-01), so the
                // base is set back to today afterwards.
                Boolean parsed = DateTime.TryParse(format.Substring(format.IndexOf(':') + 1), out baseDate);
                if (!parsed) baseDate = DateTime.Today;

                // The text after the colon is parsed with the current culture, so "03/04/2024" can
                // mean March 4 or April 3 depending on the machine.
                double?[] numbers = AeJ6bzg[columnIndex];
                DateTime?[] dates = new DateTime?[Ae2xw3gb];
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    if (numbers[row] != null)
                    {
                        // This works like the relative cases but from the parsed date. AddDays
                        // keeps fractions, so with a base of 2024-01-01, an offset of 1.5 gives
                        // 2024-01-02 12:00.
                        dates[row] = baseDate.AddDays((double)numbers[row]);
                    }
                }
                AeXZBk(columnIndex, dates);
            }
        }
        /// <summary>
        /// Turns the date column into text. The format chooses between Unix-style numbers and a
        /// pattern with an optional "(Local)" or "(UTC)" suffix that converts each value first.
        /// Unlike the other conversions, the keyword checks here use case-sensitive Contains, so
        /// the keyword may appear anywhere in the string.
        /// </summary>
        public void Ae5jjY9x(int columnIndex, string format)
        {
            // This pattern is used whenever the format carries no "Dec:" pattern of its own.
            string dateFormat = "MM/dd/yyyy HH:mm:ss";
            // The current culture also replaces the "/" and ":" placeholders in the pattern, so
            // under a culture whose date separator is "." the default prints 03.15.2024.
            CultureInfo culture = CultureInfo.CurrentCulture;
            string formatSpec = format;
            Boolean toLocal = false;
            Boolean toUtc = false;
            // Rows that are null, or that no branch fills, stay null in the text column.
            string?[] texts = new string[Ae2xw3gb];
            DateTime?[] dates = Ae6xj8wV[columnIndex];

            // An empty format leaves texts all null, and that array is still handed to AeXZBk
            // below, so the column becomes empty text.
            if (string.IsNullOrEmpty(format))
            {
                // Do nothing
            }
            else if (format.Contains("UnixMs")) // Unix Milliseconds formatting
            {
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    if (dates[row] is DateTime date)
                    {
                        // This writes the value from aeCore.AeJ4qX2z as text using its default
                        // ToString.
                        texts[row] = (aeCore.AeJ4qX2z(date)).ToString();
                    }
                }
            }
            else if (format.Contains("UnixS")) // Unix Seconds formatting
            {
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    if (dates[row] is DateTime date)
                    {
                        // The "F0" format prints the value from aeCore.Aex3yXq with no decimal
                        // places, rounding any fraction.
                        texts[row] = (aeCore.Aex3yXq(date)).ToString("F0");
                    }
                }
            }
            else
            {
                // The "(Local)" check runs first, so a format containing both suffixes is treated
                // as local.
                if (format.Contains("(Local)"))
                {
                    toLocal = true;
                    // The suffix must follow the last space. Everything before it is kept as the
                    // pattern spec. A format with no space leaves an empty pattern spec.
                    formatSpec = format.Substring(0, Math.Max(0, format.LastIndexOf(' ')));
                }
                else if (format.Contains("(UTC)"))
                {
                    toUtc = true;
                    formatSpec = format.Substring(0, Math.Max(0, format.LastIndexOf(' ')));
                }


                // The pattern follows the first colon, so "Dec:HH:mm (UTC)" gives the spec
                // "Dec:HH:mm" and the pattern "HH:mm". A spec without the "Dec" prefix keeps the
                // default pattern.
                if ((formatSpec ?? string.Empty).StartsWith("Dec", StringComparison.OrdinalIgnoreCase)) // Specified format
                {
                    dateFormat = formatSpec.Substring(formatSpec.IndexOf(':') + 1);
                }

                if (toLocal) // Formatting local time
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            // ToLocalTime treats a value whose Kind is Unspecified as UTC and
                            // returns a Local value unchanged. The null fallback is never used,
                            // because the row was checked just above.
                            DateTime local = (dates[row] ?? DateTime.MinValue).ToLocalTime();
                            texts[row] = local.ToString(dateFormat, culture);
                        }
                    }
                }
                else if (toUtc) // Formatting UTC time
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            // ToUniversalTime treats an Unspecified value as local time, so the
                            // shift depends on the machine's time zone.
                            DateTime utc = (dates[row] ?? DateTime.MinValue).ToUniversalTime();
                            texts[row] = utc.ToString(dateFormat, culture);
                        }
                    }
                }
                else // Formatting time without local offset
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            // The value is printed as stored, with no time-zone conversion.
                            texts[row] = ((dates[row] ?? DateTime.MinValue)).ToString(dateFormat, culture);
                        }
                    }
                }
            }

            AeXZBk(columnIndex, texts);
        }
        /// <summary>
        /// Turns the date column into numbers. Formats are empty or "DateTime" for OLE Automation
        /// dates, "Date:&lt;text&gt;" for whole days since a date, and "Numeric:&lt;part&gt;" for
        /// one component. An unmatched part, or a format in no branch, leaves every row null and
        /// still replaces the column.
        /// </summary>
        public void AeQgXB(int columnIndex, string format)
        {
            DateTime?[] dates = Ae6xj8wV[columnIndex];
            double?[] numbers = new double?[Ae2xw3gb];

            if (string.IsNullOrEmpty(format) || format == "DateTime")
            {
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    if (dates[row] != null)
                    {
                        // This is the inverse of FromOADate: 1899-12-31 12:00 gives 1.5.
                        numbers[row] = ((DateTime)dates[row]).ToOADate();
                    }
                }

            }
            else if (format.StartsWith("Date", StringComparison.OrdinalIgnoreCase)) // If converting to difference from a set date
            {
                string dateText = format.Substring(format.IndexOf(':') + 1);
                // Convert.ToDateTime parses with the current culture and throws FormatException on
                // unreadable text, whereas the Date case in AeQGxY falls back to today.
                DateTime baseDate = Convert.ToDateTime(dateText);

                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    if (dates[row] != null)
                    {
                        // TimeSpan.Days drops the fractional part toward zero, so a value 2.75
                        // days after the base gives 2 and one 1.5 days before it gives -1.
                        numbers[row] = Convert.ToDouble(((DateTime)dates[row] - baseDate).Days);

                    }
                }
            }
            else if (format.StartsWith("Numeric", StringComparison.OrdinalIgnoreCase))
            {
                // With no colon, part is the whole format string, which matches no component.
                string part = format.Substring(format.IndexOf(':') + 1);
                if (part.Equals("hour", StringComparison.OrdinalIgnoreCase)) // Hour of day (0-23)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            numbers[row] = ((double)((DateTime)dates[row]).Hour);
                        }
                    }
                }

                else if (part.Equals("weekday0", StringComparison.OrdinalIgnoreCase)) // Day of each week (Sunday = 0)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            numbers[row] = Convert.ToDouble((int)((DateTime)dates[row]).DayOfWeek);
                        }
                    }
                }
                else if (part.Equals("weekday1", StringComparison.OrdinalIgnoreCase)) // Day of each week (Monday = 0)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            // Shifting by one makes Monday 0. Sunday becomes -1 and is wrapped to
                            // 6, so Saturday is 5.
                            int weekday = (int)((DateTime)dates[row]).DayOfWeek - 1;
                            if (weekday < 0) weekday += 7;
                            numbers[row] = Convert.ToDouble(weekday);
                        }
                    }
                }
                else if (part.Equals("day", StringComparison.OrdinalIgnoreCase)) // Day of each month
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            numbers[row] = ((DateTime)dates[row]).Day;
                        }
                    }
                }
                else if (part.Equals("quarter", StringComparison.Ordinal)) // Day of each quarter; "Quarter" gives the quarter number
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            DateTime date = ((DateTime)dates[row]);
                            // The count is zero-based from the quarter start. 2024-05-15 18:00
                            // minus April 1 is 44.75 days, and Days keeps 44.
                            if (date.Month <= 3) numbers[row] = Convert.ToDouble((date - new System.DateTime(date.Year, 1, 1)).Days);
                            else if (date.Month <= 6) numbers[row] = Convert.ToDouble((date - new System.DateTime(date.Year, 4, 1)).Days);
                            else if (date.Month <= 9) numbers[row] = Convert.ToDouble((date - new System.DateTime(date.Year, 7, 1)).Days);
                            else if (date.Month <= 12) numbers[row] = Convert.ToDouble((date - new System.DateTime(date.Year, 10, 1)).Days);
                        }
                    }
                }
                else if (part.Equals("yearday", StringComparison.OrdinalIgnoreCase)) // Day of the year (1-366)
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            numbers[row] = ((DateTime)dates[row]).DayOfYear;
                        }
                    }
                }
                else if (part.Equals("UnixMS", StringComparison.OrdinalIgnoreCase))
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] is DateTime date)
                        {
                            // This stores the value from aeCore.AeJ4qX2z converted to double.
                            numbers[row] = Convert.ToDouble(aeCore.AeJ4qX2z(date));
                        }
                    }
                }
                else if (part.Equals("UnixS", StringComparison.OrdinalIgnoreCase) || part.Equals("UnixE", StringComparison.OrdinalIgnoreCase))
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] is DateTime date)
                        {
                            // "UnixS" and "UnixE" are both matched here and produce the same value
                            // from aeCore.Aex3yXq.
                            numbers[row] = Convert.ToDouble(aeCore.Aex3yXq(date));
                        }
                    }
                }
                else if (part.Equals("Month", StringComparison.OrdinalIgnoreCase))
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            // Convert.ToDateTime on a boxed DateTime returns the same value, so
                            // this is the calendar month, 1–12.
                            numbers[row] = (Convert.ToDateTime(dates[row]).Month);
                        }
                    }
                }
                else if (part.Equals("Quarter", StringComparison.OrdinalIgnoreCase))
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            DateTime date = Convert.ToDateTime(dates[row]);
                            // A format whose part is "quarter" in lowercase never reaches this
                            // branch, because the exact-case check above takes it first.
                            if (date.Month <= 3) numbers[row] = 1;
                            else if (date.Month <= 6) numbers[row] = 2;
                            else if (date.Month <= 9) numbers[row] = 3;
                            else if (date.Month <= 12) numbers[row] = 4;
                        }
                    }
                }
                else if (part.Equals("Year", StringComparison.OrdinalIgnoreCase))
                {
                    for (int row = 0; row < Ae2xw3gb; row++)
                    {
                        if (dates[row] != null)
                        {
                            numbers[row] = Convert.ToDateTime(dates[row]).Year;
                        }
                    }
                }
            }


            // Like the other conversions, this replaces the column through AeXZBk with an array of
            // Ae2xw3gb rows.
            AeXZBk(columnIndex, numbers);
        }

        /// <summary>
        /// Changes the date column's values in place by writing into the array read from Ae6xj8wV.
        /// There is no AeXZBk call. The formats are exact, case-sensitive matches, and any other
        /// string changes nothing.
        /// </summary>
        public void AeJjYJ(int columnIndex, string format) // Adjusting a datetime column
        {
            DateTime?[] dates = Ae6xj8wV[columnIndex];

            if (string.IsNullOrEmpty(format) || format == "nohms") // Removing time component from DateTime
            {
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    DateTime? value = dates[row];
                    // The three-part constructor drops the time and returns Kind Unspecified, so a
                    // UTC or Local marker is lost. That changes how a later ToLocalTime or
                    // ToUniversalTime treats the value.
                    if (value != null) dates[row] = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day);
                }
            }
            else if (format == "nodayhms") // Removing day and time components from DateTime
            {
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    DateTime? value = dates[row];
                    // This keeps the year and month and moves the value to the 1st at midnight, so
                    // 2024-05-15 18:30 becomes 2024-05-01.
                    if (value != null) dates[row] = new DateTime(value.Value.Year, value.Value.Month, 1);
                }
            }
            else if (format == "justhms") // Removing date component from DateTime
            {
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    DateTime? value = dates[row];
                    // Hours, minutes and seconds are put on 0001-01-01. Milliseconds are dropped,
                    // and the Kind becomes Unspecified.
                    if (value != null) dates[row] = new DateTime(1, 1, 1, value.Value.Hour, value.Value.Minute, value.Value.Second);
                }
            }
            else if (format == "(Local)") // Changing DateTime to Local
            {
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    DateTime? value = dates[row];
                    // As in the text conversion, Unspecified values are treated as UTC when
                    // shifted to local time.
                    if (value != null) dates[row] = value.Value.ToLocalTime();
                }
            }
            else if (format == "(UTC)") // Changing DateTime to UTC
            {
                for (int row = 0; row < Ae2xw3gb; row++)
                {
                    DateTime? value = dates[row];
                    // Unspecified values are treated as local time here, so the result depends on
                    // the machine's time zone.
                    if (value != null) dates[row] = value.Value.ToUniversalTime();
                }
            }
        }

        ////// Internal functions used by other aeModels //////



        public aeTable AeG4xx(bool removeEmptyRows, bool removeEmptyColumns) // Remove empties or NAs
        {
            // Builds and returns a new table. The source table is not changed. Rows are chosen
            // first, then every column is copied through the kept rows in column order.
            aeTable result = new aeTable();
            // These are the source row numbers to copy, in ascending order. With removeEmptyRows
            // false this is every row.
            List<int> keptRows = new List<int>();
            for (int row = 0; row < Ae2xw3gb; row++)
            {
                Boolean hasData = true;
                // A row is kept as soon as any string, numeric or date column holds a non-null
                // value at that row. An empty string counts as data here. Only columns listed in
                // each store's Keys are checked.
                if (removeEmptyRows)
                {
                    hasData = false;
                    foreach (int column in Aex1xZK.Keys)
                    {
                        if (Aex1xZK[column][row] != null) { hasData = true; break; }
                    }
                    if (!hasData)
                    {
                        foreach (int column in AeJ6bzg.Keys)
                        {
                            if (AeJ6bzg[column][row] != null) { hasData = true; break; }
                        }
                    }
                    if (!hasData)
                    {
                        foreach (int column in Ae6xj8wV.Keys)
                        {
                            if (Ae6xj8wV[column][row] != null) { hasData = true; break; }
                        }
                    }
                }
                // For example, with three rows where only row 1 is null in every column, keptRows
                // becomes [0, 2] and each copied column has 2 rows.
                if (hasData) keptRows.Add(row);
            }
            int rowCount = keptRows.Count;

            for (int column = 0; column < Aejk8zw.Count; column++)
            {
                // Ae3xzj4x gives the column's type: 1 reads strings, 2 numbers and 3 dates. Any
                // other type skips the emptiness test and passes only the column's name from
                // Aejk8zw to result.Aej1wqy.
                int columnType = Ae3xzj4x[column];
                if (columnType == 1)
                {
                    bool keep = false;
                    if (removeEmptyColumns)
                    {
                        foreach (int row in keptRows)
                        {
                            // Unlike the row test, a string column counts as empty when every kept
                            // row is null or "". So a row kept only for an empty string can still
                            // lose that column.
                            if (!String.IsNullOrEmpty(Aex1xZK[column][row])) { keep = true; break; }
                        }
                    }
                    else keep = true;
                    if (keep)
                    {
                        string[] strings = new string[rowCount];
                        int index = 0;
                        foreach (int row in keptRows)
                        {
                            strings[index] = Aex1xZK[column][row];
                            index++;
                        }
                        // Values are packed by position in keptRows, so source row 2 becomes row 1
                        // of the new column when row 1 was dropped. The column's name is carried
                        // over from Aejk8zw.
                        result.addColumn(strings, Aejk8zw[column]);
                    }
                }
                else if (columnType == 2)
                {
                    bool keep = false;
                    if (removeEmptyColumns)
                    {
                        foreach (int row in keptRows)
                        {
                            if (AeJ6bzg[column][row] != null) { keep = true; break; }
                        }
                    }
                    else keep = true;
                    if (keep)
                    {
                        double?[] numbers = new double?[rowCount];
                        int index = 0;
                        foreach (int row in keptRows)
                        {
                            numbers[index] = AeJ6bzg[column][row];
                            index++;
                        }
                        result.addColumn(numbers, Aejk8zw[column]);
                    }
                }
                else if (columnType == 3)
                {
                    bool keep = false;
                    if (removeEmptyColumns)
                    {
                        foreach (int row in keptRows)
                        {
                            if (Ae6xj8wV[column][row] != null) { keep = true; break; }
                        }
                    }
                    else keep = true;
                    if (keep)
                    {
                        DateTime?[] dates = new DateTime?[rowCount];
                        int index = 0;
                        foreach (int row in keptRows)
                        {
                            dates[index] = Ae6xj8wV[column][row];
                            index++;
                        }
                        result.addColumn(dates, Aejk8zw[column]);
                    }
                }
                else result.Aej1wqy(Aejk8zw[column]);

            }
            // When both flags are false the result holds every row and every column in the
            // original order.
            return result;
        }
    }
}
