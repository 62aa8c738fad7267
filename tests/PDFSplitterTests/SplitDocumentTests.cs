/*
 * Runs the whole split of the two page test document. Each page is rendered to a JPEG and sorted
 * by IsImageGrayScale into a colour list or a gray list, and each list is merged into its own PDF.
 * The colour page 0 and the black page 1 must each land in their own one page file, and an empty
 * list must write nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ImageManipulatorLib;
using PDFManipulatorLib;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace PDFSplitterTests
{
    public class SplitDocumentTests
    {
        /// <summary>
        /// Open, split, render, sort and save, in the steps ProcessPDFPagesMVVM takes.
        /// </summary>
        [Fact]
        public void SplitsADocumentIntoAColourAndABlackAndWhiteFile()
        {
            PDFWorkingDocument document = new PDFWorkingDocument(TestData.TwoPagePdf());
            document.ProcessPDFWorkingDocument();
            // The page images go into AllPagesImages beside the working copy.
            string dir = new FileInfo(document.WorkingDocumentLocation).Directory.FullName + "\\AllPagesImages\\";
            List<int> color = new List<int>();
            List<int> gray = new List<int>();
            for (int i = 0; i < document.WorkingDocument.PageCount; i++)
            {
                PDFManipulator.ConvertToSingleImage(document.WorkingDocumentLocation, dir, i);
                // The image for index i is named page plus i, so the number read back from the
                // name matches the loop index.
                PDFSinglePage page = new PDFSinglePage(dir + "page" + i + ".jpg");
                Assert.Equal(i, page.PageNumber);
                Assert.Equal("page" + i, page.PageName);
                using (Bitmap image = new Bitmap(page.PageImagePath))
                {
                    (ImageUnsafePixelManipulator.IsImageGrayScale(image, 8) ? gray : color).Add(page.PageNumber);
                }
            }
            Assert.Equal(new[] { 0 }, color);
            Assert.Equal(new[] { 1 }, gray);

            string colorFile = Path.Combine(TestData.Folder, "Report_color.pdf");
            string grayFile = Path.Combine(TestData.Folder, "Report_bw.pdf");
            // MergePages gets only a target and page indices, so it has to run after the steps
            // above in this same test; it returns true for each group.
            Assert.True(PDFManipulator.MergePages(colorFile, color.ToArray()));
            Assert.True(PDFManipulator.MergePages(grayFile, gray.ToArray()));
            Assert.Equal(1, PdfReader.Open(colorFile, PdfDocumentOpenMode.Import).PageCount);
            Assert.Equal(1, PdfReader.Open(grayFile, PdfDocumentOpenMode.Import).PageCount);
            // Rendering each file back shows whether its page kept its colour.
            Assert.False(TestData.IsGray(colorFile));
            Assert.True(TestData.IsGray(grayFile));

            // A group without pages writes no file.
            string emptyFile = Path.Combine(TestData.Folder, "Empty_color.pdf");
            // The call still returns true when there is nothing to write.
            Assert.True(PDFManipulator.MergePages(emptyFile, new int[0]));
            Assert.False(File.Exists(emptyFile));
        }
    }
}
