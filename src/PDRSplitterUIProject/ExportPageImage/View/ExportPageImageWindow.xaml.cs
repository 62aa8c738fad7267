using System.Windows;

namespace PDRSplitterUIProject.ExportPageImage.View
{
    /// <summary>
    /// Interaction logic for ExportPageImageWindow.xaml. The converters find this window by its
    /// name, ExportPage.
    /// </summary>
    public partial class ExportPageImageWindow : Window
    {
        public ExportPageImageWindow()
        {
            InitializeComponent();
        }
    }
}
