using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using PDFManipulatorLib;
using PDRSplitterUIProject.ProcesPDFLibCode;
using PDRSplitterUIProject.Utilities;

namespace PDRSplitterUIProject.ExportPageImage.ViewModel
{
    /// <summary>
    /// Exports the active page of the main window as a JPEG or PNG image. The page is measured at
    /// 300 dpi when the window opens; width, height and dpi then follow PdfImage.
    /// </summary>
    public class ExportPageImageViewModel : MVVMBaseClass
    {
        private readonly string workingDocumentLocation;
        private readonly int pageNumber;

        public ExportPageImageViewModel()
        {
            ProcessPDFPagesMVVM processPDFPages = (ProcessPDFPagesMVVM)((MainWindow)Application.Current.MainWindow).processPDFPageControl.DataContext;
            // PageNumber is zero-based, as CreateOnePagePDFDocument and SavePageAsImage take it.
            pageNumber = processPDFPages.PDFColorSplitterProjectInstance.ActivePage.PageNumber;
            workingDocumentLocation = processPDFPages.PDFWorkingDocument.WorkingDocumentLocation;

            string onePagePDFPath = PDFManipulator.CreateOnePagePDFDocument(workingDocumentLocation,
                new FileInfo(workingDocumentLocation).DirectoryName + "\\ExportedPDFPages\\", pageNumber);
            System.Drawing.Size size = PDFManipulator.GetSizeOfPdfPage(onePagePDFPath);

            PDFImage pdfImage = new PDFImage();
            pdfImage.SourceImage = new int[] { 300, size.Width, size.Height };
            pdfImage.WorkingImage = new int[] { 300, size.Width, size.Height };
            pdfImage.ImagePDFDPI = 300;
            pdfImage.PropertyChanged += new PropertyChangedEventHandler(PdfImage_PropertyChanged);
            PdfImage = pdfImage;
            Format = "jpg";

            ExportCommand = new RelayCommand(param => ExportAction(param as Window));
            CancelCommand = new RelayCommand(param => (param as Window).Close());
        }

        public RelayCommand ExportCommand
        {
            get;
            private set;
        }

        public RelayCommand CancelCommand
        {
            get;
            private set;
        }

        PDFImage pdfImage;
        /// <summary>
        /// Raises its notification on every set, also when the converters hand back the same
        /// object, so that both size boxes show the new size.
        /// </summary>
        public PDFImage PdfImage
        {
            get { return pdfImage; }
            set
            {
                pdfImage = value;
                NotifyPropertyChanged("PdfImage");
            }
        }

        string format;
        /// <summary>
        /// "jpg" or "png".
        /// </summary>
        public string Format
        {
            get { return format; }
            set
            {
                if (format != value)
                {
                    format = value;
                    NotifyPropertyChanged("Format");
                }
            }
        }

        private void PdfImage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new dpi changes the size, which the boxes bound to PdfImage show only on its
            // notification.
            if (e.PropertyName == "ImagePDFDPI")
                NotifyPropertyChanged("PdfImage");
        }

        private void ExportAction(Window window)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = "." + Format;
            dlg.Filter = Format == "png" ? "PNG Image (*.png)|*.png" : "JPEG Image (*.jpg)|*.jpg";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                PDFManipulator.SavePageAsImage(workingDocumentLocation, dlg.FileName, Format, pageNumber,
                    PdfImage.ImagePDFDPI, PdfImage.ImagePDFWidth, PdfImage.ImagePDFHeight);
                window.Close();
            }
        }
    }
}
