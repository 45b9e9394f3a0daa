// Stands in for the Syncfusion.XlsIO library (workbooks), which is not served here: only the members the
// program calls. The work is handed on to ClosedXML (Syncfusion.XlsIO.ClosedXml.cs); .xlsx only, an Excel
// 97-2003 .xls file is refused with a NotSupportedException.
using System.Collections.Generic;
using System.IO;

namespace Syncfusion.XlsIO
{
    /// <summary>Entry point: <c>new ExcelEngine().Excel.Workbooks.Open(stream)</c> or <c>.Create(count)</c>.</summary>
    public class ExcelEngine : IDisposable
    {
        public IApplication Excel { get; } = new XlsApplication();

        public void Dispose()
        {
        }
    }

    public interface IApplication
    {
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        /// <summary>Opens an .xlsx workbook read from the stream; an Excel 97-2003 file throws NotSupportedException.</summary>
        IWorkbook Open(Stream stream);

        /// <summary>Creates a workbook holding the given number of sheets named Sheet1, Sheet2, ...</summary>
        IWorkbook Create(int sheetsQuantity);
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }

        ExcelVersion Version { get; }

        /// <summary>Zero-based index of the active sheet.</summary>
        int ActiveSheetIndex { get; }

        void SaveAs(Stream stream);

        /// <summary>Saves to the file; the flag has no counterpart here and is not used.</summary>
        void SaveAs(string fileName, bool flag);

        void Close();
    }

    public interface IWorksheets : IEnumerable<IWorksheet>
    {
        /// <summary>The sheet of that name; an unknown name throws ArgumentException.</summary>
        IWorksheet this[string sheetName] { get; }

        /// <summary>The sheet at the zero-based position.</summary>
        IWorksheet this[int index] { get; }

        IWorksheet Create(string sheetName);

        /// <summary>Appends a copy of the sheet (name, cells, formats), from this or another workbook, as the last sheet; a taken name gets a number.</summary>
        IWorksheet AddCopy(IWorksheet sourceSheet);
    }

    public interface IWorksheet
    {
        string Name { get; set; }

        WorksheetVisibility Visibility { get; set; }

        /// <summary>The used cells (contents only); on an empty sheet Row, Column, LastRow and LastColumn are 0.</summary>
        IRange UsedRange { get; }

        /// <summary>One range per row of the used range.</summary>
        IRange[] Rows { get; }

        /// <summary>One range per column of the used range.</summary>
        IRange[] Columns { get; }

        /// <summary>Whole-sheet range; its indexers take sheet addresses ([row, column], [row, column, lastRow, lastColumn], ["A1"]).</summary>
        IRange Range { get; }

        /// <summary>One reusable cell, moved with ResetRowColumn.</summary>
        IMigrantRange MigrantRange { get; }

        /// <summary>Clears values and formats of every cell.</summary>
        void Clear();

        void DeleteColumn(int index);

        void Remove();
    }

    public interface IRange
    {
        IRange this[int row, int column] { get; }

        IRange this[int row, int column, int lastRow, int lastColumn] { get; }

        IRange this[string name] { get; }

        int Row { get; }

        int Column { get; }

        int LastRow { get; }

        int LastColumn { get; }

        bool IsBlank { get; }

        bool HasNumber { get; }

        bool HasDateTime { get; }

        bool HasString { get; }

        bool HasBoolean { get; }

        bool HasFormula { get; }

        bool HasFormulaNumberValue { get; }

        bool HasFormulaDateTime { get; }

        bool HasFormulaStringValue { get; }

        bool HasFormulaBoolValue { get; }

        double Number { get; set; }

        DateTime DateTime { get; set; }

        bool Boolean { get; }

        /// <summary>Text of a text cell; setting stores the string as text (null clears the cell).</summary>
        string Text { get; set; }

        /// <summary>The value as text; setting parses numbers, dates, booleans and "=" formulas (null clears the cell).</summary>
        string Value { get; set; }

        /// <summary>The formula with its leading "=", or null.</summary>
        string Formula { get; set; }

        double FormulaNumberValue { get; }

        DateTime FormulaDateTime { get; }

        string FormulaStringValue { get; }

        bool FormulaBoolValue { get; }

        /// <summary>The value as displayed through its number format.</summary>
        string DisplayText { get; }

        string NumberFormat { get; set; }

        /// <summary>Clears values and formats.</summary>
        void Clear();

        void Clear(ExcelClearOptions option);
    }

    public interface IMigrantRange : IRange
    {
        void ResetRowColumn(int row, int column);

        /// <summary>Stores the text, parsed like Value.</summary>
        void SetValue(string value);
    }

    public enum ExcelVersion
    {
        Excel97to2003,
        Xlsx,
    }

    public enum WorksheetVisibility
    {
        Visible,
        Hidden,
        VeryHidden,
    }

    public enum ExcelClearOptions
    {
        ClearContent,
    }
}
