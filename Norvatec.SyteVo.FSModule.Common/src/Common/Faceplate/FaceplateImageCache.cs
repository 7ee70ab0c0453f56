/*
 * Keeps one image for each pair of faceplate type and online flag, and calls the supplied factory
 * only on the first request for a pair.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SolsaTra.V1.Module.Faceplate;

namespace Norvatec.SyteVo.FSModule.Common.Faceplate
{
    /// <summary>Faceplate images by faceplate type and online state, each made once.</summary>
    public class FaceplateImageCache
    {
        /// <summary>
        /// The KeyValuePair key compares both parts, so (type, true) and (type, false) are cached
        /// separately.
        /// </summary>
        private readonly Dictionary<KeyValuePair<FaceplateType, bool>, Image> _images = new Dictionary<KeyValuePair<FaceplateType, bool>, Image>();

        public Image Get(FaceplateType faceplateType, bool isOnline, Func<FaceplateType, bool, Image> createImage)
        {
            var key = new KeyValuePair<FaceplateType, bool>(faceplateType, isOnline);
            Image image;
            if (!_images.TryGetValue(key, out image))
            {
                // The result is stored even if it is null, so the factory is not called again for
                // that key.
                image = createImage(faceplateType, isOnline);
                _images.Add(key, image);
            }
            return image;
        }
    }
}
