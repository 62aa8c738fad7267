/*
 * A WPF user control that exposes a bindable AutoProcessCommand through a registered dependency
 * property whose default is null. The CLR property only wraps GetValue and SetValue, so values set
 * by bindings, styles or XAML all go into the same store. The constructor loads the control's XAML
 * and then builds a separate command kept in a private field.
 */
using System.Windows;
using System.Windows.Controls;
using PDRSplitterUIProject.Utilities;

namespace PDRSplitterUIProject
{
    /// <summary>
    /// Interaction logic for AutoProcessControl.xaml
    /// </summary>
    public partial class AutoProcessControl : UserControl
    {

        /// <summary>
        /// The registered name "AutoProcessCommand" must match the wrapper property for XAML
        /// bindings to resolve to it.
        /// </summary>
        public static readonly DependencyProperty AutoProcessCommandProperty =
                                DependencyProperty.Register("AutoProcessCommand", typeof(RelayCommand),
                                typeof(AutoProcessControl), new UIPropertyMetadata(null));

        private RelayCommand autoProcessCommand;



        public AutoProcessControl()
        {
            InitializeComponent();


            this.autoProcessCommand = new RelayCommand(param =>
            {
               
            }, param => true);
        }


        public RelayCommand AutoProcessCommand
        {
            get
            {
                return (RelayCommand)GetValue(AutoProcessCommandProperty);
            }

            set
            {
                SetValue(AutoProcessCommandProperty, value);
            }
        }
    }
}
