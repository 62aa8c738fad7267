using System.Windows.Controls;

namespace PDRSplitterUIProject
{
    /// <summary>
    /// The main window's labelled buttons.
    /// </summary>
    public class ImageTextButton : Button
    {
    }
}
