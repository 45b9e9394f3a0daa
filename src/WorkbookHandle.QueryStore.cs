using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    internal partial class WorkbookHandle
    {
        // Names the callers use for members written under another name.
        internal Task<aeTable> Ae8qqG6v(string AeXwk3j, string Ae5xvbg, string Ae6xgvW, bool Ae3kk5qV, bool AekQw8g, CancellationTokenSource cts) => AeLFPC5b(AeXwk3j, Ae5xvbg, Ae6xgvW, Ae3kk5qV, AekQw8g, cts);
        internal Task<aeTable> AeG3xj(string AeXwk3j, CancellationTokenSource cts) => AeJJxX(AeXwk3j, cts);
        internal Task<ResultTable> AeQZBv(string AeXwk3j, CancellationTokenSource cts) => AexPvv4(AeXwk3j, cts);
        internal Task<string> AeqQq8y(string AeKZB8j, List<List<string>> Aev2j7jq, CancellationTokenSource cts) => AeKvRr(AeKZB8j, Aev2j7jq, cts);
        internal Task<string> Ae4b6jW(string AeK1qVZ, int Ae7j6bzq, string Ae0kYZy, CancellationTokenSource cts) => Ae9j5yJ(AeK1qVZ, Ae7j6bzq, Ae0kYZy, cts);
        internal Task<string> AeQwkW(string AeXwk3j, CancellationTokenSource cts) => SaveWorkbook(AeXwk3j, cts);
        internal Task<string> AejyYX(string AeXwk3j, bool Ae3kk5qV, bool AekQw8g, CancellationTokenSource cts) => Agj43j(AeXwk3j, Ae3kk5qV, AekQw8g, cts);
        internal Task<string> AeqjYk(bool AeV9vq2g, string AeXwk3j, string Ae5xvbg, bool AeK7k1qY, bool Ae3v6zW7q, aeTable Ae2kvV8b, CancellationTokenSource cts) => WriteTable(AeV9vq2g, AeXwk3j, Ae5xvbg, AeK7k1qY, Ae3v6zW7q, Ae2kvV8b, cts);
        internal Task<string> AexG7j(string AeK1qVZ, CancellationTokenSource cts) => DeleteWorksheet(AeK1qVZ, cts);

        /// <summary>
        /// The table writer as the engine calls it: the run flag, the eleventh and thirteenth
        /// flags and the text are not used by the writer.
        /// </summary>
        internal Task<string> Ae7qV5qk(bool AeV9vq2g, string AeXwk3j, string Ae5xvbg, bool Ae3kk5qV, bool Ae4kZWk, bool Ae5jyk1g, bool Ae9j7yg8b, aeTable Ae2kvV8b, bool AeXyXY, bool AekQw8g, bool Ae7kJ0x, string AeXByK, bool Ae1gWq8, CancellationTokenSource cts)
            => AeQvX7hv(AeXwk3j, Ae5xvbg, Ae3kk5qV, Ae4kZWk, Ae5jyk1g, Ae9j7yg8b, Ae2kvV8b, AeXyXY, AekQw8g, cts);

        /// <summary>
        /// The macro sheet columns (zero-based) holding this macro name, as last loaded.
        /// </summary>
        internal List<int> Ae0qjJ(string AeKZB8j)
        {
            List<int> columns = new List<int>();
            foreach (int key in AeYKW.Keys)
            {
                if (AeYKW[key] == AeKZB8j) columns.Add(key);
            }
            return columns;
        }

        private static readonly JsonSerializerOptions AeQ1jzW = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Reloads the stored queries from the hidden sheet "ᴁ PririTia Queries": one column per
        /// query, its name in row 1 and its definition in row 2.
        /// </summary>
        internal async Task<string> Ae9yjB(CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            Ae1qyJ8z.Clear();
            if (!Ae6jwQk.Contains("ᴁ PririTia Queries")) return null;
            ResultTable sheetData = await AexPvv4("ᴁ PririTia Queries", cts);
            foreach (int index in sheetData.Aejk8zw.Keys)
            {
                string name = sheetData.Aejk8zw[index];
                if (string.IsNullOrEmpty(name) || !sheetData.Ae2xv3gY.ContainsKey(index)) continue;
                List<string> lines = sheetData.Ae2xv3gY[index];
                if (lines.Count == 0 || string.IsNullOrEmpty(lines[0])) continue;
                try
                {
                    StoredQuery query = JsonSerializer.Deserialize<StoredQuery>(lines[0], AeQ1jzW);
                    if (query == null) continue;
                    query.Name = name;
                    Ae1qyJ8z[name] = query;
                }
                catch (Exception ex)
                {
                    aeCore.Aeqk8y3q(aeCore.g[1055], ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Stores a query under the name and writes the whole query store back to its hidden
        /// sheet. Returns null or the writer's message.
        /// </summary>
        internal async Task<string> AeGx1z(string AeKZB8j, StoredQuery AeJ3j8x6x, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested || string.IsNullOrEmpty(AeKZB8j) || AeJ3j8x6x == null) return null;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            AeJ3j8x6x.Name = AeKZB8j;
            Ae1qyJ8z[AeKZB8j] = AeJ3j8x6x;
            List<List<string>> columns = new List<List<string>>();
            foreach (string name in Ae1qyJ8z.Keys)
            {
                columns.Add(new List<string> { name, JsonSerializer.Serialize(Ae1qyJ8z[name], AeQ1jzW) });
            }
            await Ae1j3zYx("ᴁ PririTia Queries", cts);
            return await AeBJvjzm("ᴁ PririTia Queries", columns, cts);
        }

        /// <summary>
        /// The stored query names, loaded afresh, in display order.
        /// </summary>
        internal async Task<IEnumerable<string>> Aeo6wt1y()
        {
            await Ae9yjB(new CancellationTokenSource());
            return AeQ2wX1v();
        }

        /// <summary>
        /// The workbook the export copy (Ae8qxZB) is built in, made on first use.
        /// </summary>
        private ExportWorkbook AeRX1u => AeRX1uV ??= new ExportWorkbook();
        private ExportWorkbook AeRX1uV = null;

        private sealed class ExportWorkbook
        {
            internal readonly Syncfusion.XlsIO.ExcelEngine engine = new Syncfusion.XlsIO.ExcelEngine();
            internal readonly Syncfusion.XlsIO.IWorkbook workbook;

            internal ExportWorkbook()
            {
                workbook = engine.Excel.Workbooks.Create(1);
            }
        }
    }

    /// <summary>
    /// Copies of the macro block lists, so callers can edit a copy without touching the store.
    /// </summary>
    internal static class MacroBlockExtensions
    {
        internal static List<List<string>> Clone(this List<List<string>> blocks)
        {
            List<List<string>> copy = new List<List<string>>();
            foreach (List<string> block in blocks) copy.Add(new List<string>(block));
            return copy;
        }
    }
}
