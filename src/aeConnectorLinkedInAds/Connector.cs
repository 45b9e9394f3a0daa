/*
 * Builds one report query against the LinkedIn REST service that BaseUrl points at, sends it, and
 * reshapes the JSON reply into a ResultTable whose columns follow the order of the chosen data
 * elements. The host calls Aeg9xg, which runs GetDataAsync; that method reads every input through
 * the static AeXJ9wj engine, so the constructor taking a CommandEngine must run first. Chosen
 * elements are split into pivots, metric fields and a geo field, and lookup columns are filled by
 * the Get…Async helpers. Those helpers send requests through QueryApiAsync only for ids not yet
 * held in the static dictionaries, so every instance and every call shares these caches. Failures
 * come back as error strings, which GetDataAsync turns into an error table, and rows can be
 * reordered by an index-returning heap sort before the headers get display names.
 */
using System.Linq;

namespace PririTia.aeConnectorLinkedInAds {
    /// <summary>
    /// Holds the report logic in instance methods but keeps every lookup cache, the host engine and
    /// the current instance in static members, so a second Connector built with an engine replaces
    /// what the first one set.
    /// </summary>
    internal class Connector {
        /// <summary>
        /// Set only by the constructor that takes a CommandEngine; the parameterless constructor
        /// leaves it as it was.
        /// </summary>
        internal static Connector Instance;

        /// <summary>
        /// Gets the data for a selected endpoint, or type of data the user wants to retrieve
        /// </summary>
        /// <returns>an array with the data or with an error message</returns>
        private async System.Threading.Tasks.Task<object[]> GetDataAsync(System.Threading.CancellationTokenSource cts) {
            // A cancelled token yields null instead of an error table, so callers must accept a
            // null array.
            if (cts.IsCancellationRequested)
                return null;

            // Stays empty unless columns are added below, and is what comes back when the decoded
            // reply is too small to hold data.
            ResultTable result = new ResultTable();

            try {
                // Runs first so that StyleList already holds the style values saved in the cache
                // file before any style pivot checks it for missing URNs.
                LoadStyleCache();
                // The auth file name comes from input aeCore.g[724]. When the engine reports
                // aeCore.g[1347] as set and the value contains the aeCore.g[56] marker, Ae9qJy0q
                // resolves it, and a null result becomes an empty string.
                string authFile = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
                if (AeXJ9wj.Ae8jqXY(aeCore.g[1347])) {
                    if (!string.IsNullOrEmpty(authFile) && authFile.Contains(aeCore.g[56])) {
                        authFile = await AeXJ9wj.Ae9qJy0q(authFile, cts) ?? string.Empty;
                    }
                }

                // An empty name, or one starting with aeCore.g[117], is replaced by whatever
                // Ae2xb7z8w.Aeq3jQk returns.
                if (string.IsNullOrEmpty(authFile) || authFile.StartsWith(aeCore.g[117]))
                    authFile = Ae2xb7z8w.Aeq3jQk();

                // Get the input for "DataSource"
                string accountId = AeXJ9wj.Ae2x1kQv(aeCore.g[1349]);
                // Same resolution as for the auth file, gated by aeCore.g[3917]. There is no
                // fallback here, so an empty account id flows into the URL and the cache keys as
                // it is.
                if (AeXJ9wj.Ae8jqXY(aeCore.g[3917])) {
                    if (accountId.Contains(aeCore.g[56])) {
                        accountId =
                            await AeXJ9wj.Ae9qJy0q(accountId, cts) ?? string.Empty;
                    }
                }

                // Get the list of chosen items for "DataElements"
                System.Collections.Generic.List<string> dataElements = AeXJ9wj.Aeq7k3bZ(aeCore.g[2546]);

                // Get the value of input "DateRanges"
                string dateRange = AeXJ9wj.Ae2x1kQv(aeCore.g[1363]);

                // Both dates default to today and keep that value when a preset name matches none
                // of the branches below.
                System.DateTime startDate = System.DateTime.Today;
                System.DateTime endDate = System.DateTime.Today;

                // No preset chosen: the explicit start and end inputs are read as text in
                // yyyy-MM-dd form, repaired and then parsed.
                if (string.IsNullOrEmpty(dateRange)) {
                    // The start text comes from AeJ5qxK and the end text from Ae0jvQx, each asked
                    // for the yyyy-MM-dd layout.
                    string startText = await AeXJ9wj.AeJ5qxK("yyyy-MM-dd", cts);
                    // in case of error on date
                    if (startText.Contains(aeCore.g[56])) {
                        // A value that still carries the aeCore.g[56] marker is passed to Ae9qJy0q
                        // with the same format to be resolved before parsing.
                        startText = await AeXJ9wj.Ae9qJy0q(startText, "yyyy-MM-dd", cts);
                    }

                    // Read and repaired exactly like the start text, so the two values are handled
                    // independently.
                    string endText = await AeXJ9wj.Ae0jvQx("yyyy-MM-dd", cts);
                    // in case of error on date
                    if (endText.Contains(aeCore.g[56])) {
                        endText = await AeXJ9wj.Ae9qJy0q(endText, "yyyy-MM-dd", cts);
                    }

                    // in case of date formats that will not be handled correctly by the .NET date converter using InvariantCulture
                    AeXJ9wj.Aejb8jY(ref startText, ref endText, "yyyy-MM-dd");

                    // Detects a compact value: exactly eight characters, each found in
                    // aeCore.g[3071]. Text of any other length, or with other characters, is left
                    // for TryParseExact to judge.
                    if (startText.Length == 8) {
                        bool isCompact = true;
                        foreach (char c in startText.ToCharArray()) {
                            if (!aeCore.g[3071].Contains(c)) {
                                isCompact = false;
                                break;
                            }
                        }

                        if (isCompact) {
                            // Characters 0-3, 4-5 and 6-7 become the three parts, joined by
                            // aeCore.g[850], so the text can match the yyyy-MM-dd pattern.
                            startText = startText.Substring(0, 4) + aeCore.g[850] + startText.Substring(4, 2) + aeCore.g[850] + startText.Substring(6, 2);
                        }
                    }

                    // Same compact-form handling for the end text; one date may be compact while
                    // the other is not.
                    if (endText.Length == 8) {
                        bool isCompact = true;
                        foreach (char c in endText.ToCharArray()) {
                            if (!aeCore.g[3071].Contains(c)) {
                                isCompact = false;
                                break;
                            }
                        }

                        if (isCompact) {
                            // Same rebuild for the end text.
                            endText = endText.Substring(0, 4) + aeCore.g[850] + endText.Substring(4, 2) + aeCore.g[850] + endText.Substring(6, 2);
                        }
                    }

                    // Parsing uses the invariant culture and the exact yyyy-MM-dd pattern, so any
                    // other layout that survived the repairs above fails here.
                    bool ok1 = System.DateTime.TryParseExact(startText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None, out startDate);
                    bool ok2 = System.DateTime.TryParseExact(endText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None, out endDate);
                    // When both dates fail, the message depends on the cause. An empty value picks
                    // aeCore.g[3918], a value still holding the aeCore.g[56] marker picks
                    // aeCore.g[3919], and anything else picks aeCore.g[3920]. Both texts are
                    // appended, joined by aeCore.g[419].
                    if (!ok1 && !ok2) {
                        if (string.IsNullOrEmpty(startText) || string.IsNullOrEmpty(endText)) {
                            result = aeCore.Ae6q2w9zZ(aeCore.g[3918] + startText + aeCore.g[419] + endText);
                            return result.objects();
                        } else if (startText.Contains(aeCore.g[56]) || endText.Contains(aeCore.g[56])) {
                            result = aeCore.Ae6q2w9zZ(aeCore.g[3919] + startText + aeCore.g[419] + endText);
                            return result.objects();
                        } else {
                            result = aeCore.Ae6q2w9zZ(aeCore.g[3920] + startText + aeCore.g[419] + endText);
                            return result.objects();
                        }
                    } else if (!ok1) {
                        // Only the start failed, so only the start text is reported.
                        result = aeCore.Ae6q2w9zZ(aeCore.g[3921] + startText);
                        return result.objects();
                    } else if (!ok2) {
                        // Only the end failed, so only the end text is reported.
                        result = aeCore.Ae6q2w9zZ(aeCore.g[3922] + endText);
                        return result.objects();
                    }
                } else {
                    // Preset branch: each matched preset counts back from today and ends
                    // yesterday.
                    startDate = System.DateTime.Today;
                    endDate = System.DateTime.Today;

                    // Example: with today the 15th, both dates become the 14th, a one-day window.
                    if (dateRange == aeCore.g[2856]) {
                        startDate = endDate.AddDays(-1d);
                        endDate = endDate.AddDays(-1d);
                    } else if (dateRange == aeCore.g[2857]) {
                        // With today the 15th, start is the 8th and end is the 14th, seven days.
                        startDate = endDate.AddDays(-7d);
                        endDate = endDate.AddDays(-1d);
                    } else if (dateRange == aeCore.g[2881]) {
                        // Fourteen days back, up to yesterday: with today the 15th, the window
                        // runs from the 1st to the 14th.
                        startDate = endDate.AddDays(-14d);
                        endDate = endDate.AddDays(-1d);
                    } else if (dateRange == aeCore.g[2863]) {
                        // Thirty days back, up to yesterday, so the window covers 30 calendar
                        // days.
                        startDate = endDate.AddDays(-30d);
                        endDate = endDate.AddDays(-1d);
                    } else if (dateRange == aeCore.g[2865]) {
                        // Previous calendar month: for any day in March, start is the 1st of
                        // February and end is the day before the 1st of March. DateTime therefore
                        // handles month length and leap years.
                        System.DateTime firstOfMonth = new System.DateTime(endDate.Year, endDate.Month, 1);
                        startDate = firstOfMonth.AddMonths(-1);
                        endDate = firstOfMonth.AddDays(-1d);
                    }
                }

                // Get input "AdAccountsListLinkedInAds" - this is used for some endpoints
                string adAccountsList = AeXJ9wj.Ae2x1kQv(aeCore.g[3923]);

                // Get input "CampaignGroupsListLinkedInAds" - this is used for some endpoints
                string campaignGroupsList = AeXJ9wj.Ae2x1kQv(aeCore.g[3924]);

                // Get input "CampaignsListLinkedInAds" - this is used for some endpoints
                string campaignsList = AeXJ9wj.Ae2x1kQv(aeCore.g[3925]);

                // Get input "LinkedInAdsExtra" - this is a list of extra options to include
                System.Collections.Generic.List<string> extraOptions = AeXJ9wj.Aeq7k3bZ(aeCore.g[1360]);

                // Get input "Decode" - the field used to order the returned data
                string decodeFieldName = AeXJ9wj.Ae2x1kQv(aeCore.g[2840]);

                // Get input "NullAction" - this is for how to deal with null data, if needed
                string nullAction = AeXJ9wj.Ae2x1kQv(aeCore.g[3926]);

                // The geo field defaults to aeCore.g[3927]; when several geo elements are chosen,
                // the last one in the list wins.
                string geoField = aeCore.g[3927];
                string pivotMode = null;

                // pivots collects unique pivot names in first-seen order. metricFields gets every
                // element not claimed as a geo choice, the date element or a pivot field, and is
                // sent to the service as the field list.
                System.Collections.Generic.List<string> pivots = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> metricFields = new System.Collections.Generic.List<string>();
                // The order of dataElements decides the order of output columns later; here its
                // entries decide pivots, the geo field and metric fields.
                foreach (string fld in dataElements) {
                    if (fld == aeCore.g[3928]) {
                        geoField = aeCore.g[2434];
                    } else if (fld == aeCore.g[3929]) {
                        geoField = aeCore.g[2437];
                    } else if (fld == aeCore.g[3930]) {
                        geoField = aeCore.g[3931];
                    } else if (fld == aeCore.g[3932]) {
                        geoField = aeCore.g[3927];
                    } else if (fld == aeCore.g[3933]) {
                        // aeCore.g[3933] is neither a metric nor a pivot; it is handled later,
                        // when output columns are built from the date parts.
                        continue;
                    } else if (fld.StartsWith(aeCore.g[3934]) && fld.Contains(aeCore.g[3935])) {
                        pivotMode = aeCore.g[3936];
                        string p = ToPivotName(fld.Replace(aeCore.g[3935], string.Empty));
                        if (!pivots.Contains(p))
                            pivots.Add(p);
                    } else if (fld.StartsWith(aeCore.g[3937])) {
                        pivotMode = aeCore.g[3938];
                        if (!pivots.Contains(aeCore.g[3906]))
                            pivots.Add(aeCore.g[3906]);
                    } else {
                        // Otherwise an element belongs to a pivot when it starts with that pivot's
                        // field prefix plus a dot, for example campaignGroup. for CAMPAIGN_GROUP.
                        // One element can match several pivots when their prefixes overlap, and
                        // each match is added.
                        bool found = false;
                        foreach (string s in PivotTypes) {
                            if (fld.StartsWith(PivotToFieldPrefix(s) + ".")) {
                                found = true;
                                if (!pivots.Contains(s))
                                    pivots.Add(s);
                            }
                        }

                        // Elements that match no pivot become metric fields.
                        if (!found)
                            metricFields.Add(fld);
                    }
                }

                // With nothing selected the pivot aeCore.g[3897] is used. With two or more pivots
                // the multi-pivot mode is forced, whatever mode an element set.
                if (pivots.Count == 0)
                    pivots.Add(aeCore.g[3897]);
                else if (pivots.Count > 1)
                    pivotMode = aeCore.g[3938];

                // get the chosen dimensions to be included in the url
                System.Collections.Generic.List<string> orderedPivots = new System.Collections.Generic.List<string>();
                // orderedPivots puts the chosen pivots into PivotTypes order and drops names not
                // in PivotTypes. The URL and the renaming of returned pivot columns follow this
                // fixed order, not the user's order.
                foreach (string s in PivotTypes) {
                    if (pivots.Contains(s))
                        orderedPivots.Add(s);
                }

                // The report URL is absolute because it goes straight to aeCore.Ae8kzxX; helper
                // requests pass relative paths to QueryApiAsync, which prepends BaseUrl.
                System.Text.StringBuilder url = new System.Text.StringBuilder(BaseUrl);
                url.Append(aeCore.g[3939]);

                // "pivot(s)" needed depending on which are selected
                if (pivotMode == aeCore.g[3938]) {
                    // Multi-pivot mode writes all ordered pivots as one list separated by
                    // aeCore.g[150] and closed by aeCore.g[253]. The single form in the else
                    // branch uses only orderedPivots[0].
                    url.Append(aeCore.g[3940]);
                    url.Append(aeCore.g[3941]);

                    for (int i = 0; i < orderedPivots.Count; i++) {
                        if (i > 0)
                            url.Append(aeCore.g[150]);
                        url.Append(orderedPivots[i]);
                    }

                    url.Append(aeCore.g[253]);
                } else
                    url.Append(aeCore.g[3942]).Append(orderedPivots[0]);

                // other fixed parameters
                url.Append(aeCore.g[3943]).Append(geoField);
                // The account id sits between aeCore.g[3944] and aeCore.g[253]. The metric fields
                // are joined with aeCore.g[150], so an empty metric list leaves that parameter
                // empty.
                url.Append(aeCore.g[3944]).Append(accountId).Append(aeCore.g[253]);
                url.Append(aeCore.g[3945]).Append(string.Join(aeCore.g[150], metricFields));
                // Dates go out as separate year, month and day parts in plain integer text, so
                // March is written as 3, not 03.
                url.Append(aeCore.g[3947]).Append(startDate.Year);
                url.Append(aeCore.g[3948]).Append(startDate.Month);
                url.Append(aeCore.g[3949]).Append(startDate.Day);
                url.Append(aeCore.g[3950]).Append(endDate.Year);
                url.Append(aeCore.g[3948]).Append(endDate.Month);
                url.Append(aeCore.g[3949]).Append(endDate.Day);
                url.Append(aeCore.g[3951]);

                // the selected entities, if any
                if (!string.IsNullOrEmpty(adAccountsList)) {
                    // Each entity filter is added only when its input is non-empty, and its text
                    // is inserted as given, with no encoding.
                    url.Append(aeCore.g[3952]).Append(adAccountsList).Append(aeCore.g[253]);
                }

                if (!string.IsNullOrEmpty(campaignGroupsList)) {
                    url.Append(aeCore.g[3953]).Append(campaignGroupsList).Append(aeCore.g[253]);
                }

                if (!string.IsNullOrEmpty(campaignsList)) {
                    // Campaign filter, added last; the three filters are independent, so any
                    // combination may be sent.
                    url.Append(aeCore.g[3954]).Append(campaignsList).Append(aeCore.g[253]);
                }

                // get the OAuth information
                string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);
                // Missing OAuth data ends the call with a message built from aeCore.g[3955],
                // aeCore.Ae3kQKK, the auth file name and aeCore.g[3956].
                if (string.IsNullOrEmpty(oauth)) {
                    result = aeCore.Ae6q2w9zZ(aeCore.g[3955] + aeCore.Ae3kQKK + authFile + aeCore.g[3956]);
                    return result.objects();
                }

                string qry = url.ToString();

                System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();
                // The report request sets the API version header and the aeCore.g[3958] header
                // itself, because it does not go through QueryApiAsync, which adds the same pair
                // for helper calls.
                headers.Add(aeCore.g[3957], ApiVersion);
                headers.Add(aeCore.g[3958], aeCore.g[3959]);

                string response = await aeCore.Ae8kzxX("GET", qry, oauth, headers, "application/json", null,
                    false, 100, cts);

                // Hands the query and the raw reply, separated by a newline, to aeCore.AeJQqg
                // under aeCore.g[3960].
                aeCore.AeJQqg(aeCore.g[3960], 0, 0, qry + System.Environment.NewLine + response);

                // Decoding at path aeCore.g[3961] gives a grid whose first row holds field names,
                // as the ResultTable built below with headers expects.
                object[,] table = jsonParser.JsonDecode(response, aeCore.g[3961]);

                // A grid whose two lengths add up to less than 2, such as 0 by 0 or 1 by 0, holds
                // no usable data, so the still empty result is returned.
                if (table.GetLength(0) + table.GetLength(1) < 2) {
                    return result.objects();
                }

                // headerNames is the header map of data keyed by column index, the same map that
                // is renamed in place further down.
                ResultTable data = new ResultTable(table, true);
                System.Collections.Generic.Dictionary<int, string> headerNames = data.Aejk8zw;

                // assume date fields are returned first - using them to make a date field
                int startYearCol = -1;
                // Each of these stays -1 when its header is absent, and that stops the matching
                // date column from being built.
                int startMonthCol = -1;
                int startDayCol = -1;
                int endYearCol = -1;
                int endMonthCol = -1;
                int endDayCol = -1;

                // Finds the columns of the six date-part fields; when a name occurs more than
                // once, the last column wins.
                for (int c = 0; c < headerNames.Count; c++) {
                    if (headerNames[c] == aeCore.g[3962]) startYearCol = c;
                    if (headerNames[c] == aeCore.g[3963]) startMonthCol = c;
                    if (headerNames[c] == aeCore.g[3964]) startDayCol = c;
                    if (headerNames[c] == aeCore.g[3965]) endYearCol = c;
                    if (headerNames[c] == aeCore.g[3966]) endMonthCol = c;
                    if (headerNames[c] == aeCore.g[3967]) endDayCol = c;
                }

                // A start-date column is built only when all three start parts exist; each row
                // becomes a date or null.
                if (startYearCol > -1 && startMonthCol > -1 && startDayCol > -1) {
                    System.Collections.Generic.List<System.DateTime?> dates = new System.Collections.Generic.List<System.DateTime?>();
                    // Ae2xw3gb bounds the rows, and Ae3j2wzj is indexed by column, then row.
                    // Exactly one date is added per row, so the new column lines up with the
                    // others.
                    for (int r = 0; r < data.Ae2xw3gb; r++) {
                        try {
                            // Values go through Convert.ToInt32 and the DateTime constructor. Any
                            // failure, such as month 13 or a non-numeric cell, is caught and
                            // stored as null for that row.
                            System.DateTime d = new System.DateTime(System.Convert.ToInt32(data.Ae3j2wzj[startYearCol][r]),
                                System.Convert.ToInt32(data.Ae3j2wzj[startMonthCol][r]), System.Convert.ToInt32(data.Ae3j2wzj[startDayCol][r]));
                            // Dates earlier than the cutoff built here also become null, so early
                            // values give empty cells just like invalid ones.
                            if (d < new System.DateTime(2000, 1, 1)) {
                                dates.Add(null);
                            } else {
                                dates.Add(d);
                            }
                        } catch {
                            dates.Add(null);
                        }
                    }

                    // Appended under aeCore.g[3968], the name the output loop looks for when it
                    // adds start dates.
                    data.addColumn(dates, aeCore.g[3968]);
                }

                // End dates are built the same way from the three end parts and appended under
                // aeCore.g[3969].
                if (endYearCol > -1 && endMonthCol > -1 && endDayCol > -1) {
                    System.Collections.Generic.List<System.DateTime?> dates = new System.Collections.Generic.List<System.DateTime?>();
                    for (int r = 0; r < data.Ae2xw3gb; r++) {
                        try {
                            System.DateTime d = new System.DateTime(System.Convert.ToInt32(data.Ae3j2wzj[endYearCol][r]),
                                System.Convert.ToInt32(data.Ae3j2wzj[endMonthCol][r]), System.Convert.ToInt32(data.Ae3j2wzj[endDayCol][r]));
                            if (d < new System.DateTime(2000, 1, 1)) {
                                dates.Add(null);
                            } else {
                                dates.Add(d);
                            }
                        } catch {
                            dates.Add(null);
                        }
                    }

                    data.addColumn(dates, aeCore.g[3969]);
                }

                // Renames the generic pivot value columns aeCore.g[3970], aeCore.g[3971] and
                // aeCore.g[3972] to the first, second and third ordered pivot, so later lookups
                // can find a pivot's column by its pivot name. At most three columns are renamed.
                for (int c = 0; c < data.Aejk8zw.Count; c++) {
                    if (orderedPivots.Count > 0 && data.Aejk8zw[c] == aeCore.g[3970]) {
                        data.Aejk8zw[c] = orderedPivots[0];
                    } else if (orderedPivots.Count > 1 && data.Aejk8zw[c] == aeCore.g[3971]) {
                        data.Aejk8zw[c] = orderedPivots[1];
                    } else if (orderedPivots.Count > 2 && data.Aejk8zw[c] == aeCore.g[3972]) {
                        data.Aejk8zw[c] = orderedPivots[2];
                    }
                }

                // make sure data is returned in the sequence requested
                foreach (string fld in dataElements) {
                    // Elements starting with aeCore.g[156] are date elements and are taken from
                    // the date columns built above, not from the reply.
                    if (fld.StartsWith(aeCore.g[156])) {
                        // For aeCore.g[3933] both the start and the end column are added, renamed
                        // aeCore.g[3973] and aeCore.g[3974].
                        if (fld == aeCore.g[3933]) {
                            // start date
                            for (int c = 0; c < data.Aejk8zw.Count; c++) {
                                if (data.Aejk8zw[c] == aeCore.g[3968]) {
                                    // A column is copied only when its type code is 3, the code
                                    // that the fallback below pairs with AexV5wV; otherwise the
                                    // search stops and nothing is added.
                                    if (!(data.Ae3xzj4x[c] == 3)) {
                                        break;
                                    }

                                    // AexV5wV supplies the date list of that column, and only the
                                    // first matching column is used.
                                    result.addColumn(data.AexV5wV[c], aeCore.g[3973]);
                                    break;
                                }
                            }

                            // end date
                            for (int c = 0; c < data.Aejk8zw.Count; c++) {
                                if (data.Aejk8zw[c] == aeCore.g[3969]) {
                                    if (!(data.Ae3xzj4x[c] == 3)) {
                                        break;
                                    }

                                    result.addColumn(data.AexV5wV[c], aeCore.g[3974]);
                                    break;
                                }
                            }
                        } else {
                            // Any other date element adds only the start-date column, under
                            // aeCore.g[1406].
                            for (int c = 0; c < data.Aejk8zw.Count; c++) {
                                if (data.Aejk8zw[c] == aeCore.g[3968]) {
                                    if (!(data.Ae3xzj4x[c] == 3)) {
                                        break;
                                    }

                                    // The same type check applies here; a start column of another
                                    // type adds nothing.
                                    result.addColumn(data.AexV5wV[c], aeCore.g[1406]);
                                    break;
                                }
                            }
                        }
                    } else {
                        // Non-date elements first try the pivots in PivotTypes order. The first
                        // pivot whose field prefix plus a dot starts the element is used, and no
                        // other pivot is tried.
                        bool found = false;
                        foreach (string pivot in orderedPivots) {
                            if (fld.StartsWith(PivotToFieldPrefix(pivot) + ".")) {
                                for (int c = 0; c < data.Aejk8zw.Count; c++) {
                                    System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
                                    // Finds the renamed pivot column; when no column carries this
                                    // pivot's name, this branch adds no column for the element.
                                    if (data.Aejk8zw[c] == pivot) {
                                        System.Collections.Generic.List<string> urns = new System.Collections.Generic.List<string>();
                                        // read in the urn values
                                        for (int r = 0; r < data.Ae2xw3gb; r++) {
                                            // Each cell is read as text, so null cells become null
                                            // URNs in the same row positions.
                                            string urn = data.Ae2xv3gY[c][r]?.ToString();
                                            urns.Add(urn);
                                        }

                                        // Each branch below fills values with one entry per row,
                                        // in row order, so the added column lines up with the
                                        // reply rows. Where details are needed, they come from a
                                        // cache dictionary that the matching Get…Async call fills
                                        // first.
                                        if (pivot == aeCore.g[3897]) {
                                            // get the details
                                            System.Collections.Generic.List<string> err = await GetCampaignsAsync(authFile, cts);
                                            // GetCampaignsAsync reports failure as a single-entry
                                            // list whose entry starts with "!"; a list of cache
                                            // keys, including an empty one, counts as success.
                                            if (err.Count == 1 && err[0].StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err[0]);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                // The id is the text after the last colon. A URN
                                                // without a colon is used whole, since LastIndexOf
                                                // gives -1 and Substring then starts at 0. For
                                                // a:b:123 the id is 123.
                                                string id = urn.Substring(urn.LastIndexOf(':') + 1);
                                                // Campaign entries are keyed by the auth file, not
                                                // by the account, so the same campaign id under two
                                                // auth files gives two entries.
                                                if (CampaignList.ContainsKey(authFile + "." + id)
                                                        && CampaignList[authFile + "." + id].ContainsKey(fld)) {
                                                    // Every row gets one entry, null when the id or the
                                                    // field is unknown, so a partly filled cache still
                                                    // yields a full-length column.
                                                    values.Add(CampaignList[authFile + "." + id][fld]?.ToString());
                                                } else {
                                                    values.Add(null);
                                                }
                                            }
                                        } else if (pivot == aeCore.g[3898]) {
                                            // get the details
                                            string err = await GetCreativesAsync(authFile, accountId, urns, cts);
                                            // The creative, account and style helpers return null
                                            // on success and an error text otherwise; only a text
                                            // starting with "!" stops the report here.
                                            if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                string id = urn.Substring(urn.LastIndexOf(':') + 1);
                                                // Creatives are keyed by the account id plus the
                                                // trailing id of the URN.
                                                if (CreativeList.ContainsKey(accountId + "." + id)
                                                        && CreativeList[accountId + "." + id].ContainsKey(fld)) {
                                                    values.Add(CreativeList[accountId + "." + id][fld]?.ToString());
                                                } else {
                                                    values.Add(null);
                                                }
                                            }
                                        } else if (pivot == aeCore.g[3899]) {
                                            // Members are fetched once per account and then served
                                            // from MemberList.
                                            System.Collections.Generic.List<string> err = await GetMembersAsync(authFile, accountId, cts);
                                            if (err.Count == 1 && err[0].StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err[0]);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                string id = urn.Substring(urn.LastIndexOf(':') + 1);
                                                if (MemberList.ContainsKey(accountId + "." + id)
                                                        && MemberList[accountId + "." + id].ContainsKey(fld)) {
                                                    values.Add(MemberList[accountId + "." + id][fld]?.ToString());
                                                } else {
                                                    values.Add(null);
                                                }
                                            }
                                        } else if (pivot == aeCore.g[3900]) {
                                            // no details are looked up, the column stays empty
                                        } else if (pivot == aeCore.g[3901]) {
                                            // get the accounts if needed
                                            string err = await GetAdAccountsAsync(authFile, urns, cts);
                                            // Same error check as for creatives.
                                            if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                // Ad accounts are looked up by the full URN, while
                                                // GetAdAccountsAsync stores entries under
                                                // aeCore.g[4027] plus the trailing id; the two keys
                                                // agree when the URN has exactly that form.
                                                if (!string.IsNullOrEmpty(urn) && AdAccountList.ContainsKey(urn) && AdAccountList[urn].ContainsKey(fld))
                                                    values.Add(AdAccountList[urn][fld]);
                                                else
                                                    values.Add(null);
                                            }
                                        } else if (pivot == aeCore.g[3905]) {
                                            // err is read only once per slice, and on success it
                                            // is null or empty.
                                            string err = null;

                                            // get the details, up to 100 at a time
                                            int total = urns.Count;
                                            int offset = 0;

                                            // Campaign details are requested in slices of 100
                                            // URNs: 250 URNs give slices at offsets 0, 100 and
                                            // 200, holding 100, 100 and 50 entries. The first
                                            // slice that returns a "!" error ends the report.
                                            while (offset < total) {
                                                System.Collections.Generic.List<string> batch =
                                                    urns.Skip(offset).Take(100).ToList();

                                                err = await
                                                    GetCampaignDetailsAsync(authFile, accountId, batch, cts);
                                                // check for error
                                                if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                    result = aeCore.Ae6q2w9zZ(err);
                                                    return result.objects();
                                                }

                                                offset += 100;
                                            }

                                            // After all slices, the values are read from
                                            // CampaignDetails under the account id plus the
                                            // trailing id.
                                            foreach (string urn in urns) {
                                                string id = urn.Substring(urn.LastIndexOf(':') + 1);
                                                if (CampaignDetails.ContainsKey(accountId + "." + id)
                                                        && CampaignDetails[accountId + "." + id].ContainsKey(fld)) {
                                                    values.Add(CampaignDetails[accountId + "." + id][fld]?.ToString());
                                                } else {
                                                    values.Add(null);
                                                }
                                            }
                                        } else if (pivot == aeCore.g[3904]) {
                                            // The group lookup fills CampaignGroupList, and
                                            // values are read from CampaignGroupList.
                                            System.Collections.Generic.List<string> err = await GetCampaignGroupsAsync(authFile, accountId, cts);
                                            if (err.Count == 1 && err[0].StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err[0]);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                string id = urn.Substring(urn.LastIndexOf(':') + 1);
                                                if (CampaignGroupList.ContainsKey(accountId + "." + id)
                                                        && CampaignGroupList[accountId + "." + id].ContainsKey(fld)) {
                                                    values.Add(CampaignGroupList[accountId + "." + id][fld]?.ToString());
                                                } else {
                                                    values.Add(null);
                                                }
                                            }
                                        } else if (pivot == aeCore.g[3906]) {
                                            // This pivot needs no lookup; each URN is only
                                            // reformatted by ToTitleWords, so SPONSORED_UPDATE
                                            // becomes Sponsored Update.
                                            foreach (string urn in urns) {
                                                values.Add(ToTitleWords(urn));
                                            }
                                        } else if (pivot == aeCore.g[3907]) {
                                            // The element name is mapped to an ad account field by
                                            // replacing aeCore.g[3975] with aeCore.g[3976] before
                                            // the AdAccountList lookup.
                                            string accountField = fld.Replace(aeCore.g[3975], aeCore.g[3976]);

                                            // get the details
                                            string err = await GetAdAccountsAsync(authFile, urns, cts);
                                            if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                // The mapped field is looked up, not the element
                                                // name, and entries without it give null.
                                                if (!string.IsNullOrEmpty(urn) && AdAccountList.ContainsKey(urn) && AdAccountList[urn].ContainsKey(accountField))
                                                    values.Add(AdAccountList[urn][accountField]);
                                                else
                                                    values.Add(null);
                                            }
                                        } else if (pivot == aeCore.g[3908]) {
                                            foreach (string urn in urns) {
                                                values.Add(ToTitleWords(urn));
                                            }
                                        } else if (pivot == aeCore.g[3909]) {
                                            // get the details
                                            string err = await GetStylesAsync(authFile, urns, cts);
                                            // Style pivots keep one value per URN in StyleList
                                            // instead of a field map, so every element under these
                                            // pivots gets the same text for a given URN before the
                                            // suffix-based conversion below.
                                            if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                // StyleList values are used as stored, including
                                                // those loaded from the cache file with their commas
                                                // and quotes replaced.
                                                if (!string.IsNullOrEmpty(urn) && StyleList.ContainsKey(urn))
                                                    values.Add(StyleList[urn]);
                                                else
                                                    values.Add(null);
                                            }
                                        } else if (pivot == aeCore.g[3910]) {
                                            // get the details
                                            string err = await GetStylesAsync(authFile, urns, cts);
                                            // The following style pivots repeat the same fetch and
                                            // lookup; GetStylesAsync skips URNs already in
                                            // StyleList, so a later element does not fetch them
                                            // again.
                                            if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                if (!string.IsNullOrEmpty(urn) && StyleList.ContainsKey(urn))
                                                    values.Add(StyleList[urn]);
                                                else
                                                    values.Add(null);
                                            }
                                        } else if (pivot == aeCore.g[3911]) {
                                            // get the details
                                            string err = await GetStylesAsync(authFile, urns, cts);
                                            if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                if (!string.IsNullOrEmpty(urn) && StyleList.ContainsKey(urn))
                                                    values.Add(StyleList[urn]);
                                                else
                                                    values.Add(null);
                                            }
                                        } else if (pivot == aeCore.g[3912]) {
                                            // get the details
                                            string err = await GetStylesAsync(authFile, urns, cts);
                                            if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                if (!string.IsNullOrEmpty(urn) && StyleList.ContainsKey(urn))
                                                    values.Add(StyleList[urn]);
                                                else
                                                    values.Add(null);
                                            }
                                        } else if (pivot == aeCore.g[3913]) {
                                            // get the details
                                            string err = await GetStylesAsync(authFile, urns, cts);
                                            if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                if (!string.IsNullOrEmpty(urn) && StyleList.ContainsKey(urn))
                                                    values.Add(StyleList[urn]);
                                                else
                                                    values.Add(null);
                                            }
                                        } else if (pivot == aeCore.g[3914]) {
                                            // get the details
                                            string err = await GetStylesAsync(authFile, urns, cts);
                                            if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                                                result = aeCore.Ae6q2w9zZ(err);
                                                return result.objects();
                                            }

                                            // get the data for the chosen field(s)
                                            foreach (string urn in urns) {
                                                if (!string.IsNullOrEmpty(urn) && StyleList.ContainsKey(urn))
                                                    values.Add(StyleList[urn]);
                                                else
                                                    values.Add(null);
                                            }
                                        } else if (pivot == aeCore.g[3915]) {
                                            // Same reformatting as the other ToTitleWords pivots.
                                            foreach (string urn in urns) {
                                                values.Add(ToTitleWords(urn));
                                            }
                                        } else if (pivot != aeCore.g[3916]) {
                                            // Any remaining pivot other than aeCore.g[3916] passes
                                            // its URNs through unchanged, while aeCore.g[3916]
                                            // keeps the empty list.
                                            values = urns;
                                        }

                                        // Elements ending in aeCore.g[792], aeCore.g[3977] or
                                        // aeCore.g[797] hold epoch times and become date columns
                                        // through FromUnixTime; null or unparsable values become
                                        // null dates.
                                        if (fld.EndsWith(aeCore.g[792])
                                                || fld.EndsWith(aeCore.g[3977])
                                                || fld.EndsWith(aeCore.g[797])) {
                                            // add data as date
                                            System.Collections.Generic.List<System.DateTime?> dateValues = new System.Collections.Generic.List<System.DateTime?>();
                                            foreach (string s in values) {
                                                // FromUnixTime returns the UTC calendar day and
                                                // drops the time of day.
                                                dateValues.Add(FromUnixTime(s));
                                            }

                                            result.addColumn(dateValues, fld);
                                        } else if (fld.EndsWith(aeCore.g[3978])) {
                                            // should end up numeric
                                            System.Collections.Generic.List<double?> numbers = new System.Collections.Generic.List<double?>();
                                            // Elements ending in aeCore.g[3978] are parsed with
                                            // NumberStyles.Any and the invariant culture; text
                                            // that fails, null included, becomes a null number.
                                            foreach (string s in values) {
                                                bool ok = double.TryParse(s, System.Globalization.NumberStyles.Any,
                                                    System.Globalization.CultureInfo.InvariantCulture, out double n);
                                                if (ok)
                                                    numbers.Add(n);
                                                else
                                                    numbers.Add(null);
                                            }

                                            // Numbers are added as a double? column, with null
                                            // marking rows whose text did not parse.
                                            result.addColumn(numbers, fld);
                                        } else
                                            result.addColumn(values, fld);

                                        // Stops scanning columns once the pivot column has been
                                        // used, so this branch adds at most one column per
                                        // element.
                                        break;
                                    }
                                }

                                // Leaves the pivot loop after the first matching prefix, even when
                                // that pivot's column was not found.
                                break;
                            }
                        }

                        // Fallback: copies a reply column whose header equals the element,
                        // choosing the list that fits the column's type code.
                        if (!found) {
                            for (int c = 0; c < data.Aejk8zw.Count; c++) {
                                // The header must equal the element exactly, in case and spelling.
                                if (data.Aejk8zw[c] == fld) {
                                    found = true;
                                    if (data.Ae3xzj4x[c] == 1) {
                                        // For these three elements the text column is copied
                                        // through AeQG4bZ, whose output the sort code reads as
                                        // double?, instead of the raw text list.
                                        if (fld == aeCore.g[3979]
                                                || fld == aeCore.g[3980]
                                                || fld == aeCore.g[3981]) {
                                            result.addColumn(data.AeQG4bZ(c), fld);
                                        } else {
                                            result.addColumn(data.Ae2xv3gY[c], fld);
                                        }

                                        break;
                                    }

                                    if (data.Ae3xzj4x[c] == 2) {
                                        // Code 2 copies the Ae3j2wzj list, the same per-column
                                        // list the date columns were built from.
                                        result.addColumn(data.Ae3j2wzj[c], fld);
                                        break;
                                    }

                                    if (data.Ae3xzj4x[c] == 3) {
                                        // Code 3 copies the AexV5wV list.
                                        result.addColumn(data.AexV5wV[c], fld);
                                        break;
                                    }

                                    // A column with any other type code is passed by name to
                                    // result.Aej1wqy, as the sort step does for such columns.
                                    result.Aej1wqy(fld);
                                    break;
                                }
                            }
                        }
                    }
                }

                // order the returned data on the chosen field
                if (!string.IsNullOrEmpty(decodeFieldName)) {
                    // The sort column defaults to 0 when the decode field matches no output
                    // header. aeCore.g[3933] also matches the renamed start column aeCore.g[3973],
                    // and names starting with aeCore.g[3982] match the aeCore.g[1406] column.
                    int sortColumn = 0;
                    // Scans the output headers in order and takes the first match.
                    for (int c = 0; c < result.Aejk8zw.Count; c++) {
                        if (decodeFieldName == result.Aejk8zw[c]) {
                            sortColumn = c;
                            break;
                        } else if (decodeFieldName == aeCore.g[3933] && result.Aejk8zw[c] == aeCore.g[3973]) {
                            sortColumn = c;
                            break;
                        }
                        else if (decodeFieldName.StartsWith(aeCore.g[3982]) && result.Aejk8zw[c] == aeCore.g[1406]) {
                            sortColumn = c;
                            break;
                        }
                    }

                    // The NullAction input also sets the sort direction: only the value
                    // aeCore.g[3983] sorts descending.
                    bool descending = nullAction == aeCore.g[3983];

                    System.Collections.Generic.List<int> rowOrder = new System.Collections.Generic.List<int>();
                    // rowOrder receives the original row indexes in output order. SortRowIndexes
                    // returns null in every path, so the row-count check below decides whether the
                    // order is used.
                    string sortError = SortRowIndexes(result, ref rowOrder, sortColumn, descending);
                    // The table is rebuilt only when the order covers every row; otherwise the
                    // unsorted result stays.
                    if (string.IsNullOrEmpty(sortError) && rowOrder.Count == result.Ae2xw3gb) {
                        ResultTable sorted = new ResultTable();
                        // Each column is copied row by row in the new order with the list type its
                        // code calls for: 1 text, 2 double?, 3 DateTime?. Other columns are
                        // recreated by name through Aej1wqy.
                        for (int col = 0; col < result.Aejk8zw.Count(); col++) {
                            // Aej5wg1b gives a column's type code and Aexyjg its header name, and
                            // both are used throughout the rebuild.
                            int t = result.Aej5wg1b(col);
                            if (t == 1) {
                                System.Collections.Generic.List<string> a = result.AeJ3g5zZ(col);
                                System.Collections.Generic.List<string> s = new System.Collections.Generic.List<string>();
                                foreach (int r in rowOrder) {
                                    s.Add(a[r]);
                                }

                                sorted.addColumn(s, result.Aexyjg(col));
                            } else if (t == 2) {
                                System.Collections.Generic.List<double?> a = result.AeJx7qJ(col);
                                System.Collections.Generic.List<double?> s = new System.Collections.Generic.List<double?>();
                                foreach (int r in rowOrder) {
                                    s.Add(a[r]);
                                }

                                sorted.addColumn(s, result.Aexyjg(col));
                            } else if (t == 3) {
                                System.Collections.Generic.List<System.DateTime?> a = result.AeJWGY(col);
                                System.Collections.Generic.List<System.DateTime?> s = new System.Collections.Generic.List<System.DateTime?>();
                                foreach (int r in rowOrder) {
                                    s.Add(a[r]);
                                }

                                sorted.addColumn(s, result.Aexyjg(col));
                            } else
                                sorted.Aej1wqy(result.Aexyjg(col));
                        }

                        // The rebuilt table keeps column names and order; only the rows move.
                        result = sorted;
                    }
                }

                // use nicer sounding header names
                for (int c = 0; c < result.Aejk8zw.Count; c++) {
                    // Renaming runs last because sorting and name matching compare against the
                    // internal field names. Example: campaignGroup.name becomes Campaign
                    // Group/Name.
                    result.Aejk8zw[c] = ToHeaderName(result.Aejk8zw[c]);
                }
            } catch (System.Exception e) {
                // Any exception above, including ones raised inside the helpers, ends as an error
                // table with aeCore.g[451] before the message.
                result = aeCore.Ae6q2w9zZ(aeCore.g[451] + e.Message);
                return result.objects();
            }

            // A normal exit returns the filled, possibly sorted table as the host's object array.
            return result.objects();
        }

        /// <summary>
        /// One decoder shared by the instance methods; the static QueryApiAsync makes its own.
        /// </summary>
        private JsonDecoder jsonParser = new JsonDecoder();

        /// <summary>
        /// Turns an epoch number given as text into a UTC calendar day with the time cut off; null
        /// or unparsable text gives null.
        /// </summary>
        internal System.Nullable<System.DateTime> FromUnixTime(string value) {
            System.DateTime unixStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            if (value != null) {
                try {
                    // double.Parse uses the current culture here, unlike the invariant parse for
                    // numeric columns. Any exception, including an out-of-range AddMilliseconds,
                    // is caught and gives null.
                    double d = double.Parse(value);

                    // Handle seconds vs milliseconds
                    if (d < 100000000000) d *= 1000;
                    else if (d > 100000000000000) d /= 1000;

                    // Example: 86400 is below the first threshold, so it is read as seconds and
                    // becomes 86,400,000 ms, which gives the day after the epoch. Values between
                    // the two thresholds are taken as milliseconds as they are.
                    return unixStart.AddMilliseconds(d).Date;
                } catch {
                    return null;
                }
            }

            return null;
        }

        // assumes headers are being used and column exists
        private static string SortRowIndexes(ResultTable table, ref System.Collections.Generic.List<int> rowOrder, int column,
            bool descending) {
            // Returns with rowOrder untouched when the column index is past the headers, so a
            // table with rows stays unsorted.
            if (column >= table.Aejk8zw.Count)
                return null;

            // The column's type code picks the list that is sorted. Code 3 is sorted through
            // AeQG4bZ as double?, and codes other than 1, 2 and 3 fall back to the text list.
            int t = table.Aej5wg1b(column);

            System.Collections.Generic.List<int> order = new System.Collections.Generic.List<int>();
            string[] texts = new string[] {
            };
            double?[] numbers = new double?[] {
            };

            // Sorting works on a cloned array, so the table's own list keeps its row order and
            // only the returned indexes describe the new one.
            if (t == 1) {
                // For code 1 the text list from AeJ3g5zZ is sorted with the default string
                // comparer.
                texts = (string[])table.AeJ3g5zZ(column).ToArray().Clone();
                order = HeapSortIndexes<string>(ref texts, descending);
            } else if (t == 2) {
                numbers = (double?[])table.AeJx7qJ(column).ToArray().Clone();
                order = HeapSortIndexes<double?>(ref numbers, descending);
            } else if (t == 3) {
                numbers = (double?[])table.AeQG4bZ(column).ToArray().Clone();
                order = HeapSortIndexes<double?>(ref numbers, descending);
            } else {
                texts = (string[])table.AeJ3g5zZ(column).ToArray().Clone();
                order = HeapSortIndexes<string>(ref texts, descending);
            }

            // Copies the order into the caller's list; order[k] is the original row that moves to
            // position k.
            for (int r = 0; r < order.Count; r++) {
                rowOrder.Add(order[r]);
            }

            return null;
        }

        /// <summary>
        /// Heap sort that moves the values and a parallel index array together and returns the
        /// indexes. Example, ascending on [3, 1, 2]: the result is [1, 2, 0], meaning row 1, then
        /// row 2, then row 0. The values array is left sorted as well, since it is passed by ref.
        /// </summary>
        private static System.Collections.Generic.List<int> HeapSortIndexes<T>(ref T[] values, bool descending) {
            // n is the length of the only dimension, and every index from 0 to n - 1 starts in its
            // own position.
            int n = values.GetLength(0);
            int[] indexes = new int[n];
            for (int c = 0; c < n; c++)
                indexes[c] = c;

            // Builds the heap bottom-up from the last parent; for n = 5 that means positions 1 and
            // 0. For n below 2 no pass runs, and the identity order is returned.
            for (int i = n / 2 - 1; i >= 0; i--) {
                SiftDown<T>(i, n, ref values, ref indexes, descending);
            }

            // Each pass moves the current root, the value that belongs last among those remaining,
            // to position i and shrinks the heap by one.
            for (int i = n - 1; i >= 1; i--) {
                // Swap positions 0 and i in both arrays
                Swap<T>(0, i, ref values, ref indexes);

                // Now fix the heap
                SiftDown<T>(0, i, ref values, ref indexes, descending);
            }

            // indexes now holds the original row numbers in sorted order.
            return indexes.ToList();
        }

        // Will do an in-place heap sort, but instead of sorting on keys,
        // it sorts on the indices in the indexes.
        private static void SiftDown<T>(int root, int count, ref T[] values, ref int[] indexes, bool descending) {
            // The children of the node at position k sit at 2k+1 and 2k+2; count bounds the heap,
            // so positions at or past count are outside it.
            int left = root * 2 + 1;
            int right = left + 1;

            while (true) {
                try {
                    // Stops once the node has no child inside the heap.
                    if (left >= count)
                        return;

                    int swap;
                    // Picks the child that belongs nearer the root according to IsBefore; when
                    // only the left child lies inside the heap, that child is chosen.
                    if (right >= count)
                        swap = left;
                    else if (IsBefore<T>(values[right], values[left], descending))
                        swap = right;
                    else
                        swap = left;

                    // The node sinks while its chosen child belongs before it, and the loop then
                    // follows that child down.
                    if (IsBefore<T>(values[swap], values[root], descending)) {
                        // Swap in both arrays
                        Swap<T>(root, swap, ref values, ref indexes);

                        // Update indices of children for next iteration
                        root = swap;
                        left = swap * 2 + 1;
                        right = left + 1;
                    } else {
                        return; // Heap condition satisfied
                    }
                } catch {
                }
            }
        }

        /// <summary>
        /// A heap ordering test, not a plain comparison. In ascending mode it is true when first is
        /// greater, which builds a max-heap, so extraction leaves the array ascending; descending
        /// mode reverses it. Null counts as before anything, even another null, so nulls rise to
        /// the root, are extracted first and end up last in either direction.
        /// </summary>
        private static bool IsBefore<T>(T first, T second, bool descending) {
            if (first == null)
                return true;

            // A null second is never after a non-null first in this test, so non-null values stay
            // below nulls in the heap.
            if (second == null)
                return false;

            // Comparer<T>.Default compares strings with the current culture and double? by value.
            int comparison = System.Collections.Generic.Comparer<T>.Default.Compare(first, second);

            if (descending) {
                // descending order
                if (comparison < 0)
                    return true;
                else
                    return false;
            } else {
                // ascending order
                if (comparison > 0)
                    return true;
                else
                    return false;
            }
        }

        // Swaps values and indices positions x and y
        private static void Swap<T>(int x, int y, ref T[] values, ref int[] indexes) {
            // Both arrays are swapped at the same positions, so indexes[k] always names the
            // original row of values[k].
            T hold = values[x];
            values[x] = values[y];
            values[y] = hold;

            int a = indexes[x];
            indexes[x] = indexes[y];
            indexes[y] = a;
        }

        /// <summary>
        /// Field whitelist: GetCampaignDetailsAsync keeps a returned field only when its prefixed
        /// name is a key here. It is filled from a cache file while it holds fewer than 10 entries.
        /// </summary>
        static internal System.Collections.Generic.SortedList<string, string> CampaignFieldNames = new System.Collections.Generic.SortedList<string, string>();

        /// <summary>
        /// Campaign records keyed by auth file plus id; each maps a prefixed field name to text and
        /// is filled by GetCampaignsAsync.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.Dictionary<string, string>> CampaignList
                    = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        /// <summary>
        /// Member records keyed by account id plus id, filled by GetMembersAsync.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.Dictionary<string, string>> MemberList
                    = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        /// <summary>
        /// Creative records keyed by account id plus id, filled by both GetCreativesAsync
        /// overloads.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.Dictionary<string, string>> CreativeList
                    = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        /// <summary>
        /// Campaign group records keyed by account id plus id, filled by GetCampaignGroupsAsync.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.Dictionary<string, string>> CampaignGroupList
                    = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        /// <summary>
        /// Campaign details keyed by account id, a dot and the trailing id. GetCampaignDetailsAsync
        /// adds the fields, the three target helpers add looked-up properties, and the memo step
        /// adds aeCore.g[4064] and aeCore.g[4072].
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.Dictionary<string, string>> CampaignDetails
                    = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        /// <summary>
        /// Gets an empty map for each URN that GetTitleDetailsAsync sees; the title values
        /// themselves are written into CampaignDetails.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.Dictionary<string, string>> TitleList
                    = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        /// <summary>
        /// Ad account fields keyed by aeCore.g[4027] plus the trailing id, filled by
        /// GetAdAccountsAsync.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.Dictionary<string, string>> AdAccountList
                    = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        internal static System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.Dictionary<string, string>> OtherList
                    = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        /// <summary>
        /// Style text keyed by full URN. LoadStyleCache fills it from the cache file, and
        /// GetStylesAsync fills it from the service and also appends new entries to that file.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string, string> StyleList
                    = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Host functions provided to the connector by the management console.
        /// </summary>
        public static CommandEngine AeXJ9wj { get; set; } = null;

        /// <summary>
        /// Twenty pivot names in a fixed order. The order decides the pivot order in the request
        /// URL and which returned pivot column is renamed to which pivot.
        /// </summary>
        internal string[] PivotTypes = new string[] {
            aeCore.g[3897], aeCore.g[3898], aeCore.g[3899], aeCore.g[3900], aeCore.g[3901], aeCore.g[3902], aeCore.g[3903],
            aeCore.g[3904], aeCore.g[3905], aeCore.g[3906], aeCore.g[3907], aeCore.g[3908], aeCore.g[3909], aeCore.g[3910],
            aeCore.g[3911], aeCore.g[3912], aeCore.g[3913], aeCore.g[3914], aeCore.g[3915], aeCore.g[3916]
        };

        /// <summary>
        /// Replaced with the caller's list on every AeQQGW call.
        /// </summary>
        internal static System.Collections.Generic.List<string> Selections { get; set; } = new System.Collections.Generic.List<string>();

        // Track if the request is running
        bool IsRunning { get; set; } = false;

        /// <summary>
        /// A static token source; the methods here take their own cts parameter, which hides this
        /// property inside them.
        /// </summary>
        static internal System.Threading.CancellationTokenSource cts { get; set; }

        internal string Info = null;

        /// <summary>
        /// To provide the name of the connector to the UI.
        /// </summary>
        /// <returns>The name of the connector</returns>
        public string AeJW3k8g()
        {
            // Comes from the namespace through AeJB0zv, so moving the class to another namespace
            // changes the name the UI shows.
            return
                AeJB0zv;
        }

        /// <summary>
        /// To provide the service name of the connector to the UI.
        /// </summary>
        /// <returns>The service name of the connector</returns>
        public string AeQB2z9x()
        {
            return
                Aeq9x8yJ;
        }

        /// <summary>
        /// To provide information on how the connector expects data to be posted as name value pairs.
        /// </summary>
        /// <returns>The expected post data as name value pair</returns>
        public System.Collections.Specialized.NameValueCollection Ae2qg4jj()
        {
            // Each call builds a fresh collection through AeQYZ2v.
            return
                AeQYZ2v;
        }

        /// <summary>
        /// To retrieve a list of data from the service.
        /// </summary>
        /// <param name="AeKgYV">A selection from the ActionField as string</param>
        /// <param name="Ae1kXVz">the current selections</param>
        /// <returns>a list of string with either new selections or information on action taken.</returns>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<string>> AeQQGW(string AeKgYV,
                System.Collections.Generic.List<string> Ae1kXVz, System.Threading.CancellationTokenSource cts)
        {
            // A cancelled token returns the incoming selections unchanged.
            if (cts.IsCancellationRequested)
                return Ae1kXVz;

            // Switches to aeCore.UiContext when not already on the UI thread, before the
            // selections are stored or Ae5qVyv is called.
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;

            // reset listing of selections
            Selections = Ae1kXVz;
            // Clears the flag that Aeg9xg sets.
            IsRunning = false;

            // Two actions call Ae5qVyv with the list aeCore.g[3986] or aeCore.g[3987], the current
            // selections and the fixed values 700 and 800; its result is returned to the host.
            if (AeKgYV ==
                aeCore.g[2020])
            {
                return await AeXJ9wj.Ae5qVyv(aeCore.g[3986], Ae1kXVz, 700d, 800d, cts);
            }
            else if (AeKgYV ==
                aeCore.g[2024])
            {
                return await AeXJ9wj.Ae5qVyv(aeCore.g[3987], Ae1kXVz, 700d, 800d, cts);
            }

            // Any other action keeps the host's selections as they were.
            return Ae1kXVz;
        }

        /// <summary>
        /// To provide the data after the query for the data, in the format required by the host.
        /// </summary>
        /// <param name="AeKgYV">A selection from the ActionField as string</param>
        /// <param name="Aek5v7wy">A selection from the QueryField as string</param>
        /// <param name="cts">Token to allow for cancelation and terminating of long-running tasks</param>
        /// <returns>An array of objects with the column headers and the rows</returns>
        public async System.Threading.Tasks.Task<object>
                Aeg9xg(string AeKgYV, string Aek5v7wy, System.Threading.CancellationTokenSource cts) {
            // A cancelled token returns null before IsRunning is set.
            if (cts.IsCancellationRequested)
                return null;

            // Marks a data request as running; AeQQGW clears it.
            IsRunning = true;
            object data = null;
            // Only action aeCore.g[2027] produces data; any other action returns null.
            if (AeKgYV == aeCore.g[2027]) {
                data = await GetDataAsync(cts);
            }

            // Resumes on the UI context before returning, so the host gets the result there.
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;

            return data;
        }

        /// <summary>
        /// The connector name is the namespace with aeCore.g[294] removed.
        /// </summary>
        public static string AeJB0zv {
            get {
                System.Type type = typeof(Connector);
                string ns = type.Namespace;
                return ns.Replace(aeCore.g[294], string.Empty);
            }
        }

        /// <summary>
        /// Describes the expected post data: two pairs whose names equal their values,
        /// aeCore.g[1287] and aeCore.g[2029].
        /// </summary>
        public static System.Collections.Specialized.NameValueCollection AeQYZ2v {
            get {
                System.Collections.Specialized.NameValueCollection c = new System.Collections.Specialized.NameValueCollection();
                c.Add(aeCore.g[1287], aeCore.g[1287]);
                c.Add(aeCore.g[2029], aeCore.g[2029]);
                return c;
            }
        }

        public static string Aeq9x8yJ { get; } = "LinkedIn Ads";

        /// <summary>
        /// Campaign detail lists keyed by auth file. When the auth file is present,
        /// GetCampaignsAsync copies its list into AejKZX and returns early.
        /// </summary>
        static internal System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.List<CampaignDetail>> CachedDetails
            = new System.Collections.Generic.Dictionary<string,
                    System.Collections.Generic.List<CampaignDetail>>();
        /// <summary>
        /// Holds the campaign detail list of the latest GetCampaignsAsync call, and is reset to a
        /// new list when that call finds no CachedDetails entry.
        /// </summary>
        public System.Collections.Generic.List<CampaignDetail> AejKZX = new System.Collections.Generic.List<CampaignDetail>();

        /// <summary>
        /// Empty constructor for the purpose of instantiating the connector outside of the host.
        /// </summary>
        public Connector() {
        }

        /// <summary>
        /// Constructor used inside the management console.
        /// </summary>
        /// <param name="AeVqQ9j">Provided by the management console for core functions.</param>
        public Connector(CommandEngine AeVqQ9j) {
            // Stores itself and the engine in static members, so every Connector and all static
            // helpers use the engine from the latest construction.
            Instance = this;
            AeXJ9wj = AeVqQ9j;

            // Two cached list names whose age is checked when the connector is created.
            string[] lists = new string[] {
                aeCore.g[3984],
                aeCore.g[3985]
            };

            // Suffixes added to each list name to form the cached-time key and the warn-date key.
            string cachedTimeSuffix = aeCore.g[2017];
            string warnDateSuffix = aeCore.g[2018];

            // warn if cache older than X
            foreach (string fn in lists) {
                // Keys are built by aeCore.Ae2jKgy, from aeCore.AeQwK3v for the cached time and
                // from aeCore.Aeqb9gv for the warn date, each with the list name plus its suffix.
                string cachedTimeKey = aeCore.Ae2jKgy(aeCore.AeQwK3v, fn + cachedTimeSuffix);
                // When no cached time exists, aeCore.AekvXk.AejkKZ is called instead with
                // aeCore.g[2019] followed by the list name.
                if (aeCore.AeX5y6qB(cachedTimeKey)) {
                    // there is a list cached time
                    string warnDateKey = aeCore.Ae2jKgy(aeCore.Aeqb9gv, fn + warnDateSuffix);

                    // need to check for the date in case the setting exists and has a date > the cached time,
                    // which means the user set it to ignore the warnings
                    bool warnValid = aeCore.AeX5y6qB(warnDateKey);
                    if (warnValid) {
                        // Both values are read as DateTime through aeCore.AeQYg5q so they can be
                        // compared.
                        System.DateTime cachedTime = aeCore.AeQYg5q(cachedTimeKey);
                        System.DateTime warnDate = aeCore.AeQYg5q(warnDateKey);
                        // A cached time later than the warn date invalidates the warn date; an
                        // equal or later warn date keeps the stored setting.
                        if (cachedTime > warnDate) {
                            warnValid = false;
                        }
                    }

                    // check for validity of setting, otherwise add it with the current date
                    if (!warnValid) {
                        // With no valid warn date, aeCore.AeKxXb is called with both keys and the
                        // warn date is set to the current time.
                        aeCore.AeKxXb(cachedTimeKey, warnDateKey);
                        aeCore.Aeqyg9x(warnDateKey, System.DateTime.Now);
                    }
                } else {
                    aeCore.AekvXk.AejkKZ(aeCore.g[2019] + fn);
                }
            }
        }

        /// <summary>
        /// Returns cache keys of the campaigns under an auth file, or a single error entry. A
        /// CachedDetails hit returns an empty list, existing CampaignList entries return their keys
        /// without a request, and otherwise one request fills CampaignList and the new keys are
        /// returned.
        /// </summary>
        internal async System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetCampaignsAsync(string authFile,
                    System.Threading.CancellationTokenSource cts) {
            // The returned list carries both the result and any error, as in the other list
            // helpers.
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
            if (cts.IsCancellationRequested)
                return keys;

            // See if details are cached first and if so return success
            if (CachedDetails.ContainsKey(authFile)) {
                // A hit returns before CampaignList is consulted, with an empty key list that
                // callers treat as success.
                AejKZX = CachedDetails[authFile];
                return keys;
            }
            // From here on AejKZX is a fresh empty list, whatever the outcome.
            AejKZX = new System.Collections.Generic.List<CampaignDetail>();

            // Keys are the auth file, aeCore.g[267] and the id, so entries from other auth files
            // are not returned.
            string keyPrefix = authFile + aeCore.g[267];
            foreach (string urn in CampaignList.Keys) {
                if (urn.StartsWith(keyPrefix)) {
                    keys.Add(urn);
                }
            }

            // Any cached entry for this auth file prevents the request, so while these static
            // entries remain, campaigns are not fetched again.
            if (keys.Count > 0)
                return keys;

            // get the campaigns from the API
            aeCore.AekvXk.AejkKZ(aeCore.g[3990]);
            // OAuth data is fetched only when the cache had nothing for this auth file.
            string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);

            // check for missing OAuth data
            if (string.IsNullOrEmpty(oauth)) {
                // Without OAuth data the single entry aeCore.g[1090] is returned instead of keys.
                keys.Add(aeCore.g[1090]);
                return keys;
            }

            // setup headers and communicate with the API
            System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();

            // Method aeCore.g[3992] with the fixed path aeCore.g[3991]; QueryApiAsync adds the
            // version headers to this empty collection.
            string response = await
                QueryApiAsync(aeCore.g[3992], aeCore.g[3991], oauth, headers,
                    "application/json", null, false, 100, cts);
            aeCore.AeJQqg(aeCore.g[3993], 0, 0, response);

            // A null reply becomes the single entry aeCore.g[3994].
            if (response == null) {
                keys.Add(aeCore.g[3994]);
                return keys;
            }

            // Replies starting with the aeCore.g[56] marker are the error texts built by
            // QueryApiAsync and are passed back as the single entry.
            if (response.StartsWith(aeCore.g[56])) {
                keys.Add(response);
                return keys;
            }

            // Campaign fields are stored under the prefix aeCore.g[3995].
            string prefix = aeCore.g[3995];

            // convert returned data into a table
            object[,] table = jsonParser.JsonDecode(response, aeCore.g[3961]);

            // Row 0 of the grid holds headers and each later row is one campaign, so a grid with
            // only a header row adds nothing.
            if (table != null && table.GetType().IsArray) {
                // assume headers are returned - go from there
                for (int rows = table.GetLength(0), r = 1; r < rows; r++) {
                    System.Collections.Generic.Dictionary<string, string>
                        properties = new System.Collections.Generic.Dictionary<string, string>();

                    string id = null;
                    for (int c = 0; c < table.GetLength(1); c++) {
                        // Header separators aeCore.g[58] become aeCore.g[267] and every field gets
                        // aeCore.g[3995] in front, so nested fields turn into flat keys.
                        string fieldName = table[0, c]?.ToString()
                            .Replace(aeCore.g[58], aeCore.g[267]);
                        string val = table[r, c]?.ToString();

                        if (!string.IsNullOrEmpty(val)) {
                            // The id comes from the column whose raw header equals aeCore.g[1085];
                            // empty cells are skipped both as id and as field values.
                            if (table[0, c]?.ToString() == aeCore.g[1085])
                                id = val;

                            // When two headers map to the same key, the first non-empty value is
                            // kept.
                            if (!properties.ContainsKey(prefix + fieldName))
                                properties.Add(prefix + fieldName, val);
                        }
                    } // end of c loop - one properties

                    // Rows without an id are dropped. A known id has its record replaced but is
                    // not added to keys, so the returned list names only new campaigns.
                    if (!string.IsNullOrEmpty(id)) {
                        if (CampaignList.ContainsKey(keyPrefix + id)) {
                            CampaignList[keyPrefix + id] = properties;
                        } else {
                            CampaignList.Add(keyPrefix + id, properties);
                            keys.Add(keyPrefix + id);
                        }
                    }
                } // end of r loop - all properties
            } else {
                // A grid that is null or not an array adds aeCore.g[3994].
                keys.Add(aeCore.g[3994]);
            }

            return keys;
        }

        /// <summary>
        /// Same pattern as GetCampaignsAsync, but for members, keyed and requested by account id
        /// and without the CachedDetails step.
        /// </summary>
        internal async System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetMembersAsync(string authFile, string accountId, System.Threading.CancellationTokenSource cts) {
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
            if (cts.IsCancellationRequested) return keys;

            // Member keys start with the account id and aeCore.g[267], so each account has its own
            // set of cached members.
            string keyPrefix = accountId + aeCore.g[267];

            // See if details are cached first and if so return success
            foreach (string urn in MemberList.Keys) {
                if (urn.StartsWith(keyPrefix)) {
                    keys.Add(urn);
                }
            }

            // Any cached member of this account prevents the request.
            if (keys.Count > 0) return keys;

            // get the members from the API
            aeCore.AekvXk.AejkKZ(aeCore.g[3996]);
            string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);

            // check for missing OAuth data
            if (string.IsNullOrEmpty(oauth)) {
                keys.Add(aeCore.g[1090]);
                return keys;
            }

            // setup headers and communicate with the API
            System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();

            // The path joins aeCore.g[3997], the account id, aeCore.g[3998] and aeCore.g[3999];
            // the account id is inserted unencoded.
            string path = aeCore.g[3997] + accountId + aeCore.g[3998] + aeCore.g[3999];
            string response = await
                QueryApiAsync(aeCore.g[3992], path, oauth, headers,
                    "application/json", null, false, 100, cts);
            aeCore.AeJQqg(aeCore.g[4000], 0, 0, response);

            // A null reply becomes the single entry aeCore.g[4001].
            if (response == null) {
                keys.Add(aeCore.g[4001]);
                return keys;
            }

            // Error texts from QueryApiAsync are passed back as the single entry.
            if (response.StartsWith(aeCore.g[56])) {
                keys.Add(response);
                return keys;
            }

            // Member fields get the prefix aeCore.g[4002]; the rest of the parsing matches
            // GetCampaignsAsync.
            string prefix = aeCore.g[4002];
            object[,] table = jsonParser.JsonDecode(response, aeCore.g[3961]);

            if (table != null && table.GetType().IsArray) {
                // assume headers are returned - go from there
                for (int rows = table.GetLength(0), r = 1; r < rows; r++) {
                    System.Collections.Generic.Dictionary<string, string> properties =
                        new System.Collections.Generic.Dictionary<string, string>();

                    string id = null;
                    for (int c = 0; c < table.GetLength(1); c++) {
                        string fieldName = table[0, c]?.ToString()
                            .Replace(aeCore.g[58], aeCore.g[267]);
                        string val = table[r, c]?.ToString();

                        if (!string.IsNullOrEmpty(val)) {
                            if (table[0, c]?.ToString() == aeCore.g[1085])
                                id = val;

                            if (!properties.ContainsKey(prefix + fieldName))
                                properties.Add(prefix + fieldName, val);
                        }
                    } // end of c loop - one properties

                    if (!string.IsNullOrEmpty(id)) {
                        // A known id has its record refreshed in place but is not reported as a
                        // new key.
                        if (MemberList.ContainsKey(keyPrefix + id))
                            MemberList[keyPrefix + id] = properties;
                        else {
                            MemberList.Add(keyPrefix + id, properties);
                            keys.Add(keyPrefix + id);
                        }
                    }
                } // end of r loop - all properties
            } else {
                keys.Add(aeCore.g[4001]);
            }

            return keys;
        }

        /// <summary>
        /// Loads the creatives of an account, with the same cache-first and key-returning rules as
        /// GetMembersAsync. The overload that takes URNs fetches only missing ones and returns an
        /// error text instead.
        /// </summary>
        internal async System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetCreativesAsync(string authFile, string accountId, System.Threading.CancellationTokenSource cts) {
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
            if (cts.IsCancellationRequested) return keys;

            string keyPrefix = accountId + aeCore.g[267];

            // See if details are cached first and if so return success
            foreach (string urn in CreativeList.Keys) {
                if (urn.StartsWith(keyPrefix)) {
                    keys.Add(urn);
                }
            }

            if (keys.Count > 0) return keys;

            // get the creatives from the API
            aeCore.AekvXk.AejkKZ(aeCore.g[4003]);
            string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);

            // check for missing OAuth data
            if (string.IsNullOrEmpty(oauth)) {
                keys.Add(aeCore.g[1090]);
                return keys;
            }

            // setup headers and communicate with the API
            System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();

            // Path made of aeCore.g[3997], the account id and aeCore.g[4004] to aeCore.g[4006].
            string path = aeCore.g[3997] + accountId
                + aeCore.g[4004] + aeCore.g[4005] + aeCore.g[4006];
            string nextPage = null;
            // Each pass requests the same path and merges its rows into CreativeList under the
            // account.
            do {
                nextPage = null;
                string response = await
                    QueryApiAsync(aeCore.g[3992], path, oauth, headers, "application/json", null,
                        false, 100, cts);
                aeCore.AeJQqg(aeCore.g[4007], 0, 0, response);

                // A null reply adds aeCore.g[4008] and returns at once.
                if (response == null) {
                    keys.Add(aeCore.g[4008]);
                    return keys;
                }

                if (response.StartsWith(aeCore.g[56])) {
                    keys.Add(response);
                    return keys;
                }

                // Creative fields use the prefix aeCore.g[2480], the same prefix as the URN
                // overload, so entries from both overloads share field names.
                string prefix = aeCore.g[2480];
                object[,] table = jsonParser.JsonDecode(response, aeCore.g[3961]);

                if (table != null && table.GetType().IsArray) {
                    // assume headers are returned - go from there
                    for (int rows = table.GetLength(0), r = 1; r < rows; r++) {
                        System.Collections.Generic.Dictionary<string, string> properties =
                            new System.Collections.Generic.Dictionary<string, string>();

                        string id = null;
                        for (int c = 0; c < table.GetLength(1); c++) {
                            string fieldName = table[0, c]?.ToString()
                                .Replace(aeCore.g[58], aeCore.g[267]);
                            string val = table[r, c]?.ToString();

                            if (!string.IsNullOrEmpty(val)) {
                                if (table[0, c]?.ToString() == aeCore.g[1085])
                                    id = val;

                                if (!properties.ContainsKey(prefix + fieldName))
                                    properties.Add(prefix + fieldName, val);
                            }
                        } // end of c loop - one properties

                        // Same id handling as the campaign listing: rows without an id are dropped
                        // and known ids are refreshed.
                        if (!string.IsNullOrEmpty(id)) {
                            if (CreativeList.ContainsKey(keyPrefix + id))
                                CreativeList[keyPrefix + id] = properties;
                            else {
                                CreativeList.Add(keyPrefix + id, properties);
                                keys.Add(keyPrefix + id);
                            }
                        }
                    } // end of r loop - all properties
                } else {
                    keys.Add(aeCore.g[4008]);
                }
            } while (nextPage != null);

            return keys;
        }

        /// <summary>
        /// Returns campaign identifiers for one ad account under an account and fetches their
        /// details along the way. From cache it returns CampaignDetails keys whose aeCore.g[4009]
        /// value ends with aeCore.g[776] plus the ad account id; after a request it returns the
        /// values of the id column.
        /// </summary>
        internal async System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetAccountCampaignIdsAsync(string authFile, string accountId, string adAccountId, System.Threading.CancellationTokenSource cts) {
            System.Collections.Generic.List<string> urns = new System.Collections.Generic.List<string>();
            if (cts.IsCancellationRequested) return urns;

            string keyPrefix = accountId + aeCore.g[267];

            // See if details are cached first and if so return success
            foreach (string key in CampaignDetails.Keys) {
                if (key.StartsWith(keyPrefix)) {
                    // account match
                    System.Collections.Generic.Dictionary<string, string> details = CampaignDetails[key];
                    // Entries without aeCore.g[4009] are skipped, so campaigns whose details lack
                    // that field never match from cache.
                    if (details.ContainsKey(aeCore.g[4009])) {
                        if (details[aeCore.g[4009]].EndsWith(aeCore.g[776] + adAccountId)) {
                            // From cache the CampaignDetails key itself, account id plus id, is
                            // collected.
                            urns.Add(key);
                        }
                    }
                }
            }

            // Any match in the cache prevents the request.
            if (urns.Count > 0) return urns;

            // get the campaigns from the API
            aeCore.AekvXk.AejkKZ(aeCore.g[4010]);
            string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);

            // check for missing OAuth data
            if (string.IsNullOrEmpty(oauth)) {
                urns.Add(aeCore.g[1090]);
                return urns;
            }

            // setup headers and communicate with the API
            System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();
            // Sends header aeCore.g[4011] set to aeCore.g[4012]; detail requests set the same
            // header to aeCore.g[4041].
            headers.Add(aeCore.g[4011], aeCore.g[4012]);

            // The ad account id sits between aeCore.g[4013] and aeCore.g[253] in the path.
            string path = aeCore.g[3997] + accountId + aeCore.g[4013] + adAccountId + aeCore.g[253];
            string response = await
                QueryApiAsync(aeCore.g[3992], path, oauth, headers, "application/json", null,
                    false, 100, cts);
            aeCore.AeJQqg(aeCore.g[4014], 0, 0, response);

            if (response == null) {
                urns.Add(aeCore.g[4015]);
                return urns;
            }

            if (response.StartsWith(aeCore.g[56])) {
                urns.Add(response);
                return urns;
            }

            object[,] table = jsonParser.JsonDecode(response, aeCore.g[3961]);

            if (table != null && table.GetType().IsArray) {
                // assume headers are returned - go from there
                for (int rows = table.GetLength(0), r = 1; r < rows; r++) {
                    for (int c = 0; c < table.GetLength(1); c++) {
                        string fieldName = table[0, c]?.ToString();

                        // Only the column named aeCore.g[1085] is read, and each non-empty cell
                        // there adds one entry.
                        if (fieldName == aeCore.g[1085]) {
                            string val = table[r, c]?.ToString();
                            if (!string.IsNullOrEmpty(val)) {
                                // After a request the raw id cell value is collected, not a cache
                                // key.
                                urns.Add(val);
                            }
                        }
                    } // end of c loop - one properties
                }

                // get the extra fields
                string err = null;

                // get the details, up to 100 at a time
                int total = urns.Count;
                int offset = 0;

                // Details are fetched in slices of 100, so that later cache calls can match these
                // campaigns by their aeCore.g[4009] field.
                while (offset < total) {
                    System.Collections.Generic.List<string> batch =
                        urns.Skip(offset).Take(100).ToList();

                    err = await GetCampaignDetailsAsync(authFile, accountId, batch, cts);
                    // stop on error
                    if (!string.IsNullOrEmpty(err) && err.StartsWith("!")) {
                        // On an error text, offset jumps to total and the += 100 that follows ends
                        // the loop; the collected ids are still returned, and the error text is
                        // not.
                        offset = total;
                    }

                    offset += 100;
                }
            } else {
                // A grid that cannot be used adds aeCore.g[4015] as the only entry.
                urns.Add(aeCore.g[4015]);
            }

            return urns;
        }

        /// <summary>
        /// Same cache-first listing as GetMembersAsync, for the campaign groups of an account.
        /// </summary>
        internal async System.Threading.Tasks.Task<System.Collections.Generic.List<string>>
                GetCampaignGroupsAsync(string authFile, string accountId, System.Threading.CancellationTokenSource cts) {
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
            if (cts.IsCancellationRequested)
                return keys;

            string keyPrefix = accountId + aeCore.g[267];

            // See if details are cached first and if so return success
            foreach (string urn in CampaignGroupList.Keys) {
                if (urn.StartsWith(keyPrefix)) {
                    keys.Add(urn);
                }
            }

            // Any cached group of this account prevents the request.
            if (keys.Count > 0)
                return keys;

            // get the campaign groups from the API
            aeCore.AekvXk.AejkKZ(aeCore.g[4016]);
            string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);

            // check for missing OAuth data
            if (string.IsNullOrEmpty(oauth)) {
                keys.Add(aeCore.g[1090]);
                return keys;
            }

            // The path starts with aeCore.g[4017], unlike the other account lookups, which start
            // with aeCore.g[3997].
            string path = aeCore.g[4017] + accountId
                + aeCore.g[4018];

            // setup headers and communicate with the API
            System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();

            string response = await
                QueryApiAsync(aeCore.g[3992], path, oauth, headers, "application/json", null,
                    false, 100, cts);
            aeCore.AeJQqg(aeCore.g[4019], 0, 0, response);

            if (response == null) {
                keys.Add(aeCore.g[4020]);
                return keys;
            }

            if (response.StartsWith(aeCore.g[56])) {
                keys.Add(response);
                return keys;
            }

            // Group fields get the prefix aeCore.g[4021].
            string prefix = aeCore.g[4021];
            object[,] table = jsonParser.JsonDecode(response, aeCore.g[3961]);

            if (table != null && table.GetType().IsArray) {
                // assume headers are returned - go from there
                for (int rows = table.GetLength(0), r = 1; r < rows; r++) {
                    System.Collections.Generic.Dictionary<string, string>
                        properties = new System.Collections.Generic.Dictionary<string, string>();

                    string id = null;
                    for (int c = 0; c < table.GetLength(1); c++) {
                        string fieldName = table[0, c]?.ToString()
                            .Replace(aeCore.g[58], aeCore.g[267]);
                        string val = table[r, c]?.ToString();

                        if (!string.IsNullOrEmpty(val)) {
                            if (table[0, c]?.ToString() == aeCore.g[1085])
                                id = val;

                            if (!properties.ContainsKey(prefix + fieldName))
                                properties.Add(prefix + fieldName, val);
                        }
                    } // end of c loop - one properties

                    if (!string.IsNullOrEmpty(id)) {
                        if (CampaignGroupList.ContainsKey(keyPrefix + id))
                            CampaignGroupList[keyPrefix + id] = properties;
                        else {
                            CampaignGroupList.Add(keyPrefix + id, properties);
                            keys.Add(keyPrefix + id);
                        }
                    }
                } // end of r loop - all properties
            } else {
                keys.Add(aeCore.g[4020]);
            }

            return keys;
        }

        /// <summary>
        /// Fetches creatives only for ids not yet in CreativeList and stores each returned row.
        /// Returns null on success, and otherwise aeCore.g[1090], aeCore.g[4026] or the
        /// QueryApiAsync error text.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> GetCreativesAsync(
                    string authFile, string accountId, System.Collections.Generic.List<string> urns, System.Threading.CancellationTokenSource cts) {
            // A cancelled token returns null without touching the cache.
            if (cts.IsCancellationRequested) return null;

            // Ensure details are cached or request the content from the service
            string err = null;

            // The field prefix aeCore.g[2480] and the key prefix of account id plus aeCore.g[267]
            // match those of the listing overload.
            string prefix = aeCore.g[2480];
            string keyPrefix = accountId + aeCore.g[267];

            // collect the ids for which no data is available
            System.Collections.Generic.List<string> missingIds = new System.Collections.Generic.List<string>();
            foreach (string urn in urns) {
                // URNs that are empty or have no colon are skipped, and duplicate ids collapse to
                // one.
                if (!string.IsNullOrEmpty(urn) && urn.Contains(':')) {
                    string id = urn.Substring(urn.LastIndexOf(':') + 1);
                    if (!CreativeList.ContainsKey(keyPrefix + id) && !missingIds.Contains(id)) {
                        missingIds.Add(id);
                    }
                }
            }

            // When every id is cached, no request is made and null is returned.
            if (missingIds.Count > 0) {
                // get the creatives from the API
                aeCore.AekvXk.AejkKZ(aeCore.g[4003]);

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (string s in missingIds) {
                    if (sb.Length > 0)
                        sb.Append(aeCore.g[150]);
                    // Each id is written as aeCore.g[4022] plus the id and joined with
                    // aeCore.g[150]; unlike the other URN lookups, ids are not URL-encoded here.
                    sb.Append(aeCore.g[4022] + s);
                }

                string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);
                // check for missing OAuth data
                if (string.IsNullOrEmpty(oauth)) {
                    // Missing OAuth data returns aeCore.g[1090].
                    return aeCore.g[1090];
                }

                // setup headers and communicate with the API
                string path = aeCore.g[3997] + accountId + aeCore.g[4023] + sb.ToString() + aeCore.g[4024];
                System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();
                // Uses the literal method GET, where the other helpers pass aeCore.g[3992].
                string response = await
                    QueryApiAsync("GET", path, oauth, headers, "application/json", null,
                        false, 100, cts);
                aeCore.AeJQqg(aeCore.g[4025], 0, 0, response);

                // A null reply returns aeCore.g[4026].
                if (response == null) {
                    return aeCore.g[4026];
                }

                if (response.StartsWith(aeCore.g[56])) {
                    return response;
                }

                object[,] table = jsonParser.JsonDecode(response, aeCore.g[3961]);

                // A grid that cannot be used is ignored, and null is returned.
                if (table != null && table.GetType().IsArray) {
                    // assume headers are returned - go from there
                    for (int rows = table.GetLength(0), r = 1; r < rows; r++) {
                        string id = null;
                        System.Collections.Generic.Dictionary<string, string> properties =
                            new System.Collections.Generic.Dictionary<string, string>();

                        for (int c = 0; c < table.GetLength(1); c++) {
                            string header = table[0, c]?.ToString();
                            string fieldName = header.Replace(aeCore.g[58], aeCore.g[267]);
                            string val = table[r, c]?.ToString();
                            if (header == aeCore.g[1085])
                                id = val;

                            if (!string.IsNullOrEmpty(val)) {
                                if (!properties.ContainsKey(prefix + fieldName)) {
                                    properties.Add(prefix + fieldName, val);
                                }
                            }

                            // Once the id column has been read, the same properties map is stored
                            // under that id. Fields from later columns therefore land in the
                            // stored record, and fields from earlier columns are already in it, so
                            // column order does not matter.
                            if (id != null) {
                                if (CreativeList.ContainsKey(keyPrefix + id)) {
                                    CreativeList[keyPrefix + id] = properties;
                                } else {
                                    CreativeList.Add(keyPrefix + id, properties);
                                }
                            }
                        } // end of c loop - one properties
                    } // end of r loop - all properties
                }
            }

            return err;
        }

        /// <summary>
        /// Fetches ad account fields for URNs not in AdAccountList in one request and merges them.
        /// Returns null on success, and otherwise aeCore.g[1090], aeCore.g[4032] or the
        /// QueryApiAsync error text.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> GetAdAccountsAsync(string authFile,
                System.Collections.Generic.List<string> urns, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;

            // Ensure details are cached or request the content from the service
            string err = null;

            // keyPrefix plus the trailing id forms the cache key, and prefix is put before every
            // stored field name.
            string keyPrefix = aeCore.g[4027];
            string prefix = aeCore.g[4028];

            // collect the urns for which no data is available
            System.Collections.Generic.List<string> missing = new System.Collections.Generic.List<string>();
            foreach (string urn in urns) {
                // The check uses the full URN as key, while entries are stored under
                // aeCore.g[4027] plus the trailing id; a URN counts as cached only when those
                // strings are equal.
                if (!string.IsNullOrEmpty(urn) && urn.Contains(':') && !AdAccountList.ContainsKey(urn))
                    missing.Add(urn);
            }

            // No request is made when every URN is cached or unusable.
            if (missing.Count > 0) {
                // get the ad accounts from the API
                aeCore.AekvXk.AejkKZ(aeCore.g[4029]);
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                foreach (string s in missing) {
                    // Only the trailing id after the last colon is URL-encoded and sent, and the
                    // ids are joined by commas.
                    string value = s.Substring(s.LastIndexOf(':') + 1);
                    if (sb.Length > 0)
                        sb.Append(',');

                    sb.Append(aeCore.UrlEncode(value));
                }

                string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);

                // check for missing OAuth data
                if (string.IsNullOrEmpty(oauth)) {
                    return aeCore.g[1090];
                }

                // The ids sit between aeCore.g[4030] and aeCore.g[253].
                string path = aeCore.g[4030] + sb.ToString() + aeCore.g[253];

                // setup headers and communicate with the API
                System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();
                // Sent with the form-urlencoded content type and no body.
                string response = await
                    QueryApiAsync(aeCore.g[3992], path, oauth, headers, "application/x-www-form-urlencoded", null,
                        false, 100, cts);
                aeCore.AeJQqg(aeCore.g[4031], 0, 0, response);

                if (response == null) {
                    return aeCore.g[4032];
                }

                if (response.StartsWith(aeCore.g[56])) {
                    return response;
                }

                // convert returned data into a table
                object[,] table = jsonParser.JsonDecode(response, aeCore.g[2608]);
                // assume headers are returned - go from there
                for (int rows = table.GetLength(0), r = 1; r < rows; r++) {
                    // this assumes no duplicate fields, which should not be the case
                    for (int c = 0; c < table.GetLength(1); c++) {
                        string header = table[0, c]?.ToString();
                        // Each header starts with an id followed by aeCore.g[58], and the id is
                        // the text before the first aeCore.g[58], so one row can carry fields of
                        // several accounts.
                        string id = header.Substring(0, header.IndexOf(aeCore.g[58]));
                        // Removes the id and its separator, then turns the remaining aeCore.g[58]
                        // separators into aeCore.g[267]; the result gets the prefix
                        // aeCore.g[4028].
                        string fieldName = header.Replace(id + aeCore.g[58], null).Replace(aeCore.g[58], aeCore.g[267]);
                        string val = table[r, c]?.ToString();

                        // Empty cells add nothing; the first value for a key wins, and later rows
                        // never overwrite it.
                        if (!string.IsNullOrEmpty(val)) {
                            // add the data
                            if (!AdAccountList.ContainsKey(keyPrefix + id)) {
                                // The first value for an id creates its record, and later values
                                // extend it.
                                System.Collections.Generic.Dictionary<string, string>
                                    properties = new System.Collections.Generic.Dictionary<string, string>();
                                properties.Add(prefix + fieldName, val);
                                AdAccountList[keyPrefix + id] = properties;
                            } else if (!AdAccountList[keyPrefix + id].ContainsKey(prefix + fieldName)) {
                                AdAccountList[keyPrefix + id].Add(prefix + fieldName, val);
                            }
                        }
                    } // end of c loop - one properties
                } // end of r loop - all properties
            }

            return err;
        }

        /// <summary>
        /// Fetches style text for URNs not in StyleList, stores it in memory and appends it to the
        /// style cache file. Returns null on success, or an error text as the other helpers do.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> GetStylesAsync(
                    string authFile, System.Collections.Generic.List<string> urns, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;

            // Ensure details are cached or request the content from the service
            string err = null;

            // collect the urns for which no data is available
            System.Collections.Generic.List<string> missing = new System.Collections.Generic.List<string>();
            // Empty URNs and URNs without a colon are not requested.
            foreach (string urn in urns) {
                if (!string.IsNullOrEmpty(urn) && urn.Contains(':') && !StyleList.ContainsKey(urn))
                    missing.Add(urn);
            }

            if (missing.Count > 0) {
                // get the style details from the API
                aeCore.AekvXk.AejkKZ(aeCore.g[4033]);

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (string s in missing) {
                    if (sb.Length > 0)
                        sb.Append(',');
                    // Full URNs are URL-encoded here, not just their trailing ids.
                    string value = aeCore.UrlEncode(s);
                    sb.Append(value);
                }

                string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);

                // check for missing OAuth data
                if (string.IsNullOrEmpty(oauth)) {
                    return aeCore.g[1090];
                }

                // The encoded URNs sit between aeCore.g[4034] and aeCore.g[253].
                string path = aeCore.g[4034] + sb.ToString() + aeCore.g[253];

                // setup headers and communicate with the API
                System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();
                string response = await QueryApiAsync(aeCore.g[3992], path, oauth, headers,
                            "application/x-www-form-urlencoded", null, false, 100, cts);
                aeCore.AeJQqg(aeCore.g[4035], 0, 0, response);

                if (response == null) {
                    return aeCore.g[4032];
                }

                if (response.StartsWith(aeCore.g[56])) {
                    return response;
                }

                // convert returned data into a table
                object[,] table = jsonParser.JsonDecode(response, aeCore.g[3961]);

                // Each row after the header row is one style entry.
                if (table != null && table.GetType().IsArray) {
                    // assume headers are returned - go from there
                    for (int rows = table.GetLength(0), r = 1; r < rows; r++) {
                        string urn = null;
                        string value = null;
                        for (int c = 0; c < table.GetLength(1); c++) {
                            string val = table[r, c]?.ToString();

                            if (!string.IsNullOrEmpty(val)) {
                                // The value comes from the column named aeCore.g[563] and the URN
                                // from aeCore.g[4036]; rows that lack either one are ignored.
                                if (table[0, c]?.ToString() == aeCore.g[563])
                                    value = val;
                                if (table[0, c]?.ToString() == aeCore.g[4036])
                                    urn = val;
                            }
                        } // end of c loop - one properties

                        // keep the value and add it to the cache file
                        if (!string.IsNullOrEmpty(urn) && !string.IsNullOrEmpty(value) && !StyleList.ContainsKey(urn)) {
                            // Only URNs not yet in StyleList are added, so the first value seen
                            // for a URN is kept.
                            StyleList.Add(urn, value);
                            // Each cache line is urn, comma, value, so commas in the value become
                            // spaces and double quotes become single quotes in the file copy;
                            // StyleList keeps the unaltered text until the next load from the
                            // file.
                            value = value.Replace(',', ' ').Replace('"', '\'');
                            // Appends through aeCore.Ae6qX9z9w to the file named by
                            // aeCore.g[4037], the same file LoadStyleCache reads.
                            aeCore.Ae6qX9z9w(aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[4037]), urn + ',' + value);
                        }
                    } // end of r loop - all properties
                }
            }

            return err;
        }

        /// <summary>
        /// Fetches campaign fields for URNs whose account id plus trailing id is not in
        /// CampaignDetails and keeps the fields listed in CampaignFieldNames. It then follows
        /// target values to three detail helpers and builds a memo and a number for each campaign
        /// in the reply. Returns the result of the last target helper call, or an early error text.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> GetCampaignDetailsAsync(
                    string authFile, string accountId, System.Collections.Generic.List<string> urns, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested)
                return null;

            // Ensure details are cached or request the content from the service
            string err = null;

            // Prefix put before each whitelisted field name; stored field keys carry it too.
            string prefix = aeCore.g[4038];

            // check if the urn fields are known
            if (CampaignFieldNames.Count < 10) {
                // The whitelist comes from the cache file aeCore.g[4039], read as lists: the first
                // holds field names and the second their values, with index 0 skipped in both.
                string cacheFile = aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[4039]);
                // aeCore.Aeyq2j returns the file as lists; fewer than two lists leaves the
                // whitelist as it was.
                System.Collections.Generic.List<System.Collections.Generic.List<string>> cached = aeCore.Aeyq2j(cacheFile);
                if (cached.Count > 1) {
                    System.Collections.Generic.List<string> fieldNames = cached[0];
                    System.Collections.Generic.List<string> fieldValues = cached[1];

                    for (int i = 1; i < fieldNames.Count; i++) {
                        string fld = fieldNames[i];
                        if (!CampaignFieldNames.ContainsKey(fld)) {
                            CampaignFieldNames.Add(fld, fieldValues[i]);
                        }
                    }
                }
            }

            // collect the urns for which no data is available
            System.Collections.Generic.List<string> missing = new System.Collections.Generic.List<string>();
            // A URN without a colon is used whole as the id, and duplicate URNs are kept once.
            foreach (string urn in urns) {
                if (!string.IsNullOrEmpty(urn)) {
                    string id = urn;
                    if (urn.Contains(':'))
                        id = urn.Substring(urn.LastIndexOf(':') + 1);
                    // The cache check uses account id, a dot and the trailing id, the same key
                    // under which details are stored.
                    if (!CampaignDetails.ContainsKey(accountId + "." + id)
                            && !missing.Contains(urn)) {
                        missing.Add(urn);
                    }
                }
            }

            if (missing.Count > 0) {
                // get the campaigns from the API
                aeCore.AekvXk.AejkKZ(aeCore.g[4010]);
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (string urn in missing) {
                    if (sb.Length > 0)
                        sb.Append(',');
                    sb.Append(aeCore.UrlEncode(urn));
                }

                string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);
                // check for missing OAuth data
                if (string.IsNullOrEmpty(oauth)) {
                    return aeCore.g[1090];
                }

                // The encoded URNs are joined by commas after aeCore.g[4040] and closed with a
                // parenthesis.
                string path = aeCore.g[3997] + accountId + aeCore.g[4040] + sb.ToString() + ")";
                System.Collections.Specialized.NameValueCollection headers =
                    new System.Collections.Specialized.NameValueCollection();
                // Same header value the target helpers send.
                headers.Add(aeCore.g[4011], aeCore.g[4041]);

                string response = await QueryApiAsync(aeCore.g[3992], path, oauth, headers,
                    "application/x-www-form-urlencoded", null, false, 100, cts);
                aeCore.AeJQqg(aeCore.g[4042], 0, 0, response);

                if (response == null) {
                    return aeCore.g[4043];
                }

                if (response.StartsWith(aeCore.g[56])) {
                    return response;
                }

                // Decoding at aeCore.g[2608] gives a header row and a value row, and only row 1 is
                // read. Each column header carries the URN before aeCore.g[58] and the field after
                // the first slash, so all campaigns of the request share that one value row.
                object[,] table = jsonParser.JsonDecode(response, aeCore.g[2608]);
                if (table != null && table.GetType().IsArray) {
                    // A value row is required; with only headers nothing is stored and null is
                    // returned.
                    if (table.GetLength(0) > 1) {
                        // assume headers are returned - go from there
                        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<
                            string, string>> geoTargets = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
                        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<
                            string, string>> companyTargets = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
                        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<
                            string, string>> titleTargets = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();

                        // decodeField tracks the decode kind of the campaign whose columns are
                        // being read. It resets to null whenever a new campaign key appears, which
                        // relies on each campaign's columns being adjacent.
                        string decodeField = null;
                        System.Collections.Generic.List<string> campaignKeys = new System.Collections.Generic.List<string>();
                        for (int c = 0; c < table.GetLength(1); c++) {
                            string header = table[0, c]?.ToString();

                            if (!string.IsNullOrEmpty(header.ToString())) {
                                string value = table[1, c]?.ToString();
                                // Without a slash, IndexOf gives -1, so the whole header becomes
                                // the field.
                                string field = header.Substring(header.IndexOf('/') + 1);
                                // The URN is the header text before the first aeCore.g[58], and
                                // its trailing id forms the campaign key.
                                string urn = header.Substring(0, header.IndexOf(aeCore.g[58]));
                                string id = urn;
                                if (urn.Contains(':'))
                                    id = urn.Substring(urn.LastIndexOf(':') + 1);
                                // collect id's
                                if (!campaignKeys.Contains(accountId + "." + id)) {
                                    // campaignKeys keeps the campaigns in first-seen order for the
                                    // memo step.
                                    campaignKeys.Add(accountId + "." + id);
                                    decodeField = null;
                                }

                                // collect the kind of data that needs decoding
                                if (field.Contains(aeCore.g[4044]))
                                    decodeField = aeCore.g[4045];
                                else if (field.Contains(aeCore.g[4046]))
                                    decodeField = aeCore.g[4047];
                                else if (field.Contains(aeCore.g[4048]))
                                    decodeField = aeCore.g[4049];
                                else if (field.Contains(aeCore.g[4050]))
                                    decodeField = aeCore.g[4051];
                                else if (field.Contains(aeCore.g[4052])) {
                                    // aeCore.g[4052] sets a kind only when none has been chosen
                                    // yet, while the other field matches overwrite it.
                                    if (decodeField == null)
                                        decodeField = aeCore.g[4053];
                                } else if (field.Contains(aeCore.g[4054])) {
                                    // For aeCore.g[4054] fields the value decides. Values with
                                    // aeCore.g[4055] or aeCore.g[4056] go to geoTargets, values
                                    // with aeCore.g[4057] go to companyTargets, and values with
                                    // aeCore.g[4059] go to titleTargets, each paired with the
                                    // campaign key.
                                    if (value.Contains(aeCore.g[4055]) || value.Contains(aeCore.g[4056])) {
                                        geoTargets.Add(new System.Collections.Generic.KeyValuePair<string, string>(
                                                        accountId + "." + id, value));
                                    } else if (value.Contains(aeCore.g[4057])) {
                                        decodeField = aeCore.g[4058];
                                        companyTargets.Add(new System.Collections.Generic.KeyValuePair<string, string>(
                                                        accountId + "." + id, value));
                                    } else if (value.Contains(aeCore.g[4059])) {
                                        decodeField = aeCore.g[4060];
                                        titleTargets.Add(new System.Collections.Generic.KeyValuePair<string, string>(
                                                        accountId + "." + id, value));
                                    }
                                }

                                // Names ending in aeCore.g[4061] map to aeCore.g[4062]; other
                                // nested names keep only the part after the last aeCore.g[58].
                                if (field.EndsWith(aeCore.g[4061]))
                                    field = aeCore.g[4062];
                                else if (field.Contains(aeCore.g[58]))
                                    field = field.Substring(field.LastIndexOf(aeCore.g[58]) + 1);

                                // Only whitelisted fields are stored, so a field missing from
                                // CampaignFieldNames is never kept.
                                if (CampaignFieldNames.ContainsKey(prefix + field)) {
                                    // keep
                                    if (!string.IsNullOrEmpty(value)) {
                                        // The first non-empty value for a field wins, and a
                                        // campaign's record is created by its first kept field.
                                        if (!CampaignDetails.ContainsKey(accountId + "." + id)) {
                                            System.Collections.Generic.Dictionary<string, string> properties =
                                                new System.Collections.Generic.Dictionary<string, string>();
                                            properties.Add(prefix + field, value);
                                            CampaignDetails.Add(accountId + "." + id, properties);
                                        } else if (!CampaignDetails[accountId + "." + id].ContainsKey(
                                                                            prefix + field)) {
                                            CampaignDetails[accountId + "." + id].Add(prefix + field, value);
                                        }
                                    } // end of null value check

                                    // The current decode kind is written to aeCore.g[4063] for
                                    // each kept column, so the kind in effect at the campaign's
                                    // last kept column remains.
                                    if (decodeField != null && CampaignDetails.ContainsKey(accountId + "." + id)) {
                                        if (CampaignDetails[accountId + "." + id].ContainsKey(aeCore.g[4063]))
                                            CampaignDetails[accountId + "." + id][aeCore.g[4063]] = decodeField;
                                        else
                                            CampaignDetails[accountId + "." + id].Add(aeCore.g[4063], decodeField);
                                    }
                                } // end of urn column check
                            }
                        }

                        // Target values are looked up 100 at a time. Each helper writes straight
                        // into CampaignDetails for every campaign sharing a value, and err keeps
                        // only the last result.
                        if (geoTargets.Count > 0) {
                            // get the details, up to 100 at a time
                            int total = geoTargets.Count;
                            int offset = 0;

                            while (offset < total) {
                                // Skip and Take give slices of at most 100 pairs, the last one
                                // possibly shorter.
                                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> batch = geoTargets.Skip(offset).Take(100).ToList();

                                err = await GetBudgetDetailsAsync(authFile, batch, cts);

                                offset += 100;
                            }
                        }

                        if (companyTargets.Count > 0) {
                            // get the details, up to 100 at a time
                            int total = companyTargets.Count;
                            int offset = 0;

                            while (offset < total) {
                                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> batch = companyTargets.Skip(offset).Take(100).ToList();

                                err = await GetCompanyDetailsAsync(authFile, batch, cts);

                                offset += 100;
                            }
                        }

                        if (titleTargets.Count > 0) {
                            // get the details, up to 100 at a time
                            int total = titleTargets.Count;
                            int offset = 0;

                            while (offset < total) {
                                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> batch = titleTargets.Skip(offset).Take(100).ToList();

                                err = await GetTitleDetailsAsync(authFile, batch, cts);

                                offset += 100;
                            }
                        }

                        // memos
                        foreach (string key in campaignKeys) {
                            // Memo and number are built once per campaign in this reply; an
                            // existing aeCore.g[4064] entry skips the campaign.
                            if (CampaignDetails.ContainsKey(key) && !CampaignDetails[key].ContainsKey(aeCore.g[4064])) {
                                string memo = null;
                                string number = null;

                                // Without a decode kind, memo and number both stay null and are
                                // stored as null.
                                if (CampaignDetails[key].ContainsKey(aeCore.g[4063])) {
                                    // The id is the second part of the key split on dots, so for
                                    // key 7.42 it is 42.
                                    string id = key.Split('.')[1];
                                    decodeField = CampaignDetails[key][aeCore.g[4063]];
                                    // Each decode kind reads its own properties. Some join two
                                    // with a slash, so an aeCore.g[4066] of A and an
                                    // aeCore.g[4067] of B give A/B; when only the second exists,
                                    // the memo starts with a slash.
                                    if (decodeField == aeCore.g[4065]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4066]))
                                            memo = CampaignDetails[key][aeCore.g[4066]]?.ToString();
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4067]))
                                            memo = memo + "/" + CampaignDetails[key][aeCore.g[4067]]?.ToString();
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4066]))
                                            number = CampaignDetails[key][aeCore.g[4066]]?.ToString();
                                    } else if (decodeField == aeCore.g[4068]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4066]))
                                            memo = CampaignDetails[key][aeCore.g[4066]]?.ToString();
                                        // Kinds without a number property of their own use the
                                        // campaign id.
                                        number = id;
                                    } else if (decodeField == aeCore.g[4069]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4066]))
                                            memo = CampaignDetails[key][aeCore.g[4066]]?.ToString();
                                        number = id;
                                    } else if (decodeField == aeCore.g[4058]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4070]))
                                            memo = CampaignDetails[key][aeCore.g[4070]]?.ToString();
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4071])) {
                                            // remove characters between "<" and ">" characters, if any
                                            string s = CampaignDetails[key][aeCore.g[4071]]?.ToString();
                                            // Strips each span from the first less-than sign to
                                            // the first greater-than sign, so a<b>c becomes ac.
                                            // The loop stops when the first less-than sign is at
                                            // position 100 or later, or is no longer before the
                                            // first greater-than sign. A greater-than sign with no
                                            // less-than sign before it also removes everything up
                                            // to it, because i is then -1.
                                            int i = s.IndexOf('<');
                                            int j = s.IndexOf('>');
                                            while (i < j && i < 100) {
                                                string s1 = null;
                                                string s2 = null;
                                                if (i > 0)
                                                    s1 = s.Substring(0, i);
                                                if (j < s.Length - 1)
                                                    s2 = s.Substring(j + 1);
                                                s = s1 + s2;
                                                i = s.IndexOf('<');
                                                j = s.IndexOf('>');
                                            }

                                            memo = s;
                                            // Memos longer than 100 characters keep the first 100
                                            // and get aeCore.g[125] appended.
                                            if (memo.Length > 100)
                                                memo = memo.Substring(0, 100) + aeCore.g[125];
                                        }

                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4072]))
                                            number = CampaignDetails[key][aeCore.g[4072]]?.ToString();
                                    } else if (decodeField == aeCore.g[4060]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4070]))
                                            memo = CampaignDetails[key][aeCore.g[4070]]?.ToString();
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4072]))
                                            number = CampaignDetails[key][aeCore.g[4072]]?.ToString();
                                    } else if (decodeField == aeCore.g[4047]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4073]))
                                            memo = CampaignDetails[key][aeCore.g[4073]]?.ToString();
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4067]))
                                            memo = memo + "/" + CampaignDetails[key][aeCore.g[4067]]?.ToString();
                                        number = id;
                                    } else if (decodeField == aeCore.g[4045]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4073]))
                                            memo = CampaignDetails[key][aeCore.g[4073]]?.ToString();
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4067]))
                                            memo = memo + "/" + CampaignDetails[key][aeCore.g[4067]]?.ToString();
                                        number = id;
                                    } else if (decodeField == aeCore.g[4049]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4073]))
                                            memo = CampaignDetails[key][aeCore.g[4073]]?.ToString();
                                        number = id;
                                    } else if (decodeField == aeCore.g[4053]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4066]))
                                            memo = CampaignDetails[key][aeCore.g[4066]]?.ToString();
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4074]))
                                            memo = memo + "/" + CampaignDetails[key][aeCore.g[4074]]?.ToString();
                                        number = id;
                                    } else if (decodeField == aeCore.g[4051]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4073]))
                                            memo = CampaignDetails[key][aeCore.g[4073]]?.ToString();
                                        number = id;
                                    } else if (decodeField == aeCore.g[4075]) {
                                        if (CampaignDetails[key].ContainsKey(aeCore.g[4074]))
                                            memo = CampaignDetails[key][aeCore.g[4074]]?.ToString();
                                        number = id;
                                    }
                                }

                                // Stores the memo once; the check above already ensures the key is
                                // absent.
                                if (!CampaignDetails[key].ContainsKey(aeCore.g[4064])) {
                                    CampaignDetails[key].Add(aeCore.g[4064], memo);
                                }
                                // number replaces aeCore.g[4072]; for the kinds that read that
                                // property above, the stored value stays the same.
                                if (CampaignDetails[key].ContainsKey(aeCore.g[4072]))
                                    CampaignDetails[key][aeCore.g[4072]] = number;
                                else
                                    CampaignDetails[key].Add(aeCore.g[4072], number);
                            }
                        }
                    }
                }
            }

            return err;
        }

        /// <summary>
        /// Looks up target values for one slice of campaign key and value pairs and copies matching
        /// fields into CampaignDetails. Returns null once the request has been made, or
        /// aeCore.g[1090] when OAuth data is missing.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> GetBudgetDetailsAsync(string authFile,
                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string,
                        string>> urns, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;

            // Values are URL-encoded and joined with aeCore.g[150], and a value shared by several
            // campaigns is sent once per pair.
            System.Text.StringBuilder ids = new System.Text.StringBuilder();
            foreach (System.Collections.Generic.KeyValuePair<string, string> urn in urns) {
                if (ids.Length > 0)
                    ids.Append(aeCore.g[150]);
                ids.Append(aeCore.UrlEncode(urn.Value));
            }

            string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);
            // check for missing OAuth data
            if (string.IsNullOrEmpty(oauth)) {
                return aeCore.g[1090];
            }

            // The values sit after aeCore.g[4076] and are closed with a parenthesis.
            string path = aeCore.g[4076] + ids?.ToString() + ")";
            System.Collections.Specialized.NameValueCollection headers =
                new System.Collections.Specialized.NameValueCollection();
            headers.Add(aeCore.g[4011], aeCore.g[4041]);

            string response = await QueryApiAsync(aeCore.g[3992], path, oauth, headers,
                "application/x-www-form-urlencoded", null, false, 100, cts);
            aeCore.AeJQqg(aeCore.g[4077], 0, 0, response);

            object[,] table = jsonParser.JsonDecode(response, aeCore.g[2608]);
            // Only a grid with exactly one header row and one value row is read; any other shape
            // leaves CampaignDetails unchanged.
            if (table != null && table.GetType().IsArray && table.GetLength(0) == 2) {
                // no need for headers - go from there
                for (int c = 0; c < table.GetLength(1); c++) {
                    if (!string.IsNullOrEmpty(table[0, c]?.ToString())) {
                        string fieldName = table[0, c].ToString();
                        // The URN is the header text before the first aeCore.g[58], and it is
                        // compared with the unencoded target values.
                        string urn = fieldName.Substring(0, fieldName.IndexOf(aeCore.g[58]));
                        // decodeField starts as null for every column, so each matched suffix sets
                        // its own kind.
                        string decodeField = null;
                        string property = null;

                        // The header suffix picks the property and the decode kind: aeCore.g[4078]
                        // fills aeCore.g[4079], the next three suffixes fill aeCore.g[4066], and
                        // aeCore.g[4083] fills aeCore.g[4067]. Columns matching none of them are
                        // ignored.
                        if (table[0, c].ToString()
                                .EndsWith(aeCore.g[4078])) {
                            property = aeCore.g[4079];
                            if (decodeField == null)
                                decodeField = aeCore.g[4069];
                        } else if (table[0, c].ToString().EndsWith(aeCore.g[4080])) {
                            property = aeCore.g[4066];
                            if (decodeField == null)
                                decodeField = aeCore.g[4069];
                        } else if (table[0, c].ToString().EndsWith(aeCore.g[4081])) {
                            property = aeCore.g[4066];
                            if (decodeField == null)
                                decodeField = aeCore.g[4068];
                        } else if (table[0, c].ToString().EndsWith(aeCore.g[4082])) {
                            property = aeCore.g[4066];
                            if (decodeField == null)
                                decodeField = aeCore.g[4065];
                        } else if (table[0, c].ToString().EndsWith(aeCore.g[4083])) {
                            property = aeCore.g[4067];
                            if (decodeField == null)
                                decodeField = aeCore.g[4065];
                        }

                        if (property != null) {
                            // Every campaign whose target value equals this URN gets the value,
                            // replacing an earlier value of the same property, so the last column
                            // read wins.
                            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in urns) {
                                if (kvp.Value == urn) {
                                    if (CampaignDetails[kvp.Key].ContainsKey(property))
                                        CampaignDetails[kvp.Key][property] = table[1, c]?.ToString();
                                    else
                                        CampaignDetails[kvp.Key].Add(property, table[1, c]?.ToString());
                                }
                            }
                        }

                        // The decode kind is stored as well, so the memo step reads this kind
                        // instead of the one set from the campaign fields.
                        if (decodeField != null) {
                            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in urns) {
                                if (kvp.Value == urn) {
                                    if (CampaignDetails[kvp.Key].ContainsKey(aeCore.g[4063]))
                                        CampaignDetails[kvp.Key][aeCore.g[4063]] = decodeField;
                                    else
                                        CampaignDetails[kvp.Key].Add(aeCore.g[4063], decodeField);
                                }
                            }
                        }
                    }
                }
            }

            // Returns null once the request has been made.
            return null;
        }

        /// <summary>
        /// Same slice lookup as GetBudgetDetailsAsync, through path aeCore.g[4084], copying company
        /// properties into CampaignDetails.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> GetCompanyDetailsAsync(string authFile,
                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string,
                        string>> urns, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;

            System.Text.StringBuilder ids = new System.Text.StringBuilder();
            foreach (System.Collections.Generic.KeyValuePair<string, string> urn in urns) {
                if (ids.Length > 0)
                    ids.Append(aeCore.g[150]);
                ids.Append(aeCore.UrlEncode(urn.Value));
            }

            string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);
            // check for missing OAuth data
            if (string.IsNullOrEmpty(oauth)) {
                return aeCore.g[1090];
            }

            string path = aeCore.g[4084] + ids?.ToString() + ")";
            System.Collections.Specialized.NameValueCollection headers =
                new System.Collections.Specialized.NameValueCollection();
            headers.Add(aeCore.g[4011], aeCore.g[4041]);

            string response = await QueryApiAsync(aeCore.g[3992], path, oauth, headers,
                "application/x-www-form-urlencoded", null, false, 100, cts);
            aeCore.AeJQqg(aeCore.g[4085], 0, 0, response);

            object[,] table = jsonParser.JsonDecode(response, aeCore.g[2608]);
            // Same requirement of one header row and one value row as in the budget lookup.
            if (table != null && table.GetType().IsArray && table.GetLength(0) == 2) {
                // no need for headers - go from there
                for (int c = 0; c < table.GetLength(1); c++) {
                    if (!string.IsNullOrEmpty(table[0, c]?.ToString())) {
                        string fieldName = table[0, c].ToString();
                        string urn = fieldName.Substring(0, fieldName.IndexOf(aeCore.g[58]));
                        string property = null;

                        // Three separate ifs, so when a header ends in more than one suffix, the
                        // last match decides.
                        if (table[0, c].ToString().EndsWith(aeCore.g[4086]))
                            property = aeCore.g[4070];
                        if (table[0, c].ToString().EndsWith(aeCore.g[563]))
                            property = aeCore.g[4072];
                        if (table[0, c].ToString().EndsWith(aeCore.g[4087]))
                            property = aeCore.g[4071];

                        if (property != null) {
                            // Copies the value into every campaign whose company target equals
                            // this URN.
                            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in urns) {
                                if (kvp.Value == urn) {
                                    if (CampaignDetails[kvp.Key].ContainsKey(property))
                                        CampaignDetails[kvp.Key][property] = table[1, c]?.ToString();
                                    else
                                        CampaignDetails[kvp.Key].Add(property, table[1, c]?.ToString());
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same slice lookup for title values, through path aeCore.g[4088].
        /// </summary>
        internal async System.Threading.Tasks.Task<string> GetTitleDetailsAsync(string authFile,
                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string,
                        string>> urns, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested)
                return null;

            // Values are encoded and joined as in the budget lookup.
            System.Text.StringBuilder ids = new System.Text.StringBuilder();
            foreach (System.Collections.Generic.KeyValuePair<string, string> urn in urns) {
                if (ids.Length > 0)
                    ids.Append(aeCore.g[150]);
                ids.Append(aeCore.UrlEncode(urn.Value));
            }

            string oauth = await Ae2xb7z8w.Ae8bKb(authFile, false, cts);
            // check for missing OAuth data
            if (string.IsNullOrEmpty(oauth)) {
                return aeCore.g[1090];
            }

            string path = aeCore.g[4088] + ids?.ToString() + ")";
            System.Collections.Specialized.NameValueCollection headers =
                new System.Collections.Specialized.NameValueCollection();
            headers.Add(aeCore.g[4011], aeCore.g[4041]);

            string response = await QueryApiAsync(aeCore.g[3992], path, oauth, headers,
                "application/x-www-form-urlencoded", null, false, 100, cts);
            aeCore.AeJQqg(aeCore.g[4089], 0, 0, response);

            object[,] table = jsonParser.JsonDecode(response, aeCore.g[2608]);
            if (table != null && table.GetType().IsArray && table.GetLength(0) == 2) {
                // no need for headers - go from there
                for (int c = 0; c < table.GetLength(1); c++) {
                    if (!string.IsNullOrEmpty(table[0, c]?.ToString())) {
                        string fieldName = table[0, c].ToString();
                        string urn = fieldName.Substring(0, fieldName.IndexOf(aeCore.g[58]));

                        // make sure dictionary of KeyValuePairs is initiated
                        if (!TitleList.ContainsKey(urn))
                            TitleList.Add(urn,
                                new System.Collections.Generic.Dictionary<string, string>());

                        // aeCore.g[4090] fills aeCore.g[4091] and aeCore.g[4092] fills
                        // aeCore.g[4093]; the later check overrides the earlier one.
                        string property = null;
                        if (table[0, c].ToString().EndsWith(aeCore.g[4090]))
                            property = aeCore.g[4091];
                        if (table[0, c].ToString().EndsWith(aeCore.g[4092]))
                            property = aeCore.g[4093];

                        if (property != null) {
                            // Copies the value into every campaign whose title target equals this
                            // URN.
                            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in urns) {
                                if (kvp.Value == urn) {
                                    if (CampaignDetails[kvp.Key].ContainsKey(property))
                                        CampaignDetails[kvp.Key][property] = table[1, c]?.ToString();
                                    else
                                        CampaignDetails[kvp.Key].Add(property, table[1, c]?.ToString());
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Queries the API and returns the Content.
        /// </summary>
        /// <param name="method">The request method</param>
        /// <param name="url">The URL</param>
        /// <param name="oauth">Refresh Token information including the access token</param>
        /// <returns>The content of the request as a string</returns>
        internal static async System.Threading.Tasks.Task<string> QueryApiAsync(string method, string url, string oauth,
                System.Collections.Specialized.NameValueCollection headers, string contentType, string body, bool flag,
                int timeout, System.Threading.CancellationTokenSource cts) {
            // A cancelled token gives null before any request is made.
            if (cts.IsCancellationRequested) return null;

            // Adds the API version and aeCore.g[3958] headers to the caller's collection, so each
            // call needs a fresh collection or the headers would repeat.
            headers.Add(aeCore.g[3957], ApiVersion);
            headers.Add(aeCore.g[3958], aeCore.g[3959]);

            // include the access token
            HttpRequestResult reply = await aeCore.AexQkB(method, BaseUrl + url,
                                oauth, headers, contentType, body, flag, timeout, cts);

            // Cancellation during the request returns aeCore.g[47] instead of the reply.
            if (cts.IsCancellationRequested) return aeCore.g[47];

            // Success returns the reply body as it is; a failure with an exception message returns
            // that message.
            if (reply.IsSuccessStatusCode)
                return reply.Content;

            // provide information on any problems

            if (!string.IsNullOrEmpty(reply.ExceptionMessage))
                return reply.ExceptionMessage;

            // status and details stay null when the body decodes into neither shape.
            string status = null;
            string details = null;

            JsonDecoder parser = new JsonDecoder();

            // Error bodies are first decoded at aeCore.g[46], reading the aeCore.g[2666] and
            // aeCore.g[3988] columns; when several rows have them, the last row wins.
            object[,] table = parser.JsonDecode(reply.Content, aeCore.g[46]);
            if (table != null && table.GetType().IsArray && table.GetLength(1) > 0) {
                int rows = table.GetLength(0);
                int cols = table.GetLength(1);
                for (int r = 1; r < rows; r++) {
                    for (int c = 0; c < cols; c++) {
                        if (table[0, c]?.ToString() == aeCore.g[2666])
                            status = table[r, c]?.ToString();
                        else if (table[0, c]?.ToString() == aeCore.g[3988])
                            details = table[r, c]?.ToString();
                    }
                }
            } else {
                // Otherwise the body is decoded at aeCore.g[280], and all columns whose header
                // starts with aeCore.g[3989] are joined as details, each followed by a space.
                table = parser.JsonDecode(reply.Content,
                    aeCore.g[280]);
                if (table != null && table.GetType().IsArray && table.GetLength(1) > 0) {
                    int rows = table.GetLength(0);
                    int cols = table.GetLength(1);
                    for (int r = 1; r < rows; r++) {
                        for (int c = 0; c < cols; c++) {
                            // Null headers are skipped in this second shape.
                            if (table[0, c] == null) {
                                // skip
                            } else if (table[0, c]?.ToString() == aeCore.g[2666])
                                status = table[r, c]?.ToString();
                            else if (table[0, c].ToString().StartsWith(aeCore.g[3989]))
                                details = details + table[r, c]?.ToString() + " ";
                        }
                    }
                }
            }

            // The error text starts with the aeCore.g[56] marker, followed by the status code, the
            // reason phrase and a newline. Details come next, or the status when there are no
            // details.
            string s = aeCore.g[56] + reply.StatusCode + " " + reply.ReasonPhrase + System.Environment.NewLine;
            if (!string.IsNullOrEmpty(details))
                s += details;
            else if (!string.IsNullOrEmpty(status))
                s += status;

            return s;
        }

        /// <summary>
        /// Reads the style cache file as lists, URNs first and values second, skipping index 0. It
        /// adds only entries not already in StyleList, so values fetched in this session win over
        /// the file.
        /// </summary>
        internal void LoadStyleCache() {
            string cacheFile = aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[4037]);
            System.Collections.Generic.List<System.Collections.Generic.List<string>> cached = aeCore.Aeyq2j(cacheFile);
            // Fewer than two lists leaves StyleList unchanged.
            if (cached.Count > 1) {
                System.Collections.Generic.List<string> urns = cached[0];
                System.Collections.Generic.List<string> values = cached[1];
                for (int i = 1; i < urns.Count; i++) {
                    string urn = urns[i];
                    if (!StyleList.ContainsKey(urn)) {
                        StyleList.Add(urn, values[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Turns an UPPER_SNAKE value into spaced title words: the first letter upper case, letters
        /// after an underscore upper case, and the rest lower case. SPONSORED_UPDATE becomes
        /// Sponsored Update, and null stays null.
        /// </summary>
        internal static string ToTitleWords(string text) {
            if (text == null) {
                return null;
            }

            // Text of length 0 or 1 is upper-cased as a whole.
            if (text.Length < 2) {
                return text.ToUpper();
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(char.ToUpperInvariant(text[0]));
            bool afterUnderscore = false;
            // Each underscore becomes a space and sets the flag so the next character is
            // upper-cased; two underscores in a row give two spaces.
            for (int r = 1; r < text.Length; r++) {
                char c = text[r];
                if (c == '_') {
                    sb.Append(' ');
                    afterUnderscore = true;
                } else if (afterUnderscore) {
                    afterUnderscore = false;
                    sb.Append(char.ToUpperInvariant(c));
                } else {
                    sb.Append(char.ToLowerInvariant(c));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Turns a camelCase name into an upper-case pivot name with an underscore before each
        /// capital after the first character, so campaignGroup becomes CAMPAIGN_GROUP.
        /// </summary>
        internal static string ToPivotName(string text) {
            if (text == null) {
                return null;
            }

            if (text.Length < 2) {
                return text.ToUpper();
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(char.ToUpperInvariant(text[0]));
            for (int c = 1; c < text.Length; c++) {
                char a = text[c];
                // char.IsUpper decides where a new word starts, and every other character is
                // upper-cased in place.
                if (char.IsUpper(a)) {
                    sb.Append('_');
                    sb.Append(char.ToUpperInvariant(a));
                } else {
                    sb.Append(char.ToUpperInvariant(a));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Makes display headers from field names: the first letter upper case, a space before each
        /// capital, dots turned into slashes and the letter after a dot upper-cased.
        /// campaignGroup.name becomes Campaign Group/Name.
        /// </summary>
        internal static string ToHeaderName(string text) {
            if (text == null) {
                return null;
            }

            if (text.Length < 2) {
                return text.ToUpper();
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(char.ToUpperInvariant(text[0]));
            bool afterDot = false;
            for (int r = 1; r < text.Length; r++) {
                char c = text[r];
                // Capitals keep their case and get a space before them, so adjacent capitals such
                // as ID each get one.
                if (char.IsUpper(c)) {
                    sb.Append(' ');
                    sb.Append(c);
                } else if (c == '.') {
                    // A capital right after a dot takes the capital branch first and gets a space,
                    // and the flag then carries over to the next character.
                    sb.Append('/');
                    afterDot = true;
                } else if (afterDot) {
                    afterDot = false;
                    sb.Append(char.ToUpperInvariant(c));
                } else {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reverses ToHeaderName: slashes become dots, and spaces are dropped with the next letter
        /// upper-cased. All other letters are lower-cased, so Campaign Group/Name becomes
        /// campaignGroup.name.
        /// </summary>
        internal static string HeaderToFieldName(string text) {
            if (text == null) {
                return null;
            }

            // afterSlash starts as true, so the first letter is lower-cased.
            bool afterSlash = true;
            bool afterSpace = false;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int r = 0; r < text.Length; r++) {
                char c = text[r];
                if (c == '/') {
                    sb.Append('.');
                    afterSlash = true;
                } else if (c == ' ') {
                    afterSpace = true;
                } else if (afterSlash) {
                    afterSlash = false;
                    sb.Append(char.ToLowerInvariant(c));
                } else if (afterSpace) {
                    afterSpace = false;
                    sb.Append(char.ToUpperInvariant(c));
                } else {
                    sb.Append(char.ToLowerInvariant(c));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Turns a pivot name into the prefix its field elements start with: underscores are
        /// dropped with the next letter upper-cased, other letters lower-cased, and slashes turned
        /// into dots. CAMPAIGN_GROUP becomes campaignGroup, the inverse of ToPivotName for such
        /// names.
        /// </summary>
        internal static string PivotToFieldPrefix(string text) {
            if (text == null) {
                return null;
            }

            // afterSlash starts as true, so the first letter is lower-cased and CAMPAIGN becomes
            // campaign.
            bool afterSlash = true;
            bool afterUnderscore = false;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int r = 0; r < text.Length; r++) {
                char c = text[r];
                if (c == '/') {
                    sb.Append('.');
                    afterSlash = true;
                } else if (c == '_') {
                    afterUnderscore = true;
                } else if (afterSlash) {
                    afterSlash = false;
                    sb.Append(char.ToLowerInvariant(c));
                } else if (afterUnderscore) {
                    afterUnderscore = false;
                    sb.Append(char.ToUpperInvariant(c));
                } else {
                    sb.Append(char.ToLowerInvariant(c));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Prefix for every relative path passed to QueryApiAsync, and the start of the report URL.
        /// </summary>
        internal static string BaseUrl = "https://api.linkedin.com/rest";
        /// <summary>
        /// Sent in header aeCore.g[3957] on every request, both by GetDataAsync and by
        /// QueryApiAsync.
        /// </summary>
        internal static string ApiVersion = "202402";

    } // end of Connector
} // end of namespace
