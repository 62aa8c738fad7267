/*
 * Represents one page of the loaded PDF for data binding. The constructor parses a page image path
 * once into a page number and a display name, and those stay read-only afterwards. Only the two
 * color fields can change later, and each raises PropertyChanged when its value actually changes,
 * so bound views follow color choices. ColorMode lists the states a page's color selection can
 * take.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using PDFSplitterUtilitiesLib;

namespace PDFManipulatorLib
{
    public class PDFSinglePage : INotifyPropertyChanged
    {
        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // FILE NAME
        private string pageImagePath;
        public string PageImagePath
        {
            get { return pageImagePath; }
            private set { pageImagePath = value; }
        }

        // PAGE NAME
        private string pageName;
        public string PageName
        {
            get { return pageName; }
            private set { pageName = value; }
        }

        // PAGE NUM
        private int pageNumber;
        public int PageNumber
        {
            get { return pageNumber; }
            private set { pageNumber = value; }
        }

        // COLOR PAGE 
        private bool colorPage;
        public bool ColorPage
        {
            get { return colorPage; }
            set
            {
                // Assigning the same value again raises no event.
                if (colorPage != value)
                {
                    colorPage = value;
                    NotifyPropertyChanged("ColorPage");
                }
            }


        }

        // PAGE COLOR MODE
        private ColorMode pageColorMode;
        public ColorMode PageColorMode
        {
            get { return pageColorMode; }
            set
            {
                if (pageColorMode != value)
                {
                    pageColorMode = value;
                    NotifyPropertyChanged("PageColorMode");
                }
            }
        }

        #endregion

        /// <summary>
        /// Initializes PDF Page Object
        /// </summary>
        /// <param name="path">Path to the page image</param>
        public PDFSinglePage(string path)
        {
            this.PageImagePath = path;
            // When the path yields no number, PageNumber keeps its default of 0.
            int? pageNum = path.PDFPageNumber();
            if (pageNum.HasValue) this.PageNumber = pageNum.Value;
            // Takes the text after the last backslash and drops ".jpg", so a path ending in
            // \page3.jpg gives the name page3.
            this.PageName = path.Split('\\').Last().Replace(".jpg", "");
            // None equals the field's default, so this assignment raises no PropertyChanged.
            this.PageColorMode = PDFManipulatorLib.ColorMode.None;
        }

        /// <summary>
        /// Initializes empty PDF page object
        /// </summary>
        public PDFSinglePage()
        {
        }
    }

    public enum ColorMode
    {
        None = 0,
        Color = 1,
        ColorDeleted = 2,
        Gray = 3,
        GrayDeleted = 4

    }
}
