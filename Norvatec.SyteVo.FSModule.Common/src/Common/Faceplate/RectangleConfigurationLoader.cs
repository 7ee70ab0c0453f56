/*
 * Reads an embedded resource of named rectangles on the first UpdateFaceplateOverlays call. It
 * then copies each matching rectangle into the Bounds of a faceplate's LEDs, matched by Key. The
 * parsed table is reused for every later faceplate given to the same loader.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Norvatec.SyteVo.FSModule.Gateway.Common.Faceplate;

namespace Norvatec.SyteVo.FSModule.Common.Faceplate
{
    /// <summary>
    /// Places a faceplate's LEDs from an embedded text resource: lines "Key=x,y,width,height" (pixels on the
    /// faceplate image); empty lines and lines starting with '#' are skipped.
    /// </summary>
    public class RectangleConfigurationLoader
    {
        private readonly Assembly _assembly;
        private readonly string _resourceName;
        private Dictionary<string, Rectangle> _rectangles;

        public RectangleConfigurationLoader(Assembly assembly, string resourceName)
        {
            _assembly = assembly;
            _resourceName = resourceName;
        }

        public void UpdateFaceplateOverlays(GWFaceplateDrawable faceplate)
        {
            if (_rectangles == null)
            {
                // If Load throws, _rectangles stays null, so the next call reads the resource
                // again.
                _rectangles = Load();
            }
            foreach (LedOverlayDrawable led in faceplate.Leds)
            {
                Rectangle bounds;
                // An LED whose Key is not in the table keeps its current Bounds.
                if (_rectangles.TryGetValue(led.Key, out bounds))
                {
                    led.Bounds = bounds;
                }
            }
        }

        private Dictionary<string, Rectangle> Load()
        {
            var rectangles = new Dictionary<string, Rectangle>();
            using (var reader = new StreamReader(_assembly.GetManifestResourceStream(_resourceName)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line[0] == '#')
                    {
                        continue;
                    }
                    // For "Run=10,20,8,8", parts[0] is "Run" and the values give Rectangle(10, 20,
                    // 8, 8).
                    string[] parts = line.Split('=');
                    int[] values = parts[1].Split(',').Select(int.Parse).ToArray();
                    // Assigning by indexer means a repeated key keeps the rectangle from its last
                    // line.
                    rectangles[parts[0].Trim()] = new Rectangle(values[0], values[1], values[2], values[3]);
                }
            }
            return rectangles;
        }
    }
}
