/*
 * Builds requests for the web API whose base URL is Ae7x9z3vW, sends them through aeCore.Ae8kzxX
 * and turns each response into an aeTable, which is returned as an object array. Aeg9xg is the
 * entry point: it either calls one of four request builders directly or goes through AeqqgY, which
 * reads an operation value and routes it by which of four fixed lists contains it. Each builder
 * resolves an account and its key, then appends the operation plus encoded site, page or query
 * values to a single URL. It then runs a loop that throttles calls through the shared
 * LastRequestTime, optionally fetches further pages, merges every page into one table and converts
 * columns by their header text. Static members (AeXJ9wj, Ae3vqz8x, AeQwWX, LastRequestTime) are
 * shared by every instance, and the builders read through AeXJ9wj, so the CommandEngine
 * constructor must run before any builder is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;

namespace PririTia.aeConnectorBingWebmaster
{
    /// <summary>
    /// One connector whose request builders share the static engine, throttle clock and endpoint
    /// declared near the end of the class; instances differ only in IsExecuting.
    /// </summary>
    internal class Connector
    {
        /// <summary>
        /// Set to the most recently constructed instance by the CommandEngine constructor; the
        /// parameterless constructor leaves it unchanged.
        /// </summary>
        internal static Connector Ae3vqz8x;
        /// <summary>
        /// Routes by the value read for aeCore.g[576]. A value in crawlOperations goes to AeYxQ,
        /// then queryOperations to Ae1kbv, trafficOperations to AebxW and robotsOperations to
        /// AeW4jG. The lists are tested in that order, so a value in two lists goes to the first.
        /// Any other value yields null, and Aek5v7wy is passed through untouched.
        /// </summary>
        public async Task<object> AeqqgY(string Aek5v7wy, CancellationTokenSource cts)
        {
            // A token cancelled before the call returns null before any value is read.
            if (cts.IsCancellationRequested) return null;
            string operation = AeXJ9wj.Ae2x1kQv(aeCore.g[576]);
            
            // The arrays are rebuilt on every call, and their entries mirror the branch tests
            // inside the builders: g[2126] to g[2133] are the eight values AeYxQ branches on, and
            // g[2134] to g[2140] the seven values Ae1kbv branches on.
            string[] crawlOperations = {aeCore.g[2126], aeCore.g[2127], aeCore.g[2128], aeCore.g[2129], aeCore.g[2130], aeCore.g[2131], aeCore.g[2132], aeCore.g[2133] };
            string[] queryOperations = {aeCore.g[2134], aeCore.g[2135], aeCore.g[2136], aeCore.g[2137], aeCore.g[2138], aeCore.g[2139], aeCore.g[2140] };
            string[] trafficOperations =  {aeCore.g[2141], aeCore.g[2142], aeCore.g[2143] };
            // AeW4jG also has branches for g[2186] and g[2187], but they are not in this list, so
            // this router never sends those two values there.
            string[] robotsOperations =  {aeCore.g[2144], aeCore.g[2145], aeCore.g[2146], aeCore.g[2147] };
            if (crawlOperations.Contains(operation)) return await AeYxQ(Aek5v7wy, cts); else if (queryOperations.Contains(operation)) return await Ae1kbv(Aek5v7wy, cts); 
            else if (trafficOperations.Contains(operation)) return await AebxW(Aek5v7wy, cts); else if (robotsOperations.Contains(operation)) return await AeW4jG(Aek5v7wy, cts); else return null;
        }
        
        /// <summary>
        /// Builds one crawl-type request from the operation value and sends it, fetching further
        /// pages for g[2131] and g[2132]. Returns the merged table through objects(). Other
        /// results: null if cancelled on entry, the empty aeTable T if no key resolves, and an
        /// aeCore.AeJ8vqk value on mid-run cancellation, an error response or any exception.
        /// </summary>
        public async Task<object> AeYxQ(string Aek5v7wy, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            // Starts empty. It is returned as is when no key is found, and the loop replaces it
            // when the first page arrives.
            aeTable T = new aeTable();
            
            // The account comes from the value read for g[724]; if it contains g[56] it is
            // resolved through AeXJ9wj.Ae9qJy0q first.
            string account = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
            if (account.Contains(aeCore.g[56])) account = await AeXJ9wj.Ae9qJy0q(account, cts);
            // Runs after resolution, so an empty resolved value, or one starting with g[117],
            // falls back to AeX3b9zk.Aeq3jQk().
            if (string.IsNullOrEmpty(account) || account.StartsWith(aeCore.g[117])) account = AeX3b9zk.Aeq3jQk();
            string apiKey = AeX3b9zk.Aeq2jq1x(account);
            // Without a key nothing is sent, and the caller receives the empty aeTable rather than
            // an object array.
            if (string.IsNullOrEmpty(apiKey)) return T;

            // Only url is ever added here, so the outer request loop runs exactly once.
            List<StringBuilder> requests = new List<StringBuilder>();
            StringBuilder url = new StringBuilder();
            // endpoint is the single key handed to BingWebmasterJson.AeXQbb when parsing.
            // isPagable decides whether the loop goes past the first page. Branches override both.
            string endpoint = aeCore.g[804];
            bool isPagable = false;
            
            // Get the required arguments
            string operation = AeXJ9wj.Ae2x1kQv(aeCore.g[576]);

            // Additional variables
            string flatten = aeCore.g[280];
            // postBody is filled only by the g[2131] branch, and method stays GET unless that
            // branch switches it to POST.
            StringBuilder postBody = new StringBuilder();
            string method = "GET";
            
            // Every crawl URL starts with the base, the g[58] separator and the raw operation
            // value, and the branches only append to this prefix. An operation matching no branch
            // would be sent as this prefix alone, without a key.
            url.Append(Ae7x9z3vW);
            url.Append(aeCore.g[58]);
            url.Append(operation);
            // Needs no site: only the g[2148] suffix and the key, transformed by aeCore.Ae0x3q3jY.
            if (operation == aeCore.g[2126])
            {
                url.Append(aeCore.g[2148]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2127])
            {
                // The default site is stored per account under the account name plus g[2149]. It
                // replaces siteUrl only when siteUrl starts with g[117] and the default is
                // non-empty.
                string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                // Values containing '!' or '[' are resolved through AeXJ9wj.Ae9qJy0q before use,
                // so the default test on the next line sees the resolved text.
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                // The site becomes a query value and is URL-encoded; the key that follows goes
                // through Ae0x3q3jY instead.
                url.Append(aeCore.UrlEncode(siteUrl));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2128])
            {
                // Same URL shape as the g[2127] branch; only the operation segment differs.
                string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2129]) // GET
            {
                // Adds a second value, read for g[769], after the site.
                string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                string urlArgument = AeXJ9wj.Ae2x1kQv(aeCore.g[769]); // Retrieve the Optional Argument
                if (urlArgument.Contains('!') || urlArgument.Contains('[')) urlArgument = await AeXJ9wj.Ae9qJy0q(urlArgument, cts);
                url.Append(aeCore.g[2153]);
                // Every g[854] and g[855] in the resolved value is replaced with g[280] before
                // encoding, so the API receives the stripped text.
                url.Append(aeCore.UrlEncode(urlArgument.Replace(aeCore.g[854], aeCore.g[280]).Replace(aeCore.g[855], aeCore.g[280])));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2130]) // GET
            {
                // Sends site and page together.
                string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                string pageUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2154]); // Retrieve the Required Argument
                if (pageUrl.Contains('!') || pageUrl.Contains('[')) pageUrl = await AeXJ9wj.Ae9qJy0q(pageUrl, cts);
                // Runs after resolution, so a resolved page value also gets the g[855] prefix
                // whenever it does not already start with g[220].
                if (!pageUrl.StartsWith(aeCore.g[220])) pageUrl = aeCore.g[855] + pageUrl;
                url.Append(aeCore.g[2155]);
                url.Append(aeCore.UrlEncode(pageUrl));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2131]) // POST
            {
                // Start the URL
                url.Append(aeCore.g[2148]);
                // Unlike the GET branches, the URL here carries only the key; the site travels in
                // the XML body instead.
                url.Append(aeCore.Ae0x3q3jY(apiKey));

                // Prepare the POST
                string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                // The body is assembled from fixed fragments around the site and the stripped
                // g[769] value. The site is appended without URL encoding because it sits in XML,
                // not in a query string.
                postBody.Append("<GetChildrenUrlInfo xmlns=\"http://schemas.datacontract.org/2004/07/Microsoft.Bing.Webmaster.Api\">");
                postBody.Append(aeCore.g[2156]);
                postBody.Append(siteUrl);
                postBody.Append(aeCore.g[2157]);
                string urlArgument = AeXJ9wj.Ae2x1kQv(aeCore.g[769]); // Retrieve the Optional Argument
                if (urlArgument.Contains('!') || urlArgument.Contains('[')) urlArgument = await AeXJ9wj.Ae9qJy0q(urlArgument, cts);
                postBody.Append(aeCore.g[2158]);
                // Applies the same g[854] and g[855] stripping as the GET branch for g[2129].
                postBody.Append(urlArgument.Replace(aeCore.g[854], aeCore.g[280]).Replace(aeCore.g[855], aeCore.g[280]));
                postBody.Append(aeCore.g[2159]);
                postBody.Append(aeCore.g[2160]);
                postBody.Append(aeCore.g[2161]);
                postBody.Append(aeCore.g[2162]);

                // Prepare the paging results with the function
                isPagable = true;
                // Marks the operation as paged. The loop re-sends the POST on every pass, with the
                // page token in the body replaced, until the page counter reaches the parsed
                // maximum.
                endpoint = aeCore.g[804];
                flatten = aeCore.g[280]; // No flattening required
                method = "POST"; // This has to be a POST
            }
            else if (operation == aeCore.g[2132]) // GET
            {
                string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                string urlArgument = AeXJ9wj.Ae2x1kQv(aeCore.g[769]); // Retrieve the Optional Argument
                if (urlArgument.Contains('!') || urlArgument.Contains('[')) urlArgument = await AeXJ9wj.Ae9qJy0q(urlArgument, cts);
                url.Append(aeCore.g[2153]);
                url.Append(aeCore.UrlEncode(urlArgument.Replace(aeCore.g[854], aeCore.g[280]).Replace(aeCore.g[855], aeCore.g[280])));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                // Paged GET: on every pass the loop appends g[2155] and the page number to a copy
                // of this URL.
                isPagable = true;
                endpoint = aeCore.g[804];
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2133]) // GET
            {
                string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
                // Reads the site before appending g[2150], yet the finished URL has the same shape
                // as the g[2127] branch's.
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.g[2150]);
                url.Append(aeCore.UrlEncode(siteUrl));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            
            // Construct a loop to allow for handling any requests that require recursion
            requests.Add(url);

            // Run the Requests
            if (!string.IsNullOrEmpty(method))
            {
                // All network and parsing work sits inside one try block. Any exception ends the
                // method with an aeCore.AeJ8vqk value built from g[2170] and the exception
                // message, and pages already merged are dropped.
                try
                {
                    for (int i = 0; i < requests.Count; i++)
                    {
                        string _url = requests[i].ToString();
                        // nxt is the zero-based page sent next and max the page count parsed from
                        // the latest response; both start at zero for each queued URL.
                        int nxt = 0;
                        int max = 0;
                        while(true)
                        {
                            string payload = null;
                            if (method == "POST") payload = postBody.ToString();
                            // A fresh builder on each pass keeps page suffixes from piling up on
                            // _url; for GET, payload stays null.
                            StringBuilder requestUrl = new StringBuilder(_url);
                            // Called before every request, including every page, so consecutive
                            // calls from any builder or instance are at least 105 ms apart.
                            ThrottleRequest();
                            if (isPagable)
                            {
                                if (method == "POST") // POST
                                {
                                    // Every occurrence of g[2163] in the finished body is replaced
                                    // with the page number; for example, on the third pass nxt is
                                    // 2, so the body carries "2" there.
                                    payload = postBody.ToString().Replace(aeCore.g[2163], nxt.ToString());
                                }
                                else // GET
                                {
                                    // Example: pass 0 sends _url followed by g[2155] and "0", pass
                                    // 1 the same with "1", each built from the unchanged _url.
                                    requestUrl.Append(aeCore.g[2155] + nxt.ToString());
                                }
                            }
                            // Awaited with the caller's cts; every builder in this class passes
                            // the same remaining arguments.
                            string _responsebody = await aeCore.Ae8kzxX(method, requestUrl.ToString(), null, null, "text/xml", payload, false, 100, cts);
                            // Receives the operation, the URL index, the page number and the raw
                            // response before any cancel or error check, so error responses reach
                            // it too.
                            aeCore.AeJQqg(operation, i, nxt, _responsebody);
                            // Checked only after the response arrives. A cancelled run therefore
                            // waits for the request in flight and then returns the g[47] result
                            // instead of partial data.
                            if (cts.IsCancellationRequested)
                            {
                                return aeCore.AeJ8vqk(aeCore.g[47]);
                            }
                            // A response starting with g[56] is treated as an error and ends the
                            // whole method, discarding pages already merged.
                            if (_responsebody.StartsWith(aeCore.g[56]))
                            {
                                // Also converts XML error messages to nice looking ones.
                                if (_responsebody.Contains(aeCore.Ae3kQKK) && _responsebody.Contains(aeCore.g[2164]) && _responsebody.Contains(aeCore.g[2165]))
                                {
                                    int ss = _responsebody.IndexOf(aeCore.g[2164]) + 6;
                                    int t = _responsebody.IndexOf(aeCore.g[2165]);
                                    // The text is rebuilt from everything before the first Ae3kQKK
                                    // plus a slice that starts 6 characters after g[2164] begins
                                    // and ends on the first character of g[2165]. Example: g[2164]
                                    // at index 40 and g[2165] at 60 give ss = 46, t - ss + 1 = 15,
                                    // and the slice covers indices 46 to 60.
                                    _responsebody = _responsebody.Substring(0, _responsebody.IndexOf(aeCore.Ae3kQKK)) + _responsebody.Substring(ss, t - ss + 1);
                                }
                                return aeCore.AeJ8vqk(_responsebody);
                            }
                            // Parses the response into a two-dimensional array, using flatten and
                            // the one-element endpoint list as the key to read.
                            object[,] _R = BingWebmasterJson.AeXQbb(_responsebody, flatten, new List<string> { endpoint });
                            // While T.Ae2xw3gb is zero, each parsed page builds a new table with
                            // the true flag. After that, pages are merged through AeJ0k7vQ, whose
                            // result replaces T.
                            if (T.Ae2xw3gb == 0) T = new aeTable(_R, true);
                            else T = T.AeJ0k7vQ(_R);
                            // Non-paged operations stop after one response.
                            if (!isPagable) break;
                            string max_str = BingWebmasterJson.AejvX5j(_responsebody, aeCore.g[2166]);
                            // max is re-read from every page through AejvX5j with key g[2166]. An
                            // empty string leaves max as it was, while text int.TryParse rejects
                            // sets it to 0.
                            if (!string.IsNullOrEmpty(max_str)) int.TryParse(max_str, out max);
                            nxt++;
                            // Example: if max parses as 3, pages 0, 1 and 2 are sent and the loop
                            // stops when nxt becomes 3. If the value is missing from the first
                            // page, max stays 0 and only page 0 is sent.
                            if (nxt >= max) break;
                            
                            // Status
                            aeCore.AekvXk.AejkKZ(aeCore.g[2167] + nxt.ToString() + aeCore.g[2168] + max.ToString() + aeCore.g[401] + T.Ae2xw3gb.ToString() + aeCore.g[2169]);
                        }
                    }
                }
                catch (Exception e)
                {
                    return aeCore.AeJ8vqk(aeCore.g[2170] + e.Message);
                }
            }
            
            // Postprocess for intermediate date conversions
            for (int c = T.Ae3xzj4x.Count - 1; c >= 0; c--)
            {
                // Check to see if this column needs date conversions
                if (T.Aejk8zw[c].EndsWith(aeCore.g[1406]))
                {
                    // Columns are walked from the last index down. Header T.Aejk8zw[c] selects at
                    // most one conversion: a header ending in g[1406] is read out as nullable
                    // DateTimes by AeKV1q and written back by AeXZBk; otherwise a header
                    // containing g[2171] goes to AexbGz, and otherwise one starting with g[2172]
                    // goes to Ae5x9j0jz.
                    DateTime?[] _R = T.AeKV1q(c);
                    T.AeXZBk(c, _R);
                }
                else if (T.Aejk8zw[c].Contains(aeCore.g[2171]))
                {
                    T.AexbGz(c);
                }
                else if (T.Aejk8zw[c].StartsWith(aeCore.g[2172]))
                {
                    T.Ae5x9j0jz(c);
                }
            }

            // Perform any Transformations
            aeTable transformed = T.Aej7yB9z();
            // Converting after all pages are merged means each conversion runs once over complete
            // columns; F, the transformed table's objects(), is the normal successful result.
            object[] F = transformed.objects();

            return F;
        }
        
        /// <summary>
        /// Builds one query-type request. The flow follows AeYxQ, but the method is always GET and
        /// never paged, because no branch sets isPagable. Each branch appends the operation itself,
        /// so an unmatched value would send just the base and g[58]. The two date-range branches
        /// can also return an error before anything is sent.
        /// </summary>
        public async Task<object> Ae1kbv(string Aek5v7wy, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            aeTable T = new aeTable();
            
            string account = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
            if (account.Contains(aeCore.g[56])) account = await AeXJ9wj.Ae9qJy0q(account, cts);
            if (string.IsNullOrEmpty(account) || account.StartsWith(aeCore.g[117])) account = AeX3b9zk.Aeq3jQk();
            string apiKey = AeX3b9zk.Aeq2jq1x(account);
            // Looked up before the key check, whichever branch later runs.
            string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
            if (string.IsNullOrEmpty(apiKey)) return T;

            List<StringBuilder> requests = new List<StringBuilder>();
            StringBuilder url = new StringBuilder();
            url.Append(Ae7x9z3vW);
            url.Append(aeCore.g[58]);

            // Defaults
            string endpoint = aeCore.g[804];
            bool isPagable = false;
            string flatten = aeCore.g[280];

            // Get the required arguments
            string operation = AeXJ9wj.Ae2x1kQv(aeCore.g[576]);
            // Site and key only, with the same default-site rule as the crawl builder.
            if (operation == aeCore.g[2134])
            {
                url.Append(operation);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2135])
            {
                url.Append(operation);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                // Adds the value read for g[2173] under g[2174], URL-encoded after resolution.
                string query = AeXJ9wj.Ae2x1kQv(aeCore.g[2173]); // Retrieve the Required Argument
                if (query.Contains('!') || query.Contains('[')) query = await AeXJ9wj.Ae9qJy0q(query, cts);
                url.Append(aeCore.g[2174]);
                url.Append(aeCore.UrlEncode(query));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2136])
            {
                // Same shape as the g[2135] branch; only the operation segment differs.
                url.Append(operation);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                string query = AeXJ9wj.Ae2x1kQv(aeCore.g[2173]); // Retrieve the Required Argument
                if (query.Contains('!') || query.Contains('[')) query = await AeXJ9wj.Ae9qJy0q(query, cts);
                url.Append(aeCore.g[2174]);
                url.Append(aeCore.UrlEncode(query));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2137])
            {
                // Combines site, the g[2173] value and a page value; the page follows the same
                // g[855] prefix rule as in AeYxQ.
                url.Append(operation);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.g[2150]);
                url.Append(aeCore.UrlEncode(siteUrl));
                string query = AeXJ9wj.Ae2x1kQv(aeCore.g[2173]); // Retrieve the Required Argument
                if (query.Contains('!') || query.Contains('[')) query = await AeXJ9wj.Ae9qJy0q(query, cts);
                url.Append(aeCore.g[2174]);
                url.Append(aeCore.UrlEncode(query));
                string pageUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2154]); // Retrieve the Required Argument
                if (pageUrl.Contains('!') || pageUrl.Contains('[')) pageUrl = await AeXJ9wj.Ae9qJy0q(pageUrl, cts);
                if (!pageUrl.StartsWith(aeCore.g[220])) pageUrl = aeCore.g[855] + pageUrl;
                url.Append(aeCore.g[2155]);
                url.Append(aeCore.UrlEncode(pageUrl));
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2138])
            {
                // No site: the g[2173] value goes under g[2175].
                url.Append(operation);
                string query = AeXJ9wj.Ae2x1kQv(aeCore.g[2173]); // Retrieve the Required Argument
                if (query.Contains('!') || query.Contains('[')) query = await AeXJ9wj.Ae9qJy0q(query, cts);
                url.Append(aeCore.g[2175]);
                url.Append(aeCore.UrlEncode(query));
                string firstOption = AeXJ9wj.Ae2x1kQv(aeCore.g[2176]); // Retrieve the Optional Argument
                // The two extra values are appended only when non-empty, and unlike every other
                // value here they are neither resolved nor encoded.
                if (!string.IsNullOrEmpty(firstOption)) url.Append(aeCore.g[2177]).Append(firstOption);
                string secondOption = AeXJ9wj.Ae2x1kQv(aeCore.g[2178]); // Retrieve the Optional Argument
                if (!string.IsNullOrEmpty(secondOption)) url.Append(aeCore.g[2179]).Append(secondOption);
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2139])
            {
                url.Append(operation);
                string query = AeXJ9wj.Ae2x1kQv(aeCore.g[2173]); // Retrieve the Required Argument
                if (query.Contains('!') || query.Contains('[')) query = await AeXJ9wj.Ae9qJy0q(query, cts);
                url.Append(aeCore.g[2175]);
                url.Append(aeCore.UrlEncode(query));
                string firstOption = AeXJ9wj.Ae2x1kQv(aeCore.g[2176]); // Retrieve the Optional Argument
                if (!string.IsNullOrEmpty(firstOption)) url.Append(aeCore.g[2177]).Append(firstOption);
                string secondOption = AeXJ9wj.Ae2x1kQv(aeCore.g[2178]); // Retrieve the Optional Argument
                if (!string.IsNullOrEmpty(secondOption)) url.Append(aeCore.g[2179]).Append(secondOption);
                // Start and end dates are read in format g[793] and passed by reference to
                // Aejb8jY, which may replace them before the range test.
                string startDate = await AeXJ9wj.AeJ5qxK(aeCore.g[793], cts); // Retrieve the Optional startDate
                string endDate = await AeXJ9wj.Ae0jvQx(aeCore.g[793], cts); // Retrieve the Optional endDate
                AeXJ9wj.Aejb8jY(ref startDate, ref endDate, aeCore.g[793]); // Validate the inputs
                string today = System.DateTime.Today.ToString(aeCore.g[793]);
                // Returns an error built from g[1364] and both dates when the end sorts after
                // today's date in the same format, or the start sorts after the end. The
                // comparison is ordinal on the formatted strings, so it follows date order only
                // for fixed-width formats ordered from year down to day.
                if (string.CompareOrdinal(endDate, today) > 0 || string.CompareOrdinal(startDate, endDate) > 0) return aeCore.AeJ8vqk(aeCore.g[1364] + startDate + aeCore.g[419] + endDate);
                url.Append(aeCore.g[2180]);
                url.Append(startDate);
                url.Append(aeCore.g[2181]);
                url.Append(endDate);
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2140])
            {
                // Same request shape and date rule as the g[2139] branch; only the operation
                // segment differs.
                url.Append(operation);
                string query = AeXJ9wj.Ae2x1kQv(aeCore.g[2173]); // Retrieve the Required Argument
                if (query.Contains('!') || query.Contains('[')) query = await AeXJ9wj.Ae9qJy0q(query, cts);
                url.Append(aeCore.g[2175]);
                url.Append(aeCore.UrlEncode(query));
                string firstOption = AeXJ9wj.Ae2x1kQv(aeCore.g[2176]); // Retrieve the Optional Argument
                if (!string.IsNullOrEmpty(firstOption)) url.Append(aeCore.g[2177]).Append(firstOption);
                string secondOption = AeXJ9wj.Ae2x1kQv(aeCore.g[2178]); // Retrieve the Optional Argument
                if (!string.IsNullOrEmpty(secondOption)) url.Append(aeCore.g[2179]).Append(secondOption);
                string startDate = await AeXJ9wj.AeJ5qxK(aeCore.g[793], cts); // Retrieve the Optional startDate
                string endDate = await AeXJ9wj.Ae0jvQx(aeCore.g[793], cts); // Retrieve the Optional endDate
                AeXJ9wj.Aejb8jY(ref startDate, ref endDate, aeCore.g[793]); // Validate the inputs
                string today = System.DateTime.Today.ToString(aeCore.g[793]);
                if (string.CompareOrdinal(endDate, today) > 0 || string.CompareOrdinal(startDate, endDate) > 0) return aeCore.AeJ8vqk(aeCore.g[1364] + startDate + aeCore.g[419] + endDate);
                url.Append(aeCore.g[2180]);
                url.Append(startDate);
                url.Append(aeCore.g[2181]);
                url.Append(endDate);
                url.Append(aeCore.g[2152]);
                url.Append(aeCore.Ae0x3q3jY(apiKey));
                flatten = aeCore.g[280]; // No flattening required
            }
            
            // Construct a loop to allow for handling any requests that require recursion
            string method = "GET"; // This is always a GET
            requests.Add(url);

            // Run the Requests
            if (!string.IsNullOrEmpty(method))
            {
                try
                {
                    for (int i = 0; i < requests.Count; i++)
                    {
                        string _url = requests[i].ToString();
                        int nxt = 0;
                        int max = 0;
                        while(true)
                        {
                            StringBuilder requestUrl = new StringBuilder(_url);
                            ThrottleRequest();
                            // isPagable is never set in this method, so the suffix is never
                            // appended and the loop always breaks after one response.
                            if (isPagable) requestUrl.Append(aeCore.g[2155] + nxt.ToString());
                            string _responsebody = await aeCore.Ae8kzxX(method, requestUrl.ToString(), null, null, "text/xml", null, false, 100, cts);
                            aeCore.AeJQqg(operation, i, nxt, _responsebody);
                            if (cts.IsCancellationRequested)
                            {
                                return aeCore.AeJ8vqk(aeCore.g[47]);
                            }
                            if (_responsebody.StartsWith(aeCore.g[56]))
                            {
                                // Also converts XML error messages to nice looking ones.
                                if (_responsebody.Contains(aeCore.g[2164]) && _responsebody.Contains(aeCore.g[2165]))
                                {
                                    int ss = _responsebody.IndexOf(aeCore.g[2164]) + 6;
                                    int t = _responsebody.IndexOf(aeCore.g[2165]);
                                    _responsebody = _responsebody.Substring(30) + _responsebody.Substring(ss, t - ss + 1);
                                }
                                return aeCore.AeJ8vqk(_responsebody);
                            }
                            object[,] _R = BingWebmasterJson.AeXQbb(_responsebody, flatten, new List<string> { endpoint });
                            if (T.Ae2xw3gb == 0) T = new aeTable(_R, true);
                            else T = T.AeJ0k7vQ(_R);
                            if (!isPagable) break;
                            string max_str = BingWebmasterJson.AejvX5j(_responsebody, aeCore.g[2166]);
                            if (!string.IsNullOrEmpty(max_str)) int.TryParse(max_str, out max);
                            nxt++;
                            if (nxt >= max) break;
                            
                            // Status
                            aeCore.AekvXk.AejkKZ(aeCore.g[2167] + nxt.ToString() + aeCore.g[2168] + max.ToString() + aeCore.g[401] + T.Ae2xw3gb.ToString() + aeCore.g[2169]);
                        }
                    }
                }
                catch (Exception e)
                {
                    return aeCore.AeJ8vqk(aeCore.g[2170] + e.Message);
                }
            }
            
            // Postprocess for intermediate date conversions
            for (int c = T.Ae3xzj4x.Count - 1; c >= 0; c--)
            {
                // Check to see if this column needs date conversions
                if (T.Aejk8zw[c] == aeCore.g[1406])
                {
                    // Here the header must equal g[1406] exactly, whereas AeYxQ and AebxW accept
                    // any header ending with it.
                    DateTime?[] _R = T.AeKV1q(c);
                    T.AeXZBk(c, _R);
                }
                else if (T.Aejk8zw[c].Contains(aeCore.g[2171]))
                {
                    T.AexbGz(c);
                }
                else if (T.Aejk8zw[c].StartsWith(aeCore.g[2172]))
                {
                    T.Ae5x9j0jz(c);
                }
            }

            // Perform any Transformations
            aeTable transformed = T.Aej7yB9z();
            // Same final transformation as the crawl builder, giving an object array on success.
            object[] F = transformed.objects();

            return F;
        }
        
        /// <summary>
        /// Builds one traffic-type request. The operation is appended before branching and the
        /// g[2152] key suffix after it, so every URL here ends with the key. g[2141] and g[2142]
        /// are paged and parsed under their own endpoint keys; g[2143] sends one request parsed
        /// under g[804].
        /// </summary>
        public async Task<object> AebxW(string Aek5v7wy, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            aeTable T = new aeTable();
            
            string account = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
            if (account.Contains(aeCore.g[56])) account = await AeXJ9wj.Ae9qJy0q(account, cts);
            if (string.IsNullOrEmpty(account) || account.StartsWith(aeCore.g[117])) account = AeX3b9zk.Aeq3jQk();
            string apiKey = AeX3b9zk.Aeq2jq1x(account);
            string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
            if (string.IsNullOrEmpty(apiKey)) return T;
            
            List<StringBuilder> requests = new List<StringBuilder>();
            StringBuilder url = new StringBuilder();

            // Defaults
            url.Append(Ae7x9z3vW);
            url.Append(aeCore.g[58]);
            string endpoint = aeCore.g[804];
            bool isPagable = false;
            string flatten = aeCore.g[280];

            // Get the required arguments
            string operation = AeXJ9wj.Ae2x1kQv(aeCore.g[576]);
            // Appended for any operation value, so an unmatched one is still sent with only the
            // key suffix after it.
            url.Append(operation);
            if (operation == aeCore.g[2141]) // GET
            {
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                
                // Prepare the paging results with the function
                isPagable = true;
                // g[2182] replaces the default key that AeXQbb reads in every page of this
                // operation.
                endpoint = aeCore.g[2182];
            }
            else if (operation == aeCore.g[2142]) // GET
            {
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                
                string pageUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2154]); // Retrieve the Optional Argument
                if (pageUrl.Contains('!') || pageUrl.Contains('[')) pageUrl = await AeXJ9wj.Ae9qJy0q(pageUrl, cts);
                // The page gets the g[855] prefix unless it already starts with g[220], and it is
                // then placed under g[2183], a different key from the g[2155] used for paging.
                if (!pageUrl.StartsWith(aeCore.g[220])) pageUrl = aeCore.g[855] + pageUrl;
                url.Append(aeCore.g[2183]);
                url.Append(aeCore.UrlEncode(pageUrl));
                
                // Prepare the paging results with the function
                isPagable = true;
                // g[2184] is the key AeXQbb reads in each page of this operation.
                endpoint = aeCore.g[2184];
            }
            else if (operation == aeCore.g[2143])
            {
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                // g[2153] is appended before the value is read; the value is then stripped of
                // g[854] and g[855], as in AeYxQ.
                url.Append(aeCore.g[2153]);
                string urlArgument = AeXJ9wj.Ae2x1kQv(aeCore.g[769]); // Retrieve the Optional Argument
                if (urlArgument.Contains('!') || urlArgument.Contains('[')) urlArgument = await AeXJ9wj.Ae9qJy0q(urlArgument, cts);
                url.Append(aeCore.UrlEncode(urlArgument.Replace(aeCore.g[854], aeCore.g[280]).Replace(aeCore.g[855], aeCore.g[280])));
            }
            
            // Handle the end of the URL
            url.Append(aeCore.g[2152]);
            // Shared by all three branches and by unmatched values, since it comes after the if
            // chain.
            url.Append(aeCore.Ae0x3q3jY(apiKey));
            string method = "GET"; // This is always a GET
            
            // Construct a loop to allow for handling any requests that require recursion
            requests.Add(url);

            // Run the Requests
            if (!string.IsNullOrEmpty(method))
            {
                try
                {
                    for (int i = 0; i < requests.Count; i++)
                    {
                        string _url = requests[i].ToString();
                        int nxt = 0;
                        int max = 0;
                        while(true)
                        {
                            StringBuilder requestUrl = new StringBuilder(_url);
                            ThrottleRequest();
                            // When paged, pass n appends g[2155] and n, so the first three passes
                            // end in 0, 1 and 2.
                            if (isPagable) requestUrl.Append(aeCore.g[2155] + nxt.ToString());
                            
                            string _responsebody = await aeCore.Ae8kzxX(method, requestUrl.ToString(), null, null, "text/xml", null, false, 100, cts);
                            aeCore.AeJQqg(operation, i, nxt, _responsebody);
                            if (cts.IsCancellationRequested)
                            {
                                return aeCore.AeJ8vqk(aeCore.g[47]);
                            }
                            if (_responsebody.StartsWith(aeCore.g[56]))
                            {
                                // Also converts XML error messages to nice looking ones.
                                if (_responsebody.Contains(aeCore.g[2164]) && _responsebody.Contains(aeCore.g[2165]))
                                {
                                    int ss = _responsebody.IndexOf(aeCore.g[2164]) + 6;
                                    int t = _responsebody.IndexOf(aeCore.g[2165]);
                                    // Same error trimming as in Ae1kbv: text from index 30 on,
                                    // plus the slice between g[2164] and g[2165].
                                    _responsebody = _responsebody.Substring(30) + _responsebody.Substring(ss, t - ss + 1);
                                }
                                return aeCore.AeJ8vqk(_responsebody);
                            }
                            object[,] _R = BingWebmasterJson.AeXQbb(_responsebody, flatten, new List<string> { endpoint });
                            // Pages are merged in arrival order, so rows from page 0 come first.
                            if (T.Ae2xw3gb == 0) T = new aeTable(_R, true);
                            else T = T.AeJ0k7vQ(_R);
                            if (!isPagable) break;
                            string max_str = BingWebmasterJson.AejvX5j(_responsebody, aeCore.g[2166]);
                            // The page count can change from page to page, because every response
                            // re-reads g[2166].
                            if (!string.IsNullOrEmpty(max_str)) int.TryParse(max_str, out max);
                            nxt++;
                            if (nxt >= max) break;
                            
                            // Status
                            aeCore.AekvXk.AejkKZ(aeCore.g[2167] + nxt.ToString() + aeCore.g[2168] + max.ToString() + aeCore.g[401] + T.Ae2xw3gb.ToString() + aeCore.g[2169]);
                        }
                    }
                }
                catch (Exception e)
                {
                    return aeCore.AeJ8vqk(aeCore.g[2170] + e.Message);
                }
            }
            
            // Postprocess for intermediate date conversions
            for (int c = T.Ae3xzj4x.Count - 1; c >= 0; c--)
            {
                // Check to see if this column needs date conversions
                if (T.Aejk8zw[c].EndsWith(aeCore.g[1406]))
                {
                    DateTime?[] _R = T.AeKV1q(c);
                    T.AeXZBk(c, _R);
                }
                else if (T.Aejk8zw[c].Contains(aeCore.g[2171]))
                {
                    T.AexbGz(c);
                }
                else if (T.Aejk8zw[c].StartsWith(aeCore.g[2172]))
                {
                    T.Ae5x9j0jz(c);
                }
            }

            // Perform any Transformations
            aeTable transformed = T.Aej7yB9z();
            object[] F = transformed.objects();

            return F;
        }
        
        /// <summary>
        /// Builds one robots-type request and always sends exactly one GET, since no branch sets
        /// isPagable. Besides the four values AeqqgY routes here, it has branches for g[2186] and
        /// g[2187], which run when AeW4jG is reached through Aeg9xg with g[2202].
        /// </summary>
        public async Task<object> AeW4jG(string Aek5v7wy, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            aeTable T = new aeTable();
            
            string account = AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
            if (account.Contains(aeCore.g[56])) account = await AeXJ9wj.Ae9qJy0q(account, cts);
            if (string.IsNullOrEmpty(account) || account.StartsWith(aeCore.g[117])) account = AeX3b9zk.Aeq3jQk();
            string apiKey = AeX3b9zk.Aeq2jq1x(account);
            string defaultSite = AeX3b9zk.AeQJqV(account + aeCore.g[2149]);
            if (string.IsNullOrEmpty(apiKey)) return T;
            
            List<StringBuilder> requests = new List<StringBuilder>();
            StringBuilder url = new StringBuilder();
            string endpoint = aeCore.g[804];
            bool isPagable = false;
            
            // Get the required arguments
            string operation = AeXJ9wj.Ae2x1kQv(aeCore.g[576]);

            // Additional variables
            string flatten = aeCore.g[280];
            url.Append(Ae7x9z3vW);
            url.Append(aeCore.g[58]);
            
            // g[2144], g[2145], g[2146] and g[2186] all send only the site and the key suffix
            // added after the if chain.
            if (operation == aeCore.g[2144])
            {
                url.Append(operation);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2145])
            {
                url.Append(operation);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2146])
            {
                url.Append(operation);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2147])
            {
                url.Append(operation);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                string pageUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2154]); // Retrieve the Required Argument
                if (pageUrl.Contains('!') || pageUrl.Contains('[')) pageUrl = await AeXJ9wj.Ae9qJy0q(pageUrl, cts);
                if (!pageUrl.StartsWith(aeCore.g[220])) pageUrl = aeCore.g[855] + pageUrl;
                // The page value goes under g[2185], after the usual g[855] prefix rule.
                url.Append(aeCore.g[2185]);
                url.Append(aeCore.UrlEncode(pageUrl));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2186])
            {
                url.Append(operation);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                flatten = aeCore.g[280]; // No flattening required
            }
            else if (operation == aeCore.g[2187])
            {
                // The operation is swapped for g[2188] before use, so both the URL path and the
                // value later passed to aeCore.AeJQqg carry g[2188], not the value that was read.
                operation = aeCore.g[2188];
                url.Append(operation);
                url.Append(aeCore.g[2150]);
                string siteUrl = AeXJ9wj.Ae2x1kQv(aeCore.g[2151]); // Retrieve the Required Argument
                if (siteUrl.Contains('!') || siteUrl.Contains('[')) siteUrl = await AeXJ9wj.Ae9qJy0q(siteUrl, cts);
                if (siteUrl.StartsWith(aeCore.g[117]) && !string.IsNullOrEmpty(defaultSite)) siteUrl = aeCore.Ae0x3q3jY(defaultSite);
                url.Append(aeCore.UrlEncode(siteUrl));
                url.Append(aeCore.g[2153]);
                string urlArgument = AeXJ9wj.Ae2x1kQv(aeCore.g[769]); // Retrieve the Optional Argument
                if (urlArgument.Contains('!') || urlArgument.Contains('[')) urlArgument = await AeXJ9wj.Ae9qJy0q(urlArgument, cts);
                // Unlike the g[769] values in AeYxQ and AebxW, this one is encoded without
                // stripping g[854] or g[855].
                url.Append(aeCore.UrlEncode(urlArgument));
                flatten = aeCore.g[280]; // No flattening required
            }
            
            // Handle the end of the URL
            url.Append(aeCore.g[2152]);
            // Every branch, and an unmatched operation, ends with g[2152] and the key.
            url.Append(aeCore.Ae0x3q3jY(apiKey));
            string method = "GET"; // This is always a GET
            
            // Construct a loop to allow for handling any requests that require recursion
            requests.Add(url);

            // Run the Requests
            if (!string.IsNullOrEmpty(method))
            {
                try
                {
                    for (int i = 0; i < requests.Count; i++)
                    {
                        string _url = requests[i].ToString();
                        int nxt = 0;
                        int max = 0;
                        while(true)
                        {
                            StringBuilder requestUrl = new StringBuilder(_url);
                            ThrottleRequest();
                            if (isPagable) requestUrl.Append(aeCore.g[2155] + nxt.ToString());
                            
                            string _responsebody = await aeCore.Ae8kzxX(method, requestUrl.ToString(), null, null, "text/xml", null, false, 100, cts);
                            // operation may already be g[2188] here if the g[2187] branch ran.
                            aeCore.AeJQqg(operation, i, nxt, _responsebody);
                            if (cts.IsCancellationRequested)
                            {
                                return aeCore.AeJ8vqk(aeCore.g[47]);
                            }
                            if (_responsebody.StartsWith(aeCore.g[56]))
                            {
                                // Also converts XML error messages to nice looking ones.
                                if (_responsebody.Contains(aeCore.g[2164]) && _responsebody.Contains(aeCore.g[2165]))
                                {
                                    int ss = _responsebody.IndexOf(aeCore.g[2164]) + 6;
                                    int t = _responsebody.IndexOf(aeCore.g[2165]);
                                    _responsebody = _responsebody.Substring(30) + _responsebody.Substring(ss, t - ss + 1);
                                }
                                return aeCore.AeJ8vqk(_responsebody);
                            }
                            
                            // endpoint never changes in this method, so every response is read
                            // under g[804].
                            object[,] _R = BingWebmasterJson.AeXQbb(_responsebody, flatten, new List<string> { endpoint });
                            
                            // Proceed
                            if (T.Ae2xw3gb == 0) T = new aeTable(_R, true);
                            else T = T.AeJ0k7vQ(_R);
                            if (!isPagable) break;
                            string max_str = BingWebmasterJson.AejvX5j(_responsebody, aeCore.g[2166]);
                            if (!string.IsNullOrEmpty(max_str)) int.TryParse(max_str, out max);
                            nxt++;
                            if (nxt >= max) break;
                            
                            // Status
                            aeCore.AekvXk.AejkKZ(aeCore.g[2167] + nxt.ToString() + aeCore.g[2168] + max.ToString() + aeCore.g[401] + T.Ae2xw3gb.ToString() + aeCore.g[2169]);
                        }
                    }
                }
                catch (Exception e)
                {
                    return aeCore.AeJ8vqk(aeCore.g[2170] + e.Message);
                }
            }
            
            // Postprocess for intermediate date conversions
            for (int c = T.Ae3xzj4x.Count - 1; c >= 0; c--)
            {
                // Check to see if this column needs date conversions
                if (T.Aejk8zw[c] == aeCore.g[1406] || T.Aejk8zw[c] == aeCore.g[2189] || T.Aejk8zw[c] == aeCore.g[2190])
                {
                    // A column converts to dates when its header equals g[1406], g[2189] or
                    // g[2190] exactly; partial matches fall through to the g[2171] and g[2172]
                    // tests.
                    DateTime?[] _R = T.AeKV1q(c);
                    T.AeXZBk(c, _R);
                }
                else if (T.Aejk8zw[c].Contains(aeCore.g[2171]))
                {
                    T.AexbGz(c);
                }
                else if (T.Aejk8zw[c].StartsWith(aeCore.g[2172]))
                {
                    T.Ae5x9j0jz(c);
                }
            }

            // Perform any Transformations
            aeTable transformed = T.Aej7yB9z();
            // Same final transformation as the other builders.
            object[] F = transformed.objects();

            return F;
        }
        
        // Helper methods
        
        // Retrieves the list of sites that the API Key can access
        internal async Task<List<string>> Ae1j6qx2b(string Ae3k0vK5b, CancellationTokenSource cts)
        {
            // This list is the only result. It is empty on cancellation, a missing key or
            // unexpected JSON; it holds one error string when the response starts with g[56];
            // otherwise it has one entry per item found. Ae3k0vK5b is used directly as the
            // account, without the fallback the builders apply.
            List<string> SitesList = new List<string>();
            if (cts.IsCancellationRequested) return SitesList;
            string apiKey = AeX3b9zk.Aeq2jq1x(Ae3k0vK5b);
            // No request is sent without a key.
            if (string.IsNullOrEmpty(apiKey)) return SitesList;
            
            // Construct the URL
            StringBuilder url = new StringBuilder();
            // The URL is the base plus g[2191] and the key, with no site or operation. This call
            // skips ThrottleRequest and passes application/json rather than text/xml.
            url.Append(Ae7x9z3vW);
            url.Append(aeCore.g[2191] + aeCore.Ae0x3q3jY(apiKey));
            
            string method = "GET"; // GET
            
            // Send the request
            try
            {
                string _responsebody = await aeCore.Ae8kzxX(method, url.ToString(), null, null, "application/json", null, false, 100, cts);
                if (_responsebody.StartsWith(aeCore.g[56]))
                {
                    // The error text becomes the list's only element.
                    return new List<string> {_responsebody};
                }
                object decoded = Json.JsonDecode(_responsebody);
                // Only an exact Hashtable at the top level is read. If decoding yields null,
                // GetType throws and the outer catch returns the still-empty list.
                if (decoded.GetType() == typeof(Hashtable))
                {
                    // Items added before an exception here are kept, because the catch only stops
                    // the walk.
                    try
                    {
                        Hashtable ht1 = (Hashtable)decoded;
                        if (ht1.ContainsKey(aeCore.g[804]))
                        {
                            object o2 = ht1[aeCore.g[804]];
                            // Expected shape: a top-level g[804] entry holding an ArrayList of
                            // Hashtables, each with a g[2192] value. Items of any other exact type
                            // are skipped, and null values are not added.
                            if (o2.GetType() == typeof(ArrayList))
                            {
                                ArrayList al2 = (ArrayList)o2;
                                foreach (object o3 in al2)
                                {
                                    if (o3.GetType() == typeof(Hashtable))
                                    {
                                        Hashtable ht3 = (Hashtable)o3;
                                        if (ht3.ContainsKey(aeCore.g[2192]))
                                        {
                                            object o4 = ht3[aeCore.g[2192]];
                                            // Each value is stored through ToString, so non-string
                                            // JSON values become their string form.
                                            if (o4 != null) SitesList.Add(o4.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Do nothing - fail silently
                    }
                }
            } catch {
                // Do nothing
            }
            // Reached on success and after either catch, carrying whatever was collected.
            return SitesList;
        }
        
        // Spaces consecutive requests at least 105 milliseconds apart
        private void ThrottleRequest()
        {
            // Example: if the previous request stamped LastRequestTime 40 ms ago, waitMs becomes
            // 65 and the thread sleeps that long; after 105 ms or more there is no wait.
            // Thread.Sleep blocks the calling thread even inside the async builders.
            int waitMs = 105;
            int elapsedMs = (int)(DateTime.Now - LastRequestTime).TotalMilliseconds;
            if (elapsedMs < waitMs)
            {
                waitMs -= elapsedMs;
                System.Threading.Thread.Sleep(waitMs);
            }
            // Stamped after any sleep, so the next gap is measured from when this request was
            // released. LastRequestTime is static and starts at type initialization, so all
            // instances share one spacing, and an early first call can wait too.
            LastRequestTime = DateTime.Now;
        }
        
        // Variables
        private bool IsExecuting { get; set; } = false;
        /// <summary>
        /// Leaves the static Ae3vqz8x and AeXJ9wj as they were.
        /// </summary>
        public Connector() { }
        /// <summary>
        /// Sets the static instance reference and engine shared by all instances. A later
        /// construction replaces both for every existing instance.
        /// </summary>
        public Connector (CommandEngine AeVqQ9j)
        {
            Ae3vqz8x = this;
            AeXJ9wj = AeVqQ9j;
        }
        /// <summary>
        /// Static property; inside the request methods a parameter of the same name hides it, so
        /// those methods use the token they are given.
        /// </summary>
        internal static CancellationTokenSource cts { get; set; }
        /// <summary>
        /// Every request URL, including the site list, starts with this base.
        /// </summary>
        internal static string Ae7x9z3vW = "https://ssl.bing.com/webmaster/api.svc/json"; // API Endpoint

        /// <summary>
        /// AeJB0zv is recomputed from the namespace on each call.
        /// </summary>
        public string AeJW3k8g() { return AeJB0zv; } // Return the name of this Connector
        // Required Static Variables
        private static DateTime LastRequestTime { get; set; } = DateTime.Now;
        /// <summary>
        /// Null until the CommandEngine constructor runs, so any builder called earlier fails on
        /// its first read through it.
        /// </summary>
        public static CommandEngine AeXJ9wj { get; set; } = null;
        /// <summary>
        /// AeQQGW replaces this with the list it receives, storing the same list reference rather
        /// than a copy.
        /// </summary>
        internal static List<string> AeQwWX { get; set; } = new List<string>();
        public static string Aeq9x8yJ { get; } = "Bing Webmaster Tools";
        /// <summary>
        /// Returns the fixed display name held in Aeq9x8yJ.
        /// </summary>
        public string AeQB2z9x() { return Aeq9x8yJ; } // Return the display name
        /// <summary>
        /// The namespace of Connector with every occurrence of g[294] removed, so moving the class
        /// to another namespace changes this value.
        /// </summary>
        public static string AeJB0zv { get { Type t = typeof(Connector); string cn = t.Namespace; return cn.Replace(aeCore.g[294], string.Empty); } } // Return the name of this Connector
        /// <summary>
        /// A new collection is built on every read, holding two entries whose name equals their
        /// value: g[1287] and g[2029].
        /// </summary>
        public static NameValueCollection AeQYZ2v { get { NameValueCollection v = new NameValueCollection(); v.Add(aeCore.g[1287], aeCore.g[1287]); v.Add(aeCore.g[2029], aeCore.g[2029]); return v; } }
        /// <summary>
        /// Each call returns a fresh collection, so changes made by a caller do not persist.
        /// </summary>
        public NameValueCollection Ae2qg4jj() { return AeQYZ2v; }
        
        /// <summary>
        /// Returns the list unchanged if the token is already cancelled, before storing it.
        /// Otherwise it stores the list in AeQwWX and clears IsExecuting. For g[2020] it hands the
        /// list to AeXJ9wj.Ae5qVyv with g[2196]; for g[2024] and g[2198] to g[2201] it uses
        /// g[2197]; both calls pass 700 and 800. Any other value returns the list as given.
        /// </summary>
        public async Task<List<string>> AeQQGW(string AeKgYV, List<string> Ae1kXVz, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return Ae1kXVz;
            // Everything after this await, including the Ae5qVyv calls, runs on the UI context.
            if (!(aeCore.IsOnUiThread)) await aeCore.UiContext; // Forces the method back to the main thread
            Connector.AeQwWX = Ae1kXVz;
            IsExecuting = false;
            if (AeKgYV == aeCore.g[2020])
            {
                return await Connector.AeXJ9wj.Ae5qVyv(aeCore.g[2196], Ae1kXVz, 700d, 800d, cts);
            }
            else if (AeKgYV == aeCore.g[2024])
            {
                return await Connector.AeXJ9wj.Ae5qVyv(aeCore.g[2197], Ae1kXVz, 700d, 800d, cts);
            }
            else if (AeKgYV == aeCore.g[2198])
            {
                return await Connector.AeXJ9wj.Ae5qVyv(aeCore.g[2197], Ae1kXVz, 700d, 800d, cts);
            }
            else if (AeKgYV == aeCore.g[2199])
            {
                return await Connector.AeXJ9wj.Ae5qVyv(aeCore.g[2197], Ae1kXVz, 700d, 800d, cts);
            }
            else if (AeKgYV == aeCore.g[2200])
            {
                return await Connector.AeXJ9wj.Ae5qVyv(aeCore.g[2197], Ae1kXVz, 700d, 800d, cts);
            }
            else if (AeKgYV == aeCore.g[2201])
            {
                return await Connector.AeXJ9wj.Ae5qVyv(aeCore.g[2197], Ae1kXVz, 700d, 800d, cts);
            }
            else
            {
                return Ae1kXVz;
            }
        }
        
        /// <summary>
        /// Sets IsExecuting and picks a builder by AeKgYV. g[2027] goes through AeqqgY and its
        /// operation lists; g[2202], g[2203], g[2204] and g[2205] call AeW4jG, AebxW, AeYxQ and
        /// Ae1kbv directly, skipping those lists. An unmatched value, or a token cancelled on
        /// entry, returns null.
        /// </summary>
        public async Task<object> Aeg9xg(string AeKgYV, string Aek5v7wy, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            IsExecuting = true;
            object result = null;
            if (AeKgYV == aeCore.g[2027]) result = await AeqqgY(Aek5v7wy, cts);
            else if (AeKgYV == aeCore.g[2202]) result = await AeW4jG(Aek5v7wy, cts);
            else if (AeKgYV == aeCore.g[2203]) result = await AebxW(Aek5v7wy, cts);
            else if (AeKgYV == aeCore.g[2204]) result = await AeYxQ(Aek5v7wy, cts);
            else if (AeKgYV == aeCore.g[2205]) result = await Ae1kbv(Aek5v7wy, cts);
            return result;
        }
    }
}
