/*
 * Holds one pixel's position and colour as a mutable pair; nothing in this class checks or links
 * the two values.
 */
using System.Drawing;

namespace ImageManipulatorLib
{
    public class RGBPixelData
    {
        private Point pixelPosition;
        private Color pixelColor;

        public Point PixelPosition
        {
            get { return pixelPosition; }
            set { pixelPosition = value; }
        }
        public Color PixelColor
        {
            get { return pixelColor; }
            set { pixelColor = value; }
        }
    }
}
