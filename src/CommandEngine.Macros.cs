using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Dynamic;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Syncfusion.XlsIO;
using Syncfusion.Office;
using Syncfusion.XlsIORenderer;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.SplitButtons;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Inputs;
using CommunityToolkit.Maui.Storage;
using PririTia;
namespace PririTia
{
    public partial class CommandEngine
    {
        public async Task<List<string>> AejxBkD(string macroName, List<string> arguments, CancellationTokenSource? cts = null)
        {
            // A cancelled token hands the arguments back unchanged, while a null or empty name
            // gives an empty list.
            if (cts?.IsCancellationRequested == true) return arguments;
            if (string.IsNullOrEmpty(macroName)) return new List<string>();
            try
            {
                // This branch returns five lines: a FUNCTION header naming the sheet, the
                // worksheet and topleftcell settings, and two fixed entries.
                if (macroName == aeCore.g[278])
                {
                    var lines = new List<string>();
                    var address = AeJkqJ.AejJXW;
                    if (address == null) return new List<string> { aeCore.g[279] };
                    // The address splits at its first '!', so "Sheet1!$B$12" gives sheetName
                    // "Sheet1" and cellPart "$B$12". Without a '!', Substring(0, -1) throws and
                    // the outer catch returns an empty list.
                    var cellPart = address.Substring(address.IndexOf($"{'!'}") + 1);
                    var sheetName = address.Substring(0, address.IndexOf($"{'!'}"));
                    string column = aeCore.g[280], row = aeCore.g[280];
                    foreach (char character in cellPart)
                    {
                        // Letters are added to column only while row is still empty. Digits are
                        // added only once column holds one to three characters, and '$' is
                        // skipped. For "$B$12" this adds B to column and 1 and 2 to row.
                        if (character != '$' && char.IsLetter(character) && row.Length == 0) column += character.ToString();
                        else if (char.IsDigit(character) && column.Length > 0 && column.Length < 4) row += character.ToString();
                    }
                    string topLeftCell = column + row;
                    lines.Add("FUNCTION " + aeCore.g[281] + sheetName);
                    lines.Add("set worksheet=" + sheetName);
                    lines.Add("set topleftcell=" + topLeftCell);
                    lines.Add(aeCore.g[264]);
                    lines.Add(aeCore.g[265]);
                    return lines;
                }
                else if (Ae7q6x8jK.Contains(macroName.Split('.', StringSplitOptions.None)[0]))
                {
                    return await Ae2x6gb(macroName, arguments, cts);
                }
                else
                {
                    // Aex3j5b is awaited only after switching to the UI context when the caller is
                    // on another thread.
                    if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                    return await Aex3j5b(macroName, arguments, cts);
                }
            }
            catch { }
            // Reached after any exception in the branches above, so failures give an empty list
            // rather than throwing.
            return new List<string>();
        }

        /// <summary>
        /// Returns -1 when Ae3xvwg is null; otherwise the value of Ae5kkw is read on the UI
        /// context.
        /// </summary>
        public async Task<int> AeefB8D()
        {
            if (aeCore.Ae3xvwg == null) return -1;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            return aeCore.Ae3xvwg.Ae5kkw();
        }

        /// <summary>
        /// Returns the chosen file's full path, or null when the token is already cancelled or the
        /// picker returns no file.
        /// </summary>
        public async Task<string> AeKYe0R(List<string> extensions, CancellationTokenSource? cts = null)
        {
            if (cts?.IsCancellationRequested == true) return null;
#pragma warning disable CA1416
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            var windowsTypes = new List<string>();
            var macTypes = new List<string>();
            // WinUI gets each extension with a leading dot and MacCatalyst gets it bare, so "xlsx"
            // becomes ".xlsx" and "xlsx".
            foreach (string extension in extensions)
            {
                windowsTypes.Add("." + extension);
                macTypes.Add(extension);
            }
            FilePickerFileType fileType = new(new Dictionary<DevicePlatform, IEnumerable<string>>
            { { DevicePlatform.WinUI, windowsTypes.ToArray() },
             { DevicePlatform.MacCatalyst, macTypes.ToArray() } });
            var options = new PickOptions
            {
                PickerTitle = aeCore.g[1307],
                FileTypes = fileType
            };
            FileResult pickedFile;
            pickedFile = await FilePicker.Default.PickAsync(options);
            if (pickedFile != null) return pickedFile.FullPath;
            return null;
#pragma warning restore CA1416
        }

        /// <summary>
        /// Returns null when the lines ran, or a message string that stopped them. Ae8bb5y keeps
        /// the next line to run between calls, and lines from it to lastLine inclusive are
        /// executed. The method returns null early when Ae0jBQ1z is null or empty, or when
        /// AekvXk.Aejy1qX rejects aeCore.Aej6w4xq.
        /// </summary>
        public async Task<string> AejvV3h(int lastRequested, CancellationTokenSource? cts = null)
        {
            if (cts?.IsCancellationRequested == true) return null;
            if (!(Ae0jBQ1z != null && Ae0jBQ1z.Count != 0) || !AekvXk.Aejy1qX(aeCore.Aej6w4xq)) return null;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            try
            {
                if (!Aexw6g1y || Ae8bb5y == -1)
                {
                    Ae8bb5y = 0;
                    Ae6jbjG.Clear();
                    AejBxX();
                }
                int lastLine = Ae0jBQ1z.Count;
                // lastRequested is honoured only when it lies between line 0 and the
                // last line.
                if (lastRequested >= 0 && lastRequested < lastLine) lastLine = lastRequested;
                // With 10 lines, a request of 4 gives lastLine 4. A request of -1 or 12 leaves
                // lastLine at 10, which this line replaces with the resume index.
                if (!(lastLine < Ae0jBQ1z.Count)) lastLine = Ae8bb5y;
                if (lastLine < Ae8bb5y) { Ae8bb5y = 0; Ae6jbjG.Clear(); AejBxX(); }
                // Running past the last line sets Ae8bb5y to -1, so the next call restarts, and
                // returns a fixed message.
                if (lastLine > Ae0jBQ1z.Count - 1) { Ae8bb5y = -1; return aeCore.g[429]; }
                string lastCommand = null;
                if (Ae8bb5y < 1 && Ae0jBQ1z.Count > 0 && Ae0jBQ1z[0] != null && Ae0jBQ1z[0].Count > 0 && Ae0jBQ1z[0][0] != null && Ae0jBQ1z[0][0].Contains(aeCore.g[275]))
                {
                    try
                    {
                        string sheetName = null, macroFile = null, topLeftCell = null, bottomRightCell = null;
                        string sourceArray = Ae1jZXg;
                        int columnCount = 1;
                        bool runFlag = false;
                        // Each item is matched by prefix, ignoring case, and its value is the text
                        // after the first '=', with cell references upper-cased. A column count
                        // that fails to parse leaves 0 and is then raised to 1.
                        foreach (string line in Ae0jBQ1z[0])
                        {
                            if (string.IsNullOrEmpty(line)) continue;
                            if (line.StartsWith(aeCore.g[407], StringComparison.OrdinalIgnoreCase)) sourceArray = line.Substring(line.IndexOf('=') + 1).Trim();
                            else if (line.StartsWith("set worksheet=", StringComparison.OrdinalIgnoreCase)) sheetName = line.Substring(line.IndexOf('=') + 1).Trim();
                            else if (line.StartsWith("set topleftcell=", StringComparison.OrdinalIgnoreCase)) topLeftCell = line.Substring(line.IndexOf('=') + 1).Trim().ToUpper();
                            else if (line.StartsWith(aeCore.g[408], StringComparison.OrdinalIgnoreCase)) bottomRightCell = line.Substring(line.IndexOf('=') + 1).Trim().ToUpper();
                            else if (line.StartsWith(aeCore.g[409], StringComparison.OrdinalIgnoreCase)) { string countText = line.Substring(line.IndexOf('=') + 1).Trim(); int.TryParse(countText, out columnCount); if (columnCount < 1) columnCount = 1; }
                            else if (line.StartsWith(aeCore.g[410], StringComparison.OrdinalIgnoreCase)) macroFile = line.Substring(line.IndexOf('=') + 1).Trim();
                            else if (line.StartsWith(aeCore.g[430], StringComparison.OrdinalIgnoreCase)) runFlag = true;
                        }
                        if (Ae8bb5y < Ae0jBQ1z.Count) Ae8bb5y = Ae8bb5y + 1;
                        // A named macro file is loaded through AeQYKW, with runFlag set when a
                        // line starts with aeCore.g[430].
                        if (!string.IsNullOrEmpty(macroFile)) await AeJkqJ.AeQYKW(macroFile, runFlag, cts);
                        string result = null;
                        aeTable sourceTable = new aeTable(this);
                        // Read input table
                        try
                        {
                            WorkbookHandle source = AeJkqJ;
                            // A source array other than Ae1jZXg opens a separate WorkbookHandle
                            // over AeJkqJ's values. Any non-null string from AeKZX4g or Ae5qWq4w
                            // is returned and stops the run.
                            if (sourceArray != Ae1jZXg)
                            {
                                source = new WorkbookHandle(this, AeJkqJ.AeKVKV, AeJkqJ.Ae6xV9gg, sourceArray);
                                aeCore.AekvXk.AejkKZ(aeCore.g[413]);
                                result = await source.AeKZX4g(false, cts);
                                if (result != null) return result;
                                result = await source.Ae5qWq4w(cts);
                                if (result != null) return result;
                            }
                            if (source == null) return aeCore.g[414] + sourceArray;
                            // The range from topLeftCell to bottomRightCell is read from the
                            // sheet, and a null table returns aeCore.g[415].
                            sourceTable = await source.Ae8qqG6v(sheetName, topLeftCell, bottomRightCell, false, false, cts);
                            if (sourceTable == null) return aeCore.g[415];
                            if (source.AeqYXq) { source.AeYbg(); }
                        }
                        catch { };

                        // offset stays 0, so each row keeps its first columnCount cells, capped at
                        // the table width: width 3 with columnCount 5 keeps 3 values.
                        int tableWidth = sourceTable.Ae2xw3gb, offset = 0;
                        Aeqby0k();
                        int rowCount = sourceTable.Aejk8zw.Count;
                        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                        {
                            string[] rowCells = sourceTable.AejvQq(rowIndex);
                            var rowValues = new List<string>();
                            for (int columnIndex = 0; columnIndex < columnCount && (offset + columnIndex) < tableWidth; columnIndex++)
                            {
                                rowValues.Add(rowCells[offset + columnIndex]);
                            }
                            // Each row is stored in Ae6jbjG under "ᴁ" plus Aexyjg(rowIndex),
                            // replacing any entry with the same key.
                            var rowKey = "ᴁ" + sourceTable.Aexyjg(rowIndex);
                            if (Ae6jbjG.ContainsKey(rowKey)) Ae6jbjG.Remove(rowKey);
                            Ae6jbjG.Add(rowKey, rowValues);
                        }
                        // The "ᴁ Current Table" entry is later checked to decide whether Ae8qG0z2y
                        // refreshes it.
                        Ae7xW7w0w["ᴁ Current Table"] = sourceTable.AeJYzY(offset, columnCount);
                        var macroLines = new List<List<string>>();
                        // Lines are collected before any runs, and lastCommand ends as the final
                        // item of the last non-empty line.
                        for (var lineIndex = Ae8bb5y; lineIndex <= lastLine; lineIndex++)
                        {
                            var lineItems = aeCore.Clone(Ae0jBQ1z[lineIndex]);
                            macroLines.Add(lineItems);
                            if (lineItems.Count > 0)
                            {
                                lastCommand = lineItems[lineItems.Count - 1];
                            }
                        }
                        Aek();
                        foreach (List<string> macroLine in macroLines)
                        {
                            // The first non-empty result stops the loop and is returned. A
                            // cancelled token with an empty result is replaced by aeCore.g[47], so
                            // cancellation still returns a message.
                            result = await AeqZJ0w(macroLine, true, cts);
                            if (cts?.IsCancellationRequested == true && string.IsNullOrEmpty(result)) result = aeCore.g[47];
                            if (!string.IsNullOrEmpty(result)) { return result; } // exit

                            Aek();
                        }
                        Aek();
                    }
                    catch (Exception ex)
                    {
                        // On failure Aeqby0k and Aek run, details are logged, and a message
                        // containing aeCore.g[422] is swapped for aeCore.g[423].
                        Aeqby0k();
                        Aek();
                        aeCore.Aeqk8y3q(aeCore.g[431], ex.ToString());
                        string error = aeCore.g[432] + ex.Message;
                        if (error.Contains(aeCore.g[422])) error = aeCore.g[423];
                        return error;
                    }
                }
                else
                {
                    try
                    {
                        var macroLines = new List<List<string>>();
                        for (var lineIndex = Ae8bb5y; lineIndex <= lastLine; lineIndex++)
                        {
                            // This branch skips indexes past the end and null lines, which the
                            // header branch does not check.
                            if (lineIndex < Ae0jBQ1z.Count && Ae0jBQ1z[lineIndex] != null)
                            {
                                var lineItems = aeCore.Clone(Ae0jBQ1z[lineIndex]);
                                macroLines.Add(lineItems);
                                if (lineItems.Count > 0)
                                {
                                    lastCommand = lineItems[lineItems.Count - 1];
                                }
                            }
                        }
                        Aek();
                        foreach (List<string> macroLine in macroLines)
                        {
                            string result = await AeqZJ0w(macroLine, true, cts);
                            if (cts?.IsCancellationRequested == true && string.IsNullOrEmpty(result)) result = aeCore.g[47];
                            if (!string.IsNullOrEmpty(result)) { return result; }; // exit

                            Aek();
                        }
                    }
                    catch (Exception ex)
                    {
                        Aeqby0k();
                        Aek();
                        aeCore.Aeqk8y3q(aeCore.g[433], ex.ToString());
                        string error = aeCore.g[432] + ex.Message;
                        if (error.Contains(aeCore.g[422])) error = aeCore.g[423];
                        return error;
                    }
                }
                // Runs only after every collected line returned an empty result.
                Ae5qJW();
                Aek();
                // A last command starting with one of aeCore.g[434], g[435] or g[436] calls
                // Aej9xV9y instead of refreshing the current table.
                if (!string.IsNullOrEmpty(lastCommand) && (lastCommand.StartsWith(aeCore.g[434], StringComparison.OrdinalIgnoreCase) || lastCommand.StartsWith(aeCore.g[435], StringComparison.OrdinalIgnoreCase) || lastCommand.StartsWith(aeCore.g[436], StringComparison.OrdinalIgnoreCase)))
                {
                    Aej9xV9y();
                }
                else // refresh ᴁ Current Table variable if possible 
                {
                    try { if (Ae7xW7w0w.ContainsKey("ᴁ Current Table")) { Ae8qG0z2y(); } }
                    catch (Exception ex)
                    {
                        string error;
                        Aeqby0k();
                        if (ex.Message.Contains(aeCore.g[422])) error = aeCore.g[437];
                        else error = aeCore.g[438] + ex.Message;
                        aeCore.Aeqk8y3q(aeCore.g[439], ex.ToString());
                        return error;
                    }
                }
                // Null signals that all requested lines ran without a stopping message.
                return null;
            }
            catch (Exception ex)
            {
                string error;
                // Errors outside the inner handlers are mapped by message text to aeCore.g[423],
                // g[441] or a prefixed message, then logged.
                Aeqby0k();
                if (ex.Message.Contains(aeCore.g[422])) error = aeCore.g[423];
                else if (ex.Message.Contains(aeCore.g[440])) error = aeCore.g[441];
                else error = aeCore.g[442] + ex.Message;
                aeCore.Aeqk8y3q(aeCore.g[443], ex.ToString());
                return error;
            }
        }
    }
}
