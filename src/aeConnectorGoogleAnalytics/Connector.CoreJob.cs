/*
 * Run turns the connector's options into one or more report requests and returns the combined rows
 * as a result table. It resolves a working folder, validates the property list, and builds a
 * segment and a filter. It then computes a date window, optionally shifts it to a comparison
 * period, and optionally splits it into day, week, month or year ranges. For each property it
 * sends one request per range, at most four at a time, and merges the tables left in the shared
 * pageTables dictionary in page order. It then renames header ids using the headerNames field,
 * optionally pivots on a lookup column and converts numeric text. Finally it writes the table to a
 * CSV or TSV file, or appends it to the combined result.
 */
using PririTia;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using aeCore = PririTia.aeCore;

namespace PririTia.aeConnectorGoogleAnalytics
{
    internal partial class Connector
    {

        /// <summary>
        /// Every failure is returned as an aeCore.Error object rather than thrown. Exceptions
        /// inside the request loop are caught and converted the same way. On success the merged
        /// table is returned through result.objects().
        /// </summary>
        public async Task<object> Run(string arguments, System.Threading.CancellationTokenSource cts)
        {
            // Cancellation before any work returns null, not an error object. Every later
            // cancellation check returns the cancel error string instead.
            if (cts.IsCancellationRequested) return null;
            ResultTable result = new ResultTable();
            string folder = null;
            // When the evaluation option is checked, folder text containing the Strings[56] marker
            // is evaluated asynchronously. A null evaluation becomes an empty string, so the
            // default-folder fallback below catches it. Unchecked, the raw text is used as typed.
            if (Options.IsChecked(aeCore.Strings[1347]))
            {
                folder = Options.GetText(aeCore.Strings[724]);
                if (!string.IsNullOrEmpty(folder) && folder.Contains(aeCore.Strings[56]))
                {
                    folder = await Options.EvaluateAsync(folder, cts) ?? string.Empty;
                }
            }
            else
            {
                folder = Options.GetText(aeCore.Strings[724]);
            }
            // An empty folder, or one starting with the Strings[117] prefix, is replaced by the
            // default folder. The same prefix is treated as "not set" for the filter text further
            // down.
            if (string.IsNullOrEmpty(folder) || folder.StartsWith(aeCore.Strings[117]))
            {
                folder = Folders.GetDefaultFolder();
            }
            // A folder that does not exist stops the run here, before any property check or
            // request.
            if (!Folders.Exists(folder))
            {
                return aeCore.Error(aeCore.Strings[2935] + aeCore.Separator + folder);
            }

            string err = null;
            // The property list drives the outer request loop. Two paths prepare it: one validates
            // and evaluates only the first entry, the other strips empty entries.
            List<string> properties = Options.GetList(aeCore.Strings[2936]);
            if (properties.Count > 0)
            {
                // In the checked path, CheckPropertiesAsync runs and only properties[0] is
                // evaluated when it contains the marker. Other entries are left untouched and
                // empty ones stay in the list. The loop further down skips empty entries for that
                // reason.
                if (Options.IsChecked(aeCore.Strings[2937]))
                {
                    err = await CheckPropertiesAsync(folder, cts);
                    string property = properties[0] ?? string.Empty;
                    if (!string.IsNullOrEmpty(property) && property.Contains(aeCore.Strings[56]))
                        property = await Options.EvaluateAsync(property, cts) ?? string.Empty;
                    properties[0] = property;
                }
                else
                {
                    // The loop walks backwards so RemoveAt never shifts an entry that has not been
                    // visited yet. Example: ["a","","b"] keeps index 2, removes index 1, keeps
                    // index 0, giving ["a","b"].
                    for (int vid = properties.Count - 1; vid >= 0; vid--)
                    {
                        if (string.IsNullOrEmpty(properties[vid])) properties.RemoveAt(vid);
                    }
                }
            }
            // An error from the first CheckPropertiesAsync call is returned before the count
            // checks. An empty-list message never hides it.
            if (!string.IsNullOrEmpty(err))
            {
                return aeCore.Error(err);
            }

            // With more than one property, CheckPropertiesAsync runs here as well, so in the
            // checked path it can run twice. If cancellation happened and no message came back,
            // the cancel string is used so the run still stops.
            if (properties.Count > 1)
            {
                err = await CheckPropertiesAsync(folder, cts);
                if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.Strings[47];
            }
            else if (properties.Count == 1)
            {
                // A single property that is blank after trimming is rejected. Zero properties gets
                // its own message at the else branch.
                if (string.IsNullOrEmpty((properties[0] ?? string.Empty).Trim())) err = aeCore.Strings[2938];
            }
            else
            {
                err = aeCore.Strings[2939];
            }
            if (!string.IsNullOrEmpty(err))
            {
                return aeCore.Error(err);
            }

            // Typed filter text is normalised. An empty value or the Strings[117] placeholder
            // means no filter. Otherwise the text is cleaned when it contains Strings[849], and it
            // gets the Strings[2942] prefix unless it already contains Strings[2941].
            string filter = Options.GetText(aeCore.Strings[2940]);
            if (string.IsNullOrEmpty(filter) || filter == aeCore.Strings[117])
            {
                filter = string.Empty;
            }
            else
            {
                if (filter.Contains(aeCore.Strings[849])) filter = aeCore.CleanText(filter);
                if (!filter.Contains(aeCore.Strings[2941])) filter = aeCore.Strings[2942] + filter;
            }
            // A non-empty filterList replaces the typed filter entirely. buildFilter is only
            // consulted when filterList is empty.
            List<string> filterList = Options.GetList(aeCore.Strings[2943]);
            bool buildFilter = Options.HasValue(aeCore.Strings[2944]);

            string metrics = Options.GetText(aeCore.Strings[2433]);
            string dimensions = Options.GetText(aeCore.Strings[2837]);
            string lookupColumn = Options.GetText(aeCore.Strings[2945]);

            // The headerNames field is reset on every run, so names parsed in an earlier run
            // cannot leak into this one.
            headerNames = null;
            List<string> headerNameList = Options.GetList(aeCore.Strings[2946]);
            if (headerNameList.Count > 0)
            {
                List<HeaderName> names = new List<HeaderName>();
                foreach (string entry in headerNameList)
                {
                    // Each entry must split into exactly two non-empty parts around commas;
                    // anything else is skipped without error. Example: "a,b" gives Id "a" and Name
                    // "b". "a,b,c" has three parts and "a," has one after RemoveEmptyEntries, so
                    // both are dropped.
                    string[] parts = entry.Split(',', StringSplitOptions.RemoveEmptyEntries);
                    if (parts != null && parts.Length == 2)
                    {
                        HeaderName headerName = new HeaderName();
                        headerName.Id = parts[0];
                        headerName.Name = parts[1];
                        names.Add(headerName);
                    }
                }
                headerNames = names.ToArray();
            }
            // Names are loaded from the folder when no pair was parsed, or whenever metrics
            // contains Strings[2947]. The metrics replacements further down can also produce
            // Strings[2947], but that happens after this check.
            if (headerNames == null || headerNames.Length < 1 || metrics.Contains(aeCore.Strings[2947])) headerNames = await LoadHeaderNamesAsync(folder, cts);
            if (cts.IsCancellationRequested)
            {
                return aeCore.Error(aeCore.Strings[47]);
            }

            // A limit that is missing or not an integer becomes 0. The value is passed unchanged
            // to both BuildRequest and SendRequestAsync.
            string limitText = Options.GetText(aeCore.Strings[2841]);
            int limit = 0;
            if (!int.TryParse(limitText, out limit)) limit = 0;
            // The segment goes through the same marker evaluation and Strings[849] cleaning as the
            // folder and the filter.
            string segment = Options.GetText(aeCore.Strings[597]);
            if (!string.IsNullOrEmpty(segment))
            {
                if (segment.Contains(aeCore.Strings[56]))
                {
                    segment = await Options.EvaluateAsync(segment, cts) ?? string.Empty;
                }
                if (!string.IsNullOrEmpty(segment) && segment.Contains(aeCore.Strings[849]))
                {
                    segment = aeCore.CleanText(segment);
                }
                // Single backslashes are doubled, then quadruples are collapsed back, so
                // already-doubled text is not doubled again. Example: a\b becomes a\\b. Text a\\b
                // first becomes four backslashes and then returns to a\\b.
                if (segment.Contains("\\"))
                {
                    segment = segment.Replace("\\", "\\\\");
                    segment = segment.Replace("\\\\\\\\", "\\\\"); // Fix any quadruple backslashes
                }
            }
            List<string> segmentList = Options.GetList(aeCore.Strings[1360]);
            List<string> sortList = Options.GetList(aeCore.Strings[2840]);
            // The sendOption flags are only forwarded to SendRequestAsync and the buildOption
            // flags to BuildRequest. The remaining flags change the date window and how the table
            // is post-processed.
            bool sendOption1 = Options.IsChecked(aeCore.Strings[2948]);
            bool sendOption3 = Options.IsChecked(aeCore.Strings[2842]);
            bool numbersAsNumbers = Options.IsChecked(aeCore.Strings[2949]);
            bool sendOption2 = Options.IsChecked(aeCore.Strings[2843]);
            bool buildOption1 = Options.IsChecked(aeCore.Strings[2950]);
            bool comparePrevious = Options.IsChecked(aeCore.Strings[2447]);
            bool previousYear = Options.IsChecked(aeCore.Strings[2448]);
            bool splitRanges = Options.IsChecked(aeCore.Strings[2951]);
            bool sendOption5 = Options.IsChecked(aeCore.Strings[2952]);
            bool sendOption4 = Options.IsChecked(aeCore.Strings[2953]);
            bool buildOption2 = Options.IsChecked(aeCore.Strings[2954]);
            string datePeriod = Options.GetText(aeCore.Strings[1363]);

            string outputFolder = Options.GetText(aeCore.Strings[2955]);
            string outputFileName = Options.GetText(aeCore.Strings[2956]);
            // An empty metrics text is rejected before any request is built.
            if (metrics.Length == 0)
            {
                return aeCore.Error(aeCore.Strings[2957]);
            }


            // The three replacements run in this order, so a later one sees the output of an
            // earlier one.
            metrics = metrics.Replace(aeCore.Strings[2958], aeCore.Strings[2947]);
            metrics = metrics.Replace(aeCore.Strings[2959], aeCore.Strings[2960]);
            metrics = metrics.Replace(aeCore.Strings[2961], aeCore.Strings[2962]);

            // Structured segment entries replace any typed segment text. The pieces of all entries
            // are appended with no separator between entries.
            if (segmentList.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                try
                {
                    foreach (var f in segmentList)
                    {
                        // After two substitutions, the entry is cut at the first Strings[1369]
                        // into name and rest, and the rest at its first Strings[1369] into
                        // operator and value. If a separator is missing, IndexOf returns -1 and
                        // Substring throws, which the catch turns into the segment error.
                        string f1 = f.Replace(aeCore.Strings[958], aeCore.Strings[617]).Replace(aeCore.Strings[959], aeCore.Strings[150]);
                        string name = f1.Substring(0, f1.IndexOf(aeCore.Strings[1369]));
                        string f2 = f1.Substring(f1.IndexOf(aeCore.Strings[1369]) + 1);
                        string op = f2.Substring(0, f2.IndexOf(aeCore.Strings[1369]));
                        // The value escapes backslash first, then semicolon and comma, so the
                        // backslashes added for ; and , are not doubled again. Example: a value
                        // a,b;c is appended as a\,b\;c.
                        string value = f2.Substring(f2.IndexOf(aeCore.Strings[1369]) + 1).Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,");
                        sb.Append(name);
                        sb.Append(op);
                        sb.Append(value);
                    }
                }
                catch
                {
                    return aeCore.Error(aeCore.Strings[2963]);
                }
                segment = sb.ToString();
            }
            if (filterList.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                try
                {
                    // Filter entries are split exactly like segment entries. Here the value
                    // escapes only the Strings[617] and Strings[150] separators, not backslashes.
                    // The same catch behaviour applies: a malformed entry fails the whole run with
                    // the filter error.
                    foreach (var f in filterList)
                    {
                        string f1 = f.Replace(aeCore.Strings[958], aeCore.Strings[617]).Replace(aeCore.Strings[959], aeCore.Strings[150]);
                        string name = f1.Substring(0, f1.IndexOf(aeCore.Strings[1369]));
                        string f2 = f1.Substring(f1.IndexOf(aeCore.Strings[1369]) + 1);
                        string op = f2.Substring(0, f2.IndexOf(aeCore.Strings[1369]));
                        string value = f2.Substring(f2.IndexOf(aeCore.Strings[1369]) + 1).Replace(aeCore.Strings[617], "\\;").Replace(aeCore.Strings[150], "\\,");
                        sb.Append(name);
                        sb.Append(op);
                        sb.Append(value);
                    }
                }
                catch
                {
                    return aeCore.Error(aeCore.Strings[2964]);
                }
                filter = sb.ToString();
            }
            else if (buildFilter)
            {
                // The builder collects two lists, dimensionFilters and metricFilters, from many
                // options. At the end they are joined into one expression unless a custom
                // expression is given.
                var expression = new StringBuilder();
                List<string> dimensionFilters = new List<string>();
                List<string> metricFilters = new List<string>();

                // Each checked box in a group appends its string to one builder, and the group
                // becomes a single filter item. A leading comma is dropped. Example: checked
                // pieces ",x" and ",y" give ",x,y", stored as "x,y".
                StringBuilder sb1 = new StringBuilder();
                if (Options.IsChecked(aeCore.Strings[2965])) sb1.Append(aeCore.Strings[2966]);
                if (Options.IsChecked(aeCore.Strings[2967])) sb1.Append(aeCore.Strings[2968]);
                if (Options.IsChecked(aeCore.Strings[2969])) sb1.Append(aeCore.Strings[2970]);
                if (Options.IsChecked(aeCore.Strings[2971])) sb1.Append(aeCore.Strings[2972]);
                if (Options.IsChecked(aeCore.Strings[2973])) sb1.Append(aeCore.Strings[2974]);
                if (Options.IsChecked(aeCore.Strings[2975])) sb1.Append(aeCore.Strings[2976]);
                if (sb1.Length > 0)
                {
                    if (sb1[0] == ',') dimensionFilters.Add(sb1.ToString(1, sb1.Length - 1)); else dimensionFilters.Add(sb1.ToString());
                }

                sb1.Clear();
                if (Options.IsChecked(aeCore.Strings[2977])) sb1.Append(aeCore.Strings[2978]);
                if (Options.IsChecked(aeCore.Strings[2979])) sb1.Append(aeCore.Strings[2980]);
                if (Options.IsChecked(aeCore.Strings[2981])) sb1.Append(aeCore.Strings[2982]);
                if (sb1.Length > 0)
                {
                    if (sb1[0] == ',') dimensionFilters.Add(sb1.ToString(1, sb1.Length - 1)); else dimensionFilters.Add(sb1.ToString());
                }

                // Each option that has a value adds one item: a fixed prefix followed by
                // FilterValue of that option. The code decides per option whether the item goes to
                // the metric or the dimension list.
                if (Options.HasValue(aeCore.Strings[2983])) metricFilters.Add(aeCore.Strings[2984] + FilterValue(aeCore.Strings[2983]));
                if (Options.HasValue(aeCore.Strings[2985])) dimensionFilters.Add(aeCore.Strings[2986] + FilterValue(aeCore.Strings[2985]));
                if (Options.HasValue(aeCore.Strings[2987])) dimensionFilters.Add(aeCore.Strings[2988] + FilterValue(aeCore.Strings[2987]));
                if (Options.HasValue(aeCore.Strings[2989])) dimensionFilters.Add(aeCore.Strings[2990] + FilterValue(aeCore.Strings[2989]));
                // The setting is split at its first Strings[1369]. Everything after it goes to
                // MatchValue, and the setting's leading text picks the prefix. With no separator,
                // spc is -1 and Substring(0) passes the whole setting.
                string setting = Options.GetText(aeCore.Strings[2991]);
                if (!string.IsNullOrEmpty(setting))
                {
                    int spc = setting.IndexOf(aeCore.Strings[1369]);
                    if (setting.StartsWith(aeCore.Strings[2992])) metricFilters.Add(aeCore.Strings[2993] + MatchValue(setting.Substring(spc + 1)));
                    if (setting.StartsWith(aeCore.Strings[2994])) metricFilters.Add(aeCore.Strings[2995] + MatchValue(setting.Substring(spc + 1)));
                    if (setting.StartsWith(aeCore.Strings[2996])) metricFilters.Add(aeCore.Strings[2997] + MatchValue(setting.Substring(spc + 1)));
                    if (setting.StartsWith(aeCore.Strings[2998])) metricFilters.Add(aeCore.Strings[2999] + MatchValue(setting.Substring(spc + 1)));
                    if (setting.StartsWith(aeCore.Strings[3000])) metricFilters.Add(aeCore.Strings[3001] + MatchValue(setting.Substring(spc + 1)));
                }
                if (Options.HasValue(aeCore.Strings[3002])) metricFilters.Add(aeCore.Strings[3003] + FilterValue(aeCore.Strings[3002]));
                if (Options.HasValue(aeCore.Strings[3004])) metricFilters.Add(aeCore.Strings[3005] + FilterValue(aeCore.Strings[3004]));
                if (Options.HasValue(aeCore.Strings[3006])) metricFilters.Add(aeCore.Strings[3007] + FilterValue(aeCore.Strings[3006]));
                if (Options.HasValue(aeCore.Strings[3008])) metricFilters.Add(aeCore.Strings[3009] + FilterValue(aeCore.Strings[3008]));
                if (Options.HasValue(aeCore.Strings[3010])) metricFilters.Add(aeCore.Strings[3011] + FilterValue(aeCore.Strings[3010]));
                if (Options.HasValue(aeCore.Strings[3012])) metricFilters.Add(aeCore.Strings[3013] + FilterValue(aeCore.Strings[3012]));
                if (Options.HasValue(aeCore.Strings[3014])) metricFilters.Add(aeCore.Strings[3015] + FilterValue(aeCore.Strings[3014]));
                sb1.Clear();
                if (Options.IsChecked(aeCore.Strings[3016])) sb1.Append(aeCore.Strings[3017]);
                if (Options.IsChecked(aeCore.Strings[3018])) sb1.Append(aeCore.Strings[3019]);
                if (sb1.Length > 0)
                {
                    if (sb1[0] == ',') metricFilters.Add(sb1.ToString(1, sb1.Length - 1)); else metricFilters.Add(sb1.ToString());
                }
                if (Options.HasValue(aeCore.Strings[3020])) metricFilters.Add(aeCore.Strings[3021] + FilterValue(aeCore.Strings[3020]));
                if (Options.HasValue(aeCore.Strings[3022])) metricFilters.Add(aeCore.Strings[3023] + FilterValue(aeCore.Strings[3022]));
                if (Options.HasValue(aeCore.Strings[3024])) dimensionFilters.Add(aeCore.Strings[3025] + ListValue(aeCore.Strings[3024]));
                if (Options.HasValue(aeCore.Strings[3026])) dimensionFilters.Add(aeCore.Strings[3027] + ListValue(aeCore.Strings[3026]));
                // Same prefix-and-separator scheme as above, but the value is passed to
                // NumberValue. This setting and the next feed the dimension list.
                setting = Options.GetText(aeCore.Strings[3028]);
                if (!string.IsNullOrEmpty(setting))
                {
                    int spc = setting.IndexOf(aeCore.Strings[1369]);
                    if (setting.StartsWith(aeCore.Strings[3029])) dimensionFilters.Add(aeCore.Strings[3030] + NumberValue(setting.Substring(spc + 1)));
                    if (setting.StartsWith(aeCore.Strings[3031])) dimensionFilters.Add(aeCore.Strings[3032] + NumberValue(setting.Substring(spc + 1)));
                    if (setting.StartsWith(aeCore.Strings[3033])) dimensionFilters.Add(aeCore.Strings[3034] + NumberValue(setting.Substring(spc + 1)));
                }
                setting = Options.GetText(aeCore.Strings[3035]);
                if (!string.IsNullOrEmpty(setting))
                {
                    int spc = setting.IndexOf(aeCore.Strings[1369]);
                    if (setting.StartsWith(aeCore.Strings[3029])) dimensionFilters.Add(aeCore.Strings[3036] + NumberValue(setting.Substring(spc + 1)));
                    if (setting.StartsWith(aeCore.Strings[3031])) dimensionFilters.Add(aeCore.Strings[3037] + NumberValue(setting.Substring(spc + 1)));
                }
                // This option reuses the Strings[3015] prefix that the Strings[3014] option also
                // uses, so both can add items with the same prefix.
                if (Options.HasValue(aeCore.Strings[3038])) metricFilters.Add(aeCore.Strings[3015] + FilterValue(aeCore.Strings[3038]));
                string dateFilter = Options.GetText(aeCore.Strings[3039]);
                if (!string.IsNullOrEmpty(dateFilter))
                {
                    // Only the Strings[3040] choice adds a date item. Its from and to dates are
                    // fetched, passed to CheckDates by ref, and joined with Strings[115]; other
                    // choices add nothing.
                    if (dateFilter == aeCore.Strings[3040])
                    {
                        string fromDate = await GetFromDateAsync("yyyy-MM-dd", cts);
                        string toDate = await GetToDateAsync("yyyy-MM-dd", cts);
                        CheckDates(ref fromDate, ref toDate, "yyyy-MM-dd");
                        dimensionFilters.Add(aeCore.Strings[3041] + fromDate + aeCore.Strings[115] + toDate);
                    }
                }
                // These four options go to metricFilters when Strings[3042] has a value, or to
                // dimensionFilters when only Strings[3051] has one. When neither has a value, they
                // are ignored.
                if (Options.HasValue(aeCore.Strings[3042]))
                {
                    if (Options.HasValue(aeCore.Strings[3043])) metricFilters.Add(aeCore.Strings[3044] + FilterValue(aeCore.Strings[3043]));
                    if (Options.HasValue(aeCore.Strings[3045])) metricFilters.Add(aeCore.Strings[3046] + FilterValue(aeCore.Strings[3045]));
                    if (Options.HasValue(aeCore.Strings[3047])) metricFilters.Add(aeCore.Strings[3048] + FilterValue(aeCore.Strings[3047]));
                    if (Options.HasValue(aeCore.Strings[3049])) metricFilters.Add(aeCore.Strings[3050] + FilterValue(aeCore.Strings[3049]));
                }
                else if (Options.HasValue(aeCore.Strings[3051]))
                {
                    if (Options.HasValue(aeCore.Strings[3043])) dimensionFilters.Add(aeCore.Strings[3044] + FilterValue(aeCore.Strings[3043]));
                    if (Options.HasValue(aeCore.Strings[3045])) dimensionFilters.Add(aeCore.Strings[3046] + FilterValue(aeCore.Strings[3045]));
                    if (Options.HasValue(aeCore.Strings[3047])) dimensionFilters.Add(aeCore.Strings[3048] + FilterValue(aeCore.Strings[3047]));
                    if (Options.HasValue(aeCore.Strings[3049])) dimensionFilters.Add(aeCore.Strings[3050] + FilterValue(aeCore.Strings[3049]));
                }
                if (Options.HasValue(aeCore.Strings[3052])) dimensionFilters.Add(aeCore.Strings[3053] + FilterValue(aeCore.Strings[3052]));
                setting = Options.GetText(aeCore.Strings[3054]);
                if (!string.IsNullOrEmpty(setting))
                {
                    int spc = setting.IndexOf(aeCore.Strings[1369]);
                    if (setting.StartsWith(aeCore.Strings[3029])) metricFilters.Add(aeCore.Strings[3055] + NumberValue(setting.Substring(spc + 1)));
                    if (setting.StartsWith(aeCore.Strings[3031])) metricFilters.Add(aeCore.Strings[3056] + NumberValue(setting.Substring(spc + 1)));
                    if (setting.StartsWith(aeCore.Strings[3033])) metricFilters.Add(aeCore.Strings[3057] + NumberValue(setting.Substring(spc + 1)));
                }
                if (Options.HasValue(aeCore.Strings[3058])) metricFilters.Add(aeCore.Strings[3059] + ListValue(aeCore.Strings[3058]));
                if (Options.HasValue(aeCore.Strings[3060])) dimensionFilters.Add(aeCore.Strings[3061] + FilterValue(aeCore.Strings[3060]));
                if (Options.HasValue(aeCore.Strings[3062])) dimensionFilters.Add(aeCore.Strings[3063] + FilterValue(aeCore.Strings[3062]));
                // A custom expression overrides both lists. The evaluated form takes precedence
                // over the plain text. The plain text gets the same backslash doubling as the
                // segment.
                if (Options.HasValue(aeCore.Strings[3064]))
                {
                    string exp = await Options.EvaluateAsync(Options.GetText(aeCore.Strings[3064]), cts) ?? string.Empty;
                    if (exp.Contains(aeCore.Strings[849])) exp = aeCore.CleanText(exp);
                    expression.Append(exp);
                }
                else if (Options.HasValue(aeCore.Strings[3065]))
                {
                    string exp = Options.GetText(aeCore.Strings[3065]);
                    if (exp.Contains(aeCore.Strings[849])) exp = aeCore.CleanText(exp);
                    if (exp.Contains("\\"))
                    {
                        exp = exp.Replace("\\", "\\\\");
                        exp = exp.Replace("\\\\\\\\", "\\\\");
                    }
                    expression.Append(exp);
                }
                // Lists are joined only when no custom expression was given. The dimension group
                // starts with Strings[3066], the metric group with Strings[3068], and every item
                // is prefixed with Strings[3067]. Items and the two groups are separated by
                // Strings[617]. Example: d1, d2 and m1 give 3066,3067 d1,617,3067 d2,617,3068,3067
                // m1.
                if (expression.Length == 0)
                {
                    if (dimensionFilters.Count > 0)
                    {
                        expression.Append(aeCore.Strings[3066]);
                        bool needSeparator = false;
                        foreach (string item in dimensionFilters)
                        {
                            if (needSeparator) expression.Append(aeCore.Strings[617]);
                            needSeparator = true;
                            expression.Append(aeCore.Strings[3067] + item);
                        }
                    }
                    if (metricFilters.Count > 0)
                    {
                        if (dimensionFilters.Count > 0) expression.Append(aeCore.Strings[617]);
                        expression.Append(aeCore.Strings[3068]);
                        bool needSeparator = false;
                        foreach (string item in metricFilters)
                        {
                            if (needSeparator) expression.Append(aeCore.Strings[617]);
                            needSeparator = true;
                            expression.Append(aeCore.Strings[3067] + item);
                        }
                    }
                }
                // A built expression gets the Strings[2942] prefix unless it already contains
                // Strings[2941], exactly like typed filter text. An empty expression leaves the
                // filter as it was.
                if (expression.Length > 0)
                {
                    filter = expression.ToString();
                    if (!filter.Contains(aeCore.Strings[2941])) filter = aeCore.Strings[2942] + filter;
                }
            }
            // Any non-empty filter changes dimensions. An empty value becomes Strings[3069],
            // otherwise Strings[3070] is prefixed. The result column whose header is Strings[3069]
            // is removed again after merging.
            if (!string.IsNullOrEmpty(filter))
            {
                if (string.IsNullOrEmpty(dimensions)) dimensions = aeCore.Strings[3069]; else dimensions = aeCore.Strings[3070] + dimensions;
            }

            // Each range is a JSON fragment without braces, holding "startDate" and "endDate" in
            // yyyy-MM-dd format. BuildRequest receives one fragment per request.
            List<string> ranges = new List<string>();
            DateTime startDate = System.DateTime.Today;
            DateTime endDate = System.DateTime.Today;
            // Without a named period, start and end come from the stored option values. They are
            // evaluated when they contain the marker and then shifted by OffsetDates, which also
            // honours previousYear.
            if (string.IsNullOrEmpty(datePeriod))
            {
                string startText = GetStartDate(Options.Values, "yyyy-MM-dd");
                if (startText.Contains(aeCore.Strings[56]))
                {
                    startText = await Options.EvaluateAsync(startText, "yyyy-MM-dd", cts) ?? string.Empty;
                }
                string endText = GetEndDate(Options.Values, "yyyy-MM-dd");
                if (endText.Contains(aeCore.Strings[56]))
                {
                    endText = await Options.EvaluateAsync(endText, "yyyy-MM-dd", cts) ?? string.Empty;
                }
                string offsetFrom = Options.GetText(aeCore.Strings[650]);
                string offsetTo = Options.GetText(aeCore.Strings[801]);
                OffsetDates(ref startText, ref endText, previousYear, offsetFrom, offsetTo);
                // Eight-character text made only of Strings[3071] characters is rebuilt from a
                // yyyyMMdd pattern. It becomes yyyy, then Strings[850], then MM, then
                // Strings[850], then dd, before the yyyy-MM-dd parse.
                if (startText.Length == 8)
                {
                    bool allDigits = true;
                    foreach (Char c in startText.ToCharArray())
                    {
                        if (aeCore.Strings[3071].Contains(c) == false)
                        {
                            allDigits = false;
                            break;
                        }
                    }
                    if (allDigits)
                    {
                        startText = startText.Substring(0, 4) + aeCore.Strings[850] + startText.Substring(4, 2) + aeCore.Strings[850] + startText.Substring(6, 2);
                    }
                }
                if (endText.Length == 8)
                {
                    bool allDigits = true;
                    foreach (Char c in endText.ToCharArray())
                    {
                        if (aeCore.Strings[3071].Contains(c) == false)
                        {
                            allDigits = false;
                            break;
                        }
                    }
                    if (allDigits)
                    {
                       endText = endText.Substring(0, 4) + aeCore.Strings[850] + endText.Substring(4, 2) + aeCore.Strings[850] + endText.Substring(6, 2);
                    }
                }
                // When both parses fail, the message depends on the cause: empty text, an
                // unevaluated marker, or some other format problem. When only one parse fails, the
                // message names just that date.
                bool ok1 = System.DateTime.TryParseExact(startText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate);
                bool ok2 = System.DateTime.TryParseExact(endText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate);
                if (!ok1 && !ok2)
                {
                    if (string.IsNullOrEmpty(startText) || string.IsNullOrEmpty(endText))
                    {
                        return aeCore.Error(aeCore.Strings[3072] + startText + aeCore.Strings[419] + endText);
                    }
                    else if (startText.Contains(aeCore.Strings[56]) || endText.Contains(aeCore.Strings[56]))
                    {
                        return aeCore.Error(aeCore.Strings[3073] + startText + aeCore.Strings[419] + endText);
                    }
                    else
                    {
                        return aeCore.Error(aeCore.Strings[3074] + startText + aeCore.Strings[419] + endText);
                    }                    
                }
                if (!ok1)
                {
                    return aeCore.Error(aeCore.Strings[3075] + startText);
                }
                if (!ok2)
                {
                    return aeCore.Error(aeCore.Strings[3076] + endText);
                }
            }
            else
            {
                // A named period is counted back from today, or from the same day a year earlier
                // when previousYear is set. An unrecognised period leaves start and end both on
                // that base day.
                if (previousYear)
                {
                    startDate = System.DateTime.Today.AddYears(-1);
                    endDate = System.DateTime.Today.AddYears(-1);
                }
                else
                {
                    startDate = System.DateTime.Today;
                    endDate = System.DateTime.Today;
                }
                if (datePeriod == aeCore.Strings[2856])
                {
                    startDate = endDate.AddDays(-1);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePeriod == aeCore.Strings[2857])
                {
                    // Relative periods end the day before the base and contain exactly that many
                    // days. Example: the seven-day choice runs from base minus 7 to base minus 1,
                    // which is seven days.
                    startDate = endDate.AddDays(-7);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePeriod == aeCore.Strings[2881])
                {
                    startDate = endDate.AddDays(-14);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePeriod == aeCore.Strings[2863])
                {
                    startDate = endDate.AddDays(-30);
                    endDate = endDate.AddDays(-1);
                }
                else if (datePeriod == aeCore.Strings[2865])
                {
                    // The monthly choice covers the whole calendar month before the base day's
                    // month, from its first day to the day before the current month starts. Both
                    // branches compute the same window.
                    if (previousYear)
                    {
                        System.DateTime monthStart = new DateTime(endDate.Year, endDate.Month, 1);
                        startDate = monthStart.AddMonths(-1);
                        endDate = monthStart.AddDays(-1);
                    }
                    else
                    {
                        System.DateTime monthStart = new DateTime(endDate.Year, endDate.Month, 1);
                        startDate = monthStart.AddMonths(-1);
                        endDate = monthStart.AddDays(-1);
                    }
                }
            }
            // Reversed dates are swapped, so every later step can rely on start not being after
            // end.
            if (startDate > endDate)
            {
                DateTime swap = endDate;
                endDate = startDate;
                startDate = swap;
            }

            // The comparison option replaces the window with an earlier one. With a named period,
            // the new end is the day before the old start, and the old start moves back by the
            // period length. Example: the seven-day window base-7..base-1 becomes base-14..base-8.
            if (comparePrevious)
            {
                if (!string.IsNullOrEmpty(datePeriod))
                {
                    endDate = startDate.AddDays(-1);

                    if (datePeriod == aeCore.Strings[2856])
                    {
                        startDate = startDate.AddDays(-1);
                    }
                    else if (datePeriod == aeCore.Strings[2857])
                    {
                        startDate = startDate.AddDays(-7);
                    }
                    else if (datePeriod == aeCore.Strings[2881])
                    {
                        startDate = startDate.AddDays(-14);
                    }
                    else if (datePeriod == aeCore.Strings[2863])
                    {
                        startDate = startDate.AddDays(-30);
                    }
                    else if (datePeriod == aeCore.Strings[2865])
                    {
                        startDate = startDate.AddMonths(-1);
                    }
                }
                else if (!string.IsNullOrEmpty(Options.GetText(aeCore.Strings[801])))
                {
                    // With an offset-to value, the comparison window is rebuilt. The end text is
                    // the day before the current start, and OffsetDates shifts both texts. Either
                    // parse failing stops the run with both texts in the message.
                    string startText = aeCore.Strings[280];
                    string endText = startDate.AddDays(-1).ToString("yyyy-MM-dd");
                    string offsetFrom = Options.GetText(aeCore.Strings[650]);
                    string offsetTo = Options.GetText(aeCore.Strings[801]);
                    OffsetDates(ref startText, ref endText, previousYear, offsetFrom, offsetTo);
                    bool ok1 = DateTime.TryParseExact(startText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate);
                    bool ok2 = DateTime.TryParseExact(endText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate);
                    if (!ok1 || !ok2)
                    {
                        return aeCore.Error(aeCore.Strings[3077] + startText + aeCore.Strings[1369] + endText);
                    }
                }
                else
                {
                    // Otherwise the comparison window has the same length and ends the day before
                    // the current start. Example: a ten-day window S..S+9 has a span of 9 days, so
                    // it becomes S-10..S-1.
                    TimeSpan span = endDate - startDate;
                    endDate = startDate.AddDays(-1);
                    startDate = endDate.AddDays(-span.TotalDays);
                }
            }

            // The end is clamped to today. A start still after today cannot be clamped and is
            // reported with both dates.
            if (endDate > DateTime.Today)
            {
                endDate = DateTime.Today;
            }
            if (startDate > DateTime.Today)
            {
                return aeCore.Error(aeCore.Strings[3078] + startDate.ToString("yyyy-MM-dd") + aeCore.Strings[419] + endDate.ToString("yyyy-MM-dd"));
            }

            // Splitting picks a granularity from the dimension names. The checks run in fixed
            // order and the first match wins. With no match, a status message is shown and a
            // single range is used.
            if (splitRanges)
            {
                string period = null;
                if (!string.IsNullOrEmpty(dimensions))
                {
                    if (dimensions.Contains(aeCore.Strings[3079]) || dimensions.Contains(aeCore.Strings[3080]) || dimensions.Contains(aeCore.Strings[3081])) period = aeCore.Strings[2889]; else if (dimensions.Contains(aeCore.Strings[3082]) || dimensions.Contains(aeCore.Strings[3083]) || dimensions.Contains(aeCore.Strings[3084])) period = aeCore.Strings[2885]; else if (dimensions.Contains(aeCore.Strings[3085]) || dimensions.Contains(aeCore.Strings[3086])) period = aeCore.Strings[2887]; else if (dimensions.Contains(aeCore.Strings[3087]) || dimensions.Contains(aeCore.Strings[3088]) || dimensions.Contains(aeCore.Strings[3089])) period = aeCore.Strings[2883]; else if (dimensions.Contains(aeCore.Strings[3090])) period = aeCore.Strings[3091]; else if (dimensions.Contains(aeCore.Strings[3092])) period = aeCore.Strings[3093];
                }
                if (period == aeCore.Strings[2889])
                {
                    // Day split: one range per calendar day, inclusive of both ends.
                    for (DateTime day = startDate; day.Date <= endDate.Date; day = day.AddDays(1))
                    {
                        string range = "\"startDate\":\"" + day.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + day.ToString("yyyy-MM-dd") + "\"";
                        ranges.Add(range);
                    }
                }
                else if (period == aeCore.Strings[2885])
                {
                    // Week split: the loop steps 7 days from startDate. Each range runs from day
                    // moved back by DaysSince(day, Sunday) to six days after that point, clamped
                    // to the window. The loop bound extends endDate by the same rule so the last
                    // partial week is included.
                    for (DateTime day = startDate; day <= endDate.AddDays(6 - aeCore.DaysSince(endDate, DayOfWeek.Sunday)); day = day.AddDays(7))
                    {
                        DateTime from = day.AddDays(-aeCore.DaysSince(day, DayOfWeek.Sunday));
                        if (from < startDate) from = startDate;
                        DateTime to = day.AddDays(6 - aeCore.DaysSince(day, DayOfWeek.Sunday));
                        if (to > endDate) to = endDate;
                        string range = "\"startDate\":\"" + from.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + to.ToString("yyyy-MM-dd") + "\"";
                        ranges.Add(range);
                    }
                }
                else if (period == aeCore.Strings[2887])
                {
                    // This is the same week split anchored on Monday instead of Sunday.
                    for (DateTime day = startDate; day <= endDate.AddDays(6 - aeCore.DaysSince(endDate, DayOfWeek.Monday)); day = day.AddDays(7))
                    {
                        DateTime from = day.AddDays(-aeCore.DaysSince(day, DayOfWeek.Monday));
                        if (from < startDate) from = startDate;
                        DateTime to = day.AddDays(6 - aeCore.DaysSince(day, DayOfWeek.Monday));
                        if (to > endDate) to = endDate;
                        string range = "\"startDate\":\"" + from.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + to.ToString("yyyy-MM-dd") + "\"";
                        ranges.Add(range);
                    }
                }
                else if (period == aeCore.Strings[2883])
                {
                    // Month split: one range per calendar month that the window touches, clamped
                    // to the window. Example: a window starting mid-month begins with a range from
                    // that start date to the month's last day.
                    DateTime firstMonth = new DateTime(startDate.Year, startDate.Month, 1);
                    DateTime last = new DateTime(endDate.Year, endDate.Month, 1).AddMonths(1).AddDays(-1);
                    for (DateTime month = firstMonth; month <= last; month = month.AddMonths(1))
                    {
                        DateTime from = month;
                        if (from < startDate) from = startDate;
                        DateTime to = month.AddMonths(1).AddDays(-1);
                        if (to > endDate) to = endDate;
                        string range = "\"startDate\":\"" + from.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + to.ToString("yyyy-MM-dd") + "\"";
                        ranges.Add(range);
                    }
                }
                else if (period == aeCore.Strings[3091])
                {
                    // Year split: one range per calendar year that the window touches, each
                    // clamped to startDate and endDate.
                    DateTime yearStart = new DateTime(startDate.Year, 1, 1);
                    for (DateTime year = yearStart; year <= new DateTime(endDate.Year, 12, 31); year = year.AddYears(1))
                    {
                        DateTime from = year;
                        if (from < startDate) from = startDate;
                        DateTime to = year.AddYears(1).AddDays(-1);
                        if (to > endDate) to = endDate;
                        string range = "\"startDate\":\"" + from.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + to.ToString("yyyy-MM-dd") + "\"";
                        ranges.Add(range);
                    }
                }
                else if (period == aeCore.Strings[3093])
                {
                    int firstYear = startDate.Year;
                    // Each year's boundary is January 4 moved back by DaysSince(January 1,
                    // Friday). A date before its year's boundary belongs to the previous year, so
                    // firstYear or lastYear drops by one. Consecutive boundaries bound each range.
                    if (startDate < new DateTime(startDate.Year, 1, 4).AddDays(-aeCore.DaysSince(new DateTime(startDate.Year, 1, 1), DayOfWeek.Friday))) firstYear -= 1;
                    int lastYear = endDate.Year;
                    if (endDate < new DateTime(endDate.Year, 1, 4).AddDays(-aeCore.DaysSince(new DateTime(endDate.Year, 1, 1), DayOfWeek.Friday))) lastYear -= 1;
                    for (int y = firstYear; y <= lastYear; y++)
                    {
                        DateTime start = new DateTime(y, 1, 4).AddDays(-aeCore.DaysSince(new DateTime(y, 1, 1), DayOfWeek.Friday));
                        DateTime from = start;
                        if (from < startDate) from = startDate;
                        DateTime to = new DateTime(y + 1, 1, 4).AddDays(-aeCore.DaysSince(new DateTime(y + 1, 1, 1), DayOfWeek.Friday)).AddDays(-1);
                        if (to > endDate) to = endDate;
                        string range = "\"startDate\":\"" + from.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + to.ToString("yyyy-MM-dd") + "\"";
                        ranges.Add(range);
                    }
                }
                else
                {
                    aeCore.Current.ShowStatus(aeCore.Strings[3094]);
                    ranges.Add("\"startDate\":\"" + startDate.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + endDate.ToString("yyyy-MM-dd") + "\"");
                }
            }
            else
            {
                ranges.Add("\"startDate\":\"" + startDate.ToString("yyyy-MM-dd") + "\",\"endDate\":\"" + endDate.ToString("yyyy-MM-dd") + "\"");
            }


            // Every request for every range and property is sent with this one method.
            string method = "POST";

            try
            {
                // The status shows the range count, the running request number and the property
                // count. requestNumber advances by the range count per property. Example: with
                // three ranges and two properties, it reads 1 and then 4.
                int rangeCount = ranges.Count();
                int requestNumber = 1;

                foreach (var property in properties)
                {
                    // Empty entries can remain from the path that only evaluates the first
                    // property, so they are skipped here.
                    if (string.IsNullOrEmpty(property))
                    {
                        continue;
                    }
                    aeCore.Current.ShowStatus(aeCore.Strings[125] + rangeCount.ToString() + aeCore.Strings[3095] + requestNumber.ToString() + aeCore.Strings[2168] + properties.Count().ToString());
                    if (cts.IsCancellationRequested)
                    {
                        return aeCore.Error(aeCore.Strings[47]);
                    }
                    requestNumber += ranges.Count();

                    string propertyName = aeCore.Strings[280];
                    int numberColumn = -1; // first numeric column id
                    int lookupColumnIndex = -1; // lookup column id
                    int firstColumn = 0; // starting column id
                    
                    ResultTable table = new ResultTable();

                    List<Task> tasks = new List<Task>();
                    int pageCount = 0;
                    // pageTables is cleared for each property, so pages from the previous property
                    // are never merged into this table.
                    pageTables.Clear();
                                
                    string rangeEnd = aeCore.Strings[280];
                    // The semaphore allows four requests in flight. WaitAsync runs before each
                    // task starts, and Release sits in finally so a failed request still frees its
                    // slot.
                    var semaphore = new SemaphoreSlim(4);
                    foreach (string range in ranges)
                    {
                        // The end date is the 10 characters just before the closing quote of the
                        // range fragment. The last range's value is used later in the output file
                        // name.
                        rangeEnd = range.Substring(range.Length - 11, 10);
                        StringBuilder requestBody = new StringBuilder();
                        StringBuilder requestInfo = new StringBuilder();

                        // Each range gets its own builders, which BuildRequest fills by ref.
                        // Concurrent tasks therefore never share a request body.
                        BuildRequest(property, range, metrics, dimensions, segment, sortList, filter, limit, buildOption1, buildOption2, ref requestBody, ref requestInfo);

                        // page is copied because pageCount is incremented after the task is
                        // created. Capturing pageCount itself would give tasks wrong page numbers.
                        int page = pageCount; // local copy for lambda capture

                        await semaphore.WaitAsync();

                        tasks.Add(Task.Run(async () =>
                        {
                            try
                            {
                                await SendRequestAsync(folder, method, requestBody, requestInfo, page, sendOption1, sendOption2, sendOption3, null, limit, sendOption4, sendOption5, cts);
                            }
                            finally
                            {
                                semaphore.Release();
                            }
                        }));
                        pageCount++;
                    }

                    // Awaiting WhenAll rethrows a failed request's exception. The outer catch
                    // turns it into an error for the whole run.
                    await Task.WhenAll(tasks);

                    if (cts.IsCancellationRequested)
                    {
                        return aeCore.Error(aeCore.Strings[47]);
                    }
                    
                    // Pages are appended in page order, not completion order. Indices absent from
                    // pageTables are skipped.
                    for (int page = 0; page < pageCount; page++)
                    {
                        if (pageTables.ContainsKey(page)) table.Append(pageTables[page]);
                    }

                    var headers = table.Headers;
                    // The leading Strings[3069] column exists only because a filter changed the
                    // dimensions above, so it is dropped before columns are inspected.
                    if (headers.Count > 0 && headers[0] == aeCore.Strings[3069])
                    {
                        table.RemoveColumn(0);
                    }

                    // Go through columns
                    for (int c = 0; c < headers.Count(); c++)
                    {
                        // Only when a lookup column name is set does this pass record its index
                        // and the first column of type 2 (numbers). Those two indices drive the
                        // pivot below.
                        if (headers.ContainsKey(c))
                        {
                            if (!string.IsNullOrEmpty(lookupColumn))
                            {
                                if (headers[c] == lookupColumn) lookupColumnIndex = c;
                                else if (table.GetColumnType(c) == 2 && numberColumn < 0)
                                {
                                    numberColumn = c;
                                }
                            }

                            // Replace header ids with their names
                            if (!string.IsNullOrEmpty(headers[c]) && headers[c].StartsWith(aeCore.Strings[2812]))
                            {
                                // Headers starting with Strings[2812] are treated as ids and
                                // replaced by the first headerNames entry whose Id matches.
                                // Headers with no match keep their id.
                                foreach (var headerName in headerNames)
                                {
                                    if (headerName.Id == headers[c])
                                    {
                                        headers[c] = headerName.Name;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The column order passed to Lookup lists every column except the lookup and
                    // number columns. firstColumn is 0 here, so the offsets add nothing.
                    if (lookupColumnIndex > -1)
                    {
                        List<int> columnOrder = new List<int>();
                        for (int i = 0; i < firstColumn; i++)
                        {
                            columnOrder.Add(i);
                        }
                        for (int c = firstColumn; c < table.Headers.Count(); c++)
                        {
                            if (c != lookupColumnIndex + firstColumn && c != numberColumn + firstColumn) columnOrder.Add(c);
                        }
                        table.Lookup(columnOrder, lookupColumnIndex + firstColumn, numberColumn + firstColumn);
                    }

                    // Only columns of type 1 (text) are candidates. A column is converted when
                    // every non-null cell parses as a number. Null cells stay null, and the first
                    // unparseable cell leaves the whole column as text.
                    if (numbersAsNumbers) // Treat numbers as numbers
                    {
                        var textColumns = new List<int>();
                        foreach (var column in table.ColumnTypes.Keys)
                        {
                            if (table.ColumnTypes[column] == 1) textColumns.Add(column);
                        }
                        foreach (int column in textColumns)
                        {
                            var values = table.TextColumns[column];
                            int count = values.Count();
                            var numbers = new List<double?>();
                            bool allNumbers = false;
                            for (int r = 0; r < count; r++)
                            {
                                string text = values[r];
                                if (text == null)
                                {
                                    numbers.Add(null);
                                }
                                else
                                {
                                    double number;
                                    bool ok;
                                    // NumberStyles.Any with the invariant culture accepts
                                    // thousands separators and signs. Example: "1,234.5" parses as
                                    // 1234.5.
                                    ok = double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number);
                                    if (ok)
                                    {
                                        allNumbers = true;
                                        numbers.Add(number);
                                    }
                                    else
                                    {
                                        allNumbers = false;
                                        break;
                                    }
                                }
                            }
                            if (allNumbers)
                                table.SetNumberColumn(column, numbers);
                        }
                    }

                    // With several properties, two columns are added at the front of every row:
                    // the property id and propertyName. This keeps rows from different properties
                    // apart after they are appended together.
                    if (properties.Count > 1)
                    {
                        List<string> propertyColumn = new List<string>();
                        List<string> nameColumn = new List<string>();
                        var rc = table.RowCount;
                        for (int r = 0; r < rc; r++)
                        {
                            propertyColumn.Add(property);
                            nameColumn.Add(propertyName);
                        }
                        table.InsertColumn(0, propertyColumn, aeCore.Strings[3096]);
                        table.InsertColumn(1, nameColumn, aeCore.Strings[3097]);
                    }

                    int rowCount = -1; // Row count
                    string outputFile = null;
                    if (!string.IsNullOrEmpty(outputFolder) && !string.IsNullOrEmpty(outputFileName))
                    {
                        try
                        {
                            // A trailing backslash is added so the file name can be appended
                            // directly to the folder.
                            if (outputFolder.EndsWith("\\") == false)
                            {
                                outputFolder += "\\";
                            }
                            try
                            {
                                if (aeCore.DirectoryExists(outputFolder))
                                {
                                    // The Strings[3098] placeholder becomes the last range's end
                                    // date and Strings[3099] becomes the property. An existing
                                    // file is deleted first, because the writes below only append.
                                    outputFile = outputFolder + outputFileName.Replace(aeCore.Strings[3098], rangeEnd).Replace(aeCore.Strings[3099], property);
                                    if (aeCore.FileExists(outputFile)) aeCore.DeleteFile(outputFile);
                                }
                            }
                            catch
                            {
                                return aeCore.Error(aeCore.Strings[3100] + outputFile);
                            }

                            if (rowCount == -1)
                            {
                                // The format follows the output file's extension, compared without
                                // regard to case. A Strings[3101] ending writes tab-separated
                                // text. Anything else writes CSV with quoted headers and quotes
                                // doubled.
                                bool tsv = outputFile.EndsWith(aeCore.Strings[3101], StringComparison.InvariantCultureIgnoreCase);
                                StringBuilder rows = new StringBuilder();
                                StringBuilder header = new StringBuilder();

                                for (int c = 0; c < table.Headers.Count(); c++)
                                {
                                    if (c > 0)
                                    {
                                        if (tsv) header.Append("\t");
                                        else header.Append(aeCore.Strings[150]);
                                    }
                                    if (!tsv) header.Append("\"");
                                    header.Append(tsv ? table.Headers[c] : table.Headers[c]?.Replace("\"", "\"\""));
                                    if (!tsv) header.Append("\"");
                                }
                                header.AppendLine();
                                aeCore.AppendToFile(outputFile, header.ToString());

                                rowCount = 0;
                                for (int r = 0; r < table.RowCount; r++)
                                {
                                    for (int c = 0; c < table.Headers.Count(); c++)
                                    {
                                        if (tsv)
                                        {
                                            if (c > 0)
                                            {
                                                rows.Append("\t");
                                            }
                                            // TSV cells are written raw. Numbers use ToString()
                                            // without a culture, so they follow the current
                                            // culture, and object cells are written only when they
                                            // hold a DateTime.
                                            if (table.ColumnTypes[c] == 1)
                                            {
                                                rows.Append(table.TextColumns[c][r]);
                                            }
                                            else if (table.ColumnTypes[c] == 2)
                                            {
                                                rows.Append(table.NumberColumns[c][r].ToString());
                                            }
                                            else if (table.ColumnTypes[c] == 3)
                                            {
                                                var o = table.ObjectColumns[c][r];
                                                if (o != null && o.GetType() == typeof(DateTime))
                                                {
                                                    rows.Append(((DateTime)o).ToString("yyyy-MM-dd"));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (c > 0)
                                            {
                                                rows.Append(aeCore.Strings[150]);
                                            }
                                            if (table.ColumnTypes[c] == 1)
                                            {
                                                // In CSV, text cells are wrapped in quotes, and
                                                // quotes inside the text are doubled.
                                                rows.Append("\"");
                                                rows.Append(table.TextColumns[c][r]?.Replace("\"", "\"\""));
                                                rows.Append("\"");
                                            }
                                            else if (table.ColumnTypes[c] == 2)
                                            {
                                                // CSV numbers use the invariant culture, so the
                                                // decimal point does not depend on machine settings.
                                                // Example: 2.5 is always written as 2.5.
                                                rows.Append(Convert.ToString(table.NumberColumns[c][r], CultureInfo.InvariantCulture));
                                            }
                                            else if (table.ColumnTypes[c] == 3)
                                            {
                                                // Object cells are written only when they hold a
                                                // DateTime, formatted yyyy-MM-dd. Any other object
                                                // leaves the cell empty between separators.
                                                var o = table.ObjectColumns[c][r];
                                                if (o != null && o.GetType() == typeof(DateTime))
                                                {
                                                    rows.Append(((DateTime)o).ToString("yyyy-MM-dd"));
                                                }
                                            }
                                        }
                                    }
                                    rows.AppendLine();
                                }
                                aeCore.AppendToFile(outputFile, rows.ToString());
                            }

                            // Memory clean up
                            var written = table.RowCount;
                            table = new ResultTable();
                            List<string> summary = new List<string>();
                            summary.Add(aeCore.Strings[3102] + (rowCount + written).ToString() + aeCore.Strings[3103] + outputFile);
                            table.addColumn(summary, aeCore.Strings[104]);
                        }
                        catch (Exception e)
                        {
                            // A file-writing error is logged in full and ends the run, so later
                            // properties are not processed.
                            aeCore.LogError(aeCore.Strings[3104], e.ToString());
                            return aeCore.Error(aeCore.Strings[3105] + e.Message);
                        }
                    }

                    // The first property's table becomes the result and later ones are appended.
                    // With file output, this builds a list of summary rows.
                    if (result.RowCount == 0)
                        result = table;
                    else
                        result.Append(table);
                }
            }
            catch (Exception e)
            {
                // Any other exception, including one rethrown by WhenAll, is logged with its full
                // text and returned as an error.
                aeCore.LogError(aeCore.Strings[2898], e.ToString());
                return aeCore.Error(aeCore.Strings[3106] + e.Message);
            }

            // Pending finalizers run before the collection, so objects freed by finalizers can be
            // reclaimed in the same Collect.
            GC.WaitForPendingFinalizers();
            GC.Collect();

            return result.objects();
        }

    }
}
