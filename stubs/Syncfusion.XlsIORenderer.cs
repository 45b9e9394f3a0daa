// Stands in for the Syncfusion.XlsIORenderer library (worksheet to PDF), which is not served here: only the
// members the program calls. A sheet's used cells are written as a plain text table (their displayed texts in
// aligned columns) on A4 pages of a PDFsharp document (Syncfusion.Pdf.cs).
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;

namespace Syncfusion.XlsIORenderer
{
    public enum LayoutOptions
    {
        /// <summary>The font is scaled so that every used column fits the page width; rows run on over further pages.</summary>
        FitAllColumnsOnOnePage,
    }

    public class XlsIORendererSettings
    {
        public LayoutOptions LayoutOptions { get; set; }

        /// <summary>Adds an outline entry per sheet, at its first page.</summary>
        public bool ExportBookmarks { get; set; }

        /// <summary>The text uses the standard Courier font, which PDF readers supply, so there is nothing to embed.</summary>
        public bool EmbedFonts { get; set; }

        /// <summary>Copies the workbook's title, author, subject and keywords to the PDF.</summary>
        public bool ExportDocumentProperties { get; set; }

        /// <summary>When false, a page whose rows are all blank is left out.</summary>
        public bool IsConvertBlankPage { get; set; }

        /// <summary>When false, a sheet without used cells adds no page.</summary>
        public bool IsConvertBlankSheet { get; set; }

        /// <summary>When set, the sheet's pages are appended to this document, which is returned.</summary>
        public PdfDocument TemplateDocument { get; set; }
    }

    public class XlsIORenderer
    {
        private const double PageWidth = 595.28, PageHeight = 841.89, Margin = 36, MaxFontSize = 10, CharWidth = 0.6, Leading = 1.25;

        public PdfDocument ConvertToPDF(IWorksheet worksheet, XlsIORendererSettings settings)
        {
            PdfDocument document = settings.TemplateDocument ?? new PdfDocument();
            IXLWorksheet sheet = ((XlsWorksheet)worksheet).Sheet;
            if (settings.ExportDocumentProperties)
            {
                XLWorkbookProperties properties = sheet.Workbook.Properties;
                if (!string.IsNullOrEmpty(properties.Title)) document.Document.Info.Title = properties.Title;
                if (!string.IsNullOrEmpty(properties.Author)) document.Document.Info.Author = properties.Author;
                if (!string.IsNullOrEmpty(properties.Subject)) document.Document.Info.Subject = properties.Subject;
                if (!string.IsNullOrEmpty(properties.Keywords)) document.Document.Info.Keywords = properties.Keywords;
            }

            Syncfusion.XlsIO.IRange used = worksheet.UsedRange;
            List<string[]> lines = new List<string[]>();
            for (int row = used.Row; row > 0 && row <= used.LastRow; row++)
            {
                string[] line = new string[used.LastColumn - used.Column + 1];
                for (int column = used.Column; column <= used.LastColumn; column++)
                    line[column - used.Column] = worksheet.Range[row, column].DisplayText ?? string.Empty;
                lines.Add(line);
            }

            PdfSharp.Pdf.PdfPage first = null;
            if (lines.Count == 0)
            {
                if (settings.IsConvertBlankSheet) first = document.AddTextPage(PageWidth, PageHeight, MaxFontSize, Enumerable.Empty<(double, double, string)>());
            }
            else
            {
                // Column widths in characters; two spaces between columns.
                int[] widths = new int[lines[0].Length];
                foreach (string[] line in lines)
                    for (int i = 0; i < line.Length; i++) widths[i] = Math.Max(widths[i], line[i].Length);
                double totalChars = Math.Max(1, widths.Sum() + 2 * (widths.Length - 1));
                double fontSize = Math.Min(MaxFontSize, (PageWidth - 2 * Margin) / (totalChars * CharWidth));
                double lineHeight = fontSize * Leading;
                int linesPerPage = Math.Max(1, (int)((PageHeight - 2 * Margin) / lineHeight));

                for (int start = 0; start < lines.Count; start += linesPerPage)
                {
                    List<string[]> pageLines = lines.Skip(start).Take(linesPerPage).ToList();
                    if (!settings.IsConvertBlankPage && pageLines.All(l => l.All(string.IsNullOrEmpty))) continue;
                    List<(double, double, string)> texts = new List<(double, double, string)>();
                    for (int l = 0; l < pageLines.Count; l++)
                    {
                        double y = PageHeight - Margin - fontSize - l * lineHeight;
                        double x = Margin;
                        for (int i = 0; i < widths.Length; i++)
                        {
                            texts.Add((x, y, pageLines[l][i]));
                            x += (widths[i] + 2) * fontSize * CharWidth;
                        }
                    }
                    PdfSharp.Pdf.PdfPage page = document.AddTextPage(PageWidth, PageHeight, fontSize, texts);
                    first ??= page;
                }
            }

            if (settings.ExportBookmarks && first != null) document.Document.Outlines.Add(worksheet.Name, first);
            return document;
        }
    }
}
