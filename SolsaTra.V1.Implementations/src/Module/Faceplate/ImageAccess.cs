/*
 * Wraps one image, which may be null, and serializes access to it with a monitor on the
 * ImageAccess object. Each lock object enters the monitor when it is built and exits once when it
 * is released or disposed. Cloning and byte export take that lock first, and disposing the access
 * disposes the image.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Implementations.Module.Faceplate
{
    /// <summary>Owns an image and hands it out under a lock, so that it is drawn by one thread at a time.</summary>
    public sealed class ImageAccess : IImageAccess
    {
        private readonly Image _image;

        private ImageAccess(Image image)
        {
            _image = image;
        }

        /// <summary>Takes over the image (it is disposed with the access); null gives an access without image.</summary>
        public static IImageAccess Create(Image image)
        {
            return new ImageAccess(image);
        }

        public Size Size
        {
            get { return _image == null ? Size.Empty : _image.Size; }
        }

        public int Height
        {
            get { return Size.Height; }
        }

        public int Width
        {
            get { return Size.Width; }
        }

        public bool ContainsImage
        {
            get { return _image != null; }
        }

        public IImageLock AcquireLock()
        {
            return new ImageLock(this);
        }

        public Image CreateImageClone()
        {
            using (IImageLock imageLock = AcquireLock())
            {
                // The copy is made while the lock is held, so no other thread draws on the image
                // during the copy, and the copy belongs to the caller.
                return imageLock.Image == null ? null : (Image)imageLock.Image.Clone();
            }
        }

        public byte[] SaveToByteArray()
        {
            using (IImageLock imageLock = AcquireLock())
            using (MemoryStream stream = new MemoryStream())
            {
                imageLock.Image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public IImageAccess Clone()
        {
            // The new access owns an independent copy, so disposing one access leaves the other's
            // image intact.
            return new ImageAccess(CreateImageClone());
        }

        public void Dispose()
        {
            if (_image != null)
            {
                _image.Dispose();
            }
        }

        private sealed class ImageLock : IImageLock
        {
            private ImageAccess _owner;

            public ImageLock(ImageAccess owner)
            {
                _owner = owner;
                // The monitor is re-entrant, so one thread may hold several locks at once, and
                // each must be released once.
                Monitor.Enter(owner);
            }

            public Image Image
            {
                get { return _owner._image; }
            }

            public void ReleaseLock()
            {
                if (_owner != null)
                {
                    Monitor.Exit(_owner);
                    // Clearing the owner makes a second release, or a Dispose after ReleaseLock,
                    // do nothing, so the monitor is never exited twice.
                    _owner = null;
                }
            }

            public void Dispose()
            {
                ReleaseLock();
            }
        }
    }
}
