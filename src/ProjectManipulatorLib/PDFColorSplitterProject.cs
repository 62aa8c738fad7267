using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PDFManipulatorLib;
using PDFSplitterUtilitiesLib;

namespace ProjectManipulatorLib
{
    /// <summary>
    /// The object that describes the entire project.  This includes the active project,
    /// graphical settings as well as that of splitting.
    /// </summary>
    public class PDFColorSplitterProject : INotifyPropertyChanged
    {
        /// <summary>
        /// The page that is currently active.
        /// </summary>
        private PDFSinglePage activePage;
        /// <summary>
        /// The collection of all the pages.
        /// </summary>
        private ObservableCollection<PDFSinglePage> allPages;
        /// <summary>
        /// Whether or not the program performs automated operations
        /// when performing PDF Manipulations.
        /// </summary>
        private bool automaticMode;
        /// <summary>
        /// The path to the project files.
        /// </summary>
        private string projectFilesPath;

        /// <summary>
        /// A class that describes a single color splitting project object.
        /// </summary>
        public PDFColorSplitterProject()
        {
            // Automatic mode is on by default; the setter only notifies on an actual change.
            AutomaticMode = true;
            CreateActivePage();
            // AllPages starts empty, so LastPage throws until pages are added.
            AllPages = new ObservableCollection<PDFSinglePage>();
        }

        /// <summary>
        /// Creates and active page to be allocated.
        /// </summary>
        private void CreateActivePage()
        {
            // This page is created directly into the field, so no ActivePage notification is
            // raised during construction.
            activePage = new PDFSinglePage();
            activePage.PropertyChanged += new PropertyChangedEventHandler(ActivePage_PropertyChanged);
        }

        /// <summary>
        /// Event raised when property changed event occurs.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The parameters of the event.</param>
        void ActivePage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Gets or sets the project files path.
        /// </summary>
        /// <value>The project files path.</value>
        public string ProjectFilesPath
        {
            get { return projectFilesPath; }
            set
            {
                if (projectFilesPath != value)
                {
                    projectFilesPath = value;
                    NotifyPropertyChanged("ProjectFilesPath");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [automatic mode].
        /// </summary>
        /// <value><c>true</c> if [automatic mode]; otherwise, <c>false</c>.</value>
        public bool AutomaticMode
        {
            get { return automaticMode; }
            set
            {
                if (automaticMode != value)
                {
                    automaticMode = value;
                    NotifyPropertyChanged("AutomaticMode");
                }
            }
        }

        /// <summary>
        /// Gets or sets all pages.
        /// </summary>
        /// <value>All pages.</value>
        public ObservableCollection<PDFSinglePage> AllPages
        {
            get { return allPages; }
            set
            {
                // Unlike the other setters there is no equality check, so assigning the same
                // collection still raises a notification.
                allPages = value;
                NotifyPropertyChanged("AllPages");
            }
        }

        /// <summary>
        /// Gets or sets the active page.
        /// </summary>
        /// <value>The active page.</value>
        public PDFSinglePage ActivePage
        {
            get { return activePage; }

            private set
            {
                if (activePage != value)
                {
                    // Clearing to null and notifying first makes listeners see a change even when
                    // they compare by value; the second notification then carries the new page.
                    // Removing the first pair may leave bound views showing stale page content.
                    activePage = null;
                    NotifyPropertyChanged("ActivePage");
                    activePage = value;
                    NotifyPropertyChanged("ActivePage");
                }
            }
        }

        /// <summary>
        /// Gets the last page.
        /// </summary>
        /// <value>The last page.</value>
        public PDFSinglePage LastPage
        {
            // Throws when AllPages is empty, and a null AllPages throws as well.
            get { return AllPages.Last(); }
        }

        /// <summary>
        /// A Property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(String propertyName)
        {
            // Copying the handler to a local first means a listener removed on another thread
            // between the check and the call cannot cause a null call.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (null != propertyChanged)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Sets the active page.
        /// </summary>
        /// <param name="imagePath">The image path.</param>
        public void SetActivePage(string imagePath)
        {
            int? index = MiscUtilities.PDFPageNumber(imagePath);
            // A null index means the image path gave no page number, and the active page is left
            // unchanged. The index is used directly as a position in AllPages, so it must fall
            // within the list or the indexer throws.
            if (index != null)
                ActivePage = AllPages[index.Value];
        }
    }
}
