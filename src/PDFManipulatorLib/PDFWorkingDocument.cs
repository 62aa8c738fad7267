/*
 * Holds one opened PDF for the application. The constructor passes the source file to
 * PDFManipulator.CreateTempFileSistem, which clears earlier project folders, saves a backup copy
 * in a fresh project folder and records its path. The instance then keeps both the original and
 * the backup locations. ProcessPDFWorkingDocument later splits that backup into one PDF per page,
 * and PDFManipulator.MergePages reads those files. PDFManipulator keeps its paths in static
 * fields, so creating another instance deletes the previous one's temporary folders and repoints
 * those paths.
 */
using System;
using System.IO;
using PdfSharpCore.Pdf;
using System.Collections.ObjectModel;
using System.Linq;

namespace PDFManipulatorLib
{
    public class PDFWorkingDocument
    {
        public PDFWorkingDocument(string fileName)
        {
            WorkingDocument = PDFManipulator.CreateTempFileSistem(fileName);
            // Starts empty, and nothing in this class fills it.
            AllPages = new ObservableCollection<PDFSinglePage>();
            OriginalDocumentLocation = WorkingDocument.FullPath;
            OriginalDocumentName = OriginalDocumentLocation.Split('\\').Last();
            // Must be read after CreateTempFileSistem, which sets WorkingPdfPath to the new backup
            // file.
            WorkingDocumentLocation = PDFManipulator.WorkingPdfPath;
            // Later page work reopens the backup file from disk rather than using this object.
            WorkingDocument.Close();
        }

        private ObservableCollection<PDFSinglePage> allPages;
        public ObservableCollection<PDFSinglePage> AllPages
        {
            get { return allPages; }
            set { allPages = value; }
        }

        private string originalDocumentLocation;
        public string OriginalDocumentLocation
        {
            get { return originalDocumentLocation; }
            private set { originalDocumentLocation = value; }
        }

        private string originalDocumentName;
        public string OriginalDocumentName
        {
            get { return originalDocumentName; }
            private set { originalDocumentName = value; }
        }

        private string userDocumentName;
        public string UserDocumentName
        {
            get { return userDocumentName; }
            set { userDocumentName = value; }
        }

        private PdfDocument workingDocument;
        public PdfDocument WorkingDocument
        {
            get { return workingDocument; }
            private set { workingDocument = value; }
        }

        private string workingDocumentLocation;
        public string WorkingDocumentLocation
        {
            get { return workingDocumentLocation; }
            set { workingDocumentLocation = value; }
        }

        /// <summary>
        /// Clears working document folder with temporary data
        /// </summary>
        public static void ClearTempFileSistem()
        {
            PDFManipulator.DeleteTempFileSistem();
        }

        /// <summary>
        /// This function prepares single page PDF documents of the working document
        /// </summary>
        public void ProcessPDFWorkingDocument()
        {
            DirectoryInfo di = new FileInfo(this.WorkingDocumentLocation).Directory;
            if (di != null)
            {
                // Splits the file at the static WorkingPdfPath, which matches this instance's
                // WorkingDocumentLocation only while no newer instance has been created.
                PDFManipulator.SplitWorkingPDFDocumentToSinglePageDocuments();              
            }
        }
    }
}
