using System.Windows.Controls;
using System.Windows.Input;
using PDRSplitterUIProject.ProcesPDFLibCode;

namespace PDRSplitterUIProject
{
    /// <summary>
    /// The page work of the main window. Its DataContext is the ProcessPDFPagesMVVM made in the
    /// markup; events that carry arguments are handed to its commands here.
    /// </summary>
    public partial class ProcessPDFPageControl : UserControl
    {
        public ProcessPDFPageControl()
        {
            InitializeComponent();
        }

        private ProcessPDFPagesMVVM ViewModel
        {
            get { return (ProcessPDFPagesMVVM)DataContext; }
        }

        private void GrayList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.GrayListClickCommand.Execute(e);
        }

        private void ColorList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.ColorListClickCommand.Execute(e);
        }

        private void PageImage_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            ViewModel.MouseWheelChangePageThumbCommand.Execute(e);
        }
    }
}
