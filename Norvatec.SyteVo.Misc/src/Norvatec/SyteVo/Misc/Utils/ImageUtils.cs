using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Norvatec.SyteVo.Misc.Utils
{
    /// <summary>
    /// Turns images into bytes (PNG) and back, e.g. for base64 image elements in XML files.
    /// </summary>
    public static class ImageUtils
    {
        public static Image LoadFromByteArray(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            using (Image image = Image.FromStream(stream))
            {
                // A copy, so that the image does not depend on the stream closed here.
                return new Bitmap(image);
            }
        }

        public static byte[] SaveToByteArray(Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
