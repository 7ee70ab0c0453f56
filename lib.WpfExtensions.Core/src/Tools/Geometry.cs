/*
 * Scales a size down to fit within a maximum while keeping its aspect ratio; it never scales up.
 */
using System.Windows;

namespace lib.WpfExtensions.Core.Tools
{
    public static class Geometry
    {
        public static Size CalculateScaleSize(Size actualSize, Size maxSize)
        {
            if (actualSize.Width <= maxSize.Width && actualSize.Height <= maxSize.Height)
            {
                return actualSize;
            }

            double widthRatio = maxSize.Width / actualSize.Width;
            double heightRatio = maxSize.Height / actualSize.Height;
            // The smaller ratio governs: fitting 400x200 into 200x200 gives ratios 0.5 and 1, so
            // the result is 200x100.
            double ratio = System.Math.Min(widthRatio, heightRatio);
            
            return new Size(actualSize.Width * ratio, actualSize.Height * ratio);
        }
    }
}
