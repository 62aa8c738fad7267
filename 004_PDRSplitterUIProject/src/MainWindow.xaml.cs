using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Interactivity;
using PDFSplitter;
using Microsoft.Win32;
using System.Windows.Threading;
using ImageManipulator;
using PDFManipulator;
using PDRSplitterUIProject;
using ProjectManipulator;
using PDFSplitterUtilities;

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
    }
}
