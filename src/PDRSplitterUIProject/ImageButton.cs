using System.Windows.Controls;

namespace PDRSplitterUIProject
{
    /// <summary>
    /// The main window's small title bar buttons.
    /// </summary>
    public class ImageButton : Button
    {
    }
}
