/*
 * Builds and runs a report request for one or more properties and returns the merged table through
 * result.objects(). AeYxz first resolves an account and a property list from settings read through
 * AeXJ9wj, and returns an error through aeCore.AeJ8vqk at the first setting that fails its check.
 * It then turns comma-separated metric and dimension lists, and the dimension and metric filter
 * lists, into JSON filter fragments nested with orGroup, andGroup and notExpression. For each
 * non-empty property it builds a body with Ae3vZj, runs one request through AeYgq, reads the rows
 * back from the shared AexXZ4x dictionary by request index, renames columns and appends the rows
 * to the result. Cancellation is checked between steps and ends the call early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleAnalytics
{
    internal partial class Connector
    {
        /// <summary>
        /// Returns null if already cancelled on entry, an error result for rejected settings,
        /// cancellation or an exception, and otherwise the objects of the merged table.
        /// </summary>
        public async Task<object> AeYxz(string request, CancellationTokenSource cts)
        {
            // An already cancelled token returns null here, while every later cancellation check
            // returns an error result instead.
            if (cts.IsCancellationRequested) return null;
            // Keys are column names in the form they have after the Ae8jwxb replacements further
            // down; a matching column is renamed to the paired value, and columns with no key keep
            // their name.
            Dictionary<string, string> fieldNameMap = new Dictionary<string, string>()
            {
                {aeCore.g[2900], aeCore.g[2901]}, {aeCore.g[2902], aeCore.g[2903]}, {aeCore.g[2904], aeCore.g[2905]}, {aeCore.g[2906], aeCore.g[2907]}, {aeCore.g[2908], aeCore.g[2909]},
                { aeCore.g[2176], aeCore.g[2910]}, {aeCore.g[2911], aeCore.g[2912]}, {aeCore.g[2913], aeCore.g[2914]}, {aeCore.g[2915], aeCore.g[2916]}, {aeCore.g[2917], aeCore.g[2918]}, {aeCore.g[2919], aeCore.g[2920]},
                { aeCore.g[2921], aeCore.g[2922]}, { aeCore.g[2923], aeCore.g[2924]}, { aeCore.g[2925], aeCore.g[2926]}, { aeCore.g[2927], aeCore.g[2928]}, { aeCore.g[2309], aeCore.g[2929]}, { aeCore.g[2930], aeCore.g[2931]},
                { aeCore.g[2932], aeCore.g[2933]}
            };
            ResultTable result = new ResultTable();
            string[] emptyArray = new string[0];
            string? account = null;

            // When this flag is set, an account value containing the marker text is passed through
            // Ae9qJy0q first; a null from that call becomes empty and so falls through to the
            // fallback account below.
            if (AeXJ9wj.Ae1qZK0x(aeCore.g[1347]))
            {
                account = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
                if (!string.IsNullOrEmpty(account) && account.Contains(aeCore.g[56]))
                {
                    account = (await AeXJ9wj.Ae9qJy0q(account, cts)) ?? string.Empty;
                }
            }
            else account = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);

            // An empty account, or one starting with the prefix text, is replaced by the account
            // from AeX3bzB.Aeq3jQk before the check below.
            if (string.IsNullOrEmpty(account) || account.StartsWith(aeCore.g[117])) account = AeX3bzB.Aeq3jQk();

            // A rejected account ends the call with a message that embeds the account text.
            if (!AeX3bzB.AegV0k(account))
            {
                return aeCore.AeJ8vqk(aeCore.g[2830] + account + aeCore.g[2831]);
            }

            List<string> properties = AeXJ9wj.Aeq7k3bZ(aeCore.g[2832]);
            if (properties.Count > 0)
            {
                // Only the first entry is resolved here; later entries stay as read, empty ones
                // included, and the stream loop skips the empty ones.
                if (AeXJ9wj.Ae1qZK0x(aeCore.g[2833]))
                {
                    await Ae8gz4g(account, cts);
                    string? propertyId = properties[0] ?? string.Empty;
                    if (!String.IsNullOrEmpty(propertyId) && propertyId.Contains(aeCore.g[56])) propertyId = (await AeXJ9wj.Ae9qJy0q(propertyId, cts)) ?? string.Empty;
                    // Keeps only the text after the first dot, so "a.123" becomes "123" and
                    // "a.b.c" becomes "b.c".
                    if (!string.IsNullOrEmpty(propertyId) && propertyId.Contains('.')) propertyId = propertyId.Substring(propertyId.IndexOf('.') + 1);
                    bool found = false;
                    // Compares the value with both AekK6kq and AeXxyv of each property in
                    // Aeq8w4wZ, so either form resolves to AekK6kq; the first match wins, and an
                    // unmatched value is kept unchanged.
                    foreach (AccountSummary accountSummary in Aeq8w4wZ)
                    {
                        foreach (PropertySummary property in accountSummary.Ae4j1qyk)
                        {
                            if (propertyId == property.AekK6kq || propertyId == property.AeXxyv)
                            {
                                propertyId = property.AekK6kq;
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    properties[0] = propertyId;
                }
                else
                {
                    // Walks backwards so RemoveAt does not shift entries not yet visited;
                    // ["a","","","b"] loses index 2, then index 1, leaving ["a","b"].
                    for (int vid = properties.Count - 1; vid >= 0; vid--)
                    {
                        if (String.IsNullOrEmpty(properties[vid])) properties.RemoveAt(vid);
                    }
                }
            }
            // With several properties, any non-empty string returned by Ae0qz3xY is treated as an
            // error message, after first checking for cancellation during that call.
            if (properties.Count > 1)
            {
                string err = await Ae0qz3xY(account, cts);
                if (cts.IsCancellationRequested)
                {
                    return aeCore.AeJ8vqk(aeCore.g[47]);        // Return if cancellation requested.
                }
                if (!string.IsNullOrEmpty(err))
                {
                    return aeCore.AeJ8vqk(err);
                }
            }
            else if (properties.Count == 1)
            {
                // A single property that is blank after trimming, such as "  ", is rejected; an
                // empty list is rejected in the else branch.
                if (string.IsNullOrEmpty((properties[0] ?? string.Empty).Trim()))
                {
                    return aeCore.AeJ8vqk(aeCore.g[2834]);
                }
            }
            else
            {
                return aeCore.AeJ8vqk(aeCore.g[2835]);
            }

            string metricsText = AeXJ9wj.Ae2x1kQv(aeCore.g[2433]);
            List<string> metrics = new List<string>();
            // Splits on commas and drops empty pieces, so "a,,b," gives ["a","b"]; pieces are not
            // trimmed, so a space after a comma stays in the name.
            if (!string.IsNullOrEmpty(metricsText)) metrics = metricsText.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();

            string dimensionsText = AeXJ9wj.Ae2x1kQv(aeCore.g[2837]);
            List<string> dimensions = new List<string>();
            if (!string.IsNullOrEmpty(dimensionsText)) dimensions = dimensionsText.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();

            if (cts.IsCancellationRequested)
            {
                return aeCore.AeJ8vqk(aeCore.g[47]);        // Return if cancellation requested.
            }

            // This value survives only when no dimension filters are given: a non-empty dimension
            // filter list overwrites it, while metric filters are appended to whatever it holds.
            string filterJson = AeXJ9wj.Ae2x1kQv(aeCore.g[597]);
            if (!string.IsNullOrEmpty(filterJson))
            {
                filterJson = await AeXJ9wj.Ae9qJy0q(filterJson, cts);
            }

            List<string> dimensionFilters = AeXJ9wj.Aeq7k3bZ(aeCore.g[2838]);
            List<string> metricFilters = AeXJ9wj.Aeq7k3bZ(aeCore.g[2839]);

            List<string> orderBy = AeXJ9wj.Aeq7k3bZ(aeCore.g[2840]);

            string limitText = AeXJ9wj.Ae2x1kQv(aeCore.g[2841]);
            // Any text that does not parse as an int, empty included, gives a limit of 0.
            int limit = 0; if (!Int32.TryParse(limitText, out limit)) limit = 0;

            // At least one metric is required; the check comes only after all other settings have
            // been read.
            if (metrics.Count() == 0)
            {
                return aeCore.AeJ8vqk(aeCore.g[2844]);
            }

            // Prefix markers for filter entries and the case-sensitive suffix, shared by both
            // filter builders below.
            string AND = aeCore.g[958];
            string OR = aeCore.g[2845];
            string NOT = aeCore.g[2846];
            string caseSensitiveSuffix = aeCore.g[2847];

            if (dimensionFilters.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                try
                {
                    List<string> andGroups = new List<string>();
                    List<string> singleExpressions = new List<string>();
                    string? currentExpression = null;
                    bool isAndGroup = false;
                    bool isOr = false;
                    // Each entry folds into currentExpression: an OR-prefixed entry closes it and
                    // starts a new one, while an AND-prefixed or unprefixed entry is joined to it
                    // with a separator and marks it as an and-group. Example [A, AND B, OR C]:
                    // current is A, then "A,B" as an and-group; on C, "A,B" goes to andGroups and
                    // C becomes current, and at the end C goes to singleExpressions.
                    foreach (string f in dimensionFilters)
                    {
                        isOr = false;
                        bool caseSensitive = false;
                        bool isNot = false;
                        string? f1 = f;
                        // isOr is reset per entry so only this entry's prefix decides grouping; a
                        // prefix on the first entry is stripped but has no effect, since nothing
                        // precedes it.
                        if (f1.StartsWith(OR))
                        {
                            isOr = true;
                            f1 = f1.Substring(OR.Length);
                        }
                        else if (f1.StartsWith(AND)) f1 = f1.Substring(AND.Length);
                        // An entry is field name, match type and value split by the same
                        // separator; the value is everything after the second one, so it may
                        // itself contain the separator. An entry with fewer than two separators
                        // makes Substring throw, and the catch turns that into an error result.
                        string fieldName = f1.Substring(0, f1.IndexOf(aeCore.g[1369]));
                        string f2 = f1.Substring(f1.IndexOf(aeCore.g[1369]) + 1);
                        string matchType = f2.Substring(0, f2.IndexOf(aeCore.g[1369]));
                        // The suffix is removed before the negation prefix is tested, so a match
                        // type can carry both; Replace removes every occurrence, not only the
                        // ends.
                        if (matchType.EndsWith(caseSensitiveSuffix))
                        {
                            caseSensitive = true;
                            matchType = matchType.Replace(caseSensitiveSuffix, string.Empty);
                        }
                        if (matchType.StartsWith(NOT))
                        {
                            isNot = true;
                            matchType = matchType.Replace(NOT, string.Empty);
                        }
                        string value = f2.Substring(f2.IndexOf(aeCore.g[1369]) + 1);

                        StringBuilder exp = new StringBuilder();
                        exp.Append("{\"filter\":{\"fieldName\":\"");
                        exp.Append(fieldName);
                        exp.Append("\",\"stringFilter\":{\"matchType\":\"");
                        exp.Append(matchType);
                        exp.Append("\",\"value\":\"");
                        // Backslashes are doubled before quotes are escaped; in the other order
                        // the backslash added before each quote would itself be doubled and break
                        // the JSON string.
                        exp.Append(value.Replace("\\", "\\\\").Replace("\"", "\\\""));
                        exp.Append("\",\"caseSensitive\":");
                        // bool.ToString gives "True" or "False", so lowering yields the JSON
                        // literals true and false.
                        exp.Append(caseSensitive.ToString().ToLower());
                        exp.Append(aeCore.g[1120]);
                        // A negated filter gets one extra closing text at the end and a
                        // notExpression wrapper at the front, keeping the braces balanced.
                        if (isNot)
                        {
                            exp.Append(aeCore.g[151]);
                            exp.Insert(0, "{\"notExpression\":");
                        }
                        if (string.IsNullOrEmpty(currentExpression))
                        {
                            currentExpression = exp.ToString();
                        }
                        else if (isOr)
                        {
                            if (isAndGroup) andGroups.Add(currentExpression); else singleExpressions.Add(currentExpression);
                            currentExpression = exp.ToString();
                            isAndGroup = false;
                        }
                        else
                        {
                            isAndGroup = true;
                            currentExpression = currentExpression + aeCore.g[150] + exp.ToString();
                        }

                    }
                    // add any remaining parts of the expression to the end of that list
                    if (!string.IsNullOrEmpty(currentExpression))
                    {
                        // Flushes the last expression, which the loop pushes to a list only when a
                        // later OR entry arrives.
                        if (isAndGroup) andGroups.Add(currentExpression); else singleExpressions.Add(currentExpression);
                    }

                    // Two or more groups in total become one orGroup, with all and-groups written
                    // before all single expressions, so [A, OR B, AND C] comes out as
                    // [andGroup[B,C], A]. A lone and-group or lone single expression is written
                    // without the orGroup wrapper.
                    if (andGroups.Count + singleExpressions.Count > 1)
                    {
                        sb.Append("\"dimensionFilter\":");
                        sb.Append("{\"orGroup\":{\"expressions\":[");
                        bool needsComma = false;
                        foreach (string e in andGroups)
                        {
                            if (needsComma) sb.Append(aeCore.g[150]);
                            needsComma = true;
                            sb.Append("{\"andGroup\":{\"expressions\":[");
                            sb.Append(e);
                            sb.Append(aeCore.g[2848]);
                        }
                        foreach (string e in singleExpressions)
                        {
                            if (needsComma) sb.Append(aeCore.g[150]);
                            needsComma = true;
                            sb.Append(e);
                        }
                        sb.Append(aeCore.g[2848]);
                    }
                    else if (andGroups.Count == 1) {
                        sb.Append("\"dimensionFilter\":");
                        sb.Append("{\"andGroup\":{\"expressions\":[");
                        sb.Append(andGroups[0]);
                        sb.Append(aeCore.g[2848]);
                    }
                    else if (singleExpressions.Count == 1) { 
                        sb.Append("\"dimensionFilter\":");
                        sb.Append(singleExpressions[0]); 
                    }
                }
                catch { return aeCore.AeJ8vqk(aeCore.g[2849]); }
                // Replaces filterJson outright, so the text read from settings earlier is not kept
                // when dimension filters exist.
                filterJson = sb.ToString();
            }  // end dimensionfilter

            // Mirrors the dimension builder but writes a numericFilter with an operation and a
            // doubleValue, with no case-sensitive suffix handling.
            if (metricFilters.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                try
                {
                    List<string> andGroups = new List<string>();
                    List<string> singleExpressions = new List<string>();
                    string? currentExpression = null;
                    bool isAndGroup = false;
                    bool isOr = false;
                    foreach (string f in metricFilters)
                    {
                        isOr = false;
                        bool isNot = false;
                        string? f1 = f;
                        if (f1.StartsWith(OR))
                        {
                            isOr = true;
                            f1 = f1.Substring(OR.Length);
                        }
                        else if (f1.StartsWith(AND)) f1 = f1.Substring(AND.Length);
                        string fieldName = f1.Substring(0, f1.IndexOf(aeCore.g[1369]));
                        string f2 = f1.Substring(f1.IndexOf(aeCore.g[1369]) + 1);
                        string matchType = f2.Substring(0, f2.IndexOf(aeCore.g[1369]));
                        if (matchType.StartsWith(NOT))
                        {
                            isNot = true;
                            matchType = matchType.Replace(NOT, string.Empty);
                        }
                        string value = f2.Substring(f2.IndexOf(aeCore.g[1369]) + 1);

                        StringBuilder exp = new StringBuilder();
                        exp.Append("{\"filter\":{\"fieldName\":\"");
                        exp.Append(fieldName);
                        exp.Append("\",\"numericFilter\":{\"operation\":\"");
                        exp.Append(matchType);
                        exp.Append("\",\"value\":{\"doubleValue\":");
                        // The value goes into the JSON unquoted and unescaped, so it has to be a
                        // valid JSON number such as 10 or 2.5 for the body to parse.
                        exp.Append(value);
                        exp.Append(aeCore.g[151]);
                        exp.Append(aeCore.g[1120]);
                        if (isNot)
                        {
                            exp.Append(aeCore.g[151]);
                            exp.Insert(0, "{\"notExpression\":");
                        }
                        if (string.IsNullOrEmpty(currentExpression))
                        {
                            currentExpression = exp.ToString();
                        }
                        else if (isOr == true)
                        {
                            if (isAndGroup) andGroups.Add(currentExpression); else singleExpressions.Add(currentExpression);
                            currentExpression = exp.ToString();
                            isAndGroup = false;
                        }
                        else
                        {
                            isAndGroup = true;
                            currentExpression = currentExpression + aeCore.g[150] + exp.ToString();
                        }

                    }
                    // add any remaining parts of the expression to the end of that list
                    if (!string.IsNullOrEmpty(currentExpression))
                    {
                        if (isAndGroup) andGroups.Add(currentExpression); else singleExpressions.Add(currentExpression);
                    }

                    if (andGroups.Count + singleExpressions.Count > 1)
                    {
                        sb.Append("\"metricFilter\":");
                        sb.Append("{\"orGroup\":{\"expressions\":[");
                        bool needsComma = false;
                        foreach (string e in andGroups)
                        {
                            if (needsComma) sb.Append(aeCore.g[150]);
                            needsComma = true;
                            sb.Append("{\"andGroup\":{\"expressions\":[");
                            sb.Append(e);
                            sb.Append(aeCore.g[2848]);
                        }
                        foreach (string e in singleExpressions)
                        {
                            if (needsComma) sb.Append(aeCore.g[150]);
                            needsComma = true;
                            sb.Append(e);
                        }
                        sb.Append(aeCore.g[2848]);
                    }
                    else if (andGroups.Count == 1) {
                        sb.Append("\"metricFilter\":");
                        sb.Append("{\"andGroup\":{\"expressions\":[");
                        sb.Append(andGroups[0]);
                        sb.Append(aeCore.g[2848]);
                    }
                    else if (singleExpressions.Count == 1) {
                        sb.Append("\"metricFilter\":");
                        sb.Append(singleExpressions[0]);
                    }
                }
                catch
                {
                    return aeCore.AeJ8vqk(aeCore.g[2850]);
                }
                // Joined to any existing filter text with the separator so both fragments sit side
                // by side; with no prior text the metric fragment stands alone.
                if (String.IsNullOrEmpty(filterJson)) filterJson = sb.ToString(); else filterJson = filterJson + aeCore.g[150] + sb.ToString();
            }

            string method = "POST";
            var requestIds = new List<int>();

            try
            {
                // streamCount counts every entry, empty ones included, while streamIndex advances
                // only for non-empty ones; with ["", "a"] the progress message for "a" shows
                // position 1 of 2.
                int streamCount = properties.Count();
                int streamIndex = 1;
                foreach (string streamId in properties)
                {
                    if (string.IsNullOrEmpty(streamId))
                    {
                        // ignore this stream
                    }
                    else
                    {
                        aeCore.AekvXk.AejkKZ(aeCore.g[2167] + streamIndex.ToString() + aeCore.g[2168] + streamCount.ToString());
                        if (cts.IsCancellationRequested)
                        {
                            return aeCore.AeJ8vqk(aeCore.g[47]);        // Return if cancellation requested.
                        }
                        streamIndex++;


                        // The display name starts as a default and takes the AeXxyv of the
                        // property whose AekK6kq equals this id; any exception in the lookup is
                        // swallowed and leaves the default.
                        string streamName = aeCore.g[280];
                        try
                        {
                            bool found = false;
                            foreach (AccountSummary accountSummary in Aeq8w4wZ)
                            {
                                foreach (PropertySummary property in accountSummary.Ae4j1qyk)
                                {
                                    if (streamId == property.AekK6kq)
                                    {
                                        streamName = property.AeXxyv;
                                        found = true;
                                        break;
                                    }
                                }
                                if (found)
                                {
                                    break;
                                }
                            }
                        }
                        catch { }

                        ResultTable streamTable = new ResultTable();

                        List<Task> tasks = new List<Task>();
                        int requestCount = 0;

                        // AexXZ4x is instance state read back by request index once the tasks
                        // finish; indices restart at 0 for each property, so clearing it here
                        // keeps an earlier property's entries from being read as this one's.
                        AexXZ4x.Clear();

                        // At most four requests run at once, and each task releases its slot in
                        // finally so a failed request does not hold it. One request is queued per
                        // property, so requestCount ends at 1.
                        SemaphoreSlim semaphore = new SemaphoreSlim(4);

                        {
                            StringBuilder body = new StringBuilder();
                            StringBuilder queryString = new StringBuilder();

                            Ae3vZj(streamId, dimensions, metrics, null, limit, filterJson, orderBy, ref body, ref queryString);

                            // Copied into a local before requestCount is incremented, so the
                            // lambda passes this request's index, 0 here, and not a later value.
                            int requestIndex = requestCount;

                            await semaphore.WaitAsync();
                            tasks.Add(Task.Run(async () =>
                            {
                                try
                                {
                                    await AeYgq(account, method, streamId, body, queryString, requestIndex, true, false, null, limit, cts);
                                }
                                finally { semaphore.Release(); }
                            }));
                        }

                        requestCount++;


                        await Task.WhenAll(tasks);
                        if (cts.IsCancellationRequested)
                        {
                            return aeCore.AeJ8vqk(aeCore.g[47]);        // Return if cancellation requested.
                        }

                        // Appends results in request-index order; an index with no entry is
                        // skipped and adds no rows.
                        for (int index = 0; index < requestCount; index++) { if(AexXZ4x.ContainsKey(index)) streamTable.AeQ8yK1q(AexXZ4x[index]); }

                        Dictionary<int, string> columnNames = streamTable.Aejk8zw;
                        for (int c = 0; c < columnNames.Count(); c++)
                        {
                            if (columnNames.ContainsKey(c))
                            {
                                if (!string.IsNullOrEmpty(columnNames[c]))
                                {
                                    string columnName = columnNames[c];
                                    // Each Ae8jwxb value found in the name is replaced by its key
                                    // before the fieldNameMap lookup, so fieldNameMap keys are
                                    // written in that replaced form; renames are written back
                                    // through the dictionary Aejk8zw returns.
                                    foreach (string key in Ae8jwxb.Keys) columnName = columnName.Replace(Ae8jwxb[key], key);
                                    if (fieldNameMap.ContainsKey(columnName)) columnNames[c] = fieldNameMap[columnName];
                                }
                            }
                        }

                        // Only with several properties are id and name columns added, at positions
                        // 0 and 1 with one copy per Ae2xw3gb count, so merged rows from different
                        // properties can be told apart; a single property yields the bare report
                        // columns.
                        if (properties.Count > 1)
                        {
                            List<string> streamIds = new List<string>();
                            List<string> streamNames = new List<string>();

                            for (int rc = streamTable.Ae2xw3gb, r = 0; r < rc; r++) { streamIds.Add(streamId); streamNames.Add(streamName); }
                            streamTable.Aex6qvy(0, streamIds, aeCore.g[2896]);
                            streamTable.Aex6qvy(1, streamNames, aeCore.g[2897]);
                        }

                        // While result.Ae2xw3gb is 0 the result is replaced wholesale by this
                        // table, so an empty table from an earlier property is dropped; later
                        // tables are appended with AeQ8yK1q.
                        if (result.Ae2xw3gb == 0) result = streamTable; else result.AeQ8yK1q(streamTable);
                    }
                }
            }
            catch (Exception e)
            {
                // The full exception text, stack trace included, goes to aeCore.Aeqk8y3q, while
                // the returned error carries only e.Message.
                aeCore.Aeqk8y3q(aeCore.g[2934], e.ToString());
                return aeCore.AeJ8vqk(aeCore.g[2899] + e.Message);
            }
            GC.WaitForPendingFinalizers();
            GC.Collect();
            // Reached only after every property is processed; a cancellation or failure above
            // returns an error instead and discards the rows gathered so far.
            return result.objects();

        }
    }
}
