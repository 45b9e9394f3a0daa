/*
 * Loads rectangular blocks of an XlsIO worksheet into an aeTable, either column by column or row
 * by row, giving each column or row a single type (text, number or date). It also creates
 * worksheets, writes single cells, formats cell values as strings, finds the first sheet that
 * holds a given text, and exports the visible sheets to a new .xlsx file. These methods share the
 * workbook Ae5jb4z2y and the list of known sheet names Ae6jwQk, together with AejKxQ (sheet names
 * left out of Ae1qb5kq's list) and AeJJ2xg (names recorded after edits to a local Excel file).
 * AeKVKV chooses between a local Excel file and Google Sheets, and the Google branches repeat
 * edits through GoogleSheetsApi. The async methods first resume on aeCore.UiContext when they are
 * not already on the UI thread, and only then touch the workbook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using PririTia;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Authentication;
using MimeKit;
using CommunityToolkit.Maui;
using Syncfusion.Blazor;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;
using Syncfusion.XlsIO.Implementation;

namespace PririTia
{
    internal partial class WorkbookHandle
    {
        /// <summary>
        /// Fills Ae2kvV8b with the block from rows top..AeKWb4g and columns Ae6vKKZ..Aevj0y7v, one
        /// entry per column, with keys counted from zero at the first column. When AeK6zX1j is
        /// true, row top holds the headers and data starts one row lower. Each column is scanned to
        /// choose its type, then read again into a typed array, and finally its type and header are
        /// recorded.
        /// </summary>
        public void AeBxX(aeTable Ae2kvV8b, Syncfusion.XlsIO.IWorksheet AeKJQQ, int top, int AeKWb4g, int Ae6vKKZ, int Aevj0y7v, bool AeK6zX1j)

        {
            // The keys 0, 1, 2... are added again on every load, so earlier contents are cleared
            // before the first Add.
            Ae2kvV8b.Clear();
            int firstRow = top;
            int lastRow = AeKWb4g;
            // With headers, top = 1 and AeKWb4g = 10 give data rows 2..10.
            if(AeK6zX1j ==true) firstRow = firstRow +1;
            int firstColumn = Ae6vKKZ;
            int lastColumn = Aevj0y7v;

            for (int column = firstColumn; column <= lastColumn; column++)
            {
                Syncfusion.XlsIO.IRange cell = AeKJQQ.Range[top, column];
                string header = AeQ5gVG(cell, "yyyy-MM-dd");
                // 0 means no non-blank cell seen yet, 1 text, 2 number, 3 date. Blank cells never
                // change the type.
                int columnType = 0;
                for (int line = firstRow; line <= lastRow; line++)
                {
                    cell = AeKJQQ.Range[line, column];

                    if (!(cell.IsBlank))
                    {
                        // Stage one: column determination by priority
                        if (columnType == 0)
                        {
                            // Dates are tested before numbers, so a column whose first filled cell
                            // is a date becomes type 3.
                            if (cell.HasDateTime || (cell.HasFormula && cell.HasFormulaDateTime))
                            {
                                columnType = 3;
                            }
                            else if (cell.HasNumber || (cell.HasFormula && cell.HasFormulaNumberValue))
                            {
                                columnType = 2;
                            }
                            else
                            {
                                columnType = 1;
                                // Text is the final fallback, so once a column is text the rest of
                                // the scan is skipped.
                                break;
                            }
                        }
                        else if (columnType == 2)
                        {
                            // Stage two: column consistency check
                            if (!cell.HasNumber && !(cell.HasFormula && cell.HasFormulaNumberValue))
                            {
                                columnType = 1;
                                break;
                            }
                        }
                        else if (columnType == 3)
                        {
                            // Stage two: column consistency check
                            if (!cell.HasDateTime && !(cell.HasFormula && cell.HasFormulaDateTime))
                            {
                                columnType = 1;
                                break;
                            }
                        }
                        else if (columnType == 1)
                        {
                            break;
                        }
                    }
                }
                // Stage three: assignment and load of column
                // The string type
                int start = firstRow;
                // This is the number of data rows. For firstRow 2 and lastRow 10 it is 9, and row
                // line is stored at index line - 2.
                int count = 1 + lastRow - start;
                if (columnType == 1)
                {
                    string[] texts = new string[count];
                    for (int line = start; line <= lastRow; line++)
                    {
                        cell = AeKJQQ.Range[line, column];
                        string nm = null;
                        // Formula results are checked before stored values. In each group the
                        // order is date, number, then string or boolean, so mixed columns still
                        // keep every value as text.
                        if (cell.IsBlank) nm = null;
                        else if (cell.HasFormula)
                        {
                            // Recognise formula values
                            if (cell.HasFormulaDateTime) nm = cell.FormulaDateTime.ToString("yyyy-MM-dd");
                            else if (cell.HasFormulaNumberValue) nm = cell.FormulaNumberValue.ToString();
                            else if (cell.HasFormulaStringValue) nm = cell.FormulaStringValue;
                            else if (cell.HasFormulaBoolValue) nm = cell.FormulaBoolValue.ToString();
                        }
                        // Recognise regular values
                        else if (cell.HasDateTime) nm = cell.DateTime.ToString("yyyy-MM-dd");
                        else if (cell.HasNumber) nm = cell.Number.ToString();
                        else if (cell.HasBoolean) nm = cell.Boolean.ToString();
                        else if (cell.HasString) nm = cell.Text;
                        texts[line - start] = nm;
                    }
                    // Text arrays go into Aex1xZK, numbers into AeJ6bzg and dates into Ae6xj8wV.
                    // All three use the same zero-based column key.
                    Ae2kvV8b.Aex1xZK.Add(column - firstColumn, texts);
                    // Ae2xw3gb keeps the longest array loaded. Every column here has the same
                    // count, so it ends up equal to the number of data rows.
                    if (texts.Length > Ae2kvV8b.Ae2xw3gb) Ae2kvV8b.Ae2xw3gb = texts.Length;
                }
                // The double type
                else if (columnType == 2)
                {
                    // Blank cells become null. A non-blank cell that matched neither test here
                    // would also stay null.
                    double?[] raw = new double?[count];
                    for (int line = start; line <= lastRow; line++)
                    {
                        double? Aey4mR;
                        Aey4mR = null;
                        cell = AeKJQQ.Range[line, column];
                        if (cell.HasNumber) Aey4mR = cell.Number;
                        else if (cell.HasFormula && cell.HasFormulaNumberValue) Aey4mR = cell.FormulaNumberValue;
                        raw[line - start] = Aey4mR;
                    }

                    Ae2kvV8b.AeJ6bzg.Add(column - firstColumn, raw);
                    if (raw.Length > Ae2kvV8b.Ae2xw3gb) Ae2kvV8b.Ae2xw3gb = raw.Length;
                }
                // The DateTime type
                else if (columnType == 3)
                {
                    DateTime?[] raw = new DateTime?[count];
                    for (int line = start; line <= lastRow; line++)
                    {
                        DateTime? row;
                        row = null;
                        cell = AeKJQQ.Range[line, column];
                        if (cell.HasDateTime) row = cell.DateTime;
                        else if (cell.HasFormula && cell.HasFormulaDateTime) row = cell.FormulaDateTime;
                        raw[line - start] = row;
                    }
                    Ae2kvV8b.Ae6xj8wV.Add(column - firstColumn, raw);
                    if (raw.Length > Ae2kvV8b.Ae2xw3gb) Ae2kvV8b.Ae2xw3gb = raw.Length;
                }
                // A column with no filled cells keeps type 0. It gets a type and a header but no
                // data array in any of the three typed collections.
                Ae2kvV8b.Ae3xzj4x.Add(column - firstColumn, columnType);
                // A missing or empty header becomes the text aeCore.g[834] followed by the column
                // letters of the zero-based offset, so the first column of the block gets letter
                // index 0.
                if (AeK6zX1j == false || string.IsNullOrEmpty(header)) header = aeCore.g[834] + aeCore.IndexToLetters(column - firstColumn);
                Ae2kvV8b.Aejk8zw.Add(column - firstColumn, header.Trim());
            }
            // Ae5yJQ runs only once all columns are loaded.
            Ae2kvV8b.Ae5yJQ();
        }

        /// <summary>
        /// The row-wise version of AeBxX. Each row of the block becomes one entry, keyed by its
        /// sheet row number minus one. When AeK6zX1j is true, the first column holds row headers
        /// and data starts one column to the right.
        /// </summary>
        public void Ae9yV(aeTable Ae2kvV8b, Syncfusion.XlsIO.IWorksheet AeKJQQ, int top, int AeKWb4g, int Ae6vKKZ, int Aevj0y7v, bool AeK6zX1j)
        {
            Ae2kvV8b.Clear();
            int firstRow = top;
            int lastRow = AeKWb4g;
            int firstColumn = Ae6vKKZ;
            int lastColumn = Aevj0y7v;
            // Only the data range moves. Headers are still read from the block's own first column,
            // Ae6vKKZ.
            if (AeK6zX1j == true) ++firstColumn;

            // Stage one: row determination by priority
            for (int row = firstRow; row <= lastRow; row++)
            {
                string header = null;
                // Unlike AeQ5gVG, this header read ignores formulas and booleans, so a formula
                // header ends up null and then falls back to the generated name.
                Syncfusion.XlsIO.IRange cell = AeKJQQ.Range[row, Ae6vKKZ];
                if (cell.HasDateTime) header = cell.DateTime.ToString("yyyy-MM-dd");
                else if (cell.HasNumber) header = cell.Number.ToString();
                else if (cell.HasString) header = cell.Text;
                // The same rules as in AeBxX apply here: dates before numbers, blanks ignored, and
                // the first mismatch makes the row text.
                int rowType = 0;
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    cell = AeKJQQ.Range[row, column];

                    if (!(cell.IsBlank))
                    {
                        // Stage one: column determination by priority
                        if (rowType == 0)
                        {
                            if (cell.HasDateTime || (cell.HasFormula && cell.HasFormulaDateTime))
                            {
                                rowType = 3;
                            }
                            else if (cell.HasNumber || (cell.HasFormula && cell.HasFormulaNumberValue))
                            {
                                rowType = 2;
                            }
                            else
                            {
                                rowType = 1;
                                break;
                            }
                        }
                        else if (rowType == 2)
                        {
                            // Stage two: column consistency check
                            if (!cell.HasNumber && !(cell.HasFormula && cell.HasFormulaNumberValue))
                            {
                                rowType = 1;
                                break;
                            }
                        }
                        else if (rowType == 3)
                        {
                            // Stage two: column consistency check
                            if (!cell.HasDateTime && !(cell.HasFormula && cell.HasFormulaDateTime))
                            {
                                rowType = 1;
                                break;
                            }
                        }
                        else if (rowType == 1)
                        {
                            break;
                        }
                    }
                }
                // Stage three: assignment and load of column
                // The string type
                int start = firstColumn;
                // With AeK6zX1j true and columns 1..5, start is 2 and count is 4, so column c goes
                // to index c - 2.
                int count = 1 + lastColumn - start;
                if (rowType == 1)
                {
                    string[] texts = new string[count];
                    for (int column = start; column <= lastColumn; column++)
                    {
                        cell = AeKJQQ.Range[row, column];
                        string wb = null;
                        if (cell.IsBlank) wb = null;
                        else if (cell.HasFormula)
                        {
                            // Recognise formula values
                            if (cell.HasFormulaDateTime) wb = cell.FormulaDateTime.ToString("yyyy-MM-dd");
                            else if (cell.HasFormulaNumberValue) wb = cell.FormulaNumberValue.ToString();
                            else if (cell.HasFormulaStringValue) wb = cell.FormulaStringValue;
                            else if (cell.HasFormulaBoolValue) wb = cell.FormulaBoolValue.ToString();
                        }
                        // Recognise regular values
                        else if (cell.HasDateTime) wb = cell.DateTime.ToString("yyyy-MM-dd");
                        else if (cell.HasNumber) wb = cell.Number.ToString();
                        else if (cell.HasBoolean) wb = cell.Boolean.ToString();
                        else if (cell.HasString) wb = cell.Text;
                        texts[column - start] = wb;
                    }
                    // Keys are the absolute sheet row minus one, not offsets from top. Rows 5..7
                    // give keys 4, 5 and 6.
                    Ae2kvV8b.Aex1xZK.Add(row - 1, texts);
                    if (texts.Length > Ae2kvV8b.Ae2xw3gb) Ae2kvV8b.Ae2xw3gb = texts.Length;
                }
                // The double type
                else if (rowType == 2)
                {
                    double?[] values = new double?[count];
                    for (int column = start; column <= lastColumn; column++)
                    {
                        cell = AeKJQQ.Range[row, column];
                        double? number;
                        number = null;
                        if (cell.HasNumber) number = cell.Number;
                        else if (cell.HasFormula && cell.HasFormulaNumberValue) number = cell.FormulaNumberValue;
                        values[column - start] = number;
                    }
                    Ae2kvV8b.AeJ6bzg.Add(row - 1, values);
                    if (values.Length > Ae2kvV8b.Ae2xw3gb) Ae2kvV8b.Ae2xw3gb = values.Length;
                }
                // The DateTime type
                else if (rowType == 3)
                {
                    DateTime?[] dates = new DateTime?[count];
                    for (int column = start; column <= lastColumn; column++)
                    {
                        cell = AeKJQQ.Range[row, column];
                        DateTime? date;
                        date = null;
                        if (cell.HasDateTime) date = cell.DateTime;
                        else if (cell.HasFormula && cell.HasFormulaDateTime) date = cell.FormulaDateTime;
                        dates[column - start] = date;
                    }
                    Ae2kvV8b.Ae6xj8wV.Add(row - 1, dates);
                    if (dates.Length > Ae2kvV8b.Ae2xw3gb) Ae2kvV8b.Ae2xw3gb = dates.Length;
                }
                Ae2kvV8b.Ae3xzj4x.Add(row - 1, rowType);
                // The generated header uses aeCore.AejVkW on the sheet row number.
                if (AeK6zX1j == false || string.IsNullOrEmpty(header)) header = aeCore.g[834] + aeCore.AejVkW(row);
                Ae2kvV8b.Aejk8zw.Add(row - 1, header.Trim());
            }
            Ae2kvV8b.Ae5yJQ();
        }

        /// <summary>
        /// Adds a worksheet named AeK1qVZ. It returns null on success, on cancellation, or when the
        /// name is already known. Otherwise it returns an error text.
        /// </summary>
        internal async Task<string> Ae1j3zYx(string AeK1qVZ, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            // An existing name creates nothing and returns the same null as success.
            if (Ae6jwQk.Contains(AeK1qVZ)) return null;
            // Workbook changes happen on the UI context.
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            string tmp = null;
            try
            {
                Syncfusion.XlsIO.IWorksheet ws = Ae5jb4z2y.Worksheets.Create(AeK1qVZ);
                // The name is recorded only after Create has succeeded. A failed Create goes to
                // the catch block and leaves Ae6jwQk unchanged.
                Ae6jwQk.Add(AeK1qVZ);
                // Set special worksheets hidden
                if (AeK1qVZ == "ᴁ PririTia Queries")
                {
                    // The queries sheet is Hidden while the macros sheet is VeryHidden. Both are
                    // added to AejKxQ, so Ae1qb5kq leaves them out.
                    ws.Visibility = Syncfusion.XlsIO.WorksheetVisibility.Hidden;
                    if (AejKxQ.Contains(AeK1qVZ) == false) AejKxQ.Add(AeK1qVZ);
                }
                else if (AeK1qVZ == "ᴁ PririTia Macros")
                {
                    ws.Visibility = Syncfusion.XlsIO.WorksheetVisibility.VeryHidden;
                    if (AejKxQ.Contains(AeK1qVZ) == false) AejKxQ.Add(AeK1qVZ);
                }
                // For local Excel file selection add list box item
                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    if (AeJJ2xg.Contains(AeK1qVZ) == false)
                        AeJJ2xg.Add(AeK1qVZ);
                }
                // For Googlesheets selection add list box item
                else if (AeKVKV == WorkbookKind.GoogleSheets)
                {
                    // The text aeCore.g[1314] is passed to aeCore.AekvXk.AejkKZ before the remote
                    // call.
                    aeCore.AekvXk.AejkKZ(aeCore.g[1314]);
                    // The same sheet is also created in the Google spreadsheet identified by
                    // Ae6xV9gg and AevqZK.
                    tmp = await GoogleSheetsApi.Ae1j3zYx(Ae6xV9gg, AevqZK, AeK1qVZ, false, cts);
                    // Load the resulting string into query result for sheet
                    if (tmp != null)
                    {
                        // A result that starts with '!' is passed back to the caller unchanged.
                        // Any other non-null result is kept as a new SheetTab.
                        if (tmp.StartsWith('!') == false)
                        {
                            SheetTab Aeqvvk = new SheetTab();
                            Aeqvvk.Ae6k6y3y6k = tmp;
                            Aeqvvk.Aev1xQZ = AeK1qVZ;
                            Aeqvvk.AeKgKJ = aeCore.g[825];
                            // The tab starts with the fixed values 1000 and 26 in AekKy0z and
                            // AexXk9w.
                            Aeqvvk.AekKy0z = 1000;
                            Aeqvvk.AexXk9w = 26;
                            // An entry already present under this name is kept, and the new tab is
                            // dropped.
                            if (Ae7gW8z.AeVZ5vq.ContainsKey(AeK1qVZ) == false)
                                Ae7gW8z.AeVZ5vq.Add(AeK1qVZ, Aeqvvk);
                            // Resetting to null makes a successful remote creation return null,
                            // the same as a local one.
                            tmp = null;
                        }
                    }
                }
            } // End of try
            catch (System.Exception Ae5qVvk)
            {
                // Any exception is returned as aeCore.g[449] followed by its message, not thrown.
                tmp = aeCore.g[449] + Ae5qVvk.Message;
            }
            return tmp;
        }

        /// <summary>
        /// Writes Ae0kYZy into row 1 of sheet AeK1qVZ, at the column given by the zero-based index
        /// Ae7j6bzq. For Google Sheets the write is repeated remotely, and that call's result is
        /// returned.
        /// </summary>
        internal async Task<string> Ae9j5yJ(string AeK1qVZ, int Ae7j6bzq, string Ae0kYZy, CancellationTokenSource cts)
        {
            string tmp = null;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            try
            {
                Syncfusion.XlsIO.IWorksheet AeyVkaa = Ae5jb4z2y.Worksheets[AeK1qVZ];
                Syncfusion.XlsIO.IMigrantRange AeWGe8x = AeyVkaa.MigrantRange;
                // Ae7j6bzq is zero-based, so 0 writes to column 1, which is A1.
                AeWGe8x.ResetRowColumn(1, Ae7j6bzq + 1);
                AeWGe8x.Text = Ae0kYZy;
                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    if (AeJJ2xg.Contains(AeK1qVZ) == false)
                        AeJJ2xg.Add(AeK1qVZ);
                }
                else if (AeKVKV == WorkbookKind.GoogleSheets)
                {
                    // The column letters come from the same zero-based index, followed by the
                    // suffix aeCore.g[1315].
                    string AezPQ1j = aeCore.IndexToLetters(Ae7j6bzq) + aeCore.g[1315];
                    tmp = await GoogleSheetsApi.Aek8zx(Ae6xV9gg, AevqZK, AeK1qVZ, AezPQ1j, Ae0kYZy, cts);
                }
            } // End of try
            catch (System.Exception Ae5qVvk)
            {
                // Failures, including a sheet lookup that fails, come back as aeCore.g[449] plus
                // the exception message.
                tmp = aeCore.g[449] + Ae5qVvk.Message;
            }
            return tmp;
        }

        /// <summary>
        /// Returns the text of the cell at address AeK9v5y8b on sheet AeKQKG. A value cached in
        /// AeqQZY for that sheet and address takes priority over the live cell.
        /// </summary>
        internal string AeQ5gVG(string AeKQKG, string AeK9v5y8b, string AeXByK)
        {
            // Both dictionary levels are checked, so a sheet entry without this address still
            // falls through to reading the workbook.
            if (AeqQZY.ContainsKey(AeKQKG) && AeqQZY[AeKQKG].ContainsKey(AeK9v5y8b))
            {
                return AeqQZY[AeKQKG][AeK9v5y8b];
            }
            else
            {
                Syncfusion.XlsIO.IWorksheet AeyVkaa = Ae5jb4z2y.Worksheets[AeKQKG];
                Syncfusion.XlsIO.IRange Ae8vJyq = AeyVkaa.Range[AeK9v5y8b];
                return AeQ5gVG(Ae8vJyq, AeXByK);
            }
        }

        /// <summary>
        /// Turns one cell into a string. Dates use the format AeXByK, while numbers and booleans
        /// use the default ToString.
        /// </summary>
        internal string AeQ5gVG(Syncfusion.XlsIO.IRange Ae8vJyq, string AeXByK)
        {
            string Ae5mV = null;
            // Blank gives null. Formula cells report their computed result in the order date,
            // number, string, boolean; plain cells use the order date, number, boolean, string.
            if (Ae8vJyq.IsBlank) Ae5mV = null;
            else if (Ae8vJyq.HasFormula)
            {
                // Recognise formula values
                if (Ae8vJyq.HasFormulaDateTime) Ae5mV = Ae8vJyq.FormulaDateTime.ToString(AeXByK);
                else if (Ae8vJyq.HasFormulaNumberValue) Ae5mV = Ae8vJyq.FormulaNumberValue.ToString();
                else if (Ae8vJyq.HasFormulaStringValue) Ae5mV = Ae8vJyq.FormulaStringValue;
                else if (Ae8vJyq.HasFormulaBoolValue) Ae5mV = Ae8vJyq.FormulaBoolValue.ToString();
            }
            // Recognise regular values
            else if (Ae8vJyq.HasDateTime) Ae5mV = Ae8vJyq.DateTime.ToString(AeXByK);
            else if (Ae8vJyq.HasNumber) Ae5mV = Ae8vJyq.Number.ToString();
            else if (Ae8vJyq.HasBoolean) Ae5mV = Ae8vJyq.Boolean.ToString();
            else if (Ae8vJyq.HasString) Ae5mV = Ae8vJyq.Text;
            // The result is null when the cell is blank or matches none of the checks.
            return Ae5mV;
        }

        /// <summary>
        /// Lists the known sheet names in Ae6jwQk order, leaving out those in AejKxQ.
        /// </summary>
        internal List<string> Ae1qb5kq()
        {
            List<string> Ae7imj = new List<string>();
            foreach (string Ae1j80xy in Ae6jwQk)
            {
                if (AejKxQ.Contains(Ae1j80xy) == false) Ae7imj.Add(Ae1j80xy);
            }
            return Ae7imj;
        }

        /// <summary>
        /// Returns the name of the first sheet, in Ae6jwQk order, that has a cell whose displayed
        /// text equals AeXwk3j, or null if none does. Cancellation returns aeCore.g[47] and an
        /// empty search returns aeCore.g[1107], so callers must tell these texts apart from sheet
        /// names.
        /// </summary>
        internal async Task<string> Aeqj6z0z(string AeXwk3j, CancellationTokenSource cts)
        {
            string AeVk0xZ = null;
            if (cts.IsCancellationRequested) { return aeCore.g[47]; }
            else if (string.IsNullOrEmpty(AeXwk3j)) { return aeCore.g[1107]; }
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            foreach (string AeKQKG in Ae6jwQk)
            {
                if (string.IsNullOrEmpty(AeKQKG)) continue;
                Syncfusion.XlsIO.IWorksheet AeyVkaa;
                try
                {
                    // A name the workbook cannot resolve is skipped, and the search moves on to
                    // the next sheet.
                    AeyVkaa = Ae5jb4z2y.Worksheets[AeKQKG];
                }
                catch (System.ArgumentException)
                {
                    continue;
                }
                Int32 AeaJ1 = AeyVkaa.UsedRange.LastRow;
                Int32 AeaR1 = AeyVkaa.UsedRange.LastColumn;

                // The scan goes row by row from A1 to the used range's last row and column. The
                // letter index is column - 1, so column 1 gives A and the address A1.
                for (int AeKV0y1 = 1; AeKV0y1 <= AeaJ1; ++AeKV0y1)
                {
                    string AetwV = AeKV0y1.ToString();
                    for (int AezXkf1 = 1; AezXkf1 <= AeaR1; ++AezXkf1)
                    {
                        string AeaCx = aeCore.IndexToLetters(AezXkf1 - 1); // Convert to Letter
                        string AeK9v5y8b = AeaCx + AetwV;
                        // DisplayText is the rendered text, so numbers and dates are compared as
                        // they are shown on screen.
                        string AeyP8s = AeyVkaa.Range[AeK9v5y8b].DisplayText; // Rendered text at cell
                        // Exact, case-sensitive match
                        if (AeyP8s != null && System.StringComparer.Ordinal.Equals(AeyP8s.Trim(), AeXwk3j))
                        {
                            // Only the cell text is trimmed. A search text with leading or
                            // trailing spaces never matches.
                            AeVk0xZ = AeKQKG;
                            break;
                        }
                    }
                    // Both breaks stop the scan at the first hit: the row break leaves this sheet
                    // and the outer break stops further sheets.
                    if (!string.IsNullOrEmpty(AeVk0xZ)) break;
                }
                if (!string.IsNullOrEmpty(AeVk0xZ)) break;
            }
            return AeVk0xZ;
        }

        /// <summary>
        /// Finds the sheet that holds the text AeXwk3j and writes value one column to the right of
        /// address AeK9v5y8b on that sheet. It returns true only for Google Sheets, when the remote
        /// update gives a non-null result.
        /// </summary>
        internal async Task<bool> Ae9wx5x(string AeXwk3j, string AeK9v5y8b, string value, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return false;
            else if (string.IsNullOrEmpty(AeXwk3j)) return false;
            else if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            // The search switches to the UI context by itself, but the check above already did so
            // here.
            string AeKQKG = await Aeqj6z0z(AeXwk3j, cts);
            if (AeKQKG != "")
            {
                // Only a result that is a known sheet name leads to a write. Other results fall
                // through to false.
                if (Ae6jwQk.Contains(AeKQKG))
                {
                    Syncfusion.XlsIO.IWorksheet AeyVkaa = Ae5jb4z2y.Worksheets[AeKQKG];
                    string AeaCx = AeKQKG;
                    if (AeKVKV == WorkbookKind.ExcelFile)
                    {
                        if (AeJJ2xg.Contains(AeaCx) == false)
                            AeJJ2xg.Add(AeaCx);
                    }
                    Syncfusion.XlsIO.IMigrantRange AeWGe8x = AeyVkaa.MigrantRange;
                    int AezXkf1 = AeyVkaa.Range[AeK9v5y8b].Column;
                    int AeKV0y1 = AeyVkaa.Range[AeK9v5y8b].Row;
                    // For "B3" the column is 2 and the row is 3, so the write goes to C3.
                    AeWGe8x.ResetRowColumn(AeKV0y1, AezXkf1 + 1);
                    // Text that parses as a double is stored as a number, so a value like "12.5"
                    // becomes numeric in the cell. Other text is stored as text.
                    if (double.TryParse(value, out double AeYCg) == true)
                    {
                        AeWGe8x.Number = AeYCg;
                    }
                    else
                    {
                        AeWGe8x.Text = value;
                    }
                    if (AeKVKV == WorkbookKind.GoogleSheets)
                    {
                        // Using the zero-based letters, column 2 gives "C", so for "B3" the range
                        // list is C3 and D3.
                        List<string> AezPQ1j = new List<string> { aeCore.IndexToLetters(AezXkf1) + AeKV0y1, aeCore.IndexToLetters(AezXkf1 + 1) + AeKV0y1 }; // Convert to Letter
                        // ConfigureAwait(false) is placed on the last await, so no workbook access
                        // happens after it off the UI context.
                        string AeVk0xZ = await GoogleSheetsApi.Af6kX4k(Ae6xV9gg, AevqZK, AeaCx, AezPQ1j, value, cts).ConfigureAwait(false);
                        return (AeVk0xZ != null ? true : false);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the workbook's sheets into AeRX1u.workbook and saves that workbook as a chosen
        /// .xlsx file. Only the local Excel kind does this.
        /// </summary>
        internal async Task<string> Ae8qxZB(CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            // For Google Sheets no copy is made, and this default text aeCore.g[1316] is returned
            // as it is.
            string AeVk0xZ = aeCore.g[1316];
            if (AeKVKV == WorkbookKind.ExcelFile)
            {
                foreach (string AeKQKG in Ae6jwQk)
                {
                    // Avoid the work sheets
                    if ((AeKQKG == aeCore.g[655]) || (AeKQKG == aeCore.g[651])) continue;
                    // Sheets named aeCore.g[655] and aeCore.g[651] are skipped by the check above.
                    Syncfusion.XlsIO.IWorksheet AeyVkaa = Ae5jb4z2y.Worksheets[AeKQKG];
                    // The source sheet is made visible before copying, so hidden sheets such as
                    // the queries sheet come out visible, and they stay visible in the source too.
                    AeyVkaa.Visibility = Syncfusion.XlsIO.WorksheetVisibility.Visible;
                    AeRX1u.workbook.Worksheets.AddCopy(AeyVkaa);
                }
                // aeCore.Ae3kQ2x supplies the target path for the .xlsx extension, and null means
                // no path was given.
                AeVk0xZ = await aeCore.Ae3kQ2x(".xlsx");
                if (AeVk0xZ != null)
                {
                    AeRX1u.workbook.SaveAs(AeVk0xZ, false);
                    // After saving, the path is passed through aeCore.AegX1j, and that result is
                    // returned.
                    AeVk0xZ = aeCore.AegX1j(AeVk0xZ);
                }
                else
                {
                    // Without a path nothing is saved, and the text aeCore.g[317] + aeCore.g[36]
                    // is returned.
                    AeVk0xZ = aeCore.g[317] + aeCore.g[36];
                }
            }
            return AeVk0xZ;
        }

    }
}
