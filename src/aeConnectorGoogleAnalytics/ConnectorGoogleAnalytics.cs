/*
 * Runs one report query and returns the rows as a single table. It first resolves a base URL, a
 * list of property IDs, query options and a date window from settings read through AeXJ9wj. It
 * then builds one request URL per date range and issues GET requests for each property and range.
 * Each JSON page becomes an aeTable whose columns are renamed through the MetadataColumn pairs
 * from AeJYzV and converted to numbers or dates, and the pages are joined into one result. Errors
 * found by the method's own checks, and exceptions in the filter and request stages, are returned
 * as the object from aeCore.AeJ8vqk rather than the table.
 */
using System;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using PririTia;
using System.Globalization;

namespace PririTia.aeConnectorGoogleAnalytics
{
    partial class Connector
    {
        /// <summary>
        /// Every awaited call receives cts, and the token is checked between stages, so a
        /// cancellation ends the run at the next check.
        /// </summary>
        public async Task<object> Aew9xQ(string input, System.Threading.CancellationTokenSource cts)
        {
            // A token that is already cancelled on entry yields null, not the aeCore.g[47] error
            // object that the later cancellation checks return.
            if (cts.IsCancellationRequested) return null;

            aeTable result = new();

            // Each MetadataColumn pairs a name in AeK9zxZ with a name in Ae0v6qwX. Mapped fields
            // go from the first name to the second when the URL is built, and response headers go
            // back from the second to the first.
            MetadataColumn[] connectorInfos = AeJYzV();

            string baseUrl;
            // When the aeCore.g[1347] flag is set, a base URL containing the aeCore.g[56] marker
            // is passed through Ae9qJy0q first. A null result becomes an empty string, so the
            // fallback below applies to it.
            if (AeXJ9wj.Ae1qZK0x(aeCore.g[1347]))
            {
                baseUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
                if (!string.IsNullOrEmpty(baseUrl) && baseUrl.Contains(aeCore.g[56]))
                    baseUrl = await AeXJ9wj.Ae9qJy0q(baseUrl, cts) ?? string.Empty;
            }
            else
            {
                baseUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
            }
            // An empty base URL, or one starting with aeCore.g[117], is replaced by
            // AeX3bzB.Aeq3jQk(). Only then is it checked, and a URL that fails AegV0k ends the run
            // with a message that includes it.
            if (string.IsNullOrEmpty(baseUrl) || baseUrl.StartsWith(aeCore.g[117]))
                baseUrl = AeX3bzB.Aeq3jQk();

            if (!AeX3bzB.AegV0k(baseUrl))
            {
                return aeCore.AeJ8vqk(aeCore.g[3107] + aeCore.Ae3kQKK + baseUrl + aeCore.g[2831]);
            }

            List<string> propertyIds = AeXJ9wj.Aeq7k3bZ(aeCore.g[2936]);
            if (propertyIds.Count > 0)
            {
                // In this branch only the first property entry is resolved, and empty entries are
                // kept; the request loop skips them later. Otherwise empty entries are dropped.
                if (AeXJ9wj.Ae1qZK0x(aeCore.g[2937]))
                {
                    string rValue = propertyIds[0] ?? string.Empty;
                    if (!string.IsNullOrEmpty(rValue) && rValue.Contains(aeCore.g[56]))
                    {
                        propertyIds[0] = await AeXJ9wj.Ae9qJy0q(rValue, cts) ?? string.Empty;
                    }
                }
                else
                {
                    // Walking backwards stops RemoveAt from shifting an unvisited entry into the
                    // current index. With entries "", "a", "" the loop removes index 2, then index
                    // 0, and leaves only "a".
                    for (int c = propertyIds.Count - 1; c >= 0; c--)
                    {
                        if (string.IsNullOrEmpty(propertyIds[c])) propertyIds.RemoveAt(c);
                    }
                }
            }

            // Ae0qz3xY runs only when more than one property is listed, and this count can include
            // empty entries kept by the flag branch above.
            if (propertyIds.Count > 1)
            {
                await Ae0qz3xY(baseUrl, cts);
            }

            if (cts.IsCancellationRequested)
            {
                return aeCore.AeJ8vqk(aeCore.g[47]);
            }

            string metrics = AeXJ9wj.Ae2x1kQv(aeCore.g[2433]);

            string dimensions = AeXJ9wj.Ae2x1kQv(aeCore.g[2837]);

            string maxRowsText = AeXJ9wj.Ae2x1kQv(aeCore.g[2841]);
            int maxRows = 0;
            // A missing or non-numeric cap leaves maxRows at 0, which means no cap: the URL gets
            // the aeCore.g[3123] part and paging ignores the row count.
            if (!int.TryParse(maxRowsText, out maxRows)) maxRows = 0;

            List<string> filters = AeXJ9wj.Aeq7k3bZ(aeCore.g[1360]);

            List<string> mappedFields = AeXJ9wj.Aeq7k3bZ(aeCore.g[2840]);

            bool skipScaledConversion = AeXJ9wj.Ae1qZK0x(aeCore.g[2948]);

            bool skipDateConversion = AeXJ9wj.Ae1qZK0x(aeCore.g[2842]);

            bool removeTextColumns = AeXJ9wj.Ae1qZK0x(aeCore.g[2949]);

            bool comparePrevious = AeXJ9wj.Ae1qZK0x(aeCore.g[2447]);

            bool compareYear = AeXJ9wj.Ae1qZK0x(aeCore.g[2448]);

            bool splitByDay = AeXJ9wj.Ae1qZK0x(aeCore.g[2951]);

            string datePreset = AeXJ9wj.Ae2x1kQv(aeCore.g[1363]);

            // Each entry in dateRanges becomes one request pass per property. The window is worked
            // out first in startDate and endDate, which both default to today.
            List<string> dateRanges = new List<string>();
            DateTime startDate = DateTime.Today;
            DateTime endDate = DateTime.Today;

            // Without a preset, the start and end texts come from AeX1qK0z and Ae2x0yX8z. Each is
            // resolved through Ae9qJy0q when it holds the aeCore.g[56] marker, and Aejb8jY adjusts
            // both together before strict yyyy-MM-dd parsing in the invariant culture. Text in any
            // other form ends the run, with both texts in the message.
            if (string.IsNullOrEmpty(datePreset))
            {
                string startText = AeX1qK0z(AeXJ9wj.Ae6jbjG, "yyyy-MM-dd");
                if (startText.Contains(aeCore.g[56]))
                {
                    startText = await AeXJ9wj.Ae9qJy0q(startText, "yyyy-MM-dd", cts);
                }
                string endText = Ae2x0yX8z(AeXJ9wj.Ae6jbjG, "yyyy-MM-dd");
                if (endText.Contains(aeCore.g[56]))
                {
                    endText = await AeXJ9wj.Ae9qJy0q(endText, "yyyy-MM-dd", cts);
                }
                string dateOption = AeXJ9wj.Ae2x1kQv(aeCore.g[650]);
                string compareOption = AeXJ9wj.Ae2x1kQv(aeCore.g[801]);
                Aejb8jY(ref startText, ref endText, compareYear, dateOption, compareOption);
                bool ok1 = DateTime.TryParseExact(startText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate);
                bool ok2 = DateTime.TryParseExact(endText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate);
                if (!ok1 || !ok2)
                {
                    return aeCore.AeJ8vqk(aeCore.g[3108] + startText + aeCore.g[1369] + endText);
                }
            }
            else
            {
                // Presets count back from an anchor day: today, or the same day a year earlier
                // when compareYear is set. A preset that matches none of the branches below leaves
                // a one-day window on the anchor.
                if (compareYear)
                {
                    startDate = DateTime.Today.AddYears(-1);
                    endDate = DateTime.Today.AddYears(-1);
                }
                else
                {
                    startDate = DateTime.Today;
                    endDate = DateTime.Today;
                }

                // For the aeCore.g[2857] preset the window runs from the anchor minus 7 to the
                // anchor minus 1, seven whole days that leave out the anchor. The 1, 14 and 30 day
                // presets follow the same pattern and also end the day before the anchor.
                if (datePreset == aeCore.g[2856])
                {
                    startDate = endDate.AddDays(-1);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePreset == aeCore.g[2857])
                {
                    startDate = endDate.AddDays(-7);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePreset == aeCore.g[2881])
                {
                    startDate = endDate.AddDays(-14);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePreset == aeCore.g[2863])
                {
                    startDate = endDate.AddDays(-30);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePreset == aeCore.g[2865])
                {
                    if (compareYear)
                    {
                        // startDate becomes the first of the month before the anchor's month, and
                        // endDate the day before the first of the anchor's month. The window is
                        // therefore the whole previous month, with its length handled by AddMonths
                        // and AddDays.
                        var firstOfThisMonth = new DateTime(endDate.Year, endDate.Month, 1);
                        startDate = firstOfThisMonth.AddMonths(-1);
                        endDate = firstOfThisMonth.AddDays(-1);
                    }
                    else
                    {
                        var firstOfThisMonth = new DateTime(endDate.Year, endDate.Month, 1);
                        startDate = firstOfThisMonth.AddMonths(-1);
                        endDate = firstOfThisMonth.AddDays(-1);
                    }
                }
            }

            // comparePrevious replaces the computed window with the period just before it, by one
            // of three routes.
            if (comparePrevious)
            {
                if (!string.IsNullOrEmpty(datePreset))
                {
                    // For a preset, endDate becomes the day before startDate, and startDate moves
                    // back by the preset's own length, so anchor-7..anchor-1 becomes
                    // anchor-14..anchor-8. An unlisted preset gets an end of anchor-1 while the
                    // start stays on the anchor, which the start-after-end check below rejects.
                    endDate = startDate.AddDays(-1);
                    if (datePreset == aeCore.g[2856])
                    {
                        startDate = startDate.AddDays(-1);
                    }
                    else if (datePreset == aeCore.g[2857])
                    {
                        startDate = startDate.AddDays(-7);
                    }
                    else if (datePreset == aeCore.g[2881])
                    {
                        startDate = startDate.AddDays(-14);
                    }
                    else if (datePreset == aeCore.g[2863])
                    {
                        startDate = startDate.AddDays(-30);
                    }
                    else if (datePreset == aeCore.g[2865])
                    {
                        // startDate steps back one more calendar month from the first of the
                        // previous month. endDate, already set to the day before, is then the last
                        // day of that earlier month.
                        startDate = startDate.AddMonths(-1);
                    }
                }
                else if (!string.IsNullOrEmpty(AeXJ9wj.Ae2x1kQv(aeCore.g[801])))
                {
                    // With a compare option and no preset, the earlier start only supplies the end
                    // text, the day before it. The start text begins as aeCore.g[280], Aejb8jY
                    // sets both with the same options as before, and both are parsed strictly
                    // again.
                    string startText = aeCore.g[280];
                    string endText = startDate.AddDays(-1).ToString("yyyy-MM-dd");
                    string dateOption = AeXJ9wj.Ae2x1kQv(aeCore.g[650]);
                    string compareOption = AeXJ9wj.Ae2x1kQv(aeCore.g[801]);
                    Aejb8jY(ref startText, ref endText, compareYear, dateOption, compareOption);
                    bool ok1 = DateTime.TryParseExact(startText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate);
                    bool ok2 = DateTime.TryParseExact(endText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate);
                    if (!ok1 || !ok2)
                    {
                        return aeCore.AeJ8vqk(aeCore.g[3109] + startText + aeCore.g[419] + endText);
                    }
                }
                else
                {
                    // A custom window keeps its length. A start on day 10 and an end on day 16
                    // give a span of 6 days, so the new end is day 9 and the new start is day 3:
                    // seven days each, counting both ends.
                    var span = endDate - startDate;
                    endDate = startDate.AddDays(-1);
                    startDate = endDate.AddDays(-span.TotalDays);
                }
            }

            // Only the end is clamped to today. A start that still lies in the future then fails
            // the check below, which reports both dates as yyyy-MM-dd.
            if (endDate > DateTime.Today) endDate = DateTime.Today;

            if (startDate > endDate)
            {
                return aeCore.AeJ8vqk(aeCore.g[3110] + startDate.ToString("yyyy-MM-dd") + aeCore.g[419] + endDate.ToString("yyyy-MM-dd"));
            }

            if (splitByDay)
            {
                // Splitting by day needs dimensions that include aeCore.g[3111] or aeCore.g[3112].
                // aeCore.g[3111] is also the header name that selects date conversion further
                // down.
                string splitMode = null;
                if (!string.IsNullOrEmpty(dimensions))
                {
                    if (dimensions.Contains(aeCore.g[3111]) || dimensions.Contains(aeCore.g[3112])) splitMode = aeCore.g[2889];
                }
                if (splitMode == aeCore.g[2889])
                {
                    // Comparing by Date keeps the last day in. A window of days 3 to 9 gives seven
                    // ranges, each starting and ending on the same day.
                    for (var d = startDate; d.Date <= endDate.Date; d = d.AddDays(1))
                    {
                        string dateRange = aeCore.g[3113] + d.ToString("yyyy-MM-dd") + aeCore.g[3114] + d.ToString("yyyy-MM-dd");
                        dateRanges.Add(dateRange);
                    }
                }
                else
                {
                    // Without a qualifying dimension, splitting is skipped with a logged note and
                    // the whole window is sent as one range.
                    aeCore.AekvXk.AejkKZ(aeCore.g[3094]);
                    dateRanges.Add(aeCore.g[3113] + startDate.ToString("yyyy-MM-dd") + aeCore.g[3114] + endDate.ToString("yyyy-MM-dd"));
                }
            }
            else
            {
                dateRanges.Add(aeCore.g[3113] + startDate.ToString("yyyy-MM-dd") + aeCore.g[3114] + endDate.ToString("yyyy-MM-dd"));
            }

            StringBuilder authStr = new();
            List<StringBuilder> requestUrls = new();
            StringBuilder url = new();
            // The URL starts from Aeg1wW. The property and metric checks happen while it is built,
            // so an empty property list or empty metric text returns its error before any request
            // is made.
            url.Append(Aeg1wW).Append(aeCore.g[3115]);
            if (propertyIds.Count == 0)
            {
                return aeCore.AeJ8vqk(aeCore.g[3116]);
            }

            url.Append(aeCore.g[3117]);
            if (metrics.Length == 0)
            {
                return aeCore.AeJ8vqk(aeCore.g[2957]);
            }

            url.Append(aeCore.g[3118]).Append(metrics);
            if (!string.IsNullOrEmpty(dimensions)) url.Append(aeCore.g[3119]).Append(dimensions);

            // A separator is added before a field whenever fieldList already has text, even if
            // that field then writes nothing. A field starting with aeCore.g[3120] loses its first
            // 4 characters. One starting with aeCore.g[3121] loses 5 and is preceded by
            // aeCore.g[850]. The rest is looked up by AeK9zxZ and written as the matching
            // Ae0v6qwX; a name with no match writes nothing.
            if (mappedFields.Count > 0)
            {
                var fieldList = new StringBuilder();
                foreach (var field in mappedFields)
                {
                    if (fieldList.Length > 0) fieldList.Append(aeCore.g[150]);
                    var dname = field;
                    if (!string.IsNullOrEmpty(dname))
                    {
                        if (dname.StartsWith(aeCore.g[3120])) dname = dname.Substring(4);
                        else if (dname.StartsWith(aeCore.g[3121]))
                        {
                            dname = dname.Substring(5);
                            fieldList.Append(aeCore.g[850]);
                        }
                        foreach (MetadataColumn cInfo in connectorInfos)
                        {
                            if (dname == cInfo.AeK9zxZ)
                            {
                                fieldList.Append(cInfo.Ae0v6qwX);
                                break;
                            }
                        }
                    }
                }
                url.Append(aeCore.g[2484]).Append(fieldList);
            }

            if (filters.Count > 0)
            {
                url.Append(aeCore.g[3122]);
                StringBuilder sb = new();
                try
                {
                foreach (string s in filters)
                {
                    // After aeCore.g[958] and aeCore.g[959] are swapped for aeCore.g[617] and
                    // aeCore.g[150], each filter is split at its first two aeCore.g[1369]
                    // separators into ops, fmly and val. val then backslash-escapes those two
                    // strings. ops is written as is, and fmly and val are URL-encoded.
                    string s1 = s.Replace(aeCore.g[958], aeCore.g[617]).Replace(aeCore.g[959], aeCore.g[150]);

                    // A filter without two separators makes IndexOf return -1, so Substring
                    // throws. The catch logs the exception and ends the run with its message.
                    string ops = s1.Substring(0, s1.IndexOf(aeCore.g[1369]));
                    string s2 = s1.Substring(s1.IndexOf(aeCore.g[1369]) + 1);
                    string fmly = s2.Substring(0, s2.IndexOf(aeCore.g[1369]));
                    string val = s2.Substring(s2.IndexOf(aeCore.g[1369]) + 1).Replace(aeCore.g[617], "\\;").Replace(aeCore.g[150], "\\,");
                    sb.Append(ops);
                    sb.Append(aeCore.UrlEncode(fmly));
                    sb.Append(aeCore.UrlEncode(val));
                }
                }
                catch (Exception e)
                {
                    aeCore.Aeqk8y3q(aeCore.g[3148], e.ToString());
                    return aeCore.AeJ8vqk(aeCore.g[3106] + e.Message);
                }
                url.Append(sb);
            }

            // A cap of 0, or one above 10000, adds aeCore.g[3123]. Any other value, including a
            // negative one, adds aeCore.g[3124] followed by maxRowsText as typed.
            if (maxRows == 0) url.Append(aeCore.g[3123]);
            else if (maxRows > 10000) url.Append(aeCore.g[3123]);
            else url.Append(aeCore.g[3124]).Append(maxRowsText);
            url.Append(aeCore.g[3125]);
            url.Append(aeCore.g[3126]);

            bool logTotals = AeXJ9wj.Ae1qZK0x(aeCore.g[2952]);

            foreach (string dateRange in dateRanges)
            {
                // Each date range gets its own copy of the shared prefix with that range appended,
                // so requestUrls lines up with dateRanges.
                StringBuilder urlcpy = new(url.ToString());
                requestUrls.Add(urlcpy.Append(dateRange));
            }

            string httpMethod = "GET";

            List<int> columnsToRemove = new();
            try
            {
                // Requests run per property, then per date range, and each pass pages until sb is
                // left empty. An exception anywhere in this block ends the whole run, and the
                // tables already fetched are not returned.
                foreach (string pv in propertyIds)
                {
                    if (string.IsNullOrEmpty(pv))
                    {
                        continue;
                    }

                    string seg = aeCore.g[280];

                    for (int pass = 0; pass < requestUrls.Count; pass++)
                    {
                        StringBuilder sb = new(requestUrls[pass].ToString());
                        // The aeCore.g[3099] placeholder in the URL is replaced with this
                        // property's ID.
                        sb.Replace(aeCore.g[3099], pv);

                        // rowsRead and nextToken start over for each pass, so the row cap applies
                        // to each property and date range, not to the merged result.
                        int rowsRead = 0;
                        int nextToken = 0;
                        // sb is cleared after each response and refilled only when another page is
                        // due, which is what ends this loop.
                        while (sb.Length > 0)
                        {
                            aeTable dt = new();
                            Ae4kqqw();

                            // Credentials are fetched again for every page, after Ae4kqqw has run.
                            var auth = await AeX3bzB.Ae8bKb(baseUrl, false, cts);

                            var httpResponse = await aeCore.Ae8kzxX(httpMethod, sb.ToString(), auth, null, "application/json", authStr.ToString(), false, 100, cts);

                            aeCore.AeJQqg(aeCore.g[3127], pass, nextToken, httpResponse);

                            if (cts.IsCancellationRequested)
                            {
                                return aeCore.AeJ8vqk(aeCore.g[47]);
                            }

                            // A response starting with aeCore.g[56] is handed back through AeJ8vqk
                            // as is. It is replaced by aeCore.g[3128] when it contains
                            // aeCore.g[2492].
                            if (!string.IsNullOrEmpty(httpResponse) && httpResponse.StartsWith(aeCore.g[56]))
                            {
                                if (httpResponse.Contains(aeCore.g[2492])) return aeCore.AeJ8vqk(aeCore.g[3128]);
                                return aeCore.AeJ8vqk(httpResponse);
                            }

                            var oJson = JsonTree.Aexqby(httpResponse);
                            sb.Clear();

                            // Only a Hashtable root is read. Any other result leaves dt empty and
                            // sb cleared, so the pass ends.
                            if (oJson != null && oJson.GetType() == typeof(Hashtable))
                            {
                                try
                                {
                                    var hOData = (Hashtable)oJson;

                                    // The unboxing casts need these keys: a missing row count,
                                    // total or totals flag throws, and the catch below ends the
                                    // run with that message.
                                    double dRowCount = (double)hOData[aeCore.g[3129]];
                                    double TotalCount = (double)hOData[aeCore.g[3130]];
                                    string nextPageToken = (string)hOData[aeCore.g[3131]];
                                    var headers = (ArrayList)hOData[aeCore.g[3132]];
                                    bool isTotals = (bool)hOData[aeCore.g[3133]];
                                    // Totals are logged only when the response flags them and the
                                    // aeCore.g[2952] setting asks for it.
                                    if (isTotals && logTotals)
                                    {
                                        string qStingHtml = hOData[aeCore.g[3134]].ToString();
                                        string rEndDate = hOData[aeCore.g[3135]].ToString();
                                        aeCore.AekvXk.AejkKZ(aeCore.g[3136] + qStingHtml + aeCore.g[2168] + rEndDate + aeCore.g[3137]);
                                    }
                                    if (hOData.ContainsKey(aeCore.g[763]))
                                    {
                                        ArrayList rows = (ArrayList)hOData[aeCore.g[763]];

                                        int m = rows.Count;

                                        int n = headers.Count;
                                        int l = 0;
                                        // With several properties, two leading columns hold the
                                        // property ID and seg for every row, and l shifts each
                                        // header column by 2.
                                        if (propertyIds.Count > 1)
                                        {
                                            var pd = new string[m];
                                            var pn = new string[m];
                                            for (int r = 0; r < m; r++)
                                            {
                                                pd[r] = pv;
                                                pn[r] = seg;
                                            }
                                            dt.addColumn(pd, aeCore.g[3096]);
                                            dt.addColumn(pn, aeCore.g[3097]);
                                            l = 2;
                                        }

                                        // Header columns are first named by their index and filled
                                        // as string arrays; their names and types are set
                                        // afterwards.
                                        for (int c = 0; c < n; c++)
                                        {
                                            string[] co1 = new string[m];
                                            dt.addColumn(co1, c.ToString());
                                        }

                                        for (int r = 0; r < m; r++)
                                        {
                                            ArrayList rowVals = (ArrayList)rows[r];
                                            for (int c = 0; c < n; c++)
                                            {
                                                // Cell columns are read at c + l, like the
                                                // conversion calls below, to step past the two
                                                // property columns.
                                                string[] co1 = dt.Aex1xZK[c + l];
                                                // A row with fewer values than headers leaves its
                                                // remaining cells null.
                                                if (rowVals.Count > c)
                                                {
                                                    var div = (Hashtable)rowVals[c];
                                                    string sVal = aeCore.g[280];

                                                    // A cell takes its aeCore.g[3138] value when
                                                    // present. Otherwise its aeCore.g[3139] list is
                                                    // joined with aeCore.g[3140], and each item adds its
                                                    // aeCore.g[3141] value. When present, the item's
                                                    // aeCore.g[3142] value is added in lower case
                                                    // between aeCore.g[170] and aeCore.g[253].
                                                    if (div.ContainsKey(aeCore.g[3138]))
                                                    {
                                                        sVal = div[aeCore.g[3138]].ToString();
                                                    }
                                                    else if (div.ContainsKey(aeCore.g[3139]))
                                                    {
                                                        var lstItems = (ArrayList)div[aeCore.g[3139]];
                                                        foreach (Hashtable i1 in lstItems)
                                                        {
                                                            if (sVal.Length > 0) sVal += aeCore.g[3140];
                                                            if (i1.ContainsKey(aeCore.g[3141])) sVal += i1[aeCore.g[3141]].ToString();
                                                            if (i1.ContainsKey(aeCore.g[3142])) sVal += aeCore.g[170] + i1[aeCore.g[3142]].ToString().ToLower() + aeCore.g[253];
                                                        }
                                                    }
                                                    co1[r] = sVal;
                                                }
                                            }
                                        }

                                        for (int c = 0; c < n; c++)
                                        {
                                            {
                                                // The header name is mapped back from Ae0v6qwX to
                                                // AeK9zxZ when a MetadataColumn matches, and kept
                                                // otherwise. The type checks below use the raw name
                                                // held in iName.
                                                Hashtable hitem = (Hashtable)headers[c];
                                                string name = (string)hitem[aeCore.g[563]];
                                                foreach (MetadataColumn cInfo in connectorInfos)
                                                {
                                                    if (cInfo.Ae0v6qwX == name)
                                                    {
                                                        name = cInfo.AeK9zxZ;
                                                        break;
                                                    }
                                                }
                                                dt.Aejk8zw[c + l] = name;
                                                string type = (string)hitem[aeCore.g[2691]];
                                                string iName = (string)hitem[aeCore.g[563]];
                                                // Only the first matching branch acts. An
                                                // aeCore.g[3143] column goes through AeXqY with 100,
                                                // unless skipScaledConversion sends it on to the
                                                // later branches. Types other than aeCore.g[1374]
                                                // and aeCore.g[3144] become double? arrays. The
                                                // aeCore.g[3111] column becomes DateTime? using
                                                // format aeCore.g[1786] unless skipDateConversion is
                                                // set. With removeTextColumns, any column left is
                                                // marked for removal.
                                                if (type == aeCore.g[3143] && !skipScaledConversion)
                                                {
                                                    double?[] converted = dt.AeXqY(c + l, 100);
                                                    dt.AeXZBk(c + l, converted);
                                                }
                                                else if (type != aeCore.g[1374] && type != aeCore.g[3144])
                                                {
                                                    double?[] converted = dt.AeQG4bZ(c + l);
                                                    dt.AeXZBk(c + l, converted);
                                                }
                                                else if (iName == aeCore.g[3111] && !skipDateConversion)
                                                {
                                                    DateTime?[] converted = dt.AeJv7q5z(c + l, aeCore.g[1786]);
                                                    dt.AeXZBk(c + l, converted);
                                                }
                                                else if (removeTextColumns && iName != aeCore.g[3111])
                                                {
                                                    // Each index is recorded once, even though every
                                                    // page repeats the headers. Removal waits until all
                                                    // pages are merged.
                                                    if (!columnsToRemove.Contains(c + l)) columnsToRemove.Add(c + l);
                                                }
                                            }
                                        }

                                        rowsRead = rowsRead + m;
                                        // Another page is requested only when four conditions
                                        // hold: this page had rows, the pass is under the cap or
                                        // there is none, fewer rows than the reported total have
                                        // been read, and a page token came back. The token then
                                        // becomes sb.
                                        if (m > 0 &&
                                            (
                                            (maxRows == 0) || (rowsRead < maxRows)
                                            ) &&
                                            (rowsRead < TotalCount)
                                            && !string.IsNullOrEmpty(nextPageToken)
                                            )
                                        {
                                            sb.Clear();
                                            sb.Append(nextPageToken);
                                            // maxLoops is only logged. A total of 30000 with 10000
                                            // rows per page gives 3. A cap of 8000 below that
                                            // total gives 8000 / 10000 = 0.8, which
                                            // Convert.ToInt32 rounds to 1.
                                            int maxLoops = Convert.ToInt32(TotalCount / dRowCount);
                                            if (maxRows > 0 && maxRows < TotalCount) maxLoops = Convert.ToInt32(maxRows / dRowCount);
                                            nextToken = nextToken + 1;
                                            aeCore.AekvXk.AejkKZ(
                                                aeCore.g[2167] +
                                                pass +
                                                aeCore.g[2168] +
                                                requestUrls.Count +
                                                aeCore.g[3145] +
                                                nextToken +
                                                aeCore.g[58] +
                                                maxLoops +
                                                aeCore.g[401] +
                                                result.Ae2xw3gb +
                                                aeCore.g[3146]);
                                            if (cts.IsCancellationRequested)
                                            {
                                                return aeCore.AeJ8vqk(aeCore.g[47]);
                                            }
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A page that cannot be read ends the run with its error, as
                                    // the outer catch does.
                                    return aeCore.AeJ8vqk(aeCore.g[3106] + e.Message);
                                }
                            }

                            // While result.Ae2xw3gb is zero, the page table replaces result. Later
                            // pages are joined onto it with Ae2jk7vJ, including pages that read
                            // nothing.
                            if (result.Ae2xw3gb == 0) result = dt;
                            else result = result.Ae2jk7vJ(dt);

                            // Progress is logged after each page only when there are several date
                            // ranges, and a cancellation check follows.
                            if (requestUrls.Count > 1)
                            {
                                aeCore.AekvXk.AejkKZ(
                                    aeCore.g[2167] +
                                    pass +
                                    aeCore.g[2168] +
                                    requestUrls.Count +
                                    aeCore.g[401] +
                                    result.Ae2xw3gb +
                                    aeCore.g[3147]);
                                if (cts.IsCancellationRequested)
                                {
                                    return aeCore.AeJ8vqk(aeCore.g[47]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The full exception goes to the aeCore.g[3148] log, while the caller receives
                // only its message.
                aeCore.Aeqk8y3q(aeCore.g[3148], e.ToString());
                return aeCore.AeJ8vqk(aeCore.g[3106] + e.Message);
            }

            if (columnsToRemove.Count > 0)
            {
                // Marked columns are removed from the merged table in the order they were
                // recorded.
                foreach (int idx in columnsToRemove)
                {
                    result.Ae2vzY(idx);
                }
            }

            // The method waits for pending finalizers, then forces a full collection before the
            // table is handed back.
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();

            return result.objects();
        }
    }
}
