// Stands in for the Syncfusion.XlsIO library (workbooks), which is not served here: the classes behind its
// interfaces, handing every call on to ClosedXML.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    internal sealed class XlsApplication : IApplication, IWorkbooks
    {
        public IWorkbooks Workbooks => this;

        public IWorkbook Open(Stream stream)
        {
            // The whole stream is read first, so the caller may close it right after.
            MemoryStream memory = new MemoryStream();
            stream.CopyTo(memory);
            byte[] head = memory.GetBuffer();
            // Excel 97-2003 (.xls) workbooks, recognised by their first bytes, throw
            // NotSupportedException in this stub, unlike Syncfusion XlsIO, which opens them.
            if (memory.Length >= 8 && head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0)
                throw new NotSupportedException("Excel 97-2003 workbooks (.xls) cannot be opened; save the file as an Excel workbook (.xlsx).");
            memory.Position = 0;
            return new XlsWorkbook(new XLWorkbook(memory));
        }

        public IWorkbook Create(int sheetsQuantity)
        {
            XLWorkbook book = new XLWorkbook();
            for (int i = 1; i <= sheetsQuantity; i++) book.AddWorksheet("Sheet" + i);
            return new XlsWorkbook(book);
        }
    }

    internal sealed class XlsWorkbook : IWorkbook, IWorksheets
    {
        internal readonly XLWorkbook Book;

        internal XlsWorkbook(XLWorkbook book)
        {
            Book = book;
        }

        public IWorksheets Worksheets => this;

        public ExcelVersion Version => ExcelVersion.Xlsx;

        public int ActiveSheetIndex
        {
            get
            {
                IXLWorksheet active = Book.Worksheets.FirstOrDefault(w => w.TabActive);
                return active == null ? 0 : active.Position - 1;
            }
        }

        // ClosedXML reads back from the stream it saves to, so a write-only stream gets a copy made in memory.
        public void SaveAs(Stream stream)
        {
            using MemoryStream memory = new MemoryStream();
            Book.SaveAs(memory);
            memory.Position = 0;
            memory.CopyTo(stream);
        }

        public void SaveAs(string fileName, bool flag) => Book.SaveAs(fileName);

        public void Close() => Book.Dispose();

        public IWorksheet this[string sheetName]
        {
            get
            {
                if (!Book.TryGetWorksheet(sheetName, out IXLWorksheet sheet))
                    throw new ArgumentException("There is no worksheet named '" + sheetName + "'.", nameof(sheetName));
                return new XlsWorksheet(sheet);
            }
        }

        public IWorksheet this[int index] => new XlsWorksheet(Book.Worksheet(index + 1));

        public IWorksheet Create(string sheetName) => new XlsWorksheet(Book.AddWorksheet(sheetName));

        // A name this workbook already holds gets a number: "Sheet1" is copied as "Sheet1 (2)".
        public IWorksheet AddCopy(IWorksheet sourceSheet)
        {
            string name = sourceSheet.Name;
            for (int n = 2; Book.Worksheets.Contains(name); n++) name = sourceSheet.Name + " (" + n + ")";
            return new XlsWorksheet(((XlsWorksheet)sourceSheet).Sheet.CopyTo(Book, name));
        }

        public IEnumerator<IWorksheet> GetEnumerator() => Book.Worksheets.Select(w => (IWorksheet)new XlsWorksheet(w)).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    internal sealed class XlsWorksheet : IWorksheet
    {
        internal readonly IXLWorksheet Sheet;

        internal XlsWorksheet(IXLWorksheet sheet)
        {
            Sheet = sheet;
        }

        public string Name
        {
            get => Sheet.Name;
            set => Sheet.Name = value;
        }

        public WorksheetVisibility Visibility
        {
            get => Sheet.Visibility == XLWorksheetVisibility.Visible ? WorksheetVisibility.Visible
                : Sheet.Visibility == XLWorksheetVisibility.Hidden ? WorksheetVisibility.Hidden : WorksheetVisibility.VeryHidden;
            set => Sheet.Visibility = value == WorksheetVisibility.Visible ? XLWorksheetVisibility.Visible
                : value == WorksheetVisibility.Hidden ? XLWorksheetVisibility.Hidden : XLWorksheetVisibility.VeryHidden;
        }

        /// <summary>
        /// Only cells with contents count here, so cells that carry only formatting fall outside
        /// UsedRange, Rows and Columns in this stub, unlike XlsIO, where
        /// UsedRangeIncludesFormatting is true by default and formatted cells widen the used range.
        /// </summary>
        internal IXLRange Used => Sheet.RangeUsed(XLCellsUsedOptions.Contents);

        public IRange UsedRange
        {
            get
            {
                IXLRange used = Used;
                if (used == null) return new XlsRange(Sheet, 0, 0, 0, 0);
                return new XlsRange(Sheet, used.FirstRow().RowNumber(), used.FirstColumn().ColumnNumber(), used.LastRow().RowNumber(), used.LastColumn().ColumnNumber());
            }
        }

        public IRange[] Rows
        {
            get
            {
                IRange used = UsedRange;
                if (used.Row == 0) return new IRange[0];
                return Enumerable.Range(used.Row, used.LastRow - used.Row + 1).Select(r => (IRange)new XlsRange(Sheet, r, used.Column, r, used.LastColumn)).ToArray();
            }
        }

        public IRange[] Columns
        {
            get
            {
                IRange used = UsedRange;
                if (used.Column == 0) return new IRange[0];
                return Enumerable.Range(used.Column, used.LastColumn - used.Column + 1).Select(c => (IRange)new XlsRange(Sheet, used.Row, c, used.LastRow, c)).ToArray();
            }
        }

        public IRange Range => new XlsRange(Sheet, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber);

        public IMigrantRange MigrantRange => new XlsRange(Sheet, 1, 1, 1, 1);

        public void Clear() => Sheet.Clear(XLClearOptions.All);

        public void DeleteColumn(int index) => Sheet.Column(index).Delete();

        public void Remove() => Sheet.Delete();
    }

    /// <summary>A block of cells; single-cell members read and write its top-left cell.</summary>
    internal sealed class XlsRange : IMigrantRange
    {
        private readonly IXLWorksheet sheet;
        private int row, column, lastRow, lastColumn;

        internal XlsRange(IXLWorksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            this.row = Math.Min(row, lastRow);
            this.column = Math.Min(column, lastColumn);
            this.lastRow = Math.Max(row, lastRow);
            this.lastColumn = Math.Max(column, lastColumn);
        }

        private IXLCell Cell => sheet.Cell(row, column);

        private IXLRange Block => sheet.Range(row, column, lastRow, lastColumn);

        public IRange this[int row, int column] => new XlsRange(sheet, row, column, row, column);

        public IRange this[int row, int column, int lastRow, int lastColumn] => new XlsRange(sheet, row, column, lastRow, lastColumn);

        public IRange this[string name]
        {
            get
            {
                IXLRangeAddress address = sheet.Range(name).RangeAddress;
                return new XlsRange(sheet, address.FirstAddress.RowNumber, address.FirstAddress.ColumnNumber, address.LastAddress.RowNumber, address.LastAddress.ColumnNumber);
            }
        }

        public void ResetRowColumn(int row, int column)
        {
            this.row = this.lastRow = row;
            this.column = this.lastColumn = column;
        }

        public int Row => row;

        public int Column => column;

        public int LastRow => lastRow;

        public int LastColumn => lastColumn;

        public bool IsBlank
        {
            get
            {
                if (row == 0) return true;
                if (row == lastRow && column == lastColumn) return !Cell.HasFormula && Cell.Value.IsBlank;
                return !Block.CellsUsed(XLCellsUsedOptions.Contents).Any();
            }
        }

        // Stored (non-formula) values. A number shown through a date or time format counts as a date, not a number.
        private XLCellValue Stored => Cell.HasFormula ? Blank.Value : Cell.Value;

        public bool HasNumber => Stored.IsNumber && !XlsFormats.IsDate(Cell);

        public bool HasDateTime => Stored.IsDateTime || Stored.IsTimeSpan || (Stored.IsNumber && XlsFormats.IsDate(Cell));

        public bool HasString => Stored.IsText;

        public bool HasBoolean => Stored.IsBoolean;

        public bool HasFormula => Cell.HasFormula;

        // Formula results: calculated by ClosedXML; the value cached in the file is used when the calculation fails.
        private XLCellValue Result
        {
            get
            {
                if (!Cell.HasFormula) return Blank.Value;
                XLCellValue cached = Cell.CachedValue;
                XLCellValue value;
                try
                {
                    value = Cell.Value;
                }
                catch (Exception)
                {
                    return cached;
                }
                if (value.IsError && !cached.IsBlank && !cached.IsError) return cached;
                return value;
            }
        }

        public bool HasFormulaNumberValue
        {
            get
            {
                XLCellValue result = Result;
                return result.IsNumber && !XlsFormats.IsDate(Cell);
            }
        }

        public bool HasFormulaDateTime
        {
            get
            {
                XLCellValue result = Result;
                return result.IsDateTime || result.IsTimeSpan || (result.IsNumber && XlsFormats.IsDate(Cell));
            }
        }

        public bool HasFormulaStringValue => Result.IsText;

        public bool HasFormulaBoolValue => Result.IsBoolean;

        private static double ToNumber(XLCellValue value)
        {
            if (value.IsNumber) return value.GetNumber();
            if (value.IsDateTime) return value.GetDateTime().ToOADate();
            if (value.IsTimeSpan) return value.GetTimeSpan().TotalDays;
            return double.NaN;
        }

        private static DateTime ToDateTime(XLCellValue value)
        {
            if (value.IsDateTime) return value.GetDateTime();
            if (value.IsNumber) return DateTime.FromOADate(value.GetNumber());
            if (value.IsTimeSpan) return DateTime.FromOADate(value.GetTimeSpan().TotalDays);
            return DateTime.MinValue;
        }

        public double Number
        {
            get => ToNumber(Stored);
            set => Cell.Value = value;
        }

        public DateTime DateTime
        {
            get => ToDateTime(Stored);
            set => Cell.Value = value;
        }

        public bool Boolean => Stored.IsBoolean && Stored.GetBoolean();

        public string Text
        {
            get
            {
                XLCellValue stored = Stored;
                if (stored.IsText) return stored.GetText();
                if (Cell.HasFormula && Result.IsText) return Result.GetText();
                return DisplayText;
            }
            set
            {
                if (value == null) Cell.Clear(XLClearOptions.Contents);
                else Cell.Value = value;
            }
        }

        public string Value
        {
            get
            {
                if (Cell.HasFormula) return Formula;
                XLCellValue stored = Stored;
                if (stored.IsBlank) return string.Empty;
                if (stored.IsNumber) return stored.GetNumber().ToString(CultureInfo.CurrentCulture);
                return stored.ToString(CultureInfo.CurrentCulture);
            }
            set => SetValue(value);
        }

        public void SetValue(string value)
        {
            if (string.IsNullOrEmpty(value)) Cell.Clear(XLClearOptions.Contents);
            else if (value.StartsWith('=') && value.Length > 1) Formula = value;
            else if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double number)) Cell.Value = number;
            else if (bool.TryParse(value, out bool flag)) Cell.Value = flag;
            else if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date)) Cell.Value = date;
            else Cell.Value = value;
        }

        public string Formula
        {
            get => Cell.HasFormula ? "=" + Cell.FormulaA1 : null;
            set
            {
                if (string.IsNullOrEmpty(value)) Cell.Clear(XLClearOptions.Contents);
                else Cell.FormulaA1 = value.StartsWith('=') ? value.Substring(1) : value;
            }
        }

        public double FormulaNumberValue => ToNumber(Result);

        public DateTime FormulaDateTime => ToDateTime(Result);

        public string FormulaStringValue => Result.IsText ? Result.GetText() : null;

        public bool FormulaBoolValue => Result.IsBoolean && Result.GetBoolean();

        public string DisplayText
        {
            get
            {
                if (IsBlank) return string.Empty;
                try
                {
                    return Cell.GetFormattedString();
                }
                catch (Exception)
                {
                    XLCellValue value = Cell.HasFormula ? Result : Stored;
                    return value.ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        public string NumberFormat
        {
            get => XlsFormats.Code(Cell);
            set
            {
                if (value == null || value == "General") Cell.Style.NumberFormat.NumberFormatId = 0;
                else Cell.Style.NumberFormat.Format = value;
            }
        }

        public void Clear()
        {
            if (row == 0) return;
            Block.Clear(XLClearOptions.All);
        }

        public void Clear(ExcelClearOptions option)
        {
            if (row == 0) return;
            // The option is ignored and only contents are cleared in this stub, unlike XlsIO,
            // where the ExcelClearOptions value chooses what is cleared, such as formats, contents
            // or everything.
            Block.Clear(XLClearOptions.Contents);
        }
    }

    internal static class XlsFormats
    {
        // The built-in number formats of the file format (ECMA-376 18.8.30) by id.
        private static readonly Dictionary<int, string> BuiltIn = new Dictionary<int, string>
        {
            [0] = "General", [1] = "0", [2] = "0.00", [3] = "#,##0", [4] = "#,##0.00", [9] = "0%", [10] = "0.00%",
            [11] = "0.00E+00", [12] = "# ?/?", [13] = "# ??/??", [14] = "m/d/yyyy", [15] = "d-mmm-yy", [16] = "d-mmm",
            [17] = "mmm-yy", [18] = "h:mm AM/PM", [19] = "h:mm:ss AM/PM", [20] = "h:mm", [21] = "h:mm:ss",
            [22] = "m/d/yyyy h:mm", [37] = "#,##0 ;(#,##0)", [38] = "#,##0 ;[Red](#,##0)", [39] = "#,##0.00;(#,##0.00)",
            [40] = "#,##0.00;[Red](#,##0.00)", [45] = "mm:ss", [46] = "[h]:mm:ss", [47] = "mmss.0", [48] = "##0.0E+0", [49] = "@",
        };

        internal static string Code(IXLCell cell)
        {
            IXLNumberFormat format = cell.Style.NumberFormat;
            if (!string.IsNullOrEmpty(format.Format)) return format.Format;
            return BuiltIn.TryGetValue(format.NumberFormatId, out string code) ? code : "General";
        }

        /// <summary>True when the cell's number format shows a date or time.</summary>
        internal static bool IsDate(IXLCell cell)
        {
            IXLNumberFormat format = cell.Style.NumberFormat;
            if (string.IsNullOrEmpty(format.Format))
            {
                int id = format.NumberFormatId;
                return (id >= 14 && id <= 22) || (id >= 45 && id <= 47) || (id >= 27 && id <= 36) || (id >= 50 && id <= 58);
            }
            // Date/time letters outside quoted text, [..] sections and escaped characters; [h] [m] [s] are elapsed time.
            string code = format.Format;
            bool quoted = false;
            for (int i = 0; i < code.Length; i++)
            {
                char ch = code[i];
                if (ch == '"') quoted = !quoted;
                else if (quoted) continue;
                else if (ch == '\\' || ch == '_' || ch == '*') i++;
                else if (ch == '[')
                {
                    int end = code.IndexOf(']', i);
                    if (end < 0) break;
                    string inner = code.Substring(i + 1, end - i - 1).ToLowerInvariant();
                    if (inner.Length > 0 && inner.All(c => c == 'h' || c == 'm' || c == 's')) return true;
                    i = end;
                }
                else if ("dDmMyYhHsS".IndexOf(ch) >= 0) return true;
                else if (ch == ';') break;
            }
            return false;
        }
    }
}
