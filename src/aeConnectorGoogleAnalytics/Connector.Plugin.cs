using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleAnalytics
{
    /// <summary>
    /// The plug-in members the host calls (menu, pickers, data jobs), the shared state of the
    /// report parts, and the names the parts use for each other's members.
    /// </summary>
    internal partial class Connector : ConnectorPlugin<Connector>
    {
        public Connector() { }

        public Connector(CommandEngine host) : base(host)
        {
            Ae3vqz8x = this;
            Instance = this;
        }

        internal static Connector Ae3vqz8x { get => Instance; set => Instance = value; }

        public static string Aeq9x8yJ { get; } = "Google Analytics";

        /// <summary>
        /// Menu categories: the accounts entry every connector has, then one entry per report job;
        /// the value is the word the engine hands back to Aeg9xg.
        /// </summary>
        public static NameValueCollection AeQYZ2v
        {
            get
            {
                NameValueCollection options = new NameValueCollection();
                options.Add(aeCore.g[1287], aeCore.g[1287]);
                options.Add("Report", nameof(Ae3w7x6z));
                options.Add("Realtime", nameof(AeYxz));
                options.Add("Core Reports", nameof(Run));
                options.Add("Multi-Channel Funnels", nameof(Aew9xQ));
                return options;
            }
        }

        public string AeQB2z9x() { return Aeq9x8yJ; }
        public NameValueCollection Ae2qg4jj() { return AeQYZ2v; }

        public async Task<List<string>> AeQQGW(string action, List<string> values, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return values;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            AeQwWX = values ?? new List<string>();

            // The report jobs' pages, each opened with the current selections.
            string page = null;
            if (action == aeCore.g[293] + nameof(Ae3w7x6z)) page = "/googleanalytics/ga4reports";
            else if (action == aeCore.g[293] + nameof(AeYxz)) page = "/googleanalytics/ga4realtime";
            else if (action == aeCore.g[293] + nameof(Run)) page = "/googleanalytics/corereports";
            else if (action == aeCore.g[293] + nameof(Aew9xQ)) page = "/googleanalytics/mcfreports";
            if (page != null) return await AeXJ9wj.Ae5qVyv(page, AeQwWX, 700, 800, cts);

            return values;
        }

        public async Task<object> Aeg9xg(string action, string message, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            object result = null;
            if (action == aeCore.g[495] + nameof(Ae3w7x6z)) result = await Ae3w7x6z(message, cts);
            else if (action == aeCore.g[495] + nameof(AeYxz)) result = await AeYxz(message, cts);
            else if (action == aeCore.g[495] + nameof(Run)) result = await Run(message, cts);
            else if (action == aeCore.g[495] + nameof(Aew9xQ)) result = await Aew9xQ(message, cts);

            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            return result;
        }

        /// <summary>
        /// Base address of the service requests. Its text is not in the source; tests point it at
        /// 127.0.0.1.
        /// </summary>
        internal static string Aeg1wW { get; set; } = string.Empty;

        /// <summary>Time of the last throttled request.</summary>
        internal static DateTime AeX7vWb = DateTime.MinValue;

        internal static JsonDecoder SharedJsonDecoder => aeCore.SharedJsonDecoder;

        /// <summary>Account summaries: accounts with their properties.</summary>
        internal List<AccountSummary> Aeq8w4wZ = new List<AccountSummary>();

        /// <summary>Tables downloaded by the parallel requests, keyed by request index.</summary>
        internal ConcurrentDictionary<int, ResultTable> AexXZ4x = new ConcurrentDictionary<int, ResultTable>();
        internal ConcurrentDictionary<int, ResultTable> pageTables => AexXZ4x;

        /// <summary>Field metadata of the current property, keyed by field name.</summary>
        internal Dictionary<string, FieldMetadata> AeXZ7jY = new Dictionary<string, FieldMetadata>();

        /// <summary>Texts replaced in column names (value) by their key.</summary>
        internal Dictionary<string, string> Ae8jwxb = new Dictionary<string, string>();

        /// <summary>Header id/name pairs of the core reports.</summary>
        internal HeaderName[] headerNames = null;

        // The columns of the JSON tree walk (AeJ6xvQ).
        internal Dictionary<int, string> Aejk8zw = new Dictionary<int, string>();
        internal Dictionary<int, List<string>> Ae2xv3gY = new Dictionary<int, List<string>>();
        internal Dictionary<int, List<double?>> Ae3j2wzj = new Dictionary<int, List<double?>>();
        internal bool Aexz0xg = false;
        internal HashSet<string> Ae1xJ4w3y = new HashSet<string>();

        // The field-compatibility lists (AeQG6y2k, AeJq9b1k, AeJXq6q, Ae3xQbj).
        internal List<List<string>> AeKjJz = new List<List<string>>();
        internal Dictionary<string, List<int>> AeXWG5q = new Dictionary<string, List<int>>();
        internal List<int> Aej8bZ5w = new List<int>();

        /// <summary>
        /// Reloads the field-compatibility lists. Their source is not in the source code, so the
        /// lists are left empty.
        /// </summary>
        internal void Ae3jYK9y()
        {
            AeKjJz.Clear();
        }

        // Names the parts use for members written under other names.
        internal static string AeX1qK0z(Dictionary<string, object> parameters, string dateFormat) => RelativeStartDate(parameters, dateFormat);
        internal static string Ae2x0yX8z(Dictionary<string, object> parameters, string dateFormat) => RelativeEndDate(parameters, dateFormat);
        internal static void Aejb8jY(ref string startDate, ref string endDate, bool previousYear, string periodCount, string periodUnit) => RelativeCalculation(ref startDate, ref endDate, previousYear, periodCount, periodUnit);
        internal static string GetStartDate(Dictionary<string, object> parameters, string dateFormat) => RelativeStartDate(parameters, dateFormat);
        internal static string GetEndDate(Dictionary<string, object> parameters, string dateFormat) => RelativeEndDate(parameters, dateFormat);
        internal static void OffsetDates(ref string startDate, ref string endDate, bool previousYear, string periodCount, string periodUnit) => RelativeCalculation(ref startDate, ref endDate, previousYear, periodCount, periodUnit);
        internal Task<MetadataColumn[]> Aeq8gBX(string connection, CancellationTokenSource cts) => GetProfiles(connection, cts);
        internal MetadataColumn[] AeJYzV() => GetApps();
        internal void Ae4kqqw() => Throttle();
        internal Task<string> CheckPropertiesAsync(string account, CancellationTokenSource cts) => Ae0qz3xY(account, cts);
        private Task<string> GetFromDateAsync(string dateFormat, CancellationTokenSource cts) => AeXJ9wj.AeJ5qxK(dateFormat, cts);
        private Task<string> GetToDateAsync(string dateFormat, CancellationTokenSource cts) => AeXJ9wj.Ae0jvQx(dateFormat, cts);
        private void CheckDates(ref string startDate, ref string endDate, string dateFormat) => AeXJ9wj.Aejb8jY(ref startDate, ref endDate, dateFormat);

        /// <summary>The host's options under the names the core-report part reads them by.</summary>
        internal static class Options
        {
            internal static Dictionary<string, object> Values => AeXJ9wj.Ae6jbjG;
            internal static string GetText(string key) => AeXJ9wj.Ae2x1kQv(key);
            internal static bool IsChecked(string key) => AeXJ9wj.Ae1qZK0x(key);
            internal static bool HasValue(string key) => AeXJ9wj.Ae8jqXY(key);
            internal static List<string> GetList(string key) => AeXJ9wj.Aeq7k3bZ(key);
            internal static Task<string> EvaluateAsync(string expression, CancellationTokenSource cts) => AeXJ9wj.Ae9qJy0q(expression, cts);
            internal static Task<string> EvaluateAsync(string expression, string format, CancellationTokenSource cts) => AeXJ9wj.Ae9qJy0q(expression, format, cts);
        }

        /// <summary>The host's options under the names the filter part reads them by.</summary>
        internal static class UtilityFunctions
        {
            internal static string GetParameter(string key) => AeXJ9wj.Ae2x1kQv(key);
            internal static string GetParameter(string key, string format) => AeXJ9wj.Ae2x1kQv(key, format);
            internal static Task<string> EvaluateDateExpressionAsync(string expression, string format, CancellationTokenSource cts) => AeXJ9wj.Ae9qJy0q(expression, format, cts);
        }

        /// <summary>The account store under the names the core-report part reads it by.</summary>
        internal static class Folders
        {
            internal static string GetDefaultFolder() => AeX3bzB.Aeq3jQk();
            internal static bool Exists(string account) => AeX3bzB.AegV0k(account);
        }

        // Filter values of the core reports: the text is escaped the way the filter expression
        // needs it ('\', ';' and ',' take a backslash).
        private static string EscapeFilter(string value) => (value ?? string.Empty).Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,");
        private string FilterValue(string key) => EscapeFilter(Options.GetText(key));
        private string ListValue(string key) => string.Join("|", Options.GetList(key).Select(EscapeFilter));
        private string MatchValue(string value) => EscapeFilter(value);
        private string NumberValue(string value) => (value ?? string.Empty).Trim();

        /// <summary>
        /// Loads the account summaries (accounts with their properties) into Aeq8w4wZ. The
        /// service address and the reply's field names are not in the source: without a token
        /// the code's own no-token text is returned, otherwise the list stays as it is.
        /// </summary>
        internal async Task<string> Ae8gz4g(string account, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return aeCore.g[47];
            string token = await AeX3bzB.Ae8bKb(account, false, cts);
            if (string.IsNullOrEmpty(token)) return aeCore.g[2824];
            return null;
        }

        /// <summary>Loads the account summaries when they are not loaded yet.</summary>
        internal async Task<string> Ae0qz3xY(string account, CancellationTokenSource cts)
        {
            if (Aeq8w4wZ.Count > 0) return null;
            return await Ae8gz4g(account, cts);
        }

        /// <summary>
        /// Access check of a property, which also loads its field metadata into AeXZ7jY. The
        /// service address and the reply's field names are not in the source; see Ae8gz4g.
        /// </summary>
        internal async Task<string> AeQW1zK(string account, string property, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return aeCore.g[47];
            string token = await AeX3bzB.Ae8bKb(account, false, cts);
            if (string.IsNullOrEmpty(token)) return aeCore.g[2824];
            return null;
        }

        /// <summary>
        /// Header id/name pairs of the core reports for an account. Their source is not in the
        /// source code; none are loaded.
        /// </summary>
        private async Task<HeaderName[]> LoadHeaderNamesAsync(string account, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            await Task.CompletedTask;
            return new HeaderName[0];
        }

        /// <summary>
        /// Writes the body of a report request: dimensions, metrics, the date range fragment,
        /// the filter fragments, the row limit and the order of the extra fields; meta receives
        /// the request path of the property.
        /// </summary>
        internal void AeQk6zk(string property, List<string> dimensions, List<string> metrics, string range, int limit, string filterJson, List<string> orderBy, ref StringBuilder body, ref StringBuilder meta)
        {
            WriteReportBody(dimensions, metrics, range, limit, filterJson, orderBy, body);
            meta.Append(property).Append(":runReport");
        }

        /// <summary>The realtime form of AeQk6zk: no date range.</summary>
        internal void Ae3vZj(string property, List<string> dimensions, List<string> metrics, string range, int limit, string filterJson, List<string> orderBy, ref StringBuilder body, ref StringBuilder meta)
        {
            WriteReportBody(dimensions, metrics, range, limit, filterJson, orderBy, body);
            meta.Append(property).Append(":runRealtimeReport");
        }

        private static void WriteReportBody(List<string> dimensions, List<string> metrics, string range, int limit, string filterJson, List<string> orderBy, StringBuilder body)
        {
            body.Append('{');
            body.Append("\"dimensions\":[").Append(string.Join(",", dimensions.Select(d => "{\"name\":\"" + d + "\"}"))).Append(']');
            body.Append(",\"metrics\":[").Append(string.Join(",", metrics.Select(m => "{\"name\":\"" + m + "\"}"))).Append(']');
            if (!string.IsNullOrEmpty(range)) body.Append(",\"dateRanges\":[{").Append(range).Append("}]");
            if (!string.IsNullOrEmpty(filterJson)) body.Append(',').Append(filterJson);
            if (orderBy != null && orderBy.Count > 0)
            {
                body.Append(",\"orderBys\":[");
                for (int i = 0; i < orderBy.Count; i++)
                {
                    if (i > 0) body.Append(',');
                    string field = orderBy[i].TrimStart('-');
                    string kind = metrics.Contains(field) ? "metric" : "dimension";
                    string key = kind == "metric" ? "metricName" : "dimensionName";
                    body.Append("{\"").Append(kind).Append("\":{\"").Append(key).Append("\":\"").Append(field).Append("\"},\"desc\":").Append(orderBy[i].StartsWith('-') ? "true" : "false").Append('}');
                }
                body.Append(']');
            }
            if (limit > 0) body.Append(",\"limit\":").Append(limit.ToString(CultureInfo.InvariantCulture));
            body.Append('}');
        }

        /// <summary>
        /// Sends one report request and stores its rows as the table of the given index in
        /// AexXZ4x. A failed request stores nothing: the callers skip indices that never arrived.
        /// </summary>
        internal async Task AeYgq(string account, string method, string property, StringBuilder body, StringBuilder meta, int index, bool numbersAsText, bool datesAsText, object state, int limit, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return;
            string token = await AeX3bzB.Ae8bKb(account, false, cts);
            if (string.IsNullOrEmpty(token)) return;

            Ae4kqqw();
            string response = await aeCore.Ae8kzxX(method, Aeg1wW + meta.ToString(), token, null, "application/json", body.ToString(), false, 100, cts);
            aeCore.AeJQqg(property, index, 0, response);
            if (cts.IsCancellationRequested || string.IsNullOrEmpty(response) || response.StartsWith(aeCore.g[56])) return;

            try
            {
                object[,] rows = SharedJsonDecoder.JsonDecode(response, aeCore.g[763]);
                if (rows != null) AexXZ4x[index] = new ResultTable(rows, true);
            }
            catch (Exception ex)
            {
                aeCore.Aeqk8y3q(property, ex.Message);
            }
        }

        /// <summary>
        /// Writes the body of a core-report request for one view and date range: metrics,
        /// dimensions (with the segment dimension g[3069] in front while a segment is set, which
        /// the caller removes again), filter, segment, sort order and page size.
        /// </summary>
        private void BuildRequest(string property, string range, string metrics, string dimensions, string segment, List<string> sortList, string filter, int limit, bool option1, bool option2, ref StringBuilder body, ref StringBuilder info)
        {
            List<string> metricList = string.IsNullOrEmpty(metrics) ? new List<string>() : metrics.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            List<string> dimensionList = string.IsNullOrEmpty(dimensions) ? new List<string>() : dimensions.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (!string.IsNullOrEmpty(segment)) dimensionList.Insert(0, aeCore.g[3069]);

            body.Append("{\"reportRequests\":[{\"viewId\":\"").Append(property).Append('"');
            body.Append(",\"dateRanges\":[{").Append(range).Append("}]");
            body.Append(",\"metrics\":[").Append(string.Join(",", metricList.Select(m => "{\"expression\":\"" + m + "\"}"))).Append(']');
            if (dimensionList.Count > 0) body.Append(",\"dimensions\":[").Append(string.Join(",", dimensionList.Select(d => "{\"name\":\"" + d + "\"}"))).Append(']');
            if (!string.IsNullOrEmpty(filter)) body.Append(",\"filtersExpression\":\"").Append(filter.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
            if (!string.IsNullOrEmpty(segment)) body.Append(",\"segments\":[{\"segmentId\":\"").Append(segment).Append("\"}]");
            if (sortList != null && sortList.Count > 0)
                body.Append(",\"orderBys\":[").Append(string.Join(",", sortList.Select(f => "{\"fieldName\":\"" + f.TrimStart('-') + "\",\"sortOrder\":\"" + (f.StartsWith('-') ? "DESCENDING" : "ASCENDING") + "\"}"))).Append(']');
            if (limit > 0) body.Append(",\"pageSize\":").Append(limit.ToString(CultureInfo.InvariantCulture));
            body.Append("}]}");
        }

        /// <summary>The core-report form of AeYgq.</summary>
        private Task SendRequestAsync(string account, string method, StringBuilder body, StringBuilder info, int page, bool option1, bool option2, bool option3, object state, int limit, bool option4, bool option5, CancellationTokenSource cts)
            => AeYgq(account, method, info.ToString(), body, info, page, option1, option2, state, limit, cts);
    }

    /// <summary>A header id with its display name.</summary>
    internal class HeaderName
    {
        internal string Id;
        internal string Name;
    }

    /// <summary>A row of the cached column/app lists (GetProfiles, GetApps).</summary>
    internal class MetadataColumn
    {
        internal string Ae0v6qwX;
        internal string AeKB7bZ;
        internal string AeX8kz5y;
        internal string Ae1kX8v0j;
        internal string AekZ0jG;
        internal string AeK9zxZ;
        internal string AejyZ7x;
        internal string AeqBXq;
        internal string Aeq2bxZ;
        internal string AeqYgb;
        internal string AeyGj;
    }

    /// <summary>An account summary: id, display name and its properties.</summary>
    internal class AccountSummary
    {
        internal string Ae3k0vK5b;
        internal string AeXxyv;
        internal List<PropertySummary> Ae4j1qyk = new List<PropertySummary>();
    }

    /// <summary>A property: id and display name.</summary>
    internal class PropertySummary
    {
        internal string AekK6kq;
        internal string AeXxyv;
    }

    /// <summary>A field of a property's metadata: its other names, its name and display name.</summary>
    internal class FieldMetadata
    {
        internal string Ae8q5gKK;
        internal string AeKv7bZ;
        internal string AeVZw7z;
    }
}
