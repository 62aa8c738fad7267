/*
 * Wraps a WPF ProgressBar named autoProgress in a user control and exposes its value as
 * ProgressValue, which reads from and writes to that inner bar directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PDRSplitterUIProject
{
    /// <summary>
    /// Interaction logic for BlueLayoutProgressBar.xaml
    /// </summary>
    public partial class BlueLayoutProgressBar : UserControl
    {
        ProgressBar progressBarRef;

       
        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register("ProgressValue", typeof(double), typeof(BlueLayoutProgressBar),
            new UIPropertyMetadata(0.0));

        
        public BlueLayoutProgressBar()
        {
            InitializeComponent();
            Console.WriteLine("##########da li ovo iko ikad zove");
            // The named child exists only after InitializeComponent has loaded the XAML, so the
            // reference is taken here.
            progressBarRef = this.autoProgress;
            Console.WriteLine(progressBarRef.Value);
        }

        public double ProgressValue
        {
            get 
            { 
                return progressBarRef.Value; 
            }
           set 
           {
               // Writes go straight to the inner bar, skipped when it is not yet created or
               // already holds the value.
               if (autoProgress != null && autoProgress.Value != value) autoProgress.Value = value;

               
           }
        }
    }
}
