using System.ComponentModel;

namespace PDRSplitterUIProject.Utilities
{
    public class MVVMBaseClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Event handler koji upisuje promene prosledjene u metodi NotifyPropertyChanged(string info)
        /// </summary>
        private PropertyChangedEventHandler eventHandler;

        /// <summary>
        /// Explicit accessors store subscribers in the private field, so NotifyPropertyChanged can
        /// read them from here.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            add{ eventHandler += value; }
            remove { eventHandler -= value; }
        }

        /// <summary>
        /// Metoda koja se poziva unutar metoda (koji zele da obaveste zeli da obaveste da je doslo do promene property) kako biste
        /// obavestili listenera da je doslo do promene property-ja
        /// </summary>
        /// <param name="info"></param>
        protected void NotifyPropertyChanged(string info)
        {
            // Copying the delegate first keeps the null check and the invocation on the same list
            // if a handler unsubscribes in between.
            PropertyChangedEventHandler handler = eventHandler;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

    }
}
