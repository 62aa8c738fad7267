/*
 * Checks that page numbers come from image file names: SetActivePage finds the page whose number
 * matches, and MiscUtilities reads the digits and extensions that the project relies on.
 */
using PDFManipulatorLib;
using PDFSplitterUtilitiesLib;
using ProjectManipulatorLib;
using Xunit;

namespace PDFSplitterTests
{
    public class ProjectTests
    {
        [Fact]
        public void SetActivePagePicksThePageByTheNumberInTheImagePath()
        {
            PDFColorSplitterProject project = new PDFColorSplitterProject();
            for (int i = 0; i < 3; i++)
            {
                // Pages 0 to 2, each numbered by the digit in its file name.
                project.AllPages.Add(new PDFSinglePage("C:\\Project_1\\AllPagesImages\\page" + i + ".jpg"));
            }

            project.SetActivePage(project.AllPages[2].PageImagePath);
            Assert.Same(project.AllPages[2], project.ActivePage);

            // A path without a number leaves the active page.
            project.SetActivePage("C:\\Project_1\\AllPagesImages\\page.jpg");
            Assert.Same(project.AllPages[2], project.ActivePage);
        }

        [Fact]
        public void MiscUtilitiesReadPageNumbersAndExtensions()
        {
            // Digits in folder names are ignored and only the last run in the file name counts, so
            // this gives 12 and the next gives 26.
            Assert.Equal(12, "C:\\Users\\a\\Project_0f3c9a12-7d41\\AllPagesImages\\page12.jpg".PDFPageNumber());
            Assert.Equal(26, MiscUtilities.PDFPageNumber("20141007-09G0019_46-26.jpg"));
            Assert.Equal(3, MiscUtilities.PDFPageNumber("/home/a/Project_7/page3.jpg"));
            Assert.Null(MiscUtilities.PDFPageNumber("C:\\Project_7\\cover.jpg"));

            // Only the last dot counts, so the dot in "v1.2" makes no difference.
            Assert.Equal("pdf", MiscUtilities.FindExtensionOfFile("C:\\docs\\v1.2\\Report.PDF"));
            Assert.Equal("jpg", MiscUtilities.FindExtensionOfFile("page.jpg"));
        }
    }
}
