using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.XlsIO;
using Syncfusion.XlsIORenderer;

namespace PririTia
{
    internal partial class WorkbookHandle
    {
        /// <summary>
        /// Clears the sheet with the specified name within the local workbook. For a Google Sheets workbook, the same range is also cleared online.
        /// </summary>
        /// <param name="sheetName">Name of sheet to clear within the workbook</param>
        /// <param name="keepHeaderRow">Whether or not the first row of the sheet is kept. If TRUE, only the rows below the first row are cleared</param>
        /// <returns>FALSE if the sheet could not be cleared</returns>
        internal async Task<bool> Ae0w9k2(string sheetName, bool keepHeaderRow, CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            try
            {
                // An unknown sheet name makes the following calls throw. The catch below turns
                // that into a false result.
                IWorksheet xCheckSheet = Ae5jb4z2y.Worksheets[sheetName];
                // The extent is read before the clear; the online clear below uses it too.
                int zLastRow = xCheckSheet.UsedRange.LastRow;
                int zLastColumn = xCheckSheet.UsedRange.LastColumn;
                if (keepHeaderRow)
                {
                    // Clearing starts at row 2 so the header row survives. If the used range is
                    // only the header row, LastRow is 1 and the range runs from row 2 back up to
                    // row 1.
                    Syncfusion.XlsIO.IRange zRange = xCheckSheet.Range[2, 1, zLastRow, zLastColumn];
                    zRange.Clear();
                }
                else
                {
                    xCheckSheet.Clear();
                }

                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    // For a local file the sheet name is added once to the list of changed sheets.
                    // Duplicates are skipped so a sheet that is cleared twice is recorded only
                    // once.
                    if (!AeJJ2xg.Contains(sheetName)) AeJJ2xg.Add(sheetName);
                    return true;
                }
                else if (AeKVKV == WorkbookKind.GoogleSheets)
                {
                    if (keepHeaderRow)
                    {
                        // The online clear is sized from the extent before the local clear.
                        string zEndCell = aeCore.AejVkW(zLastColumn) + zLastRow.ToString();
                        string zClearRange = sheetName + "!" + aeCore.g[1322] + zEndCell;
                        string zTemp = await GoogleSheetsApi.Ae0yVW(Ae6xV9gg, AevqZK, zClearRange, cts);
                        // Record value could not be obtained
                        if (zTemp.StartsWith(char.ToString('!'))) return false;
                    }
                    else
                    {
                        string zTemp = await GoogleSheetsApi.Ae0yVW(Ae6xV9gg, AevqZK, sheetName, cts);
                        // Record value could not be obtained
                        if (zTemp.StartsWith(char.ToString('!'))) return false;
                    }
                }
                // A workbook that is neither a local file nor Google Sheets is still reported as
                // cleared once the local sheet is cleared.
                return true;
            }
            catch 
            {
                // Sheet Doesn't Exist
            }

            return false;
        }

        /// <summary>
        /// Opens a sheet with the specified name from the workbook. If the sheet is not yet present in the local workbook, it is downloaded first.
        /// </summary>
        /// <param name="googleSheetName">Name of sheet to be opened/retrieved</param>
        /// <returns></returns>
        internal async Task<ResultTable> AexPvv4(string googleSheetName, CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            string zGoogleSheetName = googleSheetName;

            bool zSheetAlreadyExistsInLocalWorkbook = false;
            foreach (IWorksheet xSheet in Ae5jb4z2y.Worksheets)
            {
                if (xSheet.Name == zGoogleSheetName)
                {
                    zSheetAlreadyExistsInLocalWorkbook = true;
                    break;
                }
            }

            // If the sheet doesn't exist in the workbook already, only then does it need to be downloaded.
            if (!zSheetAlreadyExistsInLocalWorkbook)
            {
                zGoogleSheetName = await AeJq7x6w(zGoogleSheetName, false, cts);
                // If the download returns no sheet name, an empty result object is returned
                // instead of null.
                if (string.IsNullOrEmpty(zGoogleSheetName)) return new ResultTable(); 
                else
                {
                    ResultTable zReturn = new ResultTable();
                    // The name the download returns is used here, so the result refers to that
                    // name rather than the one that was requested.
                    AeBxX(zReturn, zGoogleSheetName, true);
                    return zReturn;
                }
            }

            // If the sheet exists in the workbook already
            else
            {
                ResultTable zReturn = new ResultTable();
                AeBxX(zReturn, zGoogleSheetName, true);
                return zReturn;
            }
        }

        /// <summary>
        /// Saves the local workbook to the specified file. For a Google Sheets workbook, the sheets are retrieved first and internal sheets are removed before saving.
        /// </summary>
        /// <param name="filePath">File the workbook is saved to</param>
        /// <returns>An error message, or null if saving succeeded</returns>
        internal async Task<string> SaveWorkbook(string filePath, CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            string zSaveStatus = null;

            if (AeKVKV == WorkbookKind.GoogleSheets)
            {
                // The removed sheets are kept aside in a scratch workbook and put back after
                // saving, so the live workbook keeps them.
                using Syncfusion.XlsIO.ExcelEngine zKeptEngine = new Syncfusion.XlsIO.ExcelEngine();
                IWorkbook zKeptSheets = zKeptEngine.Excel.Workbooks.Create(0);
                List<string> zTempDeletedSheetsFromLocalWorkbook = new List<string>();
                try
                {
                    // For safety reasons, if the local workbook contains any sheets starting with 'ᴁ', don't save them to the eventual working spreadsheet

                    foreach (string zSheetKey in Ae6jwQk)
                    {
                        // Sheets whose names start with 'ᴁ' are removed from the local workbook
                        // before saving, so they are never written to the file.
                        if (zSheetKey.StartsWith("ᴁ"))
                        {
                            // Delete for Export - and save the deleted sheet to another list
                            if (Ae5jb4z2y.Worksheets[zSheetKey] != null)
                            {
                                zKeptSheets.Worksheets.AddCopy(Ae5jb4z2y.Worksheets[zSheetKey]);
                                Ae5jb4z2y.Worksheets[zSheetKey].Remove();
                                zTempDeletedSheetsFromLocalWorkbook.Add(zSheetKey);
                            }
                        }
                        else
                        {
                            // Every other sheet is fetched before saving, so the file gets each of
                            // those sheets and not only the ones opened so far.
                            await AeJq7x6w(zSheetKey, false, cts);
                        }
                    }

                    using FileStream zPop = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                    Ae5jb4z2y.SaveAs(zPop);
                }
                catch (Exception zE)
                {
                    // The error message replaces the null success value, so a caller only needs to
                    // check for null.
                    zSaveStatus = aeCore.g[1164] + zE.Message;
                }
                foreach (string zSheetKey in zTempDeletedSheetsFromLocalWorkbook) Ae5jb4z2y.Worksheets.AddCopy(zKeptSheets.Worksheets[zSheetKey]);
            }
            else if (AeKVKV == WorkbookKind.ExcelFile)
            {
                try
                {
                    using (FileStream xFSExcel = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        Ae5jb4z2y.SaveAs(xFSExcel);
                    }
                }
                catch (Exception e) { zSaveStatus = aeCore.g[1164] + e.Message; }
            }

            return zSaveStatus;
        }

        /// <summary>
        /// Releases the handles held for the specified sheet and saves the macros sheet.
        /// </summary>
        /// <param name="googleSheetName"></param>
        /// <returns></returns>
        internal async Task<string> SaveSheet(string googleSheetName, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            if (string.IsNullOrEmpty(googleSheetName)) return null;

            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            // The handles are read before the sheet's entry is removed from AeqWwG on the next
            // line.
            List<int> zHandles = Ae0qjJ(googleSheetName);

            // Remove the sheet that's being saved from the list
            if (AeqWwG.ContainsKey(googleSheetName)) AeqWwG.Remove(googleSheetName);

            // While other sheets still hold handles, only this sheet's handle columns are removed
            // from the macros sheet. Once no sheet holds any, the whole macros sheet is handled in
            // one call instead.
            if (AeqWwG.Count > 0)
            {
                // Handle columns are deleted from the highest index down, because deleting a
                // column shifts every column to its right one place left. Deleting in ascending
                // order would make each later index point one column too far.
                zHandles.Sort(); zHandles.Reverse();
                foreach (int zHandle in zHandles)
                {
                    // Any error text returned for a single column is ignored, and this method
                    // always returns null.
                    await Aeg6g("ᴁ PririTia Macros", zHandle, cts);
                }
            }
            else
            {
                await AexG7j("ᴁ PririTia Macros", cts);
            }

            await Ae6w8z8g(cts);

            return null;
        }

        /// <summary>
        /// Removes the handle column with the specified index from a worksheet and applies the same change to the online workbook.
        /// </summary>
        /// <param name="googleSheetName">Sheet name to save</param>
        /// <param name="uniqueIndex">Index within the sheet/handle combination that exists within AeqWwG.</param>
        /// <returns></returns>
        private async Task<string> Aeg6g(string googleSheetName, int uniqueIndex, CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            try
            {
                IWorksheet zSheet = Ae5jb4z2y.Worksheets[googleSheetName];
                // The handle index is zero-based while worksheet columns are one-based, so handle
                // 0 removes column 1.
                zSheet.DeleteColumn(uniqueIndex + 1);

                if (AeKVKV == WorkbookKind.ExcelFile)
                {
                    if (!AeJJ2xg.Contains(googleSheetName)) AeJJ2xg.Add(googleSheetName);
                }
                else if (AeKVKV == WorkbookKind.GoogleSheets && Ae7gW8z.AeVZ5vq.ContainsKey(googleSheetName))
                {
                    string zWhenTemplate = Ae7gW8z.AeVZ5vq[googleSheetName].Ae6k6y3y6k;
                    return await GoogleSheetsApi.AeJq8z2j(Ae6xV9gg, AevqZK, zWhenTemplate, uniqueIndex, cts);
                }
                return null;
            }
            catch (Exception e)
            {
                return aeCore.g[449] + e.Message;
            }
        }

        /// <summary>
        /// Exports the visible sheets of the workbook as one PDF document.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="includeDocumentPropertiesWithPrint"></param>
        /// <param name="letterSheet"></param>
        /// <returns></returns>
        internal async Task<string> Agj43j(string filePath, bool includeDocumentPropertiesWithPrint, bool letterSheet, CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            string zErrorSaving = null;
            // Pending local edits are first written to the workbook's own file, and the list of
            // changed sheets is cleared. This save runs outside the try block, so a failure here
            // throws to the caller instead of being returned as text.
            if (AeKVKV == WorkbookKind.ExcelFile && AeJJ2xg.Count > 0)
            {
                using FileStream zPop = new FileStream(AevqZK, FileMode.Create, FileAccess.Write);
                Ae5jb4z2y.SaveAs(zPop);
                AeJJ2xg.Clear();
            }

            try
            {
                List<string> zSheetIdsOrdered = new List<string>();
                foreach (string xSheet in Ae1qb5kq())
                {
                    // Internal 'ᴁ' sheets are never printed. Sheets whose download returns no name
                    // are also left out.
                    if (xSheet.StartsWith("ᴁ")) continue;
                    string xDownloadedSheetCheck = await AeJq7x6w(xSheet, false, cts);
                    if (!string.IsNullOrEmpty(xDownloadedSheetCheck)) zSheetIdsOrdered.Add(xDownloadedSheetCheck);
                }

                // With no printable sheets, no PDF file is created and null is returned.
                if (zSheetIdsOrdered.Count > 0)
                {
                    IWorksheet zXSheet = Ae5jb4z2y.Worksheets[zSheetIdsOrdered[0]];

                    // Export the first sheet as a pdf document. We'll append the other sheets to this pdf document, so the other sheets don't need to be exported.
                    XlsIORenderer zRenderer = new XlsIORenderer();
                    XlsIORendererSettings zSettings = new XlsIORendererSettings();
                    // Each sheet is scaled to fit all its columns on one page width, and blank
                    // pages and sheets are skipped.
                    zSettings.LayoutOptions = Syncfusion.XlsIORenderer.LayoutOptions.FitAllColumnsOnOnePage;
                    zSettings.ExportBookmarks = false;
                    zSettings.EmbedFonts = true;
                    zSettings.ExportDocumentProperties = includeDocumentPropertiesWithPrint;
                    zSettings.IsConvertBlankPage = false;
                    zSettings.IsConvertBlankSheet = false;
                    Syncfusion.Pdf.PdfDocument zPDFDocument = zRenderer.ConvertToPDF(zXSheet, zSettings);

                    int zSheetCount = zSheetIdsOrdered.Count;
                    if (zSheetCount > 1)
                    {
                        zSettings.TemplateDocument = zPDFDocument;
                        for (int z = 1; z < zSheetCount; z++)
                        {
                            IWorksheet zXSheet2 = Ae5jb4z2y.Worksheets[zSheetIdsOrdered[z]];
                            zPDFDocument = zRenderer.ConvertToPDF(zXSheet2, zSettings);
                        }
                    }

                    using FileStream zPop = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                    zPDFDocument.Save(zPop);
                }

                return zErrorSaving;
            }
            catch (Exception e)
            {
                zErrorSaving = aeCore.g[1164] + e.Message;
            }
            return zErrorSaving;
        }
    }
}
