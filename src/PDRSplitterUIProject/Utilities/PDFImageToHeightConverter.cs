/*
 * Converts between a PDFImage and the height text shown for it. Convert shows the image height
 * capped at MaxHeight; ConvertBack parses the typed text and writes it into the PdfImage of the
 * ExportPageImageViewModel of the window named ExportPage, calling SetWidthHeight with 0 for the
 * width.
 */
using System;
using System.Linq;
using System.Windows.Data;
using PDRSplitterUIProject.ExportPageImage.ViewModel;
using PDRSplitterUIProject.ExportPageImage.View;
using System.Windows;
using System.Text.RegularExpressions;

namespace PDRSplitterUIProject.Utilities
{
    public class PDFImageToHeightConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        { 
            PDFImage pdfImage = (value as PDFImage);

            // Example: height 1500 with MaxHeight 1200 shows 1200, while 800 shows 800.
            return (pdfImage.ImagePDFHeight <= pdfImage.MaxHeight) ? pdfImage.ImagePDFHeight : pdfImage.MaxHeight;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Edits the view model's own PdfImage, found through the open window named ExportPage,
            // and returns that same object.
            PDFImage pdfImage = ((ExportPageImageViewModel)Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.Name == "ExportPage").DataContext).PdfImage;

            // Empty text and text with anything but digits both set height 0; for example, "12a"
            // and "-5" fail the ^\d+$ pattern.
            if (value.ToString() == "")
            {
                pdfImage.SetWidthHeight(0, 0);

            }
            else if (!(Regex.IsMatch(value.ToString(), @"^\d+$")))
            {
                pdfImage.SetWidthHeight(0, 0);
                
            }
            else if (!int.TryParse(value.ToString(), out int height) || height > pdfImage.MaxHeight)
            {
                // Reached when the digits overflow int or exceed MaxHeight; for example, "1500"
                // with MaxHeight 1200 clamps to 1200.
                pdfImage.SetWidthHeight(0, pdfImage.MaxHeight);

            }
            else
            {
                pdfImage.SetWidthHeight(0, int.Parse(value.ToString()));
            }


            return pdfImage;
        }
    }
}
