/*
 * Code-behind for a WPF user control with no logic of its own; the constructor only loads the
 * markup-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using ImageManipulatorLib;
using System.Drawing.Imaging;

namespace PDRSplitterUIProject
{
	public partial class ManualProcessControl : UserControl
	{
		/// <summary>
		/// Named elements from the markup exist only after InitializeComponent returns.
		/// </summary>
		public ManualProcessControl()
		{
			// Required to initialize variables
			InitializeComponent();
			
		}
	}
}
