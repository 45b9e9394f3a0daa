/*
 * Pulls data from the Google Business Profile service for a host CommandEngine and returns it as
 * string lists or table rows. The host constructor stores the engine in a static property that
 * every method later reads settings from. AeQQGW and Aeg9xg dispatch on a function name: the first
 * hands parameters to the engine, and the second runs one of the fetch methods. Each fetch method
 * follows the same path. It resolves a token string, turns it into an access token, works out an
 * optional date window, and sends GET requests page by page using a continuation token. It then
 * merges the per-page aeTable objects into one result. Failures come back as values built by
 * aeCore.AeJ8vqk or as one-element lists rather than as thrown exceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleBusinessProfile
{
    /// <summary>
    /// State is split between instance members (the metric rename map, the JSON decoder and the
    /// IsDecoding flag) and static members (the host engine, the last registered instance and the
    /// last parameter list). Because of the static members, constructing a second instance with a
    /// host changes what every existing instance sees.
    /// </summary>
    internal class Connector
    {
        /// <summary>
        /// This constructor leaves the static host and Ae3vqz8x untouched. The fetch methods
        /// dereference AeXJ9wj, so the host constructor must have run on some instance before they
        /// are called, or they throw a NullReferenceException.
        /// </summary>
        public Connector() { }

        /// <summary>
        /// Holds whichever instance was last built with a host. Each later call of the host
        /// constructor overwrites it.
        /// </summary>
        internal static Connector Ae3vqz8x;
        /// <summary>
        /// Reports the state of the stored token string rather than fetching data. It returns one
        /// of three AeJ8vqk results: g[3799] when no tokens are stored, g[3800] joined to the
        /// tokens when Aex9xzy.AeQ7jq2w rejects them, and g[3801] joined to the tokens when they
        /// pass.
        /// </summary>
        public async Task<object> Ae3qZ2yZ(string input, CancellationTokenSource cts)
        {
            // A cancelled source makes this return null, not a message, so callers must handle a
            // null result.
            if (cts.IsCancellationRequested)
                return null;
            // The host reads below run after control has returned to the UI context. When already
            // on the UI thread, the await is skipped.
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            // The token string comes from the host setting read through Ae2x1kQv, not from the
            // input argument. The input argument is never used here.
            string tokens = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
            if (string.IsNullOrEmpty(tokens))
                return aeCore.AeJ8vqk(aeCore.g[3799]);
            // The check is local to Aex9xzy.AeQ7jq2w. No request is sent by this method.
            bool isValid = Aex9xzy.AeQ7jq2w(tokens);
            if (!isValid)
                return aeCore.AeJ8vqk(aeCore.g[3800] + aeCore.Ae3kQKK + tokens);
            return aeCore.AeJ8vqk(aeCore.g[3801] + aeCore.Ae3kQKK + tokens);
        }

        /// <summary>
        /// Maps names as they appear in requests and responses to the column titles shown to the
        /// user. It holds eleven pairs. Ae3bXy and Aejb9w rename metric columns through it, and
        /// Aejb9w also uses it to rebuild the final column order, so both lookups must agree. If
        /// two keys were equal, the Dictionary initializer would throw ArgumentException while the
        /// instance is being constructed.
        /// </summary>
        public Dictionary<string, string> Ae2ky1zJ { get; set; } = new Dictionary<string, string>
        {
            { aeCore.g[3848], aeCore.g[3849] },
            { aeCore.g[3850], aeCore.g[3851] },
            { aeCore.g[3852], aeCore.g[3853] },
            { aeCore.g[3854], aeCore.g[3855] },
            { aeCore.g[3856], aeCore.g[3857] },
            { aeCore.g[3858], aeCore.g[3859] },
            { aeCore.g[3860], aeCore.g[3861] },
            { aeCore.g[3862], aeCore.g[3863] },
            { aeCore.g[3864], aeCore.g[3865] },
            { aeCore.g[3866], aeCore.g[3867] },
            { aeCore.g[3868], aeCore.g[3869] }
        };

        /// <summary>
        /// Set to false by AeQQGW and to true by Aeg9xg before they dispatch, so it records which
        /// of the two entry points ran last on this instance.
        /// </summary>
        private bool IsDecoding { get; set; } = false;


        /// <summary>
        /// The engine that supplies settings, dates and token resolution. It is static, so all
        /// instances share one host, and the most recent host constructor call decides which one.
        /// </summary>
        public static CommandEngine AeXJ9wj { get; set; } = null;

        /// <summary>
        /// Holds the same List object last passed to AeQQGW, not a copy. Changes the caller makes
        /// to that list later are visible here, and each AeQQGW call replaces it for every
        /// instance.
        /// </summary>
        internal static List<string> AeQwWX { get; set; } = new List<string>();

        /// <summary>
        /// Registers this instance and the engine in the static members before doing anything else.
        /// Both are set unconditionally, so a later host constructor replaces them.
        /// </summary>
        public Connector(CommandEngine host)
        {
            Connector.Ae3vqz8x = this;
            AeXJ9wj = host;

            string[] tokenNames = new string[] { };

            string accessTokenSfx = aeCore.g[2017];
            string tokenDateSfx = aeCore.g[2018];

            foreach (string session in tokenNames)
            {
                string token = aeCore.Ae2jKgy(aeCore.AeQwK3v, session + accessTokenSfx);

                if (aeCore.AeX5y6qB(token))
                {
                    string expires = aeCore.Ae2jKgy(aeCore.Aeqb9gv, session + tokenDateSfx);

                    bool valid = aeCore.AeX5y6qB(expires);
                    if (valid)
                    {
                        DateTime tokenExpires = aeCore.AeQYg5q(token);
                        DateTime expiresValue = aeCore.AeQYg5q(expires);
                        if (tokenExpires > expiresValue) valid = false;
                    }
                    if (!valid)
                    {
                        aeCore.AeKxXb(token, expires);
                        aeCore.Aeqyg9x(expires, DateTime.Now);
                    }
                }
                else
                {
                    aeCore.AekvXk.AejkKZ(aeCore.g[2019] + session);
                }
            }
        }

        /// <summary>
        /// Instance wrapper over the static AeJB0zv, so callers holding an instance get the same
        /// value as static callers.
        /// </summary>
        public string AeJW3k8g()
        {
            return Connector.AeJB0zv;
        }
        /// <summary>
        /// Rebuilt on each read from Connector's namespace with every occurrence of g[294] removed.
        /// Renaming the namespace therefore changes this value.
        /// </summary>
        public static string AeJB0zv
        {
            get
            {
                Type type = typeof(Connector);
                string ns = type.Namespace;
                return ns.Replace(aeCore.g[294], string.Empty);
            }
        }

        /// <summary>
        /// Instance wrapper returning the fixed display name held in Aeq9x8yJ.
        /// </summary>
        public string AeQB2z9x()
        {
            return Connector.Aeq9x8yJ;
        }
        public static string Aeq9x8yJ { get; } = "Google Business Profile";
        /// <summary>
        /// Instance wrapper over AeQYZ2v. Each call hands back a separate collection.
        /// </summary>
        public NameValueCollection Ae2qg4jj()
        {
            return Connector.AeQYZ2v;
        }
        /// <summary>
        /// Builds a new NameValueCollection on every read, so a caller that adds or removes entries
        /// does not affect the next reader. It holds three pairs, and in the first one the key and
        /// value are the same g entry.
        /// </summary>
        public static NameValueCollection AeQYZ2v
        {
            get
            {
                NameValueCollection settings = new NameValueCollection();

                settings.Add(aeCore.g[1287], aeCore.g[1287]);
                settings.Add(aeCore.g[3877], aeCore.g[3878]);
                settings.Add(aeCore.g[3879], aeCore.g[3880]);

                return settings;
            }
        }

        /// <summary>
        /// Parameter hook: it records the parameters, then, for three known function names, lets
        /// the engine's Ae5qVyv process them with a g entry chosen per name and the fixed numbers
        /// 700.0 and 800.0. For any other name, the parameters come back unchanged.
        /// </summary>
        public async Task<List<string>> AeQQGW(string functionName, List<string> parameters, CancellationTokenSource cts)
        {
            // When cancelled, the original list is returned untouched, so callers always receive a
            // list, never null.
            if (cts.IsCancellationRequested)
                return parameters;

            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;

            // Stored before dispatch, so the static copy reflects this call even when the function
            // name matches none of the three cases.
            Connector.AeQwWX = parameters;
            IsDecoding = false;

            // Only exact, case-sensitive string equality selects a branch. A name differing only
            // in letter case falls through to the final return.
            if (functionName == aeCore.g[2020])
            {
                return await Connector.AeXJ9wj.Ae5qVyv(aeCore.g[3870], parameters, 700.0, 800.0, cts);
            }
            else if (functionName == aeCore.g[3871])
            {
                return await Connector.AeXJ9wj.Ae5qVyv(aeCore.g[3872], parameters, 700.0, 800.0, cts);
            }
            else if (functionName == aeCore.g[3873])
            {
                return await Connector.AeXJ9wj.Ae5qVyv(aeCore.g[3874], parameters, 700.0, 800.0, cts);
            }

            return parameters;
        }



        /// <summary>
        /// Data hook: it routes the function name g[3875] to Aejb9w and g[3876] to Ae3y4xJ,
        /// awaiting the chosen method. Any other name yields null, as does cancellation before
        /// dispatch.
        /// </summary>
        public async Task<object> Aeg9xg(string functionName, string input, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            IsDecoding = true;

            object result = null;
            if (functionName == aeCore.g[3875])
            {
                result = await Aejb9w(input, cts);
            }
            else if (functionName == aeCore.g[3876])
            {
                result = await Ae3y4xJ(input, cts);
            }

            return result;
        }



        /// <summary>
        /// One decoder is shared by all fetch methods on this instance. It is used in two ways:
        /// with a path and g[280], the result is a grid whose row 0 holds field names and rows 1
        /// onward hold records; with a null path, row 0 holds top-level field names and row 1 their
        /// values, which is where the page token is read.
        /// </summary>
        private JsonDecoder jsonParser = new JsonDecoder();

        /// <summary>
        /// Collects every entry across all result pages as strings of the form type + Ae3kQKK + id.
        /// On a missing access token, it returns a one-element list carrying g[3630] and the
        /// tokens. On an exception, it returns a one-element list with g[451] and the exception
        /// message, so a single-item result is not proof of success.
        /// </summary>
        internal async Task<List<string>> Ae6j2xZ7k(string tokens, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            List<string> accounts = new List<string>();

            string err;
            try
            {
                string url = aeCore.g[3881];

                // The false argument and the cancellation source go to Aex9xzy.Ae8bKb. An empty or
                // null result stops the method before any request is sent.
                string accessToken = await Aex9xzy.Ae8bKb(tokens, false, cts);
                if (string.IsNullOrEmpty(accessToken))
                    return new List<string> { aeCore.g[3630] + aeCore.Ae3kQKK + tokens };

                // nextUrl keeps the first-page URL for the whole loop. Each following page URL is
                // therefore that base plus one token, instead of tokens piling up on one another.
                string nextPage = null;

                string nextUrl = url;
                do
                {
                    // Each page is fetched with the access token and a JSON content type. The raw
                    // response is passed to aeCore.AeJQqg with g[3882] before it is inspected.
                    string response = await aeCore.Ae8kzxX("GET", url, accessToken, null, "application/json", null, false, 100, cts);
                    aeCore.AeJQqg(aeCore.g[3882], 0, 0, response);

                    // Cancellation, an empty response and a response beginning with g[56] all set
                    // nextPage to null. That ends the loop, and the entries gathered from earlier
                    // pages are still returned.
                    if (cts.IsCancellationRequested)
                    {
                        err = aeCore.g[47];
                        nextPage = null;
                    }
                    else if (string.IsNullOrEmpty(response)) { nextPage = null; }
                    else if (response.StartsWith(aeCore.g[56])) { err = response; nextPage = null; }
                    else
                    {
                        // A grid with only the header row, or none, means this page had no
                        // records, and nothing is added.
                        object[,] decoded = jsonParser.JsonDecode(response, aeCore.g[3883], aeCore.g[280]);
                        if (decoded.GetLength(0) > 1)
                        {
                            for (int r = 1; r < decoded.GetLength(0); r++)
                            {
                                string id = null;
                                string type = null;
                                // Columns are matched by comparing header cells in row 0 against
                                // g[563] for the id and g[3884] for the type. Column order in the
                                // response does not matter.
                                for (int c = 0; c < decoded.GetLength(1); c++)
                                {
                                    // Every occurrence of g[3633] is replaced with g[280] before
                                    // the id is stored. A null cell leaves id null, and the row is
                                    // then skipped below.
                                    if (decoded[0, c].Equals(aeCore.g[563])) { id = decoded[r, c]?.ToString(); if (id != null) id = id.Replace(aeCore.g[3633], aeCore.g[280]); }
                                    if (decoded[0, c].Equals(aeCore.g[3884])) type = decoded[r, c]?.ToString();
                                }
                                // Rows without an id are dropped. A missing type still produces an
                                // entry, because concatenating a null string adds nothing, giving
                                // just Ae3kQKK + id.
                                if (!string.IsNullOrEmpty(id))
                                    accounts.Add(type + aeCore.Ae3kQKK + id);
                            }

                        }

                        // nextPage is cleared before the second decode, so a page without a
                        // g[1082] field ends the loop even if the previous page had one.
                        nextPage = null;
                        decoded = jsonParser.JsonDecode(response, (string)null);
                        if (decoded != null && decoded.GetLength(0) > 1)
                        {
                            for (int c = 0; c < decoded.GetLength(1); c++)
                            {
                                if (decoded[0, c]?.ToString() == aeCore.g[1082])
                                {
                                    // Only row 1 is read, since a null-path decode holds the
                                    // values of the top-level fields in that single row.
                                    nextPage = decoded[1, c]?.ToString();
                                    break;
                                }
                            }
                        }
                    }


                    // On the last page nextPage is null, so this builds a URL with nothing after
                    // g[1083]. The loop condition exits before that URL is used.
                    url = nextUrl + aeCore.g[1083] + nextPage;
                } while (!string.IsNullOrEmpty(nextPage));

                return accounts;
            }
            catch (Exception ex)
            {
                // Exceptions from the request, decoding or string handling all end here. The
                // partial list built so far is discarded in favour of the error entry.
                err = aeCore.g[451] + ex.Message;
            }

            return new List<string> { err };
        }


        /// <summary>
        /// Same paging and error contract as Ae6j2xZ7k, but scoped to accountId. The URL is g[3885]
        /// + accountId + g[3886]. Entries take the form name + Ae3kQKK + id, where name comes from
        /// the g[1325] column and id has g[3889] removed. The accountId is inserted as given, so it
        /// must already be in a form usable inside the URL.
        /// </summary>
        internal async Task<List<string>> Ae4qzX9v(string tokens, string accountId, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            List<string> accounts = new List<string>();

            string err;
            try
            {
                string url = aeCore.g[3885] + accountId + aeCore.g[3886];

                string accessToken = await Aex9xzy.Ae8bKb(tokens, false, cts);
                if (string.IsNullOrEmpty(accessToken))
                    return new List<string> { aeCore.g[3630] + aeCore.Ae3kQKK + tokens };

                string nextPage = null;

                string nextUrl = url;
                do
                {
                    // Each page's raw response goes to aeCore.AeJQqg with g[3887] before it is
                    // inspected.
                    string response = await aeCore.Ae8kzxX("GET", url, accessToken, null, "application/json", null, false, 100, cts);
                    aeCore.AeJQqg(aeCore.g[3887], 0, 0, response);

                    if (cts.IsCancellationRequested)
                    {
                        err = aeCore.g[47];
                        nextPage = null;
                    }
                    else if (string.IsNullOrEmpty(response)) { nextPage = null; }
                    else if (response.StartsWith(aeCore.g[56])) { err = response; nextPage = null; }
                    else
                    {
                        object[,] decoded = jsonParser.JsonDecode(response, aeCore.g[3888], aeCore.g[280]);
                        if (decoded.GetLength(0) > 1)
                        {
                            for (int r = 1; r < decoded.GetLength(0); r++)
                            {
                                string id = null;
                                string name = null;
                                for (int c = 0; c < decoded.GetLength(1); c++)
                                {
                                    // As in Ae6j2xZ7k, a row with a null or empty id is dropped,
                                    // while a null name still yields Ae3kQKK + id.
                                    if (decoded[0, c].Equals(aeCore.g[563])) { id = decoded[r, c]?.ToString(); if (id != null) id = id.Replace(aeCore.g[3889], aeCore.g[280]); }
                                    if (decoded[0, c].Equals(aeCore.g[1325])) name = decoded[r, c]?.ToString();
                                }
                                if (!string.IsNullOrEmpty(id))
                                    accounts.Add(name + aeCore.Ae3kQKK + id);
                            }

                        }

                        nextPage = null;
                        decoded = jsonParser.JsonDecode(response, (string)null);
                        if (decoded != null && decoded.GetLength(0) > 1)
                        {
                            for (int c = 0; c < decoded.GetLength(1); c++)
                            {
                                if (decoded[0, c]?.ToString() == aeCore.g[1082])
                                {
                                    nextPage = decoded[1, c]?.ToString();
                                    break;
                                }
                            }
                        }
                    }


                    // The base URL stored in nextUrl is reused, so each page request carries
                    // exactly one continuation token.
                    url = nextUrl + aeCore.g[1083] + nextPage;
                } while (!string.IsNullOrEmpty(nextPage));

                return accounts;
            }
            catch (Exception ex)
            {
                err = aeCore.g[451] + ex.Message;
            }

            return new List<string> { err };
        }

        /// <summary>
        /// Fetches one metric as a date column plus a value column. Rows are either daily or summed
        /// per calendar month when the host's g[2438] setting is on. Pages are merged into one
        /// aeTable, and its rows come back as an object array.
        /// </summary>
        public async Task<object> Ae3bXy(string input, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            aeTable result = new aeTable();

            string tokens;
            // When the g[1347] setting is on and the stored token string contains g[56], the
            // engine's Ae9qJy0q resolves it. A null result from that call becomes an empty string,
            // which the fallback below then replaces.
            if (Connector.AeXJ9wj.Ae1qZK0x(aeCore.g[1347]))
            {
                tokens = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[724]);

                if (!string.IsNullOrEmpty(tokens) && tokens.Contains(aeCore.g[56]))
                    tokens = await AeXJ9wj.Ae9qJy0q(tokens, cts) ?? string.Empty;
            }
            else
                tokens = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[724]);

            // An empty token string, or one beginning with g[117], is replaced by
            // Aex9xzy.Aeq3jQk() before validation, so validation always sees the substituted
            // value.
            if (string.IsNullOrEmpty(tokens) || tokens.StartsWith(aeCore.g[117]))
                tokens = Aex9xzy.Aeq3jQk();

            // Rejected tokens end the method here, returning g[3800] with the tokens, before any
            // date handling or request.
            if (!Aex9xzy.AegV0k(tokens))
            {
                return aeCore.AeJ8vqk(aeCore.g[3800] + aeCore.Ae3kQKK + tokens);
            }

            string accountId = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[3802]);
            string metricName = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[3803]);
            bool combineByMonth = Connector.AeXJ9wj.Ae1qZK0x(aeCore.g[2438]);
            string dateQuery = null;
            // Both dates are fetched in the g[793] format before the range setting is examined.
            // When a preset range is set, they are overwritten below.
            string fromDate = await Connector.AeXJ9wj.AeJ5qxK(aeCore.g[793], cts);
            string toDate = await Connector.AeXJ9wj.Ae0jvQx(aeCore.g[793], cts);
            string dateRange = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[1363]);
            // Without a preset, the engine's Aejb8jY may adjust fromDate and toDate in place
            // through the ref parameters.
            if (string.IsNullOrEmpty(dateRange))
            {
                Connector.AeXJ9wj.Aejb8jY(ref fromDate, ref toDate, aeCore.g[793]);
            }
            else
            {
                // An unrecognised preset leaves both start and end at today, so the request covers
                // just today.
                DateTime today = DateTime.Today;
                DateTime startDate = today;
                DateTime endDate = today;

                if (dateRange == aeCore.g[3804])
                {
                    // The window is counted inclusive of today: going back 6 days gives 7 days in
                    // all, for example the 9th through the 15th. The next two presets give 14 and
                    // 30 days the same way.
                    startDate = today.AddDays(-6);
                    endDate = today;
                }
                else if (dateRange == aeCore.g[3805])
                {
                    startDate = today.AddDays(-13);
                    endDate = today;
                }
                else if (dateRange == aeCore.g[3806])
                {
                    startDate = today.AddDays(-29);
                    endDate = today;
                }
                else if (dateRange == aeCore.g[3807])
                {
                    // Covers the whole previous calendar month. For any day in a month,
                    // startOfThisMonth is the 1st of that month. AddMonths(-1) gives the 1st of
                    // the month before, and AddDays(-1) gives the last day of that month, so the
                    // length of the month is handled by the calendar.
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-1);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3808])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    // Two whole months ending with the last day of the previous month. The presets
                    // below use the same end and step back 6, 12 and 18 months for the start.
                    startDate = startOfThisMonth.AddMonths(-2);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3809])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-6);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3810])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-12);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3811])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-18);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }

                // Preset dates are formatted as yyyy-MM-dd. The substring positions used to build
                // the date query rely on this layout.
                fromDate = startDate.ToString("yyyy-MM-dd");
                toDate = endDate.ToString("yyyy-MM-dd");
            }

            // If either date is missing, dateQuery stays null. Concatenating it then adds nothing,
            // and the request carries no date filter.
            if (!string.IsNullOrEmpty(fromDate) && !string.IsNullOrEmpty(toDate))
            {
                string todayText = DateTime.Today.ToString(aeCore.g[793]);

                // These are ordinal string comparisons. They give date order only when both
                // strings use the same fixed-width year-month-day layout, in which case a later
                // date also compares greater.
                if (string.CompareOrdinal(toDate, todayText) > 0)
                    // To date is in the future, invalid.
                    return aeCore.AeJ8vqk(aeCore.g[1364] + fromDate + aeCore.g[419] + toDate);
                else if (string.CompareOrdinal(fromDate, toDate) > 0)
                    // From date is after To date, invalid.
                    return aeCore.AeJ8vqk(aeCore.g[1364] + fromDate + aeCore.g[419] + toDate);

                // Slices a YYYY-MM-DD string at positions 0 to 3 for the year, 5 to 6 for the
                // month and 8 to 9 for the day. A date string shorter than 10 characters throws
                // ArgumentOutOfRangeException here, outside the try block.
                dateQuery = aeCore.g[3812] + fromDate.Substring(0, 4) + aeCore.g[3813] + fromDate.Substring(5, 2) + aeCore.g[3814] + fromDate.Substring(8, 2) + aeCore.g[3815] + toDate.Substring(0, 4) + aeCore.g[3816] + toDate.Substring(5, 2) + aeCore.g[3817] + toDate.Substring(8, 2);
            }

            string err;
            try
            {
                // The request URL is split into a base that the page token is appended to and a
                // query that follows it on every request.
                string url = aeCore.g[3818] + accountId + aeCore.g[3819];
                string query = aeCore.g[3820] + metricName + dateQuery;

                // As in the other fetch methods, a missing access token returns a one-element
                // list, not an AeJ8vqk result.
                string accessToken = await Aex9xzy.Ae8bKb(tokens, false, cts);
                if (string.IsNullOrEmpty(accessToken))
                    return new List<string> { aeCore.g[3630] + aeCore.Ae3kQKK + tokens };

                string nextPage = null;

                string nextUrl = url;
                do
                {
                    // The query is appended after the page token on every request, so later pages
                    // keep the metric and date filter.
                    string response = await aeCore.Ae8kzxX("GET", url + query, accessToken, null, "application/json", null, false, 100, cts);
                    aeCore.AeJQqg(aeCore.g[3821], 0, 0, response);

                    if (cts.IsCancellationRequested)
                    {
                        err = aeCore.g[47];
                        nextPage = null;
                    }
                    else if (string.IsNullOrEmpty(response)) { nextPage = null; }
                    else if (response.StartsWith(aeCore.g[56])) { err = response; return aeCore.AeJ8vqk(err); }
                    else
                    {
                        // The metric name becomes the value column title, renamed through Ae2ky1zJ
                        // when a mapping exists.
                        if (Ae2ky1zJ.ContainsKey(metricName))
                            metricName = Ae2ky1zJ[metricName];

                        aeTable pageTable = new aeTable();

                        // Each record must yield the fields matched below. A value that cannot be
                        // converted, or a date that is out of range, throws and is caught by the
                        // outer catch.
                        object[,] decoded = jsonParser.JsonDecode(response, aeCore.g[3822], aeCore.g[280]);
                        if (decoded.GetLength(0) > 1)
                        {
                            List<Nullable<DateTime>> dates = new List<Nullable<DateTime>>();
                            List<Nullable<double>> values = new List<Nullable<double>>();

                            // These variables live outside the row loop, so each row overwrites
                            // them field by field before they are used.
                            int year = 1900;
                            int month = 1;
                            int day = 1;
                            Nullable<double> value = 0;

                            int groupYear = 1900;
                            int groupMonth = 1;
                            Nullable<double> groupValue = 0;

                            for (int r = 1; r < decoded.GetLength(0); r++)
                            {
                                for (int c = 0; c < decoded.GetLength(1); c++)
                                {
                                    if (decoded[0, c].Equals(aeCore.g[3823])) year = Convert.ToInt32(decoded[r, c]);
                                    else if (decoded[0, c].Equals(aeCore.g[3824])) month = Convert.ToInt32(decoded[r, c]);
                                    else if (decoded[0, c].Equals(aeCore.g[3825])) day = Convert.ToInt32(decoded[r, c]);
                                    else if (decoded[0, c].Equals(aeCore.g[139])) value = Convert.ToDouble(decoded[r, c]);
                                }

                                // Worked example with rows for months 1, 1 and 2 and values 3, 4
                                // and 5. Row 1 starts the group as month 1 with 3. Row 2 matches,
                                // giving 7. Row 3 differs, so month 1 with 7 is emitted and a new
                                // group, month 2 with 5, starts. The flush after the loop emits
                                // month 2 with 5.
                                if (combineByMonth) // Month Total
                                {
                                    if (r == 1)
                                    {
                                        groupYear = year;
                                        groupMonth = month;
                                        groupValue = value;
                                    }
                                    else if (groupYear == year && groupMonth == month)
                                    {
                                        // Nullable addition: if either operand were null, the
                                        // group total would become null.
                                        groupValue = groupValue + value;
                                    }
                                    else
                                    {
                                        dates.Add(new DateTime(groupYear, groupMonth, 1));
                                        values.Add(groupValue);

                                        groupYear = year;
                                        groupMonth = month;
                                        groupValue = value;
                                    }
                                }
                                else
                                {
                                    dates.Add(new DateTime(year, month, day));
                                    values.Add(value);
                                }
                            }

                            // The last group is never closed inside the loop, so it is added here.
                            // This runs only when the page had at least one record, because it
                            // sits inside the row-count check.
                            if (combineByMonth) // Month Total
                            {
                                dates.Add(new DateTime(groupYear, groupMonth, 1));
                                values.Add(groupValue);
                            }

                            // The date column is titled g[1406]. The value column is titled with
                            // the metric name after renaming.
                            pageTable.addColumn(dates.ToArray(), aeCore.g[1406]);
                            pageTable.addColumn(values.ToArray(), metricName);
                            // The first page that has records becomes the result outright when
                            // result.Ae2xw3gb is zero. Later pages are combined into it through
                            // Ae2jk7vJ.
                            if (result.Ae2xw3gb == 0)
                                result = pageTable;
                            else
                                result = result.Ae2jk7vJ(pageTable);
                        }

                        // The page token is read from the top level of the same response, after
                        // its records have been processed.
                        nextPage = null;
                        decoded = jsonParser.JsonDecode(response, (string)null);
                        if (decoded != null && decoded.GetLength(0) > 1)
                        {
                            for (int c = 0; c < decoded.GetLength(1); c++)
                            {
                                if (decoded[0, c]?.ToString() == aeCore.g[1082])
                                {
                                    nextPage = decoded[1, c]?.ToString();
                                    break;
                                }
                            }
                        }
                    }


                    // nextUrl stays the base, so each page URL holds one token, and the query is
                    // added on the next request.
                    url = nextUrl + aeCore.g[1083] + nextPage;
                } while (!string.IsNullOrEmpty(nextPage));

                // Pages without records, or an empty first response, leave result as the table
                // created at the start.
                object[] rows = result.objects();

                return rows;
            }
            catch (Exception ex)
            {
                // The message is prefixed with g[451] here and then prefixed again by the return
                // below.
                err = aeCore.g[451] + ex.Message;
            }

            return aeCore.AeJ8vqk(aeCore.g[451] + err);
        }

        /// <summary>
        /// Fetches several comma-separated metrics in one request. It parses each response with
        /// JsonDocument, builds one date column and one value column per metric, and finally orders
        /// the columns as the date column followed by the metrics in the order they were requested.
        /// </summary>
        public async Task<object> Aejb9w(string input, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            aeTable result = new aeTable();

            string tokens;

            if (Connector.AeXJ9wj.Ae1qZK0x(aeCore.g[1347]))
            {
                tokens = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
                if (!string.IsNullOrEmpty(tokens) && tokens.Contains(aeCore.g[56]))
                    tokens = await AeXJ9wj.Ae9qJy0q(tokens, cts) ?? string.Empty;
            }
            else
                tokens = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[724]);

            if (string.IsNullOrEmpty(tokens) || tokens.StartsWith(aeCore.g[117]))
                tokens = Aex9xzy.Aeq3jQk();

            if (!Aex9xzy.AegV0k(tokens))
            {
                return aeCore.AeJ8vqk(aeCore.g[3800] + aeCore.Ae3kQKK + tokens);
            }

            string accountId = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[3802]);
            // The metric list is read from the g[2433] setting. It must be non-null, because it is
            // split inside the try block, where a null value throws and becomes an error result.
            string metricNames = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[2433]);
            bool combineByMonth = Connector.AeXJ9wj.Ae1qZK0x(aeCore.g[2438]);
            string dateQuery = null;
            string fromDate = await Connector.AeXJ9wj.AeJ5qxK(aeCore.g[793], cts);
            string toDate = await Connector.AeXJ9wj.Ae0jvQx(aeCore.g[793], cts);
            string dateRange = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[1363]);
            if (string.IsNullOrEmpty(dateRange))
            {
                Connector.AeXJ9wj.Aejb8jY(ref fromDate, ref toDate, aeCore.g[793]);
            }
            else
            {
                DateTime today = DateTime.Today;
                DateTime startDate = today;
                DateTime endDate = today;
                
                if (dateRange == aeCore.g[3804])
                {
                    startDate = today.AddDays(-6);
                    endDate = today;
                }
                else if (dateRange == aeCore.g[3805])
                {
                    startDate = today.AddDays(-13);
                    endDate = today;
                }
                else if (dateRange == aeCore.g[3806])
                {
                    startDate = today.AddDays(-29);
                    endDate = today;
                }
                else if (dateRange == aeCore.g[3807])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-1);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3808])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-2);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3809])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-6);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3810])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-12);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3811])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-18);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }

                fromDate = startDate.ToString("yyyy-MM-dd");
                toDate = endDate.ToString("yyyy-MM-dd");
            }

            if (!string.IsNullOrEmpty(fromDate) && !string.IsNullOrEmpty(toDate))
            {
                string todayText = DateTime.Today.ToString(aeCore.g[793]);

                if (string.CompareOrdinal(toDate, todayText) > 0)
                    // To date is in the future, invalid.
                    return aeCore.AeJ8vqk(aeCore.g[1364] + fromDate + aeCore.g[419] + toDate);
                else if (string.CompareOrdinal(fromDate, toDate) > 0)
                    // From date is after To date, invalid.
                    return aeCore.AeJ8vqk(aeCore.g[1364] + fromDate + aeCore.g[419] + toDate);

                dateQuery = aeCore.g[3812] + fromDate.Substring(0, 4) + aeCore.g[3813] + fromDate.Substring(5, 2) + aeCore.g[3814] + fromDate.Substring(8, 2) + aeCore.g[3815] + toDate.Substring(0, 4) + aeCore.g[3816] + toDate.Substring(5, 2) + aeCore.g[3817] + toDate.Substring(8, 2);
            }

            string err;
            try
            {
                string url = aeCore.g[3818] + accountId + aeCore.g[3826];
                // Splitting only on commas keeps any spaces around the names. A name with a
                // leading space is sent and matched with that space.
                string[] metrics = metricNames.Split(',');
                string metricQuery = null;
                // For the names a and b, this yields g[3827] + a + g[3828] + b: the first name
                // gets the g[3827] prefix and each later one the g[3828] separator.
                foreach (string met in metrics)
                {
                    if (metricQuery == null)
                    {
                        metricQuery = aeCore.g[3827] + met;
                    }
                    else
                    {
                        metricQuery = metricQuery + aeCore.g[3828] + met;
                    }
                }

                // Metrics and dates are part of url itself here, so the page token is appended
                // after them.
                url = url + metricQuery + dateQuery;

                string accessToken = await Aex9xzy.Ae8bKb(tokens, false, cts);
                if (string.IsNullOrEmpty(accessToken))
                    return new List<string> { aeCore.g[3630] + aeCore.Ae3kQKK + tokens };

                string nextPage = null;

                string nextUrl = url;
                do
                {
                    // The first request uses url unchanged. Each later one is url + g[1083] + the
                    // token from the previous page.
                    if (!string.IsNullOrEmpty(nextPage))
                        nextUrl = url + aeCore.g[1083] + nextPage;

                    string response = await aeCore.Ae8kzxX("GET", nextUrl, accessToken, null, "application/json", null, false, 100, cts);
                    aeCore.AeJQqg(aeCore.g[3829], 0, 0, response);

                    if (cts.IsCancellationRequested)
                    {
                        err = aeCore.g[47];
                        nextPage = null;
                    }
                    else if (string.IsNullOrEmpty(response)) { nextPage = null; }
                    else if (response.StartsWith(aeCore.g[56])) { err = response; return aeCore.AeJ8vqk(err); }
                    else
                    {
                        aeTable pageTable = new aeTable();

                        // The using block disposes the parsed document after each page. No
                        // JsonElement is kept beyond it, because values are copied into lists
                        // first.
                        using (JsonDocument json = JsonDocument.Parse(response))
                        {
                            JsonElement root = json.RootElement;

                            nextPage = null;
                            JsonElement pageTokenElement;
                            if (root.TryGetProperty(aeCore.g[1082], out pageTokenElement))
                            {
                                // The stored token holds only the token text, as in the other
                                // paging loops in this class; the g[1083] prefix is added when
                                // the next URL is built.
                                nextPage = pageTokenElement.GetString();
                            }

                            // Dates are collected only once per page, from the first metric that
                            // parses fully. addDates then switches off, and later metrics add only
                            // values, which assumes every metric returns the same dates in the
                            // same order.
                            List<Nullable<DateTime>> dates = new List<Nullable<DateTime>>();
                            bool addDates = true;

                            JsonElement seriesList;
                            // A page without the g[3830] array still produces an empty pageTable
                            // that is merged below.
                            if (root.TryGetProperty(aeCore.g[3830], out seriesList))
                            {
                                foreach (JsonElement series in seriesList.EnumerateArray())
                                {
                                    JsonElement metricSeries;
                                    if (series.TryGetProperty(aeCore.g[3831], out metricSeries))
                                    {
                                        foreach (JsonElement metricValue in metricSeries.EnumerateArray())
                                        {
                                            // Each metric gets its own value list, so a failure in
                                            // one metric does not leave partial values in another.
                                            List<Nullable<double>> values = new List<Nullable<double>>();

                                            // Errors inside a single metric are caught here. That
                                            // metric's column is dropped, and the rest of the page
                                            // continues.
                                            try
                                            {
                                                // A missing g[3832] property throws
                                                // KeyNotFoundException from GetProperty and lands in
                                                // this metric's catch.
                                                string metricName = metricValue.GetProperty(aeCore.g[3832]).ToString();
                                                if (Ae2ky1zJ.ContainsKey(metricName))
                                                    metricName = Ae2ky1zJ[metricName];

                                                JsonElement timeSeries = metricValue.GetProperty(aeCore.g[3833]);

                                                JsonElement datedValues = timeSeries.GetProperty(aeCore.g[3822]);

                                                // i counts processed points starting at 1. The first
                                                // point seeds the month group, just as r == 1 does
                                                // in Ae3bXy.
                                                int i = 1;
                                                int year = 1900;
                                                int month = 1;
                                                Nullable<double> value = 0;

                                                int groupYear = 1900;
                                                int groupMonth = 1;
                                                Nullable<double> groupValue = 0;

                                                foreach (JsonElement datedValue in datedValues.EnumerateArray())
                                                {
                                                    // Month grouping uses only the year and month of
                                                    // each point's g[156] object. Day fields are
                                                    // ignored, and each group is dated the 1st of its
                                                    // month.
                                                    if (combineByMonth) // Month Total
                                                    {
                                                        JsonElement date = datedValue.GetProperty(aeCore.g[156]);
                                                        year = date.GetProperty(aeCore.g[3091]).GetInt32();
                                                        month = date.GetProperty(aeCore.g[2883]).GetInt32();

                                                        JsonElement valueElement;
                                                        if (datedValue.TryGetProperty(aeCore.g[139], out valueElement))
                                                        {
                                                            value = Convert.ToDouble(valueElement.GetString());
                                                        }
                                                        else
                                                        {
                                                            value = 0;
                                                        }

                                                        if (i == 1)
                                                        {
                                                            groupYear = year;
                                                            groupMonth = month;
                                                            groupValue = value;
                                                        }
                                                        else if (groupYear == year && groupMonth == month)
                                                        {
                                                            // Consecutive points from the same month are summed.
                                                            // Grouping assumes points arrive in date order,
                                                            // because a month seen again after a different month
                                                            // starts a new group.
                                                            groupValue = groupValue + value;
                                                        }
                                                        else
                                                        {
                                                            // The closed group's date is recorded only while
                                                            // dates are still being collected, but its value is
                                                            // always added, keeping one value per date row.
                                                            if (addDates)
                                                                dates.Add(new DateTime(groupYear, groupMonth, 1));

                                                            values.Add(groupValue);

                                                            groupYear = year;
                                                            groupMonth = month;
                                                            groupValue = value;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // In daily mode every point gives one row, and the
                                                        // date is built from its g[3091], g[2883] and
                                                        // g[2889] fields. An invalid date throws and is
                                                        // handled by this metric's catch.
                                                        if (addDates)
                                                        {
                                                            JsonElement date = datedValue.GetProperty(aeCore.g[156]);
                                                            dates.Add(new DateTime(date.GetProperty(aeCore.g[3091]).GetInt32(), date.GetProperty(aeCore.g[2883]).GetInt32(), date.GetProperty(aeCore.g[2889]).GetInt32()));
                                                        }

                                                        JsonElement valueElement;
                                                        if (datedValue.TryGetProperty(aeCore.g[139], out valueElement))
                                                        {
                                                            values.Add(Convert.ToDouble(valueElement.GetString()));
                                                        }
                                                        else
                                                        {
                                                            // A point without a value adds 0, so the value list
                                                            // stays the same length as the date list.
                                                            values.Add(0);
                                                        }
                                                    }

                                                    i++;
                                                }

                                                // The open group after the last point is flushed
                                                // here. With an empty point list, this would add the
                                                // default group, year 1900 month 1 with 0.
                                                if (combineByMonth) // Month Total
                                                {
                                                    if (addDates)
                                                        dates.Add(new DateTime(groupYear, groupMonth, 1));

                                                    values.Add(groupValue);
                                                }

                                                // The date column is added before the first metric's
                                                // values and only once per page. After that,
                                                // addDates stays false for the rest of the page.
                                                if (addDates)
                                                {
                                                    pageTable.addColumn(dates.ToArray(), aeCore.g[1406]);
                                                    addDates = false;
                                                }

                                                pageTable.addColumn(values.ToArray(), metricName);
                                            }
                                            catch
                                            {
                                                // If the failing metric was the one collecting
                                                // dates, its partial dates are cleared so the next
                                                // metric can rebuild the column from the start.
                                                if (addDates)
                                                    dates.Clear();
                                            }
                                        }
                                    }

                                }
                            }

                        }

                        // Merged the same way as in Ae3bXy: the first page table is taken when
                        // result.Ae2xw3gb is zero, and later ones go through Ae2jk7vJ.
                        if (result.Ae2xw3gb == 0)
                            result = pageTable;
                        else
                            result = result.Ae2jk7vJ(pageTable);

                    }


                } while (!string.IsNullOrEmpty(nextPage));

                // Names are mapped through Ae2ky1zJ, matching the renaming applied to response
                // metric names, so the requested order can be found in result by title.
                List<string> columnNames = new List<string>();
                columnNames.Add(aeCore.g[1406]);
                foreach (string met in metrics)
                {
                    if (Ae2ky1zJ.ContainsKey(met))
                    {
                        columnNames.Add(Ae2ky1zJ[met]);
                    }
                    else
                    {
                        columnNames.Add(met);
                    }
                }

                // A name with no matching column in result adds nothing, so a metric that failed
                // or was not returned is absent from the output.
                aeTable ordered = new aeTable();

                foreach (string col in columnNames)
                {

                    for (int c = 0; c < result.Aejk8zw.Count; c++)
                    {
                        if (result.Aejk8zw[c] == col)
                        {
                            // The column's Ae3xzj4x code selects which of result's three column
                            // stores, Aex1xZK, AeJ6bzg or Ae6xj8wV, supplies the data. The first
                            // match with one of these codes is copied, and the search stops there.
                            if (result.Ae3xzj4x[c] == 1)
                            {
                                ordered.addColumn(result.Aex1xZK[c], col);
                                break;
                            }
                            else if (result.Ae3xzj4x[c] == 2)
                            {
                                ordered.addColumn(result.AeJ6bzg[c], col);
                                break;
                            }
                            else if (result.Ae3xzj4x[c] == 3)
                            {
                                ordered.addColumn(result.Ae6xj8wV[c], col);
                                break;
                            }
                            else
                            {
                                // For any other code, the title is passed to Aej1wqy, and the
                                // search carries on through the remaining columns.
                                ordered.Aej1wqy(col);
                            }
                        }
                    }
                }

                // Rows are taken from the reordered table, not from the merged result.
                object[] rows = ordered.objects();

                return rows;
            }
            catch (Exception ex)
            {
                err = aeCore.g[451] + ex.Message;
            }

            return aeCore.AeJ8vqk(aeCore.g[451] + err);
        }

        /// <summary>
        /// Fetches a name, value and link table for the account over a month-granular window. It
        /// follows the same token, paging and merge flow as Ae3bXy, with a single fixed URL suffix
        /// and no metric setting.
        /// </summary>
        public async Task<object> Ae3y4xJ(string input, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            aeTable result = new aeTable();

            string tokens;

            if (Connector.AeXJ9wj.Ae1qZK0x(aeCore.g[1347]))
            {
                tokens = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[724]);
                if (!string.IsNullOrEmpty(tokens) && tokens.Contains(aeCore.g[56]))
                    tokens = await AeXJ9wj.Ae9qJy0q(tokens, cts) ?? string.Empty;
            }
            else
                tokens = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[724]);

            if (string.IsNullOrEmpty(tokens) || tokens.StartsWith(aeCore.g[117]))
                tokens = Aex9xzy.Aeq3jQk();

            if (!Aex9xzy.AegV0k(tokens))
            {
                return aeCore.AeJ8vqk(aeCore.g[3800] + aeCore.Ae3kQKK + tokens);
            }

            string accountId = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[3802]);
            string dateQuery = null;
            string fromDate = await Connector.AeXJ9wj.AeJ5qxK(aeCore.g[793], cts);
            string toDate = await Connector.AeXJ9wj.Ae0jvQx(aeCore.g[793], cts);
            string dateRange = Connector.AeXJ9wj.Ae2x1kQv(aeCore.g[1363]);
            if (string.IsNullOrEmpty(dateRange))
            {
                Connector.AeXJ9wj.Aejb8jY(ref fromDate, ref toDate, aeCore.g[793]);
            }
            else
            {
                DateTime today = DateTime.Today;
                DateTime startDate = today;
                DateTime endDate = today;

                // Only the month presets are recognised here. The day-count presets used by the
                // other methods fall through to today alone.
                if (dateRange == aeCore.g[3807])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-1);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3808])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-2);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3809])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-6);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3810])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-12);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }
                else if (dateRange == aeCore.g[3811])
                {
                    DateTime startOfThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    startDate = startOfThisMonth.AddMonths(-18);
                    endDate = startOfThisMonth.AddDays(-1);

                    if (endDate > today)
                        endDate = today;
                }

                fromDate = startDate.ToString("yyyy-MM-dd");
                toDate = endDate.ToString("yyyy-MM-dd");
            }

            if (!string.IsNullOrEmpty(fromDate) && !string.IsNullOrEmpty(toDate))
            {
                string todayText = DateTime.Today.ToString(aeCore.g[793]);

                if (string.CompareOrdinal(toDate, todayText) > 0)
                    // To date is in the future, invalid.
                    return aeCore.AeJ8vqk(aeCore.g[1364] + fromDate + aeCore.g[419] + toDate);
                else if (string.CompareOrdinal(fromDate, toDate) > 0)
                    // From date is after To date, invalid.
                    return aeCore.AeJ8vqk(aeCore.g[1364] + fromDate + aeCore.g[419] + toDate);

                // Only the year and month are sent, taken from positions 0 to 3 and 5 to 6, so the
                // day part of either date has no effect on the request.
                dateQuery = aeCore.g[3834] + fromDate.Substring(0, 4) + aeCore.g[3835] + fromDate.Substring(5, 2) + aeCore.g[3836] + toDate.Substring(0, 4) + aeCore.g[3837] + toDate.Substring(5, 2);
            }

            string err;
            try
            {
                string url = aeCore.g[3818] + accountId + aeCore.g[3838];
                // With no dates, query is null, and the requests carry only the base URL and page
                // token.
                string query = dateQuery;

                string accessToken = await Aex9xzy.Ae8bKb(tokens, false, cts);
                if (string.IsNullOrEmpty(accessToken))
                    return new List<string> { aeCore.g[3630] + aeCore.Ae3kQKK + tokens };

                string nextPage = null;

                string nextUrl = url;
                do
                {
                    // As in Ae3bXy, the filter follows the page token on every request.
                    string response = await aeCore.Ae8kzxX("GET", url + query, accessToken, null, "application/json", null, false, 100, cts);
                    aeCore.AeJQqg(aeCore.g[3839], 0, 0, response);

                    if (cts.IsCancellationRequested)
                    {
                        err = aeCore.g[47];
                        nextPage = null;
                    }
                    else if (string.IsNullOrEmpty(response)) { nextPage = null; }
                    else if (response.StartsWith(aeCore.g[56])) { err = response; return aeCore.AeJ8vqk(err); }
                    else
                    {
                        aeTable pageTable = new aeTable();

                        object[,] decoded = jsonParser.JsonDecode(response, aeCore.g[3840], aeCore.g[280]);
                        if (decoded.GetLength(0) > 1)
                        {
                            // The three arrays are sized to the record count and indexed r - 1, so
                            // record r lands at position r - 1 in each column.
                            string[] names = new string[decoded.GetLength(0) - 1];
                            Nullable<double>[] values = new Nullable<double>[decoded.GetLength(0) - 1];
                            string[] links = new string[decoded.GetLength(0) - 1];

                            for (int r = 1; r < decoded.GetLength(0); r++)
                            {
                                for (int c = 0; c < decoded.GetLength(1); c++)
                                {
                                    // A null value cell converts to 0. A value that cannot be
                                    // parsed throws, and the whole call ends in the outer catch.
                                    if (decoded[0, c].Equals(aeCore.g[3841])) names[r - 1] = decoded[r, c]?.ToString();
                                    else if (decoded[0, c].Equals(aeCore.g[3842])) values[r - 1] = Convert.ToDouble(decoded[r, c]);
                                    else if (decoded[0, c].Equals(aeCore.g[3843]))
                                    {
                                        // Links are prefixed with g[3844] only when present. Rows
                                        // without one keep a null entry in the link column.
                                        if (decoded[r, c] != null)
                                            links[r - 1] = aeCore.g[3844] + decoded[r, c].ToString();
                                    }
                                }
                            }

                            // The three columns are titled g[3845], g[3846] and g[3847].
                            pageTable.addColumn(names, aeCore.g[3845]);
                            pageTable.addColumn(values, aeCore.g[3846]);
                            pageTable.addColumn(links, aeCore.g[3847]);
                            // Pages without records are skipped. All others are combined into
                            // result through Ae2jk7vJ after the first.
                            if (result.Ae2xw3gb == 0)
                                result = pageTable;
                            else
                                result = result.Ae2jk7vJ(pageTable);
                        }

                        nextPage = null;
                        decoded = jsonParser.JsonDecode(response, (string)null);
                        if (decoded != null && decoded.GetLength(0) > 1)
                        {
                            for (int c = 0; c < decoded.GetLength(1); c++)
                            {
                                if (decoded[0, c]?.ToString() == aeCore.g[1082])
                                {
                                    nextPage = decoded[1, c]?.ToString();
                                    break;
                                }
                            }
                        }
                    }


                    // nextUrl holds the base, so each later request is base + g[1083] + token +
                    // query.
                    url = nextUrl + aeCore.g[1083] + nextPage;
                } while (!string.IsNullOrEmpty(nextPage));

                object[] rows = result.objects();

                return rows;
            }
            catch (Exception ex)
            {
                err = aeCore.g[451] + ex.Message;
            }

            // The catch already prefixed the message with g[451], so it appears twice in the
            // returned text.
            return aeCore.AeJ8vqk(aeCore.g[451] + err);
        }



    }
}
