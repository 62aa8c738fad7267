// Stand-in for the GhostscriptSharp library: it hands the work to the gs command of Debian's
// ghostscript package (on Windows, gs on PATH). These are the settings GhostscriptWrapper turns
// into gs arguments.
using System.Drawing;

namespace GhostscriptSharp.Settings
{
    public class GhostscriptSettings
    {
        public GhostscriptDevices Device { get; set; }
        public Size Resolution { get; set; }
        public GhostscriptPages Page { get; set; }
        public GhostscriptPageSize Size { get; set; }
    }

    /// <summary>
    /// The names are gs device names.
    /// </summary>
    public enum GhostscriptDevices
    {
        jpeg,
        png16m
    }

    public class GhostscriptPages
    {
        public bool AllPages { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
    }

    public class GhostscriptPageSize
    {
        public Size Manual { get; set; }
    }
}
