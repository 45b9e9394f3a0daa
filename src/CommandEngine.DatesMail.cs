/*
 * Resolves report dates, orders table rows and sends mail for the command engine, taking every
 * literal key, marker and message from the aeCore.g string table. Ae0jvQx picks an end date from
 * stored values in a fixed precedence. Aejb8jY fills whichever of a start or end date is blank by
 * shifting the other by a stored count and period. AeXw8k4w orders rows level by level: it sorts
 * the current rows on one column with the index heap sort in Aek9x3vB, Ae1jXQ8y, AeXqkX and
 * AeXQ4kK, then recurses into each run of equal values. Three senders post a MIME message, post a
 * JSON message, or use SMTP; the SMTP sender holds a static semaphore while it swaps the
 * process-wide certificate callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace PririTia
{
    public partial class CommandEngine
    {
        /// <summary>
        /// Returns an end date string, or null when cancellation was already requested. A non-empty
        /// batch_end_date is returned exactly as stored, without reformatting. Otherwise a
        /// non-empty end_date_function selects a date computed from DateTime.Today and formatted
        /// with dateFormat. Otherwise the specific date is used.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> Ae0jvQx(string dateFormat, System.Threading.CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            string batchEndDate = Ae2x1kQv(aeCore.g[794]); //batch_end_date
            string endDateFunction = Ae2x1kQv(aeCore.g[795]); //end_date_function
            // The specific date is read from g[796] first, and g[797] is consulted only when that
            // yields null or empty.
            string specificEndDate = Ae2x1kQv(aeCore.g[796], dateFormat); //end_date_specific
            if (string.IsNullOrEmpty(specificEndDate)) specificEndDate = Ae2x1kQv(aeCore.g[797], dateFormat); //end_date

            // The precedence holds even when all three values are set: a batch date beats a
            // function, and a function beats a specific date.
            if (!string.IsNullOrEmpty(batchEndDate))
            {
                return batchEndDate;
            }
            else if (!string.IsNullOrEmpty(endDateFunction))
            {
                // Computed dates use today's local date at midnight. Some branches match the
                // function by exact equality and others by prefix (StartsWith), so a value for
                // g[354], g[355], g[356], g[360] or g[361] only has to begin with that entry.
                DateTime today = DateTime.Today;

                if (endDateFunction.Equals(aeCore.g[350], StringComparison.Ordinal))
                {
                    return today.ToString(dateFormat);
                }
                else if (endDateFunction.Equals(aeCore.g[351], StringComparison.Ordinal))
                {
                    DateTime result = today.AddDays(-1);
                    return result.ToString(dateFormat);
                }

                else if (endDateFunction.Equals(aeCore.g[352], StringComparison.Ordinal))//Next week end
                {
                    // DayOfWeek counts Sunday as 0 and Saturday as 6, so this moves forward to
                    // Saturday. On Wednesday (3) the shift is 3; on Saturday it is 0 and today is
                    // returned.
                    int dayShift = 6 - (int)today.DayOfWeek;
                    if (dayShift < 0) dayShift += 7;
                    DateTime result = today.AddDays(dayShift);
                    return result.ToString(dateFormat);
                }

                else if (endDateFunction.Equals(aeCore.g[353], StringComparison.Ordinal))//This week end
                {
                    // Moves forward to the next Sunday. On Wednesday 0 - 3 = -3, plus 7 gives 4;
                    // on Sunday the shift stays 0 and today is returned.
                    int dayShift = 0 - (int)today.DayOfWeek;
                    if (dayShift < 0) dayShift += 7;
                    DateTime result = today.AddDays(dayShift);
                    return result.ToString(dateFormat);
                }

                else if (endDateFunction.StartsWith(aeCore.g[354], StringComparison.Ordinal))//This month end
                {
                    // Last day of this month: the first of the month, plus one month, minus one
                    // day, so 2024-02-10 gives 2024-02-29.
                    DateTime result = new DateTime(today.Year, today.Month, 1);
                    result = result.AddMonths(1);
                    result = result.AddDays(-1);
                    return result.ToString(dateFormat);
                }

                else if (endDateFunction.StartsWith(aeCore.g[355], StringComparison.Ordinal))//This quarter end
                {
                    // Quarter ends are fixed calendar dates of this year: months 1-3 give 31
                    // March, 4-6 give 30 June, 7-9 give 30 September, and 10-12 give 31 December.
                    int month = today.Month;
                    if (month < 4)
                    {
                        DateTime result = new DateTime(today.Year, 3, 31);
                        return result.ToString(dateFormat);
                    }
                    else if (month < 7)
                    {
                        DateTime result = new DateTime(today.Year, 6, 30);
                        return result.ToString(dateFormat);
                    }
                    else if (month < 10)
                    {
                        DateTime result = new DateTime(today.Year, 9, 30);
                        return result.ToString(dateFormat);
                    }
                    else
                    {
                        DateTime result = new DateTime(today.Year, 12, 31);
                        return result.ToString(dateFormat);
                    }
                }

                else if (endDateFunction.StartsWith(aeCore.g[356], StringComparison.Ordinal))//This year end
                {
                    DateTime result = new DateTime(today.Year, 12, 31);
                    return result.ToString(dateFormat);
                }

                else if (endDateFunction.Equals(aeCore.g[357], StringComparison.Ordinal))
                {
                    // Goes back DayOfWeek plus one days, which always lands on the most recent
                    // Saturday before today. Wednesday (3) goes back 4, Sunday (0) goes back 1,
                    // and Saturday (6) goes back 7.
                    int dayShift = (int)today.DayOfWeek - ((int)(DayOfWeek.Sunday));
                    dayShift++;
                    DateTime result = today.AddDays(-dayShift);
                    return result.ToString(dateFormat);
                }
                else if (endDateFunction.Equals(aeCore.g[358], StringComparison.Ordinal))//Current week beginning
                {
                    // Going back DayOfWeek days gives this week's Sunday, which ends the previous
                    // Monday-based week; on a Sunday it goes back a full week.
                    int dayShift = (int)today.DayOfWeek - ((int)(DayOfWeek.Sunday));
                    if (dayShift == 0) dayShift = 7;
                    DateTime result = today.AddDays(-dayShift);
                    return result.ToString(dateFormat);
                }

                else if (endDateFunction.Equals(aeCore.g[359], StringComparison.Ordinal))
                {
                    // Last day of the previous month: the first of this month minus one day, so
                    // 2024-03-15 gives 2024-02-29 and any January date gives 31 December of last
                    // year.
                    DateTime result = new DateTime(today.Year, today.Month, 1);
                    result = result.AddDays(-1);
                    return result.ToString(dateFormat);
                }

                else if (endDateFunction.StartsWith(aeCore.g[360], StringComparison.Ordinal))
                {
                    // End of the previous quarter. In months 1-3 this is 31 December of last year;
                    // otherwise it is the end of the preceding quarter of this year.
                    int month = today.Month;
                    if (month < 4)
                    {
                        DateTime result = new DateTime(today.Year - 1, 12, 31);
                        return result.ToString(dateFormat);
                    }
                    else if (month < 7)
                    {
                        DateTime result = new DateTime(today.Year, 3, 31);
                        return result.ToString(dateFormat);
                    }
                    else if (month < 10)
                    {
                        DateTime result = new DateTime(today.Year, 6, 30);
                        return result.ToString(dateFormat);
                    }
                    else
                    {
                        DateTime result = new DateTime(today.Year, 9, 30);
                        return result.ToString(dateFormat);
                    }
                }

                else if (endDateFunction.StartsWith(aeCore.g[361], StringComparison.Ordinal))
                {
                    // Always 31 December of the year before today's year.
                    DateTime result = new DateTime(today.Year - 1, 12, 31);
                    return result.ToString(dateFormat);
                }
            }
            else if (!string.IsNullOrEmpty(specificEndDate))//date entered in textbox
            {
                // A specific date containing the g[56] marker is not returned literally. It is
                // handed to Ae9qJy0q with g[793] and the same token, and that result is returned
                // as is.
                if (specificEndDate.Contains(aeCore.g[56]))
                {
                    return await Ae9qJy0q(specificEndDate, aeCore.g[793], cts);
                }
                else return specificEndDate;
            }
            // Reached when none of the three values is set, or when a function value matches none
            // of the branches above.
            return aeCore.g[280];
        }

        /// <summary>
        /// Fills whichever date is blank from the other, using the count in Data_date_shift_number
        /// and the unit in Data_date_shift_period, so the range covers that many units inclusively.
        /// When startDate is set, endDate is overwritten even if it already held a value. When
        /// neither date is set, or the count is not an integer, nothing changes. Each assignment is
        /// the final step of its branch, so if an exception is swallowed below, both dates stay as
        /// they came in.
        /// </summary>
        internal void Aejb8jY(ref string startDate, ref string endDate, string dateFormat) //Populate End Date/Start Date in case left blank
        {
            try
            {
                // Dates are read by character position, so this runs only when the format contains
                // all three tokens and each non-empty date has exactly the format's length, for
                // example a 10-character date for a 10-character format. An empty date passes this
                // test.
                if (dateFormat.Contains(aeCore.g[798]) && dateFormat.Contains(aeCore.g[799]) && dateFormat.Contains(aeCore.g[800]) && (startDate.Length == 0 || dateFormat.Length == startDate.Length)
                 && (endDate.Length == 0 || dateFormat.Length == endDate.Length))
                {
                    string shiftNumberText = Ae2x1kQv(aeCore.g[650]); //Data_date_shift_number
                    string shiftPeriod = Ae2x1kQv(aeCore.g[801]); //Data_date_shift_period
                    int number = 0;

                    int year = 0;
                    int month = 0;
                    int day = 0;

                    // The positions of g[802], g[803] and g[804] in the format mark where a
                    // 4-digit year, a 2-digit month and a 2-digit day start in the date strings.
                    int yearIndex = dateFormat.IndexOf(aeCore.g[802]);
                    int monthIndex = dateFormat.IndexOf(aeCore.g[803]);
                    int dayIndex = dateFormat.IndexOf(aeCore.g[804]);

                    bool parsed = int.TryParse(shiftNumberText,out number);

                    if (parsed)
                    {
                        if (!string.IsNullOrEmpty(startDate))//start date exists, populate end date
                        {
                            // The TryParse results are not checked. A part that fails to parse
                            // leaves 0, the DateTime constructor then throws, and the catch leaves
                            // both dates unchanged.
                            parsed = int.TryParse(startDate.Substring(yearIndex, 4),out year);
                            parsed = int.TryParse(startDate.Substring(monthIndex, 2), out month);
                            parsed = int.TryParse(startDate.Substring(dayIndex, 2), out day);

                            DateTime baseDate = new DateTime(year, month, day);

                            // This branch compares shiftPeriod as given, while the backward branch
                            // below compares its lowercased form against the same g entries.
                            if (shiftPeriod == aeCore.g[805])
                            {
                                // Inclusive day count: a start of 2024-01-10 with 7 gives
                                // 2024-01-16, and a count of 1 gives the start date itself.
                                endDate = baseDate.AddDays(number - 1).ToString(dateFormat);
                            }
                            else if (shiftPeriod == aeCore.g[806])
                            {
                                // Weeks are 7-day blocks counted inclusively: a start of
                                // 2024-01-10 with 2 gives 13 days later, 2024-01-23.
                                endDate = baseDate.AddDays((number * 7) - 1).ToString(dateFormat);
                            }
                            else if (shiftPeriod == aeCore.g[807])
                            {
                                // Gives one day before the same day number, that many months
                                // later: 2024-01-15 with 1 gives 2024-02-14. AddMonths clamps to
                                // the month's last day first, so 2024-01-31 with 1 becomes
                                // 2024-02-29 and then 2024-02-28.
                                endDate = baseDate.AddMonths(number).AddDays(-1).ToString(dateFormat);
                            }
                            else if (shiftPeriod == aeCore.g[808])
                            {
                                // The result is the last day of a calendar quarter, not a fixed
                                // number of days. The start's own quarter counts as the first
                                // unit, and each further unit moves one quarter on, wrapping from
                                // 4 to 1 into the next year.
                                int quarterYear = baseDate.Year;
                                int baseMonth = baseDate.Month;
                                int quarter = 0;

                                if (baseMonth < 4) quarter = 1;//year q1 logic
                                else if (baseMonth < 7) quarter = 2;
                                else if (baseMonth < 10) quarter = 3;
                                else quarter = 4;

                                // The loop runs number - 1 times, so a count of 0 or 1 keeps the
                                // start's quarter. A February start with 3 moves from Q1 to Q3 and
                                // ends on 30 September; a November start with 2 ends on 31 March
                                // of the next year.
                                for (int step = 2; step <= number; step++)
                                {
                                    quarter++;
                                    if (quarter > 4)
                                    {
                                        quarter = 1;
                                        quarterYear++;
                                    }
                                }
                                if (quarter == 1) endDate = new DateTime(quarterYear, 3, 31).ToString(dateFormat); //q1
                                else if (quarter == 2) endDate = new DateTime(quarterYear, 6, 30).ToString(dateFormat);
                                else if (quarter == 3) endDate = new DateTime(quarterYear, 9, 30).ToString(dateFormat);
                                else endDate = new DateTime(quarterYear, 12, 31).ToString(dateFormat);
                            }
                            else if (shiftPeriod == aeCore.g[809])
                            {
                                // A start of 2024-01-15 with 1 gives 2025-01-14.
                                endDate = baseDate.AddYears(number).AddDays(-1).ToString(dateFormat);
                            }
                        }
                        else if (!string.IsNullOrEmpty(endDate))//start date not exists , populate start date
                        {
                            // Mirrors the forward case: the end date is parsed the same way, and
                            // the start is moved back so that the range again covers number units
                            // inclusively.
                            parsed = int.TryParse(endDate.Substring(yearIndex, 4), out year);
                            parsed = int.TryParse(endDate.Substring(monthIndex, 2), out month);
                            parsed = int.TryParse(endDate.Substring(dayIndex, 2), out day);

                            DateTime baseDate = new DateTime(year, month, day);

                            if (shiftPeriod.ToLower() == aeCore.g[805])
                            {
                                // An end of 2024-01-16 with 7 gives 2024-01-10.
                                startDate = baseDate.AddDays(-(number - 1)).ToString(dateFormat);
                            }
                            else if (shiftPeriod.ToLower() == aeCore.g[806])
                            {
                                // An end of 2024-01-23 with 2 goes back 13 days to 2024-01-10.
                                startDate = baseDate.AddDays(-(number * 7) + 1).ToString(dateFormat);
                            }
                            else if (shiftPeriod.ToLower() == aeCore.g[807])
                            {
                                // Steps one day past the end, then back number months: 2024-02-14
                                // with 1 gives 2024-02-15 and then 2024-01-15.
                                startDate = baseDate.AddDays(1).AddMonths(-number).ToString(dateFormat);
                            }
                            else if (shiftPeriod.ToLower() == aeCore.g[808])
                            {
                                // Counts back from the end's quarter and returns the first day of
                                // the quarter it reaches. An August end with 2 moves from Q3 to Q2
                                // and gives 1 April; a February end with 2 gives 1 October of the
                                // previous year.
                                int quarterYear = baseDate.Year;
                                int baseMonth = baseDate.Month;
                                int quarter = 0;

                                if (baseMonth < 4) quarter = 1;//year q1 logic
                                else if (baseMonth < 7) quarter = 2;
                                else if (baseMonth < 10) quarter = 3;
                                else quarter = 4;

                                for (int step = 2; step <= number; step++)
                                {
                                    quarter--;
                                    if (quarter < 1)
                                    {
                                        quarter = 4;
                                        quarterYear--;
                                    }
                                }
                                if (quarter == 1) startDate = new DateTime(quarterYear, 1, 1).ToString(dateFormat); //q1
                                else if (quarter == 2) startDate = new DateTime(quarterYear, 4, 1).ToString(dateFormat);
                                else if (quarter == 3) startDate = new DateTime(quarterYear, 7, 1).ToString(dateFormat);
                                else startDate = new DateTime(quarterYear, 10, 1).ToString(dateFormat);
                            }
                            else if (shiftPeriod.ToLower() == aeCore.g[809])
                            {
                                // An end of 2025-01-14 with 1 gives 2025-01-15 and then
                                // 2024-01-15.
                                startDate = baseDate.AddDays(1).AddYears(-number).ToString(dateFormat);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends table row numbers to orderedRows in nested sort order, one level for each entry
        /// in links. Returns null on success, or an error string that stops the whole recursion.
        /// rowIndices is the row set for this level, and null means every row. Each level sorts its
        /// rows on one column, passes each run of equal values to the next level, and appends
        /// single rows in place, so rows tied at every level end up in ascending row order.
        /// </summary>
        private string AeXw8k4w(List<string> links, int level, List<int> rowIndices, aeTable table, ref List<int> orderedRows)
        {
            //links contains a list of strings with a links - which is a list of values in comma seperated format with | as a seperator. Cud be string, number or date
            if (level >= links.Count)
            {
                // Past the last level the remaining rows are tied on every column, so they are
                // appended by ascending row number. A null or empty set adds nothing.
                if (rowIndices != null && rowIndices.Count > 0)
                {
                    rowIndices.Sort();
                    orderedRows.AddRange(rowIndices);
                }
                return null;
            }

            // An empty link ends the levels here: the rows are appended as when the levels are
            // used up (all rows at the first level).
            string link = links[level] ?? string.Empty;

            if (string.IsNullOrEmpty(link)) return AeXw8k4w(links, links.Count, rowIndices ?? Enumerable.Range(0, table.Ae2xw3gb).ToList(), table, ref orderedRows);

            if (link.EndsWith(char.ToString(' ') + "♦")) link += " ";

            bool withOrder = false;
            bool caseSensitive = false;
            string tableName = string.Empty;
            string columnFormat = string.Empty;
            bool descending = false;


            // The link is split on aeCore.Ae3kQKK without dropping empty entries, so empty fields
            // still count toward the part count that selects the mode below.
            string[] parts = link.Split(new string[] { aeCore.Ae3kQKK }, StringSplitOptions.None);

            //AAA^aaTable^aeR7b^0^0
            if (parts.Length > 4)//list 5 items show columns with case and order
            {
                // Five or more parts turn on both ordered lookup and case sensitivity, whatever
                // the fourth and fifth parts hold.
                withOrder = true; caseSensitive = true;
            }
            else if (parts.Length > 3 && parts[3] == aeCore.g[749])//list 4 items show columns with order
            {
                withOrder = true; caseSensitive = false;
            }
            else if (parts.Length > 3 && parts[3] == aeCore.g[810])//list 4 items show columns with case
            {
                withOrder = false; caseSensitive = true;
            }
            else //list only 3 items, show only distinct column values
            {
                withOrder = false; caseSensitive = false;
            }

            // parts[0] names the column, parts[1] selects the value format, and parts[2] the
            // direction. With fewer than three parts the name and format stay empty and descending
            // stays false.
            if (parts.Length > 2)
            {
                tableName = parts[0];//from table name
                columnFormat = parts[1];//column format
                descending = parts[2].StartsWith(aeCore.g[811], StringComparison.OrdinalIgnoreCase);//sort descending
            }

            int columnIndex = -1;//find column

            // In the ordered modes the column index comes from aeCore.Ae4j7y0j4j. Otherwise the
            // name is matched against each column of table, ignoring case, and the first match
            // wins.
            if (withOrder)
            {
                columnIndex = aeCore.Ae4j7y0j4j(tableName);
            }
            else
            {
                for (int columnCount = table.Aejk8zw.Count, i = 0; i < columnCount; i++)
                {
                    if (table.Aexyjg(i).Equals(tableName, StringComparison.OrdinalIgnoreCase))
                    {
                        columnIndex = i;
                        break;
                    }
                }
            }

            // An unknown column returns g[812] followed by the name. Rows already appended to
            // orderedRows at earlier levels stay there.
            if (columnIndex == -1) return aeCore.g[812] + tableName;

            int columnType = table.Aej5wg1b(columnIndex);//0=int, 1=str, 2=double, 3=float

            List<int> sortedIndices = new List<int>();

            string[] textValues = new string[] { };
            int[] intValues = new int[] { };
            double?[] numberValues = new double?[] { };
            int valueKind = 0; //1=str, 2=double, 4=int


            // Each branch below fills one of textValues, intValues or numberValues and records
            // which in valueKind, so the grouping loop compares the same array that was sorted.
            if (columnType == 1)//string
            {
                if (columnFormat.Equals(aeCore.g[748], StringComparison.OrdinalIgnoreCase))//format = string default, pick underlying storage values if exist, most efficient comparison
                {
                    valueKind = 1;
                    // For the whole table the column array is cloned, so the in-place sort does
                    // not reorder the table's stored values. For a subset the values arrive in
                    // rowIndices order, so sorted positions refer to rowIndices.
                    if (rowIndices == null) textValues = (string[])table.AeJ3g5zZ(columnIndex).Clone(); else textValues = table.AeQKvY(columnIndex, rowIndices);
                    int count = textValues.Count();
                    // Without case sensitivity the values are lowered before sorting, so "Abc" and
                    // "abc" sort next to each other and fall into one group. The lowered copies
                    // are used only for ordering.
                    if (!caseSensitive)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (textValues[i] != null) textValues[i] = textValues[i].ToLowerInvariant();
                        }
                    }
                    sortedIndices = Aek9x3vB(ref textValues, descending);
                }
                else if (columnFormat.Equals(aeCore.g[813], StringComparison.OrdinalIgnoreCase))//format category, uses int numbers of string storage values, prefered method, doesnt work when numbers stored as string type (__CR=int.tryparse(tostring())
                {
                    valueKind = 4;
                    // Sorts on the integer values from Ae1q0zXB or Ae2x3q1g instead of on the
                    // text, so the order follows those integers.
                    if (rowIndices == null) intValues = (int[])table.Ae1q0zXB(columnIndex).Clone(); else intValues = table.Ae2x3q1g(columnIndex, rowIndices);
                    sortedIndices = Aek9x3vB(ref intValues, descending);
                }
                else if (columnFormat.Equals(aeCore.g[814], StringComparison.OrdinalIgnoreCase))//format email, gets the underlying storage values
                {
                    valueKind = 1;
                    if (rowIndices == null) textValues = (string[])table.AeJ3g5zZ(columnIndex).Clone(); else textValues = table.AeQKvY(columnIndex, rowIndices);
                    int count = textValues.Count();
                    for (int i = 0; i < count; i++)
                    {
                        string value = textValues[i];
                        if (value != null)
                        {
                            if (value.Contains('@'))
                            {
                                if (caseSensitive) textValues[i] = value.Substring(value.IndexOf('@')); else textValues[i] = value.Substring(value.IndexOf('@')).ToLowerInvariant();
                            }
                            else
                            {
                                if (caseSensitive) textValues[i] = value; else textValues[i] = value.ToLowerInvariant();
                            }
                        }
                    }
                    sortedIndices = Aek9x3vB(ref textValues, descending);
                }
                else if (columnFormat.Equals(aeCore.g[815], StringComparison.OrdinalIgnoreCase))//number, gets the digit storage values 
                {
                    valueKind = 2;
                    if (rowIndices == null) numberValues = (double?[])table.AeQG4bZ(columnIndex).Clone(); else numberValues = table.AeYgv(columnIndex, rowIndices);
                    sortedIndices = Aek9x3vB(ref numberValues, descending);
                }
            }
            else if (columnType == 2)//double - use its digit values
            {
                valueKind = 2;
                if (rowIndices == null) numberValues = (double?[])table.AeJx7qJ(columnIndex).Clone(); else numberValues = table.Ae9q4z2k4q(columnIndex, rowIndices);
                sortedIndices = Aek9x3vB(ref numberValues, descending);
            }
            else if (columnType == 3)//float - use its digit values
            {
                valueKind = 2;
                if (rowIndices == null) numberValues = (double?[])table.AeQG4bZ(columnIndex).Clone(); else numberValues = table.AeYgv(columnIndex, rowIndices);
                sortedIndices = Aek9x3vB(ref numberValues, descending);
            }
            else// enum, bool, custom types, call tostring and use that instead
            {
                valueKind = 1;
                // This fallback sorts the text values as provided and does not lower them, even
                // when caseSensitive is false.
                if (rowIndices == null) textValues = (string[])table.AeJ3g5zZ(columnIndex).Clone(); else textValues = table.AeQKvY(columnIndex, rowIndices);
                sortedIndices = Aek9x3vB(ref textValues, descending);
            }

            // Aek9x3vB reordered the values in step with sortedIndices, so value i belongs to row
            // sortedIndices[i]. A row equal to the next one joins group; the last row of a run
            // closes the group, which is then sorted at level + 1; a row equal to neither
            // neighbour is appended directly. For values a, b, b, c this appends a, recurses on
            // the two b rows, then appends c.
            List<int> group = new List<int>();

            for (int i = 0; i < sortedIndices.Count; i++)
            {
                bool sameAsNext = false;

                // The last position has no successor, so it either closes an open group or is
                // appended alone.
                if (i < sortedIndices.Count - 1)
                {
                    if (valueKind == 1)
                    {
                        if (textValues[i] == textValues[i + 1]) sameAsNext = true;
                    }
                    else if (valueKind == 2)
                    {
                        // Equality on double? treats two nulls as equal and a null and a number as
                        // different, so null rows group together; string == behaves the same way.
                        if (numberValues[i] == numberValues[i + 1]) sameAsNext = true;
                    }
                    else if (valueKind == 4)
                    {
                        if (intValues[i] == intValues[i + 1]) sameAsNext = true;
                    }
                }

                if (sameAsNext)//previous value is not distinct, hence add current value and continue with inner loop
                {
                    // Positions from a subset sort are mapped back through rowIndices, so
                    // orderedRows and the next level always receive table row numbers.
                    if (rowIndices == null) group.Add(sortedIndices[i]); else group.Add(rowIndices[sortedIndices[i]]);
                }
                else if (group.Count > 0)//previous value is distinct and we have buffer to do inner loop, distinct with leading values
                {
                    if (rowIndices == null) group.Add(sortedIndices[i]); else group.Add(rowIndices[sortedIndices[i]]);
                    string error;
                    error = AeXw8k4w(links, level + 1, group, table, ref orderedRows);
                    if (!string.IsNullOrEmpty(error)) return error;
                    // A new list is started instead of clearing the old one, because the finished
                    // group was handed to the recursive call, which sorts that same list in place
                    // at the last level.
                    group = new List<int>();
                }
                else//distinct with leading values
                {
                    if (rowIndices == null) orderedRows.Add(sortedIndices[i]); else orderedRows.Add(rowIndices[sortedIndices[i]]);
                }
            }
            return null;
        }
        
        /// <summary>
        /// Heap sort over a copy of positions; values are reordered in step with the indices. With
        /// descending true, a smaller child rises, so the root holds the smallest value and each
        /// pass parks it at the end, leaving the largest first; with descending false the reverse.
        /// </summary>
        private List<int> Aek9x3vB<T>(ref T[] values, bool descending)//indirect sorting, returns the original indices in sorted order
        {
            // indices starts as 0..length-1 and moves with every swap, so on return values is
            // sorted and the list gives each sorted value's original position. An empty array
            // gives an empty list.
            int length = values.GetLength(0);
            int[] indices = new int[length];
            for (int i = 0; i < length; i++) indices[i] = i;

            // Builds the heap by sifting down every parent, from the last one (length / 2 - 1)
            // back to the root; with 5 values that is position 1, then 0.
            for (int start  = (length / 2) - 1; start >= 0; start--)
            {
                Ae1jXQ8y<T>(start, length, ref values,ref indices, descending);
            }

            // Each pass swaps the root into position end and re-sifts the first end items, so the
            // sorted tail grows by one. With 5 values, end runs from 4 down to 1.
            for (int end = length - 1; end >= 1; end--)
            {
                //temporarily move max element to the end
                AeXQ4kK(0, end,ref values, ref indices);
                //put max element at beginning of the heap as the root
                Ae1jXQ8y<T>(0,  end, ref values, ref indices, descending);
            }
            return indices.ToList();
        }

        /// <summary>
        /// Sifts the value at root down within the first length items. The child that wins under
        /// AeXqkX is compared with the root and swapped up if it wins; the walk continues from that
        /// child until there is no child or the root wins.
        /// </summary>
        private void Ae1jXQ8y<T>(int root, int length, ref T[] values, ref int[] indices, bool descending)//indirect sorting, inplace indices
        {
            int child;

            int left = root * 2 + 1;
            int right = left + 1;

            do
            {
                try
                {
                    if (left >= length) return;

                    // When there are two children, the right one is taken only if it strictly wins
                    // over the left, so ties go to the left child.
                    if (right >= length) child = left;
                    else if (AeXqkX(values[right], values[left], descending)) child = right;
                    else child = left;

                    if (AeXqkX(values[child], values[root], descending))
                    {
                        AeXQ4kK(root, child, ref values, ref indices);
                        root = child;
                        left = (child * 2) + 1;
                        right = left + 1;
                    }
                    else return;
                }
                catch { }

            } while (true);
        }

        /// <summary>
        /// Returns true when first should sit above second in the heap. A null first always wins,
        /// and a non-null first never wins over a null second. Nulls therefore act as the largest
        /// values in ascending mode and the smallest in descending mode, and in either case are
        /// parked at the end and come last.
        /// </summary>
        private bool AeXqkX<T>(T first, T second, bool descending)
        {
            if (first == null) return true;
            else if (second == null) return false;
            else
            {
                // Comparer<T>.Default orders through the values' IComparable implementation, so
                // strings compare culture-sensitively rather than ordinally.
                int comparison = Comparer<T>.Default.Compare(first, second);
                if (!descending) //sort ascending: the larger value rises to the root and is parked last
                {
                    if (comparison > 0) return true;
                    else return false;
                }
                else
                {
                    if (comparison < 0) return true;
                    else return false;
                }
            }
        }

        /// <summary>
        /// Swaps positions x and y in both arrays, so each value stays paired with its original
        /// index.
        /// </summary>
        private void AeXQ4kK<T>(int x, int y, ref T[] values, ref int[] indices)
        {
            T temp = values[x];
            values[x] = values[y];
            values[y] = temp;
            int tempIndex = indices[x];
            indices[x] = indices[y];
            indices[y] = tempIndex;
        }

        /// <summary>
        /// Sends one message with a single attachment. It builds a System.Net.Mail message,
        /// converts it with MimeKit, prefixes g[816], and posts it with accessToken as a bearer
        /// token. It returns null on success or when cancellation was requested before starting,
        /// and g[47] when cancellation is seen after the post. A response starting with g[56] is
        /// returned, cut to its first 200 characters. Any exception returns g[451] plus its
        /// message.
        /// </summary>
        internal static async System.Threading.Tasks.Task<string> AeBkz(string accessToken, string fromAddress, List<string> toAddresses, string bccAddress, string subject, string body, string attachmentPath, bool isHtml, System.Threading.CancellationTokenSource cts)//Sending Email using Office 365 API
        {
            if (cts.IsCancellationRequested) return null;

            try
            {
                System.Net.Mail.MailMessage msg = new System.Net.Mail.MailMessage();
                msg.From = new System.Net.Mail.MailAddress(fromAddress);
                foreach (string address in toAddresses)
                {
                    // Blank or whitespace-only entries are skipped; a null entry throws on Trim
                    // and ends in the catch.
                    if (!string.IsNullOrEmpty(address.Trim())) msg.To.Add(address);
                }
                if (!string.IsNullOrEmpty(bccAddress))
                {
                    msg.Bcc.Add(bccAddress);
                }
                msg.Subject = subject;
                msg.Body = body;
                if (isHtml) msg.IsBodyHtml = true;

                // An attachment is always built from attachmentPath; if that fails, nothing is
                // posted and the g[451] message is returned.
                System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(attachmentPath);
                System.Net.Mime.ContentDisposition disposition = attachment.ContentDisposition;
                // The content-disposition dates, file name and size are filled from attachmentPath
                // through aeCore helpers and travel in the attachment's MIME header.
                disposition.CreationDate = aeCore.AeQYg5q(attachmentPath);
                disposition.ModificationDate = aeCore.AeQbj1k(attachmentPath);
                disposition.ReadDate = aeCore.AeqkKy(attachmentPath);
                disposition.FileName = aeCore.Ae9qYg2j(attachmentPath);
                disposition.Size = aeCore.Ae8xXG8j(attachmentPath);
                disposition.DispositionType = "attachment";
                msg.Attachments.Add(attachment);

                MimeKit.MimeMessage message = MimeKit.MimeMessage.CreateFromMailMessage(msg);
                string content = aeCore.g[816] + message.ToString();
                string response = await aeCore.Ae8kzxX("POST", aeCore.g[817], accessToken, null, aeCore.g[818], content, true, 100, cts).ConfigureAwait(false);//bearer token

                if (cts.IsCancellationRequested) return aeCore.g[47];

                // Only the g[56] prefix is checked; an empty reply, or any reply with another
                // prefix, counts as success.
                if (!string.IsNullOrEmpty(response))
                {
                    if (response.StartsWith(aeCore.g[56]))
                    {
                        if (!string.IsNullOrEmpty(response))
                        {
                            if (response.StartsWith(aeCore.g[56]))//error
                            { // "{\"error\":{\"code\":\"InvalidAuthenticationToken\",\"message\":\"Access token has expired or is not yet valid.\"...."
                                if (response.Length > 200) return response.Substring(0, 200); else return response;
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                return aeCore.g[451] + e.Message;
            }
        }

        /// <summary>
        /// Sends the same kind of message as a JSON body instead of MIME. If AeX5y6qB reports that
        /// the attachment path does not exist, g[819] is returned before any request is made. The
        /// file is read whole and base64-encoded into the body, which is posted as application/json
        /// with the bearer token. Return values follow the same scheme as AeBkz.
        /// </summary>
        internal static async System.Threading.Tasks.Task<string> Ae4qZ4x(string accessToken, string fromAddress, List<string> toAddresses, string bccAddress, string subject, string body, string attachmentPath, bool isHtml, System.Threading.CancellationTokenSource cts)//Sending Email using Graph API
        {
            if (cts.IsCancellationRequested) return null;

            try
            {
                if (!aeCore.AeX5y6qB(attachmentPath))
                {
                    return aeCore.g[819];
                }

                byte[] fileBytes = System.IO.File.ReadAllBytes(attachmentPath);
                string fileBase64 = System.Convert.ToBase64String(fileBytes);

                System.Text.StringBuilder json = new System.Text.StringBuilder();
                json.Append("{\"message\": {");
                // Subject and body pass through JsonEncodedText, so quotes, backslashes and
                // control characters are escaped. A null subject becomes empty.
                json.Append("\"subject\": \"" + JsonEncodedText.Encode(subject ?? string.Empty).ToString()); //email title
                json.Append("\", ");
                json.Append("\"body\": {");

                if (isHtml) json.Append("\"contentType\": \"html\","); else json.Append("\"contentType\": \"text\",");

                json.Append("\"content\": \"" + JsonEncodedText.Encode(body).ToString());
                json.Append("\"},");
                json.Append("\"toRecipients\": [");
                // Only null or empty addresses are skipped here. Each entry is followed by the
                // g[820] fragment, and g[821] ends the list.
                foreach (string address in toAddresses)
                {
                    if (string.IsNullOrEmpty(address)) continue;
                    json.Append("{\"emailAddress\": {");
                    json.Append("\"address\": \"" + address);
                    json.Append("\"}");
                    json.Append(aeCore.g[820]);
                }
                json.Append(aeCore.g[821]);
                // The bcc address is written as its own one-element recipient list, and only when
                // one is given.
                if (!string.IsNullOrEmpty(bccAddress))
                {
                    json.Append("\"bccRecipients\": [");
                    json.Append("{\"emailAddress\": {");
                    json.Append("\"address\": \"" + bccAddress);
                    json.Append("\"}");
                    json.Append(aeCore.g[151]);
                    json.Append(aeCore.g[821]);
                }

                if (!string.IsNullOrEmpty(attachmentPath))
                {
                    json.Append("\"attachments\": [{");
                    json.Append("\"@odata.type\": \"#microsoft.graph.fileAttachment\",");
                    json.Append("\"name\": \"" + aeCore.Ae9qYg2j(attachmentPath));
                    json.Append("\",");

                    // The attachment's content type depends only on the file ending: a lowercased
                    // path ending in g[822] is sent as PDF, and anything else as an Excel file.
                    if (attachmentPath.ToLower().EndsWith(aeCore.g[822])) json.Append("\"contentType\": \"application/pdf\","); else json.Append("\"contentType\": \"application/vnd.ms-excel\",");


                    json.Append("\"contentBytes\": \"" + fileBase64);
                    json.Append("\"");
                    json.Append(aeCore.g[152]);
                }
                json.Append(aeCore.g[823]);
                string response = await aeCore.Ae8kzxX("POST", aeCore.g[824], accessToken, null, "application/json", json.ToString(), true, 100, cts).ConfigureAwait(false);//bearer token

                if (cts.IsCancellationRequested) return aeCore.g[47];

                if (!string.IsNullOrEmpty(response))
                {
                    if (response.StartsWith(aeCore.g[56]))
                    {
                        if (!string.IsNullOrEmpty(response))
                        {
                            if (response.StartsWith(aeCore.g[56]))//error
                            { // "{\"error\":{\"code\":\"InvalidAuthenticationToken\",\"message\":\"Access token has expired or is not yet valid.\"...."
                                if (response.Length > 200) return response.Substring(0, 200); else return response;
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                return aeCore.g[451] + e.Message;
            }
        }

        /// <summary>
        /// Held by AeBx4g while it has replaced ServicePointManager's process-wide certificate
        /// callback, so only one such send at a time can install the callback and restore it.
        /// </summary>
        private static readonly System.Threading.SemaphoreSlim AeSelfSignedCallbackGate = new System.Threading.SemaphoreSlim(1, 1);

        /// <summary>
        /// Sends one message with an attachment through an SMTP server. The flags arrive as
        /// strings: only the exact lowercase "true" turns on HTML for isHtml or certificate
        /// leniency for allowSelfSigned, and any non-empty useCredentials sets the credentials.
        /// Returns true once the send completes. Failures and cancellation surface as exceptions,
        /// raised after the certificate callback has been restored.
        /// </summary>
        internal static async System.Threading.Tasks.Task<bool> AeBx4g(string smtpHost, string fromAddress, string subject, string body, string isHtml, string fromName, List<string> toAddresses, bool bccSender, string attachmentPath, string allowSelfSigned, int port, string useCredentials, string userName, string password, System.Threading.CancellationTokenSource cts)//Local SMTP Mail
        {
            using (System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage())
            {
                using (System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient(smtpHost))
                {
                    // The sender carries fromName as its display name; with bccSender set, the
                    // sender also receives a blind copy.
                    mail.From = new System.Net.Mail.MailAddress(fromAddress, fromName);

                    foreach (string address in toAddresses)
                    {
                        mail.To.Add(address);
                    }
                    if (bccSender) mail.Bcc.Add(fromAddress);

                    mail.Subject = subject;

                    mail.Body = body;
                    if (isHtml == "true") mail.IsBodyHtml = true;

                    System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(attachmentPath);
                    System.Net.Mime.ContentDisposition disposition = attachment.ContentDisposition;
                    disposition.CreationDate = aeCore.AeQYg5q(attachmentPath);
                    disposition.ModificationDate = aeCore.AeQbj1k(attachmentPath);
                    disposition.ReadDate = aeCore.AeqkKy(attachmentPath);
                    disposition.FileName = aeCore.Ae9qYg2j(attachmentPath);
                    disposition.Size = aeCore.Ae8xXG8j(attachmentPath);
                    disposition.DispositionType = "attachment";
                    mail.Attachments.Add(attachment);

                    smtp.Port = port;//587

                    System.Net.Security.RemoteCertificateValidationCallback previousCallback = null;
                    bool callbackReplaced = false;

                    // Ports above 25, such as 587, turn on SSL. At port 25 and below the mail is
                    // sent without it, and the self-signed option then has no effect.
                    if (port > 25)
                    {
                        smtp.EnableSsl = true;
                        if (allowSelfSigned == "true")
                        {
                            // Sends that swap the process-wide callback take turns, so each one
                            // puts back the callback it found.
                            await AeSelfSignedCallbackGate.WaitAsync(cts.Token);
                            // callbackReplaced is set only after the gate is taken, so if
                            // WaitAsync is cancelled, the finally block neither restores nor
                            // releases anything.
                            callbackReplaced = true;
                            previousCallback = System.Net.ServicePointManager.ServerCertificateValidationCallback;
                            // The replacement accepts a certificate with no policy errors, or one
                            // whose only errors are chain errors in which every chain status is
                            // UntrustedRoot. A name mismatch, or any other chain status, still
                            // fails the send.
                            System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None
                                || (errors == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors && chain != null
                                    && chain.ChainStatus.All(status => status.Status == System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.UntrustedRoot));//To allow self signed server certificate and proceed to send an email anyway
                        }
                    }

                    if (!string.IsNullOrEmpty(useCredentials)) smtp.Credentials = new System.Net.NetworkCredential(userName, password);

                    try
                    {
                        await smtp.SendMailAsync(mail, cts.Token);
                    }
                    finally
                    {
                        // Restores the callback saved before the send, then frees the gate,
                        // whether the send succeeded, failed or was cancelled.
                        if (callbackReplaced)
                        {
                            System.Net.ServicePointManager.ServerCertificateValidationCallback = previousCallback;
                            AeSelfSignedCallbackGate.Release();
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads aeCore.Ae5xjgJ on every access and returns it unless it is null or empty; in that
        /// case it returns aeCore.AeXgzZ.
        /// </summary>
        public string AeJJVZ//for the sake of compiler links static string to the class only not any nested class, 
        {
            get
            {
                if (string.IsNullOrEmpty(aeCore.Ae5xjgJ)) return aeCore.AeXgzZ;
                else return aeCore.Ae5xjgJ;
            }
        }
    }
}
