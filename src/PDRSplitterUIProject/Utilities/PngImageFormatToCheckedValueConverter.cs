/*
 * Maps the export image format string to a checkbox state: "png" checks it, and unchecking selects
 * "jpg".
 */
using System;
using System.Windows.Data;

namespace PDRSplitterUIProject.Utilities
{
    public class PngImageFormatToCheckedValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Requires a non-null value; every other string, including "jpg", gives false.
            if(value.ToString()=="png")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack produces only "png" or "jpg", so any other format becomes "jpg" once
            // written back.
            if ((bool)value)
            {
                return "png";
            }
            else
            {
                return "jpg";
            }
        }
    }
}
