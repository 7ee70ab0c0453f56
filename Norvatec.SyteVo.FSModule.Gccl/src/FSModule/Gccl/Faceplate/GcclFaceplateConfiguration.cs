/*
 * Applies layout and LED images to a faceplate according to its type. A compact faceplate gets the
 * rectangles from the compact embedded resource, and any other type gets the expanded one. Every
 * LED then receives green, orange and red images sized to match. Both rectangle loaders are
 * static, so each is created once and shared by all faceplates.
 */
using System.Drawing;
using System.Reflection;
using SolsaTra.V1.Module.Faceplate;
using Norvatec.SyteVo.FSModule.Common.Faceplate;
using Norvatec.SyteVo.FSModule.Gccl.Faceplate;
using Norvatec.SyteVo.FSModule.Gccl.Properties;

namespace Norvatec.SyteVo.FSModule.Gccl.Faceplate
{
    internal static class GcclFaceplateConfiguration
    {
        private static readonly RectangleConfigurationLoader CompactEndpointRectangles = new RectangleConfigurationLoader(
            Assembly.GetExecutingAssembly(),
            "Norvatec.SyteVo.FSModule.Gccl.Faceplate.GcclCompactFaceplateConfiguration.txt");

        private static readonly RectangleConfigurationLoader ExpandedEndpointRectangles = new RectangleConfigurationLoader(
            Assembly.GetExecutingAssembly(),
            "Norvatec.SyteVo.FSModule.Gccl.Faceplate.GcclExpandedFaceplateConfiguration.txt");


        static public void ConfigureFaceplate(GcclFaceplateDrawable faceplate)
        {
            // A null faceplate is ignored, and nothing is changed.
            if (faceplate == null)
                return;

            // Only CompactFaceplate picks the compact layout; every other FaceplateType value
            // falls to the expanded one.
            if (faceplate.FaceplateType == FaceplateType.CompactFaceplate)
                CompactEndpointRectangles.UpdateFaceplateOverlays(faceplate);
            else
                ExpandedEndpointRectangles.UpdateFaceplateOverlays(faceplate);

            // The LED images are set after the overlays, using the same compact-or-expanded
            // decision.
            UpdateLedImages(faceplate);
        }

        private static void UpdateLedImages(GcclFaceplateDrawable faceplate)
        {
            var isCompactType = faceplate.FaceplateType == FaceplateType.CompactFaceplate;

            // The images come from faceplate.Images, which the drawable creates in its
            // InitializeComponent.
            foreach (var led in faceplate.Leds)
            {
                led.OnLed = (Image) (isCompactType ? faceplate.Images.CachedLedCompactGreen : faceplate.Images.CachedLedExpandedGreen);
                led.WarningLed = (Image) (isCompactType ? faceplate.Images.CachedLedCompactOrange : faceplate.Images.CachedLedExpandedOrange);
                led.ErrorLed = (Image) (isCompactType ? faceplate.Images.CachedLedCompactRed : faceplate.Images.CachedLedExpandedRed);
            }
        }
    }
}
