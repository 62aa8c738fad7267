/*
 * Converts between a PDFImage and the width text shown for it. Convert shows the image width
 * capped at MaxWidth; ConvertBack parses the typed text and writes it into the PdfImage of the
 * ExportPageImageViewModel of the window named ExportPage, calling SetWidthHeight with 0 for the
 * height.
 */
using System;
using System.Linq;
using System.Windows.Data;
using PDRSplitterUIProject.ExportPageImage.View;
using PDRSplitterUIProject.ExportPageImage.ViewModel;
using System.Windows;
using System.Text.RegularExpressions;

namespace PDRSplitterUIProject.Utilities
{
    public class PDFImageToWidthConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        { 

            
            PDFImage pdfImage = (value as PDFImage);

            // Example: width 2000 with MaxWidth 1600 shows 1600, while 900 shows 900.
            return pdfImage.ImagePDFWidth<=pdfImage.MaxWidth?pdfImage.ImagePDFWidth:pdfImage.MaxWidth;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Edits the view model's own PdfImage rather than the bound value, and returns that
            // same object.
            PDFImage pdfImage = ((ExportPageImageViewModel)Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.Name == "ExportPage").DataContext).PdfImage;

            // Empty text and any text that is not all digits, such as "3.5" or "-10", set width 0.
            if (value.ToString()=="")
            {
                pdfImage.SetWidthHeight(0, 0);

            }
            else if (!(Regex.IsMatch(value.ToString(), @"^\d+$")))
            {
                pdfImage.SetWidthHeight(0, 0);
                
            }
            else if(!int.TryParse(value.ToString(), out int width) || width > pdfImage.MaxWidth)
            {
                Console.WriteLine("jeste veca je sirina");
                  // Digits that overflow int or exceed MaxWidth clamp to MaxWidth; for example,
                  // "2000" with MaxWidth 1600 gives 1600.
                  pdfImage.SetWidthHeight(pdfImage.MaxWidth,0);
                    Console.WriteLine(pdfImage.ImagePDFWidth);
            }
            else
            {
                pdfImage.SetWidthHeight(int.Parse(value.ToString()), 0);
            }
            return pdfImage;
        }
    }
}
