// Stand-in for the GhostscriptSharp library: it hands the work to the gs command of Debian's
// ghostscript package (on Windows, gs on PATH).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using GhostscriptSharp.Settings;

namespace GhostscriptSharp
{
    public class GhostscriptWrapper
    {
        /// <summary>
        /// Renders each page of the range to a JPEG; gs replaces %d in outputPath with the number
        /// of the image it writes, starting at 1.
        /// </summary>
        public static void GeneratePageThumbs(string inputPath, string outputPath, int firstPage, int lastPage, int dpiX, int dpiY)
        {
            GhostscriptSettings settings = new GhostscriptSettings();
            settings.Device = GhostscriptDevices.jpeg;
            settings.Resolution = new Size(dpiX, dpiY);
            settings.Page = new GhostscriptPages() { AllPages = false, Start = firstPage, End = lastPage };
            GenerateOutput(inputPath, outputPath, settings);
        }

        /// <summary>
        /// Renders one page, counted from 1, to a JPEG.
        /// </summary>
        public static void GeneratePageThumb(string inputPath, string outputPath, int page, int dpiX, int dpiY)
        {
            GeneratePageThumbs(inputPath, outputPath, page, page, dpiX, dpiY);
        }

        /// <summary>
        /// Runs gs with the settings and waits for it; a non-zero exit throws with what gs printed.
        /// </summary>
        public static void GenerateOutput(string inputPath, string outputPath, GhostscriptSettings settings)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("gs");
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.ArgumentList.Add("-dSAFER");
            startInfo.ArgumentList.Add("-dBATCH");
            startInfo.ArgumentList.Add("-dNOPAUSE");
            startInfo.ArgumentList.Add("-sDEVICE=" + settings.Device);
            startInfo.ArgumentList.Add(String.Format("-r{0}x{1}", settings.Resolution.Width, settings.Resolution.Height));
            if (settings.Page != null && !settings.Page.AllPages)
            {
                startInfo.ArgumentList.Add("-dFirstPage=" + settings.Page.Start);
                startInfo.ArgumentList.Add("-dLastPage=" + settings.Page.End);
            }
            // A manual size is the output size in pixels; the page is scaled to fit it.
            if (settings.Size != null && !settings.Size.Manual.IsEmpty)
            {
                startInfo.ArgumentList.Add(String.Format("-g{0}x{1}", settings.Size.Manual.Width, settings.Size.Manual.Height));
                startInfo.ArgumentList.Add("-dPDFFitPage");
            }
            startInfo.ArgumentList.Add("-sOutputFile=" + outputPath);
            startInfo.ArgumentList.Add(inputPath);

            using (Process gs = Process.Start(startInfo))
            {
                // Both streams are read while gs runs, so neither can fill up and block it.
                Task<string> output = gs.StandardOutput.ReadToEndAsync();
                string error = gs.StandardError.ReadToEnd();
                gs.WaitForExit();
                if (gs.ExitCode != 0)
                    throw new ApplicationException(output.Result + error);
            }
        }
    }
}
