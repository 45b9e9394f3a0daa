/*
 * Builds one or more data requests from connector parameters, runs them, and returns the merged
 * result table from GetEdge. It first turns a refresh token into an account identifier. It then
 * reads the site, search types, dimensions, feed type, filters and date settings, and turns the
 * date settings into parallel lists of window starts and ends. One JSON body template is built
 * with bracketed placeholders, and each request fills in either its own date window or one value
 * from a node list for the query, page, country, device, searchAppearance or aggregation
 * dimension. Requests go through Task.Run behind a four-slot semaphore and store their results by
 * index in the shared aeTasks collection, which a second loop polls in index order and merges into
 * gseObj. When the merged status is OK, the comparison modes regroup numeric columns by base name
 * and can add difference or ratio columns before the table's objects() are returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using System.IO.Compression;
using System.Text.Json.Nodes;
using System.Web;
using System.Security.Cryptography;
using Microsoft.Maui.ApplicationModel;

using aeObject = PririTia.ResultTable;
namespace PririTia.aeConnectorWebmasterTools
{
    internal partial class Connector
    {
        // Main
        public async Task<object> GetEdge(String ConnectorCode, CancellationTokenSource cts)
        {
            // Cancellation is checked once at the start, so an already-cancelled run returns null
            // without reading any parameter. After this point, setup failures come back as
            // aeCore.aeErrorObject results rather than exceptions, and a finished run returns
            // gseObj.objects() from the last line.
            if (cts.IsCancellationRequested) { return null; }

            // AccountIdent receives the result of exchanging RefreshToken and is passed unchanged
            // to GetEdgeEndDate, the node-list fetchers and every request call; RefreshToken is
            // used only to obtain it.
            string AccountIdent;
            string RefreshToken;

            // Get Security Token
            RefreshToken = aeMethodPointer.aeReadConnectorParameter(aeCore.g[724]);
            // An empty token parameter ends the run at once with the g[4122] error, before any
            // resolution or fallback is tried.
            if (string.IsNullOrEmpty(RefreshToken))
            {
                return aeCore.aeErrorObject(aeCore.g[4122]);
            }
            // The token is resolved through aeGetSecurity only when
            // aeIsEnUsDecimalSeparator(g[1347]) is true and the stored value contains g[56];
            // otherwise the parameter text is used as read.
            if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[1347]))
            {
                if (RefreshToken.Contains(aeCore.g[56]))
                {
                    RefreshToken = await aeMethodPointer.aeGetSecurity(RefreshToken, cts);
                }
            }
            // A token that is empty after resolution, or that starts with g[117], is replaced by
            // aeGetEvalSascommonSecret(). The emptiness check after the exchange can therefore
            // fire only when that fallback itself yields an empty string.
            if (string.IsNullOrEmpty(RefreshToken) || RefreshToken.StartsWith(aeCore.g[117]))
            {
                RefreshToken = aeGoogleAuth.aeGetEvalSascommonSecret();
            }
            // The exchange is awaited with the same cancellation source as the rest of the run,
            // and its string result decides whether the run continues.
            AccountIdent = await aeGoogleAuth.GetGoogleAccessTokenFromRefreshToken(RefreshToken, false, cts);
            if (string.IsNullOrEmpty(RefreshToken))
            {
                return aeCore.aeErrorObject(aeCore.g[4122]);
            }
            // An empty identifier from the exchange aborts the run with the g[4123] message,
            // followed by a line break and the token text.
            if (string.IsNullOrEmpty(AccountIdent))
            {
                return aeCore.aeErrorObject(aeCore.g[4123] + aeCore.aeNewLine + RefreshToken);
            }


            // Get Site URL
            string sSecurity = aeMethodPointer.aeReadConnectorParameter(aeCore.g[2151]);
            // The site value is resolved like the other parameters, through aeGetSecurity when it
            // contains g[56]. It is later percent-escaped into the request URL, so it has to be
            // the raw, unescaped form at this point.
            if (sSecurity.Contains(aeCore.g[56])) sSecurity = await aeMethodPointer.aeGetSecurity(sSecurity, cts);

            // aSearchType is used twice: it is joined into the dimensions array of the body, and
            // it is appended to parameters, which names the result columns during merging.
            List<string> aSearchType = aeMethodPointer.aeReadConnectorParameterList(aeCore.g[2837]);

            // Each entry is lower-cased, wrapped in double quotes and separated by g[150], so the
            // entries Query and Page become "query" and "page" joined by g[150]. An empty list
            // leaves sSearchType empty, and the dimensions key is then left out of the body.
            string sSearchType = string.Empty;
            foreach (var t in aSearchType)
            {
                if (!string.IsNullOrEmpty(sSearchType)) sSearchType += aeCore.g[150];
                sSearchType += "\"" + t.ToLower() + "\"";
            }
            // aDimensionObjects and aRequiredDimensionObjects do not shape the body here; they are
            // passed through to the node-list fetchers and to every request call.
            List<string> aDimensionObjects = aeMethodPointer.aeReadConnectorParameterList(aeCore.g[2433]);
            // bFinalVersion feeds both GetEdgeEndDate and the dataState value written into the
            // body near the end of request building.
            bool bFinalVersion = aeMethodPointer.aeIsTrue(aeCore.g[4124]);


            // Not using the given dimensionobjects as they will generate duplicate data rows
            List<string> aRequiredDimensionObjects = aeMethodPointer.aeReadConnectorParameterList(aeCore.g[2840]);

            // When aeIsEnUsDecimalSeparator(g[3926]) is true, the dimension list is re-read from
            // the g[3926] parameter and the required list is rebuilt from scratch. A single search
            // type equal to g[156] yields only g[4125]. Otherwise each dimension maps one-to-one:
            // g[761] becomes g[4126] and any other name s becomes g[3121] followed by s. Two
            // dimensions, g[761] and x, therefore give g[4126] and g[3121]+x.
            if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[3926]))
            {
                aDimensionObjects = aeMethodPointer.aeReadConnectorParameterList(aeCore.g[3926]);
                aRequiredDimensionObjects.Clear();
                if (aSearchType.Count == 1 && aSearchType[0] == aeCore.g[156])
                {
                    aRequiredDimensionObjects.Add(aeCore.g[4125]);
                }
                else
                {
                    foreach (var s in aDimensionObjects)
                    {
                        if (s == aeCore.g[761])
                        {
                            aRequiredDimensionObjects.Add(aeCore.g[4126]);
                        }
                        else
                        {
                            aRequiredDimensionObjects.Add(aeCore.g[3121] + s);
                        }
                    }
                }
            }

            // FeedType stays null unless one of the flags below is set; because of the else-if
            // chain, the first true flag in this order wins and later flags are ignored. A null
            // FeedType skips every node-driven branch and, without sampling, leads to one request
            // over one date window.
            string FeedType = null;
            // iTopCount stays 0 except for the feed types g[4136], g[4137] and g[4138], where it
            // is read with aeReadJson and passed to the matching node-list fetcher.
            int iTopCount = 0;

            if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4127])) FeedType = aeCore.g[4127];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4128])) FeedType = aeCore.g[4128];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4129])) FeedType = aeCore.g[4129];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4130])) FeedType = aeCore.g[4130];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4131])) FeedType = aeCore.g[4131];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4132])) FeedType = aeCore.g[4132];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4133])) FeedType = aeCore.g[4133];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4134])) FeedType = aeCore.g[4134];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4135])) FeedType = aeCore.g[4135];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4136]))
            {
                FeedType = aeCore.g[4136];
                // The key that selects the feed is also the aeReadJson key, so the count is stored
                // under the same name as the flag.
                iTopCount = aeMethodPointer.aeReadJson(aeCore.g[4136]);
            }
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4137]))
            {
                FeedType = aeCore.g[4137];
                iTopCount = aeMethodPointer.aeReadJson(aeCore.g[4137]);
            }
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4138]))
            {
                FeedType = aeCore.g[4138];
                iTopCount = aeMethodPointer.aeReadJson(aeCore.g[4138]);
            }
            // postprocessing defaults to g[4139], and g[4140] takes precedence over g[4141] when
            // both flags are set. Any sampling mode below overwrites the choice with g[4152]. The
            // value decides how per-request results are merged and which regrouping runs at the
            // end.
            string postprocessing = aeCore.g[4139];
            if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4140])) postprocessing = aeCore.g[4140];
            else if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4141])) postprocessing = aeCore.g[4141];

            // An empty date-type parameter means the window comes from the rolling or absolute
            // date parameters; a non-empty one selects a named range measured back from
            // edgeEndDate.
            string sDatesType = aeMethodPointer.aeReadConnectorParameter(aeCore.g[1363]);

            // Both ends start at edgeEndDate, so a date type that matches none of the named ranges
            // below leaves a one-day window on edgeEndDate itself.
            DateTime edgeEndDate = await GetEdgeEndDate(AccountIdent, sSecurity, bFinalVersion, cts);
            DateTime endDate = edgeEndDate;
            DateTime startDate = edgeEndDate;

            if (string.IsNullOrEmpty(sDatesType))
            {

                // Retrieving the dates from the parameters
                // Start Date
                // First try it as a rolling date, this will return nothing if not a rolling date but instead use the absolute date
                string sStartDateDim = await GetClosestPastFacebookDate("yyyy-MM-dd", edgeEndDate, cts);
                // Both closest-date helpers work relative to edgeEndDate and return yyyy-MM-dd
                // text. MakeProperGoogleDates then rewrites either string in place, so the parse
                // below sees the adjusted values, not the helpers' raw output.
                string sEndDateDim = await GetClosestFutureFacebookDate("yyyy-MM-dd", edgeEndDate, cts);

                // Now adjust it based on the data objects available within the connector
                MakeProperGoogleDates(ref sStartDateDim, ref sEndDateDim, "yyyy-MM-dd");


                // We have now determined StartDateDim and EndDateDim based on what the connector defines

                bool bStartDateParsed = DateTime.TryParseExact(sStartDateDim,
                    "yyyy-MM-dd",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out startDate);
                // TryParseExact with the invariant culture accepts only exact yyyy-MM-dd text,
                // whatever the device locale. A failed parse overwrites the out variable with
                // DateTime.MinValue, which is why each failure returns before the dates are used.
                bool bEndDateParsed = DateTime.TryParseExact(sEndDateDim,
                    "yyyy-MM-dd",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out endDate);
                // When both parses fail, one combined message carries both strings; a single
                // failure names only the bad side.
                if (!bStartDateParsed && !bEndDateParsed)
                {
                    return aeCore.aeErrorObject(aeCore.g[2470] + sStartDateDim + aeCore.g[1369] + sEndDateDim);
                }

                if (!bStartDateParsed) return aeCore.aeErrorObject(aeCore.g[4142] + sStartDateDim);
                if (!bEndDateParsed) return aeCore.aeErrorObject(aeCore.g[4143] + sEndDateDim);
            }
            else
            {
                if (sDatesType == aeCore.g[4144])
                {
                    // Last 7 days
                    startDate = edgeEndDate.AddDays(-6);
                    // The last-7-days range counts edgeEndDate itself: with edgeEndDate as day D,
                    // the window is D-6 through D, seven inclusive days.
                    endDate = edgeEndDate;
                }
                else if (sDatesType == aeCore.g[4145])
                {
                    // Last 28 days
                    startDate = edgeEndDate.AddDays(-27);
                    // The same n-1 offset applies here: 27 days back plus edgeEndDate gives 28
                    // inclusive days, and the 90-day case below uses 89.
                    endDate = edgeEndDate;
                }
                else if (sDatesType == aeCore.g[4146])
                {
                    // Last 90 days
                    startDate = edgeEndDate.AddDays(-89);
                    endDate = edgeEndDate;
                }
                else if (sDatesType == aeCore.g[4147])
                {
                    // Last month
                    var firstDayOfMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    // This range is anchored on DateTime.Today rather than edgeEndDate. Start is
                    // the first day of the previous calendar month and end is the day before the
                    // current month's first day, so the window covers that whole previous month.
                    startDate = firstDayOfMonth.AddMonths(-1);
                    endDate = firstDayOfMonth.AddDays(-1);
                    // The end is pulled back to edgeEndDate when that is earlier, which can
                    // shorten the month; the start is left unchanged.
                    if (endDate > edgeEndDate) endDate = edgeEndDate;
                }
                else if (sDatesType == aeCore.g[4148])
                {
                    // Last 3 months
                    startDate = edgeEndDate.AddMonths(-3).AddDays(1);
                    // Month ranges go back n calendar months and then forward one day, so an
                    // edgeEndDate on the 20th starts the window on the 21st, three months earlier.
                    // AddMonths clamps to the last valid day: an edgeEndDate on the 31st whose
                    // target month has 30 days lands on the 30th, and the added day moves the
                    // start to the 1st of the next month.
                    endDate = edgeEndDate;
                }
                else if (sDatesType == aeCore.g[4149])
                {
                    // Last 6 months
                    startDate = edgeEndDate.AddMonths(-6).AddDays(1);
                    endDate = edgeEndDate;
                }
                else if (sDatesType == aeCore.g[4150])
                {
                    // Last 12 months
                    startDate = edgeEndDate.AddMonths(-12).AddDays(1);
                    endDate = edgeEndDate;
                }
                else if (sDatesType == aeCore.g[4151])
                {
                    // Last 16 months
                    startDate = edgeEndDate.AddMonths(-16).AddDays(1);
                    endDate = edgeEndDate;
                }
            }

            // Retrieve the dates and add them to a combined list
            // If is are sample weekdays, weeks, or months we will have more than one record per each of these three lists
            List<DateTime> datesStartList = new List<DateTime>();
            List<DateTime> datesEndList = new List<DateTime>();

            // Only one of the first three sampling modes applies, chosen in the else-if order
            // weekdays, weekends, weeks. bSampleMonths and bSampleYears build no windows; they
            // only select the delta columns added after merging.
            bool bSampleWeekDays = aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[2870]);
            bool bSampleWeekEnds = aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[2871]);
            bool bSampleWeeks = aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[2872]);
            bool bSampleMonths = aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[2873]);
            bool bSampleYears = aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[2874]);
            if (bSampleWeekDays)
            {
                // Setting g[4152] routes the two windows built here into the comparison branch of
                // the dispatch, which needs exactly two start and two end entries.
                postprocessing = aeCore.g[4152];

                // The current window is clamped to edgeEndDate before any base window is derived
                // from it.
                if (endDate > edgeEndDate) endDate = edgeEndDate;

                DateTime baseStartDate = startDate;
                DateTime baseEndDate = endDate;

                if (!string.IsNullOrEmpty(sDatesType))
                {
                    // For a named range, the base window ends on the day before the current start
                    // and reaches back by the same span. For last 7 days with start D-6, the base
                    // end is D-7 and the base start is D-13, another seven-day window.
                    baseEndDate = baseStartDate.AddDays(-1);
                    if (sDatesType == aeCore.g[4144])
                    {
                        // Last 7 days
                        baseStartDate = baseStartDate.AddDays(-7);
                    }
                    else if (sDatesType == aeCore.g[4145])
                    {
                        // Last 28 days
                        baseStartDate = baseStartDate.AddDays(-28);
                    }
                    else if (sDatesType == aeCore.g[4146])
                    {
                        // Last 90 days
                        baseStartDate = baseStartDate.AddDays(-90);
                    }
                    else if (sDatesType == aeCore.g[4147])
                    {
                        // Last month
                        baseStartDate = baseStartDate.AddMonths(-1);
                    }
                    else if (sDatesType == aeCore.g[4148])
                    {
                        // Last 3 months
                        baseStartDate = baseStartDate.AddMonths(-3);
                    }
                    else if (sDatesType == aeCore.g[4149])
                    {
                        // Last 6 months
                        baseStartDate = baseStartDate.AddMonths(-6);
                    }
                    else
                    {
                        // Ranges not listed in this chain, such as g[4150] and g[4151], get a
                        // one-day base window on the day before the current start.
                        baseStartDate = baseEndDate;
                    }

                    // The base window is added first, so it becomes index 0 and the current window
                    // becomes index 1 in the later collection loop.
                    datesStartList.Add(baseStartDate);
                    datesEndList.Add(baseEndDate);
                }
                else if (!string.IsNullOrEmpty(aeMethodPointer.aeReadConnectorParameter(aeCore.g[801])))
                {
                    // When the g[801] parameter is set, the base window runs from the g[280] date
                    // text to the day before the current start. It goes through the same
                    // MakeProperGoogleDates adjustment as the main window.
                    string sStartDateDim = aeCore.g[280];
                    string sEndDateDim = baseStartDate.AddDays(-1).ToString("yyyy-MM-dd");

                    // Now adjust it based on the data objects available within the connector
                    MakeProperGoogleDates(ref sStartDateDim, ref sEndDateDim, "yyyy-MM-dd");

                    // We have now determined StartDateDim and EndDateDim based on what the connector defines

                    bool bStartDateParsed = DateTime.TryParseExact(sStartDateDim,
                        "yyyy-MM-dd",
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out baseStartDate);
                    bool bEndDateParsed = DateTime.TryParseExact(sEndDateDim,
                        "yyyy-MM-dd",
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out baseEndDate);
                    // Unlike the main window, a failure of either parse here returns one g[2876]
                    // message that contains both strings.
                    if (!bStartDateParsed || !bEndDateParsed)
                    {
                        return aeCore.aeErrorObject(aeCore.g[2876] + sStartDateDim + aeCore.g[419] + sEndDateDim);
                    }
                    datesStartList.Add(baseStartDate);
                    datesEndList.Add(baseEndDate);
                }
                else
                {
                    // We try to find a similar historic period that has the same duration
                    TimeSpan diff = baseEndDate - baseStartDate;
                    // Without a named range or g[801], the base window has the same length and
                    // ends the day before startDate. Start D-9 and end D give a diff of 9 days, so
                    // the base runs D-19 through D-10, ten inclusive days like the current window.
                    baseEndDate = startDate.AddDays(-1);
                    baseStartDate = baseEndDate.AddDays(-diff.TotalDays);
                    datesStartList.Add(baseStartDate);
                    datesEndList.Add(baseEndDate);
                }
                // The current window follows the base window in both lists.
                datesStartList.Add(startDate);
                datesEndList.Add(endDate);
            }
            else if (bSampleWeekEnds)
            {
                postprocessing = aeCore.g[4152];

                if (endDate > edgeEndDate) endDate = edgeEndDate;

                DateTime baseStartDate = startDate;
                DateTime baseEndDate = endDate;

                // The weekend comparison shifts the current window back one calendar year.
                // AddYears maps February 29 to February 28, so a leap-day boundary moves by a day.
                baseStartDate =
                 baseStartDate.AddYears(-1);
                baseEndDate =
                 baseEndDate.AddYears(-1);
                // The base window again comes first and the current window second, in the same
                // index order as the weekday branch.
                datesStartList.Add(baseStartDate);
                datesEndList.Add(baseEndDate);
                datesStartList.Add(startDate);
                datesEndList.Add(endDate);
            }
            else if (bSampleWeeks)
            {
                postprocessing = aeCore.g[4152];

                if (endDate > edgeEndDate) endDate = edgeEndDate;

                DateTime baseStartDate = startDate;
                DateTime baseEndDate = endDate;

                // The base start comes from the g[2877] parameter read as yyyy-MM-dd text. When
                // that is empty, it comes from the g[2878] date code converted by
                // aeGoogleDateCodeToDate. With both empty, the base start stays equal to the
                // current start.
                string sSample = aeMethodPointer.aeReadConnectorParameter(aeCore.g[2877], "yyyy-MM-dd");
                string sSample2 = await aeMethodPointer.aeGoogleDateCodeToDate(aeMethodPointer.aeReadConnectorParameter(aeCore.g[2878]), "yyyy-MM-dd", cts);
                if (!string.IsNullOrEmpty(sSample))
                {
                    // TryParseExact writes its out argument even on failure, so non-empty text
                    // that does not parse sets baseStartDate to DateTime.MinValue instead of
                    // keeping the current start.
                    DateTime.TryParseExact(sSample,
    "yyyy-MM-dd",
    CultureInfo.InvariantCulture,
    DateTimeStyles.None, out baseStartDate);
                }
                else if (!string.IsNullOrEmpty(sSample2))
                {
                    DateTime.TryParseExact(sSample2,
    "yyyy-MM-dd",
    CultureInfo.InvariantCulture,
    DateTimeStyles.None, out baseStartDate);
                }

                // The base end follows the same rule with g[2879] and g[2880], and falls back to
                // the current end when both are empty.
                string sSample3 = aeMethodPointer.aeReadConnectorParameter(aeCore.g[2879], "yyyy-MM-dd");
                string sSample4 = await aeMethodPointer.aeGoogleDateCodeToDate(aeMethodPointer.aeReadConnectorParameter(aeCore.g[2880]), "yyyy-MM-dd", cts);
                if (!string.IsNullOrEmpty(sSample3))
                {
                    DateTime.TryParseExact(sSample3,
    "yyyy-MM-dd",
    CultureInfo.InvariantCulture,
    DateTimeStyles.None, out baseEndDate);
                }
                else if (!string.IsNullOrEmpty(sSample4))
                {
                    DateTime.TryParseExact(sSample4,
    "yyyy-MM-dd",
    CultureInfo.InvariantCulture,
    DateTimeStyles.None, out baseEndDate);
                }
                // Nothing ties this base window to the current one, so the two may differ in
                // length or overlap.
                datesStartList.Add(baseStartDate);
                datesEndList.Add(baseEndDate);
                datesStartList.Add(startDate);
                datesEndList.Add(endDate);
            }
            else if (!string.IsNullOrEmpty(FeedType))
            {
                // This feed type aligns windows to Saturdays. endDate walks back to the nearest
                // Saturday on or before it, the first candidate starts six days earlier on a
                // Sunday, and the start steps back a week while one more step would still be on or
                // after startDate. With that Saturday as S and startDate at S-20, the windows are
                // S-20 to S-14, S-13 to S-7 and S-6 to S.
                if (FeedType == aeCore.g[4127])
                {
                    // Get latest saturday on or before edgeEndDate
                    for (; endDate.DayOfWeek != DayOfWeek.Saturday; endDate = endDate.AddDays(-1))
                    {
                        ;
                    }
                    // Start with the week saturday to friday endDate is in
                    DateTime baseStartDate = endDate.AddDays(-6);
                    // Go another week back if the period is outside the schedule period
                    for (; baseStartDate.AddDays(-7) >= startDate; baseStartDate = baseStartDate.AddDays(-7))
                    {
                        // The loop keeps the earliest week start that is still on or after
                        // startDate. The only exception is a range shorter than one window: there
                        // no step happens, and the single window begins before startDate.
                        ;
                    }
                    // Move forward, one week at a time, until we have completely passed the scedule period
                    for (DateTime tmp = baseStartDate; tmp.Date < endDate.Date; tmp = tmp.AddDays(7))
                    {
                        // Windows are emitted while their start is before endDate, and each spans
                        // seven days from its start.
                        datesStartList.Add(tmp);
                        // An end past edgeEndDate is cut back to edgeEndDate. This can happen when
                        // endDate was later than edgeEndDate before alignment, since this branch
                        // does not clamp it first.
                        if (tmp.AddDays(6) > edgeEndDate)
                            datesEndList.Add(edgeEndDate);
                        else
                            datesEndList.Add(tmp.AddDays(6));
                    }
                }
                else if (FeedType == aeCore.g[4128])
                {
                    // Get latest sunday on or before edgeEndDate
                    for (; endDate.DayOfWeek != DayOfWeek.Sunday; endDate = endDate.AddDays(-1))
                    {
                        // The for header walks endDate back one day at a time until it falls on a
                        // Sunday. The rest repeats the Saturday scheme, so each window runs Monday
                        // through Sunday.
                        ;
                    }
                    // Start with the week sunday to saturaday endDate is in
                    DateTime baseStartDate = endDate.AddDays(-6);
                    // Go another week back if the period is outside the schedule period
                    for (; baseStartDate.AddDays(-7) >= startDate; baseStartDate = baseStartDate.AddDays(-7))
                    {
                        ;
                    }
                    // Move forward, one week at a time, until we have completely passed the scedule period
                    for (DateTime tmp = baseStartDate; tmp.Date < endDate.Date; tmp = tmp.AddDays(7))
                    {
                        datesStartList.Add(tmp);
                        if (tmp.AddDays(6) > edgeEndDate)
                            datesEndList.Add(edgeEndDate);
                        else
                            datesEndList.Add(tmp.AddDays(6));
                    }
                }
                else if (FeedType == aeCore.g[4129])
                {
                    // Start with the week Monday to Sunday using the endDate
                    DateTime baseStartDate = endDate.AddDays(-6);
                    // Go another week back if the period is outside the schedule period
                    for (; baseStartDate.AddDays(-7) >= startDate; baseStartDate = baseStartDate.AddDays(-7))
                    {
                        // This feed type does no weekday alignment: windows are seven days long,
                        // the last one ends on endDate itself, and earlier starts step back as in
                        // the aligned cases.
                        ;
                    }
                    // Move forward, one week at a time, until we have completely passed the scedule period
                    for (DateTime tmp = baseStartDate; tmp.Date < endDate.Date; tmp = tmp.AddDays(7))
                    {
                        datesStartList.Add(tmp);
                        if (tmp.AddDays(6) > edgeEndDate)
                            datesEndList.Add(edgeEndDate);
                        else
                            datesEndList.Add(tmp.AddDays(6));
                    }
                }
                else if (FeedType == aeCore.g[4130])
                {
                    // Start with the fortnight 14 days back to Sunday using the endDate
                    DateTime baseStartDate = endDate.AddDays(-13);
                    // Go another fortnight back if the period is outside the schedule period
                    for (; baseStartDate.AddDays(-14) >= startDate; baseStartDate = baseStartDate.AddDays(-14))
                    {
                        // Fourteen-day windows: the last ends on endDate and begins 13 days
                        // earlier. With startDate 30 days before endDate E, the start steps back
                        // once to E-27, giving windows E-27 to E-14 and E-13 to E.
                        ;
                    }
                    // Move forward, one fortnight at a time, until we have completely passed the scedule period
                    for (DateTime tmp = baseStartDate; tmp.Date < endDate.Date; tmp = tmp.AddDays(14))
                    {
                        datesStartList.Add(tmp);
                        if (tmp.AddDays(13) > edgeEndDate)
                            datesEndList.Add(edgeEndDate);
                        else
                            datesEndList.Add(tmp.AddDays(13));
                    }
                }
                else if (FeedType == aeCore.g[4131])
                {
                    // Start with the 28 day period Monday to Sunday using the endDate
                    DateTime baseStartDate = endDate.AddDays(-27);
                    // Go another fortnight back if the period is outside the schedule period
                    for (; baseStartDate.AddDays(-28) >= startDate; baseStartDate = baseStartDate.AddDays(-28))
                    {
                        // Twenty-eight-day windows follow the same pattern with offsets of 27 and
                        // 28 days.
                        ;
                    }
                    // Move forward, 28 days at a time, until we have completely passed the scedule period
                    for (DateTime tmp = baseStartDate; tmp.Date < endDate.Date; tmp = tmp.AddDays(28))
                    {
                        datesStartList.Add(tmp);
                        if (tmp.AddDays(27) > edgeEndDate)
                            datesEndList.Add(edgeEndDate);
                        else
                            datesEndList.Add(tmp.AddDays(27));
                    }
                }
                else if (FeedType == aeCore.g[4132])
                {
                    // Start with from the endDate minus one month
                    DateTime baseStartDate = endDate.AddDays(1).AddMonths(-1);
                    // Monthly windows start on the day after endDate's day of month, one month
                    // back, so an endDate on the 15th gives a first candidate on the 16th of the
                    // previous month. Each step back (add one day, subtract one month, subtract
                    // one day) keeps that day of month, and stepping stops once a further step
                    // would fall before startDate.
                    for (; baseStartDate.AddDays(1).AddMonths(-1).AddDays(-1) >= startDate;
                        baseStartDate = baseStartDate.AddDays(1).AddMonths(-1).AddDays(-1))
                    {
                        ;
                    }
                    // Move forward, one month at a time, until we have completely passed the scedule period
                    for (DateTime tmp = baseStartDate; tmp.Date < endDate.Date; tmp = tmp.AddMonths(1))
                    {
                        // Each window runs from its start to the day before the same day next
                        // month, cut at edgeEndDate. Because AddMonths clamps, a start on the 31st
                        // becomes the 30th in a 30-day month, and later starts keep that smaller
                        // day of month.
                        datesStartList.Add(tmp);
                        if (tmp.AddMonths(1).AddDays(-1) > edgeEndDate)
                            datesEndList.Add(edgeEndDate);
                        else
                            datesEndList.Add(tmp.AddMonths(1).AddDays(-1));
                    }
                }
                else
                {
                    // Other feed types get one window clamped to edgeEndDate; their requests are
                    // split by node values instead of by dates.
                    if (endDate > edgeEndDate) endDate = edgeEndDate;

                    datesStartList.Add(startDate);
                    datesEndList.Add(endDate);
                }
            }
            else
            {
                // With no feed type and no sampling there is one window, clamped so it ends no
                // later than edgeEndDate.
                if (endDate > edgeEndDate) endDate = edgeEndDate;

                datesStartList.Add(startDate);
                datesEndList.Add(endDate);
            }

            // Each filter JSON object is collected here and later joined into one filter group;
            // piconodes receives the value list for the g[4137] feed.
            var dimentionFilterGroups = new List<string>();
            var piconodes = new List<string>();

            // === Optional: filters (only add a filter if a value is provided)


            var query_f = aeMethodPointer.aeReadConnectorParameter(aeCore.g[2173]);
            // query_f supplies the filter operator and query_x the expression; only the expression
            // is passed through aeGetSecurity.
            var query_x = aeMethodPointer.aeReadConnectorParameter(aeCore.g[4153]);
            if (query_x.Contains(aeCore.g[56]))
            {
                query_x = await aeMethodPointer.aeGetSecurity(query_x, cts);
            }

            // For the g[4137] feed the expression is the literal [QUERY], so one body template
            // serves every value in piconodes; the per-value loop below replaces g[4184] in the
            // body with each value.
            if (FeedType == aeCore.g[4137])
            {
                dimentionFilterGroups.Add("{\"dimension\":\"query\",\"operator\":\"equals\",\"expression\":\"[QUERY]\"}");
            }
            else if (query_f != aeCore.g[4154] && !string.IsNullOrEmpty(query_x))
            {
                // Otherwise a filter is added only when the operator is not g[4154] and the
                // expression is non-empty. Both strings are concatenated into the JSON text as
                // they are.
                dimentionFilterGroups.Add("{\"dimension\":\"query\",\"operator\":\"" + query_f + "\",\"expression\":\"" + query_x + "\"}");
            }



            // === Optional: filters (only add a filter if a value is provided)
            List<string> domainNodes = new List<string>();

            // The page filter repeats the query pattern with its own operator and expression
            // parameters.
            var page_f = aeMethodPointer.aeReadConnectorParameter(aeCore.g[2154]);
            var page_x = aeMethodPointer.aeReadConnectorParameter(aeCore.g[4155]);
            if (page_x.Contains(aeCore.g[56]))
            {
                page_x = await aeMethodPointer.aeGetSecurity(page_x, cts);
            }

            // The g[4136] feed uses a [PAGE] expression, and the page branch below fills the body
            // per value from domainNodes.
            if (FeedType == aeCore.g[4136])
            {
                dimentionFilterGroups.Add("{\"dimension\":\"page\",\"operator\":\"equals\",\"expression\":\"[PAGE]\"}");
            }
            else if (page_f != aeCore.g[4154] && !string.IsNullOrEmpty(page_x))
            {
                dimentionFilterGroups.Add("{\"dimension\":\"page\",\"operator\":\"" + page_f + "\",\"expression\":\"" + page_x + "\"}");
            }
            // Country node: keep for *every* request type (may be empty)
            List<string> countryNodes = new List<string>();

            // A country equal to g[4156] or g[4154] is treated as no country.
            var country = aeMethodPointer.aeReadConnectorParameter(aeCore.g[2176]);
            if (country == aeCore.g[4156] || country == aeCore.g[4154]) country = string.Empty;
            // The country value is resolved through aeGetSecurity only when the g[4157] flag is
            // also set, whereas the other filters are resolved whenever g[56] appears.
            if (aeMethodPointer.aeIsEnUsDecimalSeparator(aeCore.g[4157]))
            {
                if (country.Contains(aeCore.g[56]))
                {
                    country = await aeMethodPointer.aeGetSecurity(country, cts);
                }
            }
            // The country is normalized to the dictionary key. Input matching either a key or its
            // mapped value, ignoring case, becomes that key, and the first match ends the scan.
            // Input matching neither is sent as typed, and an empty country stays empty.
            foreach (string k in ISO_3166_1_alpha_3.Keys)
            {
                if (country.Equals(ISO_3166_1_alpha_3[k], StringComparison.OrdinalIgnoreCase) ||
                    country.Equals(k, StringComparison.OrdinalIgnoreCase))
                {
                    country = k;
                    break;
                }
            }
            // The country and device filters carry no operator field, unlike the query and page
            // filters.
            if (FeedType == aeCore.g[4138])
            {
                dimentionFilterGroups.Add("{\"dimension\":\"country\",\"expression\":\"[COUNTRY]\"}");
            }
            else if (!string.IsNullOrEmpty(country))
            {
                dimentionFilterGroups.Add("{\"dimension\":\"country\",\"expression\":\"" + country + "\"}");
            }

            // === Optional: filters (only add a filter if a value is provided)
            List<string> deviceNodes = new List<string>();

            string device = aeMethodPointer.aeReadConnectorParameter(aeCore.g[4158]);
            if (device.Contains(aeCore.g[56]))
            {
                device = await aeMethodPointer.aeGetSecurity(device, cts);
            }

            // The g[4133] feed splits into the three fixed device values g[4159], g[4160] and
            // g[4161], one request each, using a [DEVICE] expression in the template.
            if (FeedType == aeCore.g[4133])
            {
                dimentionFilterGroups.Add("{\"dimension\":\"device\",\"expression\":\"[DEVICE]\"}");
                deviceNodes.Add(aeCore.g[4159]);
                deviceNodes.Add(aeCore.g[4160]);
                deviceNodes.Add(aeCore.g[4161]);
            }
            else if (!string.IsNullOrEmpty(device) && device != aeCore.g[4154])
            {
                // A single chosen device is both filtered on and stored in deviceNodes, but
                // deviceNodes drives requests only in the g[4133] branch.
                dimentionFilterGroups.Add("{\"dimension\":\"device\",\"expression\":\"" + device + "\"}");
                deviceNodes.Add(device);
            }
            List<string> searchAppearanceNodes = new List<string>();

            string searchAppearance = aeMethodPointer.aeReadConnectorParameter(aeCore.g[4162]);
            if (searchAppearance.Contains(aeCore.g[56]))
            {
                searchAppearance = await aeMethodPointer.aeGetSecurity(searchAppearance, cts);
            }

            // For this feed, searchAppearanceNodes is filled later by the fetcher, once the body
            // and the first window are known.
            if (FeedType == aeCore.g[4135])
            {
                dimentionFilterGroups.Add("{\"dimension\":\"searchAppearance\",\"expression\":\"[SEARCHAPPEARANCE]\"}");
            }
            else if (!string.IsNullOrEmpty(searchAppearance))
            {
                // No g[4154] check applies here, so any non-empty resolved value becomes a filter.
                dimentionFilterGroups.Add("{\"dimension\":\"searchAppearance\",\"expression\":\"" + searchAppearance + "\"}");
            }
            List<string> aggregationTypeNodes = new List<string>();

            string aggregationType = aeMethodPointer.aeReadConnectorParameter(aeCore.g[4163]);
            if (aggregationType.Contains(aeCore.g[56]))
            {
                aggregationType = await aeMethodPointer.aeGetSecurity(aggregationType, cts);
            }

            // The g[4134] feed requests all six aggregation values, g[4164] to g[4169], one by
            // one; otherwise only a value matching one of those six is kept.
            if (FeedType == aeCore.g[4134])
            {
                aggregationTypeNodes.Add(aeCore.g[4164]);
                aggregationTypeNodes.Add(aeCore.g[4165]);
                aggregationTypeNodes.Add(aeCore.g[4166]);
                aggregationTypeNodes.Add(aeCore.g[4167]);
                aggregationTypeNodes.Add(aeCore.g[4168]);
                aggregationTypeNodes.Add(aeCore.g[4169]);
            }
            else if (!string.IsNullOrEmpty(aggregationType))
            {
                if (aggregationType == aeCore.g[4164] ||
                    aggregationType == aeCore.g[4165] ||
                    aggregationType == aeCore.g[4166] ||
                    aggregationType == aeCore.g[4167] ||
                    aggregationType == aeCore.g[4168] ||
                    aggregationType == aeCore.g[4169]) aggregationTypeNodes.Add(aggregationType);
            }
            // With no valid value, g[4169] is the default, so the list holds at least one entry,
            // and a single entry is substituted straight into the body below.
            if (aggregationTypeNodes.Count == 0) aggregationTypeNodes.Add(aeCore.g[4169]);

            // The timeout read here is handed to every request call.
            int iPostProcessTimeOut = aeMethodPointer.aeReadJson(aeCore.g[763]);
            StringBuilder bodyNode = new StringBuilder();
            StringBuilder url = new StringBuilder();
            string body = string.Empty;

            // The URL is the same for all requests; only the body varies between them. The site
            // passes through Uri.EscapeDataString, so characters such as / and : become %2F and
            // %3A inside the path.
            url.Append(ApiBaseUrl).Append(aeCore.g[4114]);
            url.Append(Uri.EscapeDataString(sSecurity));
            url.Append(aeCore.g[4170]);
            url.Append(aeCore.g[4113]);

            // Build the request to be used
            bodyNode.Append("{\"startDate\":\"[STARTDATE]\",\"endDate\":\"[ENDDATE]\"");
            // The body starts as a template with bracketed placeholders for the dates and the
            // searchType value. These are filled later, either once below or per request.
            bodyNode.Append(",\"searchType\":\"[SEARCHTYPE]\"");
            // The dimensions array is closed with g[103] and left out when there are no search
            // types.
            if (!string.IsNullOrEmpty(sSearchType))
            {
                bodyNode.Append(",\"dimensions\":[");
                bodyNode.Append(sSearchType);
                bodyNode.Append(aeCore.g[103]);
            }
            if (dimentionFilterGroups.Count > 0)
            {
                // All filters go into one group whose groupType is and, so every filter has to
                // match; g[4171] completes the JSON opened here.
                bodyNode.Append(",\"dimensionFilterGroups\":[{\"groupType\":\"and\",\"filters\":[");
                // b suppresses the g[150] separator before the first filter only.
                bool b = true;
                foreach (string node in dimentionFilterGroups)
                {
                    if (b) b = false;
                    else bodyNode.Append(aeCore.g[150]);
                    bodyNode.Append(node);
                }
                bodyNode.Append(aeCore.g[4171]);
            }
            // A true bFinalVersion writes dataState all, and a false one writes final.
            if (bFinalVersion) bodyNode.Append(",\"dataState\":\"all\"");
            else bodyNode.Append(",\"dataState\":\"final\"");
            // Each request asks for at most 25000 rows, and this body sets no start row.
            bodyNode.Append(",\"rowLimit\":25000}");
            body = bodyNode.ToString();

            // StartDate and EndDate has been determined before to be the first date to return data for
            string sThisStartDate = datesStartList[0].ToString("yyyy-MM-dd");
            string sThisEndDate = datesEndList[0].ToString("yyyy-MM-dd");
            if (datesStartList.Count == 1)
            {
                body = body.Replace(aeCore.g[4172], sThisStartDate);
                body = body.Replace(aeCore.g[4173], sThisEndDate);
            }
            // A single aggregation value is substituted now. The g[4134] branch instead replaces
            // g[4174] per request; it can do so because with six values the template keeps the
            // placeholder.
            if (aggregationTypeNodes.Count == 1)
            {
                body = body.Replace(aeCore.g[4174], aggregationTypeNodes[0]);
            }

            // Node lists for the four node-driven feeds are fetched with window 0's dates before
            // any data request. A list's length becomes the request count of the matching branch,
            // so an empty list sends no request and leaves gseObj empty.
            if (FeedType == aeCore.g[4135])
            {
                searchAppearanceNodes = await CallMakeGoogleSearchConsoleSearchAppearanceArray(
                                AccountIdent, sSecurity, sThisStartDate, sThisEndDate,
                                aDimensionObjects, aRequiredDimensionObjects,
                                iTopCount, cts);
            }
            if (FeedType == aeCore.g[4138])
            {
                countryNodes = await CallMakeGoogleSearchConsoleCountryCodeArray(
                                AccountIdent, sSecurity, sThisStartDate, sThisEndDate,
                                aDimensionObjects, aRequiredDimensionObjects,
                                iTopCount, cts);
            }
            if (FeedType == aeCore.g[4136])
            {
                domainNodes = await CallMakeGoogleSearchConsoleDomainArray(
                                AccountIdent, sSecurity, sThisStartDate, sThisEndDate,
                                aDimensionObjects, aRequiredDimensionObjects,
                                iTopCount, cts);
            }
            if (FeedType == aeCore.g[4137])
            {
                piconodes = await CallMakeGoogleSearchConsoleQueryArray(
                                AccountIdent, sSecurity, sThisStartDate, sThisEndDate,
                                aDimensionObjects, aRequiredDimensionObjects,
                                iTopCount, cts);
            }

            // The semaphore admits four request lambdas at once. aeTasks is cleared just after, so
            // entries from an earlier run cannot satisfy the completion checks.
            SemaphoreSlim semaphoreSlim = new SemaphoreSlim(4);

            // Fetch the data in parallel but in desired sequence
            aeTasks.Clear();
            // debugColumns holds one header per request, indexed like the requests, and each
            // header is passed to MakeExtendedColumns during merging.
            var debugColumns = new List<string>();
            var tasks = new List<Task>();
            // parameters lists the column names handed to MakeExtendedColumns, and each branch
            // fills it before dispatch.
            var parameters = new List<string> { };
            // gseObj accumulates the merged results; in the last, single-request branch it is
            // replaced by the stored result instead.
            aeObject gseObj = new aeObject();
            // period is declared here because the dispatch and collection loops of every branch
            // reuse it.
            int period;

            // This comparison branch runs for the sampling modes, which set g[4152] and produce
            // exactly a base window and a current window.
            if (postprocessing == aeCore.g[4152] && datesStartList.Count == 2 && datesEndList.Count == 2)
            {
                // First run loop thru source collectioning debuginfo
                parameters.AddRange(aSearchType);
                // periodCount is 2 here, and each request is told its index and this count.
                int periodCount = datesStartList.Count;
                for (period = 0; period < periodCount; ++period)
                {
                    string debugColumn = string.Empty;
                    DateTime PreviousPeriodStartDate = datesStartList[period];
                    DateTime PreviousPeriodEndDate = datesEndList[period];
                    // The header is built from the window start formatted with g[2892], then
                    // g[2893], the end date, g[103] and a line break.
                    debugColumn = PreviousPeriodStartDate.ToString(aeCore.g[2892]) + aeCore.g[2893] + PreviousPeriodEndDate.ToString("yyyy-MM-dd") + aeCore.g[103] + Environment.NewLine;

                    debugColumns.Add(debugColumn);

                    string sThisStartDate1 = datesStartList[period].ToString("yyyy-MM-dd");
                    string sThisEndDate1 = datesEndList[period].ToString("yyyy-MM-dd");
                    StringBuilder sbUrl = new StringBuilder(url.ToString());
                    // Each request gets its own copy of the template with this window's dates
                    // filled in, so the shared body stays unchanged for the next window.
                    StringBuilder sbBody = new StringBuilder(body.Replace(aeCore.g[4172], sThisStartDate1).Replace(aeCore.g[4173], sThisEndDate1));
                    // periodindex is a per-iteration copy, so the lambda captures this window's
                    // index rather than the loop variable, which keeps changing.
                    int periodindex = period;

                    // Run the task asynchronously in a separate thread so sThisStartDate and sThisEndDate will be correct for this period
                    aeObject PreviousPeriodObj = new aeObject();
                    // Task.Run is awaited here and the lambda awaits the request, so this window's
                    // request finishes before the next window is dispatched, and the semaphore
                    // holds at most one request at a time in this branch.
                    await Task.Run(async () =>
                    {
                        // The wait is not tied to cts, so a queued lambda still waits for a slot
                        // after cancellation and then skips the request.
                        await semaphoreSlim.WaitAsync().ConfigureAwait(false);
                        if (cts.IsCancellationRequested == false)
                        {
                            aeObject p = new aeObject();
                            try
                            {
                                // The call receives the URL, the identifier, the filled body, an
                                // empty PreviousPeriodObj and the dimension lists, and returns the
                                // result table for this window.
                                p = await CallMakeGoogleSearchConsole_GetRequest(this, periodindex, periodCount, sbUrl.ToString(),
                    AccountIdent, sbBody.ToString(), PreviousPeriodObj,
                    aSearchType, aDimensionObjects, aRequiredDimensionObjects,
                    iPostProcessTimeOut, cts).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                // A cancelled request keeps the fresh, empty table p with g[47] as
                                // its status; any other exception also leaves p empty, but with no
                                // status.
                                p.Status = aeCore.g[47];
                            }
                            catch
                            {
                                ;
                            }
                            // An empty status, including the one left by a swallowed exception,
                            // becomes g[4175], so tables stored by this lambda carry a status.
                            if (string.IsNullOrEmpty(p.Status))
                            {
                                p.Status = aeCore.g[4175];
                            }
                            // Results are stored by index, which lets the collection loop take
                            // them in window order whichever finishes first.
                            aeTasks.TryAdd(periodindex, p);
                        }
                        // The release runs whether or not the request was skipped for
                        // cancellation, so a skipped request still frees its slot.
                        semaphoreSlim.Release();
                    });

                    // The progress text reports dispatch with a 1-based index, for example 1 and
                    // then 2 for the two comparison windows.
                    aeCore.aeProgress.aeShowMessage(aeCore.g[4176] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                    // Thread.Sleep blocks the calling thread for 50 ms between dispatches instead
                    // of yielding it.
                    Thread.Sleep(50);

                }

                // Collection walks the indices in order and merges each one as soon as it appears
                // in aeTasks, so the merged columns follow window order.
                for (period = 0; period < periodCount; ++period)
                {
                    if (cts.IsCancellationRequested == false)
                    {
                        aeCore.aeProgress.aeShowMessage(aeCore.g[4177] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                        while (true)
                        {
                            OnWaitTick();
                            // Task.Delay with cts.Token throws once the token is cancelled, so a
                            // cancellation during this wait leaves GetEdge with an
                            // OperationCanceledException rather than reaching the break below.
                            await Task.Delay(85, cts.Token); // Check for completion
                            // There is no time limit: the wait lasts until the index is stored or
                            // cancellation is requested.
                            if (aeTasks.ContainsKey(period)) break;
                            if (cts.IsCancellationRequested) break;
                        }
                        if (cts.IsCancellationRequested == false)
                        {
                            if (aeTasks.ContainsKey(period))
                            {
                                string sMessage = aeTasks[period].Status;
                                // Each merged status overwrites gseObj.Status, so the status of
                                // the last merged window decides whether post-processing runs.
                                if (!string.IsNullOrEmpty(sMessage)) gseObj.Status = sMessage;
                                // g[4139] results are merged with MakePeriodQueryQueryColumns;
                                // other modes go through MakeExtendedColumns with the column names
                                // and this window's header.
                                if (postprocessing == aeCore.g[4139])
                                {
                                    // Append to Query and Dim
                                    gseObj.MakePeriodQueryQueryColumns(aeTasks[period]);
                                }
                                else
                                {
                                    // Append to Query and Dim
                                    gseObj.MakeExtendedColumns(aeTasks[period],
                                        parameters, debugColumns[period]);
                                }
                                // The entry is set to null after merging so the per-window table
                                // can be released while later windows are collected. The key
                                // stays, so ContainsKey still returns true for it.
                                aeTasks[period] = null;
                            }
                        }
                    }


                }

            }
            else if (datesStartList.Count > 1 && datesStartList.Count == datesEndList.Count)
            {
                // This branch handles several date windows without sampling, as the weekly,
                // fortnightly, 28-day and monthly feeds produce. With g[4139], the period start
                // and end, or only the start for g[4178], become leading columns ahead of the
                // search-type columns.
                if (postprocessing == aeCore.g[4139])
                {
                    if (FeedType == aeCore.g[4178])
                    {
                        parameters.Add(aeCore.g[156]);
                    }
                    else
                    {
                        parameters.Add(aeCore.g[4179]);
                        parameters.Add(aeCore.g[4180]);
                    }
                }
                parameters.AddRange(aSearchType);
                int periodCount = datesStartList.Count;
                for (period = 0; period < periodCount; ++period)
                {
                    string debugColumn = string.Empty;
                    string sPeriodStartDate = datesStartList[period].ToString("yyyy-MM-dd");
                    string sPeriodEndDate = datesEndList[period].ToString("yyyy-MM-dd");
                    // The header holds the start date and, except for g[4178], g[2893] and the end
                    // date. It is wrapped between g[102] and g[103] and ends in a line break.
                    debugColumn = aeCore.g[102] + sPeriodStartDate;
                    if (FeedType != aeCore.g[4178]) debugColumn += aeCore.g[2893] + sPeriodEndDate;
                    debugColumn += aeCore.g[103] + Environment.NewLine;

                    debugColumns.Add(debugColumn);

                    StringBuilder sbUrl = new StringBuilder(url.ToString());
                    // The dates are filled per request from the template; a single aggregation
                    // value was already substituted earlier.
                    StringBuilder sbBody = new StringBuilder(body.Replace(aeCore.g[4172], sPeriodStartDate).Replace(aeCore.g[4173], sPeriodEndDate));
                    int periodindex = period;

                    // Add query and dim
                    aeObject MakeParams = new aeObject();
                    // With g[4139], MakeParams carries one-row date columns for this window and is
                    // passed into the request call.
                    if (postprocessing == aeCore.g[4139])
                    {
                        DateTime? PeriodStartDate = datesStartList[period];
                        DateTime? PeriodEndDate = datesEndList[period];
                        if (FeedType == aeCore.g[4178])
                        {
                            MakeParams.addColumn(new List<DateTime?> { PeriodStartDate },
                                aeCore.g[156]);
                        }
                        else
                        {
                            MakeParams.addColumn(new List<DateTime?> { PeriodStartDate },
                                aeCore.g[4179]);
                            MakeParams.addColumn(new List<DateTime?> { PeriodEndDate },
                                aeCore.g[4180]);
                        }
                    }


                    // Run the task asynchronously in a separate thread so sThisStartDate and sThisEndDate will be correct for this period
                    Task.Run(async () =>
                    {
                        // In this branch Task.Run is not awaited, so windows are dispatched
                        // without waiting, up to four lambdas run requests at once, and the rest
                        // queue here for a slot.
                        await semaphoreSlim.WaitAsync().ConfigureAwait(false);
                        if (cts.IsCancellationRequested == false)
                        {
                            aeObject p = new aeObject();
                            try
                            {
                                p = await CallMakeGoogleSearchConsole_GetRequest(this, periodindex, periodCount, sbUrl.ToString(),
                    AccountIdent, sbBody.ToString(), MakeParams,
                    aSearchType, aDimensionObjects, aRequiredDimensionObjects,
                    iPostProcessTimeOut, cts).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                p.Status = aeCore.g[47];
                            }
                            catch
                            {
                                ;
                            }
                            if (string.IsNullOrEmpty(p.Status))
                            {
                                p.Status = aeCore.g[4175];
                            }
                            // Concurrent lambdas each store under their own index, and the
                            // collection loop below restores window order.
                            aeTasks.TryAdd(periodindex, p);
                        }
                        semaphoreSlim.Release();
                    });

                    aeCore.aeProgress.aeShowMessage(aeCore.g[4176] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                    // Task.Delay(50) spaces the dispatches by 50 ms without blocking the thread,
                    // unlike the Thread.Sleep in the other branches.
                    await Task.Delay(50);
                }

                // Collection works as in the comparison branch: wait for each index in turn, merge
                // it, then set its entry to null.
                for (period = 0; period < periodCount; ++period)
                {
                    if (cts.IsCancellationRequested == false)
                    {
                        aeCore.aeProgress.aeShowMessage(aeCore.g[4177] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                        while (true)
                        {
                            OnWaitTick();
                            await Task.Delay(85, cts.Token); // Check for completion
                            if (aeTasks.ContainsKey(period)) break;
                            if (cts.IsCancellationRequested) break;
                        }
                        if (cts.IsCancellationRequested == false)
                        {
                            if (aeTasks.ContainsKey(period))
                            {
                                string sMessage = aeTasks[period].Status;
                                if (!string.IsNullOrEmpty(sMessage)) gseObj.Status = sMessage;
                                if (postprocessing == aeCore.g[4139])
                                {
                                    // Append to Query and Dim
                                    gseObj.MakePeriodQueryQueryColumns(aeTasks[period]);
                                }
                                else
                                {
                                    // Append to Query and Dim
                                    gseObj.MakeExtendedColumns(aeTasks[period],
                                        parameters, debugColumns[period]);
                                }
                                aeTasks[period] = null;
                            }
                        }
                    }
                }
            }
            else if (FeedType == aeCore.g[4133])
            {
                // The node-driven branches are reached only with a single date window, because two
                // or more windows are taken by the branches above. This one sends one request per
                // value in deviceNodes and names the leading column g[4158].
                if (postprocessing == aeCore.g[4139])
                {
                    parameters.Add(aeCore.g[4158]);
                }
                parameters.AddRange(aSearchType);
                // periodCount is the number of devices, three for this feed type, and it also
                // bounds the indices stored in aeTasks.
                int periodCount = deviceNodes.Count;
                for (period = 0; period < periodCount; ++period)
                {
                    string debugColumn = string.Empty;
                    debugColumn = aeCore.g[102] + deviceNodes[period];
                    debugColumn += aeCore.g[103] + Environment.NewLine;

                    debugColumns.Add(debugColumn);

                    StringBuilder sbUrl = new StringBuilder(url.ToString());
                    // Only g[4181] is replaced here; the dates were already substituted, since
                    // there is one window.
                    StringBuilder sbBody = new StringBuilder(body.Replace(aeCore.g[4181], deviceNodes[period]));
                    int periodindex = period;

                    // Add query and dim
                    aeObject MakeParams = new aeObject();
                    if (postprocessing == aeCore.g[4139])
                    {
                        // With g[4139], the device value is passed as a one-row g[4158] column.
                        MakeParams.addColumn(new List<string> { deviceNodes[period] },
                            aeCore.g[4158]);
                    }
                    // Awaiting Task.Run makes the device requests run one after another, in index
                    // order.
                    await Task.Run(async () =>
                    {
                        await semaphoreSlim.WaitAsync().ConfigureAwait(false);
                        if (cts.IsCancellationRequested == false)
                        {
                            aeObject p = new aeObject();
                            try
                            {
                                p = await CallMakeGoogleSearchConsole_GetRequest(this, periodindex, periodCount, sbUrl.ToString(),
                    AccountIdent, sbBody.ToString(), MakeParams,
                    aSearchType, aDimensionObjects, aRequiredDimensionObjects,
                    iPostProcessTimeOut, cts).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                p.Status = aeCore.g[47];
                            }
                            catch
                            {
                                ;
                            }
                            if (string.IsNullOrEmpty(p.Status))
                            {
                                p.Status = aeCore.g[4175];
                            }
                            aeTasks.TryAdd(periodindex, p);
                        }
                        semaphoreSlim.Release();
                    });

                    aeCore.aeProgress.aeShowMessage(aeCore.g[4176] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                    Thread.Sleep(50);
                }

                // Each request was already stored before the next was dispatched, so indices are
                // present unless a request was skipped for cancellation; each index still costs
                // one 85 ms delay before its check.
                for (period = 0; period < periodCount; ++period)
                {
                    if (cts.IsCancellationRequested == false)
                    {
                        aeCore.aeProgress.aeShowMessage(aeCore.g[4177] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                        while (true)
                        {
                            OnWaitTick();
                            await Task.Delay(85, cts.Token); // Check for completion
                            if (aeTasks.ContainsKey(period)) break;
                            if (cts.IsCancellationRequested) break;
                        }
                        if (cts.IsCancellationRequested == false)
                        {
                            if (aeTasks.ContainsKey(period))
                            {
                                string sMessage = aeTasks[period].Status;
                                if (!string.IsNullOrEmpty(sMessage)) gseObj.Status = sMessage;
                                if (postprocessing == aeCore.g[4139])
                                {
                                    // Append to Query and Dim
                                    gseObj.MakePeriodQueryQueryColumns(aeTasks[period]);
                                }
                                else
                                {
                                    // Append to Query and Dim
                                    gseObj.MakeExtendedColumns(aeTasks[period],
                                        parameters, debugColumns[period]);
                                }
                                aeTasks[period] = null;
                            }
                        }
                    }
                }
            }
            else if (FeedType == aeCore.g[4134])
            {
                // Use Appearance type
                if (postprocessing == aeCore.g[4139])
                {
                    // For the g[4134] feed the leading column is named g[165], and each of the six
                    // aggregation values gets its own request.
                    parameters.Add(aeCore.g[165]);
                }
                parameters.AddRange(aSearchType);
                int periodCount = aggregationTypeNodes.Count;
                for (period = 0; period < periodCount; ++period)
                {
                    string debugColumn = string.Empty;
                    debugColumn = aeCore.g[102] + aggregationTypeNodes[period];
                    debugColumn += aeCore.g[103] + Environment.NewLine;

                    debugColumns.Add(debugColumn);

                    StringBuilder sbUrl = new StringBuilder(url.ToString());
                    // g[4174] is replaced per request; the template still holds it because more
                    // than one aggregation value was present.
                    StringBuilder sbBody = new StringBuilder(body.Replace(aeCore.g[4174], aggregationTypeNodes[period]));
                    int periodindex = period;

                    // Add query and dim
                    aeObject MakeParams = new aeObject();
                    if (postprocessing == aeCore.g[4139])
                    {
                        MakeParams.addColumn(new List<string> { aggregationTypeNodes[period] },
                            aeCore.g[165]);
                    }
                    await Task.Run(async () =>
                    {
                        await semaphoreSlim.WaitAsync().ConfigureAwait(false);
                        if (cts.IsCancellationRequested == false)
                        {
                            aeObject p = new aeObject();
                            try
                            {
                                p = await CallMakeGoogleSearchConsole_GetRequest(this, periodindex, periodCount, sbUrl.ToString(),
                    AccountIdent, sbBody.ToString(), MakeParams,
                    aSearchType, aDimensionObjects, aRequiredDimensionObjects,
                    iPostProcessTimeOut, cts).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                p.Status = aeCore.g[47];
                            }
                            catch
                            {
                                ;
                            }
                            if (string.IsNullOrEmpty(p.Status))
                            {
                                p.Status = aeCore.g[4175];
                            }
                            aeTasks.TryAdd(periodindex, p);
                        }
                        semaphoreSlim.Release();
                    });

                    aeCore.aeProgress.aeShowMessage(aeCore.g[4176] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                    Thread.Sleep(50);
                }

                for (period = 0; period < periodCount; ++period)
                {
                    if (cts.IsCancellationRequested == false)
                    {
                        aeCore.aeProgress.aeShowMessage(aeCore.g[4177] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                        while (true)
                        {
                            OnWaitTick();
                            await Task.Delay(85, cts.Token); // Check for completion
                            if (aeTasks.ContainsKey(period)) break;
                            if (cts.IsCancellationRequested) break;
                        }
                        if (cts.IsCancellationRequested == false)
                        {
                            if (aeTasks.ContainsKey(period))
                            {
                                string sMessage = aeTasks[period].Status;
                                if (!string.IsNullOrEmpty(sMessage)) gseObj.Status = sMessage;
                                if (postprocessing == aeCore.g[4139])
                                {
                                    // Append to Query and Dim
                                    gseObj.MakePeriodQueryQueryColumns(aeTasks[period]);
                                }
                                else
                                {
                                    // Append to Query and Dim
                                    gseObj.MakeExtendedColumns(aeTasks[period],
                                        parameters, debugColumns[period]);
                                }
                                aeTasks[period] = null;
                            }
                        }
                    }
                }
            }
            else if (FeedType == aeCore.g[4135])
            {
                // Use Appearance type
                if (postprocessing == aeCore.g[4139])
                {
                    // So now we do pivot by searchAppearance + to include in pivot
                    parameters.Add(aeCore.g[4162]);
                }
                parameters.AddRange(aSearchType);
                // periodCount comes from the fetched searchAppearanceNodes list, so an empty list
                // sends no request and leaves gseObj empty.
                int periodCount = searchAppearanceNodes.Count;
                for (period = 0; period < periodCount; ++period)
                {
                    string debugColumn = string.Empty;
                    debugColumn = aeCore.g[102] + searchAppearanceNodes[period];
                    debugColumn += aeCore.g[103] + Environment.NewLine;

                    debugColumns.Add(debugColumn);

                    StringBuilder sbUrl = new StringBuilder(url.ToString());
                    string code = searchAppearanceNodes[period];
                    // The value replaces g[4182] in the template and, unlike the country codes, is
                    // used without normalization.
                    StringBuilder sbBody = new StringBuilder(body.Replace(aeCore.g[4182], code));
                    int periodindex = period;

                    // Add query and dim
                    aeObject MakeParams = new aeObject();
                    if (postprocessing == aeCore.g[4139])
                    {
                        MakeParams.addColumn(new List<string> { searchAppearanceNodes[period] },
                            aeCore.g[4162]);
                    }
                    await Task.Run(async () =>
                    {
                        await semaphoreSlim.WaitAsync().ConfigureAwait(false);
                        if (cts.IsCancellationRequested == false)
                        {
                            aeObject p = new aeObject();
                            try
                            {
                                p = await CallMakeGoogleSearchConsole_GetRequest(this, periodindex, periodCount, sbUrl.ToString(),
                    AccountIdent, sbBody.ToString(), MakeParams,
                    aSearchType, aDimensionObjects, aRequiredDimensionObjects,
                    iPostProcessTimeOut, cts).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                p.Status = aeCore.g[47];
                            }
                            catch
                            {
                                ;
                            }
                            if (string.IsNullOrEmpty(p.Status))
                            {
                                p.Status = aeCore.g[4175];
                            }
                            aeTasks.TryAdd(periodindex, p);
                        }
                        semaphoreSlim.Release();
                    });

                    aeCore.aeProgress.aeShowMessage(aeCore.g[4176] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                    Thread.Sleep(50);
                }

                for (period = 0; period < periodCount; ++period)
                {
                    if (cts.IsCancellationRequested == false)
                    {
                        aeCore.aeProgress.aeShowMessage(aeCore.g[4177] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                        while (true)
                        {
                            OnWaitTick();
                            await Task.Delay(85, cts.Token); // Check for completion
                            if (aeTasks.ContainsKey(period)) break;
                            if (cts.IsCancellationRequested) break;
                        }
                        if (cts.IsCancellationRequested == false)
                        {
                            if (aeTasks.ContainsKey(period))
                            {
                                string sMessage = aeTasks[period].Status;
                                if (!string.IsNullOrEmpty(sMessage)) gseObj.Status = sMessage;
                                if (postprocessing == aeCore.g[4139])
                                {
                                    // Append to Query and Dim
                                    gseObj.MakePeriodQueryQueryColumns(aeTasks[period]);
                                }
                                else
                                {
                                    // Append to Query and Dim
                                    gseObj.MakeExtendedColumns(aeTasks[period],
                                        parameters, debugColumns[period]);
                                }
                                aeTasks[period] = null;
                            }
                        }
                    }
                }
            }
            else if (FeedType == aeCore.g[4138])
            {
                if (postprocessing == aeCore.g[4139])
                {
                    parameters.Add(aeCore.g[2176]);
                }
                parameters.AddRange(aSearchType);
                // Country requests follow the fetched countryNodes list, one request per entry.
                int periodCount = countryNodes.Count;
                for (period = 0; period < periodCount; ++period)
                {
                    string debugColumn = string.Empty;
                    debugColumn = aeCore.g[102] + countryNodes[period];
                    debugColumn += aeCore.g[103] + Environment.NewLine;

                    debugColumns.Add(debugColumn);

                    StringBuilder sbUrl = new StringBuilder(url.ToString());
                    string code = countryNodes[period];

                    // Each fetched code is normalized to its dictionary key with the same
                    // case-insensitive match as the single country filter, and that key fills
                    // g[4183].
                    foreach (string k in ISO_3166_1_alpha_3.Keys)
                    {
                        if (code.Equals(ISO_3166_1_alpha_3[k], StringComparison.OrdinalIgnoreCase) ||
                            code.Equals(k, StringComparison.OrdinalIgnoreCase))
                        {
                            code = k;
                            break;
                        }
                    }

                    StringBuilder sbBody = new StringBuilder(body.Replace(aeCore.g[4183], code));
                    int periodindex = period;

                    // Add query and dim
                    aeObject MakeParams = new aeObject();
                    if (postprocessing == aeCore.g[4139])
                    {
                        // The g[2176] column keeps the value as fetched, not the normalized key
                        // used in the body.
                        MakeParams.addColumn(new List<string> { countryNodes[period] },
                            aeCore.g[2176]);
                    }

                    // Awaited like the other node branches, so countries are requested one at a
                    // time.
                    await Task.Run(async () =>
                    {
                        await semaphoreSlim.WaitAsync().ConfigureAwait(false);
                        if (cts.IsCancellationRequested == false)
                        {
                            aeObject p = new aeObject();
                            try
                            {
                                p = await CallMakeGoogleSearchConsole_GetRequest(this, periodindex, periodCount, sbUrl.ToString(),
                    AccountIdent, sbBody.ToString(), MakeParams,
                    aSearchType, aDimensionObjects, aRequiredDimensionObjects,
                    iPostProcessTimeOut, cts).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                p.Status = aeCore.g[47];
                            }
                            catch
                            {
                                ;
                            }
                            if (string.IsNullOrEmpty(p.Status))
                            {
                                p.Status = aeCore.g[4175];
                            }
                            aeTasks.TryAdd(periodindex, p);
                        }
                        semaphoreSlim.Release();
                    });

                    aeCore.aeProgress.aeShowMessage(aeCore.g[4176] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                    Thread.Sleep(50);
                }

                for (period = 0; period < periodCount; ++period)
                {
                    if (cts.IsCancellationRequested == false)
                    {
                        aeCore.aeProgress.aeShowMessage(aeCore.g[4177] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                        while (true)
                        {
                            OnWaitTick();
                            await Task.Delay(85, cts.Token); // Check for completion
                            if (aeTasks.ContainsKey(period)) break;
                            if (cts.IsCancellationRequested) break;
                        }
                        if (cts.IsCancellationRequested == false)
                        {
                            if (aeTasks.ContainsKey(period))
                            {
                                string sMessage = aeTasks[period].Status;
                                if (!string.IsNullOrEmpty(sMessage)) gseObj.Status = sMessage;
                                if (postprocessing == aeCore.g[4139])
                                {
                                    // Append to Query and Dim
                                    gseObj.MakePeriodQueryQueryColumns(aeTasks[period]);
                                }
                                else
                                {
                                    // Append to Query and Dim
                                    gseObj.MakeExtendedColumns(aeTasks[period],
                                        parameters, debugColumns[period]);
                                }
                                aeTasks[period] = null;
                            }
                        }
                    }
                }
            }
            else if (FeedType == aeCore.g[4136])
            {
                if (postprocessing == aeCore.g[4139])
                {
                    parameters.Add(aeCore.g[2154]);
                }
                parameters.AddRange(aSearchType);
                // Page requests follow domainNodes, with g[2154] as the leading column name and
                // g[2163] as the body marker.
                int periodCount = domainNodes.Count;
                for (period = 0; period < periodCount; ++period)
                {
                    string debugColumn = string.Empty;
                    debugColumn = aeCore.g[102] + domainNodes[period];
                    debugColumn += aeCore.g[103] + Environment.NewLine;

                    debugColumns.Add(debugColumn);

                    StringBuilder sbUrl = new StringBuilder(url.ToString());
                    string code = domainNodes[period];
                    StringBuilder sbBody = new StringBuilder(body.Replace(aeCore.g[2163], code));
                    int periodindex = period;

                    // Add query and dim
                    aeObject MakeParams = new aeObject();
                    if (postprocessing == aeCore.g[4139])
                    {
                        MakeParams.addColumn(new List<string> { domainNodes[period] },
                            aeCore.g[2154]);
                    }
                    await Task.Run(async () =>
                    {
                        await semaphoreSlim.WaitAsync().ConfigureAwait(false);
                        if (cts.IsCancellationRequested == false)
                        {
                            aeObject p = new aeObject();
                            try
                            {
                                p = await CallMakeGoogleSearchConsole_GetRequest(this, periodindex, periodCount, sbUrl.ToString(),
                    AccountIdent, sbBody.ToString(), MakeParams,
                    aSearchType, aDimensionObjects, aRequiredDimensionObjects,
                    iPostProcessTimeOut, cts).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                p.Status = aeCore.g[47];
                            }
                            catch
                            {
                                ;
                            }
                            if (string.IsNullOrEmpty(p.Status))
                            {
                                p.Status = aeCore.g[4175];
                            }
                            aeTasks.TryAdd(periodindex, p);
                        }
                        semaphoreSlim.Release();
                    });

                    aeCore.aeProgress.aeShowMessage(aeCore.g[4176] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                    Thread.Sleep(50);
                }

                for (period = 0; period < periodCount; ++period)
                {
                    if (cts.IsCancellationRequested == false)
                    {
                        aeCore.aeProgress.aeShowMessage(aeCore.g[4177] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                        while (true)
                        {
                            OnWaitTick();
                            await Task.Delay(85, cts.Token); // Check for completion
                            if (aeTasks.ContainsKey(period)) break;
                            if (cts.IsCancellationRequested) break;
                        }
                        if (cts.IsCancellationRequested == false)
                        {
                            if (aeTasks.ContainsKey(period))
                            {
                                string sMessage = aeTasks[period].Status;
                                if (!string.IsNullOrEmpty(sMessage)) gseObj.Status = sMessage;
                                if (postprocessing == aeCore.g[4139])
                                {
                                    // Append to Query and Dim
                                    gseObj.MakePeriodQueryQueryColumns(aeTasks[period]);
                                }
                                else
                                {
                                    // Append to Query and Dim
                                    gseObj.MakeExtendedColumns(aeTasks[period],
                                        parameters, debugColumns[period]);
                                }
                                aeTasks[period] = null;
                            }
                        }
                    }
                }
            }
            else if (FeedType == aeCore.g[4137])
            {
                if (postprocessing == aeCore.g[4139])
                {
                    parameters.Add(aeCore.g[2173]);
                }
                parameters.AddRange(aSearchType);
                // Query requests follow piconodes, fill g[4184] in the template and name the
                // leading column g[2173].
                int periodCount = piconodes.Count;
                for (period = 0; period < periodCount; ++period)
                {
                    string debugColumn = string.Empty;
                    debugColumn = aeCore.g[102] + piconodes[period];
                    debugColumn += aeCore.g[103] + Environment.NewLine;

                    debugColumns.Add(debugColumn);

                    StringBuilder sbUrl = new StringBuilder(url.ToString());
                    string code = piconodes[period];
                    StringBuilder sbBody = new StringBuilder(body.Replace(aeCore.g[4184], code));
                    int periodindex = period;
                    // Add query and dim
                    aeObject MakeParams = new aeObject();
                    if (postprocessing == aeCore.g[4139])
                    {
                        MakeParams.addColumn(new List<string> { piconodes[period] },
                            aeCore.g[2173]);
                    }

                    await Task.Run(async () =>
                    {
                        await semaphoreSlim.WaitAsync().ConfigureAwait(false);
                        if (cts.IsCancellationRequested == false)
                        {
                            aeObject p = new aeObject();
                            try
                            {
                                p = await CallMakeGoogleSearchConsole_GetRequest(this, periodindex, periodCount, sbUrl.ToString(),
                    AccountIdent, sbBody.ToString(), MakeParams,
                    aSearchType, aDimensionObjects, aRequiredDimensionObjects,
                    iPostProcessTimeOut, cts).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                p.Status = aeCore.g[47];
                            }
                            catch
                            {
                                ;
                            }
                            if (string.IsNullOrEmpty(p.Status))
                            {
                                p.Status = aeCore.g[4175];
                            }
                            aeTasks.TryAdd(periodindex, p);
                        }
                        semaphoreSlim.Release();
                    });

                    aeCore.aeProgress.aeShowMessage(aeCore.g[4176] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                    Thread.Sleep(50);
                }

                for (period = 0; period < periodCount; ++period)
                {
                    if (cts.IsCancellationRequested == false)
                    {
                        aeCore.aeProgress.aeShowMessage(aeCore.g[4177] + (period + 1).ToString() + aeCore.g[2168] + periodCount.ToString());

                        while (true)
                        {
                            OnWaitTick();
                            await Task.Delay(85, cts.Token); // Check for completion
                            if (aeTasks.ContainsKey(period)) break;
                            if (cts.IsCancellationRequested) break;
                        }
                        if (cts.IsCancellationRequested == false)
                        {
                            if (aeTasks.ContainsKey(period))
                            {
                                string sMessage = aeTasks[period].Status;
                                if (!string.IsNullOrEmpty(sMessage)) gseObj.Status = sMessage;
                                if (postprocessing == aeCore.g[4139])
                                {
                                    // Append to Query and Dim
                                    gseObj.MakePeriodQueryQueryColumns(aeTasks[period]);
                                }
                                else
                                {
                                    // Append to Query and Dim
                                    gseObj.MakeExtendedColumns(aeTasks[period],
                                        parameters, debugColumns[period]);
                                }
                                aeTasks[period] = null;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no node list and a single window, one request runs on the template as
                // already filled, and its table becomes the result directly without merging.
                int periodCount = 1;
                {
                    string debugColumn = string.Empty;
                    debugColumns.Add(debugColumn);

                    StringBuilder sbUrl = new StringBuilder(url.ToString());
                    // The single request always uses index 0, which the polling loop below waits
                    // for.
                    int periodindex = 0;
                    StringBuilder sbBody = new StringBuilder(body);

                    // Add query and dim
                    aeObject MakeParams = new aeObject();

                    await Task.Run(async () =>
                    {
                        await semaphoreSlim.WaitAsync().ConfigureAwait(false);
                        if (cts.IsCancellationRequested == false)
                        {
                            aeObject p = new aeObject();
                            try
                            {
                                p = await CallMakeGoogleSearchConsole_GetRequest(this, periodindex, periodCount, sbUrl.ToString(),
                    AccountIdent, sbBody.ToString(), MakeParams,
                    aSearchType, aDimensionObjects, aRequiredDimensionObjects,
                    iPostProcessTimeOut, cts).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException)
                            {
                                p.Status = aeCore.g[47];
                                // In the cancellation case p is stored at once. The second TryAdd
                                // below does not replace an existing key, so the stored entry
                                // stays the same object.
                                aeTasks.TryAdd(periodindex, p);
                            }
                            catch
                            {
                                ;
                            }
                            if (string.IsNullOrEmpty(p.Status))
                            {
                                p.Status = aeCore.g[4175];
                            }
                            aeTasks.TryAdd(periodindex, p);
                        }
                        semaphoreSlim.Release();
                    });
                }

                // The single result is awaited by polling index 0 with the same 85 ms delay and
                // cancellation behaviour as the other branches.
                while (true)
                {
                    OnWaitTick();
                    await Task.Delay(85, cts.Token); // Check for completion

                    if (aeTasks.ContainsKey(0)) break;
                    if (cts.IsCancellationRequested) break;
                }
                if (cts.IsCancellationRequested == false)
                {
                    // gseObj is replaced by the stored table, so its status is the request's own
                    // status, g[4175] when the request failed without setting one.
                    gseObj = aeTasks[0];
                }
            }

            // Regrouping runs only when the merged status is the literal OK and the run was not
            // cancelled; any other status returns the table as merged.
            if (gseObj.Status == "OK" && cts.IsCancellationRequested == false)
            {
                // Delta columns are built when a weekday, weekend or week comparison ran and
                // months or years are requested. The non-short-circuit | on bools evaluates every
                // operand but gives the same result as ||.
                if ((bSampleWeekDays | bSampleWeekEnds | bSampleWeeks) && (bSampleMonths | bSampleYears))
                {
                    aeObject gseObjb = new aeObject();
                    gseObjb.Status = gseObj.Status;
                    // Text, date and empty columns are copied in their original order, while
                    // number columns are held back by index in deltaColumns for regrouping.
                    List<int> deltaColumns = new List<int>();
                    for (int j = 0; j < gseObj.ColumnNames.Count; ++j)
                    {
                        // ColumnModes 1, 2, 3 and 0 select text, number, date and empty columns; a
                        // column with any other mode is not copied.
                        if (gseObj.ColumnModes[j] == 1)
                        {
                            gseObjb.addColumn(gseObj.TextColumns[j], gseObj.ColumnNames[j]);
                        }
                        else if (gseObj.ColumnModes[j] == 2)
                        {
                            deltaColumns.Add(j);
                        }
                        else if (gseObj.ColumnModes[j] == 3)
                        {
                            gseObjb.addColumn(gseObj.DateColumns[j], gseObj.ColumnNames[j]);
                        }
                        else if (gseObj.ColumnModes[j] == 0)
                        {
                            gseObjb.AddEmptyColumn(gseObj.ColumnNames[j]);
                        }
                    }

                    // Number columns are grouped by base name, the text after the first line
                    // break. A name without a line break is not copied, so a number column reaches
                    // the output only as part of a group.
                    List<string> handledBaseNames = new List<string>();
                    for (int p = 0; p < deltaColumns.Count; ++p)
                    {
                        int i = deltaColumns[p];
                        string columnName = gseObj.ColumnNames[i];
                        if (columnName.Contains(Environment.NewLine))
                        {
                            // The substring starts right after the first line break, so a name of
                            // header text, line break and clicks has the base clicks; any later
                            // line breaks stay in the base name.
                            string sBaseColumnName = columnName.Substring(columnName.IndexOf(Environment.NewLine) + Environment.NewLine.Length);
                            if (!handledBaseNames.Contains(sBaseColumnName))
                            {
                                // The first column of a base name is written first and each later
                                // column with that base follows it, so with the base window merged
                                // first, the base value precedes the current one.
                                gseObjb.addColumn(gseObj.NumberColumns[i], gseObj.ColumnNames[i]);
                                for (int q = p + 1; q < deltaColumns.Count; ++q)
                                {
                                    int qi = deltaColumns[q];
                                    string otherColumnName = gseObj.ColumnNames[qi];
                                    if (otherColumnName.Contains(Environment.NewLine))
                                    {
                                        string otherBaseName = otherColumnName.Substring(otherColumnName.IndexOf(Environment.NewLine) + Environment.NewLine.Length);
                                        if (otherBaseName == sBaseColumnName)
                                        {
                                            gseObjb.addColumn(gseObj.NumberColumns[qi], gseObj.ColumnNames[qi]);
                                            if (bSampleMonths)
                                            {
                                                List<double?> delta = new List<double?>();
                                                for (int pi = 0; pi < gseObj.NumberColumns[i].Count; ++pi)
                                                {
                                                    // The month delta is the later column minus the
                                                    // first, row by row, with null read as 0: 250
                                                    // against 200 gives 50. The loop runs over the first
                                                    // column's length.
                                                    delta.Add(gseObj.NumberColumns[qi][pi].GetValueOrDefault() - gseObj.NumberColumns[i][pi].GetValueOrDefault());
                                                }
                                                // The delta column is named g[2894], then a line
                                                // break and the base name, so it follows the same
                                                // naming scheme.
                                                gseObjb.addColumn(delta, aeCore.g[2894] + Environment.NewLine + sBaseColumnName);
                                            }
                                            if (bSampleYears)
                                            {
                                                List<double?> delta = new List<double?>();
                                                for (int pi = 0; pi < gseObj.RowCount; ++pi)
                                                {
                                                    double? from = gseObj.NumberColumns[i][pi];
                                                    double? to = gseObj.NumberColumns[qi][pi];
                                                    if (from == null || from == 0)
                                                    {
                                                        delta.Add(null);
                                                        continue;
                                                    }
                                                    // The year delta is the relative change (to - from)
                                                    // / from, with a null to read as 0: 250 against 200
                                                    // gives 0.25. A null or zero from gives null instead
                                                    // of a division.
                                                    delta.Add((to.GetValueOrDefault() - from) / from);
                                                }
                                                gseObjb.addColumn(delta, aeCore.g[2895] + Environment.NewLine + sBaseColumnName);
                                            }
                                        }
                                    }
                                }
                                // Marking the base name as handled stops later columns of the same
                                // group from starting a second group.
                                handledBaseNames.Add(sBaseColumnName);
                            }
                        }
                    }
                    // The rebuilt table, which carries over the status, replaces the merged one.
                    gseObj = gseObjb;
                }
                else if (postprocessing == aeCore.g[4141] || postprocessing == aeCore.g[4152])
                {
                    // For g[4141], and for sampling without months or years, columns are regrouped
                    // the same way but without delta columns, so matching metrics from different
                    // requests sit next to each other.
                    aeObject gseObjb = new aeObject();
                    gseObjb.Status = gseObj.Status;
                    List<int> deltaColumns = new List<int>();
                    for (int j = 0; j < gseObj.ColumnNames.Count; ++j)
                    {
                        if (gseObj.ColumnModes[j] == 1)
                        {
                            gseObjb.addColumn(gseObj.TextColumns[j], gseObj.ColumnNames[j]);
                        }
                        else if (gseObj.ColumnModes[j] == 2)
                        {
                            deltaColumns.Add(j);
                        }
                        else if (gseObj.ColumnModes[j] == 3)
                        {
                            gseObjb.addColumn(gseObj.DateColumns[j], gseObj.ColumnNames[j]);
                        }
                        else if (gseObj.ColumnModes[j] == 0)
                        {
                            gseObjb.AddEmptyColumn(gseObj.ColumnNames[j]);
                        }
                    }

                    List<string> handledBaseNames = new List<string>();
                    for (int p = 0; p < deltaColumns.Count; ++p)
                    {
                        int i = deltaColumns[p];
                        string columnName = gseObj.ColumnNames[i];
                        if (columnName.Contains(Environment.NewLine))
                        {
                            string sBaseColumnName = columnName.Substring(columnName.IndexOf(Environment.NewLine) + Environment.NewLine.Length);
                            if (!handledBaseNames.Contains(sBaseColumnName))
                            {
                                gseObjb.addColumn(gseObj.NumberColumns[i], gseObj.ColumnNames[i]);
                                for (int q = p + 1; q < deltaColumns.Count; ++q)
                                {
                                    int qi = deltaColumns[q];
                                    string otherColumnName = gseObj.ColumnNames[qi];
                                    if (otherColumnName.Contains(Environment.NewLine))
                                    {
                                        string otherBaseName = otherColumnName.Substring(otherColumnName.IndexOf(Environment.NewLine) + Environment.NewLine.Length);
                                        if (otherBaseName == sBaseColumnName)
                                        {
                                            // Later matches keep their own full names, so each
                                            // request's header part still tells them apart.
                                            gseObjb.addColumn(gseObj.NumberColumns[qi], otherColumnName);
                                        }
                                    }
                                }
                                handledBaseNames.Add(sBaseColumnName);
                            }
                        }
                    }
                    gseObj = gseObjb;
                }
            }
            // A blocking full garbage collection runs before returning, after the per-request
            // tables were set to null in aeTasks.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            // objects() on the final table, whether regrouped or as merged, is the value returned
            // to the caller.
            return gseObj.objects();
        } // GetEdge
    } // Connector
} // namespace PririTia
