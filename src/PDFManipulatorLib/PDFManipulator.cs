using System;
using System.Linq;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using System.IO;
using GhostscriptSharp;
using GhostscriptSharp.Settings;
using System.Drawing;
using System.Threading;
using PDFSplitterUtilitiesLib;
using ImageManipulatorLib;

namespace PDFManipulatorLib
{
    /// <summary>
    /// All paths are static, so only one project is active per process; CreateTempFileSistem must
    /// run before the split, merge, render and size calls or their folder paths are empty.
    /// </summary>
    public class PDFManipulator
    {
        private static string allPagesImagesFolderPath = string.Empty;

        // Path to the folder witch contains the exported page images
        private static string exportedPDFPageImagesFolderPath = string.Empty;  

        // Path to the folder witch contains the exported images converted from PDF
        private static string exportedImagesWorkingFolderPath = string.Empty;

        // Path to the folder witch contains the single page PDF documents
        private static string allPagesPDFFolderPath = string.Empty;   

        private static string workingPdfPath;
        public static string WorkingPdfPath
        {
            get { return workingPdfPath; }
            private set { workingPdfPath = value; }
        }

        /// <summary>
        /// Create working document in program folder -> faster access
        /// </summary>
        public static PdfDocument CreateTempFileSistem(string fileName)
        {
            // Earlier project folders are removed first, so any working copy from a previous open
            // stops existing once a new file is opened.
            DeleteTempFileSistem();
            // A fresh GUID names each project folder, so a leftover folder that could not be
            // deleted never collides with the new one.
            string projectId = Guid.NewGuid().ToString();

            PdfDocument document = CompatiblePdfReader.Open(fileName);
            // Only the part after the last backslash is kept; a path with no backslash stays
            // whole.
            document.Info.Title = fileName.Split('\\').Last();
           
            string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string projectBackupAppPath = appPath + @"\AgenzziaPDFSplitter\temp\pdf_backup\Project_" + projectId;

            if (!Directory.Exists(appPath + @"\AgenzziaPDFSplitter"))
            {
                Directory.CreateDirectory(appPath + @"\AgenzziaPDFSplitter");
            }

            // This checks and creates temp directly under the application data folder, not under
            // the program folder; the real project folder is still made because CreateDirectory
            // builds every missing parent.
            if (!Directory.Exists(appPath + @"\temp"))
            {
                Directory.CreateDirectory(appPath + @"\temp");
                Directory.CreateDirectory(appPath + @"\temp\pdf_backup");
            }

            Directory.CreateDirectory(projectBackupAppPath);

            allPagesImagesFolderPath = projectBackupAppPath + @"\AllPagesImages";
            exportedPDFPageImagesFolderPath = projectBackupAppPath + @"\ExportedPDFPages";
            // These two paths end in a backslash because callers append file names straight onto
            // them; the other two do not, so GetSizeOfPdfPage adds its own.
            exportedImagesWorkingFolderPath = projectBackupAppPath + @"\ExportedImagesWorking\";
            allPagesPDFFolderPath = projectBackupAppPath + @"\AllPagesPDF\";

            Directory.CreateDirectory(allPagesImagesFolderPath);
            Directory.CreateDirectory(allPagesPDFFolderPath);
            Directory.CreateDirectory(exportedPDFPageImagesFolderPath);
            Directory.CreateDirectory(exportedImagesWorkingFolderPath);

            string projectBackupAppPathFile = appPath + @"\AgenzziaPDFSplitter\temp\pdf_backup\Project_" +
                                              projectId + @"\" + projectId + @"_backup.pdf";

            // The path is set before saving, so if Save throws it already points at a file that
            // may not exist.
            WorkingPdfPath = projectBackupAppPathFile;
            document.Save(projectBackupAppPathFile);
            return document;
        }

        /// <summary>
        /// Clears all temporary data
        /// </summary>
        public static void DeleteTempFileSistem()
        {
            string projectBackupAppPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                          @"\AgenzziaPDFSplitter\temp\pdf_backup";

            if (!Directory.Exists(projectBackupAppPath)) return;

            var di = new DirectoryInfo(projectBackupAppPath);
            var directories = di.EnumerateDirectories();
            try
            {
                // The first folder that throws an IOException stops the loop, so later project
                // folders are left in place and no error reaches the caller.
                foreach (var dir in directories)      
                {
                    Directory.Delete(dir.FullName, true);
                }
            }
            catch (IOException ex)
            {
                Thread.Sleep(0);
            }                  
        }

        /// <summary>
        /// Split every page from PDF Document to single PDF page. This function generates PDF copies of all PDF pages in project working folder.
        /// </summary>
        public static void SplitWorkingPDFDocumentToSinglePageDocuments()
        {
            // Import mode is needed because PdfSharp only lets pages be added to another document
            // from a document opened for import.
            PdfDocument workingDocument = PdfReader.Open(WorkingPdfPath, PdfDocumentOpenMode.Import);
            for (int i = 0; i < workingDocument.PageCount; i++)
            {
                PdfDocument singlePagePdfDocument = new PdfDocument();
                singlePagePdfDocument.Version = workingDocument.Version;
                singlePagePdfDocument.Info.Title = String.Format("Page {0} of {1}", (i + 1).ToString(), workingDocument.Info.Title);
                singlePagePdfDocument.Info.Creator = workingDocument.Info.Creator;
                singlePagePdfDocument.AddPage(workingDocument.Pages[i]);
                // File names are one-based, page_1.pdf for index 0; MergePages relies on this
                // naming to find pages.
                singlePagePdfDocument.Save(allPagesPDFFolderPath + @"page_" + (i + 1).ToString() + ".pdf");
            }
        }

        /// <summary>
        /// This function creates an independent, single page PDF document of the pdf working document 
        /// </summary>
        /// <param name="workingDocumentLocation">PDF working document location</param>
        /// <param name="destinationFolderName">Destination folder path</param>
        /// <param name="pageNum">Page index</param>
        /// <returns>Returns PDF page path</returns>
        public static string CreateOnePagePDFDocument(string workingDocumentLocation, string destinationFolderName, int pageNum)
        {
            try
            {
                PdfDocument workingDocument = PdfReader.Open(workingDocumentLocation, PdfDocumentOpenMode.Import);
                PdfDocument singlePagePdfDocument = new PdfDocument();
                singlePagePdfDocument.Version = workingDocument.Version;
                // pageNum is zero-based, so index 4 gives the title "Page 5" and the file
                // page_5.pdf.
                singlePagePdfDocument.Info.Title = String.Format("Page {0}", (pageNum + 1));
                singlePagePdfDocument.Info.Creator = workingDocument.Info.Creator;
                singlePagePdfDocument.AddPage(workingDocument.Pages[pageNum]);

                string pdfPath = destinationFolderName + @"page_" + (pageNum + 1).ToString() + ".pdf"; ;
                singlePagePdfDocument.Save(pdfPath);
                return pdfPath;
            }
            catch (Exception excep)
            {
                // The rethrow keeps the original stack trace; the catch adds nothing else.
                throw;
            }
        }
        
        /// <summary>
        /// Saves every page of PDF document as JPEG image file
        /// </summary>
        /// <param name="sourceDocumentPath">Source document path</param>
        /// <param name="outputImagesFolderPath">Destination folder</param>
        /// <param name="pageCount">Number of pages to save</param>
        public static void ConvertToImages(string sourceDocumentPath, string outputImagesFolderPath, int pageCount)
        {
            // Ghostscript replaces %d with the one-based page number, so page 1 becomes page1.jpg;
            // the folder path must end with a separator.
            GhostscriptWrapper.GeneratePageThumbs(sourceDocumentPath, outputImagesFolderPath + @"page%d.jpg", 1, pageCount, 72, 72);
        }

        /// <summary>
        /// Saves one page of PDF document as JPEG image file
        /// </summary>
        /// <param name="sourceDocumentPath">Source document path</param>
        /// <param name="outputImagesFolderPath">Destination folder</param>
        /// <param name="page">Page that needs to be saved as JPEG image</param>
        public static void ConvertToSingleImage(string sourceDocumentPath, string outputImagesFolderPath, int page)
        {
            // The file name uses the zero-based index but Ghostscript gets index + 1, so index 0
            // renders page 1 into page0.jpg.
            GhostscriptWrapper.GeneratePageThumb(sourceDocumentPath, outputImagesFolderPath + @"page" + page + @".jpg", page + 1, 72, 72);
        }

        /// <summary>
        /// Exports single page of PDF document to image file
        /// </summary>
        /// <param name="sourceDocumentPath">Source document path</param>
        /// <param name="exportImagePath">Destination image path</param>
        /// <param name="pageNum">Page that needs to be exported as image</param>
        /// <param name="dpiWidth">Resolution on X axis</param>
        /// <param name="dpiHeight">Resolution on Y axis</param>
        public static void ExportSingleImage(string sourceDocumentPath, string exportImagePath, int pageNum, int dpiWidth, int dpiHeight)
        {
            // pageNum goes to Ghostscript unchanged, so it must be one-based here, unlike the
            // method above.
            GhostscriptWrapper.GeneratePageThumb(sourceDocumentPath, exportImagePath, pageNum, dpiWidth, dpiHeight);
        }

        /// <summary>
        /// Exports PDF page as JPEG or PNG image with specified dpi resolution
        /// </summary>
        /// <param name="sourceDocumentPath">Source document path</param>
        /// <param name="exportImagePath">Destination image path</param>
        /// <param name="format">Type of image</param>
        /// <param name="pageNum">Page that needs to be exported as image</param>
        /// <param name="dpi">Resolution on X and Y axis</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        public static void SavePageAsImage(string sourceDocumentPath, string exportImagePath, string format, int pageNum, int dpi, int width, int height)
        {
            GhostscriptSettings settings = new GhostscriptSettings();
            settings.Device = GhostscriptSharp.Settings.GhostscriptDevices.png16m;
            // Rendering is fixed at 300 dpi and PNG whatever format or dpi is asked for; the dpi
            // value only reaches the resize step.
            settings.Resolution = new Size(300, 300);
            settings.Page = new GhostscriptPages() { AllPages = false, Start = (pageNum + 1), End = (pageNum + 1) };
            settings.Size = new GhostscriptPageSize() { Manual = new Size(width, height) };
            string path = String.Format("{0}Page{1}.png", exportedImagesWorkingFolderPath, pageNum);
            GhostscriptWrapper.GenerateOutput(sourceDocumentPath, path, settings);
            // The short pause gives the rendered file time to be ready before it is opened.
            Thread.Sleep(100);
            using (var bmp = (Bitmap)Image.FromFile(path))
            {
                using (var resizedBmp = ImageUtilities.ResizeImage(bmp, dpi, width, height))
                {
                    // The extension match is case-sensitive and exact, so "page.JPG" or
                    // "page.jpeg" throws.
                    if (exportImagePath.Split('.').Last() == "jpg")
                    {
                        ImageUtilities.SaveAsJpeg(exportImagePath, resizedBmp);

                    }
                    else if (exportImagePath.Split('.').Last() == "png")
                    {
                        ImageUtilities.SaveAsPng(exportImagePath, resizedBmp);
                    }
                    else
                    {
                        throw new ApplicationException("Unknown Image Format");
                    }

                }
            }

        }

        /// <summary>
        /// Merges selected pages into single PDF Document
        /// </summary>
        /// <param name="documentPath">New PDF file location</param>
        /// <param name="pagesIndexes">Selected pages indexes</param>
        /// <returns>
        /// Returns true if operation has succeded and false if not;
        /// </returns>
        public static bool MergePages(string documentPath, int[] pagesIndexes)
        {
            // An empty selection reports success without writing any file.
            if (pagesIndexes.Length == 0) return true;
            PdfDocument mergedDocument = new PdfDocument();
            foreach (var pageNum in pagesIndexes)
            {
                int pageNumber = pageNum + 1;
                string pdfPath = allPagesPDFFolderPath + @"page_" + pageNumber + ".pdf";
                // Each index is zero-based and reads page_{index+1}.pdf, so
                // SplitWorkingPDFDocumentToSinglePageDocuments must have run first; a duplicate
                // index adds that page twice.
                PdfDocument singlePdfDocument = PdfReader.Open(pdfPath, PdfDocumentOpenMode.Import);
                PdfPage existingPage = singlePdfDocument.Pages[0];
                mergedDocument.AddPage(existingPage);
            }
            try
            {
                mergedDocument.Save(documentPath);

                return true;          
            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception type and stack trace are lost.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns size of the first page from pdf document 
        /// </summary>
        /// <param name="pathToDocument">PDF document location</param>
        /// <returns>
        /// Returns size of PDF page in pixels
        /// </returns>
        public static Size GetSizeOfPdfPage(string pathToDocument)
        {
            Size size = new Size(0, 0);
            string imagePath = exportedPDFPageImagesFolderPath + @"\imagesize.jpg";
            // Page 1 is rendered at 300 dpi, so the size is in pixels at that resolution: a 612 by
            // 792 point page gives about 2550 by 3300.
            ExportSingleImage(pathToDocument, imagePath, 1, 300, 300);         
            using (Bitmap bitmap = new Bitmap(imagePath))
            {

                // The size is read from a copy so the file can be deleted afterwards, though the
                // using blocks already release both bitmaps.
                using (Bitmap image = new Bitmap(bitmap))
                {
                    size = image.Size;
                    image.Dispose();
                }


            }
            if (File.Exists(imagePath)) File.Delete(imagePath);
            return size;
        }
    }
}
