// Stands in for the Syncfusion.Pdf library, which is not served here: only the members the program calls.
// The document is a PDFsharp document; Syncfusion.XlsIORenderer fills it with the pages of worksheets.
using System.IO;
using System.Text;
using PdfSharp.Pdf;
using SharpDocument = PdfSharp.Pdf.PdfDocument;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        internal readonly SharpDocument Document = new SharpDocument();
        private PdfDictionary font;

        internal PdfDocument()
        {
            Document.Options.CompressContentStreams = true;
        }

        public void Save(Stream stream)
        {
            EnsurePage();
            Document.Save(stream, false);
        }

        // A PDF file needs at least one page, so a document that got none (only blank sheets) is saved as one empty page.
        private void EnsurePage()
        {
            if (Document.PageCount == 0) Document.AddPage();
        }

        private static readonly Encoding WinAnsi = CreateWinAnsi();

        private static Encoding CreateWinAnsi()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(1252, new EncoderReplacementFallback("?"), DecoderFallback.ReplacementFallback);
        }

        /// <summary>
        /// Adds a page of the given size (points) showing each text at its position (points from the lower-left
        /// corner) in the standard Courier font, whose glyphs are all 0.6 em wide.
        /// </summary>
        internal PdfPage AddTextPage(double width, double height, double fontSize, IEnumerable<(double X, double Y, string Text)> texts)
        {
            if (font == null)
            {
                font = new PdfDictionary(Document);
                font.Elements["/Type"] = new PdfName("/Font");
                font.Elements["/Subtype"] = new PdfName("/Type1");
                font.Elements["/BaseFont"] = new PdfName("/Courier");
                font.Elements["/Encoding"] = new PdfName("/WinAnsiEncoding");
                Document.Internals.AddObject(font);
            }
            PdfPage page = Document.AddPage();
            page.Width = PdfSharp.Drawing.XUnit.FromPoint(width);
            page.Height = PdfSharp.Drawing.XUnit.FromPoint(height);
            PdfDictionary fonts = new PdfDictionary(Document);
            fonts.Elements["/F1"] = font.Reference;
            page.Resources.Elements["/Font"] = fonts;

            MemoryStream content = new MemoryStream();
            void Write(string s)
            {
                byte[] bytes = WinAnsi.GetBytes(s);
                content.Write(bytes, 0, bytes.Length);
            }
            string size = fontSize.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
            Write("BT\n/F1 " + size + " Tf\n");
            foreach ((double x, double y, string text) in texts)
            {
                if (string.IsNullOrEmpty(text)) continue;
                StringBuilder escaped = new StringBuilder();
                foreach (char ch in text)
                {
                    if (ch == '(' || ch == ')' || ch == '\\') escaped.Append('\\');
                    escaped.Append(ch < ' ' ? ' ' : ch);
                }
                Write(string.Format(System.Globalization.CultureInfo.InvariantCulture, "1 0 0 1 {0:0.##} {1:0.##} Tm ({2}) Tj\n", x, y, escaped));
            }
            Write("ET\n");
            page.Contents.AppendContent().CreateStream(content.ToArray());
            return page;
        }
    }
}

namespace Syncfusion.Pdf.Grid
{
    // Imported by the program; none of its types is used.
    internal static class NamespacePlaceholder
    {
    }
}

namespace Syncfusion.Pdf.Parsing
{
    // Imported by the program; none of its types is used.
    internal static class NamespacePlaceholder
    {
    }
}

namespace Syncfusion.Pdf.Barcode
{
    // Imported by the program; none of its types is used.
    internal static class NamespacePlaceholder
    {
    }
}
