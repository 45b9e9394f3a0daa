/*
 * Fetches tabular report data from a paged JSON API and reshapes it into ResultTable objects.
 * Aeq9qBw resolves an account, makes one lookup request and returns that result's first column.
 * Ae4q4y4wk and Aey6xX both repeat a request, rewriting the body's startRow until a page comes
 * back short, and append each page to the first. They then rename positional dimension headers,
 * prepend constant columns and reorder columns to dimensions then measures. Both finish by sorting
 * rows with OrderRows, which heap-sorts one sort column at a time and recurses into runs of equal
 * values. Ae4q4y4wk stores its table in AexXZ4x under queryIndex, while Aey6xX returns it with a
 * status in Ae3kv6kx.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Maui.ApplicationModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.Cryptography;

namespace PririTia.aeConnectorWebmasterTools
{
    internal partial class Connector
    {

        internal static void AeJWWG() {
        }

        /// <summary>
        /// Returns the first column of the result only when the result's first header equals
        /// g[4185]. Cancellation, no headers or any other first header all give an empty list.
        /// </summary>
        internal async Task<List<string>> Aeq9qBw(string account, bool resolveAccount, CancellationTokenSource cts)
        {

            if (cts.IsCancellationRequested) return new List<string>();

            if (resolveAccount)
            {
                // An account containing g[56] is replaced by whatever AeXJ9wj.Ae9qJy0q resolves it
                // to. This happens before the empty check below, so a resolution that comes back
                // empty still reaches the fallback. A null account is only usable when
                // resolveAccount is false, since Contains is called on it here.
                if (account.Contains(aeCore.g[56])) account = await AeXJ9wj.Ae9qJy0q(account, cts);
            }

            // An empty or null account, or one starting with g[117], falls back to the value from
            // Aex8b4zG.Aeq3jQk.
            if (string.IsNullOrEmpty(account) || account.StartsWith(aeCore.g[117])) account = Aex8b4zG.Aeq3jQk();

            StringBuilder url = new StringBuilder();
            url.Append(AeqGq8z).Append(aeCore.g[4109]);

            url.Append(aeCore.g[4113]);

            // Uri.EscapeDataString percent-encodes the AeJJVZ value, so reserved characters in it
            // stay inside this one query parameter.
            if (!string.IsNullOrEmpty(AeXJ9wj.AeJJVZ)) url.Append(aeCore.g[3629]).Append(Uri.EscapeDataString(AeXJ9wj.AeJJVZ));

            // g[4109] goes into the URL and is also passed to Ae5qx8qg as the request kind.
            ResultTable result = await Ae5qx8qg(aeCore.g[4109], url, account, cts);

            if (result.Aejk8zw.Count > 0)
            {
                if (result.Aejk8zw[0] == aeCore.g[4185])
                {
                    return result.Ae2xv3gY[0];
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// Runs one paged query and publishes the finished table in AexXZ4x under queryIndex. It
        /// returns without storing anything on cancellation, on empty credentials, or when the very
        /// first response starts with g[56]. url only signals whether another page is wanted: it is
        /// sent unchanged each time, while body carries the paging offset. maxRows caps rows only
        /// when a sort happens, and 0 means no cap.
        /// </summary>
        private async Task Ae4q4y4wk(string credentials, string requestType, StringBuilder url, StringBuilder body,
                                int queryIndex, ResultTable constantColumns, List<string> dimensions, List<string> measures, List<string> sortFields,
                                int maxRows, CancellationTokenSource cts)
        {

            if (cts.IsCancellationRequested) return;

            ResultTable combined = new ResultTable();
            // nxt numbers the pages from 0. It is passed with queryIndex and the raw response to
            // aeCore.AeJQqg.
            int nxt = 0;
            JsonDecoder jsonParser = new JsonDecoder();

            while (url.Length > 0)
            {
                ResultTable page = new ResultTable();

                // credentials never changes inside the loop, so this only ever stops before the
                // first request.
                if (string.IsNullOrEmpty(credentials))
                {
                    return;
                }

                string response = await aeCore.Ae8kzxX(requestType, url.ToString(), credentials, null, 
                                         "application/json", body.ToString(), false, 100, cts).ConfigureAwait(false);
                aeCore.AeJQqg(aeCore.g[4186], queryIndex, nxt++, response);

                // A response starting with g[56] ends the query only while nothing has been
                // collected. After rows are held, such a response leaves page as the fresh table
                // from the top of this round; that table is merged and, being short, ends the loop
                // with the rows already gathered.
                if (response.StartsWith(aeCore.g[56]) && combined.Ae2xw3gb == 0)
                {
                    return;
                }

                if (!response.StartsWith(aeCore.g[56]))
                {
                    Object parsed = SearchConsoleJson.AeXqb9g(response);
                    // Only a response whose parsed root is a Hashtable is decoded. Any other root,
                    // or an exception while decoding, leaves page as the fresh table.
                    if (parsed.GetType() == typeof(Hashtable))
                    {
                        try
                        {
                            // JsonDecode flattens the response at path g[763] into a 2-D array,
                            // which becomes this page's table.
                            object[,] table = jsonParser.JsonDecode(response, aeCore.g[763], string.Empty);
                            page = new ResultTable(table, true);
                        }
                        catch
                        {
                        }
                    }
                }

                // The first page is adopted as is, so its headers and column types define the
                // combined table. Later pages are appended with AeQ8yK1q.
                if (combined.Ae2xw3gb == 0) combined = page; else combined.AeQ8yK1q(page);

                // A page under 24500 rows is taken as the last one. Otherwise the body asks for
                // 25000 rows starting after every row held so far. For example, after pages of
                // 25000 and 24600 rows, the next startRow is 49600.
                if (page.Ae2xw3gb < 24500) url.Clear();
                else
                {
                    // Edit startRow for the next page
                    string p = body.ToString();
                    // The body must contain "rowLimit" as its last key, because everything from it
                    // onward is cut off and rebuilt. Without the key, IndexOf gives -1 and
                    // Substring throws ArgumentOutOfRangeException.
                    p = p.Substring(0, p.IndexOf("\"rowLimit\""));
                    p = p + "\"rowLimit\":25000,\"startRow\":" + combined.Ae2xw3gb.ToString() + aeCore.g[151];
                    body = new StringBuilder(p);
                }
            }

            Dictionary<int, string> headers = combined.Aejk8zw;
            // The rebuild below runs only when the result has more headers than requested
            // dimensions. Otherwise combined keeps the names and column order the response gave
            // it, and no constant columns are added.
            if (headers.Count > dimensions.Count)
            { // Restore the names of dropped dimensions
                for (int i = 0; i < dimensions.Count; i++)
                {
                    // Headers are matched to dimensions by position: header i containing g[4187]
                    // is renamed to the i-th requested dimension.
                    if (headers[i].Contains(aeCore.g[4187]))
                    {
                        headers[i] = dimensions[i];
                        // For the g[2176] dimension, each value found as a key in Ae3xVwX is
                        // replaced by its mapped value. Values not found stay unchanged.
                        if (dimensions[i] == aeCore.g[2176])
                        {
                            List<string> values = combined.Ae2xv3gY[i];
                            for (int r = 0; r < combined.Ae2xw3gb; r++)
                            {
                                if (Ae3xVwX.ContainsKey(values[r])) values[r] = Ae3xVwX[values[r]];
                            }
                        }
                    }
                }
                // ordered is built column by column: constant columns first, then requested
                // dimensions, then measures. Headers named in neither list are left out.
                ResultTable ordered = new ResultTable();
                int rc = combined.Ae2xw3gb;
                // Each constant column repeats its row-0 value once per fetched row, so it lines
                // up with the data. Type codes 1, 2 and 3 select string, double? and DateTime?
                // columns, and any other code is skipped.
                for (int i = 0, columnCount = constantColumns.Aejk8zw.Count; i < columnCount; i++)
                {
                    if (constantColumns.Ae3xzj4x[i] == 1)
                    {
                        string name = constantColumns.Aejk8zw[i];
                        string value = constantColumns.Ae2xv3gY[i][0];
                        List<string> column = new List<string>();
                        for (int r = 0; r < rc; r++)
                        {
                            column.Add(value);
                        }
                        ordered.addColumn(column, name);
                    }
                    else if (constantColumns.Ae3xzj4x[i] == 2)
                    {
                        string name = constantColumns.Aejk8zw[i];
                        double? value = constantColumns.Ae3j2wzj[i][0];
                        List<double?> column = new List<double?>();
                        for (int r = 0; r < rc; r++)
                        {
                            column.Add(value);
                        }
                        ordered.addColumn(column, name);
                    }
                    else if (constantColumns.Ae3xzj4x[i] == 3)
                    {
                        string name = constantColumns.Aejk8zw[i];
                        DateTime? value = constantColumns.AexV5wV[i][0];
                        List<DateTime?> column = new List<DateTime?>();
                        for (int r = 0; r < rc; r++)
                        {
                            column.Add(value);
                        }
                        ordered.addColumn(column, name);
                    }
                }
                Dictionary<int, int> types = combined.Ae3xzj4x;
                int headerCount = combined.Aejk8zw.Count;
                List<string> fieldOrder = new List<string>();   // Adding combined collection of dimensions and measures in order
                fieldOrder.AddRange(dimensions);
                fieldOrder.AddRange(measures);
                // Every header equal to the requested name adds a column, so a name that appears
                // twice among the headers yields two columns. A matching header with an unknown
                // type code, or a name with no match at all, goes through Aej1wqy(key) instead.
                foreach (string key in fieldOrder)
                {
                    bool found = false;
                    for (int h = 0; h < headerCount; h++)
                    {
                        if (headers[h] == key)
                        {
                            found = true;
                            if (types[h] == 3) ordered.addColumn(combined.AeJWGY(h), key);
                            else if (types[h] == 2) ordered.addColumn(combined.AeJx7qJ(h), key);
                            else if (types[h] == 1) ordered.addColumn(combined.AeJ3g5zZ(h), key);
                            else ordered.Aej1wqy(key);
                        }
                    }
                    if (!found)
                    {
                        ordered.Aej1wqy(key);
                    }
                }
                combined = ordered;
            }

            List<int> sortColumns = new List<int>();
            Dictionary<int, bool> descending = new Dictionary<int, bool>();

            // With no sort fields but a positive maxRows, rows are sorted ascending by the first
            // column named g[4188]. With no sort fields and maxRows 0 or less, the else branch has
            // nothing to loop over, so nothing is sorted or capped.
            if (sortFields.Count == 0 && maxRows > 0)
            {
                string sub = aeCore.g[4188];
                for (int f = 0; f < combined.Aejk8zw.Count(); f++)
                {
                    if (combined.Aejk8zw[f] == sub)
                    {
                        sortColumns.Add(f);
                        descending.Add(f, false);
                        break;
                    }
                }
            }
            else
            {
                foreach (string s in sortFields)
                {
                    // A sort field names its column after the first g[1369]. If g[1369] is absent,
                    // IndexOf gives -1 and the whole field is the name. Names matching no header
                    // are ignored, and only the first matching header is used.
                    string sub = s.Substring(s.IndexOf(aeCore.g[1369]) + 1);
                    for (int f = 0; f < combined.Aejk8zw.Count(); f++)
                    {
                        if (combined.Aejk8zw[f] == sub)
                        {
                            sortColumns.Add(f);
                            // A field starting with g[3120] sorts descending. descending is keyed
                            // by column index, so two fields naming the same column make Add throw
                            // ArgumentException.
                            descending.Add(f, s.StartsWith(aeCore.g[3120]));
                            break;
                        }
                    }
                }
            }

            if (sortColumns.Count > 0)
            {
                List<int> rowOrder = new List<int>();
                // OrderRows appends row numbers to rowOrder in sorted order, starting from the
                // empty list.
                string error = OrderRows(null, combined, ref rowOrder, 0, sortColumns, descending);
                if (string.IsNullOrEmpty(error))
                {
                    ResultTable sorted = new ResultTable();
                    int rowCount = combined.Ae2xw3gb;
                    for (int i = 0, columnCount = combined.Aejk8zw.Count; i < columnCount; i++)
                    {
                        // Each column is copied through rowOrder and stops after max rows. max is
                        // maxRows, or the full row count when maxRows is 0; a negative maxRows
                        // keeps no rows. For example, rowOrder [4,0,2,1,3] with maxRows 2 keeps
                        // rows 4 and 0 in that order. A column with another type code becomes
                        // Aej1wqy(name).
                        int t = combined.Aej5wg1b(i);
                        int max = maxRows;
                        if (maxRows == 0) max = rowCount;
                        if (t == 1)
                        {
                            List<string> a = combined.AeJ3g5zZ(i);
                            List<string> s = new List<string>();
                            int row = 0;
                            foreach (int r in rowOrder)
                            {
                                if (row >= max)
                                {
                                    break;
                                }
                                s.Add(a[r]);
                                row++;
                            }
                            sorted.addColumn(s, combined.Aexyjg(i));
                        }
                        else if (t == 2)
                        {
                            List<double?> a = combined.AeJx7qJ(i);
                            List<double?> s = new List<double?>();
                            int row = 0;
                            foreach (int r in rowOrder)
                            {
                                if (row >= max)
                                {
                                    break;
                                }
                                s.Add(a[r]);
                                row++;
                            }
                            sorted.addColumn(s, combined.Aexyjg(i));
                        }
                        else if (t == 3)
                        {
                            List<DateTime?> a = combined.AeJWGY(i);
                            List<DateTime?> s = new List<DateTime?>();
                            int row = 0;
                            foreach (int r in rowOrder)
                            {
                                if (row >= max)
                                {
                                    break;
                                }
                                s.Add(a[r]);
                                row++;
                            }
                            sorted.addColumn(s, combined.Aexyjg(i));
                        }
                        else sorted.Aej1wqy(combined.Aexyjg(i));
                    }
                    combined = sorted;
                }
            }

            // Publishing here under queryIndex is the method's only output; the early returns
            // above publish nothing.
            AexXZ4x.TryAdd(queryIndex, combined);

        }

        /// <summary>
        /// Does the same paging, header restore, column ordering and sorting as Ae4q4y4wk. The
        /// differences are that pages come from Ae0j8v1q with token and body, and the table is
        /// returned with a status in Ae3kv6kx rather than stored.
        /// </summary>
        private static async Task<ResultTable> Aey6xX(Connector ae, int q, int n,
                                    string url, string token, string body, ResultTable constantColumns,
                                    List<string> dimensions, List<string> measures, List<string> sortFields,
                                    int maxRows, CancellationTokenSource cts)
        {
            ResultTable result = new ResultTable();

            try
            {
                // url is sent unchanged on each round and only set to null after a short page;
                // body carries the offset.
                while (!string.IsNullOrEmpty(url))
                {
                    ResultTable page = await Ae0j8v1q(url, token, body, cts).ConfigureAwait(false);
                    if (result.Ae2xw3gb == 0) result = page; else result.AeQ8yK1q(page);
                    // Status is checked after merging, so a failing page's rows, if any, are part
                    // of the result returned here. That early return skips the header restore and
                    // sorting.
                    if (page.Ae3kv6kx != "OK")
                    {
                        result.Ae3kv6kx = page.Ae3kv6kx;
                        return result;
                    }
                    if (page.Ae2xw3gb < 24500) url = null;

                    else
                    {
                        // Edit startRow for the next page
                        string p = body;
                        // As in Ae4q4y4wk, "rowLimit" must be the body's last key, because
                        // everything from it onward is replaced.
                        p = p.Substring(0, p.IndexOf("\"rowLimit\""));
                        p = p + "\"rowLimit\":25000,\"startRow\":" + result.Ae2xw3gb.ToString() + aeCore.g[151];
                        body = p;
                    }
                }
                Dictionary<int, string> headers = result.Aejk8zw;
                // This mirrors the rebuild in Ae4q4y4wk: positional renaming, constant columns,
                // then dimensions and measures in request order.
                if (headers.Count > dimensions.Count)
                { // Restore the names of dropped dimensions
                    for (int i = 0; i < dimensions.Count; i++)
                    {
                        if (headers[i].Contains(aeCore.g[4187]))
                        {
                            headers[i] = dimensions[i];
                            if (dimensions[i] == aeCore.g[2176])
                            {
                                List<string> values = result.Ae2xv3gY[i];
                                for (int r = 0; r < result.Ae2xw3gb; r++)
                                {
                                    if (Ae3xVwX.ContainsKey(values[r])) values[r] = Ae3xVwX[values[r]];
                                }
                            }
                        }
                    }
                    ResultTable ordered = new ResultTable();
                    int rc = result.Ae2xw3gb;
                    for (int i = 0, columnCount = constantColumns.Aejk8zw.Count; i < columnCount; i++)
                    {
                        if (constantColumns.Ae3xzj4x[i] == 1)
                        {
                            string name = constantColumns.Aejk8zw[i];
                            string value = constantColumns.Ae2xv3gY[i][0];
                            List<string> column = new List<string>();
                            for (int r = 0; r < rc; r++)
                            {
                                column.Add(value);
                            }
                            ordered.addColumn(column, name);
                        }
                        else if (constantColumns.Ae3xzj4x[i] == 2)
                        {
                            string name = constantColumns.Aejk8zw[i];
                            double? value = constantColumns.Ae3j2wzj[i][0];
                            List<double?> column = new List<double?>();
                            for (int r = 0; r < rc; r++)
                            {
                                column.Add(value);
                            }
                            ordered.addColumn(column, name);
                        }
                        else if (constantColumns.Ae3xzj4x[i] == 3)
                        {
                            string name = constantColumns.Aejk8zw[i];
                            DateTime? value = constantColumns.AexV5wV[i][0];
                            List<DateTime?> column = new List<DateTime?>();
                            for (int r = 0; r < rc; r++)
                            {
                                column.Add(value);
                            }
                            ordered.addColumn(column, name);
                        }
                    }
                    Dictionary<int, int> types = result.Ae3xzj4x;
                    int headerCount = result.Aejk8zw.Count;
                    List<string> fieldOrder = new List<string>();   // Adding combined collection of dimensions and measures in order
                    fieldOrder.AddRange(dimensions);
                    fieldOrder.AddRange(measures);
                    foreach (string key in fieldOrder)
                    {
                        bool found = false;
                        for (int h = 0; h < headerCount; h++)
                        {
                            if (headers[h] == key)
                            {
                                found = true;
                                if (types[h] == 3) ordered.addColumn(result.AeJWGY(h), key);
                                else if (types[h] == 2) ordered.addColumn(result.AeJx7qJ(h), key);
                                else if (types[h] == 1) ordered.addColumn(result.AeJ3g5zZ(h), key);
                                else ordered.Aej1wqy(key);
                            }
                        }
                        if (!found)
                        {
                            ordered.Aej1wqy(key);
                        }
                    }
                    // ordered and sorted are new tables, so the status is copied onto each of
                    // them. Without the copy it would be lost and then reset by the final check.
                    ordered.Ae3kv6kx = result.Ae3kv6kx;
                    result = ordered;
                }

                List<int> sortColumns = new List<int>();
                Dictionary<int, bool> descending = new Dictionary<int, bool>();

                // The default sort and the sort-field parsing follow the same rules as in
                // Ae4q4y4wk.
                if (sortFields.Count == 0 && maxRows > 0)
                {
                    string sub = aeCore.g[4188];
                    for (int f = 0; f < result.Aejk8zw.Count(); f++)
                    {
                        if (result.Aejk8zw[f] == sub)
                        {
                            sortColumns.Add(f);
                            descending.Add(f, false);
                            break;
                        }
                    }
                }
                else
                {
                    foreach (string s in sortFields)
                    {
                        string sub = s.Substring(s.IndexOf(aeCore.g[1369]) + 1);
                        for (int f = 0; f < result.Aejk8zw.Count(); f++)
                        {
                            if (result.Aejk8zw[f] == sub)
                            {
                                sortColumns.Add(f);
                                descending.Add(f, s.StartsWith(aeCore.g[3120]));
                                break;
                            }
                        }
                    }
                }

                if (sortColumns.Count > 0)
                {
                    List<int> rowOrder = new List<int>();
                    string error = OrderRows(null, result, ref rowOrder, 0, sortColumns, descending);
                    if (string.IsNullOrEmpty(error))
                    {
                        ResultTable sorted = new ResultTable();
                        int rowCount = result.Ae2xw3gb;
                        // The copy through rowOrder, the max cap and the Aej1wqy fallback for
                        // other type codes match Ae4q4y4wk.
                        for (int i = 0, columnCount = result.Aejk8zw.Count(); i < columnCount; i++)
                        {
                            int t = result.Aej5wg1b(i);
                            int max = maxRows;
                            if (maxRows == 0) max = rowCount;
                            if (t == 1)
                            {
                                List<string> a = result.AeJ3g5zZ(i);
                                List<string> s = new List<string>();
                                int row = 0;
                                foreach (int r in rowOrder)
                                {
                                    if (row >= max)
                                    {
                                        break;
                                    }
                                    s.Add(a[r]);
                                    row++;
                                }
                                sorted.addColumn(s, result.Aexyjg(i));
                            }
                            else if (t == 2)
                            {
                                List<double?> a = result.AeJx7qJ(i);
                                List<double?> s = new List<double?>();
                                int row = 0;
                                foreach (int r in rowOrder)
                                {
                                    if (row >= max)
                                    {
                                        break;
                                    }
                                    s.Add(a[r]);
                                    row++;
                                }
                                sorted.addColumn(s, result.Aexyjg(i));
                            }
                            else if (t == 3)
                            {
                                List<DateTime?> a = result.AeJWGY(i);
                                List<DateTime?> s = new List<DateTime?>();
                                int row = 0;
                                foreach (int r in rowOrder)
                                {
                                    if (row >= max)
                                    {
                                        break;
                                    }
                                    s.Add(a[r]);
                                    row++;
                                }
                                sorted.addColumn(s, result.Aexyjg(i));
                            }
                            else sorted.Aej1wqy(result.Aexyjg(i));
                        }
                        sorted.Ae3kv6kx = result.Ae3kv6kx;
                        result = sorted;
                    }
                }

                // An empty status at this point is set to "OK".
                if (string.IsNullOrEmpty(result.Ae3kv6kx)) result.Ae3kv6kx = "OK";            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as status g[47] on whatever rows were collected. Any
                // other exception is caught and the table is returned as it stood.
                result.Ae3kv6kx = aeCore.g[47];
            }
            catch{
            }

            return result;

        }

        /// <summary>
        /// Appends to order the row numbers of data sorted by sortColumns[level], then by later
        /// levels within runs of equal values. subset is null at the top level, meaning all rows.
        /// At deeper levels it holds the row numbers of one tied run, and HeapSort's indices are
        /// positions within that run. Once level passes the last sort column, nothing is added.
        /// </summary>
        private static string OrderRows(List<int> subset, ResultTable data, ref List<int> order, int level, List<int> sortColumns, Dictionary<int, bool> descending)
        {

            if (level > sortColumns.Count - 1) return null;

            int column = sortColumns[level];
            bool desc = false;
            if (descending.ContainsKey(column)) desc = descending[column];

            if (column >= data.Aejk8zw.Count) return null;

            int type = data.Aej5wg1b(column);

            List<int> indices = new List<int>();
            string[] texts = new string[0];
            double?[] numbers = new double?[0];
            // kind selects which array the tie check below reads: 1 for texts, 2 for numbers.
            int kind = 0;

            if (type == 1)
            {
                kind = 1;
                // For string column g[1772], values found in the seven-entry lookup are replaced
                // by their mapped text, so they sort and tie by that text. Only the sort keys
                // change, not the table's data.
                if (data.Aexyjg(column) == aeCore.g[1772])
                {
                    Dictionary<string, string> lookup = new Dictionary<string, string>();
                    lookup.Add(aeCore.g[1773], aeCore.g[518]);
                    lookup.Add(aeCore.g[1774], aeCore.g[1315]);
                    lookup.Add(aeCore.g[1775], aeCore.g[1776]);
                    lookup.Add(aeCore.g[1777], aeCore.g[1778]);
                    lookup.Add(aeCore.g[1779], aeCore.g[1780]);
                    lookup.Add(aeCore.g[1781], aeCore.g[1782]);
                    lookup.Add(aeCore.g[1783], aeCore.g[1784]);

                    if (subset == null)
                    {
                        // At the top level a fresh array is filled, so the mapping never touches
                        // the column itself.
                        texts = new string[data.Ae2xw3gb];
                        for (int r = 0; r < data.Ae2xw3gb; r++)
                        {
                            string ch = data.Ae2xv3gY[column][r];
                            if (lookup.ContainsKey(ch)) texts[r] = lookup[ch]; else texts[r] = ch;
                        }
                    }
                    else
                    {
                        texts = data.AeQKvY(column, subset);
                        for (int k = 0; k < texts.Count(); k++)
                        {
                            string id = texts[k];
                            if (lookup.ContainsKey(id)) texts[k] = lookup[id];
                        }
                    }
                }
                else
                {
                    // HeapSort reorders the array it gets in place, so it is given an array copy
                    // made by ToArray.
                    if (subset == null)
                        texts = (string[])data.AeJ3g5zZ(column).ToArray().Clone();
                    else
                        texts = data.AeQKvY(column, subset);
                }
                indices = HeapSort(ref texts, desc);
            }
            else if (type == 2)
            {
                kind = 2;
                if (subset == null)
                    numbers = (double?[])data.AeJx7qJ(column).ToArray().Clone();
                else
                    numbers = data.Ae9q4z2k4q(column, subset);
                indices = HeapSort(ref numbers, desc);
            }
            else if (type == 3)
            {
                // DateTime columns are sorted as the double? values from AeQG4bZ, or from AeYgv
                // for a subset. They share the numeric tie check.
                kind = 2;
                if (subset == null)
                    numbers = (double?[])data.AeQG4bZ(column).ToArray().Clone();
                else
                    numbers = data.AeYgv(column, subset);
                indices = HeapSort(ref numbers, desc);

            }
            else
            {
                // Any other type code is sorted as text.
                kind = 1;
                if (subset == null)
                    texts = (string[])data.AeJ3g5zZ(column).ToArray().Clone();
                else
                    texts = data.AeQKvY(column, subset);
                indices = HeapSort(ref texts, desc);
            }
            // After HeapSort, texts or numbers hold the values in sorted order, and indices[i]
            // tells where sorted value i came from. Adjacent equal values build a run in group,
            // and the run's last member is added when the next value differs or the list ends. The
            // run then goes to the next level, or straight into order at the last level. Rows
            // without a tie go directly into order.
            List<int> group = new List<int>();
            for (int i = 0; i < indices.Count; i++)
            {
                bool same = false;
                if (i < indices.Count - 1)
                {
                    if (kind == 1)
                    {
                        if (texts[i] == texts[i + 1]) same = true;
                    }
                    else if (kind == 2)
                    {
                        double? current = numbers[i];
                        double? next = numbers[i + 1];
                        // Lifted == treats two nulls as equal, as does string == for texts. Null
                        // values therefore form one run.
                        if (current == next) same = true;
                    }
                }
                if (same)
                {
                    // subset[indices[i]] turns a position within the subset back into a row
                    // number. For example, subset [2,0] with indices [1,0] gives rows 0 then 2.
                    if (subset == null) group.Add(indices[i]); else group.Add(subset[indices[i]]);
                }
                else if (group.Count > 0)
                {
                    if (subset == null) group.Add(indices[i]); else group.Add(subset[indices[i]]);
                    if (level < sortColumns.Count - 1)
                    {
                        // Recursion depth is bounded by the number of sort columns.
                        string failure = OrderRows(group, data, ref order, level + 1, sortColumns, descending);
                        if (!string.IsNullOrEmpty(failure))
                        {
                            return failure;
                        }
                    }
                    else
                    {
                        foreach (int raw in group)
                        {
                            order.Add(raw);
                        }
                    }
                    group = new List<int>();
                }
                else
                {
                    if (subset == null) order.Add(indices[i]); else order.Add(subset[indices[i]]);
                }
            }
            return null;
        }

        /// <summary>
        /// Sorts values in place with heap sort, which does not keep equal values in their original
        /// order. It returns, for each sorted position, the original index of the value now there.
        /// Ascending builds a heap with the largest value on top and moves that top to the end each
        /// round; descending does the reverse. Nulls rank as top priority either way, so they end
        /// up last. For example, ascending [3,1,2] becomes [1,2,3] with indices [1,2,0]. An empty
        /// array gives an empty list.
        /// </summary>
        private static List<int> HeapSort<T>(ref T[] values, bool descending)
        {
            int length = values.GetLength(0);
            int[] indices = new int[length];
            for (int i = 0; i < length; i++) indices[i] = i;
            // Heapify starts from the last parent, length/2-1, and works down to the root; for
            // length 5 it starts at index 1.
            for (int i = length / 2 - 1; i >= 0; i--)
            {
                SiftDown(i, length, ref values, ref indices, descending);
            }
            // Each round moves the current top to position end and restores the heap over the
            // shorter prefix [0,end).
            for (int end = length - 1; end >= 1; end--)
            {
                Swap(0, end, ref values, ref indices);
                SiftDown(0, end, ref values, ref indices, descending);
            }
            return indices.ToList();
        }

        /// <summary>
        /// Moves values[root] down within [0,end) while one of its children precedes it. The child
        /// chosen is the one that precedes the other, or the left child on a tie. The children of i
        /// sit at 2i+1 and 2i+2, and end excludes the already sorted tail.
        /// </summary>
        private static void SiftDown<T>(int root, int end, ref T[] values, ref int[] indices, bool descending)
        {
            int child;
            int left = root * 2 + 1;
            int right = left + 1;
            while (true)
            {
                try
                {
                    if (left >= end) return;
                    if (right >= end) child = left; else if (Precedes(values[right], values[left], descending)) child = right; else child = left;
                    if (Precedes(values[child], values[root], descending))
                    {
                        Swap(root, child, ref values, ref indices);
                        root = child;
                        left = child * 2 + 1;
                        right = left + 1;
                    }
                    else return;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Decides heap priority. A null first precedes anything, including another null, and a
        /// non-null first never precedes a null second. For strings, Comparer&lt;string&gt;.Default
        /// compares using the current culture.
        /// </summary>
        private static bool Precedes<T>(T first, T second, bool descending)
        {
            if (first == null) return true; else if (second == null) return false;
            {
                int cmp = Comparer<T>.Default.Compare(first, second);
                // The value ranked first is parked last, so ascending ranks the larger value first
                // and descending flips the test to cmp < 0. Equal values never precede each other.
                if (descending) if (cmp < 0) return true; else return false;
                else if (cmp > 0) return true; else return false;
            }
        }

        /// <summary>
        /// values and indices are swapped together, so each value keeps its original position
        /// attached.
        /// </summary>
        private static void Swap<T>(int x, int y, ref T[] values, ref int[] indices)
        {
            T temp = values[x];
            values[x] = values[y];
            values[y] = temp;
            int tempIndex = indices[x];
            indices[x] = indices[y];
            indices[y] = tempIndex;
        }
    }
}
