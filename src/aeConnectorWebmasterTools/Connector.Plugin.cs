using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using aeObject = PririTia.ResultTable;

namespace PririTia.aeConnectorWebmasterTools
{
    /// <summary>
    /// The plug-in members the host calls (menu, pickers, data jobs), the shared state of the
    /// parts, and the names the parts use for each other's members.
    /// </summary>
    internal partial class Connector : ConnectorPlugin<Connector>
    {
        public Connector() { }

        public Connector(CommandEngine host) : base(host)
        {
            Ae3vqz8x = this;
            Current = this;
        }

        internal static Connector Ae3vqz8x { get => Current; set => Current = value; }

        public static string Aeq9x8yJ { get; } = "Google Search Console";

        /// <summary>
        /// Menu categories: the accounts entry every connector has, then one entry per data job;
        /// the value is the word the engine hands back to Aeg9xg.
        /// </summary>
        public static NameValueCollection AeQYZ2v
        {
            get
            {
                NameValueCollection options = new NameValueCollection();
                options.Add(aeCore.g[1287], aeCore.g[1287]);
                options.Add("Search Analytics", nameof(GetEdge));
                options.Add("Sites", nameof(AeGetSite));
                options.Add("Sitemaps", nameof(AeGetListOfSitemaps));
                options.Add("Crawl Errors", nameof(AeGetListOfCrawlingErrors));
                options.Add("Search Analytics List", nameof(AeGetListOfSearchAnalytics));
                return options;
            }
        }

        public string AeQB2z9x() { return Aeq9x8yJ; }
        public NameValueCollection Ae2qg4jj() { return AeQYZ2v; }

        public async Task<List<string>> AeQQGW(string action, List<string> values, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return values;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            AeQwWX = values;
            return values;
        }

        public async Task<object> Aeg9xg(string action, string message, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            object result = null;
            if (action == aeCore.g[495] + nameof(GetEdge)) result = await GetEdge(message, cts);
            else if (action == aeCore.g[495] + nameof(AeGetSite)) result = await AeGetSite(message, cts);
            else if (action == aeCore.g[495] + nameof(AeGetListOfSitemaps)) result = await AeGetListOfSitemaps(message, cts);
            else if (action == aeCore.g[495] + nameof(AeGetListOfCrawlingErrors)) result = await AeGetListOfCrawlingErrors(message, cts);
            else if (action == aeCore.g[495] + nameof(AeGetListOfSearchAnalytics)) result = await AeGetListOfSearchAnalytics(message, cts);

            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            return result;
        }

        /// <summary>
        /// Base address of the service requests. Its text is not in the source; tests point it at
        /// 127.0.0.1.
        /// </summary>
        internal static string ApiBaseUrl { get; set; } = string.Empty;
        internal static string AeqGq8z => ApiBaseUrl;

        /// <summary>Tables of the parallel requests, keyed by request index.</summary>
        internal ConcurrentDictionary<int, ResultTable> AexXZ4x = new ConcurrentDictionary<int, ResultTable>();
        internal ConcurrentDictionary<int, ResultTable> aeTasks => AexXZ4x;

        /// <summary>Country names by lower-case ISO 3166-1 alpha-3 code, as the service names countries.</summary>
        internal static readonly Dictionary<string, string> ISO_3166_1_alpha_3 = LoadCountries();
        internal static Dictionary<string, string> Ae3xVwX => ISO_3166_1_alpha_3;

        static Dictionary<string, string> LoadCountries()
        {
            Dictionary<string, string> countries = new Dictionary<string, string>();
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                try
                {
                    RegionInfo region = new RegionInfo(culture.Name);
                    string code = region.ThreeLetterISORegionName.ToLowerInvariant();
                    if (code.Length == 3 && !countries.ContainsKey(code)) countries.Add(code, region.EnglishName);
                }
                catch (ArgumentException)
                {
                }
            }
            return countries;
        }

        // Names the parts use for members written under other names.
        internal static string Ae2x1kQv(Dictionary<string, object> parameters, string key, string dateFormat) => GetRVectorString(parameters, key, dateFormat);
        private Task<string> GetClosestPastFacebookDate(string dateFormat, DateTime edgeEndDate, CancellationTokenSource cts) => AeXJ9wj.AeJ5qxK(dateFormat, cts);
        private Task<string> GetClosestFutureFacebookDate(string dateFormat, DateTime edgeEndDate, CancellationTokenSource cts) => AeXJ9wj.Ae0jvQx(dateFormat, cts);
        private void MakeProperGoogleDates(ref string startDate, ref string endDate, string dateFormat) => AeXJ9wj.Aejb8jY(ref startDate, ref endDate, dateFormat);
        private static Task<aeObject> CallMakeGoogleSearchConsole_GetRequest(Connector ae, int q, int n, string url, string token, string body, aeObject constantColumns,
                                    List<string> dimensions, List<string> measures, List<string> sortFields, int maxRows, CancellationTokenSource cts)
            => Aey6xX(ae, q, n, url, token, body, constantColumns, dimensions, measures, sortFields, maxRows, cts);

        /// <summary>The host's options under the names the report part reads them by.</summary>
        internal static class aeMethodPointer
        {
            internal static string aeReadConnectorParameter(string key) => AeXJ9wj.Ae2x1kQv(key);
            internal static string aeReadConnectorParameter(string key, string format) => AeXJ9wj.Ae2x1kQv(key, format);
            internal static List<string> aeReadConnectorParameterList(string key) => AeXJ9wj.Aeq7k3bZ(key);
            internal static bool aeIsEnUsDecimalSeparator(string key) => AeXJ9wj.Ae1qZK0x(key);
            internal static bool aeIsTrue(string key) => AeXJ9wj.Ae1qZK0x(key);
            internal static int aeReadJson(string key) => AeXJ9wj.Aej0yzW(key);
            internal static Task<string> aeGetSecurity(string expression, CancellationTokenSource cts) => AeXJ9wj.Ae9qJy0q(expression, cts);
            internal static Task<string> aeGoogleDateCodeToDate(string expression, string format, CancellationTokenSource cts) => AeXJ9wj.Ae9qJy0q(expression, format, cts);
        }

        /// <summary>The account store under the names the report part reads it by.</summary>
        internal static class aeGoogleAuth
        {
            internal static string aeGetEvalSascommonSecret() => Aex8b4zG.Aeq3jQk();
            internal static Task<string> GetGoogleAccessTokenFromRefreshToken(string account, bool renew, CancellationTokenSource cts) => Aex8b4zG.Ae8bKb(account, renew, cts);
        }

        /// <summary>Called while the report waits for a request; nothing else is due then.</summary>
        private void OnWaitTick()
        {
        }

        /// <summary>
        /// The latest date the service has data for. How the service is asked is not in the
        /// source: today is taken.
        /// </summary>
        private Task<DateTime> GetEdgeEndDate(string token, string site, bool allData, CancellationTokenSource cts)
        {
            return Task.FromResult(DateTime.Today);
        }

        /// <summary>Sends a list request and reads the rows under the node into a table; a failure gives an empty table.</summary>
        private async Task<ResultTable> Ae5qx8qg(string node, StringBuilder url, string account, CancellationTokenSource cts)
        {
            ResultTable result = new ResultTable();
            if (cts.IsCancellationRequested) return result;
            string token = await Aex8b4zG.Ae8bKb(account, false, cts);
            if (string.IsNullOrEmpty(token)) return result;
            string response = await aeCore.Ae8kzxX("GET", url.ToString(), token, null, "application/json", null, false, 100, cts);
            aeCore.AeJQqg(node, 0, 0, response);
            if (string.IsNullOrEmpty(response) || response.StartsWith(aeCore.g[56])) return result;
            object[,] table = new JsonDecoder().JsonDecode(response, node);
            if (table != null) result = new ResultTable(table, true);
            return result;
        }

        /// <summary>
        /// Sends one page of a search-analytics request. The page's status is "OK" on success,
        /// otherwise the response text.
        /// </summary>
        private static async Task<ResultTable> Ae0j8v1q(string url, string token, string body, CancellationTokenSource cts)
        {
            ResultTable page = new ResultTable();
            string response = await aeCore.Ae8kzxX("POST", url, token, null, "application/json", body, false, 100, cts).ConfigureAwait(false);
            aeCore.AeJQqg(aeCore.g[4186], 0, 0, response);
            if (string.IsNullOrEmpty(response) || response.StartsWith(aeCore.g[56]))
            {
                page.Ae3kv6kx = response;
                return page;
            }
            object[,] table = new JsonDecoder().JsonDecode(response, aeCore.g[763], string.Empty);
            if (table != null) page = new ResultTable(table, true);
            page.Ae3kv6kx = "OK";
            return page;
        }

        // The top values of one dimension for the first period: a request for that dimension
        // alone, at most topCount rows, first column of the reply.
        private async Task<List<string>> TopValuesAsync(string dimension, string token, string site, string startDate, string endDate, int topCount, CancellationTokenSource cts)
        {
            List<string> values = new List<string>();
            if (cts.IsCancellationRequested || string.IsNullOrEmpty(token)) return values;
            string url = ApiBaseUrl + aeCore.g[4114] + Uri.EscapeDataString(site ?? string.Empty) + aeCore.g[4170] + aeCore.g[4113];
            string body = "{\"startDate\":\"" + startDate + "\",\"endDate\":\"" + endDate + "\",\"dimensions\":[\"" + dimension + "\"],\"rowLimit\":" + Math.Max(topCount, 1).ToString(CultureInfo.InvariantCulture) + "}";
            ResultTable page = await Ae0j8v1q(url, token, body, cts);
            if (page.Ae3kv6kx == "OK" && page.Ae2xv3gY.ContainsKey(0)) values.AddRange(page.Ae2xv3gY[0].Where(v => v != null));
            return values;
        }

        private Task<List<string>> CallMakeGoogleSearchConsoleSearchAppearanceArray(string token, string site, string startDate, string endDate, List<string> dimensions, List<string> requiredDimensions, int topCount, CancellationTokenSource cts)
            => TopValuesAsync("searchAppearance", token, site, startDate, endDate, topCount, cts);
        private Task<List<string>> CallMakeGoogleSearchConsoleCountryCodeArray(string token, string site, string startDate, string endDate, List<string> dimensions, List<string> requiredDimensions, int topCount, CancellationTokenSource cts)
            => TopValuesAsync("country", token, site, startDate, endDate, topCount, cts);
        private Task<List<string>> CallMakeGoogleSearchConsoleDomainArray(string token, string site, string startDate, string endDate, List<string> dimensions, List<string> requiredDimensions, int topCount, CancellationTokenSource cts)
            => TopValuesAsync("page", token, site, startDate, endDate, topCount, cts);
        private Task<List<string>> CallMakeGoogleSearchConsoleQueryArray(string token, string site, string startDate, string endDate, List<string> dimensions, List<string> requiredDimensions, int topCount, CancellationTokenSource cts)
            => TopValuesAsync("query", token, site, startDate, endDate, topCount, cts);

        /// <summary>Sends a site request (get/delete) for the default account; the reply as a one-row table.</summary>
        private async Task<ResultTable> AeGetWebmaster(string action, StringBuilder url, string siteUrl, CancellationTokenSource cts)
        {
            ResultTable result = new ResultTable();
            if (cts.IsCancellationRequested) return result;
            string token = await Aex8b4zG.Ae8bKb(Aex8b4zG.Aeq3jQk(), false, cts);
            if (string.IsNullOrEmpty(token)) return result;
            string response = await aeCore.Ae8kzxX(action == "delete" ? "DELETE" : "GET", url.ToString(), token, null, "application/json", null, false, 100, cts);
            aeCore.AeJQqg(action, 0, 0, response);
            if (string.IsNullOrEmpty(response) || response.StartsWith(aeCore.g[56])) return result;
            object[,] table = new JsonDecoder().JsonDecode(response, null);
            if (table != null) result = new ResultTable(table, true);
            return result;
        }

        // The list jobs of the site layer whose requests are not in the source: each gives an
        // empty table.
        private Task<ResultTable> ListOfCrawlingErrors(List<string> platform, List<string> sites, string siteType, string category, CancellationTokenSource cts) => Task.FromResult(new ResultTable());
        private Task<ResultTable> SearchAnalytics(string request, string siteUrl, List<string> sites, string simulation, CancellationTokenSource cts) => Task.FromResult(new ResultTable());
        private Task<ResultTable> SitemapsList(List<string> sites, string feedpath, string sitemapIndex, string contents, bool includeDetail, CancellationTokenSource cts) => Task.FromResult(new ResultTable());
    }

    /// <summary>The host's options under the names the site layer reads them by.</summary>
    internal static class Core
    {
        internal static string AeGetSEString(string key) => Connector.AeXJ9wj.Ae2x1kQv(key);
        internal static List<string> AeGetSEVector(string key) => Connector.AeXJ9wj.Aeq7k3bZ(key);
        internal static bool AeIsAvailable(string key) => Connector.AeXJ9wj.Ae8jqXY(key);
        internal static bool GetRVectorBool(string key) => Connector.AeXJ9wj.Ae1qZK0x(key);
        internal static Task<string> AeUnityBridge(string expression, CancellationTokenSource cts) => Connector.AeXJ9wj.Ae9qJy0q(expression, cts);
        internal static string AeProject => Connector.AeXJ9wj.AeJJVZ;
    }

    /// <summary>Fixed texts of the site layer, the same as the hidden-table entries used at the same places elsewhere.</summary>
    internal static class Constant
    {
        internal static string TRUE_STRING => aeCore.g[107];
        internal static string EXCLAIMATION_MARK => aeCore.g[56];
        internal static string NOASSIGN => aeCore.g[117];
        internal static string API_SITES => aeCore.g[4109];
        internal static string PROJECT => aeCore.g[3629];
        // Not in the source.
        internal static string ADD => string.Empty;
        internal static string API_PERMISSION => string.Empty;
    }

    /// <summary>Fallbacks of the site layer; their texts are not in the source.</summary>
    internal static class Debug
    {
        internal static string Request_SearchAnalytics() => string.Empty;
        internal static List<string> AeGetListOfSites() => new List<string>();
    }

    /// <summary>Google Search Console accounts.</summary>
    internal class Aex8b4zG : ConnectorAccounts<Aex8b4zG> { }

    /// <summary>The JSON tree decoder under the name this connector calls it by.</summary>
    internal static class SearchConsoleJson
    {
        internal static object AeXqb9g(string json) => PririTia.aeConnectorGoogleAnalytics.JsonTree.Aexqby(json);
    }
}
