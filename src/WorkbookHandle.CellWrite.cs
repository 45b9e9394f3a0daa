/*
 * Writes one text value into a single cell of the workbook in Ae5jb4z2y and reports whether the
 * local cell changed. For WorkbookKind.GoogleSheets, each local write is mirrored by a
 * GoogleSheetsApi call. The method first moves onto the UI context and resolves the sheet through
 * AeJq7x6w. It then picks a storage form from two things: the cell's current content (blank, date,
 * number, formula or other) and whether the value parses as a date, a number or a formula. Along
 * the way it updates the shared per-sheet dictionaries in AeqQZY and the sheet-name list AeJJ2xg.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.XlsIO;

namespace PririTia;

internal partial class WorkbookHandle {
    /// <summary>
    /// Returns true only when a local cell property was assigned. Google Sheets response strings
    /// are not checked except in the cached-formula path, so a failed remote call can still return
    /// true.
    /// </summary>
    public async Task<bool> AeLmf0w(string sheetReference, string cellAddress, string value, CancellationTokenSource cts) {
        // Every later read and write of the workbook happens after this hop onto aeCore.UiContext,
        // so callers on any thread reach the cells only from the UI context.
        if (!aeCore.IsOnUiThread)
            await aeCore.UiContext;

        // A null or empty sheet reference or address returns false before any lookup. A null or
        // empty value is allowed and means clear the cell.
        if (string.IsNullOrEmpty(sheetReference) || string.IsNullOrEmpty(cellAddress))
            return false;

        string response = null;
        bool changed = false;

        try {
            // The reference is resolved to the name used both as the Worksheets key and as the key
            // into AeqQZY.
            string sheetName = await AeJq7x6w(sheetReference, false, cts);

            var address = cellAddress;
            var val = value;
            var sheet = Ae5jb4z2y.Worksheets[sheetName];
            var target = sheet.Range[address];
            
            // Clearing only happens when the cell holds something, so clearing an already blank
            // cell returns false and makes no remote call.
            if (string.IsNullOrEmpty(val)) {
                if (!target.IsBlank) {
                    target.Value = null;
                    changed = true;
                    if (AeKVKV == WorkbookKind.GoogleSheets) {
                        response = await GoogleSheetsApi.Aek8zx(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                    }
                }
            } else {
                // For Google Sheets, an address already recorded in AeqQZY takes this path
                // whatever the local cell holds. If the recorded value equals the new one,
                // response stays null, nothing is written, and the method returns false.
                if (AeKVKV == WorkbookKind.GoogleSheets && AeqQZY[sheetName].ContainsKey(address)) {
                    if (AeqQZY[sheetName][address] != val) {
                        response = await GoogleSheetsApi.Ae7jq9q(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        // The recorded value is replaced only when the remote call gives a
                        // response that is non-null and does not begin with '!'. A failed call
                        // therefore leaves the old entry, and the next call with the same value
                        // retries.
                        if (response != null && !response.StartsWith('!'))
                            AeqQZY[sheetName][address] = val;
                    }
                    if (response != null && !response.StartsWith('!')) {
                         var decoder = new JsonDecoder();
                         // The response is decoded into a two-dimensional array. Its first
                         // element, not the submitted text, becomes the local cell content: null
                         // clears the cell, a double is stored as a number, and anything else is
                         // stored as text.
                         object[,] decoded = decoder.JsonDecode(response, aeCore.g[636]);
                         if (decoded.GetLength(0) > 0 && decoded.GetLength(1) > 0) {
                             changed = true;
                             if (decoded[0, 0] == null)
                                 target.Value = null;
                             else if (decoded[0, 0] is double decodedNumber)
                                 target.Number = decodedNumber;
                             else
                                 target.Text = decoded[0, 0].ToString();
                         }
                    }
                } else if (target.IsBlank) {
                    // In a blank cell, the date parse runs before the number parse, so a value
                    // that parses as both is stored as a date.
                    if (DateTime.TryParse(val, out DateTime parsedDate)) {
                        target.DateTime = parsedDate;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Ae0kZj(Ae6xV9gg, AevqZK, sheetName, address, parsedDate, cts);
                        }
                    } else if (double.TryParse(val, out double parsedNumber)) {
                        target.Number = parsedNumber;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Ae5jyZ(Ae6xV9gg, AevqZK, sheetName, address, parsedNumber, cts);
                        }
                    } else if (val.StartsWith('=')) {
                        // Excel files keep the formula as a real formula. Google Sheets stores the
                        // formula text locally and sends it to the server for evaluation. Other
                        // workbook kinds leave the cell untouched and unchanged.
                        if (AeKVKV == WorkbookKind.ExcelFile) {
                            target.Formula = val;
                            changed = true;
                        } else if (AeKVKV == WorkbookKind.GoogleSheets) {
                            target.Text = val;
                            // The ContainsKey guard is needed because Add throws on an existing
                            // key. Once recorded, later writes to this address take the cached
                            // path above.
                            if (!AeqQZY[sheetName].ContainsKey(address)) AeqQZY[sheetName].Add(address, val);
                            changed = true;
                            response = await GoogleSheetsApi.Ae7jq9q(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        }
                    } else {
                        target.Text = val;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Aek8zx(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        }
                    }
                } else if (target.HasDateTime) {
                    if (DateTime.TryParse(val, out DateTime newDate)) {
                        // Re-entering the same date returns false and skips the remote call. A
                        // numeric value replacing a date is always written and counted as a
                        // change, even when the cell already holds it.
                        if (target.DateTime != newDate) {
                            target.DateTime = newDate;
                            changed = true;
                            if (AeKVKV == WorkbookKind.GoogleSheets) {
                                response = await GoogleSheetsApi.Ae0kZj(Ae6xV9gg, AevqZK, sheetName, address, newDate, cts);
                            }
                        }
                    } else if (double.TryParse(val, out double newDbl)) {
                        target.Number = newDbl;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Ae5jyZ(Ae6xV9gg, AevqZK, sheetName, address, newDbl, cts);
                        }
                    } else if (val.StartsWith('=')) {
                        if (AeKVKV == WorkbookKind.ExcelFile) {
                            target.Formula = val;
                            changed = true;
                        } else if (AeKVKV == WorkbookKind.GoogleSheets) {
                            target.Text = val;
                            if (!AeqQZY[sheetName].ContainsKey(address)) AeqQZY[sheetName].Add(address, val);
                            changed = true;
                            response = await GoogleSheetsApi.Ae7jq9q(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        }
                    } else {
                        target.Text = val;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Aek8zx(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        }
                    }
                } else if (target.HasNumber) {
                    // Number cells try the number parse first, so input that also parses as a date
                    // stays numeric. Only an unequal number counts as a change.
                    if (double.TryParse(val, out double newDbl)) {
                        if (target.Number != newDbl) {
                            target.Number = newDbl;
                            changed = true;
                            if (AeKVKV == WorkbookKind.GoogleSheets) {
                                response = await GoogleSheetsApi.Ae5jyZ(Ae6xV9gg, AevqZK, sheetName, address, newDbl, cts);
                            }
                        }
                    } else if (DateTime.TryParse(val, out DateTime newDt)) {
                        target.DateTime = newDt;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Ae0kZj(Ae6xV9gg, AevqZK, sheetName, address, newDt, cts);
                        }
                    } else if (val.StartsWith('=')) {
                        if (AeKVKV == WorkbookKind.ExcelFile) {
                            target.Formula = val;
                            changed = true;
                        } else if (AeKVKV == WorkbookKind.GoogleSheets) {
                            target.Text = val;
                            if (!AeqQZY[sheetName].ContainsKey(address)) AeqQZY[sheetName].Add(address, val);
                            changed = true;
                            response = await GoogleSheetsApi.Ae7jq9q(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        }
                    } else {
                        target.Text = val;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Aek8zx(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        }
                    }
                } else if (target.HasFormula) {
                    // For formula cells the formula form is tested first. Excel compares against
                    // the stored formula, while Google compares against the cell text, because the
                    // Google branch stored the formula there.
                    if (val.StartsWith('=')) {
                        if (AeKVKV == WorkbookKind.ExcelFile) {
                            if (target.Formula != val) {
                                target.Formula = val;
                                changed = true;
                            }
                        } else if (AeKVKV == WorkbookKind.GoogleSheets) {
                            if (target.Text != val) {
                                target.Text = val;
                                if (!AeqQZY[sheetName].ContainsKey(address)) AeqQZY[sheetName].Add(address, val);
                                changed = true;
                                response = await GoogleSheetsApi.Ae7jq9q(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                            }
                        }
                    } else if (DateTime.TryParse(val, out DateTime newDate)) {
                        target.DateTime = newDate;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Ae0kZj(Ae6xV9gg, AevqZK, sheetName, address, newDate, cts);
                        }
                    } else if (double.TryParse(val, out double newDbl)) {
                        target.Number = newDbl;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Ae5jyZ(Ae6xV9gg, AevqZK, sheetName, address, newDbl, cts);
                        }
                    } else {
                        target.Text = val;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Aek8zx(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        }
                    }
                } else if (target.Text != val) {
                    if (val.StartsWith('=')) {
                        if (AeKVKV == WorkbookKind.ExcelFile) {
                            target.Formula = val;
                            changed = true;
                        } else if (AeKVKV == WorkbookKind.GoogleSheets) {
                            target.Text = val;
                            if (!AeqQZY[sheetName].ContainsKey(address)) AeqQZY[sheetName].Add(address, val);
                            changed = true;
                            response = await GoogleSheetsApi.Ae7jq9q(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        }
                    } else {
                        target.Text = val;
                        changed = true;
                        if (AeKVKV == WorkbookKind.GoogleSheets) {
                            response = await GoogleSheetsApi.Aek8zx(Ae6xV9gg, AevqZK, sheetName, address, val, cts);
                        }
                    }
                }
            }

            // For Excel files, each changed sheet's name is added to AeJJ2xg at most once, however
            // many cells on it are written.
            if (changed) {
                if (AeKVKV == WorkbookKind.ExcelFile) {
                    if (!AeJJ2xg.Contains(sheetName)) AeJJ2xg.Add(sheetName);
                }
            }
        } catch {
        }

        // If any step throws, control lands here with changed as it was at that moment. A cell
        // written just before a failing remote call still reports true.
        return changed;
    }
}
