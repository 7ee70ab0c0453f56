/*
 * A shared null-object image: it reports zero size and no image, and AcquireLock and Clone both
 * return the same instance.
 */
using System.Drawing;
using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Implementations.PI
{
    /// <summary>Image of a PI object that has none: contains no image, its lock holds null.</summary>
    internal sealed class NoImage : IImageAccess, IImageLock
    {
        public static readonly NoImage Instance = new NoImage();

        public Size Size { get { return Size.Empty; } }
        public int Height { get { return 0; } }
        public int Width { get { return 0; } }
        public bool ContainsImage { get { return false; } }
        public Image Image { get { return null; } }
        /// <summary>
        /// The lock is the object itself, and ReleaseLock and Dispose do nothing, so the singleton
        /// stays usable after either call.
        /// </summary>
        public IImageLock AcquireLock() { return this; }
        public Image CreateImageClone() { return null; }
        public byte[] SaveToByteArray() { return new byte[0]; }
        public IImageAccess Clone() { return this; }
        public void ReleaseLock() { }
        public void Dispose() { }
    }
}
