/*
 * View model for the main window: it exposes RelayCommands for moving, minimizing and closing the
 * window, for hover text in the status bar, for opening a PDF by dialog or drag-and-drop, and for
 * resetting or saving the split result. Page work is handed to the ProcessPDFPagesMVVM found as
 * the DataContext of the main window's processPDFPageControl, reached through mainWindowRef, which
 * the constructor takes from Application.Current.MainWindow. Opening a file sets PdfPath here and
 * PDFPath on that view model, then shows the path in PDFPathString. Reset and Save can run only
 * while a path is set and that view model reports gray or color pages.
 */
using System;
using System.Windows.Media.Effects;
using System.Diagnostics;
using System.Windows;
using ProjectManipulatorLib;
using Microsoft.Win32;
using PDFManipulatorLib;
using System.Windows.Controls;
using PDRSplitterUIProject.ProcesPDFLibCode;
using System.Net.NetworkInformation;
using PDRSplitterUIProject.Utilities;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using PDFSplitterUtilitiesLib;

namespace PDRSplitterUIProject.MainWindowCode
{
    public class MainWindowMVVM : MVVMBaseClass
    {

        #region Properties

        /// <summary>
        /// Win32 imports used by DragFormCommandAction to start a native window move from a mouse
        /// press.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,
                                     int msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// WM_NCLBUTTONDOWN with HT_CAPTION tells Windows the left button went down on a title bar,
        /// which starts the system's move loop.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        /// <summary>
        /// Main window whose processPDFPageControl's DataContext holds the page-processing view
        /// model; set once in the constructor.
        /// </summary>
        MainWindow mainWindowRef=null;

        /// <summary>
        /// Backing field of PdfPath; null until a file is opened.
        /// </summary>
        string pdfPath = null;
        public RelayCommand MinimizeWindowCommand
        {
            get;
            private set;
        }

        public RelayCommand CloseCommand
        {
            get;
            private set;
        }

        public RelayCommand DragFormCommand
        {
            get;
            private set;
        }

        public RelayCommand OutCommand
        {
            get;
            private set;
        }

        public RelayCommand OverCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Runs the same OverAction as OverCommand, but can execute only under CanResetAction's
        /// conditions.
        /// </summary>
        public RelayCommand OverCommandWithEnableDisable
        {
            get;
            private set;
        }

        public RelayCommand OpenPDFFileDialogCommand
        {
            get;
            private set;
        }

        public RelayCommand ResetCommand
        {
            get;
            private set;
        }
        public RelayCommand SaveCommand
        {
            get;
            private set;
        }
        public RelayCommand DropPDFFileCommand
        {
            get;
            private set;
        }
        public RelayCommand EvnetecLinkCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// These constant true guards keep the drag, dialog, minimize, hover and close commands
        /// always executable.
        /// </summary>
        bool CanDragForm
        {
            get
            {
                return true;
            }
        }

        public bool CanOpenPdfFileDialog { get { return true; } }

        internal bool CanMinimizeWindow { get { return true; } }

        internal bool CanOutAction { get { return true; } }

        internal bool CanOverAction { get { return true; } }

        internal bool CanCloseApplication { get { return true; } }

        /// <summary>
        /// True only when a path is set and the page view model holds at least one gray or color
        /// page; for example, an opened path with zero pages of both kinds keeps Reset and Save
        /// disabled. Reads mainWindowRef, so it needs the main window to be found.
        /// </summary>
        public bool CanResetAction
        {
            get
            {

                if (PdfPath != null && PdfPath.Length > 0 && ((mainWindowRef.processPDFPageControl.DataContext as ProcessPDFPagesMVVM).HasGrayPages || (mainWindowRef.processPDFPageControl.DataContext as ProcessPDFPagesMVVM).HasColorPages))
                {
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// True when the page view model's project holds at least one page.
        /// </summary>
        public bool CanEnabeldOverAction
        {
            get
            {
                if ((mainWindowRef.processPDFPageControl.DataContext as ProcessPDFPagesMVVM).PDFColorSplitterProjectInstance.AllPages.Count > 0) return true;
                else return false;
            }
        }

        public bool CanDropFileAction
        {
            get
            {
                return true;

            }
        }

        /// <summary>
        /// Enables the link command only while Windows reports some network connection as
        /// available.
        /// </summary>
        public bool  CanConnectAction
        {
            get
            {
                if (NetworkInterface.GetIsNetworkAvailable()) return true;
                else return false ;


            }
        }


        /// <summary>
        /// Turned off in SaveAction just before saving starts and back on through
        /// EnableCloseApplication.
        /// </summary>
        bool closeApplicationEnabled;
        public bool CloseApplicationEnabled
        {
            get { return closeApplicationEnabled; }
            set
            {
                if (closeApplicationEnabled != value)
                {
                    closeApplicationEnabled = value;

                    // Update bindings, no broadcast
                    this.NotifyPropertyChanged("CloseApplicationEnabled");
                }
            }
        }

        string statusString;
        public string StatusString
        {
            get { return statusString; }
            set
            {
                if (statusString != value)
                {
                    statusString = value;

                    // Update bindings, no broadcast
                    this.NotifyPropertyChanged("StatusString");
                }
            }
        }

        string pdfPathString;
        public string PDFPathString
        {
            get { return pdfPathString; }
            set
            {
                if (pdfPathString != value)
                {
                    pdfPathString = value;

                    // Update bindings, no broadcast
                    this.NotifyPropertyChanged("PDFPathString");
                }
            }
        }

        /// <summary>
        /// Default status text that OutAction restores after OverAction has replaced StatusString
        /// with hover text.
        /// </summary>
        string statusStringBackup;
        public string StatusStringBackup
        {
            get { return statusStringBackup; }
            set
            {
                if (statusStringBackup != value)
                {
                    statusStringBackup = value;

                    // Update bindings, no broadcast
                    this.NotifyPropertyChanged("StatusStringBackup");
                }
            }
        }

        /// <summary>
        /// Pdf path property.
        /// </summary>
        public string PdfPath
        {
            get { return pdfPath; }
            set
            {
                if (pdfPath != value)
                {
                    pdfPath = value;

                    // Update bindings, no broadcast
                    this.NotifyPropertyChanged("PdfPath");
                }
            }
        }

        #endregion

        #region Constructors

        public MainWindowMVVM()
        {
          
            CloseApplicationEnabled = true;
            //Init Commands
            CloseCommand = new RelayCommand((param) => this.CloseApplication(), (param) => { return this.CanCloseApplication; });;
            // OverCommand and OutCommand work as a pair: over shows the command parameter as
            // status text, out restores StatusStringBackup.
            OverCommand = new RelayCommand((param) => this.OverAction(param), (param) => { return this.CanOverAction; });
            OverCommandWithEnableDisable = new RelayCommand((param) => this.OverAction( param), (param) => { return this.CanResetAction; });


            OutCommand = new RelayCommand((param) => this.OutAction(), (param) => { return this.CanOutAction; });

            // Reset and Save share CanResetAction, so both need an opened path and at least one
            // gray or color page.
            ResetCommand = new RelayCommand((param) => this.ResetAction(), (param) => { return this.CanResetAction; });

            SaveCommand = new RelayCommand((param) => this.SaveAction(), (param) => { return this.CanResetAction; });

            //Open pdf file command
            OpenPDFFileDialogCommand = new RelayCommand((param) => this.OpenPDFFileDialogAction(), (param) => { return this.CanOpenPdfFileDialog; });

            //Minimize window command
            MinimizeWindowCommand = new RelayCommand((param) => this.MinimizeWindowCommandAction(), (param) => { return this.CanMinimizeWindow; });

            // Drag form command
            DragFormCommand= new RelayCommand((param) => this.DragFormCommandAction(), (param) => { return this.CanDragForm; });

            //Drag and drop PDF file command
            DropPDFFileCommand = new RelayCommand((param) => this.DropFileAction(param), (param) => { return this.CanDropFileAction; });

            EvnetecLinkCommand = new RelayCommand((param) => this.EvneteclConnectAction(), (param) => { return this.CanConnectAction; });



            // If the current main window is not a MainWindow, the as cast yields null, and the
            // null checks in OpenPDFFile and ResetAction then skip the page view model.
            mainWindowRef =Application.Current.MainWindow as MainWindow;

       
                // StatusStringBackup starts equal to StatusString, so the first OutAction brings
                // back the ready message.
                StatusString = "Application Ready";
                StatusStringBackup = "Application Ready";
                PDFPathString = "Waiting for PDF File";

        }

        #endregion

        #region Logic

        void EvneteclConnectAction()
        {
            // UseShellExecute lets the shell open the address in the default browser; on .NET Core
            // and later it defaults to false.
            Process.Start(new ProcessStartInfo("http://www.company.example") { UseShellExecute = true });
        }

        /// <summary>
        /// Logic to drag form 
        /// </summary>
        void DragFormCommandAction()
        {
            // Releasing the mouse capture first lets the posted caption click start a native move
            // while the button is still held.
            ReleaseCapture();
            SendMessage(new WindowInteropHelper(Application.Current.MainWindow).Handle, MainWindowMVVM.WM_NCLBUTTONDOWN, MainWindowMVVM.HT_CAPTION, 0);
        }

        void DropFileAction(Object param)
        {
            // The command parameter must be the DragEventArgs of the drop event.
            DragEventArgs dragEvent = param as DragEventArgs;

            // FileDrop data is an array of full paths, one for each dropped item. Dropped text or
            // other data holds none, and nothing is opened.
            string[] files = (string[])dragEvent.Data.GetData(DataFormats.FileDrop);
            if (files == null)
                return;
            
            // Several dropped items are refused as a whole, so only a single file is ever opened.
            if(files.Length>1)
            {
                MessageBox.Show("Only one file allowed per time", "Multiple file import error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                // The extension returned by the helper is compared with "pdf" by ordinal string
                // equality.
                if(PDFSplitterUtilitiesLib.MiscUtilities.FindExtensionOfFile(files[0])!="pdf")
                {
                    MessageBox.Show("That is not valid PDF file", "Wrong format error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    
                }
                else
                {
                    // Takes the same path as a dialog selection, through OpenPDFFile.
                    OpenPDFFile(files[0]);
                    Console.WriteLine(dragEvent);
                    Console.WriteLine("hello");
                }

            }

        }

        /// <summary>
        /// Logic for opening pdf file dialog
        /// </summary>
        void OpenPDFFileDialogAction()
        {
            //// Create OpenFileDialog
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();


            // Set filter for file extension and default file extension
            dlg.DefaultExt = ".pdf";
            dlg.Filter = "Adobe Acrobat Files (*.pdf)|*.pdf";
            // Shown while the dialog is open. If the dialog is cancelled the earlier text comes back.
            string previousPathString = PDFPathString;
            PDFPathString = "Reading PDF Document";
            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and open it
            if (result == true)
            {
                // Only a confirmed selection opens a file; the restore below covers a cancelled
                // dialog.
                OpenPDFFile(dlg.FileName);

            }
            else PDFPathString = previousPathString;

        }

        /// <summary>
        /// Single entry point for opening a file from the dialog or from a drop: stores the path,
        /// hands it to the page view model, then shows it.
        /// </summary>
        void OpenPDFFile(string fileName)
        {
            // Open document 
            PdfPath = fileName;

            // When no MainWindow was found, only the local path and the display text change.
            if (mainWindowRef != null)
            {
                (mainWindowRef.processPDFPageControl.DataContext as ProcessPDFPagesMVVM).PDFPath = this.PdfPath;
            }
            // This also replaces the temporary "Reading PDF Document" text set by
            // OpenPDFFileDialogAction.
            PDFPathString = PdfPath;

        }

        internal void MinimizeWindowCommandAction()
        {

            Application.Current.MainWindow.WindowState = WindowState.Minimized;

        }

        /// <summary>
        /// Close Aplication
        /// </summary>
        internal void CloseApplication()
        {
            // CloseCommand is guarded by CanCloseApplication, which is always true, so this runs
            // even while CloseApplicationEnabled is false.
            Application.Current.Shutdown();

        }

        /// <summary>
        /// Logick for Out Action
        /// </summary>
        internal void OutAction()
        {

            this.StatusString = StatusStringBackup;

        }

        internal void OverAction(object parameter)
        {

               // Requires a non-null parameter; its ToString() becomes the status text.
               this.StatusString = parameter.ToString();

        }


        internal void ResetAction()
        {

            // Only the page view model is reset; PdfPath and PDFPathString here keep the last
            // opened file.
            if (mainWindowRef != null)
            {

                (mainWindowRef.processPDFPageControl.DataContext as ProcessPDFPagesMVVM).ResetAll();
            }
        }

        internal void SaveAction()
        {
            // Create SaveFileDialog
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();


            // Set filter for file extension and default file extension
            dlg.DefaultExt = ".pdf";
            dlg.Filter = "Adobe Acrobat Files (*.pdf)|*.pdf";
           

            // Display SaveFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and save the documents
            if (result == true)
            {
                // Cleared before SavePdfDocuments is called and left unchanged when the dialog is
                // cancelled; EnableCloseApplication sets it back.
                this.CloseApplicationEnabled = false;
                (mainWindowRef.processPDFPageControl.DataContext as ProcessPDFPagesMVVM).SavePdfDocuments(dlg.FileName);

            }


        }

    
        internal void EnableCloseApplication()
        {
            CloseApplicationEnabled = true;
            // UpdateLayout forces a layout pass on the main window so the change shows at once.
            mainWindowRef.UpdateLayout();
        }

        #endregion

    }
}
