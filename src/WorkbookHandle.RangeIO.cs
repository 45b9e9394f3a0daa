/*
 * Moves tabular data between an in-memory aeTable and a worksheet of the XlsIO workbook Ae5jb4z2y,
 * and saves that workbook. AeQvX7hv writes a table at a start cell, optionally transposed and with
 * a header line. Before writing, it clears either the whole sheet or the old block it overwrites.
 * It then turns bracketed column references in formula columns into cell addresses, and for the
 * Google Sheets kind it also pushes the block through GoogleSheetsApi. AeLFPC5b finds a block's
 * extent, from an end cell or by scanning for blank cells, and passes it to Ae9yV or AeBxX to fill
 * a table. AezV writes the workbook to AevqZK for the Excel-file kind and empties AeJJ2xg, the
 * list of sheet names that AeQvX7hv adds to after each Excel write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.XlsIO;

namespace PririTia
{
    internal partial class WorkbookHandle
    {
        /// <summary>
        /// Writes the table Ae2kvV8b to sheet AeXwk3j starting at cell Ae5xvbg. Ae3kk5qV suppresses
        /// the header line, Ae9j7yg8b clears the whole sheet first, and AekQw8g transposes rows and
        /// columns. Ae4kZWk, Ae5jyk1g and AeXyXY are only forwarded to the Google Sheets call.
        /// Exceptions are caught, not thrown. The method returns null when nothing needs reporting.
        /// Otherwise it returns a message from aeCore.g, the Google Sheets call's result, or an
        /// error prefix followed by the exception message.
        /// </summary>
        public async Task<string> AeQvX7hv(string AeXwk3j, string Ae5xvbg, bool Ae3kk5qV, bool Ae4kZWk, bool Ae5jyk1g, bool Ae9j7yg8b, aeTable Ae2kvV8b, bool AeXyXY, bool AekQw8g, CancellationTokenSource cts)
        {
            // Resumes on the UI context when called from elsewhere, so every workbook access below
            // runs there.
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            string result = null;


            try
            {
                // Resolves the sheet name, passing true where the reader AeLFPC5b passes false.
                string sheetName = await AeJq7x6w(AeXwk3j, true, cts);


                IWorksheet sheet = Ae5jb4z2y.Worksheets[sheetName];
                // MigrantRange is a single reusable cell accessor that ResetRowColumn moves
                // around. Every cell read and write below goes through it, so each access must be
                // preceded by a reposition.
                IMigrantRange cell = sheet.MigrantRange;

                // Row count comes from Ae2xw3gb, and column count from the number of entries in
                // Aejk8zw, which also serves as the header-name map.
                int rowCount = Ae2kvV8b.Ae2xw3gb;
                int columnCount = Ae2kvV8b.Aejk8zw.Count;
                bool truncated = false;

                // Grid limits of the current Excel format; the legacy 97-2003 format lowers them
                // to 256 columns by 65536 rows.
                int maxColumns = 16384;
                int maxRows = 1048576;

                if (this.Ae5jb4z2y.Version == ExcelVersion.Excel97to2003)
                {
                    maxColumns = 256;
                    maxRows = 65536;
                }

                // When transposed, table rows lie along sheet columns, so rowCount is capped by
                // maxColumns and columnCount by maxRows. For example, a transposed 300-row table
                // in a legacy workbook is cut to 256 and marked truncated.
                if (AekQw8g)
                {
                    if (rowCount > maxColumns)
                    {
                        rowCount = maxColumns;
                        truncated = true;
                    }
                }
                else
                {
                    if (columnCount > maxColumns)
                    {
                        columnCount = maxColumns;
                        truncated = true;
                    }
                }

                if (AekQw8g)
                {
                    if (columnCount > maxRows)
                    {
                        columnCount = maxRows;
                        truncated = true;
                    }
                }
                else
                {
                    if (rowCount > maxRows)
                    {
                        rowCount = maxRows;
                        truncated = true;
                    }
                }


                // An empty resolved name ends the write with message g[1316].
                if (String.IsNullOrEmpty(sheetName))
                {
                    return aeCore.g[1316];
                }

                // With no start cell given, the default cell g[268] is used and a full sheet clear
                // is forced.
                if (string.IsNullOrEmpty(Ae5xvbg))
                {
                    Ae9j7yg8b = true;
                    Ae5xvbg = aeCore.g[268];
                }
                else
                {
                    // The address is uppercased and has g[101] removed before AeXkXq validates it;
                    // an invalid address returns g[1317].
                    Ae5xvbg = Ae5xvbg.ToUpper().Replace(aeCore.g[101], String.Empty);
                }

                if (!aeCore.AeXkXq(Ae5xvbg))
                {
                    return aeCore.g[1317];
                }

                int startColumn;
                int startRow;
                // Parses the address into 1-based column and row numbers, matching the 1-based
                // ResetRowColumn and Range indexes used below.
                aeCore.AeQj5wk(Ae5xvbg, out startColumn, out startRow);


                // The header takes one extra row, or one extra column when transposed, unless
                // Ae3kk5qV suppresses headers.
                int rowSpan = AekQw8g ? columnCount : rowCount;
                if (!Ae3kk5qV && !AekQw8g)
                {
                    rowSpan++;
                }


                // The header adds a column only when transposed, mirroring rowSpan. For example, 3
                // columns and 10 rows with headers at B2, not transposed, give rowSpan 11,
                // columnSpan 3 and an end cell of D12.
                int columnSpan = AekQw8g ? rowCount : columnCount;
                if (!Ae3kk5qV && AekQw8g) columnSpan++;

                int endColumn = startColumn + columnSpan - 1;
                int endRow = startRow + rowSpan - 1;


                // A full clear removes everything on the sheet. Otherwise only the block about to
                // be covered is cleared, widened to the old data found at the start cell.
                if (Ae9j7yg8b)
                {
                    sheet.Clear();
                }
                else
                {
                    // The used-area bounds are first index plus count minus one, clamped to at
                    // least 1. For example, a used range starting at row 3 with 5 rows gives
                    // usedLastRow 7.
                    int usedFirstRow = sheet.UsedRange.Row;
                    if (usedFirstRow < 1) usedFirstRow = 1;
                    int usedFirstColumn = sheet.UsedRange.Column;
                    if (usedFirstColumn < 1) usedFirstColumn = 1;
                    int usedLastRow = usedFirstRow - 1 + sheet.Rows.Count();
                    int usedLastColumn = usedFirstColumn - 1 + sheet.Columns.Count();


                    // Old data is measured only when the start cell lies inside the used area.
                    if (startColumn <= usedLastColumn && startRow <= usedLastRow)
                    {
                        // Walks right along the start row until the first blank cell, widening
                        // columnSpan to cover each non-blank one. Spans only grow, so stale values
                        // wider than the new table are also cleared; for instance, old data in
                        // B2:F2 under a 3-column write widens the span to 5.
                        for (int column = startColumn; column <= usedLastColumn; column++)
                        {
                            cell.ResetRowColumn(startRow, column);
                            if (cell.IsBlank) break;
                            if (columnSpan < column - startColumn + 1) columnSpan = (column - startColumn + 1);
                        }

                        // Walks down the start column in the same way, widening rowSpan.
                        for (int row = startRow; row <= usedLastRow; row++)
                        {
                            cell.ResetRowColumn(row, startColumn);
                            if (cell.IsBlank) break;
                            if (rowSpan < row - startRow + 1) rowSpan = (row - startRow + 1);
                        }
                    }

                    // columnSpan is 0 only when there are no columns to write and no header
                    // column. ClearContent removes values but keeps formatting. endColumn and
                    // endRow are reassigned here and later sent to the Google Sheets call, so that
                    // call covers the widened area.
                    if (columnSpan > 0)
                    {
                        endColumn = startColumn + columnSpan - 1;
                        endRow = startRow + rowSpan - 1;
                        Syncfusion.XlsIO.IRange oldRange = sheet.Range[startRow, startColumn, endRow, endColumn];
                        oldRange.Clear(ExcelClearOptions.ClearContent);
                    }

                }

                // The offsets turn 0-based table indexes into 1-based sheet positions. The header
                // step then shifts one of them by 1.
                int rowOffset = startRow - 1;
                int columnOffset = startColumn - 1;

                if (!Ae3kk5qV)
                {
                    for (int index = 0; index < columnCount; index++)
                    {
                        // Aexyjg supplies the header text for each table column. Headers run down
                        // the first column when transposed and across the first row otherwise.
                        string header = Ae2kvV8b.Aexyjg(index);

                        if (AekQw8g)
                        {
                            cell.ResetRowColumn(rowOffset + 1 + index, columnOffset + 1);
                            cell.Text = header;
                        }
                        else
                        {
                            cell.ResetRowColumn(rowOffset + 1, columnOffset + 1 + index);
                            cell.Text = header;
                        }
                    }

                    // Shifts past the header line so that data starts on the next column or row.
                    if (AekQw8g)
                    {
                        columnOffset++;
                    }
                    else
                    {
                        rowOffset++;
                    }
                }

                // Transposed layout: table column i goes to sheet row rowOffset + i + 1, and its
                // items run across the columns.
                if (AekQw8g)
                {
                    List<int> formulaColumns = new List<int>();

                    for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                    {
                        // Ae3xzj4x holds a type code for each column. Code 1 reads from the text
                        // arrays Aex1xZK, 2 from nullable numbers AeJ6bzg, 3 from nullable dates
                        // Ae6xj8wV, and 10 marks a formula column; any other code clears the
                        // column's cells.
                        if (Ae2kvV8b.Ae3xzj4x[columnIndex] == 1)
                        {
                            string[] texts = Ae2kvV8b.Aex1xZK[columnIndex];
                            int textCount = texts.Length;

                            for (int item = 0; item < textCount; item++)
                            {
                                cell.ResetRowColumn(rowOffset + columnIndex + 1, columnOffset + item + 1);
                                cell.Text = texts[item];
                            }
                        }
                        else if (Ae2kvV8b.Ae3xzj4x[columnIndex] == 2)
                        {
                            double?[] numbers = Ae2kvV8b.AeJ6bzg[columnIndex];
                            int numberCount = numbers.Length;

                            for (int item = 0; item < numberCount; item++)
                            {
                                cell.ResetRowColumn(rowOffset + columnIndex + 1, columnOffset + item + 1);

                                // A null value clears the cell, so it ends up empty rather than
                                // holding zero or keeping an old value.
                                if (numbers[item].HasValue)
                                {
                                    double number = (double)numbers[item];
                                    cell.Number = number;

                                    // The number format is replaced only when it equals g[1332];
                                    // any other existing format on the cell is kept.
                                    if (cell.NumberFormat == aeCore.g[1332]) cell.NumberFormat = aeCore.g[280];
                                }
                                else cell.Clear();
                            }
                        }
                        else if (Ae2kvV8b.Ae3xzj4x[columnIndex] == 3)
                        {
                            DateTime?[] dates = Ae2kvV8b.Ae6xj8wV[columnIndex];
                            int dateCount = dates.Length;

                            for (int item = 0; item < dateCount; item++)
                            {
                                cell.ResetRowColumn(rowOffset + columnIndex + 1, columnOffset + item + 1);

                                if (dates[item].HasValue)
                                {
                                    cell.DateTime = dates[item].Value;
                                    if (cell.NumberFormat == aeCore.g[1332]) cell.NumberFormat = aeCore.g[280];
                                }
                                else cell.Clear();
                            }
                        }
                        else if (Ae2kvV8b.Ae3xzj4x[columnIndex] == 10)
                        {
                            formulaColumns.Add(columnIndex);
                        }
                        else
                        {
                            // Unknown types clear Ae2xw3gb cells, the table's full row count
                            // rather than the capped one.
                            for (int item = 0; item < Ae2kvV8b.Ae2xw3gb; item++)
                            {
                                cell.ResetRowColumn(rowOffset + columnIndex + 1, columnOffset + item + 1);
                                cell.Clear();
                            }
                        }
                    }
                }
                else
                {
                    // Normal layout: table column i goes to sheet column columnOffset + i + 1, and
                    // its items run down the rows.
                    List<int> formulaColumns = new List<int>();

                    for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                    {
                        if (Ae2kvV8b.Ae3xzj4x[columnIndex] == 1)
                        {
                            string[] texts = Ae2kvV8b.Aex1xZK[columnIndex];
                            int textCount = texts.Length;

                            for (int item = 0; item < textCount; item++)
                            {
                                cell.ResetRowColumn(rowOffset + item + 1, columnOffset + columnIndex + 1);
                                cell.Text = texts[item];
                            }
                        }
                        else if (Ae2kvV8b.Ae3xzj4x[columnIndex] == 2)
                        {
                            double?[] numbers = Ae2kvV8b.AeJ6bzg[columnIndex];
                            int numberCount = numbers.Length;

                            for (int item = 0; item < numberCount; item++)
                            {
                                cell.ResetRowColumn(rowOffset + item + 1, columnOffset + columnIndex + 1);

                                if (numbers[item].HasValue)
                                {
                                    double number = (double)numbers[item];
                                    cell.Number = number;

                                    if (cell.NumberFormat == aeCore.g[1332]) cell.NumberFormat = aeCore.g[280];
                                }
                                else cell.Clear();
                            }
                        }
                        else if (Ae2kvV8b.Ae3xzj4x[columnIndex] == 3)
                        {
                            DateTime?[] dates = Ae2kvV8b.Ae6xj8wV[columnIndex];
                            int dateCount = dates.Length;

                            for (int item = 0; item < dateCount; item++)
                            {
                                cell.ResetRowColumn(rowOffset + item + 1, columnOffset + columnIndex + 1);

                                if (dates[item].HasValue)
                                {
                                    cell.DateTime = dates[item].Value;
                                    if (cell.NumberFormat == aeCore.g[1332]) cell.NumberFormat = aeCore.g[280];
                                }
                                else cell.Clear();
                            }
                        }
                        else if (Ae2kvV8b.Ae3xzj4x[columnIndex] == 10)
                        {
                            formulaColumns.Add(columnIndex);
                        }
                        else
                        {
                            for (int item = 0; item < Ae2kvV8b.Ae2xw3gb; item++)
                            {
                                cell.ResetRowColumn(rowOffset + item + 1, columnOffset + columnIndex + 1);
                                cell.Clear();
                            }
                        }
                    }




                    // Formula columns are filled only after every data column, once per row, from
                    // the template stored in AeJ5kqX under the column index.
                    foreach (int formulaColumn in formulaColumns)
                    {
                        string formula = null;

                        if (Ae2kvV8b.AeJ5kqX.TryGetValue(formulaColumn, out formula))
                        {
                            // Each pass rewrites the reference between the first '[' and the first
                            // ']' until no pair remains.
                            while (formula.Contains(Char.ToString('[')) && formula.Contains(Char.ToString(']')))
                            {
                                int openIndex = formula.IndexOf(Char.ToString('['));
                                int closeIndex = formula.IndexOf(Char.ToString(']'));


                                // The ']' must come after the '[' with at least one character
                                // between them. For example, "[]" or "]x[" stops the rewriting and
                                // leaves the brackets in place.
                                if (closeIndex > openIndex + 1)
                                {
                                    string letters = null;
                                    string reference = formula.Substring(openIndex + 1, closeIndex - openIndex - 1);

                                    // An '@' reference gives column letters relative to the table.
                                    // They are converted by aeCore.Ae4j7y0j4j and shifted by
                                    // startColumn - 1.
                                    if (reference.StartsWith(Char.ToString('@')))
                                    {
                                        letters = reference.Substring(1);
                                        int referencedColumn = aeCore.Ae4j7y0j4j(letters) + startColumn - 1;
                                        // Targets at or past the formula column's own position
                                        // move one further right. For example, with startColumn 1
                                        // and formulaColumn 2, a computed 3 satisfies 3 >= 3 and
                                        // becomes 4.
                                        if (referencedColumn >= startColumn + formulaColumn) referencedColumn++;
                                        letters = aeCore.IndexToLetters(referencedColumn);
                                    }
                                    else
                                    {
                                        // Otherwise the reference is matched against header names
                                        // with case-sensitive Equals. The loop does not stop
                                        // early, so if several headers match, the last index wins.
                                        for (int index = 0; index < columnCount; index++)
                                        {
                                            if (Ae2kvV8b.Aejk8zw.ContainsKey(index) && Ae2kvV8b.Aejk8zw[index].Equals(reference))
                                                letters = aeCore.IndexToLetters(index + startColumn);
                                        }
                                    }

                                    // An unresolved reference ends rewriting for this formula,
                                    // leaving it and any later brackets as they are.
                                    if (String.IsNullOrEmpty(letters))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Replaces every occurrence of this "[name]" with the
                                        // column letters plus the marker 'ᴁ', so repeated
                                        // references are resolved in one pass. The marker is later
                                        // turned into a row number.
                                        formula = formula.Replace("[" + reference + "]", letters + "ᴁ");
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }


                        // The marker becomes the sheet row only when no bracket is left. For
                        // example, "=[Price]*2" with Price in the first column, start A1 and
                        // headers gives "Aᴁ*2", then "=A2*2" on the first data row. If a bracket
                        // remains, the template is written unchanged, marker included.
                        for (int row = 0; row < rowCount; row++)
                        {
                            string cellFormula = formula;
                            if (!formula.Contains(Char.ToString('[')) && !formula.Contains(Char.ToString(']'))) cellFormula = formula.Replace("ᴁ", (row + rowOffset + 1).ToString());
                            cell.ResetRowColumn(rowOffset + row + 1, columnOffset + formulaColumn + 1);

                            // Excel files receive a real formula. Google Sheets receive the text,
                            // and the formula is also recorded in AeqQZY[sheetName] under an
                            // address built by AejVkW; the first formula recorded for an address
                            // is kept.
                            if (AeKVKV == WorkbookKind.ExcelFile)
                            {
                                cell.Formula = cellFormula;
                            }
                            else if (AeKVKV == WorkbookKind.GoogleSheets)
                            {
                                cell.Text = cellFormula;

                                string address = aeCore.AejVkW(columnOffset + formulaColumn + 1) + (rowOffset + row + 1).ToString();
                                if (!AeqQZY[sheetName].ContainsKey(address)) AeqQZY[sheetName].Add(address, cellFormula);
                            }
                        }
                    }
                }



                // Records the sheet as written in AeJJ2xg, without duplicates, until AezV saves
                // and clears the list.
                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    if (!AeJJ2xg.Contains(sheetName)) AeJJ2xg.Add(sheetName);
                }
                else if (AeKVKV == WorkbookKind.GoogleSheets)
                {
                    // Google Sheets: after calling AekvXk.AejkKZ with g[1333], the block is pushed
                    // only if Ae7gW8z.AeVZ5vq knows the sheet. Otherwise nothing is sent and
                    // result stays null.
                    aeCore.AekvXk.AejkKZ(aeCore.g[1333]);
                    if (Ae7gW8z.AeVZ5vq.ContainsKey(sheetName))
                    {
                        int sheetNumber = Ae7gW8z.AeVZ5vq[sheetName].AekKy0z;
                        int sheetPosition = Ae7gW8z.AeVZ5vq[sheetName].AexXk9w;
                        string sheetKey = Ae7gW8z.AeVZ5vq[sheetName].Ae6k6y3y6k;
                        // Google Sheets writes are pushed to the service here, and dates go as
                        // year-month-day.
                        result = await GoogleSheetsApi.AeQjJK(Ae6xV9gg, AevqZK, sheetName, sheetKey, startColumn, startRow, endColumn, endRow, sheetPosition, sheetNumber, Ae3kk5qV, Ae4kZWk, Ae5jyk1g, Ae9j7yg8b, Ae2kvV8b, AeXyXY, AekQw8g, "yyyy-MM-dd", cts);
                    }
                }



                // The truncation notice g[1319] is returned only when nothing else has been
                // reported.
                if (truncated && String.IsNullOrEmpty(result))
                {
                    result = aeCore.g[1319];
                }
            }
            catch (Exception ex)
            {
                // Any exception replaces the result with g[449] followed by the exception message.
                result = aeCore.g[449] + ex.Message;
            }


            return result;
        }


        /// <summary>
        /// Reads a block from sheet AeXwk3j into a new aeTable. The start is Ae5xvbg, and Ae6xgvW
        /// is either an end cell or a "start:end" range whose start overrides Ae5xvbg. Ae3kk5qV
        /// means no header line and AekQw8g means transposed. An empty table comes back when the
        /// sheet cannot be resolved or the start lies outside the used area.
        /// </summary>
        public async Task<aeTable> AeLFPC5b(string AeXwk3j, string Ae5xvbg, string Ae6xgvW, bool Ae3kk5qV, bool AekQw8g, CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            aeTable table = new aeTable();

            bool found = false;
            string sheetName = AeXwk3j;

            // An exact name match is tried first; only when that fails does AeJq7x6w resolve the
            // name, with false as its second argument.
            foreach (IWorksheet worksheet in Ae5jb4z2y.Worksheets)
            {
                if (worksheet.Name == sheetName)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {

                sheetName = await AeJq7x6w(sheetName, false, cts);

                if (String.IsNullOrEmpty(sheetName))
                {
                    return table;
                }
            }



            IWorksheet sheet = Ae5jb4z2y.Worksheets[sheetName];
            IMigrantRange cell = sheet.MigrantRange;

            string startCell = Ae5xvbg;
            string endCell = null;

            if (!string.IsNullOrEmpty(Ae6xgvW))
            {
                // When Ae6xgvW contains g[776], it is split on ':' into start and end, and any
                // parts after the second are ignored.
                if (Ae6xgvW.Contains(aeCore.g[776]))
                {
                    string[] parts = Ae6xgvW.Split(':');
                    startCell = parts[0];
                    endCell = parts[1];
                }
                else
                {
                    endCell = Ae6xgvW;
                }
            }

            // With no start cell from either argument, the default g[268] is used.
            if (String.IsNullOrEmpty(startCell)) startCell = aeCore.g[268];



            int usedFirstRow = sheet.UsedRange.Row;
            if (usedFirstRow < 1) usedFirstRow = 1;
            int usedFirstColumn = sheet.UsedRange.Column;
            if (usedFirstColumn < 1) usedFirstColumn = 1;
            // Same used-area bounds as in the writer. Every scan below stops at these bounds, even
            // if non-blank cells would continue the run.
            int usedLastRow = usedFirstRow - 1 + sheet.Rows.Count();
            int usedLastColumn = usedFirstColumn - 1 + sheet.Columns.Count();



            int startColumn;
            int startRow;
            aeCore.AeQj5wk(startCell, out startColumn, out startRow);


            // A start past the used area returns a fresh empty table.
            if (startRow > usedLastRow || startColumn > usedLastColumn)
            {
                return new aeTable();
            }


            // The end begins at the start, so a cell with no non-blank neighbours yields a
            // one-cell block.
            int endRow = startRow;
            int endColumn = startColumn;


            // Without an end cell, the extent is found by scanning. Without headers (Ae3kk5qV),
            // it follows the non-blank run along the start row and down the first column. With
            // headers, it follows the header line (the start row, or the first column when
            // transposed) by its non-blank run and takes rows or columns on the other axis until
            // a wholly blank one.
            if (String.IsNullOrEmpty(endCell))
            {
                int nextRow = startRow + 1;
                int nextColumn = startColumn + 1;


                // Without headers, the row run and the column run are scanned independently from
                // the start cell, which itself is not tested.
                if (Ae3kk5qV)
                {
                    cell.ResetRowColumn(startRow, nextColumn);
                    while (!cell.IsBlank)
                    {
                        endColumn = nextColumn;
                        nextColumn++;

                        if (nextColumn > usedLastColumn)
                        {
                            break;
                        }

                        cell.ResetRowColumn(startRow, nextColumn);
                    }

                    cell.ResetRowColumn(nextRow, startColumn);
                    while (!cell.IsBlank)
                    {
                        endRow = nextRow;
                        nextRow++;

                        if (nextRow > usedLastRow)
                        {
                            break;
                        }

                        cell.ResetRowColumn(nextRow, startColumn);
                    }
                }
                else
                {
                    if (AekQw8g)
                    {
                        cell.ResetRowColumn(nextRow, startColumn);
                        while (!cell.IsBlank)
                        {
                            endRow = nextRow;
                            nextRow++;

                            if (nextRow > usedLastRow)
                            {
                                break;
                            }

                            cell.ResetRowColumn(nextRow, startColumn);
                        }


                        // Transposed with headers: columns are added while at least one of rows
                        // startRow to endRow holds a value, stopping at the first column that is
                        // wholly blank.
                        int column = startColumn + 1;
                        while (column <= usedLastColumn)
                        {
                            bool columnEmpty = true;

                            // Every row found above, endRow included, is checked for this column.
                            for (int row = startRow; row <= endRow; row++)
                            {
                                cell.ResetRowColumn(row, column);

                                if (!cell.IsBlank)
                                {
                                    endColumn = column;
                                    columnEmpty = false;
                                    break;
                                }
                            }

                            if (columnEmpty)
                            {
                                break;
                            }

                            column++;
                        }
                    }
                    else
                    {
                        cell.ResetRowColumn(startRow, nextColumn);
                        while (!cell.IsBlank)
                        {
                            endColumn = nextColumn;
                            nextColumn++;

                            if (nextColumn > usedLastColumn)
                            {
                                break;
                            }

                            cell.ResetRowColumn(startRow, nextColumn);
                        }


                        // Normal layout with headers: a row stays in the block if any cell from
                        // startColumn to usedLastColumn is non-blank, which can be wider than the
                        // header run. For example, headers in A1:C1 with only F2 filled in row 2
                        // still give endRow 2.
                        int row = startRow + 1;
                        while (row <= usedLastRow)
                        {
                            bool rowEmpty = true;

                            for (int column = startColumn; column <= usedLastColumn; column++)
                            {
                                cell.ResetRowColumn(row, column);

                                if (!cell.IsBlank)
                                {
                                    endRow = row;
                                    rowEmpty = false;
                                    break;
                                }
                            }

                            if (rowEmpty)
                            {
                                break;
                            }

                            row++;
                        }
                    }
                }
            }
            else
            {
                int lastColumn;
                int lastRow;
                // An explicit end is clamped to the used area; for example, Z100 on a sheet used
                // down to row 40 gives endRow 40.
                aeCore.AeQj5wk(endCell, out lastColumn, out lastRow);

                endRow = Math.Min(lastRow, usedLastRow);
                endColumn = Math.Min(lastColumn, usedLastColumn);
            }



            // Ae9yV fills the table for the transposed layout and AeBxX for the normal one. The
            // last argument is true when a header line is expected.
            if (AekQw8g)
            {
                Ae9yV(table, sheet, startRow, endRow, startColumn, endColumn, Ae3kk5qV ? false : true);
            }
            else
            {
                AeBxX(table, sheet, startRow, endRow, startColumn, endColumn, Ae3kk5qV ? false : true);
            }


            return table;
        }


        /// <summary>
        /// Saves the workbook for the Excel-file kind. It returns null on success or for other
        /// kinds, and g[1164] followed by the exception message on failure.
        /// </summary>
        public async Task<string> AezV(CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            string result = null;

            if (AeKVKV == WorkbookKind.ExcelFile)
            {
                try
                {
                    // FileMode.Create creates the file at AevqZK or truncates an existing one, and
                    // the using block closes the stream after SaveAs.
                    using (FileStream stream = new FileStream(AevqZK, FileMode.Create, FileAccess.Write))
                    {
                        Ae5jb4z2y.SaveAs(stream);
                    }

                    // The written-sheet list is emptied only after a successful save, so a failed
                    // save keeps it.
                    AeJJ2xg.Clear();
                }
                catch (Exception ex)
                {
                    result = aeCore.g[1164] + ex.Message;
                }
            }


            return result;
        }
    }
}
