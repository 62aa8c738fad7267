/*
 * Code-behind for a user control that only loads its XAML-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PDRSplitterUIProject
{
    public partial class WaitAnimationControl : UserControl
    {
        public WaitAnimationControl()
        {
            InitializeComponent();
        }
    }
}
