using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Threading;
using ImageManipulatorLib;
using PDFManipulatorLib;
using PDRSplitterUIProject;
using ProjectManipulatorLib;
using PDFSplitterUtilitiesLib;
using System.Windows.Input;
using PDRSplitterUIProject.MainWindowCode;

namespace PDRSplitterUIProject
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // InitializeComponent builds the tree from MainWindow.xaml; named controls such as
            // btnSave stay null until it returns.
            InitializeComponent();
        }

        private MainWindowMVVM ViewModel
        {
            get { return (MainWindowMVVM)DataContext; }
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            ViewModel.DropPDFFileCommand.Execute(e);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.DragFormCommand.Execute(null);
        }

        /// <summary>
        /// Shows the button's hint, kept in its Tag, in the status line.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            ViewModel.OverCommand.Execute(((FrameworkElement)sender).Tag);
        }

        /// <summary>
        /// The hints of save and reset show only while those commands can run.
        /// </summary>
        private void EnabledButton_MouseEnter(object sender, MouseEventArgs e)
        {
            object hint = ((FrameworkElement)sender).Tag;
            if (ViewModel.OverCommandWithEnableDisable.CanExecute(hint))
                ViewModel.OverCommandWithEnableDisable.Execute(hint);
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            ViewModel.OutCommand.Execute(null);
        }
    }
}
