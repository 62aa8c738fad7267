using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
namespace ImageManipulatorLib
{
    public class ImageUnsafePixelManipulator
    {

        /// <summary>
        /// Vraca pravougaonik koji obuhvata obojene piksele, proverava se svaki drugi piksel
        /// </summary>
        /// <param name="image">Slika o kojoj se govori</param>
        /// <param name="threshold">Prag za razlikovanje</param>
        /// <returns></returns>
        unsafe internal static Rectangle GetColorRectangle(Bitmap image, int threshold)
        {
            Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
            // Cloning to 24bpp makes every pixel exactly 3 bytes, which the index arithmetic
            // relies on, whatever the source format was. LockBits asks for 24bpp as well, since
            // libgdiplus's Clone keeps the source format.
            using Bitmap modifiableImage = image.Clone(rect, PixelFormat.Format24bppRgb);
            //koristicu min i max vrednost za pixele
            uint minX = uint.MaxValue, minY = uint.MaxValue, maxX = 0, maxY = 0;
            bool skip = false;
            Rectangle crop;

            System.Drawing.Imaging.BitmapData bitmapData = modifiableImage.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            IntPtr ptrFirstPixel = bitmapData.Scan0;
            int bytes = bitmapData.Stride * modifiableImage.Height;
            byte[] rgbValues = new byte[bytes];
            // The tests read this copy, while the marks are written through the pointer into the
            // locked bitmap. So marking never changes a later test.
            Marshal.Copy(ptrFirstPixel, rgbValues, 0, bytes);

            // The skipped samples read the next column, so the last column of an odd width is left
            // out.
            for (uint currentLine = 0; currentLine + 1 < modifiableImage.Width; currentLine += 2)
            {
                for (uint pixel = 0; pixel < modifiableImage.Height; pixel += 2)
                {
                    skip = !skip;
                    int index = (int)(pixel * bitmapData.Stride + (currentLine + Convert.ToInt32(skip)) * 3);
                    byte* currentPixel = (byte*)(ptrFirstPixel + index);
                    Color pix = Color.FromArgb(rgbValues[index], rgbValues[index + 1], rgbValues[index + 2]);

                    if (Math.Abs(pix.R - pix.G) > threshold || Math.Abs(pix.G - pix.B) > threshold || Math.Abs(pix.R - pix.B) > threshold)
                    {
                        *(currentPixel + 2) = 255;
                        *(currentPixel + 1) = 45;

                        //pronalazi minimalnu i maksimalnu vrednost pixela za izsecak
                        if (currentLine < minX)
                            minX = currentLine;
                        if (currentLine > maxX)
                            maxX = currentLine;
                        if (pixel < minY)
                            minY = pixel;
                        if (pixel > maxY)
                            maxY = pixel;
                    }
                }
            }

            //da ne bi pukla aplikacija ovde
            if (minX == uint.MaxValue || minY == uint.MaxValue)
            {
                // With no coloured sample the max values stay 0 and the result is an empty
                // rectangle at the origin.
                minX = 0;
                minY = 0;
            }

            Point ptmin = new Point((int)minX, (int)minY);
            // Width and height are max minus min, so the last coloured column and row are outside
            // the rectangle.
            crop = new Rectangle(ptmin, new Size((int)(maxX - minX), (int)(maxY - minY)));

            //vraca bitmapu u normalno stanje
            modifiableImage.UnlockBits(bitmapData);
            modifiableImage.Save(Path.Combine(Path.GetTempPath(), "generisana.jpg"), ImageFormat.Jpeg);
            return crop;
        }

        /// <summary>
        /// Isto sto i prethodna samo sto trazi najbolju mogucu slucajnost dok trazi izdvojeni deo, 
        /// </summary>
        /// <param name="image">Slika o kojoj se govori</param>
        /// <param name="threshold">Prag za razlikovanje</param>
        /// <returns></returns>
        unsafe internal static Rectangle GetColorRectangleOptimal(Bitmap image, int threshold)
        {
            // This full greyscale pass runs first, so images without colour never reach the edge
            // scans.
            if (IsImageGrayScale(image, threshold))
                return new Rectangle(0, 0, 0, 0);

            Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
            int minY = 0, minX = 0, maxX = 0, maxY = 0;
            using Bitmap toCheck = image.Clone(rect, PixelFormat.Format24bppRgb);
            bool skip = false;

            BitmapData bitmapData = toCheck.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            IntPtr ptrFirstPixel = bitmapData.Scan0;
            int bytes = bitmapData.Stride * toCheck.Height;
            byte[] rgbValues = new byte[bytes];

            Marshal.Copy(ptrFirstPixel, rgbValues, 0, bytes);

            // The skipped samples read the next row, so the last row of an odd height is left out.
            for (int currentLine = 0; currentLine + 1 < toCheck.Height; currentLine += 2)
            {
                for (int pixel = 0; pixel < toCheck.Width; pixel += 2)
                {
                    skip = !skip;
                    int index = (currentLine + Convert.ToInt32(skip)) * bitmapData.Stride + pixel * 3;
                    Color pix = Color.FromArgb(rgbValues[index], rgbValues[index + 1], rgbValues[index + 2]);

                    if (Math.Abs(pix.R - pix.G) > threshold || Math.Abs(pix.G - pix.B) > threshold || Math.Abs(pix.R - pix.B) > threshold)
                    {
                        //moze da se desi da imamo karaktere velicine 4pt, sa velikom slucajnoscu ce biti bar jedan 
                        //uhvacen, i onda uzimamo burazeru koji pokriva sve tekstove u pravougaoniku umesto svega posotjeceg teksta 
                        minY = currentLine;
                        // Setting the outer counter past its limit ends the outer loop too, and
                        // the inner break ends the current row.
                        currentLine = toCheck.Height;
                        break;
                    }
                }
            }

            // The bottom scan runs only down to minY, so it never covers rows already passed by
            // the top scan.
            for (int currentLine = toCheck.Height - 1; currentLine > minY; currentLine -= 2)
            {
                for (int pixel = toCheck.Width; pixel > 0; pixel -= 2)
                {
                    skip = !skip;
                    // pixel runs from the width down to 1, so the column read is pixel - 1.
                    int index = currentLine * bitmapData.Stride + (pixel - 1) * 3;
                    Color pix = Color.FromArgb(rgbValues[index], rgbValues[index + 1], rgbValues[index + 2]);

                    if (Math.Abs(pix.R - pix.G) > threshold || Math.Abs(pix.G - pix.B) > threshold || Math.Abs(pix.R - pix.B) > threshold)
                    {
                        maxY = currentLine;
                        //break
                        currentLine = 0;
                        break;
                    }
                }
            }

            for (int pixel = 0; pixel < toCheck.Width; pixel += 2)
            {
                // The column scans are limited to the rows between minY and maxY found above.
                for (int currentLine = minY; currentLine < maxY; currentLine += 2)
                {
                    skip = !skip;
                    int index = currentLine * bitmapData.Stride + pixel * 3;
                    Color pix = Color.FromArgb(rgbValues[index], rgbValues[index + 1], rgbValues[index + 2]);
                    if (Math.Abs(pix.R - pix.G) > threshold || Math.Abs(pix.G - pix.B) > threshold || Math.Abs(pix.R - pix.B) > threshold)
                    {
                        minX = pixel;
                        //break
                        pixel = toCheck.Width;
                        break;
                    }
                }
            }

            for (int pixel = toCheck.Width - 1; pixel > minX; pixel -= 2)
            {
                for (int currentLine = maxY; currentLine > minY; currentLine -= 2)
                {
                    skip = !skip;
                    int index = currentLine * bitmapData.Stride + pixel * 3;
                    Color pix = Color.FromArgb(rgbValues[index], rgbValues[index + 1], rgbValues[index + 2]);
                    if (Math.Abs(pix.R - pix.G) > threshold || Math.Abs(pix.G - pix.B) > threshold || Math.Abs(pix.R - pix.B) > threshold)
                    {
                        maxX = pixel;
                        //break
                        pixel = 0;
                        break;
                    }
                }
            }

            // Any edge that was not found stays 0, so the width or height can come out zero or
            // negative.
            Rectangle crop = new Rectangle(minX, minY, maxX - minX, maxY - minY);
            toCheck.UnlockBits(bitmapData);
            return crop;
        }

        /// <summary>
        /// Returns false at the first sample whose three channel differences include one over
        /// sensitivity. The sampling pattern is the same as in GetColorRectangle. The break leaves
        /// only the current row, but once gray is false it is never set back. Unmatched samples are
        /// painted on a private clone, so the caller's bitmap is left unchanged.
        /// </summary>
        unsafe public static bool IsImageGrayScale(Bitmap image, int sensitivity)
        {
            Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
            bool gray = true;
            using Bitmap toCheck = image.Clone(rect, PixelFormat.Format24bppRgb);
            bool skip = false;
            BitmapData bitmapData = toCheck.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            IntPtr ptrFirstPixel = bitmapData.Scan0;
            int bytes = bitmapData.Stride * toCheck.Height;
            byte[] rgbValues = new byte[bytes];
            Marshal.Copy(ptrFirstPixel, rgbValues, 0, bytes);

            // The skipped samples read the next row, so the last row of an odd height is left out.
            for (uint currentLine = 0; currentLine + 1 < toCheck.Height; currentLine += 2)
            {
                for (uint pixel = 0; pixel < toCheck.Width; pixel += 2)
                {
                    skip = !skip;
                    int index = (int)((currentLine + Convert.ToInt32(skip)) * bitmapData.Stride + (pixel * 3));
                    byte* currentPixel = (byte*)(ptrFirstPixel + index);
                    Color pix = Color.FromArgb(rgbValues[index], rgbValues[index + 1], rgbValues[index + 2]);

                    if (Math.Abs(pix.R - pix.G) > sensitivity || Math.Abs(pix.G - pix.B) > sensitivity || Math.Abs(pix.R - pix.B) > sensitivity)
                    {
                        //na prvi nek false
                        gray = false;
                        break;
                    }
                    *(currentPixel + 2) = 255;
                    *(currentPixel + 1) = 45;
                }
            }
            toCheck.UnlockBits(bitmapData);
            return gray;
        }
    }
}
