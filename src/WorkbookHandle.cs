/*
 * Keeps the workbook's macros in memory, read from the hidden "ᴁ PririTia Macros" sheet, and
 * serves them to the rest of the class. AeqWwG maps each macro name to its blocks of lines, and
 * AeYKW maps each sheet row index to the name found there. Ae6w8z8g fills both maps and then calls
 * Ae4wzw to derive the address list in Ae1q1vK7y. AeGJ5q, AeGJz and Aeqvy reload through Ae6w8z8g
 * after writing. AeBJy writes a consolidated table back when a reload reports marked or duplicate
 * rows. Stored queries in Ae1qyJ8z are listed and looked up with the same address-aware ordering
 * used for macro names.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Syncfusion.Pdf;
using System.Linq;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using System.Threading.Tasks;
using Syncfusion.XlsIORenderer;

namespace PririTia
{
    partial class WorkbookHandle
    {
        private CommandEngine Ae4x0g6zJ = null;
        internal Syncfusion.XlsIO.IWorkbook Ae5jb4z2y = null;
        private Syncfusion.XlsIO.ExcelEngine AeXzjk = null;
        /// <summary>
        /// Unlike the workbook and engine fields, which start null, this is created together with
        /// the handle.
        /// </summary>
        private SpreadsheetTabs Ae7gW8z = new SpreadsheetTabs();
        /// <summary>
        /// True when at least one macro is loaded in AeqWwG; it reflects the last reload, not the
        /// sheet itself.
        /// </summary>
        internal bool Ae8qBvx()
        {
            if (AeqWwG.Count > 0) return true;
            return false;
        }
        internal List<List<string>> Ae0q0zvj(string macroName)
        {
            // A known name gives the result of Clone on the stored blocks; an unknown name gives a
            // new empty list rather than null.
            if (AeqWwG.ContainsKey(macroName)) return AeqWwG[macroName].Clone();
            return new List<List<string>>();
        }
        /// <summary>
        /// Returns macro names in display order. Names containing '!' sort by a key built from
        /// their sheet and cell parts, and other names sort by themselves. Names starting with
        /// aeCore.g[115] go last in plain sorted order.
        /// </summary>
        internal List<string> AeQ7zV0x()
        {
            List<string> _ret = new List<string>();
            try
            {
                List<string> hiddenNames = new List<string>();
                SortedList<string, string> sortedNames = new SortedList<string, string>();
                foreach (string macroName in AeqWwG.Keys)
                {
                    string sortKey = macroName;
                    // An empty name matches no branch, so it ends up in neither list and is left
                    // out of the result.
                    if (string.IsNullOrEmpty(macroName))
                    {

                    }
                    else if (sortKey.StartsWith(aeCore.g[115]))
                    {
                        hiddenNames.Add(macroName);
                    }
                    else if (sortKey.Contains(char.ToString('!')))
                    {
                        // The name is split at the first '!' into a sheet part and a cell part,
                        // and both are upper-cased for the key.
                        string sheetPart = macroName.Substring(0, macroName.IndexOf(char.ToString('!'))).ToUpper();
                        string cellPart = macroName.Substring(macroName.IndexOf(char.ToString('!')) + 1).ToUpper();
                        string columnPart = aeCore.g[1051];
                        string rowPart = aeCore.g[1052];
                        // Letters other than '$' are appended to the column part only while the
                        // row part has length 7. Digits are appended to the row part only while
                        // the column part has 4 to 6 characters. Once a digit has been taken, any
                        // later letters are ignored.
                        foreach (char ch in cellPart)
                        {
                            if (ch != '$' && char.IsLetter(ch) && rowPart.Length == 7)
                                columnPart += ch;
                            else if (char.IsDigit(ch) && columnPart.Length > 3 && columnPart.Length < 7)
                                rowPart += ch;
                        }
                        // The key is rebuilt only inside these bounds: sheet part under 33
                        // characters, column part 4 to 6, row part 8 to 14. Otherwise the raw name
                        // stays as the key.
                        if (sheetPart.Length < 33 && columnPart.Length > 3 && columnPart.Length < 7 && rowPart.Length > 7 && rowPart.Length < 15)
                        {
                            // Keeping the last 3 and last 7 characters gives column and row parts
                            // of fixed width before they are joined after the sheet part.
                            columnPart = columnPart.Substring(columnPart.Length - 3);
                            rowPart = rowPart.Substring(rowPart.Length - 7);
                            sortKey = sheetPart + columnPart + rowPart;
                        }
                        // Two names can produce the same key, for example when they differ only in
                        // case or in '$' signs. Appending dots keeps each key distinct, so neither
                        // name is dropped.
                        while (sortedNames.ContainsKey(sortKey))
                        {
                            sortKey += ".";
                        }
                        sortedNames.Add(sortKey, macroName);
                    }
                    else
                    {
                        sortedNames.Add(sortKey, macroName);
                    }
                }
                foreach (string key in sortedNames.Keys)
                {
                    _ret.Add(sortedNames[key]);
                }
                // Hidden names are sorted on their own and appended after all the others.
                hiddenNames.Sort();
                _ret.AddRange(hiddenNames);
            }
            catch (Exception ex)
            {
                // The full exception text is logged, and whatever _ret holds at that point is
                // returned.
                aeCore.Aeqk8y3q(aeCore.g[1053], ex.ToString());
            }
            return _ret;
        }
        /// <summary>
        /// True when any loaded row holds exactly this name. Marked rows carry the "ᴂ" prefix and
        /// so never match the plain name.
        /// </summary>
        internal bool Aeq1x3x2k(string macroName)
        {
            foreach (int key in AeYKW.Keys)
            {
                if (AeYKW[key] == macroName) return true;
            }
            return false;
        }
        /// <summary>
        /// Reloads every macro from the hidden "ᴁ PririTia Macros" sheet into AeYKW (row to name)
        /// and AeqWwG (name to blocks), then rebuilds the address list. It returns true when the
        /// sheet needs rewriting: a row is marked with "ᴂ", or a name appears in more than one row.
        /// It returns false when cancelled or when the sheet cannot be read.
        /// </summary>
        internal async Task<bool> Ae6w8z8g(CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return false;
            bool _ret = false;
            // Both maps are cleared before reading, so a failed read or a null result leaves them
            // empty rather than stale.
            AeqWwG.Clear();
            AeYKW.Clear();
            ResultTable sheetData = await AeQZBv("ᴁ PririTia Macros", cts);
            if (sheetData == null)
            {
                return false;
            }
            int index = 0;
            // Row indices run from 0 up to the count of names. An index missing from either the
            // lines or the names dictionary is skipped.
            while (index < sheetData.Aejk8zw.Count)
            {
                if (!sheetData.Ae2xv3gY.ContainsKey(index) || !sheetData.Aejk8zw.ContainsKey(index))
                {
                    index++;
                    continue;
                }
                string value = sheetData.Aejk8zw[index];
                // Every readable row is recorded here, including marked rows and rows with a null
                // name, so AeYKW follows the sheet's row layout.
                AeYKW.Add(index, value);
                if (value != null && value.StartsWith("ᴂ"))
                {
                    // A marked row is not loaded as a macro; it only flags that the sheet needs
                    // rewriting.
                    _ret = true;
                }
                else if (value != null)
                {
                    // Only later rows are scanned, so a name held in rows 2 and 5 is flagged while
                    // row 2 is read.
                    for (int next = index + 1; next < sheetData.Aejk8zw.Count; next++)
                    {
                        if (sheetData.Aejk8zw.ContainsKey(next) && value == sheetData.Aejk8zw[next])
                        {
                            _ret = true;
                            break;
                        }
                    }
                    List<List<string>> blocks = new List<List<string>>();
                    List<string> block = new List<string>();
                    List<string> lines = sheetData.Ae2xv3gY[index];
                    foreach (string text in lines)
                    {
                        if (!string.IsNullOrEmpty(text))
                        {
                            // A line starting with aeCore.g[1054] closes the current block and is
                            // kept as its last line. Ae4wzw relies on that line to emit one
                            // address per block. Empty lines are dropped.
                            if (text.StartsWith(aeCore.g[1054], StringComparison.OrdinalIgnoreCase))
                            {
                                block.Add(text);
                                blocks.Add(block);
                                block = new List<string>();
                            }
                            else if (text.StartsWith("FUNCTION ", StringComparison.OrdinalIgnoreCase))
                            {
                                block.Add(text);
                            }
                            else
                            {
                                block.Add(text);
                            }
                        }
                    }
                    // Lines after the last terminator form a final block of their own.
                    if (block != null && block.Count > 0) blocks.Add(block);
                    // When a name occurs in several rows, each later row replaces the earlier one,
                    // so the last occurrence wins.
                    if (AeqWwG.ContainsKey(value))
                    {
                        AeqWwG.Remove(value);
                    }
                    AeqWwG.Add(value, blocks);
                }
                index++;
            }
            // Addresses are derived only after every row has been loaded.
            Ae4wzw();
            return _ret;
        }
        /// <summary>
        /// Rebuilds Ae1q1vK7y as a list of distinct addresses. It adds one address per block that
        /// sets a worksheet, plus any address assigned on a line starting with aeCore.g[105] whose
        /// cell part passes aeCore.AeXkXq.
        /// </summary>
        internal void Ae4wzw()
        {
            Ae1q1vK7y.Clear();
            foreach (string text in AeqWwG.Keys)
            {
                List<List<string>> list = AeqWwG[text];
                foreach (List<string> list2 in list)
                {
                    string sheetName = null;
                    string topLeftCell = null;
                    string rangeStart = null;
                    foreach (string text2 in list2)
                    {
                        if (!string.IsNullOrEmpty(text2))
                        {
                            if (text2.StartsWith(aeCore.g[1054], StringComparison.OrdinalIgnoreCase))
                            {
                                // At a block terminator, an address is emitted only if a worksheet
                                // was set. The range start is preferred over topleftcell; with
                                // neither, aeCore.g[223] is appended to the sheet name. Example:
                                // set worksheet=Data then set topleftcell=b2 gives Data!B2 when
                                // neither removal string occurs in them.
                                if (!string.IsNullOrEmpty(sheetName))
                                {
                                    string address = sheetName.Replace(aeCore.g[100], string.Empty);
                                    if (!string.IsNullOrEmpty(rangeStart))
                                    {
                                        address = address + '!' + rangeStart.Replace(aeCore.g[101], string.Empty);
                                    }
                                    else if (!string.IsNullOrEmpty(topLeftCell))
                                    {
                                        address = address + '!' + topLeftCell.Replace(aeCore.g[101], string.Empty);
                                    }
                                    else
                                    {
                                        address = address + aeCore.g[223];
                                    }
                                    if (!Ae1q1vK7y.Contains(address)) Ae1q1vK7y.Add(address);
                                }
                                // The state resets after each terminator, so settings never carry
                                // over into the next block.
                                sheetName = null;
                                topLeftCell = null;
                                rangeStart = null;
                            }
                            else
                            {
                                // FUNCTION lines are skipped here; only the set lines and the
                                // aeCore.g[105] lines feed the addresses.
                                if (text2.StartsWith("FUNCTION ", StringComparison.OrdinalIgnoreCase)) continue;
                                if (text2.StartsWith("set worksheet="))
                                {
                                    sheetName = text2.Substring("set worksheet=".Length);
                                }
                                else if (text2.StartsWith("set topleftcell="))
                                {
                                    // Cell text is upper-cased, while the sheet name keeps its
                                    // case.
                                    topLeftCell = text2.Substring("set topleftcell=".Length).ToUpper();
                                }
                                else if (text2.StartsWith(aeCore.g[408]))
                                {
                                    rangeStart = text2.Substring(aeCore.g[408].Length).ToUpper();
                                    // Only the start of a range is kept, so A1:C5 becomes A1.
                                    if (rangeStart.Contains(char.ToString(':'))) rangeStart = rangeStart.Substring(0, rangeStart.IndexOf(char.ToString(':')));
                                }
                                else if (text2.StartsWith(aeCore.g[105]) && text2.Contains(char.ToString('=')))
                                {
                                    // The value after the first '=' counts only if it contains '!'
                                    // and its part after the '!' passes aeCore.AeXkXq.
                                    string value = text2.Substring(text2.IndexOf('=') + 1).Replace(aeCore.g[100], string.Empty).Replace(aeCore.g[101], string.Empty);
                                    if (value.Contains(char.ToString('!')) && aeCore.AeXkXq(value.Substring(value.IndexOf(char.ToString('!')) + 1)))
                                    {
                                        if (!Ae1q1vK7y.Contains(value)) Ae1q1vK7y.Add(value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reloads the macros and builds a table with one column per non-empty macro name. The name
        /// is the column's header, so the sheet holds it in row 1, and the column height fits the
        /// longest macro. The table is written back to
        /// the sheet only when the reload reported marked or duplicate rows, which consolidates
        /// them.
        /// </summary>
        internal async Task AeBJy(CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return;
            bool hasChanges = await Ae6w8z8g(cts);
            if (AeqWwG.Count > 0)
            {
                aeTable table = new aeTable();
                // maxCount is the total line count, across all blocks, of the longest macro. Every
                // column array gets that height plus one.
                int maxCount = 0;
                foreach (string macroName in AeqWwG.Keys)
                {
                    int count = 0;
                    List<List<string>> blocks = AeqWwG[macroName].Clone();
                    foreach (List<string> list in blocks)
                    {
                        count += list.Count;
                    }
                    if (count > maxCount)
                    {
                        maxCount = count;
                    }
                }
                foreach (string macroName in AeqWwG.Keys)
                {
                    if (!string.IsNullOrEmpty(macroName))
                    {
                        string[] column = new string[maxCount + 1];
                        column[0] = macroName;
                        // column[0] starts as the name, but lines are then written from index 0,
                        // so a macro's first line takes that slot. The name still reaches
                        // addColumn as the header, and unused slots stay null.
                        int i = 0;
                        List<List<string>> blocks = AeqWwG[macroName].Clone();
                        foreach (List<string> list in blocks)
                        {
                            foreach (string text in list)
                            {
                                // An empty line stops copying only the current block; the next
                                // block carries on at the same i.
                                if (string.IsNullOrEmpty(text) || i > maxCount + 1)
                                {
                                    break;
                                }
                                column[i] = text;
                                i++;
                            }
                        }
                        table.addColumn(column, macroName);
                    }
                }
                // Nothing is written when the reload found no marked or duplicate rows, or when no
                // macros were loaded at all.
                if (hasChanges)
                {
                    await Ae7qV5qk(false, "ᴁ PririTia Macros", aeCore.g[268], false, false, false, true, table, false, false, false, null, false, cts);
                }
            }
        }
        /// <summary>
        /// Marks a duplicated macro. When the name sits in more than one row, the highest row index
        /// is handed to Ae4b6jW with the name prefixed by "ᴂ". Example: rows 3 and 8 hold Report,
        /// so row 8 receives ᴂReport. The macros are then reloaded, and the method always returns
        /// null.
        /// </summary>
        internal async Task<string> AeGJ5q(string macroName, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            List<int> rows = new List<int>();
            foreach (int key in AeYKW.Keys)
            {
                if (AeYKW[key] == macroName)
                {
                    rows.Add(key);
                }
            }
            rows.Sort();
            // A single occurrence is left alone; after sorting, the last element is the highest
            // row.
            if (rows.Count > 1)
            {
                await Ae4b6jW("ᴁ PririTia Macros", rows[rows.Count - 1], "ᴂ" + macroName, cts);
            }
            // After a marking, this reload reports that the sheet needs rewriting, and the maps
            // now show the marked row.
            await Ae6w8z8g(cts);
            return null;
        }
        /// <summary>
        /// Reverses the marking: the lowest row holding "ᴂ" plus the name is handed to Ae4b6jW with
        /// the plain name, then the macros are reloaded. Example: with marked rows 4 and 9, row 4
        /// is restored and row 9 stays marked. Always returns null.
        /// </summary>
        internal async Task<string> AeGJz(string macroName, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            List<int> rows = new List<int>();
            foreach (int key in AeYKW.Keys)
            {
                if (AeYKW[key] == "ᴂ" + macroName)
                {
                    rows.Add(key);
                }
            }
            rows.Sort();
            if (rows.Count > 0)
            {
                await Ae4b6jW("ᴁ PririTia Macros", rows[0], macroName, cts);
            }
            await Ae6w8z8g(cts);
            Ae0q0zvj(macroName);
            return null;
        }
        /// <summary>
        /// Moves macro references to new locations. addressMap keys are old addresses of the form
        /// sheet!CELL, and each value must contain '!' because the code splits on it. Each block is
        /// read once to build its address and then rewritten line by line. Macros with any change
        /// are saved through AeqQq8y.
        /// </summary>
        internal async Task Aeqvy(Dictionary<string, string> addressMap, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return;
            await Ae6w8z8g(cts);
            if (AeqWwG.Count == 0) return;
            // Names come in display order from AeQ7zV0x, which omits an empty name, so such a
            // macro is never remapped.
            List<string> macroNames = AeQ7zV0x();
            foreach (string macroName in macroNames)
            {
                List<List<string>> blocks = AeqWwG[macroName].Clone();
                List<List<string>> newBlocks = new List<List<string>>();
                bool changed = false;
                foreach (List<string> list in blocks)
                {
                    List<string> newBlock = new List<string>();
                    string sheetName = null;
                    string topLeftCell = null;
                    string range = null;
                    foreach (string text in list)
                    {
                        if (!string.IsNullOrEmpty(text))
                        {
                            if (text.StartsWith("set worksheet="))
                            {
                                sheetName = text.Substring("set worksheet=".Length).Replace(aeCore.g[100], string.Empty);
                                // The sheet name is matched case-insensitively against Ae6jwQk and
                                // takes that sheet's spelling, so the built address uses the
                                // workbook's casing.
                                foreach (string sheet in this.Ae6jwQk)
                                {
                                    if (sheet.ToUpper().Equals(sheetName?.ToUpper()))
                                    {
                                        sheetName = sheet;
                                        break;
                                    }
                                }
                            }
                            else if (text.StartsWith("set topleftcell="))
                            {
                                topLeftCell = text.Substring("set topleftcell=".Length).Replace(aeCore.g[101], string.Empty);
                            }
                            else if (text.StartsWith(aeCore.g[408]))
                            {
                                // If a block has several range lines, the last one read is the one
                                // kept and used below.
                                range = text.Substring(aeCore.g[408].Length);
                            }
                        }
                    }
                    string address = null;
                    // Here topleftcell takes precedence over the range start, the reverse of
                    // Ae4wzw. A block without a worksheet gets a null address and is copied
                    // unchanged.
                    if (!string.IsNullOrEmpty(sheetName))
                    {
                        address = sheetName + '!';
                        if (!string.IsNullOrEmpty(topLeftCell))
                        {
                            address += topLeftCell.ToUpper();
                        }
                        else if (!string.IsNullOrEmpty(range))
                        {
                            if (range.Contains(char.ToString(':')))
                            {
                                address += range.Substring(0, range.IndexOf(char.ToString(':'))).Replace(aeCore.g[101], string.Empty).ToUpper();
                            }
                            else
                            {
                                address += range.Replace(aeCore.g[101], string.Empty).ToUpper();
                            }
                        }
                        else
                        {
                            // With no cell at all, aeCore.g[268] completes the address.
                            address += aeCore.g[268];
                        }
                    }
                    foreach (string text in list)
                    {
                        if (string.IsNullOrEmpty(text))
                        {
                            continue;
                        }
                        if (text.StartsWith("set worksheet="))
                        {
                            if (address != null && addressMap.ContainsKey(address))
                            {
                                string target = addressMap[address];
                                // The set worksheet line takes only the sheet part of the target
                                // address.
                                target = target.Substring(0, target.IndexOf(char.ToString('!')));
                                newBlock.Add("set worksheet=" + target);
                                changed = true;
                            }
                            else
                            {
                                newBlock.Add(text);
                            }
                            continue;
                        }
                        if (text.StartsWith("FUNCTION "))
                        {
                            if (address != null && addressMap.ContainsKey(address))
                            {
                                string target = addressMap[address];
                                target = target.Substring(0, target.IndexOf(char.ToString('!')));
                                // Every occurrence of the old sheet name in the FUNCTION line is
                                // replaced, not just the first reference.
                                string originalSheet = address.Substring(0, address.IndexOf(char.ToString('!')));
                                if (!string.IsNullOrEmpty(originalSheet))
                                {
                                    newBlock.Add(text.Replace(originalSheet, target));
                                    changed = true;
                                }
                            }
                            else
                            {
                                newBlock.Add(text);
                            }
                            continue;
                        }
                        if (text.StartsWith("set topleftcell="))
                        {
                            if (address != null && addressMap.ContainsKey(address))
                            {
                                string target = addressMap[address];
                                target = target.Substring(target.IndexOf(char.ToString('!')) + 1);
                                newBlock.Add("set topleftcell=" + target);
                                changed = true;
                            }
                            else
                            {
                                newBlock.Add(text);
                            }
                            continue;
                        }
                        if (text.StartsWith(aeCore.g[408]))
                        {
                            if (address != null && addressMap.ContainsKey(address))
                            {
                                // A two-ended range keeps its size: the end moves by the same
                                // column and row differences that take the start to the target.
                                if (range.Contains(char.ToString(':')))
                                {
                                    string rangeStart = range.Substring(0, range.IndexOf(char.ToString(':'))).Replace(aeCore.g[101], string.Empty);
                                    string rangeEnd = range.Substring(range.IndexOf(char.ToString(':')) + 1).Replace(aeCore.g[101], string.Empty);
                                    if (aeCore.AeXkXq(rangeStart) && aeCore.AeXkXq(rangeEnd))
                                    {
                                        string startLetters = string.Empty;
                                        string startDigits = string.Empty;
                                        foreach (char ch in rangeStart)
                                        {
                                            if (char.IsLetter(ch))
                                                startLetters += ch;
                                            else if (char.IsDigit(ch))
                                                startDigits += ch;
                                        }
                                        int startColumn = aeCore.Ae8jV0x9y(startLetters);
                                        int startRow = 1;
                                        // TryParse writes 0 when it fails, so a start with no
                                        // digits counts as row 0, not the initial 1.
                                        int.TryParse(startDigits, out startRow);
                                        string target = addressMap[address];
                                        target = target.Substring(target.IndexOf(char.ToString('!')) + 1);
                                        string targetLetters = string.Empty;
                                        string targetDigits = string.Empty;
                                        foreach (char ch in target)
                                        {
                                            if (char.IsLetter(ch))
                                                targetLetters += ch;
                                            else if (char.IsDigit(ch))
                                                targetDigits += ch;
                                        }
                                        int targetColumn = aeCore.Ae8jV0x9y(targetLetters);
                                        int targetRow = 1;
                                        int.TryParse(targetDigits, out targetRow);
                                        int columnOffset = targetColumn - startColumn;
                                        // Example: range A1:B5 mapped to C3 gives a row offset of
                                        // 3 - 1 = 2, so end row 5 becomes 7.
                                        int rowOffset = targetRow - startRow;
                                        string endLetters = string.Empty;
                                        string endDigits = string.Empty;
                                        foreach (char ch in rangeEnd)
                                        {
                                            if (char.IsLetter(ch))
                                                endLetters += ch;
                                            else if (char.IsDigit(ch))
                                                endDigits += ch;
                                        }
                                        int endColumn = aeCore.Ae8jV0x9y(endLetters);
                                        int endRow = 1;
                                        int.TryParse(endDigits, out endRow);
                                        string newEnd = aeCore.AejVkW(endColumn + columnOffset) + (endRow + rowOffset).ToString();
                                        newBlock.Add(aeCore.g[408] + target + ":" + newEnd);
                                        changed = true;
                                    }
                                    else
                                    {
                                        // When either end fails aeCore.AeXkXq, the line is copied
                                        // as it was.
                                        newBlock.Add(text);
                                    }
                                }
                                else
                                {
                                    // A single-cell range is replaced by the target cell.
                                    string target = addressMap[address];
                                    target = target.Substring(target.IndexOf(char.ToString('!')) + 1);
                                    newBlock.Add(aeCore.g[408] + target);
                                    changed = true;
                                }
                            }
                            else
                            {
                                newBlock.Add(text);
                            }
                            continue;
                        }
                        // Assignment lines are remapped by their own address, looked up directly
                        // in addressMap rather than through the block's address.
                        if (text.StartsWith(aeCore.g[105]) && text.Contains(char.ToString('=')))
                        {
                            string value = text.Substring(text.IndexOf('=') + 1).Replace(aeCore.g[100], string.Empty).Replace(aeCore.g[101], string.Empty);
                            if (value.Contains(char.ToString('!')) && aeCore.AeXkXq(value.Substring(value.IndexOf(char.ToString('!')) + 1)))
                            {
                                if (addressMap.ContainsKey(value))
                                {
                                    // The text up to and including the first '=' is kept, and the
                                    // mapped address follows it.
                                    newBlock.Add(text.Substring(0, text.IndexOf('=') + 1) + addressMap[value]);
                                    changed = true;
                                }
                                else
                                {
                                    newBlock.Add(text);
                                }
                            }
                            else
                            {
                                newBlock.Add(text);
                            }
                        }
                        else
                        {
                            newBlock.Add(text);
                        }
                    }
                    newBlocks.Add(newBlock);
                }
                // Only macros with at least one rewritten line are saved.
                if (changed)
                {
                    await AeqQq8y(macroName, newBlocks, cts);
                }
            }
            // Reloads so that the maps and the address list are rebuilt from the sheet after the
            // saves.
            await Ae6w8z8g(cts);
        }
        internal bool AeQ4kwJ()
        {
            // True when at least one stored query is held in Ae1qyJ8z.
            if (Ae1qyJ8z.Count > 0) return true;
            return false;
        }
        internal StoredQuery Aeqw1xy(string itemName)
        {
            StoredQuery _ret = new StoredQuery();
            _ret.Name = itemName;
            // Null, empty or unknown names give a new StoredQuery carrying just that name; a known
            // name returns its stored entry.
            if (!string.IsNullOrEmpty(itemName) && Ae1qyJ8z.ContainsKey(itemName)) _ret = Ae1qyJ8z[itemName];
            return _ret;
        }
        /// <summary>
        /// Lists stored query names in the same address-aware order as AeQ7zV0x, but with no hidden
        /// group. Empty names are left out.
        /// </summary>
        internal List<string> AeQ2wX1v()
        {
            List<string> _ret = new List<string>();
            try
            {
                SortedList<string, string> sortedNames = new SortedList<string, string>();
                foreach (string itemName in Ae1qyJ8z.Keys)
                {
                    string sortKey = itemName;
                    if (string.IsNullOrEmpty(itemName))
                    {

                    }
                    else if (sortKey.Contains(char.ToString('!')))
                    {
                        string sheetPart = itemName.Substring(0, itemName.IndexOf(char.ToString('!'))).ToUpper();
                        string cellPart = itemName.Substring(itemName.IndexOf(char.ToString('!')) + 1).ToUpper();
                        string columnPart = aeCore.g[1051];
                        string rowPart = aeCore.g[1052];
                        foreach (char ch in cellPart)
                        {
                            if (ch != '$' && char.IsLetter(ch) && rowPart.Length == 7)
                                columnPart += ch;
                            else if (char.IsDigit(ch) && columnPart.Length > 3 && columnPart.Length < 7)
                                rowPart += ch;
                        }
                        // These are the same bounds and fixed-width key as in the macro listing;
                        // names outside them sort by their raw text.
                        if (sheetPart.Length < 33 && columnPart.Length > 3 && columnPart.Length < 7 && rowPart.Length > 7 && rowPart.Length < 15)
                        {
                            columnPart = columnPart.Substring(columnPart.Length - 3);
                            rowPart = rowPart.Substring(rowPart.Length - 7);
                            sortKey = sheetPart + columnPart + rowPart;
                        }
                        // Dots keep keys distinct when names differ only in case or in '$' signs.
                        while (sortedNames.ContainsKey(sortKey))
                        {
                            sortKey += ".";
                        }
                        sortedNames.Add(sortKey, itemName);
                    }
                    else
                    {
                        sortedNames.Add(sortKey, itemName);
                    }
                }
                foreach (string key in sortedNames.Keys)
                {
                    _ret.Add(sortedNames[key]);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, and whatever _ret holds at that point
                // is returned.
                aeCore.Aeqk8y3q(aeCore.g[1055], ex.Message);
            }
            return _ret;
        }
    }
}
