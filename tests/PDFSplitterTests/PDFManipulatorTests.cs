/*
 * Checks PDFManipulator's exports and copies against the two page A4 document from TestData, whose
 * first page holds an orange square and whose second a black one. Each test takes the working
 * copy's location, renders or copies a page, and checks the size, file name or colour of the
 * result.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using ImageManipulatorLib;
using PDFManipulatorLib;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace PDFSplitterTests
{
    public class PDFManipulatorTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test writes a fresh Report.pdf and
        /// gets its own PDFWorkingDocument.
        /// </summary>
        private readonly string workingDocumentLocation = new PDFWorkingDocument(TestData.TwoPagePdf()).WorkingDocumentLocation;

        [Fact]
        public void SavePageAsImageWritesPngAndJpgOfTheAskedSize()
        {
            foreach (string format in new[] { "png", "jpg" })
            {
                string path = Path.Combine(TestData.Folder, "export." + format);
                // Index 1 at 150 dpi, asked for as 1275 x 1650 pixels; the file must come out at
                // exactly that size in both formats.
                PDFManipulator.SavePageAsImage(workingDocumentLocation, path, format, 1, 150, 1275, 1650);
                using (Bitmap image = new Bitmap(path))
                {
                    Assert.Equal(new Size(1275, 1650), image.Size);
                }
            }
            // Any format other than png or jpg throws.
            ApplicationException error = Assert.Throws<ApplicationException>(() =>
                PDFManipulator.SavePageAsImage(workingDocumentLocation, Path.Combine(TestData.Folder, "export.bmp"), "bmp", 1, 150, 1275, 1650));
            Assert.Equal("Unknown Image Format", error.Message);
        }

        [Fact]
        public void GetSizeOfPdfPageGivesPixelsAt300Dpi()
        {
            // A4 is 595 x 842 points; at 300 dpi that is 595 / 72 * 300 ≈ 2479 by 842 / 72 * 300 ≈
            // 3508 pixels, and the ranges leave room for rounding.
            Size size = PDFManipulator.GetSizeOfPdfPage(workingDocumentLocation);
            Assert.InRange(size.Width, 2478, 2482);
            Assert.InRange(size.Height, 3506, 3510);
        }

        [Fact]
        public void CreateOnePagePDFDocumentCopiesTheIndexedPage()
        {
            string folder = TestData.Folder + Path.DirectorySeparatorChar;
            string firstPage = PDFManipulator.CreateOnePagePDFDocument(workingDocumentLocation, folder, 0);
            string secondPage = PDFManipulator.CreateOnePagePDFDocument(workingDocumentLocation, folder, 1);

            // Index 1 is written as page_2.pdf, one higher than the index.
            Assert.Equal(folder + "page_2.pdf", secondPage);
            Assert.Equal(1, PdfReader.Open(secondPage, PdfDocumentOpenMode.Import).PageCount);
            // Index 0 copies the orange page and index 1 the black one.
            Assert.False(TestData.IsGray(firstPage));
            Assert.True(TestData.IsGray(secondPage));
        }

        [Fact]
        public void ExportSingleImageRendersTheOneBasedPageAtTheDpi()
        {
            string path = Path.Combine(TestData.Folder, "second.jpg");
            // Here the page counts from 1, unlike the indices above, so 2 is the black page; at 36
            // dpi each point is half a pixel, so the width is 595 / 2 = 297.5, giving 297 or 298.
            PDFManipulator.ExportSingleImage(workingDocumentLocation, path, 2, 36, 36);
            using (Bitmap image = new Bitmap(path))
            {
                // A4 at 36 dpi; the square of page 2 is black from (50, 50) to (150, 150).
                Assert.InRange(image.Width, 297, 298);
                Assert.True(image.GetPixel(100, 100).GetBrightness() < 0.2);
                Assert.True(image.GetPixel(200, 200).GetBrightness() > 0.8);
            }
        }

        [Fact]
        public void ConvertToImagesNamesEachPageFromOne()
        {
            string folder = Path.Combine(TestData.Folder, "all") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            // 2 is the page count, and the names start at page1 rather than page0.
            PDFManipulator.ConvertToImages(workingDocumentLocation, folder, 2);

            string[] names = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name).ToArray();
            Assert.Equal(new[] { "page1.jpg", "page2.jpg" }, names);
            using (Bitmap first = new Bitmap(folder + "page1.jpg"))
            {
                // The first image is the orange page, so IsImageGrayScale must not report it as
                // gray.
                Assert.False(ImageUnsafePixelManipulator.IsImageGrayScale(first, 8));
            }
        }
    }
}
