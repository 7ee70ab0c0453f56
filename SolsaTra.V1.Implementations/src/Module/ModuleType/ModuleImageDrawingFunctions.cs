using System.Drawing;

namespace SolsaTra.V1.Implementations.Module.ModuleType
{
    /// <summary>Draws on module images.</summary>
    public static class ModuleImageDrawingFunctions
    {
        /// <summary>A copy of the module image with the text centred at its top, black when active, else grey.</summary>
        public static Image WriteModuleImageText(Image image, string text, bool active)
        {
            Bitmap result = new Bitmap(image);
            using (Graphics graphics = Graphics.FromImage(result))
            using (Font font = new Font(FontFamily.GenericSansSerif, 7f, FontStyle.Bold))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center })
            {
                graphics.DrawString(text, font, active ? Brushes.Black : Brushes.Gray,
                    new RectangleF(0, 2, result.Width, result.Height - 2), format);
            }
            return result;
        }
    }
}
