/*
 * Keeps a target width and height for an image in the aspect ratio of SourceImage, capped at
 * MaxWidth and MaxHeight. SourceImage and WorkingImage are int arrays whose elements 1 and 2 are
 * used as width and height. Setting either dimension goes through SetWidthHeight, which derives
 * the other side. Setting ImagePDFDPI rescales the maximums and the current size from
 * WorkingImage. SourceImage must be assigned before any of these setters run.
 */
using PDRSplitterUIProject.Utilities;
using System;

namespace PDRSplitterUIProject
{
    public class PDFImage : MVVMBaseClass
    {
        int maxWidth = 0;
        public int MaxWidth
        {
            get{ return maxWidth; }
            set { if (maxWidth != value){ maxWidth = value; NotifyPropertyChanged("MaxWidth"); }; }
        }

        int maxHeight = 0;
        public int MaxHeight
        {
            get { return maxHeight; }
            set { if (maxHeight != value) { maxHeight = value; NotifyPropertyChanged("MaxHeight"); }; }
        }

        int imagePDFWidth;
        public int ImagePDFWidth
        {
            get { return imagePDFWidth; }
            set
            {
                if(imagePDFWidth != value)
                {
                    this.SetWidthHeight(value, 0);
                }
            }
        }

        /// <summary>
        /// One argument should be non-zero; the other side comes from ratio = SourceImage[1] /
        /// SourceImage[2]. Example: for an 800x600 source the ratio is 1.333. A width of 1000 is
        /// clamped to 800, which gives a height of 600. A width of 400 gives 300. Passing 0 for
        /// both yields 0x0, and a zero SourceImage[2] makes the division throw.
        /// </summary>
        public void SetWidthHeight(int width, int height)
        {
            Console.WriteLine("neko menja nesto");
            decimal ratio = (decimal)this.SourceImage[1] / this.SourceImage[2];
            // Maximums still at 0 default to the source size, so the clamp never exceeds the
            // source.
            if (this.MaxWidth == 0) this.MaxWidth = this.SourceImage[1];
            if (this.MaxHeight == 0) this.MaxHeight = this.SourceImage[2];

            if (height == 0)
            {
                this.imagePDFWidth = width <= this.maxWidth ? width : this.MaxWidth;
                this.imagePDFHeight = (int)(this.imagePDFWidth / ratio);
            }

            if (width == 0)
            {
                this.imagePDFHeight = height <= this.maxHeight ? height : this.MaxHeight;
                this.imagePDFWidth = (int)(this.imagePDFHeight * ratio);
            }

            NotifyPropertyChanged("ImagePDFWidth");
            NotifyPropertyChanged("ImagePDFHeight");

        }

        int imagePDFHeight;
        public int ImagePDFHeight
        {
            get { return imagePDFHeight; }
            set
            {
                if (imagePDFHeight != value)
                {
                    this.SetWidthHeight(0, value);
                }
            }
        }


        public int[] WorkingImage { get; set; } // Verovatno treba samo u slucaju da se broj dpi promeni
        public int[] SourceImage { get; set; }

        int imagePDFDPI;
        public int ImagePDFDPI
        {
            set 
            {
                if(imagePDFDPI != value)
                {
                    imagePDFDPI = value;
                   
                    if (this.WorkingImage != null)
                    {
                        // Example: with WorkingImage[0] = 300 and a DPI of 150, the divisor is 2.
                        // A source width of 800 then gives a MaxWidth of 400. A DPI of 0 makes
                        // this division throw.
                        decimal inch = (decimal)this.WorkingImage[0] / value;
                        this.MaxWidth = (int)(this.SourceImage[1]/inch);
                        this.MaxHeight = (int)(this.SourceImage[2] / inch);
                        // The fields are written directly, which skips the clamping in
                        // SetWidthHeight.
                        this.imagePDFWidth = (int)(this.WorkingImage[1]/inch);
                        this.imagePDFHeight = (int)(this.WorkingImage[2] / inch);
                    }
                    NotifyPropertyChanged("ImagePDFDPI");
                    NotifyPropertyChanged("ImagePDFWidth");
                    NotifyPropertyChanged("ImagePDFHeight");
                }   
            }

            get
            {
                return imagePDFDPI;

            }
        }

        decimal imagePDFRatio;

    }

}
