/*
 * Drives the page-splitting screen of a WPF app. It turns a chosen PDF into one image file per
 * page, shows those pages in a gray list and a color list, and writes the two lists out as
 * separate PDFs. Setting PDFPath starts a load: a background task renders the page images into a
 * working document, and once autoEvent is signaled, ProcessPages copies them on the UI thread into
 * the project's AllPages, which both CollectionViewSources filter by PageColorMode.
 * AutoProcessAction then classifies every page in parallel, the manual commands move or delete
 * single pages, and SavePdfDocuments merges each list by page number. The cts and cancelationToken
 * fields are reused by whichever load or classification run started last, and SetActiveImage is
 * how every action changes the shown page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PDRSplitterUIProject.Utilities;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using PDFSplitterUtilitiesLib;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.ObjectModel;
using PDFManipulatorLib;
using System.Windows.Data;
using System.Windows.Controls;
using ProjectManipulatorLib;
using System.IO;
using System.Windows;
using System.Drawing;
using ImageManipulatorLib;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.ComponentModel;
using System.Collections.Specialized;
using PDRSplitterUIProject.ExportPageImage.View;
using PDRSplitterUIProject.MainWindowCode;

namespace PDRSplitterUIProject.ProcesPDFLibCode
{
    /// <summary>
    /// Keeps no page list of its own, only two filtered views over
    /// PDFColorSplitterProjectInstance.AllPages, so a page's list is decided solely by its
    /// PageColorMode. Gray puts it in GrayPages and Color puts it in ColorPages. Any other mode,
    /// such as None or the two deleted modes, hides it from both lists.
    /// </summary>
    public class ProcessPDFPagesMVVM : MVVMBaseClass
    {
        #region Fields
        /// <summary>
        /// Each command below is built in the constructor from an action and one of the Can...
        /// properties, which tells the command whether it may run.
        /// </summary>
        private readonly RelayCommand autoProcessPDFCommand;
        private readonly RelayCommand colorIndikatorChangeCommand;
        private readonly RelayCommand colorListClickCommand;
        private readonly RelayCommand grayListClickCommand;
        private readonly RelayCommand mouseWheelChangePageThumbCommand;
        private readonly RelayCommand nextPageCommmand;
        private readonly RelayCommand previousPageCommand;
        private readonly RelayCommand cancelAutoProcessCommand;
        private readonly RelayCommand cancelLoadPdfDocumentCommand;

        private readonly RelayCommand grayToColorSingleCommand;
        private readonly RelayCommand grayToColorAllCommand;
        private readonly RelayCommand colorToGraySingleCommand;
        private readonly RelayCommand colorToGrayAllCommand;
        private readonly RelayCommand manualMoveToGrayCommand;
        private readonly RelayCommand manualMoveToColorCommand;
        private readonly RelayCommand removeGrayPageCommand;
        private readonly RelayCommand removeColorPageCommand;
        private readonly RelayCommand exportGrayPageImageCommand;
        private readonly RelayCommand exportColorPageImageCommand;
        private readonly RelayCommand facebookLikeCommand;
        private readonly RelayCommand twitterTwittCommand;

        /// <summary>
        /// Scheduler captured from the synchronization context of the thread that constructs this
        /// object, so work started through uiFactory runs back on that thread; ProcessPages uses it
        /// to show the first page after a load. Construction must therefore happen on a thread that
        /// has a synchronization context, such as the UI thread, or the scheduler cannot be
        /// created.
        /// </summary>
        private readonly TaskFactory uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
        //for reset event
        private readonly AutoResetEvent autoEvent = new AutoResetEvent(false);

        private string currentPageTitle;
        private bool colorIndikator;
        private Visibility colorListAnimationVisible;
        private Visibility grayListAnimationVisible;
        private Visibility pageimagetAnimationVisible;
        private string documentState;
        private string pdfPath = string.Empty;
        private int loadPDFDocumentProgressPercentValue;
        /// <summary>
        /// Pixel width of the address-bar rectangle, read when a load or save starts. The load
        /// progress handler scales its percentage to this width, so
        /// LoadPDFDocumentProgressPercentValue holds pixels, not percent.
        /// </summary>
        private double progressWidthValue;
        private ImageSource pageImageSource;
        private bool hasPages = false;
        /// <summary>
        /// Grayscale tolerance passed to the classifier, and passed as 10 minus this value to the
        /// color-rectangle finder; the constructor sets it to 8.
        /// </summary>
        private int sensitivityThreshold;
        private double autoProcessProgressValue;
        private bool autoProcesInProgress = false;
        private bool hasGrayPages = false;
        /// <summary>
        /// Shared by the PDF load and the auto-process run, and each start replaces both fields. A
        /// cancel command therefore acts on the source of whichever of the two runs began most
        /// recently.
        /// </summary>
        private CancellationTokenSource cts;
        private CancellationToken cancelationToken;
        private CollectionViewSource grayPages;
        private CollectionViewSource colorPages;
        private Task autoProcessImagesTask;
        private Task loadPDFDocumentTask;
        /// <summary>
        /// Working document of the current load. Its AllPages fills from the background loader and
        /// is copied into the project only after every page has been rendered.
        /// </summary>
        private PDFWorkingDocument pdfWorkingDocument;
        /// <summary>
        /// Project whose AllPages and ActivePage are what the two lists and the page preview show.
        /// </summary>
        private PDFColorSplitterProject pdfColorSplitterProjectInstance;

        #endregion

        #region Constructors
        /// <summary>
        /// Wires the project first: the PropertyChanged handler keeps the preview in step with
        /// ActivePage, and both view sources share the same AllPages collection, sorted by
        /// PageNumber, with opposite filters. ColorIndikator starts on and SensitivityThreshold
        /// starts at 8, so the first shown page gets the color overlay.
        /// </summary>
        public ProcessPDFPagesMVVM()
        {
            pdfColorSplitterProjectInstance = new PDFColorSplitterProject();
            pdfColorSplitterProjectInstance.PropertyChanged += new PropertyChangedEventHandler(PDFColorSplitterProject_PropertyChanged);
            pdfColorSplitterProjectInstance.AllPages.CollectionChanged += new NotifyCollectionChangedEventHandler(AllPagesCollectionChanged);

            GrayPages = new CollectionViewSource();
            ColorPages = new CollectionViewSource();

            // Both view sources point at the same collection, so changing a page's mode never
            // moves objects between lists; only a View.Refresh re-runs the filters over the
            // changed modes.
            GrayPages.Source = pdfColorSplitterProjectInstance.AllPages;
            GrayPages.SortDescriptions.Add(new SortDescription("PageNumber", ListSortDirection.Ascending));
            GrayPages.Filter += new FilterEventHandler(GrayPages_Filter);

            ColorPages.Source = pdfColorSplitterProjectInstance.AllPages;
            ColorPages.SortDescriptions.Add(new SortDescription("PageNumber", ListSortDirection.Ascending));
            ColorPages.Filter += new FilterEventHandler(ColorPages_Filter);

            ColorIndikator = true;
            SensitivityThreshold = 8;

            #region Relay Commands
            nextPageCommmand = new RelayCommand(param => this.NextPageAction(), param => this.CanNextPageAction);

            previousPageCommand = new RelayCommand(param => this.PreviousPageAction(), param => this.CanPreviousPageAction);

            colorIndikatorChangeCommand = new RelayCommand(param => ColorIndikatorChangeAction(), param => CanColorIndikatorChangeAction);

            // Enabled as soon as any page is loaded; the page bounds are checked again inside the
            // action before moving.
            mouseWheelChangePageThumbCommand = new RelayCommand(param => this.MouseWheelChangePageThumbAction(param), param =>this.CanChangePage);

            autoProcessPDFCommand = new RelayCommand(param => AutoProcessAction(), param => CanAutoProces);

            colorListClickCommand = new RelayCommand(param => ColorListClickAction(param), param => CanColorListClickCommand);

            grayListClickCommand = new RelayCommand(param => GrayListClickAction(param), param => CanGrayListClickCommand);

            cancelAutoProcessCommand = new RelayCommand(param => CancelAutoProcessAction(), param => CanCancelAutoProcessAction);

            grayToColorSingleCommand = new RelayCommand(param => GrayToColorSingleAction(), param => CanGrayToColorSingleAction);

            grayToColorAllCommand = new RelayCommand(param => GrayToColorAllAction(), param => CanGrayToColorAllAction);

            colorToGraySingleCommand = new RelayCommand(param => ColorToGraySingleAction(), param => CanColorToGraySingleAction);

            colorToGrayAllCommand = new RelayCommand(param => ColorToGrayAllAction(), param => CanColorToGrayAllAction);

            manualMoveToGrayCommand = new RelayCommand(param => ManualMoveToGrayAction(), param => CanManualMoveToGrayAction);

            manualMoveToColorCommand = new RelayCommand(param => ManualMoveToColorAction(), param => CanManualMoveToColorAction);

            removeGrayPageCommand = new RelayCommand(param => RemoveGrayPageAction(), param => CanRemoveGrayPage);

            removeColorPageCommand = new RelayCommand(param => RemoveColorPageAction(), param => CanRemoveColorPage);

            // The export commands reuse the remove guards, so exporting is enabled only when the
            // active page sits in the matching list.
            exportGrayPageImageCommand = new RelayCommand(param => ExportGrayPageImageAction(), param => CanRemoveGrayPage);

            exportColorPageImageCommand = new RelayCommand(param => ExportColorPageImageAction(), param => CanRemoveColorPage);

            cancelLoadPdfDocumentCommand = new RelayCommand(param => CancelLoadPdfDocumentAction(), param => CanCancelLoadPdfDocumentAction);

            facebookLikeCommand = new RelayCommand(param => FacebookLikeAction(), param => CanFacebookLikeAction);

            // Both social commands share the network-availability guard of CanFacebookLikeAction.
            twitterTwittCommand = new RelayCommand(param => TwitterTwittAction(), param => CanFacebookLikeAction);
        #endregion

            // Start state shown before any document has been chosen.
            LoadPDFDocumentProgressPercentValue = 0;
            ColorListAnimationVisible = Visibility.Hidden;
            GrayListAnimationVisible = Visibility.Hidden;
            PageimagetAnimationVisible = Visibility.Hidden;
            DocumentState = "Waiting for PDF Document";
        }

        /// <summary>
        /// Re-runs both list filters after a mode change and then moves the preview to the page
        /// after the active one, unless the active page equals the project's LastPage, in which
        /// case the same page is set again. PageNumber is used as a zero-based index into AllPages,
        /// so with active page 3 the preview goes to index 4. SetActiveImage turns an index past
        /// the end into 0.
        /// </summary>
        private void RefreshUI()
        {
            GrayPages.View.Refresh();
            ColorPages.View.Refresh();

            if(PDFColorSplitterProjectInstance.ActivePage!=PDFColorSplitterProjectInstance.LastPage)
            {
                SetActiveImage(PDFColorSplitterProjectInstance.ActivePage.PageNumber + 1);
            }
            else
            {
                
                SetActiveImage(PDFColorSplitterProjectInstance.ActivePage.PageNumber);
            }            
        }

        /// <summary>
        /// Both export commands open the same modal dialog, and no page or list is handed to it
        /// here.
        /// </summary>
        private void ExportColorPageImageAction()
        {
            OpenExportImageDialog();
        }

        private void ExportGrayPageImageAction()
        {
            OpenExportImageDialog();
        }

        /// <summary>
        /// UseShellExecute lets the shell open the address with its registered handler instead of
        /// treating it as an executable path.
        /// </summary>
        private void FacebookLikeAction()
        {
            Process.Start(new ProcessStartInfo("http://www.facebook.com") { UseShellExecute = true });
        }

        private void TwitterTwittAction()
        {
            Process.Start(new ProcessStartInfo("http://www.twitter.com") { UseShellExecute = true });
        }

        /// <summary>
        /// Shown modally and owned by the main window, so this call blocks until the dialog closes
        /// and the dialog stays above its owner.
        /// </summary>
        private void OpenExportImageDialog()
        {
            ExportPageImageWindow exportImageWindow = new ExportPageImageWindow();
            exportImageWindow.Owner = MainWindowRef;
            exportImageWindow.ShowDialog();

        }

        /// <summary>
        /// After confirmation the active page is marked ColorDeleted, which both filters reject, so
        /// it leaves the color list but stays in AllPages. RefreshUI already moves the preview, and
        /// the later SetActiveImage moves it to the page numbered one after the removed page. On
        /// the last page that index is past the end and becomes 0: with 10 pages, removing page
        /// number 9 shows page 0.
        /// </summary>
        private void RemoveColorPageAction()
        {
            if (MessageBox.Show("Are you sure?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var removedPage = PDFColorSplitterProjectInstance.ActivePage;
                PDFColorSplitterProjectInstance.ActivePage.PageColorMode = ColorMode.ColorDeleted;
                RefreshUI();
                SetActiveImage(removedPage.PageNumber+1);
            }
        }

        /// <summary>
        /// Same flow as the color removal, but the page is marked GrayDeleted and so leaves the
        /// gray list.
        /// </summary>
        private void RemoveGrayPageAction()
        {
            if (MessageBox.Show("Are you sure?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var removedPage = PDFColorSplitterProjectInstance.ActivePage;
                PDFColorSplitterProjectInstance.ActivePage.PageColorMode = ColorMode.GrayDeleted;
                RefreshUI();
                SetActiveImage(removedPage.PageNumber + 1);
            }
        }

        /// <summary>
        /// Moves the active page into the gray list whatever its current mode, including None or a
        /// deleted mode, then advances the preview through RefreshUI.
        /// </summary>
        private void ManualMoveToGrayAction()
        {
            PDFColorSplitterProjectInstance.ActivePage.PageColorMode = ColorMode.Gray;
            RefreshUI();
        }

        /// <summary>
        /// Moves the active page into the color list from any other mode, then advances the preview
        /// through RefreshUI.
        /// </summary>
        private void ManualMoveToColorAction()
        {
            PDFColorSplitterProjectInstance.ActivePage.PageColorMode = ColorMode.Color;
            RefreshUI();
        }

        /// <summary>
        /// Turns every Color page Gray, while pages in None or a deleted mode keep their mode. Both
        /// views are refreshed once for each page in AllPages rather than once at the end, and the
        /// active page stays the same.
        /// </summary>
        private void ColorToGrayAllAction()
        {
            foreach (var page in PDFColorSplitterProjectInstance.AllPages)
            {
                if (page.PageColorMode == ColorMode.Color)
                {
                    page.PageColorMode = ColorMode.Gray;
                }

                GrayPages.View.Refresh();
                ColorPages.View.Refresh();
            }
        }

        /// <summary>
        /// Unlike ManualMoveToGrayAction, this keeps the active page selected, because it refreshes
        /// the views directly instead of calling RefreshUI.
        /// </summary>
        private void ColorToGraySingleAction()
        {
            PDFColorSplitterProjectInstance.ActivePage.PageColorMode = ColorMode.Gray;
            GrayPages.View.Refresh();
            ColorPages.View.Refresh();
        }

        /// <summary>
        /// Mirror of ColorToGrayAllAction: only Gray pages become Color, and the active page stays.
        /// </summary>
        private void GrayToColorAllAction()
        {
            foreach (var page in PDFColorSplitterProjectInstance.AllPages)
            {
                if (page.PageColorMode == ColorMode.Gray)
                {
                    page.PageColorMode = ColorMode.Color;
                }

                GrayPages.View.Refresh();
                ColorPages.View.Refresh();
            }
        }

        /// <summary>
        /// Mirror of ColorToGraySingleAction, and the active page likewise stays selected.
        /// </summary>
        private void GrayToColorSingleAction()
        {
            PDFColorSplitterProjectInstance.ActivePage.PageColorMode = ColorMode.Color;
            GrayPages.View.Refresh();
            ColorPages.View.Refresh();
        }

        /// <summary>
        /// Signals the token shared with the running classification. Parallel.ForEach then stops
        /// and throws OperationCanceledException, and the catch block in AutoProcessPages resets
        /// every page's mode.
        /// </summary>
        private void CancelAutoProcessAction()
        {
            cts.Cancel();
        }

        private void CancelLoadPdfDocumentAction()
        {
            Console.WriteLine("vidimo se");
            // cts is null until MakePDFThumbs has run, and then there is no load to cancel.
            cts?.Cancel();
            
        }

        private void AllPagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Accepts only Color pages into the color list. e.Item is cast with as, so the handler
        /// expects every item in AllPages to be a PDFSinglePage.
        /// </summary>
        private void ColorPages_Filter(object sender, FilterEventArgs e)
        {
            PDFSinglePage page = e.Item as PDFSinglePage;
            if (page.PageColorMode == ColorMode.Color)
                e.Accepted = true;
            else
                e.Accepted = false;
        }

        /// <summary>
        /// Accepts only Gray pages into the gray list, under the same PDFSinglePage expectation as
        /// the color filter.
        /// </summary>
        private void GrayPages_Filter(object sender, FilterEventArgs e)
        {
            PDFSinglePage page = e.Item as PDFSinglePage;
            if (page.PageColorMode == ColorMode.Gray)
                e.Accepted = true;
            else
                e.Accepted = false;
        }

        #endregion


        #region Properties

        #region Commands
        /// <summary>
        /// The application's main window cast to MainWindow. The direct cast throws if the main
        /// window is of another type, and several methods here reach its controls and DataContext
        /// through this property.
        /// </summary>
        private static MainWindow MainWindowRef
        {
            get 
            {
                return (MainWindow)System.Windows.Application.Current.MainWindow;
            }
        }

        public RelayCommand GrayListClickCommand
        {
            get
            {
                return grayListClickCommand;
            }
        }
        
        public RelayCommand ColorListClickCommand
        {
            get 
            {
                return colorListClickCommand;
            }
        }
        
        /// <summary>
        /// Header text such as "Page 3" for zero-based page 2, set by SetActiveImage on each page
        /// change.
        /// </summary>
        public string CurrentPageTitle
        {
            get
            {
                return currentPageTitle;
            }

            set
            {
                if (currentPageTitle != value)
                {
                    currentPageTitle = value;
                    NotifyPropertyChanged("CurrentPageTitle");
                }
            }
        }

        public RelayCommand NextPageCommmand
        {
            get 
            {
                return nextPageCommmand;
            }
        }
        
        public RelayCommand PreviousPageCommand
        {
            get 
            {
                return previousPageCommand;
            }
        }

        public RelayCommand ColorIndikatorChangeCommand
        {
            get 
            {
                return colorIndikatorChangeCommand;
            }
        }
        
        public RelayCommand MouseWheelChangePageThumbCommand
        {
            get 
            {
                return mouseWheelChangePageThumbCommand;
            }
        }

        public RelayCommand AutoProcessPDFCommand
        {
            get 
            {
                return autoProcessPDFCommand;
            }
        }

        public RelayCommand GrayToColorSingleCommand
        {
            get
            {
                return grayToColorSingleCommand;
            }
        }

        public RelayCommand GrayToColorAllCommand
        {
            get
            {
                return grayToColorAllCommand;
            }
        }

        public RelayCommand RemoveGrayPageCommand
        {
            get
            {
                return removeGrayPageCommand;
            }
        }

        public RelayCommand RemoveColorPageCommand
        {
            get
            {
                return removeColorPageCommand;
            }
        }

        public RelayCommand ExportGrayPageImageCommand
        {
            get
            {
                return exportGrayPageImageCommand;
            }
        }

        public RelayCommand ExportColorPageImageCommand
        {
            get
            {
                return exportColorPageImageCommand;
            }
        }

        public RelayCommand CancelAutoProcessCommand
        {
            get
            {
                return cancelAutoProcessCommand;
            }
        }

        public RelayCommand CancelLoadPdfDocumentCommand
        {
            get
            {
                return cancelLoadPdfDocumentCommand;
            }
        }

        public RelayCommand ColorToGraySingleCommand
        {
            get
            {
                return colorToGraySingleCommand;
            }
        }
        
        public RelayCommand ColorToGrayAllCommand
        {
            get
            {
                return colorToGrayAllCommand;
            }
        }
        
        public RelayCommand ManualMoveToGrayCommand
        {
            get
            {
                return manualMoveToGrayCommand;
            }
        }

        public RelayCommand ManualMoveToColorCommand
        {
            get
            {
                return manualMoveToColorCommand;
            }
        }

        public RelayCommand FacebookLikeCommand
        {
            get
            {
                return facebookLikeCommand;
            }
        }

        public RelayCommand TwitterTwittCommand
        {
            get
            {
                return twitterTwittCommand;
            }
        }
        #endregion
        
        
        public int LoadPDFDocumentProgressPercentValue
        {
            get 
            {
                return loadPDFDocumentProgressPercentValue;
            }

            set
            {
                if (loadPDFDocumentProgressPercentValue != value)
                {
                    loadPDFDocumentProgressPercentValue = value;
                    NotifyPropertyChanged("LoadPDFDocumentProgressPercentValue");
                }
            }
        }

        /// <summary>
        /// Replaced on each load; the setter is private, and only MakePDFThumbs assigns it.
        /// </summary>
        public PDFWorkingDocument PDFWorkingDocument
        {
            get
            {
                return pdfWorkingDocument;
            }
            private set
            {
                pdfWorkingDocument = value;
            }
        }

        public PDFColorSplitterProject PDFColorSplitterProjectInstance
        {
            get
            {
                return pdfColorSplitterProjectInstance;
            }
            private set
            {
                pdfColorSplitterProjectInstance = value;
            }
        }

        /// <summary>
        /// Enabled while the active page has a lower neighbour, that is, while its PageNumber is
        /// above 0.
        /// </summary>
        public bool CanPreviousPageAction
        {
            get
            {
                return PDFColorSplitterProjectInstance.AllPages.Count > 0 &&
                       PDFColorSplitterProjectInstance.ActivePage != null &&
                       PDFColorSplitterProjectInstance.ActivePage.PageNumber > 0;
            }
        }

        /// <summary>
        /// Counts the items the filtered gray view currently shows, which reflects the filter as of
        /// the last refresh or collection change.
        /// </summary>
        public bool CanGrayListClickCommand
        {
            get
            {
                return GrayPages.View.Cast<object>().Count() > 0;
            }
        }

        public bool CanColorListClickCommand
        {
            get
            {
                return ColorPages.View.Cast<object>().Count() > 0;
            }
        }
        
        public bool CanAutoProces
        {
            get
            {
                return PDFColorSplitterProjectInstance.AllPages.Count > 0;
            }
        }
        
        public bool CanChangePage
        {
            get
            {
                return PDFColorSplitterProjectInstance.AllPages.Count > 0;
            }
        }
        
        /// <summary>
        /// Enabled while the active page is not at the last index: with 10 pages, PageNumber 0 to 8
        /// allow a next page and 9 does not.
        /// </summary>
        public bool CanNextPageAction
        {
            get
            {
                return PDFColorSplitterProjectInstance.AllPages.Count > 0 &&
                       PDFColorSplitterProjectInstance.ActivePage != null &&
                       PDFColorSplitterProjectInstance.ActivePage.PageNumber < PDFColorSplitterProjectInstance.AllPages.Count - 1;
            }
        }

        public bool CanColorIndikatorChangeAction
        {
            get
            {
                return PDFColorSplitterProjectInstance.AllPages.Count > 0;
            }
        }

        /// <summary>
        /// AutoProcesInProgress is true from AutoProcessAction until AutoProcessPages either
        /// finishes or handles a cancel.
        /// </summary>
        public bool CanCancelAutoProcessAction
        {
            get
            {
                return AutoProcesInProgress;
            }
        }

        public bool CanGrayToColorSingleAction
        {
            get
            {
                return PDFColorSplitterProjectInstance.ActivePage != null && PDFColorSplitterProjectInstance.ActivePage.PageColorMode == ColorMode.Gray;
            }
        }


        /// <summary>
        /// At least one Gray page must exist, and the active page must itself be Gray, so the
        /// command is enabled only while a gray page is shown.
        /// </summary>
        public bool CanGrayToColorAllAction
        {
            get 
            {
                return PDFColorSplitterProjectInstance.AllPages.Where(page=>page.PageColorMode==ColorMode.Gray).Count()>0 &&
                       PDFColorSplitterProjectInstance.ActivePage != null && PDFColorSplitterProjectInstance.ActivePage.PageColorMode == ColorMode.Gray;
            }
        }


        public bool CanColorToGraySingleAction
        {
            get
            {
                return PDFColorSplitterProjectInstance.ActivePage!=null && PDFColorSplitterProjectInstance.ActivePage.PageColorMode == ColorMode.Color;
            }
        }
        
        public bool CanColorToGrayAllAction
        {
            get
            {
                return PDFColorSplitterProjectInstance.AllPages.Where(page => page.PageColorMode == ColorMode.Color).Count() > 0 &&
                       PDFColorSplitterProjectInstance.ActivePage != null && PDFColorSplitterProjectInstance.ActivePage.PageColorMode == ColorMode.Color;
            }
        }

        /// <summary>
        /// Enabled for any active page that is not already Gray, which includes None and deleted
        /// pages.
        /// </summary>
        public bool CanManualMoveToGrayAction
        {
            get
            {
                return PDFColorSplitterProjectInstance.ActivePage != null && PDFColorSplitterProjectInstance.ActivePage.PageColorMode != ColorMode.Gray;
            }
        }

        public bool CanManualMoveToColorAction
        {
            get
            {
                return PDFColorSplitterProjectInstance.ActivePage != null && PDFColorSplitterProjectInstance.ActivePage.PageColorMode != ColorMode.Color;
            }
        }

        /// <summary>
        /// Guards both the gray remove and the gray export commands: the active page must be Gray.
        /// </summary>
        public bool CanRemoveGrayPage
        {
            get 
            {
                return PDFColorSplitterProjectInstance.AllPages.Where(page => page.PageColorMode == ColorMode.Gray).Count() > 0 &&
                       PDFColorSplitterProjectInstance.ActivePage != null && PDFColorSplitterProjectInstance.ActivePage.PageColorMode == ColorMode.Gray;
            }
        }

        public bool CanRemoveColorPage
        {
            get
            {
                return PDFColorSplitterProjectInstance.AllPages.Where(page => page.PageColorMode == ColorMode.Color).Count() > 0 &&
                       PDFColorSplitterProjectInstance.ActivePage != null && PDFColorSplitterProjectInstance.ActivePage.PageColorMode == ColorMode.Color;
            }
        }
        

        /// <summary>
        /// Always enabled; the cancel action does nothing while cts is still null.
        /// </summary>
        public bool CanCancelLoadPdfDocumentAction
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// Checks network availability at the moment the command's enable state is queried.
        /// </summary>
        public bool CanFacebookLikeAction
        {
            get
            {
                return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
            }
        }

        /// <summary>
        /// The setter raises the notification on every assignment, even with the same value;
        /// SetActiveImage sets it to true after each page change.
        /// </summary>
        public bool HasPages
        {
            get
            {
                return hasPages;
            }
            set
            {
                hasPages = value;
                NotifyPropertyChanged("HasPages");
            }
        }

        /// <summary>
        /// Enumerates the filtered view on each read, so the cost grows with the number of pages.
        /// </summary>
        public bool HasGrayPages
        {
            get
            {
                return GrayPages.View.Cast<PDFSinglePage>().Count() > 0;
            }
        }

        public bool HasColorPages
        {
            get
            {
                return ColorPages.View.Cast<PDFSinglePage>().Count() > 0;
            }
        }

        /// <summary>
        /// Every assignment, even of the same path, notifies and immediately starts a new load
        /// through ProcessPDFDocument. The setup part of that load runs on the calling thread, and
        /// page rendering runs on a background task.
        /// </summary>
        public string PDFPath
        {
            get
            {
                return pdfPath;
            }
            set
            {
                pdfPath = value;
                this.NotifyPropertyChanged("PDFPath");
                ProcessPDFDocument();
            }
        }

        public ImageSource PageImageSource
        {
            get
            {
                return pageImageSource;
            }
            set
            {
                if (pageImageSource != value)
                {
                    pageImageSource = value;
                    NotifyPropertyChanged("PageImageSource");
                }
            }
        }

        /// <summary>
        /// When true, the preview shows the page with the detected color area marked; when false,
        /// it shows the plain page image.
        /// </summary>
        public bool ColorIndikator
        {
            get
            {
                return colorIndikator;
            }
            set
            {
                if (colorIndikator != value)
                {
                    colorIndikator = value;
                    NotifyPropertyChanged("ColorIndikator");
                }
            }
        }

        /// <summary>
        /// Changing it does not redraw the preview; the new value takes effect at the next preview
        /// rebuild or classification run.
        /// </summary>
        public int SensitivityThreshold
        {
            get
            {
                return sensitivityThreshold;
            }
            set
            {
                if (sensitivityThreshold != value)
                {
                    sensitivityThreshold = value;
                    NotifyPropertyChanged("SensitivityThreshold");
                }
            }
        }

        /// <summary>
        /// Rounded percentage, from 0 to 100, of pages classified in the current run; it is set
        /// back to 0 on cancel.
        /// </summary>
        public double AutoProcessProgressValue
        {
            get
            {
                return autoProcessProgressValue;
            }
            set
            {
                if (autoProcessProgressValue != value)
                {
                    autoProcessProgressValue = value;
                    NotifyPropertyChanged("AutoProcessProgressValue");
                }
            }
        }

        public Visibility ColorListAnimationVisible
        {
            get 
            {
                return colorListAnimationVisible;
            }
            set
            {
                if (colorListAnimationVisible != value)
                {
                    colorListAnimationVisible = value;
                    NotifyPropertyChanged("ColorListAnimationVisible");
                } 
            }
        }

        public Visibility GrayListAnimationVisible
        {
            get
            {
                return grayListAnimationVisible;
            }
            set
            {
                if (grayListAnimationVisible != value)
                {
                    grayListAnimationVisible = value;
                    NotifyPropertyChanged("GrayListAnimationVisible");
                }
            }
        }

        /// <summary>
        /// Visible while a load or a save is in progress.
        /// </summary>
        public Visibility PageimagetAnimationVisible
        {
            get
            {
                return pageimagetAnimationVisible;
            }
            set
            {
                if (pageimagetAnimationVisible != value)
                {
                    pageimagetAnimationVisible = value;
                    NotifyPropertyChanged("PageimagetAnimationVisible");
                }
            }
        }

        /// <summary>
        /// Replacing the view source notifies bindings, but here only the constructor sets it.
        /// </summary>
        public CollectionViewSource ColorPages
        {
            get
            {
                return colorPages;
            }
            set
            {
                if (colorPages != value)
                {
                    colorPages = value;
                    NotifyPropertyChanged("ColorPages");
                }
            }
        }

        public CollectionViewSource GrayPages
        {
            get
            {
                return grayPages;
            }
            set
            {
                if (grayPages != value)
                {
                    grayPages = value;
                    NotifyPropertyChanged("GrayPages");
                }
            }
        }

        public string DocumentState
        {
            get
            {
                return documentState;
            }
            set
            {
                if(documentState!=value)
                {
                    documentState = value;
                    NotifyPropertyChanged("DocumentState");
                }

            }
        }

        public bool AutoProcesInProgress
        {
            get
            {
                return autoProcesInProgress;
            }
            set
            {
                if (autoProcesInProgress != value)
                {
                    autoProcesInProgress = value;
                    NotifyPropertyChanged("AutoProcesInProgress");
                }

            }
        }

        #endregion


        #region Action Methods

        #region -List UI actions-
        private void ColorListClickAction(Object param)
        {
            ChangeActivePDFPageObject(param);
        }

        private void GrayListClickAction(Object param)
        {
            ChangeActivePDFPageObject(param);
        }

        /// <summary>
        /// Both list clicks pass the SelectionChanged event args, and the selected PDFSinglePage's
        /// PageNumber becomes the active index. Anything else is ignored: other argument types, a
        /// source that is not a ListBox, or no selected page.
        /// </summary>
        private void ChangeActivePDFPageObject(Object param)
        {
            SelectionChangedEventArgs selectionArgs = param as SelectionChangedEventArgs;
            if (null != selectionArgs)
            {
                var list = selectionArgs.OriginalSource as ListBox;
                if (list != null)
                {
                    var currentItem = list.SelectedItem;
                    PDFSinglePage page = currentItem as PDFSinglePage;
                    if (page != null)
                        SetActiveImage(page.PageNumber);
                }
            }
        }
        #endregion

        #region -PageImage UI actions-
        /// <summary>
        /// Converts the wheel delta into notches by integer division by
        /// Mouse.MouseWheelDeltaForOneLine, which is 120. Delta 120 gives 1 and moves to the next
        /// page, -240 gives -2 and moves back one page, and a partial 60 gives 0 and does nothing.
        /// Each event moves at most one page, however many notches it carries.
        /// </summary>
        private void MouseWheelChangePageThumbAction(Object param)
        {
            MouseWheelEventArgs mouseWheelArgs = param as MouseWheelEventArgs;
            if (null != mouseWheelArgs)
            {
                Int32 delta = mouseWheelArgs.Delta / Mouse.MouseWheelDeltaForOneLine;
                if (delta > 0)
                {
                    if (CanNextPageAction)
                        NextPageAction();
                }
                else if (delta < 0)
                {
                    if (CanPreviousPageAction)
                        PreviousPageAction();
                }

            }
        }

        /// <summary>
        /// Both callers here, the command and the wheel handler, are guarded by
        /// CanPreviousPageAction, so the index passed on is never negative.
        /// </summary>
        private void PreviousPageAction()
        {
            SetActiveImage(PDFColorSplitterProjectInstance.ActivePage.PageNumber - 1);
        }

        private void NextPageAction()
        {
            SetActiveImage(PDFColorSplitterProjectInstance.ActivePage.PageNumber + 1);

        }

        /// <summary>
        /// Does not change ColorIndikator itself; it redraws the preview using whatever value the
        /// property holds when the command runs.
        /// </summary>
        private void ColorIndikatorChangeAction()
        {
            SetPageImageSource();
        }
        
        #endregion


        #region -Process Actions-
        /// <summary>
        /// Creates a new cancellation source, replacing the one from the last load, and runs
        /// AutoProcessPages on the thread pool. If cancellation is requested before the task
        /// starts, the token given to StartNew keeps the task from running at all.
        /// </summary>
        public void AutoProcessAction()
        {
            AutoProcesInProgress = true;
            cts = new CancellationTokenSource();
            cancelationToken = cts.Token;
            autoProcessImagesTask = Task.Factory.StartNew(() => AutoProcessPages(), cancelationToken);
        }

        /// <summary>
        /// Classifies every page of the project as Gray or Color from its page image file, in
        /// parallel, and then refreshes both lists on the UI thread. A cancel surfaces here as
        /// OperationCanceledException thrown from Parallel.ForEach, and the catch block undoes all
        /// classification. The gray and color collections belong to a single run.
        /// </summary>
        private void AutoProcessPages()
        {
            ParallelOptions parallelOptions = new ParallelOptions();
            parallelOptions.CancellationToken = cancelationToken;

            ColorListAnimationVisible = Visibility.Visible;
            GrayListAnimationVisible = Visibility.Visible;

            // index counts finished pages for the progress value, and total is fixed before the
            // loop starts.
            int index = 0;
            int total = PDFColorSplitterProjectInstance.AllPages.Count;
            var gray = new ObservableCollection<PDFSinglePage>();
            var color = new ObservableCollection<PDFSinglePage>();
            object sharedLock = new object();
            
            try
            {
                // The loop body runs on several threads at once, so gray, color, index and the
                // progress value change only under sharedLock.
                Parallel.ForEach(PDFColorSplitterProjectInstance.AllPages, parallelOptions, (page, loopState) =>
                {
                    using Bitmap pageImage = new Bitmap(page.PageImagePath);
                    // A page is Gray when the classifier accepts it at the current
                    // SensitivityThreshold; every other page becomes Color. After a full run every
                    // page is Gray or Color, including pages deleted earlier.
                    if (ImageUnsafePixelManipulator.IsImageGrayScale(pageImage, SensitivityThreshold))
                    {
                        page.PageColorMode = PDFManipulatorLib.ColorMode.Gray;
                        lock (sharedLock) gray.Add(page);
                    }
                    else
                    {
                        page.PageColorMode = PDFManipulatorLib.ColorMode.Color;
                        lock (sharedLock) color.Add(page);
                    }
                    // Decimal division avoids integer truncation: with total 3 the pages give
                    // 1/3*100 = 33.33, rounded to 33, then 67, then 100. The increment sits inside
                    // the lock, so no two threads see the same index.
                    lock (sharedLock) AutoProcessProgressValue = (double)Math.Round(Convert.ToDecimal(++index) / Convert.ToDecimal(total) * 100, 0);
                });

                // Reached only when the loop ran over every page without a cancel.
                ColorListAnimationVisible = Visibility.Hidden;
                GrayListAnimationVisible = Visibility.Hidden;

                // The views belong to the UI thread, so the refresh and the clearing of the busy
                // flag are marshalled there with a blocking Invoke.
                Application.Current.Dispatcher.Invoke(new Action(() => 
                {
                    GrayPages.View.Refresh();
                    ColorPages.View.Refresh();
                    AutoProcesInProgress = false;
                }));
            }
            catch (OperationCanceledException ex)
            {
                Console.WriteLine(ex.CancellationToken.IsCancellationRequested);

                // The reset runs on the UI thread and is waited for, so the busy flag is cleared
                // only after both lists are refiltered with every page back at None.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // On cancel every page goes back to None, so partial results never stay
                    // in either list.
                    foreach (var page in PDFColorSplitterProjectInstance.AllPages)
                    {
                        page.PageColorMode = ColorMode.None;
                    }
                    
                    gray.Clear();
                    color.Clear();
                    GrayPages.View.Refresh();
                    ColorPages.View.Refresh();
                    ColorListAnimationVisible = Visibility.Hidden;
                    GrayListAnimationVisible = Visibility.Hidden;

                    AutoProcessProgressValue = 0;
                    AutoProcesInProgress = false;
                }));

            }
        }
        #endregion


        #region -Project Actions-
        /// <summary>
        /// When the project's ActivePage changes, the preview is first set to the plain page image
        /// and then rebuilt by SetPageImageSource, which replaces it with the marked version while
        /// ColorIndikator is on. Other property names, including AllPages, cause no action.
        /// </summary>
        private void PDFColorSplitterProject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActivePage")
            {
                if (PDFColorSplitterProjectInstance.ActivePage != null)
                {
                    PageImageSource = new BitmapImage(new Uri(PDFColorSplitterProjectInstance.ActivePage.PageImagePath));
                    SetPageImageSource();
                }
            }
            else if (e.PropertyName == "AllPages")
            {
            }
        }

        /// <summary>
        /// Builds the preview for the active page, which must not be null. With ColorIndikator on,
        /// ImageManipulator is asked for a rectangle at sensitivity 10 minus SensitivityThreshold,
        /// which is 2 at the default 8. That rectangle is outlined in red, 3 pixels wide, and
        /// filled with green at alpha 100 of 255, about 39% opaque.
        /// </summary>
        private void SetPageImageSource()
        {
            if (ColorIndikator)
            {
                String pagePath = PDFColorSplitterProjectInstance.ActivePage.PageImagePath;
                int mySensitivity = 10 - SensitivityThreshold;

                ImageManipulator imageManipulator = new ImageManipulator();

                Rectangle cropRectangle = imageManipulator.GetColorRectangleOptimalTest(pagePath, mySensitivity);
                using Bitmap image = new Bitmap(pagePath);
                using Graphics graphics = Graphics.FromImage(image);
                using System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Red, 3);
                using SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(100, 0, 255, 0));
                graphics.DrawRectangle(pen, cropRectangle);
                graphics.FillRectangle(brush, cropRectangle);

                // The marked bitmap is re-encoded as JPEG into memory. Position goes back to 0
                // because Save leaves it at the end, and the OnLoad cache option makes EndInit
                // read the whole stream, so the stream can be disposed when the using block ends.
                using (MemoryStream memory = new MemoryStream())
                {
                    image.Save(memory, System.Drawing.Imaging.ImageFormat.Jpeg);
                    memory.Position = 0;
                    BitmapImage bitmapimage = new BitmapImage();
                    bitmapimage.BeginInit();
                    bitmapimage.StreamSource = memory;
                    bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapimage.EndInit();

                    PageImageSource = bitmapimage;
                }

            }
            else
            {
                PageImageSource = new BitmapImage(new Uri(PDFColorSplitterProjectInstance.ActivePage.PageImagePath));
            }
        }

        /// <summary>
        /// Writes the color list and the gray list to two PDFs in the folder of fileName. The base
        /// name drops the last four characters of the file name and gets a suffix: a file scan.pdf
        /// in folder out gives scan_color.pdf and scan_bw.pdf in out. Page numbers are read from
        /// the views on the UI thread in PageNumber order, and the merging runs on a background
        /// task.
        /// </summary>
        internal void SavePdfDocuments(String fileName)
        {
            PageimagetAnimationVisible = Visibility.Visible;

            String[] pathParts = fileName.Split('\\');
            progressWidthValue = MainWindowRef.processPDFPageControl.AddressBarRectangle.Width;

            // The array sizes come from the views at this moment, and the later fill writes one
            // entry per view item, so the views must not change between these counts and the
            // Invoke calls.
            int[] colorPagesIndexes = new int[ColorPages.View.Cast<PDFSinglePage>().Count()];
            int[] grayPagesIndexes = new int[GrayPages.View.Cast<PDFSinglePage>().Count()];

            // lastFolder keeps its trailing backslash, because only the length of the final path
            // segment is cut from the end of fileName.
            String lastFolder = fileName.Substring(0, fileName.Count() - pathParts.Last().Count());
            String baseFileName = pathParts.Last().Substring(0, pathParts.Last().Count() - 4);

            String colorDocumentName = lastFolder + baseFileName + "_color.pdf";
            String grayDocumentName = lastFolder + baseFileName + "_bw.pdf";
            // index is captured by both Invoke lambdas and reset to 0 between them, so each array
            // is filled starting at position 0.
            int index = 0;

            var saveColorGrayTask = Task.Factory.StartNew(delegate
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (PDFSinglePage item in ColorPages.View)
                    {
                        colorPagesIndexes[index] = item.PageNumber;
                        index++;
                    }
                }));

                index = 0;

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (PDFSinglePage item in GrayPages.View)
                    {
                        grayPagesIndexes[index] = item.PageNumber;
                        index++;
                    }
                }));

                // The gray file is written only if the color merge returns true, and the main
                // window is told that closing is allowed only after both merges succeed. The
                // continuation below hides the busy animation whatever the outcome.
                if (PDFManipulator.MergePages(colorDocumentName, colorPagesIndexes))
                {
                    if (PDFManipulator.MergePages(grayDocumentName, grayPagesIndexes))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            (MainWindowRef.DataContext as MainWindowMVVM).EnableCloseApplication();
                        }));
                    }
                }
            });

            // Hidden again when saving finishes.
            saveColorGrayTask.ContinueWith(task => PageimagetAnimationVisible = Visibility.Hidden);
        }

        /// <summary>
        /// Entry point of a load, called from the PDFPath setter. It recolors and sets the status
        /// text, records the progress bar's width for the progress handler, shows the busy
        /// animation and then calls MakePDFThumbs.
        /// </summary>
        private void ProcessPDFDocument()
        {
            SetDocumentStateTextColor(Color.FromArgb(255,148,170,200));
            progressWidthValue = MainWindowRef.processPDFPageControl.AddressBarRectangle.Width;
            DocumentState = "Reading PDF Document";
            PageimagetAnimationVisible = Visibility.Visible;
            MakePDFThumbs();
        }

        /// <summary>
        /// Creates the working document from pdfPath and hooks its AllPages so that each added page
        /// updates the progress bar, then starts page rendering on a background task. autoEvent.Set
        /// comes after the task starts, and ProcessPages waits on it before copying pages. An
        /// AutoResetEvent stays signaled until one wait consumes it, so it does not matter which
        /// thread reaches the event first.
        /// </summary>
        private void MakePDFThumbs()
        {
            cts = new CancellationTokenSource();
            cancelationToken = cts.Token;
            cancelationToken.ThrowIfCancellationRequested();

            PDFWorkingDocument = new PDFWorkingDocument(pdfPath);
            PDFWorkingDocument.AllPages.CollectionChanged += new NotifyCollectionChangedEventHandler(WorkingDocumentAllPagesCollectionChanged);
            PDFWorkingDocument.ProcessPDFWorkingDocument();
            loadPDFDocumentTask = Task.Factory.StartNew(() => RunPDFThumbsGenerator(), cancelationToken);
            autoEvent.Set();
        }

        /// <summary>
        /// Renders each page of the working document into an AllPagesImages folder beside the
        /// working document, named page0.jpg, page1.jpg and so on, and adds a PDFSinglePage for
        /// each. Cancellation is checked only after a page is added, so at least one page is
        /// rendered before a cancel takes effect. On cancel the collected pages are dropped, the
        /// status returns to waiting, and ProcessPages is skipped, so the project keeps the pages
        /// it already had.
        /// </summary>
        private void RunPDFThumbsGenerator()
        {
            bool isCanceled = false;

            DirectoryInfo di = new FileInfo(PDFWorkingDocument.WorkingDocumentLocation).Directory;
            String dir = di.FullName + "\\AllPagesImages\\";
            for (int i = 0; i < PDFWorkingDocument.WorkingDocument.PageCount; i++)
            {
                PDFManipulator.ConvertToSingleImage(PDFWorkingDocument.WorkingDocumentLocation, dir, i);
                // Adding here raises WorkingDocumentAllPagesCollectionChanged on this background
                // thread.
                PDFWorkingDocument.AllPages.Add(new PDFSinglePage(dir + "page" + i + ".jpg"));
                if (cancelationToken.IsCancellationRequested)
                {
                    isCanceled = true;
                    PDFWorkingDocument.AllPages.Clear();
                    PageimagetAnimationVisible = Visibility.Hidden;
                    Application.Current.Dispatcher.Invoke(new Action(() => {
                        SetDocumentStateTextColor(Color.FromArgb(255,85,94,104));
                        DocumentState = "Waiting for PDF Document";
                    }));
                    break;
                }
            }
            if (!isCanceled)
                ProcessPages();
        }

        /// <summary>
        /// Turns the count of pages loaded so far into pixels of the progress bar: 100 divided by
        /// PageCount, times the loaded count, rounded, then scaled to progressWidthValue. With 4
        /// pages, one loaded and a 300-pixel bar, 25% gives 75. When the last page brings it to
        /// 100, the handler sleeps 200 ms on the raising thread and then sets the bar back to 0.
        /// Clearing the pages also raises the handler and gives 0.
        /// </summary>
        private void WorkingDocumentAllPagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            decimal percentage = (Math.Round((100 / Convert.ToDecimal(PDFWorkingDocument.WorkingDocument.PageCount) * Convert.ToDecimal(PDFWorkingDocument.AllPages.Count)), 0));
            LoadPDFDocumentProgressPercentValue = (int)((percentage / Convert.ToDecimal(100)) * Convert.ToDecimal(progressWidthValue));
            if(percentage == 100)
            {
                Thread.Sleep(200);
                percentage = 0;
                LoadPDFDocumentProgressPercentValue = 0;
            }
        }

        /// <summary>
        /// Blocks until MakePDFThumbs has signaled autoEvent, then replaces the project's pages
        /// with the working document's pages on the UI thread. uiFactory queues SetActiveImage(0)
        /// to the UI thread and returns without waiting, so the busy animation may be hidden before
        /// the first page appears.
        /// </summary>
        private void ProcessPages()
        {
            autoEvent.WaitOne();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The pages of a document opened before are dropped first.
                    PDFColorSplitterProjectInstance.AllPages.Clear();
                    foreach (var item in PDFWorkingDocument.AllPages)
                    {
                        PDFColorSplitterProjectInstance.AllPages.Add(item);
                    }
                }));


            uiFactory.StartNew(() => SetActiveImage(0));
            PageimagetAnimationVisible = Visibility.Hidden;
        }

        /// <summary>
        /// Makes pageNum the shown page. An index at or past the end of AllPages becomes 0, while
        /// negative values are not checked, and AllPages must hold at least one page. The page's
        /// image path goes to the project's SetActivePage, and the title, status text, main-window
        /// status and HasPages are updated. The method must run on the UI thread because it sets a
        /// control's brush.
        /// </summary>
        private void SetActiveImage(int pageNum)
        {
            if (!(PDFColorSplitterProjectInstance.AllPages.Count > pageNum))
                pageNum = 0;

            SetDocumentStateTextColor(Color.FromArgb(255, 85, 94, 104));
            PDFColorSplitterProjectInstance.SetActivePage(PDFColorSplitterProjectInstance.AllPages[pageNum].PageImagePath);
            CurrentPageTitle = "Page " + (pageNum + 1).ToString();
            DocumentState = pdfPath;       
            // Asks WPF to re-query the enable state of commands, so buttons whose Can... property
            // depends on the new active page update now.
            CommandManager.InvalidateRequerySuggested();
            (MainWindowRef.DataContext as MainWindowMVVM).StatusStringBackup = (MainWindowRef.DataContext as MainWindowMVVM).StatusString = "Application Ready - PDF Document Ready";
            HasPages = true;
        }

        /// <summary>
        /// Sets the foreground of the status text block directly on the control, so callers off the
        /// UI thread go through the Dispatcher, as RunPDFThumbsGenerator does.
        /// </summary>
        private void SetDocumentStateTextColor(Color color)
        {
            SolidColorBrush brush = new SolidColorBrush();
            brush.Color = color;
            MainWindowRef.processPDFPageControl.txtDocumentState.Foreground = brush;
        }
        #endregion
        #endregion


        /// <summary>
        /// Predicate form of the gray filter's test, returning true only for a PDFSinglePage whose
        /// mode is Gray; the item is expected to be a PDFSinglePage.
        /// </summary>
        public bool GrayFilter(Object page)
        {
            PDFSinglePage pdfPage = page as PDFSinglePage;
            return pdfPage.PageColorMode == ColorMode.Gray;
        }

        /// <summary>
        /// Returns every page to None, which empties both lists, and then shows page 0. The
        /// SetActiveImage call overrides the next-page move that RefreshUI makes.
        /// </summary>
        internal void ResetAll()
        {
            foreach (var page in PDFColorSplitterProjectInstance.AllPages)
            {
                page.PageColorMode = ColorMode.None;
            }
            RefreshUI();
            SetActiveImage(0);
        }
    }
}
