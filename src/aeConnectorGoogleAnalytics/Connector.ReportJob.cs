/*
 * Builds and runs an analytics report request for one or more properties and returns the merged
 * rows through result.objects(), or an error object from aeCore.AeJ8vqk. Settings are read from
 * AeXJ9wj in a fixed order: account, property IDs, metrics and dimensions (renamed through the
 * AeXZ7jY aliases), dimension and metric filter rules turned into JSON, then a date range from
 * explicit dates or a preset, plus an optional second range for comparison or splitting. For each
 * property the range can be cut into month, week or day chunks. Each chunk is fetched through
 * AeYgq with at most four calls in flight, and results are read back from the shared AexXZ4x list
 * by chunk index. When a second range exists, both datasets are joined side by side with AeX1zyg
 * and difference and percent-change columns may be added. Headers are then renamed, and every
 * property's table is appended into one result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Text.Json;
using System.Threading;

using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleAnalytics
{
    partial class Connector
    {
        /// <summary>
        /// Runs the whole report job and returns either the object list from result.objects() or
        /// the value of aeCore.AeJ8vqk with an error text. It returns at the first failing check,
        /// so later settings are never read once an earlier one fails. Cancellation through cts is
        /// checked at several points: before any work, after the access check, before each
        /// property, and after each property's fetches. Any exception thrown inside the
        /// per-property loop is turned into an error result rather than leaving the method.
        /// </summary>
        public async Task<object> Ae3w7x6z(string Aek5v7wy, CancellationTokenSource cts)
        {
            // Cancellation before any work yields null. Cancellation later in the method yields
            // AeJ8vqk(aeCore.g[47]) instead, so callers see two different shapes for the same
            // event.
            if (cts.IsCancellationRequested) return null;

            // Accumulates the report of every property. While it still has no rows, the next
            // report replaces it outright; after that, each report is appended with AeQ8yK1q.
            ResultTable result = new ResultTable();
            string[] emptyList = new string[] { };

            //START FILE URL SUPPORT
            string account = null;
            // When the Ae1qZK0x flag is set, an account value containing aeCore.g[56] is passed to
            // Ae9qJy0q and replaced by its result. A null result becomes an empty string so the
            // fallback below picks a default account. Without the flag the raw value is used
            // unresolved.
            if (AeXJ9wj.Ae1qZK0x(aeCore.g[1347]))
            {
                account = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
                if (!string.IsNullOrEmpty(account) && account.Contains(aeCore.g[56]))
                {
                    string resolved = await AeXJ9wj.Ae9qJy0q(account, cts);
                    account = (resolved != null) ? resolved : string.Empty;
                }
            }
            else account = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);

            // An empty account, or one starting with aeCore.g[117], is replaced by
            // AeX3bzB.Aeq3jQk(). That means the AegV0k check below always sees a substituted value
            // in those cases.
            if (string.IsNullOrEmpty(account) || account.StartsWith(aeCore.g[117])) account = AeX3bzB.Aeq3jQk();

            // The account text is embedded in the error message so the caller can see which value
            // AegV0k rejected.
            if (!AeX3bzB.AegV0k(account))
            {
                return aeCore.AeJ8vqk(aeCore.g[2830] + aeCore.Ae3kQKK + account + aeCore.g[2831]);
            }
            //END FILE URL SUPPORT

            List<string> propertyIds = AeXJ9wj.Aeq7k3bZ(aeCore.g[2832]);
            // There are two modes for the property list. With the Ae1qZK0x(aeCore.g[2833]) flag,
            // only the first entry is resolved and looked up. Without it, blank entries are
            // dropped and the rest are used as given.
            if (propertyIds.Count > 0)
            {
                if (AeXJ9wj.Ae1qZK0x(aeCore.g[2833]))
                {
                    // Ae8gz4g is awaited before the loops below read Aeq8w4wZ, so the lookup
                    // depends on this call finishing first.
                    await Ae8gz4g(account, cts);

                    // Only the first entry is rewritten in this mode. Any further entries stay
                    // exactly as read, including blank ones, which the download loop later skips.
                    string propertyId = (propertyIds[0] != null) ? propertyIds[0] : string.Empty;

                    // A value containing aeCore.g[56] is passed through Ae9qJy0q. A null result is
                    // turned into an empty string, which makes the single-property check below
                    // fail with an error.
                    if (!string.IsNullOrEmpty(propertyId) && propertyId.Contains(aeCore.g[56])) propertyId = await AeXJ9wj.Ae9qJy0q(propertyId, cts) ?? string.Empty;
                    // Everything up to and including the first dot is cut off. For example,
                    // "a.123" becomes "123" and "x.y.z" becomes "y.z".
                    if (!string.IsNullOrEmpty(propertyId) && propertyId.Contains('.')) propertyId = propertyId.Substring(propertyId.IndexOf('.') + 1);

                    bool found = false;
                    foreach (AccountSummary accountSummary in Aeq8w4wZ)
                    {
                        foreach (PropertySummary property in accountSummary.Ae4j1qyk)
                        {
                            // The entry may match either a property's AekK6kq or its AeXxyv. In
                            // both cases it is replaced by AekK6kq, so a match on AeXxyv becomes
                            // the matching AekK6kq. If nothing matches, the value is kept as it
                            // was after trimming.
                            if (propertyId == property.AekK6kq || propertyId == property.AeXxyv)
                            {
                                propertyId = property.AekK6kq;
                                found = true;
                                break;
                            }
                        }
                        // Breaks the outer loop as well, so the first matching property across all
                        // account summaries wins.
                        if (found)
                        {
                            break;
                        }
                    }
                    // Writes the resolved value back, so every later use of propertyIds[0],
                    // including the access check and the download loop, sees the resolved form.
                    propertyIds[0] = propertyId;
                }
                else
                {
                    // Walks backwards so that RemoveAt does not shift entries that have not been
                    // visited yet. A forward loop would skip the entry that follows each removed
                    // one.
                    for (int vid = propertyIds.Count - 1; vid >= 0; vid--)
                    {
                        if (string.IsNullOrEmpty(propertyIds[vid])) propertyIds.RemoveAt(vid);
                    }
                }
            }

            // With more than one property, Ae0qz3xY is awaited and any non-empty string it returns
            // is reported as the error. Cancellation is tested first, so a cancelled run reports
            // aeCore.g[47] even if an error text also came back.
            if (propertyIds.Count > 1)
            {
                string err = await Ae0qz3xY(account, cts);
                if (cts.IsCancellationRequested)
                {
                    return aeCore.AeJ8vqk(aeCore.g[47]);
                }
                else if (!string.IsNullOrEmpty(err))
                {
                    return aeCore.AeJ8vqk(err);
                }
            }
            else if (propertyIds.Count == 1)
            {
                // A single entry that is null, empty or only whitespace is rejected here.
                // Whitespace-only entries pass the blank-entry cleanup above, since IsNullOrEmpty
                // does not trim.
                if (string.IsNullOrEmpty((propertyIds[0] ?? string.Empty).Trim()))
                {
                    return aeCore.AeJ8vqk(aeCore.g[2834]);
                }
            }
            else
            {
                // Zero properties after cleanup is an error. This also covers a list whose entries
                // were all removed as blank.
                return aeCore.AeJ8vqk(aeCore.g[2835]);
            }

            // An empty value means one date range per request. Otherwise it selects the chunking
            // branch in the download section, and it must be one of the four keys of intervalMap
            // there.
            string dateInterval = AeXJ9wj.Ae2x1kQv(aeCore.g[2836]);

            string metricsText = AeXJ9wj.Ae2x1kQv(aeCore.g[2433]);
            List<string> metrics = new List<string>();
            // Splits on commas and drops empty pieces, but does not trim them. "a,,b" gives two
            // entries, while "a, b" keeps " b" with its space, which will then not match any
            // alias.
            if (!string.IsNullOrEmpty(metricsText)) metrics = metricsText.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();

            string dimensionsText = AeXJ9wj.Ae2x1kQv(aeCore.g[2837]);
            List<string> dimensions = new List<string>();
            if (!string.IsNullOrEmpty(dimensionsText)) dimensions = dimensionsText.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();

            //GOOGLE ACCESS CHECK
            await AeQW1zK(account, propertyIds[0], cts);
            // The access check uses the account and the first property only. A cancelled token
            // after it stops the job before any filter or date work.
            if (cts.IsCancellationRequested)
            {
                return aeCore.AeJ8vqk(aeCore.g[47]);
            }

            //START FORMAT INTERNAL COLUMN NAMES
            Dictionary<string, string> aliasMap = new Dictionary<string, string>();
            // Maps every comma-separated alias in a field's Ae8q5gKK to that field's AeKv7bZ name.
            // Dictionary.Add throws if two fields list the same alias. This runs before the try
            // block, so such an exception leaves the method instead of becoming an error result.
            foreach (string key in AeXZ7jY.Keys)
            {
                FieldMetadata field = AeXZ7jY[key];
                if (!string.IsNullOrEmpty(field.Ae8q5gKK))
                {
                    string[] aliases = field.Ae8q5gKK.Split(',', StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in aliases)
                    {
                        aliasMap.Add(s, field.AeKv7bZ);
                    }
                }
            }
            // Each metric and dimension is replaced only on an exact, case-sensitive alias match.
            // Names without an alias pass through unchanged.
            for (int i = 0; i < metrics.Count(); i++)
            {
                if (aliasMap.ContainsKey(metrics[i]))
                {
                    metrics[i] = aliasMap[metrics[i]];
                }
            }
            for (int i = 0; i < dimensions.Count(); i++)
            {
                if (aliasMap.ContainsKey(dimensions[i]))
                {
                    dimensions[i] = aliasMap[dimensions[i]];
                }
            }
            //END FORMAT INTERNAL COLUMN NAMES

            //START JSON EXPRESSIONS
            string filterJson = AeXJ9wj.Ae2x1kQv(aeCore.g[597]);
            // A stored filter is resolved through Ae9qJy0q when present. If any dimension filter
            // rules exist, the dimension block below overwrites this value entirely; metric
            // filters are appended to it instead.
            if (!string.IsNullOrEmpty(filterJson))
            {
                filterJson = await AeXJ9wj.Ae9qJy0q(filterJson, cts);
            }

            // Each rule is a string of the form field, separator, type, separator, value, where
            // the separator is aeCore.g[1369]. It may start with the OR or AND prefix read below.
            List<string> dimensionFilters = AeXJ9wj.Aeq7k3bZ(aeCore.g[2838]);
            List<string> metricFilters = AeXJ9wj.Aeq7k3bZ(aeCore.g[2839]);
            List<string> extraOptions = AeXJ9wj.Aeq7k3bZ(aeCore.g[2840]);

            string rowLimitText = AeXJ9wj.Ae2x1kQv(aeCore.g[2841]);
            int rowLimit = 0;
            // An unparsable or missing limit gives 0. That 0 is passed on as-is to AeQk6zk and
            // AeYgq.
            if (!int.TryParse(rowLimitText, out rowLimit)) rowLimit = 0;

            // Both flags are passed unchanged to every AeYgq call, in the order fetchFlag1 then
            // fetchFlag2.
            bool fetchFlag2 = AeXJ9wj.Ae1qZK0x(aeCore.g[2842]);
            bool fetchFlag1 = AeXJ9wj.Ae1qZK0x(aeCore.g[2843]);

            string datePreset = AeXJ9wj.Ae2x1kQv(aeCore.g[1363]);
            if (!string.IsNullOrEmpty(datePreset))
            {
                // Upper-cases the preset and turns spaces into underscores before the comparisons
                // below. For example, "ab cd" becomes "AB_CD".
                datePreset = datePreset.ToUpper().Replace(' ', '_');
            }
            // previousYear moves preset ranges back one year and is also passed to Aejb8jY for
            // explicit dates. splitDates takes effect only when none of the three compare options
            // is set.
            bool splitDates = AeXJ9wj.Ae1qZK0x(aeCore.g[2447]);
            bool previousYear = AeXJ9wj.Ae1qZK0x(aeCore.g[2448]);

            // Metrics are required. The check comes after all settings are read, so a missing
            // metric is reported even when dates or filters are also wrong.
            if (metrics.Count() == 0)
            {
                return aeCore.AeJ8vqk(aeCore.g[2844]);
            }

            // Prefixes and suffix used when parsing filter rules. OR or AND may lead a rule, NOT
            // may lead its type, and caseSuffix may end a string match type.
            string AND = aeCore.g[958];
            string OR = aeCore.g[2845];
            string NOT = aeCore.g[2846];
            string caseSuffix = aeCore.g[2847];

            //Submit filter expressions
            if (dimensionFilters.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // Any parsing error in a rule, such as a missing separator making IndexOf return
                // -1 and Substring throw, is turned into the error aeCore.g[2849].
                try // Protect against input errors
                {
                    List<string> andGroups = new List<string>();
                    List<string> singleExpressions = new List<string>();

                    string current = null;
                    bool isAndGroup = false;
                    bool startsOr = false;

                    foreach (string f in dimensionFilters)
                    {
                        // Every rule without an OR prefix joins the currently open group. The AND
                        // prefix is optional and is only stripped.
                        startsOr = false; // Open expression, do not break
                        bool caseSensitive = false;
                        bool negate = false;
                        string f1 = f;

                        if (f1.StartsWith(OR))
                        {
                            startsOr = true;
                            f1 = f1.Substring(OR.Length);
                        }
                        else if (f1.StartsWith(AND))
                        {
                            f1 = f1.Substring(AND.Length);
                        }

                        // The field name runs up to the first separator and the match type up to
                        // the second. The value is everything after the second separator, so a
                        // separator inside the value is kept.
                        string fieldName = f1.Substring(0, f1.IndexOf(aeCore.g[1369]));
                        string f2 = f1.Substring(f1.IndexOf(aeCore.g[1369]) + 1);
                        string matchType = f2.Substring(0, f2.IndexOf(aeCore.g[1369]));
                        // The case suffix is checked before the NOT prefix, so a type carrying
                        // both is still understood. Replace removes every occurrence of the
                        // suffix, not only the trailing one.
                        if (matchType.EndsWith(caseSuffix))
                        {
                            caseSensitive = true;
                            matchType = matchType.Replace(caseSuffix, string.Empty);
                        }
                        if (matchType.StartsWith(NOT))
                        {
                            negate = true;
                            matchType = matchType.Replace(NOT, string.Empty);
                        }
                        string value = f2.Substring(f2.IndexOf(aeCore.g[1369]) + 1);

                        StringBuilder exp = new StringBuilder();
                        // The value is escaped as JSON string text.
                        exp.Append("{\"filter\":{\"fieldName\":\"");
                        exp.Append(fieldName);
                        exp.Append("\",\"stringFilter\":{\"matchType\":\"");
                        exp.Append(matchType);
                        exp.Append("\",\"value\":\"");
                        // The value is escaped with JsonEncodedText, so quotes or backslashes in
                        // it do not break the JSON.
                        exp.Append(JsonEncodedText.Encode(value).ToString());
                        exp.Append("\",\"caseSensitive\":");
                        exp.Append(caseSensitive.ToString().ToLower());
                        exp.Append(aeCore.g[1120]);
                        // A negated filter gets aeCore.g[151] appended and the notExpression
                        // opener inserted at position 0, so the whole filter object becomes the
                        // content of a notExpression wrapper.
                        if (negate)
                        {
                            exp.Append(aeCore.g[151]);
                            exp.Insert(0, "{\"notExpression\":");
                        }

                        // Groups rules in a small state machine. The first rule opens a group even
                        // if it has an OR prefix. A following rule without OR joins the open group
                        // and marks it as an AND group. An OR rule closes the open group and
                        // starts a new one. For example, A, B, OR C, D, OR E gives the AND groups
                        // [A,B] and [C,D] and the single expression E.
                        if (string.IsNullOrEmpty(current))
                        {
                            current = exp.ToString();
                        }
                        else if (startsOr)
                        {
                            if (isAndGroup) andGroups.Add(current);
                            else singleExpressions.Add(current);
                            current = exp.ToString();
                            isAndGroup = false;
                        }
                        else
                        {
                            isAndGroup = true;
                            // Expressions in one group are joined with aeCore.g[150] and later
                            // wrapped in a single andGroup expressions array.
                            current = current + aeCore.g[150] + exp.ToString();
                        }
                    }
                    // The last open group is never closed by an OR rule, so it is stored here
                    // after the loop.
                    if (!string.IsNullOrEmpty(current))
                    {
                        if (isAndGroup) andGroups.Add(current);
                        else singleExpressions.Add(current);
                    }

                    // Several groups are wrapped in an orGroup. AND groups are written before
                    // single expressions, so A, OR B, C gives orGroup [andGroup [B,C], A] and the
                    // order of the rules is not kept.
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
                    else if (andGroups.Count == 1)
                    {
                        sb.Append("\"dimensionFilter\":");
                        sb.Append("{\"andGroup\":{\"expressions\":[");
                        sb.Append(andGroups[0]);
                        sb.Append(aeCore.g[2848]);
                    }
                    else if (singleExpressions.Count == 1)
                    {
                        sb.Append("\"dimensionFilter\":");
                        sb.Append(singleExpressions[0]);
                    }
                }
                catch
                {
                    return aeCore.AeJ8vqk(aeCore.g[2849]);
                }
                // Replaces any filter read or resolved above, so dimension rules and a stored
                // filter are never combined.
                filterJson = sb.ToString();
            }

            //Submit metric expressions
            if (metricFilters.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // Any parsing error in a metric rule becomes the error aeCore.g[2850].
                try // Protect against input errors
                {
                    List<string> andGroups = new List<string>();
                    List<string> singleExpressions = new List<string>();

                    string current = null;
                    bool isAndGroup = false;
                    bool startsOr = false;

                    foreach (string f in metricFilters)
                    {
                        // Metric rules follow the same grouping scheme as dimension rules, but
                        // have no case suffix, and their type is a numeric operation rather than a
                        // match type.
                        startsOr = false; // Open expression, do not break
                        bool negate = false;
                        string f1 = f;

                        if (f1.StartsWith(OR))
                        {
                            startsOr = true;
                            f1 = f1.Substring(OR.Length);
                        }
                        else if (f1.StartsWith(AND))
                        {
                            f1 = f1.Substring(AND.Length);
                        }

                        string fieldName = f1.Substring(0, f1.IndexOf(aeCore.g[1369]));
                        string f2 = f1.Substring(f1.IndexOf(aeCore.g[1369]) + 1);
                        string operation = f2.Substring(0, f2.IndexOf(aeCore.g[1369]));
                        if (operation.StartsWith(NOT))
                        {
                            negate = true;
                            operation = operation.Replace(NOT, string.Empty);
                        }
                        string value = f2.Substring(f2.IndexOf(aeCore.g[1369]) + 1);

                        StringBuilder exp = new StringBuilder();
                        exp.Append("{\"filter\":{\"fieldName\":\"");
                        exp.Append(fieldName);
                        exp.Append("\",\"numericFilter\":{\"operation\":\"");
                        exp.Append(operation);
                        exp.Append("\",\"value\":{\"doubleValue\":");
                        // The value is written into doubleValue as the text appears, neither
                        // quoted nor parsed. For example, the value 10.5 produces
                        // "doubleValue":10.5.
                        exp.Append(value);
                        exp.Append(aeCore.g[151]);
                        exp.Append(aeCore.g[1120]);
                        if (negate)
                        {
                            exp.Append(aeCore.g[151]);
                            exp.Insert(0, "{\"notExpression\":");
                        }

                        if (string.IsNullOrEmpty(current))
                        {
                            current = exp.ToString();
                        }
                        else if (startsOr)
                        {
                            if (isAndGroup) andGroups.Add(current);
                            else singleExpressions.Add(current);
                            current = exp.ToString();
                            isAndGroup = false;
                        }
                        else
                        {
                            isAndGroup = true;
                            current = current + aeCore.g[150] + exp.ToString();
                        }
                    }
                    if (!string.IsNullOrEmpty(current))
                    {
                        if (isAndGroup) andGroups.Add(current);
                        else singleExpressions.Add(current);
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
                    else if (andGroups.Count == 1)
                    {
                        sb.Append("\"metricFilter\":");
                        sb.Append("{\"andGroup\":{\"expressions\":[");
                        sb.Append(andGroups[0]);
                        sb.Append(aeCore.g[2848]);
                    }
                    else if (singleExpressions.Count == 1)
                    {
                        sb.Append("\"metricFilter\":");
                        sb.Append(singleExpressions[0]);
                    }
                }
                catch
                {
                    return aeCore.AeJ8vqk(aeCore.g[2850]);
                }
                // Metric filter JSON is appended after the dimension filter or stored filter,
                // separated by aeCore.g[150]. With no earlier filter it stands alone.
                if (string.IsNullOrEmpty(filterJson)) filterJson = sb.ToString();
                else filterJson = filterJson + aeCore.g[150] + sb.ToString();
            }
            //END JSON EXPRESSIONS

            DateTime startDate = DateTime.Today;
            // Both dates default to today. Without a preset they are overwritten by the parsed
            // explicit dates; with a preset they are recomputed from a base day.
            DateTime endDate = DateTime.Today;
            if (string.IsNullOrEmpty(datePreset))
            {
                // Both date texts are read from AeXJ9wj.Ae6jbjG in yyyy-MM-dd form. A text
                // containing aeCore.g[56] is passed through Ae9qJy0q with the same format.
                string fromText = AeX1qK0z(AeXJ9wj.Ae6jbjG, "yyyy-MM-dd");
                if (fromText.Contains(aeCore.g[56]))
                {
                    fromText = await AeXJ9wj.Ae9qJy0q(fromText, "yyyy-MM-dd", cts);
                }
                string toText = Ae2x0yX8z(AeXJ9wj.Ae6jbjG, "yyyy-MM-dd");
                if (toText.Contains(aeCore.g[56]))
                {
                    toText = await AeXJ9wj.Ae9qJy0q(toText, "yyyy-MM-dd", cts);
                }

                string dateOption = AeXJ9wj.Ae2x1kQv(aeCore.g[650]);
                string fromSetting = AeXJ9wj.Ae2x1kQv(aeCore.g[801]);
                // Aejb8jY may rewrite both texts in place, using previousYear, the option from
                // aeCore.g[650] and the from setting. Parsing is done only after that.
                Aejb8jY(ref fromText, ref toText, previousYear, dateOption, fromSetting);

                bool fromOk = DateTime.TryParseExact(fromText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out startDate);
                bool toOk = DateTime.TryParseExact(toText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out endDate);
                // When both dates fail, the message depends on why: one text is empty,
                // aeCore.g[56] is still present after resolving, or both are simply badly formed.
                // Each message carries both texts.
                if (!fromOk && !toOk)
                {
                    if (string.IsNullOrEmpty(fromText) || string.IsNullOrEmpty(toText))
                    {
                        return aeCore.AeJ8vqk(aeCore.g[2851] + fromText + aeCore.g[419] + toText);
                    }
                    else if (fromText.Contains(aeCore.g[56]) || toText.Contains(aeCore.g[56]))
                    {
                        return aeCore.AeJ8vqk(aeCore.g[2852] + fromText + aeCore.g[419] + toText);
                    }
                    else
                    {
                        return aeCore.AeJ8vqk(aeCore.g[2853] + fromText + aeCore.g[419] + toText);
                    }
                }
                // With only one failing date, the message names just that text.
                if (!fromOk)
                {
                    return aeCore.AeJ8vqk(aeCore.g[2854] + fromText);
                }
                if (!toOk)
                {
                    return aeCore.AeJ8vqk(aeCore.g[2855] + toText);
                }
            }
            else
            {
                // Presets count from today, or from the same day a year earlier when previousYear
                // is set. A preset that matches none of the branches below leaves a single-day
                // range on that base day.
                if (previousYear)
                {
                    startDate = DateTime.Today.AddYears(-1);
                    endDate = DateTime.Today.AddYears(-1);
                }
                else
                {
                    startDate = DateTime.Today;
                    endDate = DateTime.Today;
                }

                // With today as day T, this preset gives the single day T-1.
                if (datePreset == aeCore.g[2856])
                {
                    startDate = endDate.AddDays(-1);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePreset == aeCore.g[2857])
                {
                    // Start is T-7 and end is T-1, seven whole days ending yesterday.
                    startDate = endDate.AddDays(-7);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePreset == aeCore.g[2858])
                {
                    // DayOfWeek counts Sunday as 0, so subtracting 1 and wrapping negatives gives
                    // days since Monday. On a Wednesday the offset is 2 and the start is Monday;
                    // on a Sunday it is 6. The weekday comes from DateTime.Now, not from endDate,
                    // even when previousYear has moved endDate back.
                    int daysSinceWeekStart = ((int)DateTime.Now.DayOfWeek - 1);
                    if (daysSinceWeekStart < 0) daysSinceWeekStart += 7; // Monday based
                    startDate = endDate.AddDays(-daysSinceWeekStart); // Week-to-date, week begins on Monday
                }
                else if (datePreset == aeCore.g[2859])
                {
                    // The Sunday-based offset is DayOfWeek itself: 0 on Sunday and 3 on a
                    // Wednesday.
                    int daysSinceWeekStart = ((int)DateTime.Now.DayOfWeek);
                    if (daysSinceWeekStart < 0) daysSinceWeekStart += 7; // Sunday based
                    startDate = endDate.AddDays(-daysSinceWeekStart); // Week-to-date, week begins on Sunday
                }
                else if (datePreset == aeCore.g[2860])
                {
                    int daysSinceWeekStart = ((int)DateTime.Now.DayOfWeek - 1);
                    if (daysSinceWeekStart < 0) daysSinceWeekStart += 7; // Monday based
                    // Goes back to this week's Monday and then seven more days, and ends six days
                    // later. On a Wednesday, start is T-9 (the previous Monday) and end is T-3
                    // (the previous Sunday).
                    startDate = endDate.AddDays(-daysSinceWeekStart - 7);
                    endDate = startDate.AddDays(6); // Last week, week begins on Monday, last 7-day week
                }
                else if (datePreset == aeCore.g[2861])
                {
                    int daysSinceWeekStart = ((int)DateTime.Now.DayOfWeek);
                    if (daysSinceWeekStart < 0) daysSinceWeekStart += 7; // Sunday based
                    // Same as the Monday case with the Sunday-based offset. On a Wednesday, start
                    // is T-10 (the previous Sunday) and end is T-4 (the previous Saturday).
                    startDate = endDate.AddDays(-daysSinceWeekStart - 7);
                    endDate = startDate.AddDays(6); // Last week, week begins on Sunday, last 7-day week
                }
                else if (datePreset == aeCore.g[2862])
                {
                    // From T-28 to T-1 inclusive is exactly 28 days. The 30- and 90-day presets
                    // below follow the same pattern.
                    startDate = endDate.AddDays(-28); // Last 28 Days, up to and including yesterday
                    endDate = endDate.AddDays(-1); // Yesterday
                }
                else if (datePreset == aeCore.g[2863])
                {
                    startDate = endDate.AddDays(-30); // Last 30 Days, up to and including yesterday
                    endDate = endDate.AddDays(-1); // Yesterday
                }
                else if (datePreset == aeCore.g[2864])
                {
                    startDate = endDate.AddDays(-90); // Last 90 Days, up to and including yesterday
                    endDate = endDate.AddDays(-1); // Yesterday
                }
                else if (datePreset == aeCore.g[2865])
                {
                    // Working from the first of the current month lets AddMonths and AddDays
                    // handle month lengths. Start is the first of the previous month and end is
                    // the day before this month's first.
                    DateTime firstOfMonth = new DateTime(endDate.Year, endDate.Month, 1);
                    startDate = firstOfMonth.AddMonths(-1); // Last calendar month from start date
                    endDate = firstOfMonth.AddDays(-1); // Last calendar month from start date
                }
                else if (datePreset == aeCore.g[2866])
                {
                    // AddMonths clamps to the last valid day, so a base day of February 29 gives
                    // February 28 of the previous year as the start.
                    startDate = endDate.AddMonths(-12); // Last 12 months, up to and including yesterday
                    endDate = endDate.AddDays(-1); // Yesterday
                }
                else if (datePreset == aeCore.g[2867])
                {
                    // The whole previous calendar year, from January 1 to December 31.
                    startDate = new DateTime(endDate.Year - 1, 1, 1);
                    endDate = new DateTime(endDate.Year, 1, 1).AddDays(-1); //The last day of last year
                }
                else if (datePreset == aeCore.g[2868])
                {
                    // Runs from January 1 of the base year up to the base day itself, which is
                    // today unless previousYear is set.
                    startDate = new DateTime(endDate.Year, 1, 1);
                }
            }

            // Switch from and to date if they are swapped
            if (startDate > endDate)
            {
                DateTime temp = endDate;
                endDate = startDate;
                startDate = temp;
            }

            // An end after today is cut back to today. This happens after the swap above, so a
            // range that runs into the future keeps its earlier start.
            if (endDate > DateTime.Today)
            {
                endDate = DateTime.Today;
            }

            // A start still in the future after swapping and clamping means the whole range lies
            // ahead, which is reported with both dates.
            if (startDate > DateTime.Today)
            {
                return aeCore.AeJ8vqk(aeCore.g[2869] + startDate.ToString("yyyy-MM-dd") + aeCore.g[419] + endDate.ToString("yyyy-MM-dd"));
            }

            // The compare range starts equal to the current range. If no compare or split option
            // changes it, startDate == compareStart later, and the second fetch and all comparison
            // work are skipped.
            DateTime compareStart = startDate;
            DateTime compareEnd = endDate;
            // Only the first set option in the order previous period, previous year, custom, split
            // is applied. addDifference and addPercentChange matter only when one of the three
            // compare options is set.
            bool comparePrevious = AeXJ9wj.Ae8jqXY(aeCore.g[2870]);
            bool comparePreviousYear = AeXJ9wj.Ae8jqXY(aeCore.g[2871]);
            bool compareCustom = AeXJ9wj.Ae8jqXY(aeCore.g[2872]);
            bool addDifference = AeXJ9wj.Ae8jqXY(aeCore.g[2873]);
            bool addPercentChange = AeXJ9wj.Ae8jqXY(aeCore.g[2874]);
            if (comparePrevious) // Compare with Previous Period
            {
                if (!string.IsNullOrEmpty(datePreset))
                {
                    // For presets the compare range ends the day before the current start, and its
                    // start is moved back by the preset's length. With the last-seven-days preset,
                    // T-7..T-1 is compared with T-14..T-8. A preset not listed here leaves
                    // compareStart equal to startDate, so no comparison is fetched.
                    compareEnd = compareStart.AddDays(-1); // Set up from and to date
                    if (datePreset == aeCore.g[2875])
                    {
                        compareStart = compareStart.AddDays(-1);
                    }
                    else if (datePreset == aeCore.g[2856])
                    {
                        compareStart = compareStart.AddDays(-1);
                    }
                    else if (datePreset == aeCore.g[2857])
                    {
                        compareStart = compareStart.AddDays(-7);
                    }
                    else if (datePreset == aeCore.g[2859])
                    {
                        // Week-to-date presets compare with the full seven days before the current
                        // start, not with an equally short part of the previous week.
                        compareStart = compareStart.AddDays(-7);
                    }
                    else if (datePreset == aeCore.g[2858])
                    {
                        compareStart = compareStart.AddDays(-7);
                    }
                    else if (datePreset == aeCore.g[2860])
                    {
                        compareStart = compareStart.AddDays(-7);
                    }
                    else if (datePreset == aeCore.g[2861])
                    {
                        compareStart = compareStart.AddDays(-7);
                    }
                    else if (datePreset == aeCore.g[2862])
                    {
                        compareStart = compareStart.AddDays(-28);
                    }
                    else if (datePreset == aeCore.g[2863])
                    {
                        compareStart = compareStart.AddDays(-30);
                    }
                    else if (datePreset == aeCore.g[2864])
                    {
                        compareStart = compareStart.AddDays(-90);
                    }
                    else if (datePreset == aeCore.g[2865])
                    {
                        // For the previous-calendar-month preset, this gives the whole month
                        // before that one, because compareEnd is the day before startDate.
                        compareStart = compareStart.AddMonths(-1);
                    }
                    else if (datePreset == aeCore.g[2866])
                    {
                        compareStart = compareStart.AddMonths(-12);
                    }
                    else if (datePreset == aeCore.g[2867])
                    {
                        compareStart = compareStart.AddMonths(-12);
                    }
                    else if (datePreset == aeCore.g[2868])
                    {
                        // For the year-to-date style preset, moving the start back 12 months while
                        // compareEnd is the day before the current start makes the compare range
                        // the whole previous calendar year.
                        compareStart = compareStart.AddMonths(-12);
                    }
                }
                else if (!string.IsNullOrEmpty(AeXJ9wj.Ae2x1kQv(aeCore.g[801]))) //if From date is set
                {
                    // Use specified previous period
                    string fromText = aeCore.g[280];
                    // The compare range ends the day before the current start. AeXJ9wj.Aejb8jY
                    // receives aeCore.g[280] as the start text and may rewrite both texts before
                    // they are parsed.
                    string toText = compareStart.AddDays(-1).ToString("yyyy-MM-dd");
                    AeXJ9wj.Aejb8jY(ref fromText, ref toText, "yyyy-MM-dd");

                    bool fromOk = DateTime.TryParseExact(fromText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out compareStart);
                    bool toOk = DateTime.TryParseExact(toText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out compareEnd);
                    // Either date failing to parse aborts with both texts in the message.
                    if (!toOk || !fromOk)
                    {
                        return aeCore.AeJ8vqk(aeCore.g[2876] + fromText + aeCore.g[419] + toText);
                    }
                }
                else
                {
                    // Keeps the same number of days. For example, a current range of T-10..T-1
                    // spans 9 days, so compareEnd becomes T-11 and compareStart T-20, which is
                    // again ten days inclusive.
                    TimeSpan periodLength = compareEnd - compareStart; // Current Period length
                    compareEnd = startDate.AddDays(-1);
                    compareStart = compareEnd.AddDays(-periodLength.TotalDays);
                }
            }
            else if (comparePreviousYear) // Compare with Previous Year
            {
                // AddYears clamps February 29 to February 28, so a leap day compares with the last
                // day of February.
                compareStart = compareStart.AddYears(-1);
                compareEnd = compareEnd.AddYears(-1);
            }
            else if (compareCustom) // Compare Custom
            {
                // A direct date setting takes precedence over the resolved one. Both resolutions
                // are awaited even when the direct value is used. If TryParseExact fails, its out
                // value is DateTime.MinValue, and that becomes the compare start or end.
                string customFrom = AeXJ9wj.Ae2x1kQv(aeCore.g[2877], "yyyy-MM-dd");
                string customFromResolved = await AeXJ9wj.Ae9qJy0q(AeXJ9wj.Ae2x1kQv(aeCore.g[2878]), "yyyy-MM-dd", cts);
                if (!string.IsNullOrEmpty(customFrom))
                {
                    DateTime.TryParseExact(customFrom, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out compareStart);
                }
                else if (!string.IsNullOrEmpty(customFromResolved))
                {
                    DateTime.TryParseExact(customFromResolved, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out compareStart);
                }

                string customTo = AeXJ9wj.Ae2x1kQv(aeCore.g[2879], "yyyy-MM-dd");
                string customToResolved = await AeXJ9wj.Ae9qJy0q(AeXJ9wj.Ae2x1kQv(aeCore.g[2880]), "yyyy-MM-dd", cts);
                if (!string.IsNullOrEmpty(customTo))
                {
                    DateTime.TryParseExact(customTo, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out compareEnd);
                }
                else if (!string.IsNullOrEmpty(customToResolved))
                {
                    DateTime.TryParseExact(customToResolved, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out compareEnd);
                }
            }
            else if (splitDates) // Split dates
            {
                // Splitting moves the main range itself back one period while compareStart and
                // compareEnd keep the original range. Both ranges are then fetched: currentData
                // holds the earlier period and previousData the requested one. A preset not listed
                // here leaves the start unchanged and the end a day before it.
                if (!string.IsNullOrEmpty(datePreset))
                {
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
                        startDate = startDate.AddMonths(-1);
                    }
                }
                else if (!string.IsNullOrEmpty(AeXJ9wj.Ae2x1kQv(aeCore.g[801]))) //if From date is set
                {
                    // Use specified previous period
                    string fromText = aeCore.g[280];
                    string toText = startDate.AddDays(-1).ToString("yyyy-MM-dd");
                    string dateOption = AeXJ9wj.Ae2x1kQv(aeCore.g[650]);
                    string fromSetting = AeXJ9wj.Ae2x1kQv(aeCore.g[801]);
                    // The class's own Aejb8jY is used here, the same five-argument form as for
                    // explicit dates, with aeCore.g[280] as the start text and the day before the
                    // current start as the end.
                    Aejb8jY(ref fromText, ref toText, previousYear, dateOption, fromSetting);

                    bool fromOk = DateTime.TryParseExact(fromText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out startDate);
                    bool toOk = DateTime.TryParseExact(toText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out endDate);
                    if (!toOk || !fromOk)
                    {
                        return aeCore.AeJ8vqk(aeCore.g[2882] + fromText + aeCore.g[1369] + toText);
                    }
                }
                else
                {
                    // Moves the current range back by its own length. For example, T-10..T-1
                    // becomes T-20..T-11.
                    TimeSpan periodLength = endDate - startDate; // Current Period length
                    endDate = startDate.AddDays(-1);
                    startDate = endDate.AddDays(-periodLength.TotalDays);
                }
            }

            //START DOWNLOAD REPORT
            string method = "POST";
            // keyColumns starts with the dimension names and is passed to AeX1zyg so rows of the
            // two periods can be joined on them. Chunking inserts the interval column name at its
            // front.
            List<int> columnIndexes = new List<int>();
            List<string> keyColumns = new List<string>();
            keyColumns.AddRange(dimensions);

            // Maps each of the four accepted interval values to the name of the column that holds
            // the chunk tags. An interval outside these keys throws KeyNotFoundException in the
            // chunking code, which the catch below turns into an error result.
            Dictionary<string, string> intervalMap = new Dictionary<string, string>();
            intervalMap.Add(aeCore.g[2883], aeCore.g[2884]);
            intervalMap.Add(aeCore.g[2885], aeCore.g[2886]);
            intervalMap.Add(aeCore.g[2887], aeCore.g[2888]);
            intervalMap.Add(aeCore.g[2889], aeCore.g[2890]);
            Dictionary<string, string> intervalColumns = intervalMap;

            try
            {
                // Each property is fetched and formatted separately and appended to result. Blank
                // entries, which can remain when only the first entry was resolved, are skipped.
                foreach (string currentProperty in propertyIds)
                {
                    if (string.IsNullOrEmpty(currentProperty)) continue;

                    if (cts.IsCancellationRequested)
                    {
                        return aeCore.AeJ8vqk(aeCore.g[47]);
                    }

                    // Looks up a display name by exact AekK6kq match. Errors in the lookup are
                    // ignored and leave aeCore.g[280]. The name is only used as a column when
                    // there are several properties.
                    string propertyName = aeCore.g[280];
                    try
                    {
                        bool found = false;
                        foreach (AccountSummary accountSummary in Aeq8w4wZ)
                        {
                            foreach (PropertySummary property in accountSummary.Ae4j1qyk)
                            {
                                if (currentProperty == property.AekK6kq)
                                {
                                    propertyName = property.AeXxyv;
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

                    //START PARALLEL REPORT FETCHING
                    ResultTable report = new ResultTable();
                    // Allows four AeYgq calls to run at once for this property. The same semaphore
                    // throttles both the current and the compare batch.
                    SemaphoreSlim throttle = new SemaphoreSlim(4);

                    // AexXZ4x is read back by chunk index after the batch. It is cleared first so
                    // that index 0 refers to this batch and not to an earlier property's data.
                    AexXZ4x.Clear();

                    List<Task> tasks = new List<Task>();
                    ResultTable currentData = new ResultTable();
                    if (true)
                    {
                        List<string> ranges = new List<string>();
                        // Each range is a JSON fragment holding startDate and endDate, which
                        // AeQk6zk places into the request body.
                        if (string.IsNullOrEmpty(dateInterval))
                        {
                            ranges.Add("\"startDate\":\"" + startDate.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + endDate.ToString("yyyy-MM-dd") + "\"");
                        }
                        else
                        {
                            // Break interval into smaller periods
                            if (dateInterval == aeCore.g[2883])
                            {
                                keyColumns.Insert(0, intervalColumns[dateInterval]);

                                DateTime d1 = startDate;
                                // Chunks are one month long counted from the start day, not
                                // calendar months. A start on the 10th gives chunks from the 10th
                                // to the 9th of the next month, and the last chunk is cut at
                                // endDate.
                                DateTime d2 = d1.AddMonths(1).AddDays(-1);
                                if (d2 > endDate) d2 = endDate;
                                while (d1 <= endDate)
                                {
                                    ranges.Add("\"startDate\":\"" + d1.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + d2.ToString("yyyy-MM-dd") + "\"");
                                    d1 = d2.AddDays(1);
                                    d2 = d1.AddMonths(1).AddDays(-1);
                                    if (d2 > endDate) d2 = endDate;
                                }
                            }
                            else if (dateInterval == aeCore.g[2885])
                            {
                                keyColumns.Insert(0, intervalColumns[dateInterval]);

                                DateTime d1 = startDate;
                                // With Sunday as 0, 6 minus DayOfWeek reaches the next Saturday,
                                // so chunks run Sunday to Saturday. A start on a Saturday gives a
                                // first chunk of one day. Later chunks are seven days, with the
                                // last one cut at endDate.
                                DateTime d2 = d1.AddDays(6 - (int)d1.DayOfWeek).Date;
                                if (d2 > endDate) d2 = endDate;
                                while (d1 <= endDate)
                                {
                                    ranges.Add("\"startDate\":\"" + d1.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + d2.ToString("yyyy-MM-dd") + "\"");
                                    d1 = d2.AddDays(1);
                                    d2 = d1.AddDays(6);
                                    if (d2 > endDate) d2 = endDate;
                                }
                            }
                            else if (dateInterval == aeCore.g[2887])
                            {
                                keyColumns.Insert(0, intervalColumns[dateInterval]);

                                DateTime d1 = startDate;
                                // 7 minus DayOfWeek, modulo 7, reaches the next Sunday (a Sunday
                                // start stays one day), so after the first chunk the chunks run
                                // Monday to Sunday.
                                DateTime d2 = d1.AddDays((7 - (int)d1.DayOfWeek) % 7).Date;
                                if (d2 > endDate) d2 = endDate;
                                while (d1 <= endDate)
                                {
                                    ranges.Add("\"startDate\":\"" + d1.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + d2.ToString("yyyy-MM-dd") + "\"");
                                    d1 = d2.AddDays(1);
                                    d2 = d1.AddDays(6);
                                    if (d2 > endDate) d2 = endDate;
                                }
                            }
                            else if (dateInterval == aeCore.g[2889])
                            {
                                keyColumns.Insert(0, intervalColumns[dateInterval]);

                                DateTime d1 = startDate;
                                // One chunk per day, each with the same start and end date.
                                DateTime d2 = d1;
                                if (d2 > endDate) d2 = endDate;
                                while (d1 <= endDate)
                                {
                                    ranges.Add("\"startDate\":\"" + d1.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + d2.ToString("yyyy-MM-dd") + "\"");
                                    d1 = d2.AddDays(1);
                                    d2 = d1;
                                    if (d2 > endDate) d2 = endDate;
                                }
                            }
                        }

                        for (int i = 0; i < ranges.Count; i++)
                        {
                            StringBuilder requestBody = new StringBuilder();
                            StringBuilder requestMeta = new StringBuilder();
                            // Every chunk gets the same property, dimensions, metrics, filter,
                            // limit and extra options; only the date range differs. The body and
                            // meta builders are fresh per chunk because the task below uses them
                            // after the loop moves on.
                            AeQk6zk(currentProperty, dimensions, metrics, ranges[i], rowLimit, filterJson, extraOptions, ref requestBody, ref requestMeta);

                            // The loop variable is copied because the lambda runs later and would
                            // otherwise see the final value of i. AeYgq receives this copy as the
                            // chunk index.
                            int index = i;

                            // Waiting here, before Task.Run, stops the loop from queuing more than
                            // four fetches. Releasing in finally frees the slot even when AeYgq
                            // throws.
                            await throttle.WaitAsync();

                            tasks.Add(Task.Run(async () =>
                            {
                                try
                                {
                                    await AeYgq(account, method, currentProperty, requestBody, requestMeta, index, fetchFlag1, fetchFlag2, null, rowLimit, cts);
                                }
                                finally
                                {
                                    throttle.Release();
                                }
                            }));
                        }
                        // Waits for all chunks. An exception from any fetch is rethrown here and
                        // reaches the outer catch.
                        await Task.WhenAll(tasks);

                        if (string.IsNullOrEmpty(dateInterval))
                        {
                            // Without chunking there is one range, so its data is the single entry
                            // at index 0.
                            currentData = AexXZ4x[0];
                        }
                        else
                        {
                            // Tag rows with date interval index
                            for (int i = 0; i < ranges.Count; i++)
                            {
                                // Each chunk's rows get a column, placed first, that holds the
                                // chunk number formatted with aeCore.g[2891]. For example, every
                                // row of the third month gets the tag for 2. The tagged chunks are
                                // then appended in order into currentData.
                                string intervalTag = i.ToString(aeCore.g[2891]);
                                List<string> tags = new List<string>();
                                for (int r = 0; r < AexXZ4x[i].Ae2xw3gb; r++)
                                {
                                    tags.Add(intervalTag);
                                }
                                AexXZ4x[i].Aex6qvy(0, tags, intervalColumns[dateInterval]);
                                currentData.AeQ8yK1q(AexXZ4x[i]);
                            }
                        }
                    }

                    // Fetch previous report data in same parallel way
                    AexXZ4x.Clear();

                    List<Task> previousTasks = new List<Task>();
                    ResultTable previousData = new ResultTable();
                    // Runs the second batch for compare or split ranges. It uses the same
                    // chunking, throttle and index scheme as the current batch, starting again
                    // from index 0.
                    if (startDate != compareStart)
                    {
                        List<string> ranges = new List<string>();
                        if (string.IsNullOrEmpty(dateInterval))
                        {
                            ranges.Add("\"startDate\":\"" + compareStart.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + compareEnd.ToString("yyyy-MM-dd") + "\"");
                        }
                        else
                        {
                            // Break interval into smaller periods
                            if (dateInterval == aeCore.g[2883])
                            {
                                DateTime d1 = compareStart;
                                DateTime d2 = d1.AddMonths(1).AddDays(-1);
                                if (d2 > compareEnd) d2 = compareEnd;
                                while (d1 <= compareEnd)
                                {
                                    ranges.Add("\"startDate\":\"" + d1.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + d2.ToString("yyyy-MM-dd") + "\"");
                                    d1 = d2.AddDays(1);
                                    d2 = d1.AddMonths(1).AddDays(-1);
                                    if (d2 > compareEnd) d2 = compareEnd;
                                }
                            }
                            else if (dateInterval == aeCore.g[2885])
                            {
                                DateTime d1 = compareStart;
                                DateTime d2 = d1.AddDays(6 - (int)d1.DayOfWeek).Date;
                                if (d2 > compareEnd) d2 = compareEnd;
                                while (d1 <= compareEnd)
                                {
                                    ranges.Add("\"startDate\":\"" + d1.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + d2.ToString("yyyy-MM-dd") + "\"");
                                    d1 = d2.AddDays(1);
                                    d2 = d1.AddDays(6);
                                    if (d2 > compareEnd) d2 = compareEnd;
                                }
                            }
                            else if (dateInterval == aeCore.g[2887])
                            {
                                DateTime d1 = compareStart;
                                DateTime d2 = d1.AddDays((7 - (int)d1.DayOfWeek) % 7).Date;
                                if (d2 > compareEnd) d2 = compareEnd;
                                while (d1 <= compareEnd)
                                {
                                    ranges.Add("\"startDate\":\"" + d1.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + d2.ToString("yyyy-MM-dd") + "\"");
                                    d1 = d2.AddDays(1);
                                    d2 = d1.AddDays(6);
                                    if (d2 > compareEnd) d2 = compareEnd;
                                }
                            }
                            else if (dateInterval == aeCore.g[2889])
                            {
                                DateTime d1 = compareStart;
                                DateTime d2 = d1;
                                if (d2 > compareEnd) d2 = compareEnd;
                                while (d1 <= compareEnd)
                                {
                                    ranges.Add("\"startDate\":\"" + d1.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + d2.ToString("yyyy-MM-dd") + "\"");
                                    d1 = d2.AddDays(1);
                                    d2 = d1;
                                    if (d2 > compareEnd) d2 = compareEnd;
                                }
                            }
                        }

                        for (int i = 0; i < ranges.Count; i++)
                        {
                            StringBuilder requestBody = new StringBuilder();
                            StringBuilder requestMeta = new StringBuilder();
                            AeQk6zk(currentProperty, dimensions, metrics, ranges[i], rowLimit, filterJson, extraOptions, ref requestBody, ref requestMeta);

                            int index = i;

                            await throttle.WaitAsync();

                            previousTasks.Add(Task.Run(async () =>
                            {
                                try
                                {
                                    await AeYgq(account, method, currentProperty, requestBody, requestMeta, index, fetchFlag1, fetchFlag2, null, rowLimit, cts);
                                }
                                finally
                                {
                                    throttle.Release();
                                }
                            }));
                        }
                        await Task.WhenAll(previousTasks);

                        if (string.IsNullOrEmpty(dateInterval))
                        {
                            previousData = AexXZ4x[0];
                        }
                        else
                        {
                            // Tag rows with date interval index
                            for (int i = 0; i < ranges.Count; i++)
                            {
                                string intervalTag = i.ToString(aeCore.g[2891]);
                                List<string> tags = new List<string>();
                                for (int r = 0; r < AexXZ4x[i].Ae2xw3gb; r++)
                                {
                                    tags.Add(intervalTag);
                                }
                                AexXZ4x[i].Aex6qvy(0, tags, intervalColumns[dateInterval]);
                                previousData.AeQ8yK1q(AexXZ4x[i]);
                            }
                        }
                    }

                    // A cancel during either batch is reported only here, after both batches have
                    // finished.
                    if (cts.IsCancellationRequested)
                    {
                        return aeCore.AeJ8vqk(aeCore.g[47]);
                    }

                    //START FORMAT REPORTS
                    ResultTable combined = new ResultTable();

                    // With no second range, the current data is appended into the still empty
                    // report unchanged.
                    if (startDate == compareStart)
                    {
                        report.AeQ8yK1q(currentData);
                    }
                    else
                    {
                        // Add tag to identify dataset
                        if (!cts.IsCancellationRequested)
                        {
                            // Each non-empty dataset is joined into combined on keyColumns. Its
                            // headers carry a label of the form start, aeCore.g[2893], end,
                            // aeCore.g[103], then a newline. That newline is what the comparison
                            // and renaming code below split on. The title of the last non-empty
                            // dataset wins.
                            if (currentData.Ae2xw3gb > 0)
                            {
                                string title = currentData.Ae3kv6kx;
                                if (!string.IsNullOrEmpty(title)) combined.Ae3kv6kx = title;
                                string label = startDate.ToString(aeCore.g[2892]) + aeCore.g[2893] + endDate.ToString("yyyy-MM-dd") + aeCore.g[103] + System.Environment.NewLine;
                                combined.AeX1zyg(currentData, keyColumns, label);
                            }
                            if (previousData.Ae2xw3gb > 0)
                            {
                                string title = previousData.Ae3kv6kx;
                                if (!string.IsNullOrEmpty(title)) combined.Ae3kv6kx = title;
                                string label = compareStart.ToString(aeCore.g[2892]) + aeCore.g[2893] + compareEnd.ToString("yyyy-MM-dd") + aeCore.g[103] + System.Environment.NewLine;
                                combined.AeX1zyg(previousData, keyColumns, label);
                            }
                        }
                        // Add comparison calculations
                        if (comparePrevious | comparePreviousYear | compareCustom)
                        {
                            ResultTable compared = new ResultTable();
                            compared.Ae3kv6kx = combined.Ae3kv6kx;

                            List<int> numericColumns = new List<int>();
                            // Columns with kind codes 1, 3 and 0 in Ae3xzj4x are copied over
                            // first. Kind 2 columns are only collected, so all copied columns come
                            // before every numeric column in compared.
                            for (int c = 0; c < combined.Aejk8zw.Count; c++)
                            {
                                if (combined.Ae3xzj4x[c] == 1)
                                {
                                    compared.addColumn(combined.Ae2xv3gY[c], combined.Aejk8zw[c]);
                                }
                                else if (combined.Ae3xzj4x[c] == 2)
                                {
                                    numericColumns.Add(c);
                                }
                                else if (combined.Ae3xzj4x[c] == 3)
                                {
                                    compared.addColumn(combined.AexV5wV[c], combined.Aejk8zw[c]);
                                }
                                else if (combined.Ae3xzj4x[c] == 0) //Text
                                {
                                    compared.Aej1wqy(combined.Aejk8zw[c]);
                                }
                            }
                            // Numeric columns are paired by the part of the header after the first
                            // newline. For each name, the first column is added, then each later
                            // column with that name followed by its difference and percent change.
                            // Numeric headers with no newline are not added to compared at all.
                            List<string> handled = new List<string>();
                            for (int n = 0; n < numericColumns.Count; n++)
                            {
                                int i = numericColumns[n];
                                string header = combined.Aejk8zw[i];
                                if (header.Contains(System.Environment.NewLine))
                                {
                                    string baseName = header.Substring(header.IndexOf(System.Environment.NewLine) + System.Environment.NewLine.Length);
                                    if (!handled.Contains(baseName))
                                    {
                                        compared.addColumn(combined.Ae3j2wzj[i], combined.Aejk8zw[i]);

                                        for (int n2 = n + 1; n2 < numericColumns.Count; n2++)
                                        {
                                            int j = numericColumns[n2];
                                            string otherHeader = combined.Aejk8zw[j];
                                            if (otherHeader.Contains(System.Environment.NewLine))
                                            {
                                                string otherBase = otherHeader.Substring(otherHeader.IndexOf(System.Environment.NewLine) + System.Environment.NewLine.Length);
                                                if (otherBase == baseName)
                                                {
                                                    compared.addColumn(combined.Ae3j2wzj[j], combined.Aejk8zw[j]);

                                                    if (addDifference)
                                                    {
                                                        List<double?> values = new List<double?>();
                                                        for (int r = 0; r < combined.Ae3j2wzj[i].Count; r++)
                                                        {
                                                            // Later column minus first column, with null read as
                                                            // 0. For example, 150 against 200 gives -50, and 5
                                                            // against null gives 5.
                                                            values.Add(combined.Ae3j2wzj[j][r].GetValueOrDefault() - combined.Ae3j2wzj[i][r].GetValueOrDefault());
                                                        }
                                                        compared.addColumn(values, aeCore.g[2894] + System.Environment.NewLine + baseName);
                                                    }
                                                    if (addPercentChange)
                                                    {
                                                        List<double?> values = new List<double?>();
                                                        for (int r = 0; r < combined.Ae2xw3gb; r++)
                                                        {
                                                            double? from = combined.Ae3j2wzj[i][r];
                                                            double? to = combined.Ae3j2wzj[j][r];
                                                            // Percent change is (later minus first) divided by
                                                            // first, as a fraction. For example, 200 to 150
                                                            // gives -0.25. A first value of null or 0 gives null
                                                            // instead of dividing.
                                                            if (from == null || from == 0) values.Add(null);
                                                            else values.Add((to.GetValueOrDefault() - from) / from);
                                                        }
                                                        compared.addColumn(values, aeCore.g[2895] + System.Environment.NewLine + baseName);
                                                    }
                                                }
                                            }
                                        }
                                        // Marks the name as done so that when the later column of
                                        // the pair comes up as the outer column, it is not paired
                                        // again.
                                        handled.Add(baseName);
                                    }
                                }
                            }
                            report = compared;
                        }
                        else
                        {
                            report = combined;
                        }
                    }

                    // Renames each header to its display name while keeping any period label in
                    // front. Indexes run up to the count, and ContainsKey skips any index that has
                    // no entry.
                    Dictionary<int, string> headers = report.Aejk8zw;
                    // The last character of the newline is '\n' on both Windows ("\r\n") and Unix
                    // ("\n"). Splitting on it keeps the whole newline inside the prefix.
                    char tagEnd = System.Environment.NewLine[System.Environment.NewLine.Length - 1]; // Prefix tag
                    for (int c = 0; c < headers.Count(); c++)
                    {
                        if (headers.ContainsKey(c))
                        {
                            if (!string.IsNullOrEmpty(headers[c]))
                            {
                                string prefix = null;
                                string header = headers[c];
                                if (header.Contains(tagEnd))
                                {
                                    prefix = header.Substring(0, header.LastIndexOf(tagEnd) + 1);
                                    header = header.Substring(header.LastIndexOf(tagEnd) + 1);
                                }
                                // Every value of Ae8jwxb found in the header is replaced by its
                                // key. Only a result that is a key of AeXZ7jY is renamed to
                                // AeVZw7z, so unknown headers keep their text.
                                foreach (string key in Ae8jwxb.Keys) header = header.Replace(Ae8jwxb[key], key);
                                if (AeXZ7jY.ContainsKey(header)) headers[c] = prefix + AeXZ7jY[header].AeVZw7z;
                            }
                        }
                    }

                    // With several properties, columns for the property ID and the looked-up name
                    // are inserted at positions 0 and 1 on every row, so appended tables stay
                    // distinguishable.
                    if (propertyIds.Count > 1)
                    {
                        List<string> idColumn = new List<string>();
                        List<string> nameColumn = new List<string>();
                        for (int rc = report.Ae2xw3gb, r = 0; r < rc; r++)
                        {
                            idColumn.Add(currentProperty);
                            nameColumn.Add(propertyName);
                        }
                        report.Aex6qvy(0, idColumn, aeCore.g[2896]);
                        report.Aex6qvy(1, nameColumn, aeCore.g[2897]);
                    }

                    //START MERGE DOWNLOADED REPORT
                    if (result.Ae2xw3gb == 0) result = report;
                    else result.AeQ8yK1q(report);
                }
            }
            catch (Exception ex)
            {
                // The full exception text is passed to Aeqk8y3q, while the caller only gets the
                // message. Reports already gathered for earlier properties are discarded.
                aeCore.Aeqk8y3q(aeCore.g[2898], ex.ToString());
                return aeCore.AeJ8vqk(aeCore.g[2899] + ex.Message);
            }

            // Free up memory for unused objects
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();

            // Returns the rows of every property appended together. With a single property this is
            // its report alone.
            return result.objects();
        }
    }
}
