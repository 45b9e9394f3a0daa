/*
 * Writes data into the loaded workbook. A keyed list of string lists is saved in AeqWwG and
 * written down one column of the "ᴁ PririTia Macros" sheet. A table is either merged with the
 * range already at an address or appended below it. A worksheet can be removed, after which the
 * sheet-name lists are rebuilt, and cell A1 of a sheet can be overwritten. Each public method
 * first resumes on aeCore.UiContext when off the UI thread. Changed sheet names go into AeJJ2xg
 * for Excel files, while Google Sheets workbooks call GoogleSheetsApi directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Syncfusion.XlsIO;
namespace PririTia
{
    internal partial class WorkbookHandle
    {
        /// <summary>
        /// Stores the rows under key AeKZB8j, then writes the key and every cell, flattened row by
        /// row, into one column of the macros sheet. For Google Sheets the same column is also sent
        /// as one value range.
        /// </summary>
        public async System.Threading.Tasks.Task<string> AeKvRr(string AeKZB8j, List<List<string>> Aev2j7jq, System.Threading.CancellationTokenSource cts)
        {
            // A cancellation noticed before any change returns null, the same value a successful
            // run returns.
            if (cts.IsCancellationRequested) return null;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            string msg = null;
            try
            {
                // Overwriting rather than adding means a repeated key keeps only its latest rows.
                if (AeqWwG.ContainsKey(AeKZB8j)) AeqWwG[AeKZB8j] = Aev2j7jq;
                else AeqWwG.Add(AeKZB8j, Aev2j7jq);
                // Order is key first, then each inner list in turn: key "K" with rows
                // [["a","b"],["c"]] gives K, a, b, c in rows 1 to 4.
                List<string> li = new List<string>();
                li.Add(AeKZB8j);
                foreach (List<string> paList in Aev2j7jq)
                {
                    foreach (string pa in paList)
                    {
                        li.Add(pa);
                    }
                }
                await Ae1j3zYx("ᴁ PririTia Macros", cts);
                // The await on Ae1j3zYx may resume on another thread, so the UI context is
                // re-entered before touching the worksheet.
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                var worksheet = Ae5jb4z2y.Worksheets["ᴁ PririTia Macros"];
                // Row 1 is scanned from column 1 to one past the used range, and the first blank
                // header cell is chosen, so a gap left between earlier columns is reused. If A1
                // and C1 are filled but B1 is blank, column 2 is chosen.
                var lastCol = worksheet.UsedRange.LastColumn + 1;
                var firstEmptyCol = lastCol + 1;
                for (int i = 1; i <= lastCol; i++)
                {
                    var rr = worksheet.Range[1, i];
                    if (rr.IsBlank)
                    {
                        firstEmptyCol = i;
                        break;
                    }
                }
                var mr = worksheet.MigrantRange;
                for (int j = 0; j < li.Count; j++)
                {
                    // ResetRowColumn repositions the single MigrantRange for each cell; rows and
                    // columns here are 1-based.
                    mr.ResetRowColumn(j + 1, firstEmptyCol);
                    mr.Text = li[j];
                }
                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    if (!AeJJ2xg.Contains("ᴁ PririTia Macros")) AeJJ2xg.Add("ᴁ PririTia Macros");
                }
                else if (AeKVKV == WorkbookKind.GoogleSheets)
                {
                    string rng = "ᴁ PririTia Macros!" + aeCore.AejVkW(firstEmptyCol) + aeCore.g[1315];
                    StringBuilder sb = new StringBuilder();
                    // The body has the form {"majorDimension":"COLUMNS","values":[[...]]}. With
                    // one inner array, all values land in one column, matching the worksheet
                    // layout above.
                    sb.Append("{\"majorDimension\":\"COLUMNS\"");
                    sb.Append(",\"values\":[");
                    sb.Append('[');
                    bool le = true;
                    foreach (string pa in li)
                    {
                        if (le) le = false;
                        else sb.Append(',');
                        // Each value goes through JsonSerializer so quotes and backslashes inside
                        // a cell are escaped.
                        sb.Append(JsonSerializer.Serialize(pa));
                    }
                    sb.Append(']');
                    sb.Append(']').Append('}');
                    string resp = await GoogleSheetsApi.Ae9byV(Ae6xV9gg, AevqZK, rng, sb, true, cts);
                    // Cancellation after the request returns aeCore.g[47] instead of null, so the
                    // caller can tell the write was interrupted.
                    if (cts.IsCancellationRequested) return aeCore.g[47];
                    // A response starting with '!' is returned unchanged and Ae4wzw is skipped.
                    if (resp.StartsWith(char.ToString('!'))) return resp;
                }
                Ae4wzw();
            }
            catch (Exception lent)
            {
                // Any exception, including one from the API call, is turned into a returned
                // message rather than thrown.
                msg = aeCore.g[449] + lent.Message;
            }
            return msg;
        }

        /// <summary>
        /// Resolves AeXwk3j through AeJq7x6w with a false flag and keeps the result in Aeq2gZ0j; it
        /// always returns null.
        /// </summary>
        public async System.Threading.Tasks.Task<string> AeKXwk(string AeXwk3j, System.Threading.CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            Aeq2gZ0j = await AeJq7x6w(AeXwk3j, false, cts);
            return null;
        }

        /// <summary>
        /// Writes table Ae2kvV8b at address Ae5xvbg on sheet AeXwk3j. When AeK7k1qY or Ae3v6zW7q is
        /// set, the table already at that address is merged with the new one on its key columns and
        /// rewritten through Ae7qV5qk. Otherwise new rows are appended below the existing ones,
        /// with columns matched by header.
        /// </summary>
        public async System.Threading.Tasks.Task<string> WriteTable(bool AeV9vq2g, string AeXwk3j, string Ae5xvbg, bool AeK7k1qY, bool Ae3v6zW7q, aeTable Ae2kvV8b, System.Threading.CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            string msg = null;
            try
            {
                bool truncated = false;
                int rowCount = Ae2kvV8b.Ae2xw3gb;
                int colCount = Ae2kvV8b.Aejk8zw.Count;
                // Sheet limits of the current file format, reduced to 256 columns and 65536 rows
                // for the 97-2003 format.
                int maxCols = 16384;
                int maxRows = 1048576;
                if (Ae5jb4z2y.Version == ExcelVersion.Excel97to2003)
                {
                    maxCols = 256;
                    maxRows = 65536;
                }
                // The sheet name and address are checked before the empty-table test, so a bad
                // address is reported even when there are no rows.
                if (string.IsNullOrEmpty(AeXwk3j)) return aeCore.g[1316];
                if (string.IsNullOrEmpty(Ae5xvbg)) Ae5xvbg = aeCore.g[268];
                else Ae5xvbg = Ae5xvbg.ToUpper().Replace(aeCore.g[101], string.Empty);
                if (!aeCore.AeXkXq(Ae5xvbg)) return aeCore.g[1317];
                aeCore.AeQj5wk(Ae5xvbg, out int startCol, out int startRow);
                if (rowCount == 0) return null;
                string sheetName = await AeJq7x6w(AeXwk3j, true, cts);
                // The existing table at the same address decides where appended data goes and
                // which headers can be reused.
                aeTable existing = await Ae8qqG6v(sheetName, Ae5xvbg, null, false, false, cts);
                int existingRows = existing.Ae2xw3gb;
                int existingCols = existing.Aejk8zw.Count;
                if (AeK7k1qY | Ae3v6zW7q)
                {
                    List<string> keys = new List<string>();
                    int n = Ae2kvV8b.Aejk8zw.Count;
                    for (int i = 0; i < n; i++)
                    {
                        // Key columns are those whose Aej5wg1b is 1 or 3 and whose header is not
                        // empty.
                        if ((Ae2kvV8b.Aej5wg1b(i) == 1 || Ae2kvV8b.Aej5wg1b(i) == 3) && !string.IsNullOrEmpty(Ae2kvV8b.Aexyjg(i))) keys.Add(Ae2kvV8b.Aexyjg(i));
                    }
                    CommandEngine.AggregateFunction modeA = CommandEngine.AggregateFunction.Ae5j3bW7k;
                    CommandEngine.AggregateFunction modeB = CommandEngine.AggregateFunction.Aek7g1z2w;
                    CommandEngine.AggregateFunction modeC = CommandEngine.AggregateFunction.Ae5j3bW7k;
                    // If both flags are set, Ae3v6zW7q's modes win.
                    if (Ae3v6zW7q)
                    {
                        modeA = CommandEngine.AggregateFunction.Ae9jwbG;
                        modeB = CommandEngine.AggregateFunction.AevQV2w;
                        modeC = CommandEngine.AggregateFunction.Ae9jwbG;
                    }
                    aeTable merged = new aeTable();
                    msg = existing.Ae9jqJ2b(Ae2kvV8b, merged, keys, true, true, false, false, modeA, modeB, modeC);
                    // A merge message aborts before anything is written.
                    if (!string.IsNullOrEmpty(msg)) return msg;
                    msg = await Ae7qV5qk(false, sheetName, Ae5xvbg, false, false, true, false, merged, false, false, false, null, false, cts);
                }
                else
                {
                    IWorksheet worksheet = Ae5jb4z2y.Worksheets[sheetName];
                    IMigrantRange mr = worksheet.MigrantRange;
                    // Example: start row 2 with existingRows 5 gives firstRow 8. With startCol 2
                    // and 3 existing columns, new columns begin at 5.
                    int firstRow = startRow + existingRows + 1;
                    int nextCol = startCol + existingCols;
                    // Rows past the limit are cut: maxRows 65536, firstRow 65530 and 10 rows leave
                    // rowCount 6.
                    if (firstRow + rowCount > maxRows)
                    {
                        rowCount = maxRows - firstRow;
                        truncated = true;
                    }
                    try
                    {
                        for (int i = 0; i < colCount; i++)
                        {
                            int col = nextCol;
                            int m = existing.Aejk8zw.Count;
                            for (int j = 0; j < m; j++)
                            {
                                if (Ae2kvV8b.Aexyjg(i) == existing.Aexyjg(j))
                                {
                                    // This reduces to: the types are equal, or either type is 0.
                                    // Only then is the matching existing column reused. A header
                                    // match with a different non-zero type gets a new column.
                                    if (!(Ae2kvV8b.Aej5wg1b(i) != existing.Aej5wg1b(j) && Ae2kvV8b.Aej5wg1b(i) != 0) || existing.Aej5wg1b(j) == 0)
                                    {
                                        col = startCol + j;
                                        break;
                                    }
                                }
                            }
                            // A column past the limit is skipped. nextCol does not advance, so
                            // every later new column is skipped too.
                            if (col > maxCols)
                            {
                                truncated = true;
                            }
                            else
                            {
                                // Only a new column gets a header; a reused column keeps the one
                                // already there.
                                if (col == nextCol)
                                {
                                    mr.ResetRowColumn(startRow, nextCol);
                                    mr.Text = Ae2kvV8b.Aexyjg(i);
                                    nextCol++;
                                }
                                // The kind in Ae3xzj4x picks the source array: 1 text, 2 numbers,
                                // 3 dates, any other value clears the cells. A column with no
                                // entry gets only its header. Each array is read for rowCount
                                // entries.
                                if (Ae2kvV8b.Ae3xzj4x.ContainsKey(i))
                                {
                                    if (Ae2kvV8b.Ae3xzj4x[i] == 1)
                                    {
                                        string[] texts = Ae2kvV8b.Aex1xZK[i];
                                        for (int r = 0; r < rowCount; r++)
                                        {
                                            mr.ResetRowColumn(firstRow + r, col);
                                            mr.Text = texts[r];
                                        }
                                    }
                                    else if (Ae2kvV8b.Ae3xzj4x[i] == 2)
                                    {
                                        double?[] nums = Ae2kvV8b.AeJ6bzg[i];
                                        for (int r = 0; r < rowCount; r++)
                                        {
                                            mr.ResetRowColumn(firstRow + r, col);
                                            if (!nums[r].HasValue) mr.Value = null;
                                            else mr.Number = nums[r].Value;
                                        }
                                    }
                                    else if (Ae2kvV8b.Ae3xzj4x[i] == 3)
                                    {
                                        DateTime?[] dates = Ae2kvV8b.Ae6xj8wV[i];
                                        for (int r = 0; r < rowCount; r++)
                                        {
                                            mr.ResetRowColumn(firstRow + r, col);
                                            if (!dates[r].HasValue) mr.Value = null;
                                            else mr.DateTime = dates[r].Value;
                                        }
                                    }
                                    else
                                    {
                                        for (int r = 0; r < rowCount; r++)
                                        {
                                            mr.ResetRowColumn(firstRow + r, col);
                                            mr.Value = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while writing returns at once, skipping the truncation message
                        // and the AeJJ2xg update.
                        return aeCore.g[1318] + Ae5xvbg + Environment.NewLine + ex.Message;
                    }
                }
                // The truncation notice is used only when no other message is pending.
                if (truncated && string.IsNullOrEmpty(msg))
                {
                    msg = aeCore.g[1319];
                }
                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    if (!AeJJ2xg.Contains(sheetName)) AeJJ2xg.Add(sheetName);
                }
                else if (AeKVKV == WorkbookKind.GoogleSheets)
                {
                    // For Google Sheets this replaces any earlier message, including a merge
                    // result or truncation notice.
                    msg = aeCore.g[1321];
                }
            }
            catch (Exception lent)
            {
                msg = aeCore.g[449] + lent.Message;
            }
            return msg;
        }

        /// <summary>
        /// Removes the sheet. Ae6jwQk is then rebuilt from every remaining named sheet, and AejKxQ
        /// from those not Visible. A Google Sheets sheet known in Ae7gW8z.AeVZ5vq is passed by its
        /// Ae6k6y3y6k id to GoogleSheetsApi.AeJJYG.
        /// </summary>
        public async System.Threading.Tasks.Task<string> DeleteWorksheet(string AeK1qVZ, System.Threading.CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            string msg = null;
            try
            {
                Ae5jb4z2y.Worksheets[AeK1qVZ].Remove();
                // Both lists are cleared and refilled rather than edited, so they match the
                // workbook after the removal.
                Ae6jwQk.Clear();
                AejKxQ.Clear();
                foreach (IWorksheet worksheet in Ae5jb4z2y.Worksheets)
                {
                    string nm = worksheet.Name;
                    if (!string.IsNullOrEmpty(nm))
                    {
                        if (!Ae6jwQk.Contains(nm))
                        {
                            Ae6jwQk.Add(nm);
                        }
                        if (worksheet.Visibility != WorksheetVisibility.Visible)
                        {
                            if (!AejKxQ.Contains(nm)) AejKxQ.Add(nm);
                        }
                    }
                }
                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    if (!AeJJ2xg.Contains(AeK1qVZ)) AeJJ2xg.Add(AeK1qVZ);
                }
                else if (AeKVKV == WorkbookKind.GoogleSheets)
                {
                    if (Ae7gW8z.AeVZ5vq.ContainsKey(AeK1qVZ))
                    {
                        string SheetId = Ae7gW8z.AeVZ5vq[AeK1qVZ].Ae6k6y3y6k;
                        msg = await GoogleSheetsApi.AeJJYG(Ae6xV9gg, AevqZK, SheetId, cts);
                    }
                }
            }
            catch (Exception lent)
            {
                msg = aeCore.g[449] + lent.Message;
            }
            return msg;
        }

        /// <summary>
        /// Writes aeCore.g[1322] into A1 of sheet AeK9v5y8b. For Google Sheets it returns the
        /// result of the same AeJJYG call DeleteWorksheet uses. With no try block here, exceptions
        /// reach the caller.
        /// </summary>
        public async System.Threading.Tasks.Task<string> AeJJbV6aA(string AeK9v5y8b, string AeXByK, System.Threading.CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            var worksheet = Ae5jb4z2y.Worksheets[AeK9v5y8b];
            var rr = worksheet.Range[1, 1];
            rr.Text = aeCore.g[1322];
            if (AeKVKV == WorkbookKind.ExcelFile)
            {
                if (!AeJJ2xg.Contains(AeK9v5y8b)) AeJJ2xg.Add(AeK9v5y8b);
            }
            else if (AeKVKV == WorkbookKind.GoogleSheets)
            {
                if (Ae7gW8z.AeVZ5vq.ContainsKey(AeK9v5y8b))
                {
                    string SheetId = Ae7gW8z.AeVZ5vq[AeK9v5y8b].Ae6k6y3y6k;
                    return await GoogleSheetsApi.AeJJYG(Ae6xV9gg, AevqZK, SheetId, cts);
                }
            }
            return null;
        }
    }
}
