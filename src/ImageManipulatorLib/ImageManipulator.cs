/*
 * Classifies image files as colour or grayscale, and loads, scales and saves them with
 * System.Drawing. CheckImageColor scales a file onto a fixed white page through
 * LoadResizeResampleImage. It passes that thumbnail to
 * ImageUnsafePixelManipulator.IsImageGrayScale, then writes it as JPEG into a gray or colour
 * subfolder. The two Test methods load a file and hand it straight to that class's rectangle
 * finders. Only LoadImage checks the extension against SUPPORTED_EXTENSIONS first.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.IO;

namespace ImageManipulatorLib
{
    public class ImageManipulator
    {
        /// <summary>
        /// Lower-case extensions without the dot; CheckImageExtension lowers the file's extension
        /// before the lookup, so "PNG" also matches.
        /// </summary>
        public static readonly string[] SUPPORTED_EXTENSIONS = { "jpg", "jpeg", "png", "gif" };

        /// <summary>
        /// Returns true when the thumbnail holds a colour sample, and saves that thumbnail before
        /// returning in both cases.
        /// </summary>
        public bool CheckImageColor(string filename, string thumbsFolder)
        {
            bool color = false;
            using Bitmap thumb = LoadResizeResampleImage(new Size(300, (int)(Math.Sqrt(2) * 300)), filename);
            // Only backslash separators are split, so the saved name is the last backslash segment
            // of the path.
            string fileName = filename.Split('\\').Last();

            // A sensitivity of 3 means a sample counts as colour if any pair of its channels
            // differs by more than 3.
            if (ImageUnsafePixelManipulator.IsImageGrayScale(thumb, 3))
            {
                SaveImage(thumb, thumbsFolder + "\\GrayPagesImages\\" + fileName);
                color = false;
            }
            else
            {
                SaveImage(thumb, thumbsFolder + "\\ColorPagesImages\\" + fileName);
                color = true;
            }

            return color;
        }


        /// <summary>
        /// Loads without LoadImage's extension check and disposes the bitmap once the rectangle is
        /// computed.
        /// </summary>
        public Rectangle GetColorRectangleTest(string fileName, int threshold)
        {
            using Bitmap image = (Bitmap)Image.FromFile(fileName);
            return ImageUnsafePixelManipulator.GetColorRectangle(image, threshold);
        }

        public Rectangle GetColorRectangleOptimalTest(string fileName, int threshold)
        {
            using Bitmap image = (Bitmap)Image.FromFile(fileName);
            return ImageUnsafePixelManipulator.GetColorRectangleOptimal(image, threshold);
        }

        //ucitava <fileName> sliku i vraca je u obliku bitmape
        public Bitmap LoadImage(string fileName)
        {
            // The check looks only at the text after the last dot: "scan.PNG" passes, while a name
            // without a dot is compared whole and fails.
            if (CheckImageExtension(fileName))
            {
                try
                {
                    return (Bitmap)Image.FromFile(fileName);
                }
                catch (Exception ex)
                {
                    // Any load failure is rethrown as ApplicationException carrying only the
                    // original message.
                    throw new ApplicationException(ex.Message);
                }
            }
            else
                throw new ApplicationException("File not supported");
        }

        /// <summary>
        /// Ucitava sliku i vraca jednu u zeljenoj dimenziji
        /// </summary>
        /// <param name="resultSize">Dimenzija koju treba da ima izlazna slika</param>
        /// <param name="fileName">Fajl o kome je rec</param>
        /// <returns></returns>
        public Bitmap LoadResizeResampleImage(Size resultSize, string fileName)
        {
            float ratio = 0;
            using Bitmap img = (Bitmap)Image.FromFile(fileName);

            // The longer side sets the scale. For the 300 x 424 target, a 600 x 1272 page gives
            // ratio 1272 / 424 = 3, so it is drawn 200 x 424 at x = 50. A 1200 x 600 image gives
            // ratio 4, so it is drawn 300 x 150 at y = 137.
            if (img.Height > img.Width)
            {
                ratio = (float)img.Height / resultSize.Height;
            }
            else
            {
                ratio = (float)img.Width / resultSize.Width;
            }
            using (Bitmap output = new Bitmap(resultSize.Width, resultSize.Height))
            {
                output.SetResolution(72, 72);
                using (Graphics gfx = Graphics.FromImage(output))
                {
                    int width = (int)(img.Width / ratio);
                    int height = (int)(img.Height / ratio);
                    gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    // The white fill shows in the margins left around the centred image.
                    gfx.FillRectangle(new SolidBrush(Color.White), 0, 0, resultSize.Width, resultSize.Height);
                    //cropping
                    gfx.DrawImage(img, (resultSize.Width - width) / 2, (resultSize.Height - height) / 2, width, height);
                }
                // Cloning to 24bpp returns a bitmap independent of output, which the using block
                // disposes; the caller owns the result.
                return output.Clone(new Rectangle(0, 0, output.Width, output.Height),PixelFormat.Format24bppRgb);
            }

        }

        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j < encoders.Length; ++j)
            {
                // The MIME match is exact and case-sensitive; null is returned when no encoder
                // matches.
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        private bool CheckImageExtension(string fileName)
        {
            if (SUPPORTED_EXTENSIONS.Contains(LastWordInDottedString(fileName).ToLower()))
                return true;
            else return false;
        }

        /// <summary>
        /// Pronalazi zadnji string isparsiran tackom u prosledjenom stringu
        /// </summary>
        /// <param name="checkString">string koji se parsira</param>
        /// <returns>string koji se nalazi poslednji u podeljenom stringu, ako string ne sadrzi . onda vraca ceo string</returns>
        private string LastWordInDottedString(string checkString)
        {
            string[] splitStrings = checkString.Split('.');
            return splitStrings.Last();
        }


        private void SaveImage(Bitmap image, string fileName)
        {
            //cuva ceo fajl u izabranom formatu
            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (byte)255);
            ImageCodecInfo jpgEncoder;

            jpgEncoder = GetEncoderInfo("image/jpg");
            // Sets the caller's bitmap to 72 dpi before writing it as JPEG, whatever the extension
            // in the file name.
            image.SetResolution(72, 72);
            image.Save(fileName, ImageFormat.Jpeg);
        }


    }
}
