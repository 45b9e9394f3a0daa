using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    internal partial class WorkbookHandle
    {
        /// <summary>
        /// Where the workbook comes from: a workbook file, or a Google spreadsheet mirrored into a
        /// local workbook tab by tab.
        /// </summary>
        internal enum WorkbookKind { ExcelFile, GoogleSheets }

        internal WorkbookKind AeKVKV = WorkbookKind.ExcelFile;
        /// <summary>
        /// The workbook file path, or the spreadsheet id.
        /// </summary>
        internal string AevqZK = null;
        /// <summary>
        /// The account the spreadsheet is reached with (Google Sheets only).
        /// </summary>
        internal string Ae6xV9gg = null;
        /// <summary>
        /// The workbook title; empty until the workbook is opened.
        /// </summary>
        internal string AekvKk = null;
        /// <summary>
        /// The current selection as "Sheet!Cell".
        /// </summary>
        internal string AejJXW = null;
        /// <summary>
        /// The cell picked while the main page waits for a cell choice.
        /// </summary>
        internal string AeQGz8x = null;
        /// <summary>
        /// The resolved name of the sheet the main page reads cell values from.
        /// </summary>
        internal string Aeq2gZ0j = null;
        /// <summary>
        /// The workspace folder name of this workbook.
        /// </summary>
        internal string AeQ8w2g = null;
        /// <summary>
        /// All sheet names, in workbook order.
        /// </summary>
        internal List<string> Ae6jwQk = new List<string>();
        /// <summary>
        /// The sheets that are not visible.
        /// </summary>
        internal List<string> AejKxQ = new List<string>();
        /// <summary>
        /// The sheets changed since the last save.
        /// </summary>
        internal List<string> AeJJ2xg = new List<string>();
        /// <summary>
        /// Formulas per sheet, keyed by cell address (Google Sheets).
        /// </summary>
        internal Dictionary<string, Dictionary<string, string>> AeqQZY = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Macros by name, each a list of command blocks.
        /// </summary>
        internal Dictionary<string, List<List<string>>> AeqWwG = new Dictionary<string, List<List<string>>>();
        /// <summary>
        /// Macro sheet column to macro name, as last loaded.
        /// </summary>
        internal Dictionary<int, string> AeYKW = new Dictionary<int, string>();
        /// <summary>
        /// The sheet and cell addresses the macros use.
        /// </summary>
        internal List<string> Ae1q1vK7y = new List<string>();
        /// <summary>
        /// Further cell references the main page lists beside the queries.
        /// </summary>
        internal List<string> Ae4qvK6w = new List<string>();
        /// <summary>
        /// Stored queries (functions) by name.
        /// </summary>
        internal Dictionary<string, StoredQuery> Ae1qyJ8z = new Dictionary<string, StoredQuery>();
        /// <summary>
        /// True when the workbook was opened only to be read from; its reader releases it after
        /// reading.
        /// </summary>
        internal bool AeqYXq = false;
        /// <summary>
        /// Allows the Parameters and Args classifications when code is generated.
        /// </summary>
        internal bool Ae5vwx9xg = false;

        internal WorkbookHandle(CommandEngine AeV2g8qm, WorkbookKind Ae0xjY5b, string Ae3k0vK5b, string AevK5z7j)
        {
            Ae4x0g6zJ = AeV2g8qm;
            AeKVKV = Ae0xjY5b;
            Ae6xV9gg = Ae3k0vK5b;
            AevqZK = AevK5z7j;
        }

        /// <summary>
        /// Opens the workbook into Ae5jb4z2y and fills the sheet lists and the title. A workbook
        /// file is read as a whole; for Google Sheets the spreadsheet's title and tab list are read
        /// and the tabs are downloaded when first used. Returns null on success, otherwise a
        /// message. With AeV9vq2g false the workbook is a source to read from, released after
        /// reading.
        /// </summary>
        internal async Task<string> AeKZX4g(bool AeV9vq2g, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return aeCore.g[47];
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            AeYbg();
            AeqYXq = !AeV9vq2g;
            try
            {
                AeXzjk = new Syncfusion.XlsIO.ExcelEngine();
                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    using (FileStream stream = new FileStream(AevqZK, FileMode.Open, FileAccess.Read))
                    {
                        Ae5jb4z2y = AeXzjk.Excel.Workbooks.Open(stream);
                    }
                    AekvKk = Path.GetFileNameWithoutExtension(AevqZK);
                    Ae0xQ4v();
                }
                else if (AeKVKV == WorkbookKind.GoogleSheets)
                {
                    Ae5jb4z2y = AeXzjk.Excel.Workbooks.Create(0);
                    string response = await GoogleSheetsApi.Ae4gQ8v(Ae6xV9gg, AevqZK, cts);
                    if (cts.IsCancellationRequested) return aeCore.g[47];
                    if (response == null || response.StartsWith('!')) return response ?? aeCore.g[47];
                    using (JsonDocument document = JsonDocument.Parse(response))
                    {
                        JsonElement root = document.RootElement;
                        if (root.TryGetProperty("properties", out JsonElement properties) && properties.TryGetProperty("title", out JsonElement title)) AekvKk = title.GetString();
                        if (root.TryGetProperty("sheets", out JsonElement sheets) && sheets.ValueKind == JsonValueKind.Array)
                        {
                            foreach (JsonElement sheet in sheets.EnumerateArray())
                            {
                                if (!sheet.TryGetProperty("properties", out JsonElement sheetProperties)) continue;
                                SheetTab tab = new SheetTab();
                                tab.Aev1xQZ = sheetProperties.TryGetProperty("title", out JsonElement tabTitle) ? tabTitle.GetString() : null;
                                if (string.IsNullOrEmpty(tab.Aev1xQZ) || Ae6jwQk.Contains(tab.Aev1xQZ)) continue;
                                tab.Ae6k6y3y6k = sheetProperties.TryGetProperty("sheetId", out JsonElement sheetId) ? sheetId.ToString() : null;
                                tab.AeKgKJ = aeCore.g[825];
                                tab.AekKy0z = 1000;
                                tab.AexXk9w = 26;
                                if (sheetProperties.TryGetProperty("gridProperties", out JsonElement grid))
                                {
                                    if (grid.TryGetProperty("rowCount", out JsonElement rows)) tab.AekKy0z = rows.GetInt32();
                                    if (grid.TryGetProperty("columnCount", out JsonElement columns)) tab.AexXk9w = columns.GetInt32();
                                }
                                Ae6jwQk.Add(tab.Aev1xQZ);
                                if (sheetProperties.TryGetProperty("hidden", out JsonElement hidden) && hidden.ValueKind == JsonValueKind.True) AejKxQ.Add(tab.Aev1xQZ);
                                Ae7gW8z.AeVZ5vq[tab.Aev1xQZ] = tab;
                            }
                        }
                    }
                }
                AeQ8w2g = AekvKk;
            }
            catch (Exception ex)
            {
                return aeCore.g[1164] + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the sheet lists from a workbook file's own sheets. A Google Sheets mirror keeps
        /// the tab list read from the service, since its local workbook holds only the downloaded
        /// tabs.
        /// </summary>
        private void Ae0xQ4v()
        {
            if (AeKVKV != WorkbookKind.ExcelFile || Ae5jb4z2y == null) return;
            Ae6jwQk.Clear();
            AejKxQ.Clear();
            foreach (Syncfusion.XlsIO.IWorksheet worksheet in Ae5jb4z2y.Worksheets)
            {
                string name = worksheet.Name;
                if (string.IsNullOrEmpty(name) || Ae6jwQk.Contains(name)) continue;
                Ae6jwQk.Add(name);
                if (worksheet.Visibility != Syncfusion.XlsIO.WorksheetVisibility.Visible) AejKxQ.Add(name);
            }
        }

        /// <summary>
        /// Brings the sheet lists, the macro and query stores and the main page up to date with the
        /// open workbook. Returns null, or a message when no workbook is open or on cancellation.
        /// </summary>
        internal async Task<string> Ae5qWq4w(CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return aeCore.g[47];
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            if (Ae5jb4z2y == null) return aeCore.g[414] + AevqZK;
            Ae0xQ4v();
            await Ae6w8z8g(cts);
            await Ae9yjB(cts);
            await AeQW2yv(true);
            return null;
        }

        /// <summary>
        /// Closes the workbook and forgets everything read from it.
        /// </summary>
        internal void AeYbg()
        {
            try
            {
                Ae5jb4z2y?.Close();
                AeXzjk?.Dispose();
            }
            catch { }
            Ae5jb4z2y = null;
            AeXzjk = null;
            Ae6jwQk.Clear();
            AejKxQ.Clear();
            AeJJ2xg.Clear();
            AeqQZY.Clear();
            AeqWwG.Clear();
            AeYKW.Clear();
            Ae1q1vK7y.Clear();
            Ae1qyJ8z.Clear();
            Ae7gW8z.AeVZ5vq.Clear();
        }

        /// <summary>
        /// Makes a new workbook file at a path the user chooses and returns the path, or null when
        /// no path was chosen.
        /// </summary>
        internal static async Task<string> Ae8jqqK()
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            string path = await aeCore.Ae3kQ2x(".xlsx");
            if (string.IsNullOrEmpty(path)) return null;
            using (Syncfusion.XlsIO.ExcelEngine engine = new Syncfusion.XlsIO.ExcelEngine())
            {
                Syncfusion.XlsIO.IWorkbook workbook = engine.Excel.Workbooks.Create(1);
                using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    workbook.SaveAs(stream);
                }
                workbook.Close();
            }
            return path;
        }

        /// <summary>
        /// Tells the main page to list the queries and the cell references again.
        /// </summary>
        internal async Task AeQW2yv(bool AeV9vq2g)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            if (aeCore.Ae3xvwg != null) await aeCore.Ae3xvwg.AeQW2yv();
        }

        /// <summary>
        /// Makes the given "Sheet!Cell" the current selection and shows it.
        /// </summary>
        internal async Task Aevyv(string AeK9v5y8b, CancellationTokenSource cts)
        {
            AejJXW = AeK9v5y8b;
            await Ae1y5jv(AeK9v5y8b, cts);
        }

        /// <summary>
        /// Shows the given "Sheet!Cell" on the main page as the picked cell.
        /// </summary>
        internal async Task Ae1y5jv(string AeK9v5y8b, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested || string.IsNullOrEmpty(AeK9v5y8b) || !AeK9v5y8b.Contains('!')) return;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            if (aeCore.Ae3xvwg == null) return;
            aeCore.Ae3xvwg.AeQ9k9gv(AeK9v5y8b.Substring(0, AeK9v5y8b.IndexOf('!')), AeK9v5y8b.Substring(AeK9v5y8b.IndexOf('!') + 1));
        }

        /// <summary>
        /// Not recoverable from the source: called before the sheet lists are refreshed.
        /// </summary>
        internal Task Ae2w3xG(CancellationTokenSource cts)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Not recoverable from the source: meant to keep an opened file cached while a macro runs.
        /// </summary>
        internal Task AeQYKW(string AeXwk3j, bool AeV9vq2g, CancellationTokenSource cts)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Evaluates a "Sheet!Cell" reference to the cell's text, dates as yyyy-MM-dd.
        /// </summary>
        internal Task<string> Aey6gB(string AeK9v5y8b, CancellationTokenSource cts)
        {
            return Aey6gB(AeK9v5y8b, "yyyy-MM-dd", cts);
        }

        /// <summary>
        /// Evaluates a "Sheet!Cell" reference to the cell's text, dates in the given format. The
        /// sheet part may be quoted and the cell may carry '$' anchors. Returns null when the sheet
        /// is unknown or the cell cannot be read.
        /// </summary>
        internal async Task<string> Aey6gB(string AeK9v5y8b, string AeXByK, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            if (!aeCore.Ae4q1wQ7z(AeK9v5y8b)) return AeK9v5y8b;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            string sheetName = AeK9v5y8b.Substring(0, AeK9v5y8b.LastIndexOf('!')).Trim().Trim('\'', '"');
            string address = AeK9v5y8b.Substring(AeK9v5y8b.LastIndexOf('!') + 1).Replace("$", string.Empty).ToUpper();
            try
            {
                sheetName = await AeJq7x6w(sheetName, false, cts);
                if (string.IsNullOrEmpty(sheetName)) return null;
                return AeQ5gVG(sheetName, address, string.IsNullOrEmpty(AeXByK) ? "yyyy-MM-dd" : AeXByK);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads a whole tab, with its first used row as the header, into the table. An empty tab
        /// gives an empty table.
        /// </summary>
        public void AeBxX(aeTable Ae2kvV8b, string AeKQKG)
        {
            Syncfusion.XlsIO.IWorksheet AeKJQQ = Ae5jb4z2y.Worksheets[AeKQKG];
            Syncfusion.XlsIO.IRange used = AeKJQQ.UsedRange;
            if (used.LastRow < 1 || used.LastColumn < 1 || used.LastRow < used.Row || used.LastColumn < used.Column)
            {
                Ae2kvV8b.Clear();
                return;
            }
            AeBxX(Ae2kvV8b, AeKJQQ, used.Row, used.LastRow, used.Column, used.LastColumn, true);
        }

        /// <summary>
        /// Reads a tab as text columns from column A, so a column's key is its sheet column - 1.
        /// With the header flag, row 1 gives the names and the cells below it the lines; otherwise
        /// every row is a line and the names are generated.
        /// </summary>
        public void AeBxX(ResultTable Ae2kvV8b, string AeKQKG, bool AeK6zX1j)
        {
            Syncfusion.XlsIO.IWorksheet AeKJQQ = Ae5jb4z2y.Worksheets[AeKQKG];
            Syncfusion.XlsIO.IRange used = AeKJQQ.UsedRange;
            int lastRow = used.LastRow;
            int lastColumn = used.LastColumn;
            if (lastRow < 1 || lastColumn < 1) return;
            for (int column = 1; column <= lastColumn; column++)
            {
                string header = null;
                int firstRow = 1;
                if (AeK6zX1j)
                {
                    header = AeQ5gVG(AeKJQQ.Range[1, column], "yyyy-MM-dd");
                    firstRow = 2;
                }
                if (string.IsNullOrEmpty(header) && !AeK6zX1j) header = aeCore.g[834] + aeCore.IndexToLetters(column - 1);
                List<string> lines = new List<string>();
                for (int row = firstRow; row <= lastRow; row++)
                {
                    lines.Add(AeQ5gVG(AeKJQQ.Range[row, column], "yyyy-MM-dd"));
                }
                Ae2kvV8b.addColumn(lines, header);
            }
        }
    }
}
