/*
 * Design-time sample data: a Pages object holds an observable collection of Item records, each
 * with a Page string and a Nothing flag. Creating a Pages tries to fill itself from a XAML
 * resource in the PDRSplitterUIProject assembly. If that resource is absent or loading throws, the
 * exception is swallowed and the collection stays empty. Item setters raise PropertyChanged only
 * when a value really changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Expression.Blend.SampleData.Pages
{
    #region Pages
    public class Pages : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Collection
        /// <summary>
        /// Created eagerly and exposed read-only, so Collection is never null and loaded XAML can
        /// only add items to this instance.
        /// </summary>
        private ItemCollection _Collection = new ItemCollection();
        public Pages()
        {
            try {
                System.Uri resourceLocater = new System.Uri("/PDRSplitterUIProject;component/SampleData/Pages/Pages.xaml", System.UriKind.Relative);
                // Checking the stream first skips LoadComponent when the resource does not exist;
                // any other failure is caught below.
                if (System.Windows.Application.GetResourceStream(resourceLocater) != null)
                    System.Windows.Application.LoadComponent(this, resourceLocater);
            }
            catch (System.Exception)
            {
            }
        }
        public ItemCollection Collection
        {
            get
            {
                return _Collection;
            }
        }
        #endregion
    }
    #endregion

    #region Item
    public class Item : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Page
        private string _Page = string.Empty;
        public string Page
        {
            get
            {
                return _Page;
            }
            set
            {
                // Equal values return early, so assigning the same page name again raises no
                // event.
                if (_Page != value)
                {
                    _Page = value;
                    OnPropertyChanged("Page");
                }
            }
        }
        #endregion
        #region Nothing
        /// <summary>
        /// new bool() is false, so Nothing starts unset.
        /// </summary>
        private bool _Nothing = new bool();
        public bool Nothing
        {
            get
            {
                return _Nothing;
            }
            set
            {
                if (_Nothing != value)
                {
                    _Nothing = value;
                    OnPropertyChanged("Nothing");
                }
            }
        }
        #endregion
    }
    #endregion

    #region ItemCollection
	public class ItemCollection : ObservableCollection<Item>
	{
	}
    #endregion
}
