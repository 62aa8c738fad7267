using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ImageManipulatorLib;
using Xunit;

namespace PDFSplitterTests
{
    public class ImageManipulatorTests
    {
        private readonly ImageManipulator manipulator = new ImageManipulator();

        [Fact]
        public void CheckImageColorSortsThumbsIntoTheirFolders()
        {
            string thumbs = Path.Combine(TestData.Folder, "thumbs");
            Directory.CreateDirectory(thumbs + "\\GrayPagesImages");
            Directory.CreateDirectory(thumbs + "\\ColorPagesImages");

            // Pure red has two equal channels.
            Assert.True(manipulator.CheckImageColor(TestData.Picture("colour.png", 595, 842, Color.Red), thumbs));
            Assert.False(manipulator.CheckImageColor(TestData.Picture("black.png", 595, 842, Color.Black), thumbs));

            using (Bitmap thumb = new Bitmap(thumbs + "\\ColorPagesImages\\colour.png"))
            {
                Assert.Equal(new Size(300, 424), thumb.Size);
                Assert.Equal(ImageFormat.Jpeg.Guid, thumb.RawFormat.Guid);
            }
            Assert.True(File.Exists(thumbs + "\\GrayPagesImages\\black.png"));
        }

        [Fact]
        public void GetColorRectangleOptimalTestFramesTheColour()
        {
            // The picture ends at column 250, inside the square, and its odd height leaves the
            // last row without one below it.
            AssertFramesTheSquare(manipulator.GetColorRectangleOptimalTest(TestData.Picture("optimal.png", 251, 843, Color.Red), 2), 150);

            // A picture without colour gives an empty rectangle.
            Assert.Equal(Rectangle.Empty, manipulator.GetColorRectangleOptimalTest(TestData.Picture("gray.png", 595, 842, Color.Gray), 2));
        }

        [Fact]
        public void GetColorRectangleTestFramesTheColour()
        {
            // An odd width leaves the last column without one beside it.
            AssertFramesTheSquare(manipulator.GetColorRectangleTest(TestData.Picture("rectangle.png", 841, 597, Color.Red), 2));
        }

        /// <summary>
        /// The pictures' square stands at (100, 100) and is 200 wide and high; the scans sample
        /// every second pixel. A picture less than 300 wide cuts the square to the given width.
        /// </summary>
        private static void AssertFramesTheSquare(Rectangle found, int width = 200)
        {
            Assert.InRange(found.X, 98, 102);
            Assert.InRange(found.Y, 98, 102);
            Assert.InRange(found.Width, width - 4, width + 2);
            Assert.InRange(found.Height, 196, 202);
        }

        [Fact]
        public void LoadImageTakesOnlyPictureExtensions()
        {
            string picture = TestData.Picture("Scan.PNG", 400, 400, Color.Orange);
            using (Bitmap loaded = manipulator.LoadImage(picture))
            {
                Assert.Equal(new Size(400, 400), loaded.Size);
            }

            string text = Path.Combine(TestData.Folder, "notes.txt");
            File.WriteAllText(text, "page");
            ApplicationException error = Assert.Throws<ApplicationException>(() => manipulator.LoadImage(text));
            Assert.Equal("File not supported", error.Message);
        }

        [Fact]
        public void LoadResizeResampleImageFitsAndCentresThePicture()
        {
            // 800 x 400 into 300 x 424: the picture becomes 300 x 150, 137 pixels from the top,
            // so its square spans rows 174 to 249.
            using (Bitmap fitted = manipulator.LoadResizeResampleImage(new Size(300, 424), TestData.Picture("wide.png", 800, 400, Color.Orange)))
            {
                Assert.Equal(new Size(300, 424), fitted.Size);
                Assert.Equal(Color.White.ToArgb(), fitted.GetPixel(60, 165).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), fitted.GetPixel(60, 212).ToArgb());
                Assert.Equal(Color.White.ToArgb(), fitted.GetPixel(60, 260).ToArgb());
            }
        }
    }
}
