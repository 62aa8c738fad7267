using System.Linq;
using System.Text.RegularExpressions;

namespace PDFSplitterUtilitiesLib
{
    public static class MiscUtilities
    {
        /// <summary>
        /// Returns the page index that an image's file name carries: the last run of digits in the
        /// part after the last backslash or slash. "page12.jpg" gives 12, a name without a digit
        /// gives null.
        /// </summary>
        public static int? PDFPageNumber(this string path)
        {
            string fileName = path.Split('\\', '/').Last();
            Match number = Regex.Match(fileName, @"\d+(?=\D*$)");
            if (!number.Success) return null;
            return int.Parse(number.Value);
        }

        /// <summary>
        /// Returns the text after the last dot, lower-cased, so "Report.PDF" gives "pdf". A name
        /// without a dot is returned whole.
        /// </summary>
        public static string FindExtensionOfFile(string fileName)
        {
            return fileName.Split('.').Last().ToLower();
        }
    }
}
