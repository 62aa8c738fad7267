/*
 * A multi-value converter whose Convert and ConvertBack both throw NotSupportedException, so any
 * binding that uses it fails in either direction. ConvertBack first writes its target type array
 * to the console.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace PDRSplitterUIProject.Utilities
{
    public class WidthToHeightValueConverter : IMultiValueConverter
    {

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            Console.WriteLine(targetTypes);
            throw new NotSupportedException();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
