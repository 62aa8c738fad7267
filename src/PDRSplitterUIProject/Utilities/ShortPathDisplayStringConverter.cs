using System;
using System.Linq;
using System.Windows.Data;
using PDFSplitterUtilitiesLib;
using PDFManipulatorLib;

namespace PDRSplitterUIProject.Utilities
{
    [ValueConversion(typeof(int), typeof(int))]  
    class ShortPathDisplayStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
          
            // Turns a page's image path into a display label: the file name without its extension,
            // with the page index raised by one.
            PDFSinglePage page = value as PDFSinglePage;

            if(page!=null)
            {
                string pathName = page.PageImagePath;
                
                //20141007-09G0019_46-26.jpg

                string fileNameWithNumber = pathName.Split('\\').Last();

                // A file name without a page index is treated as an error and thrown rather than
                // shown.
                int? existPageOrderNumber=PDFSplitterUtilitiesLib.MiscUtilities.PDFPageNumber(fileNameWithNumber);

                
                  if (existPageOrderNumber!=null )
                  {
                     // Image files are numbered by their index in the image directory, so adding 1
                     // gives the number shown. For example, index 4 is shown as 5. Only the last
                     // occurrence is the index, so digits earlier in the name stay.
                     int numberStart = fileNameWithNumber.LastIndexOf(existPageOrderNumber.ToString());
                     string modifiedFileName= fileNameWithNumber.Remove(numberStart, existPageOrderNumber.ToString().Length)
                          .Insert(numberStart, (existPageOrderNumber+1).ToString()

                          );

                     //we can subString actual number because number is index of page in image directory 
                     //not page number on pdf because 
                      return modifiedFileName.Substring(0,modifiedFileName.LastIndexOf('.'));
                  }
                  else
                  {
                      throw new ApplicationException("Number value of page adress is null");
                  }
        }

            // Any value that is not a PDFSinglePage yields an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way converter: labels are never turned back into pages.
            throw new NotSupportedException();

            
        }
    }
}
