/*
 * Resizes images and saves them as JPEG or PNG. Encoders are looked up through a dictionary that
 * is built lazily from the installed GDI+ encoders and keyed by lower-case MIME type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace ImageManipulatorLib
{
    public class ImageUtilities
    {
        /// <summary>
        /// Shared by all calls; it is filled on the first access to Encoders.
        /// </summary>
        private static Dictionary<string, ImageCodecInfo> encoders = null;
        private static Dictionary<string, ImageCodecInfo> Encoders
        {
            //get accessor that creates the dictionary on demand
            get
            {
                //creates the dictionary if it hasn't already been created
                if (encoders == null)
                {
                    encoders = new Dictionary<string, ImageCodecInfo>();
                }
                //generates the codecs if they haven't been generated
                if (encoders.Count == 0)
                {
                    // Filled only while empty; a duplicate MIME type among the encoders would make
                    // Add throw.
                    foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
                    {
                        encoders.Add(codec.MimeType.ToLower(), codec);
                    }
                }
                return encoders;
            }
        }

        /// <summary>
        /// Stretches the image to exactly width x height, so a 400 x 200 image resized to 100 x 100
        /// loses its aspect ratio; the caller owns and must dispose the returned bitmap.
        /// </summary>
        public static Bitmap ResizeImage(Image image, int dpi, int width, int height)
        {
            Bitmap Bmp = new Bitmap(width, height);
            Bmp.SetResolution(dpi, dpi);
            using (Graphics graphic = Graphics.FromImage(Bmp))
            {
                graphic.CompositingQuality = CompositingQuality.HighQuality;
                graphic.SmoothingMode = SmoothingMode.HighQuality;
                graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphic.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphic.DrawImage(image, 0, 0, Bmp.Width, Bmp.Height);
                return Bmp;
            }
        }

        public static void SaveAsJpeg(string path, Image image)
        {
            EncoderParameter qualityParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 80L);
            ImageCodecInfo jpegCodec = GetEncoderInfo("image/jpeg");
            // The parameterless EncoderParameters holds one slot, which the quality setting of 80
            // fills.
            EncoderParameters encoderParams = new EncoderParameters();
            encoderParams.Param[0] = qualityParam;
            image.Save(path, jpegCodec, encoderParams);
        }

        public static void SaveAsPng(string path, Image image)
        {
            image.Save(path, ImageFormat.Png);
        }

        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            // Lowering the key makes lookups case-insensitive, matching how the dictionary was
            // filled; unknown types give null.
            string lookupKey = mimeType.ToLower();

            ImageCodecInfo foundCodec = null;
            if (Encoders.ContainsKey(lookupKey))
            {
                //gets the codec
                foundCodec = Encoders[lookupKey];
            }
            return foundCodec;
        }

    }
}
