/*
 * Loads worksheets into a Syncfusion workbook and writes column lists back to them, for both local
 * Excel workbooks and Google Sheets. AeJJxX resolves a sheet name and wraps the sheet in an
 * aeTable. AeJq7x6w finds a sheet case-insensitively, creates it, or for Google Sheets downloads
 * it with three parallel GET requests that ReadValueMatrix turns into matrices and that are merged
 * cell by cell. AeBJvjzm clears a resolved sheet, fills it column by column within the format's
 * size limits, and for Google Sheets also uploads the same data as JSON. Each method resumes on
 * aeCore.UiContext before it touches the workbook.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    partial class WorkbookHandle
    {
        /// <summary>
        /// Returns an aeTable for the named sheet, filled by AeBxX once the name is resolved;
        /// yields an empty aeTable when no sheet can be resolved.
        /// </summary>
        async Task<aeTable> AeJJxX(string? sheetName, CancellationTokenSource cts)
        {
            // Every entry point waits on UiContext until IsOnUiThread is set, so the workbook is never
            // touched before that wait completes.
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            var found = false;
            var name = sheetName;
            // An exact, case-sensitive match is tried first so the common case needs no further
            // lookup.
            foreach (Syncfusion.XlsIO.IWorksheet worksheet in Ae5jb4z2y.Worksheets)
            {
                if (worksheet.Name == name)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                // Without an exact match, AeJq7x6w is asked without create, so a name differing
                // only in case resolves to the sheet's real name. It may also download a known
                // Google sheet, but it never makes a new one.
                name = await AeJq7x6w(name!, false, cts);
                if (string.IsNullOrEmpty(name)) return new aeTable();
                var created = new aeTable();
                AeBxX(created, name);
                return created;
            }
            var table = new aeTable();
            AeBxX(table, name);
            return table;
        }

        /// <summary>
        /// Returns the actual name of the matching sheet, creating or downloading it as needed.
        /// Returns null on cancellation, on an exception, or when no branch applies, and for Google
        /// creation it may return the API's error text.
        /// </summary>
        async Task<string> AeJq7x6w(string sheetName, bool create, CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            string? err = null;
            try
            {
                // The comparison lowercases both sides, so "Data" finds "DATA" and the sheet's own
                // spelling is returned.
                foreach (Syncfusion.XlsIO.IWorksheet worksheet in Ae5jb4z2y.Worksheets)
                {
                    if (worksheet.Name.ToLower() == sheetName.ToLower())
                    {
                        return worksheet.Name;
                    }
                }
                // For Excel workbooks a new sheet exists only in memory, and its name is recorded
                // in Ae6jwQk.
                if (AeKVKV == WorkbookKind.ExcelFile & create)
                {
                    var newSheet = Ae5jb4z2y.Worksheets.Create(sheetName);
                    newSheet.Name = sheetName;
                    Ae6jwQk.Add(sheetName);
                    return sheetName;
                }
                // Google sheets listed in Ae6jwQk but not yet in the workbook are downloaded into
                // a freshly created local sheet.
                if (AeKVKV == WorkbookKind.GoogleSheets && Ae6jwQk.Contains(sheetName))
                {
                    var targetSheet = Ae5jb4z2y.Worksheets.Create(sheetName);
                    var formulas = new Dictionary<string, string>();
                    if (cts.IsCancellationRequested) return null;
                    // Sheet names beginning with 'ᴁ' are downloaded without the progress log
                    // lines.
                    if (sheetName.StartsWith('ᴁ') == false) aeCore.AekvXk.AejkKZ("" + aeCore.g[1336] + "" + sheetName);
                    // The semaphore lets at most two of the three requests run at once.
                    var throttle = new SemaphoreSlim(2);
                    var httpMethod = "GET";
                    // The three URLs share the base, the AevqZK part and the encoded sheet name,
                    // and differ only in the suffixes after that.
                    var formulaUrl = new StringBuilder(GoogleSheetsApi.Ae7x9z3vW);
                    formulaUrl.Append(AevqZK);
                    formulaUrl.Append(aeCore.g[1111]).Append(aeCore.UrlEncode(sheetName, true));
                    formulaUrl.Append(aeCore.g[1337]);
                    formulaUrl.Append("" + aeCore.g[1080] + "" + aeCore.AeXgzZ);
                    var valueUrl = new StringBuilder(GoogleSheetsApi.Ae7x9z3vW);
                    valueUrl.Append(AevqZK);
                    valueUrl.Append(aeCore.g[1111]).Append(aeCore.UrlEncode(sheetName, true));
                    valueUrl.Append(aeCore.g[1338]);
                    valueUrl.Append(aeCore.g[1339]);
                    valueUrl.Append("" + aeCore.g[1080] + "" + aeCore.AeXgzZ);
                    var serialUrl = new StringBuilder(GoogleSheetsApi.Ae7x9z3vW);
                    serialUrl.Append(AevqZK);
                    serialUrl.Append(aeCore.g[1111]).Append(aeCore.UrlEncode(sheetName, true));
                    serialUrl.Append(aeCore.g[1338]);
                    serialUrl.Append("" + aeCore.g[1080] + "" + aeCore.AeXgzZ);
                    // List order fixes the result keys: 0 is the matrix whose strings may start
                    // with '=', 1 the matrix checked for numbers or display text, and 2 the matrix
                    // read as serial numbers.
                    var urls = new List<string>(new string[] { formulaUrl.ToString(), valueUrl.ToString(), serialUrl.ToString() });
                    // The authorization value is fetched once and reused by all three requests and
                    // their retries.
                    var authorization = await GoogleSheetsAccounts.Ae8bKb(Ae6xV9gg, false, cts).ConfigureAwait(false);
                    var tasks = new List<Task>();
                    var results = new ConcurrentDictionary<int, object[,]>();
                    var index = 0;
                    foreach (var address in urls)
                    {
                        var url = address;
                        // Copying the loop values keeps each Task.Run closure tied to its own URL
                        // and result slot.
                        var position = index;
                        // Requests start one second apart, so the second starts after 1 s and the
                        // third after about 2 s.
                        if (position > 0)
                        {
                            await Task.Delay(1000, cts.Token).ConfigureAwait(false);
                        }
                        tasks.Add(Task.Run(async () =>
                        {
                            var acquired = false;
                            // Up to six attempts are made; the last one is retry 5, after which
                            // any failure is recorded in err.
                            for (var retry = 0; retry < 6; retry++)
                            {
                                if (cts.IsCancellationRequested) break;
                                // The wait honours the token, so cancellation ends the task here
                                // with an OperationCanceledException.
                                await throttle.WaitAsync(cts.Token).ConfigureAwait(false);
                                acquired = false;
                                try
                                {
                                    acquired = true;
                                    aeCore.AekvXk.AejkKZ($"✚ GET '{url}'");
                                    using (var client = new HttpClient())
                                    using (var req = new HttpRequestMessage(new HttpMethod(httpMethod), url))
                                    {
                                        if (!string.IsNullOrEmpty(authorization)) req.Headers.TryAddWithoutValidation("Authorization", authorization);
                                        using (var resp = await client.SendAsync(req, HttpCompletionOption.ResponseContentRead, cts.Token).ConfigureAwait(false))
                                        {
                                            var status = (int)resp.StatusCode;
                                            var body = (await resp.Content.ReadAsStringAsync(cts.Token).ConfigureAwait(false)).Replace("\t", "    ");
                                            if (status >= 200 && status < 300)
                                            {
                                                // A 2xx body is parsed at once and stored under this
                                                // request's position, which ends its retry loop.
                                                results[position] = ReadValueMatrix(body);
                                                break;
                                            }
                                            else if (!HttpRetry.Y9twrEcQinOjdMuHerWVC(status) || retry >= 5)
                                            {
                                                // A status that HttpRetry.Y9twrEcQinOjdMuHerWVC does
                                                // not accept, or any failure on the sixth attempt,
                                                // stores the trimmed body as err.
                                                err = body.Trim();
                                                break;
                                            }
                                            // The delay doubles per attempt: retry 0 waits 60 000
                                            // ms, retry 2 waits 240 000 ms, and retry 4 waits 960
                                            // 000 ms, each plus 0–699 ms of jitter. The slot is
                                            // held during the wait because the release happens in
                                            // finally.
                                            var backoff = (1 << retry) * 60000;
                                            var jitter = aeCore.Ae5xaA9O.Next(0, 700);
                                            await Task.Delay(backoff + jitter, cts.Token).ConfigureAwait(false);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Exceptions from the send or the read get the same backoff,
                                    // except on the sixth attempt, which records the message in
                                    // err.
                                    if (retry < 5)
                                    {
                                        var backoff = (1 << retry) * 60000;
                                        var jitter = aeCore.Ae5xaA9O.Next(0, 700);
                                        await Task.Delay(backoff + jitter, cts.Token).ConfigureAwait(false);
                                    }
                                    else
                                    {
                                        err = "" + aeCore.g[449] + "" + ex.Message;
                                        break;
                                    }
                                }
                                finally
                                {
                                    // The flag makes sure the slot is released only when this
                                    // attempt acquired it.
                                    if (acquired)
                                    {
                                        acquired = false;
                                        throttle.Release();
                                    }
                                }
                            }
                        }));
                        index++;
                    }
                    // Failures are not rethrown here; the task's Status and err are checked
                    // afterwards.
                    var allDone = Task.WhenAll(tasks);
                    try
                    {
                        await allDone;
                    }
                    catch { }
                    try
                    {
                        // ConfigureAwait(false) above may have left the UI context, so it is
                        // awaited again before writing cells.
                        if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                        // Cells are written only when no request recorded an error and every task
                        // ran to completion.
                        if (string.IsNullOrEmpty(err) && allDone.Status == TaskStatus.RanToCompletion)
                        {
                            if (sheetName.StartsWith('ᴁ') == false) aeCore.AekvXk.AejkKZ(aeCore.g[1341]);
                            var range = targetSheet.MigrantRange;
                            targetSheet.Name = sheetName;
                            var formulaCells = results[0];
                            var valueCells = results[1];
                            var serialCells = results[2];
                            var rowCount = formulaCells.GetLength(0);
                            var columnCount = formulaCells.GetLength(1);
                            // The cells are merged only when the shapes agree: the value matrix
                            // must have at least as many rows, and all three matrices the same
                            // column count. Otherwise only the first matrix is copied.
                            if (rowCount <= valueCells.GetLength(0) && columnCount == valueCells.GetLength(1) && columnCount == serialCells.GetLength(1))
                            {
                                for (var row = 0; row < rowCount; row++)
                                {
                                    for (var col = 0; col < columnCount; col++)
                                    {
                                        try
                                        {
                                            // Matrix indices are 0-based and sheet cells are
                                            // 1-based, so [0,0] goes to row 1, column 1.
                                            range.ResetRowColumn(row + 1, col + 1);
                                            // A number in the first matrix paired with a string in
                                            // the second is written as a date: 45000 with a text
                                            // value becomes DateTime.FromOADate(45000), and
                                            // without text it stays the number 45000.
                                            if (formulaCells[row, col] is double number)
                                            {
                                                if (valueCells[row, col] is string)
                                                {
                                                    range.DateTime = DateTime.FromOADate(number);
                                                }
                                                else
                                                {
                                                    range.Number = number;
                                                }
                                            }
                                            else if (formulaCells[row, col] is string)
                                            {
                                                var text = formulaCells[row, col]?.ToString();
                                                // Text starting with '=' is kept as a formula string
                                                // in formulas, while the cell gets the value that
                                                // the other matrices give.
                                                if (text.Length > 0 && text[0] == '=')
                                                {
                                                    // A numeric computed value is stored as a number.
                                                    if (valueCells[row, col] is double value)
                                                    {
                                                        range.Number = value;
                                                        formulas.Add(aeCore.AejVkW(col + 1) + (row + 1), text);
                                                    }
                                                    else if (serialCells[row, col] is double serial)
                                                    {
                                                        // Without a numeric value, a numeric entry in the
                                                        // third matrix is stored as a date.
                                                        range.DateTime = DateTime.FromOADate(serial);
                                                        formulas.Add(aeCore.AejVkW(col + 1) + (row + 1), text);
                                                    }
                                                    else
                                                    {
                                                        // Otherwise the cell shows the second matrix's value
                                                        // as text, and the formula is still recorded.
                                                        range.Text = valueCells[row, col].ToString();
                                                        formulas.Add(aeCore.AejVkW(col + 1) + (row + 1), text);
                                                    }
                                                }
                                                else
                                                {
                                                    // Text without a leading '=' is stored as-is.
                                                    range.Text = text;
                                                }
                                            }
                                            else if (formulaCells[row, col] != null)
                                            {
                                                // Remaining non-null values, such as the booleans
                                                // ReadValueMatrix produces, go through SetValue as
                                                // strings.
                                                range.SetValue(formulaCells[row, col]?.ToString());
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                            else
                            {
                                // On a shape mismatch, each first-matrix cell becomes a number or
                                // non-empty text, and no formulas are recorded.
                                for (var row = 0; row < rowCount; row++)
                                {
                                    for (var col = 0; col < columnCount; col++)
                                    {
                                        if (formulaCells[row, col] is double number)
                                        {
                                            range.ResetRowColumn(row + 1, col + 1);
                                            range.Number = number;
                                        }
                                        else
                                        {
                                            var text = formulaCells[row, col]?.ToString();
                                            if (!string.IsNullOrEmpty(text))
                                            {
                                                range.ResetRowColumn(row + 1, col + 1);
                                                range.Text = text;
                                            }
                                        }
                                    }
                                }
                            }
                            // Clearing the dictionary frees the downloaded matrices once they are
                            // written.
                            results.Clear();
                        }
                    }
                    catch { }
                    // This runs whether or not the cells were written, so the sheet's entry in
                    // AeqQZY is replaced by whatever formulas were collected, possibly none.
                    if (AeqQZY.ContainsKey(sheetName)) AeqQZY[sheetName] = formulas; else AeqQZY.Add(sheetName, formulas);
                    return sheetName;
                }
                // For Google workbooks with create set, the sheet is made locally and then
                // remotely through Ae1j3zYx.
                if (AeKVKV == WorkbookKind.GoogleSheets & create)
                {
                    aeCore.AekvXk.AejkKZ("" + aeCore.g[1161] + "" + sheetName);
                    Ae5jb4z2y.Worksheets.Create(sheetName);
                    err = await GoogleSheetsApi.Ae1j3zYx(Ae6xV9gg, AevqZK, sheetName, false, cts);
                    // A result starting with '!' is treated as an error. Any other non-null result
                    // is the remote identifier and is stored in the SheetTab.
                    if (err != null && err.StartsWith('!') == false)
                    {
                        var request = new SheetTab();
                        request.Ae6k6y3y6k = err;
                        request.Aev1xQZ = sheetName;
                        request.AeKgKJ = aeCore.g[825];
                        request.AexXk9w = 26;
                        request.AekKy0z = 1000;
                        // An existing entry for the same name is left as it is.
                        if (!Ae7gW8z.AeVZ5vq.ContainsKey(sheetName)) Ae7gW8z.AeVZ5vq.Add(sheetName, request);
                        Ae6jwQk.Add(sheetName);
                        return sheetName;
                    }
                    // Both null and '!'-prefixed results are passed back to the caller.
                    return err;
                }
            }
            catch (Exception ex)
            {
                err = "" + aeCore.g[449] + "" + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Writes each inner list of columns down one sheet column of the resolved or created
        /// sheet. It returns null for null or empty input and otherwise a status string, where a
        /// leading '!' means failure.
        /// </summary>
        async Task<string> AeBJvjzm(string sheetName, List<List<string>>? columns, CancellationTokenSource cts)
        {
            var result = (string?)null;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            try
            {
                // Creation is allowed here, so a missing sheet is made before it is written.
                string? targetName = await AeJq7x6w(sheetName, true, cts);
                if (columns == null)
                {
                    return null;
                }
                var listCount = columns.Count;
                if (listCount == 0) return null;
                // The row count comes from the longest column. Shorter columns are read up to
                // their own length.
                var itemCount = 0;
                foreach (var column in columns) itemCount = Math.Max(itemCount, column.Count);
                // The limits are 16384 columns by 1048576 rows, or 256 by 65536 for the
                // Excel97to2003 format.
                var maxLists = 1 << 14;
                var maxItems = 1 << 20;
                if (Ae5jb4z2y.Version == Syncfusion.XlsIO.ExcelVersion.Excel97to2003)
                {
                    maxLists = 1 << 8;
                    maxItems = 1 << 16;
                }
                var truncated = false;
                // Extra lists or items are dropped from the local sheet, and a message is prepared
                // for the caller.
                if (listCount > maxLists)
                {
                    listCount = maxLists;
                    truncated = true;
                }
                if (itemCount > maxItems)
                {
                    itemCount = maxItems;
                    truncated = true;
                }
                var sheet = Ae5jb4z2y.Worksheets[targetName];
                // The sheet is cleared first so that no cells from earlier, larger data remain.
                sheet.Clear();
                var range = sheet.MigrantRange;
                if (itemCount > 0)
                {
                    // The loop variable named row indexes the outer list, which becomes the sheet
                    // column.
                    for (var row = 0; row < listCount; row++)
                    {
                        var items = columns[row];
                        for (var col = 0; col < itemCount && col < items.Count; col++)
                        {
                            // The arguments are (item index + 1, list index + 1), so columns[1][0]
                            // lands in row 1, column 2.
                            range.ResetRowColumn(col + 1, row + 1);
                            range.Text = items[col];
                        }
                    }
                }
                if (truncated)
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        result = aeCore.g[1319];
                    }
                }
                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    // For Excel workbooks the sheet name is recorded once in AeJJ2xg.
                    if (!AeJJ2xg.Contains(targetName)) AeJJ2xg.Add(targetName);
                }
                else if (AeKVKV == WorkbookKind.GoogleSheets)
                {
                    // Ae0yVW runs before the upload, and a '!' result stops the method with that
                    // error.
                    result = await GoogleSheetsApi.Ae0yVW(Ae6xV9gg, AevqZK, targetName, cts);
                    if (result.StartsWith("!"))
                    {
                        return result;
                    }
                    if (itemCount > 0)
                    {
                        var body = new StringBuilder();
                        // The JSON uses column-major order, so [["a","b"],["c"]] becomes
                        // {"majorDimension":"COLUMNS","values":[["a","b"],["c"]]}, matching the
                        // local layout.
                        body.Append("{\"majorDimension\":\"COLUMNS\"");
                        body.Append(",\"values\":[");
                        for (var row = 0; row < listCount; row++)
                        {
                            if (row > 0) body.Append(',');
                            var items = columns[row];
                            body.Append('[');
                            var first = true;
                            foreach (var item in items)
                            {
                                if (first)
                                {
                                    first = false;
                                }
                                else
                                {
                                    body.Append(',');
                                }
                                // JsonSerializer quotes and escapes each item, so quotes or
                                // backslashes in the text keep the body valid.
                                body.Append(JsonSerializer.Serialize(item));
                            }
                            body.Append(']');
                        }
                        body.Append(']').Append('}');
                        var sent = await GoogleSheetsApi.Ae9byV(Ae6xV9gg, AevqZK, targetName, body, true, cts);
                        if (cts.IsCancellationRequested)
                        {
                            // When cancellation was requested during the upload, g[47] is returned
                            // instead of the upload result.
                            return aeCore.g[47];
                        }
                        if (sent.StartsWith("!"))
                        {
                            return sent;
                        }
                    }
                }
            }
            catch (Exception msg)
            {
                result = "" + aeCore.g[449] + "" + msg.Message;
            }
            return result;
        }

        /// <summary>
        /// Turns a JSON object's "values" array of arrays into a rectangular matrix holding double,
        /// string, bool or null.
        /// </summary>
        static object[,] ReadValueMatrix(string json)
        {
            using (var document = JsonDocument.Parse(json))
            {
                if (!document.RootElement.TryGetProperty("values", out var values) || values.ValueKind != JsonValueKind.Array)
                {
                    // Without a "values" array, a 0×0 matrix is returned, and the copy loops above
                    // then write nothing.
                    return new object[0, 0];
                }
                var rowCount = values.GetArrayLength();
                var columnCount = 0;
                // The width is the longest row, so [[1,"a"],[true]] gives a 2×2 matrix.
                foreach (var row in values.EnumerateArray())
                {
                    if (row.ValueKind == JsonValueKind.Array) columnCount = Math.Max(columnCount, row.GetArrayLength());
                }
                // Shorter rows stay padded with null, so the example's second row is [true, null].
                var matrix = new object[rowCount, columnCount];
                var rowIndex = 0;
                foreach (var row in values.EnumerateArray())
                {
                    if (row.ValueKind == JsonValueKind.Array)
                    {
                        var columnIndex = 0;
                        foreach (var cell in row.EnumerateArray())
                        {
                            // JSON null, objects and nested arrays leave the cell null, but they
                            // still move the column index on.
                            switch (cell.ValueKind)
                            {
                                case JsonValueKind.Number:
                                    matrix[rowIndex, columnIndex] = cell.GetDouble();
                                    break;
                                case JsonValueKind.String:
                                    matrix[rowIndex, columnIndex] = cell.GetString();
                                    break;
                                case JsonValueKind.True:
                                    matrix[rowIndex, columnIndex] = true;
                                    break;
                                case JsonValueKind.False:
                                    matrix[rowIndex, columnIndex] = false;
                                    break;
                            }
                            columnIndex++;
                        }
                    }
                    // A row that is not an array still counts, so it stays entirely null and the
                    // later rows keep their positions.
                    rowIndex++;
                }
                return matrix;
            }
        }
    }
}
