using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace PDRSplitterUIProject
{
	public partial class ToolBoxPanel2 : UserControl
	{
		/// <summary>
		/// Must match x:Class in ToolBoxPanel2.xaml.
		/// </summary>
		public ToolBoxPanel2()
		{
			// Required to initialize variables
			InitializeComponent();
		   
			
		}
		
	   
	}
}
