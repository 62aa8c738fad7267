using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;

namespace PDFManipulatorLib
{
    /// <summary>
    /// Opens a PDF file so that it can be edited and saved again.
    /// </summary>
    public static class CompatiblePdfReader
    {
        public static PdfDocument Open(string fileName)
        {
            return PdfReader.Open(fileName, PdfDocumentOpenMode.Modify);
        }
    }
}
