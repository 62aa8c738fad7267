using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ImageManipulatorLib;
using PDFManipulatorLib;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using Xunit;

// PDFManipulator keeps its folder paths in statics, so tests that open documents run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PDFSplitterTests
{
    /// <summary>
    /// Makes the files the tests work on, in a folder of their own. An A4 page or picture holds a
    /// 200 x 200 square at (100, 100): orange for colour, black for a gray page.
    /// </summary>
    static class TestData
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "PDFSplitterTests_" + Guid.NewGuid());

        static TestData()
        {
            // On Linux ApplicationData is $XDG_CONFIG_HOME, and "" when that folder is missing.
            Directory.CreateDirectory(Path.Combine(Folder, "config"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
        }

        /// <summary>
        /// A two page A4 document: page 1 in colour, page 2 black on white.
        /// </summary>
        public static string TwoPagePdf()
        {
            string path = Path.Combine(Folder, "Report.pdf");
            PdfDocument document = new PdfDocument();
            foreach (XBrush brush in new[] { XBrushes.Orange, XBrushes.Black })
            {
                PdfPage page = document.AddPage();
                page.Size = PdfSharpCore.PageSize.A4;
                using (XGraphics graphics = XGraphics.FromPdfPage(page))
                {
                    graphics.DrawRectangle(brush, 100, 100, 200, 200);
                }
            }
            document.Save(path);
            return path;
        }

        /// <summary>
        /// Saves a white PNG of the size with the square in the colour; the name may carry a
        /// backslash, as the program's own paths do.
        /// </summary>
        public static string Picture(string name, int width, int height, Color square)
        {
            string path = Folder + "\\" + name;
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                graphics.FillRectangle(new SolidBrush(square), 100, 100, 200, 200);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// Renders page 1 of a PDF at 72 dpi and tells whether it has no colour.
        /// </summary>
        public static bool IsGray(string pdfPath)
        {
            string imagePath = pdfPath + ".jpg";
            PDFManipulator.ExportSingleImage(pdfPath, imagePath, 1, 72, 72);
            using (Bitmap image = new Bitmap(imagePath))
            {
                return ImageUnsafePixelManipulator.IsImageGrayScale(image, 8);
            }
        }
    }
}
