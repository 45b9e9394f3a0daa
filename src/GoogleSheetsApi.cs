using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    /// <summary>
    /// Google Sheets REST calls of a mirrored workbook. Every call takes the account and the
    /// spreadsheet id and returns the service's answer, or a message starting with '!' on failure.
    /// The addresses come from the string table; Ae7x9z3vW (the service base) may be set.
    /// </summary>
    internal static class GoogleSheetsApi
    {
        private static string AeQk1vB = null;

        internal static string Ae7x9z3vW
        {
            get { return AeQk1vB ?? aeCore.g[1112]; }
            set { AeQk1vB = value; }
        }

        /// <summary>
        /// Sends one request with the account's authorization.
        /// </summary>
        private static async Task<string> AeXk0q(string AeKj4v, string method, string url, string body, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return "!" + aeCore.g[47];
            try
            {
                string authorization = await GoogleSheetsAccounts.Ae8bKb(AeKj4v, false, cts);
                NameValueCollection headers = new NameValueCollection();
                if (!string.IsNullOrEmpty(authorization)) headers.Add("Authorization", authorization);
                HttpRequestResult result = await aeCore.SendRequestForResultAsync(method, url, null, headers, "application/json", body, false, 100, cts);
                if (cts.IsCancellationRequested) return "!" + aeCore.g[47];
                if (result.IsSuccessStatusCode) return result.Content ?? string.Empty;
                if (!string.IsNullOrEmpty(result.ExceptionMessage)) return "!" + result.ExceptionMessage;
                return "!" + result.StatusCode + " " + result.ReasonPhrase + " " + result.Content;
            }
            catch (Exception ex)
            {
                return "!" + aeCore.g[449] + ex.Message;
            }
        }

        private static string AeVq8k(string AevqZK, string range, string suffix)
        {
            return Ae7x9z3vW + AevqZK + aeCore.g[1111] + aeCore.UrlEncode(range, true) + suffix;
        }

        private static string AeWj2x(string sheet, string address)
        {
            return string.IsNullOrEmpty(address) ? sheet : sheet + "!" + address;
        }

        /// <summary>
        /// The spreadsheet's properties and tabs.
        /// </summary>
        internal static Task<string> Ae4gQ8v(string AeKj4v, string AevqZK, CancellationTokenSource cts)
        {
            return AeXk0q(AeKj4v, "GET", Ae7x9z3vW + AevqZK, null, cts);
        }

        /// <summary>
        /// Writes values given as a JSON "values" body into a range.
        /// </summary>
        internal static Task<string> Ae9byV(string AeKj4v, string AevqZK, string range, StringBuilder body, bool AeK6zX1j, CancellationTokenSource cts)
        {
            return AeXk0q(AeKj4v, "PUT", AeVq8k(AevqZK, range, AeK6zX1j ? aeCore.g[1113] : aeCore.g[1118]), body.ToString(), cts);
        }

        private static Task<string> AeJ9wq(string AeKj4v, string AevqZK, string sheet, string address, string jsonValue, string suffix, CancellationTokenSource cts)
        {
            StringBuilder body = new StringBuilder("{\"values\":[[").Append(jsonValue).Append("]]}");
            return AeXk0q(AeKj4v, "PUT", AeVq8k(AevqZK, AeWj2x(sheet, address), suffix), body.ToString(), cts);
        }

        internal static Task<string> Aek8zx(string AeKj4v, string AevqZK, string sheet, string address, string value, CancellationTokenSource cts)
        {
            return AeJ9wq(AeKj4v, AevqZK, sheet, address, JsonSerializer.Serialize(value ?? string.Empty), aeCore.g[1113], cts);
        }

        /// <summary>
        /// Writes a formula; the answer carries the computed value.
        /// </summary>
        internal static Task<string> Ae7jq9q(string AeKj4v, string AevqZK, string sheet, string address, string formula, CancellationTokenSource cts)
        {
            return AeJ9wq(AeKj4v, AevqZK, sheet, address, JsonSerializer.Serialize(formula ?? string.Empty), aeCore.g[1113] + aeCore.g[1117], cts);
        }

        internal static Task<string> Ae0kZj(string AeKj4v, string AevqZK, string sheet, string address, DateTime value, CancellationTokenSource cts)
        {
            return AeJ9wq(AeKj4v, AevqZK, sheet, address, JsonSerializer.Serialize(value.ToString("yyyy-MM-dd HH:mm:ss")), aeCore.g[1113], cts);
        }

        internal static Task<string> Ae5jyZ(string AeKj4v, string AevqZK, string sheet, string address, double value, CancellationTokenSource cts)
        {
            return AeJ9wq(AeKj4v, AevqZK, sheet, address, JsonSerializer.Serialize(value), aeCore.g[1113], cts);
        }

        /// <summary>
        /// Writes the value into the span of the given cells of a tab.
        /// </summary>
        internal static Task<string> Af6kX4k(string AeKj4v, string AevqZK, string sheet, List<string> addresses, string value, CancellationTokenSource cts)
        {
            string span = addresses.Count > 1 ? addresses[0] + ":" + addresses[addresses.Count - 1] : (addresses.Count == 1 ? addresses[0] : null);
            return AeJ9wq(AeKj4v, AevqZK, sheet, span, JsonSerializer.Serialize(value ?? string.Empty), aeCore.g[1113], cts);
        }

        /// <summary>
        /// Clears the values of a range (a tab name clears the whole tab).
        /// </summary>
        internal static Task<string> Ae0yVW(string AeKj4v, string AevqZK, string range, CancellationTokenSource cts)
        {
            return AeXk0q(AeKj4v, "POST", AeVq8k(AevqZK, range, aeCore.g[1114]), "{}", cts);
        }

        private static Task<string> AeY5kb(string AeKj4v, string AevqZK, string request, CancellationTokenSource cts)
        {
            return AeXk0q(AeKj4v, "POST", Ae7x9z3vW + AevqZK + aeCore.g[1115], "{\"requests\":[" + request + "]}", cts);
        }

        /// <summary>
        /// Adds a tab and returns its sheet id, or a message starting with '!'.
        /// </summary>
        internal static async Task<string> Ae1j3zYx(string AeKj4v, string AevqZK, string sheet, bool AeK6zX1j, CancellationTokenSource cts)
        {
            string request = "{\"addSheet\":{\"properties\":{\"title\":" + JsonSerializer.Serialize(sheet) + (AeK6zX1j ? ",\"hidden\":true" : string.Empty) + "}}}";
            string response = await AeY5kb(AeKj4v, AevqZK, request, cts);
            if (response == null || response.StartsWith('!')) return response;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(response))
                {
                    return document.RootElement.GetProperty("replies")[0].GetProperty("addSheet").GetProperty("properties").GetProperty("sheetId").ToString();
                }
            }
            catch (Exception ex)
            {
                return "!" + aeCore.g[449] + ex.Message;
            }
        }

        /// <summary>
        /// Deletes one column (zero-based) of a tab.
        /// </summary>
        internal static Task<string> AeJq8z2j(string AeKj4v, string AevqZK, string sheetId, int column, CancellationTokenSource cts)
        {
            string request = "{\"deleteDimension\":{\"range\":{\"sheetId\":" + sheetId + ",\"dimension\":\"COLUMNS\",\"startIndex\":" + column + ",\"endIndex\":" + (column + 1) + "}}}";
            return AeY5kb(AeKj4v, AevqZK, request, cts);
        }

        /// <summary>
        /// Deletes a tab.
        /// </summary>
        internal static Task<string> AeJJYG(string AeKj4v, string AevqZK, string sheetId, CancellationTokenSource cts)
        {
            return AeY5kb(AeKj4v, AevqZK, "{\"deleteSheet\":{\"sheetId\":" + sheetId + "}}", cts);
        }

        /// <summary>
        /// Writes a table at a start cell, as the local writer laid it out: the header unless
        /// suppressed, and columns across or, transposed, down. The range is cleared first when
        /// asked.
        /// </summary>
        internal static async Task<string> AeQjJK(string AeKj4v, string AevqZK, string sheet, string sheetId, int startColumn, int startRow, int endColumn, int endRow, int columnCount, int rowCount, bool noHeader, bool Ae4kZWk, bool Ae5jyk1g, bool clear, aeTable table, bool AeXyXY, bool transpose, string dateFormat, CancellationTokenSource cts)
        {
            if (clear)
            {
                string cleared = await Ae0yVW(AeKj4v, AevqZK, sheet, cts);
                if (cleared == null || cleared.StartsWith('!')) return cleared;
            }
            List<List<string>> columns = new List<List<string>>();
            for (int index = 0; index < table.Aejk8zw.Count; index++)
            {
                List<string> column = new List<string>();
                if (!noHeader) column.Add(JsonSerializer.Serialize(table.Aexyjg(index)));
                int type = table.Ae3xzj4x.ContainsKey(index) ? table.Ae3xzj4x[index] : 0;
                for (int row = 0; row < table.Ae2xw3gb; row++)
                {
                    string value = "null";
                    if (type == 1 && table.Aex1xZK[index].Length > row) value = JsonSerializer.Serialize(table.Aex1xZK[index][row]);
                    else if (type == 2 && table.AeJ6bzg[index].Length > row && table.AeJ6bzg[index][row].HasValue) value = JsonSerializer.Serialize(table.AeJ6bzg[index][row].Value);
                    else if (type == 3 && table.Ae6xj8wV[index].Length > row && table.Ae6xj8wV[index][row].HasValue) value = JsonSerializer.Serialize(table.Ae6xj8wV[index][row].Value.ToString(dateFormat));
                    column.Add(value);
                }
                columns.Add(column);
            }
            StringBuilder body = new StringBuilder("{\"majorDimension\":\"").Append(transpose ? "ROWS" : "COLUMNS").Append("\",\"values\":[");
            for (int index = 0; index < columns.Count; index++)
            {
                if (index > 0) body.Append(',');
                body.Append('[').Append(string.Join(",", columns[index])).Append(']');
            }
            body.Append("]}");
            return await Ae9byV(AeKj4v, AevqZK, AeWj2x(sheet, aeCore.IndexToLetters(startColumn - 1) + startRow), body, true, cts);
        }
    }

    /// <summary>
    /// One tab of a mirrored spreadsheet: sheet id, title, sheet type and grid size.
    /// </summary>
    internal class SheetTab
    {
        internal string Ae6k6y3y6k;
        internal string Aev1xQZ;
        internal string AeKgKJ;
        internal int AexXk9w;
        internal int AekKy0z;
    }

    /// <summary>
    /// The tabs of a mirrored spreadsheet by title.
    /// </summary>
    internal class SpreadsheetTabs
    {
        internal Dictionary<string, SheetTab> AeVZ5vq = new Dictionary<string, SheetTab>();
    }

    /// <summary>
    /// Which HTTP answers are worth another attempt.
    /// </summary>
    internal static class HttpRetry
    {
        internal static bool Y9twrEcQinOjdMuHerWVC(int status)
        {
            return status == 408 || status == 429 || status >= 500;
        }
    }

    /// <summary>
    /// Stored values of an account store: one file per key in the store's folder.
    /// </summary>
    internal static class AccountStore
    {
        internal static string AeQJqV(string store, string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            string path = Path.Combine(aeCore.RootFolder, "Accounts", store, Uri.EscapeDataString(key));
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        internal static List<string> AejJqX(string store)
        {
            List<string> accounts = new List<string>();
            string folder = Path.Combine(aeCore.RootFolder, "Accounts", store);
            if (!Directory.Exists(folder)) return accounts;
            foreach (string path in Directory.GetFiles(folder))
            {
                string key = Uri.UnescapeDataString(Path.GetFileName(path));
                if (!key.EndsWith(aeCore.g[20])) accounts.Add(key);
            }
            accounts.Sort();
            return accounts;
        }
    }

    /// <summary>
    /// Google Sheets accounts: the stored access token of an account as an authorization header,
    /// the sign-in address and the list of signed-in accounts.
    /// </summary>
    internal static class GoogleSheetsAccounts
    {
        internal static string AeQJqV(string key) => AccountStore.AeQJqV("GoogleSheets", key);

        internal static List<string> AejJqX() => AccountStore.AejJqX("GoogleSheets");

        internal static Task<string> Ae8bKb(string account, bool AeV9vq2g, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return Task.FromResult<string>(null);
            string token = AeQJqV(account);
            return Task.FromResult(string.IsNullOrEmpty(token) ? null : "Bearer " + aeCore.Ae0x3q3jY(token));
        }

        internal static string AeJ0vjB(string account)
        {
            return aeCore.g[1119] + aeCore.UrlEncode(account ?? string.Empty, true);
        }
    }

    /// <summary>
    /// Mail sender accounts (Graph): stored token and names.
    /// </summary>
    internal static class MailAccounts
    {
        internal static string AeQJqV(string key) => AccountStore.AeQJqV("Mail", key);

        internal static Task<string> Ae8bKb(string account, bool AeV9vq2g, CancellationTokenSource cts)
        {
            return Task.FromResult(cts.IsCancellationRequested ? null : AeQJqV(account));
        }
    }

    /// <summary>
    /// Alternate mail sender accounts (Office 365): stored token and names.
    /// </summary>
    internal static class AlternateMailAccounts
    {
        internal static string AeQJqV(string key) => AccountStore.AeQJqV("MailAlternate", key);

        internal static Task<string> Ae8bKb(string account, bool AeV9vq2g, CancellationTokenSource cts)
        {
            return Task.FromResult(cts.IsCancellationRequested ? null : AeQJqV(account));
        }
    }
}
