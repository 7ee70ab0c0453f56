/*
 * Describes the GCCL module type as a single shared instance. The constructor fixes its one
 * revision, error-code format, classification and type code fields, and tries to load the type key
 * version with a fallback. It then builds the localizable BOM and the UI info, whose normal and
 * disabled images get the module title drawn onto them.
 */
using SolsaTra.V1.Implementations.Element;
using SolsaTra.V1.Implementations.Module.Faceplate;
using SolsaTra.V1.Implementations.Module.ModuleType;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;
using Norvatec.SyteVo.FSModule.Common.ModuleType;
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.Misc.Utils;
using System.Drawing;
using System.Reflection;

namespace Norvatec.SyteVo.FSModule.Gccl.ModuleType
{
    internal sealed class GcclModuleType : DiagnosticsModuleType
    {
        /// <summary>
        /// The only revision passed to the base type, with firmware V 1.0.0; it must stay declared
        /// above Instance because static initializers run in textual order.
        /// </summary>
        private static readonly ModuleRevision Revision1 = new ModuleRevision( 1, new FirmwareVersion( 'V', 1, 0, 0 ) );

        /// <summary>
        /// Private, so Instance is the only object. The base gets a format string for error codes
        /// with four uppercase hex digits; code 26 becomes "cf0GcclErrCode_0x001A".
        /// </summary>
        private GcclModuleType()
            : base( ResourceHelper.ResourcePackage, "cf0GcclErrCode_0x{0:X4}", new[] { Revision1 } )
        {
            this.Classification = ModuleClassification.Extension;
            this.TypeCode.Connectivity = SolsaTra.V1.Module.Atab.ConnectivityValue._2N;
            this.TypeCode.ModuleId = 0x0C;
            this.TypeCode.SafetyCategory = SolsaTra.V1.Module.Atab.SafetyCategoryValue.Diagnostics;
            this.TypeCode.ModuleType = SolsaTra.V1.Module.Atab.ModuleTypeValue.GCC;
            this.ToolVersion = new ToolVersion( Assembly.GetExecutingAssembly() );

            // Any failure while reading the type key version falls back to Version00, so the
            // static Instance initializer never throws from here.
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                this.TypeCode.Version = ModuleTypeXmlLoader.GetTypeKeyVersion( assembly, SolsaTra.V1.Module.Atab.ModuleTypeValue.GCC );
            }
            catch
            {
                this.TypeCode.Version = SolsaTra.V1.Module.Atab.VersionValue.Version00;
            }

            // Piece count 1; the backplane module combines this BOM with the variant info.
            this.BomInfo = new LocalizableBomInfo
            {
                DescriptionResourceId = ResourceHelper.ResourceIds.cl0GcclbomInfoDescription,
                ManufacturerResourceId = ResourceHelper.ResourceIds.cl0GcclbomInfoManufacturer,
                PartNumberResourceId = ResourceHelper.ResourceIds.cl0GcclbomInfoPartNumber,
                PieceCount = 1,
                ResourcePackage = ResourceHelper.ResourcePackage
            };

            ModuleUIInfo uiInfo = new ModuleUIInfo
            {
                Description = ResourceHelper.GetLocalizable( ResourceHelper.ResourceIds.cl0GcclUIInfoDescription ),
                Title = ResourceHelper.GetLocalizable( ResourceHelper.ResourceIds.cl0GcclUIInfoTitle ),
                DragImage = ImageAccess.Create( ImageResourceHelper.GCCL_DragDrop ),
                PIImage = ImageAccess.Create( ImageResourceHelper.GethProcessImage ),
                PmlViewerImage = ImageAccess.Create( ImageResourceHelper.GCCL_PMLViewer ),
                TypeCode = ResourceHelper.cl0GcclTypeCode
            };

            // The using block disposes the loaded resource image after the title text is drawn;
            // true marks the active image and false the inactive one below.
            using ( Image activeImage = ImageResourceHelper.GCCL_aktiv )
            {
                uiInfo.NormalImage = ImageAccess.Create(
                    ModuleImageDrawingFunctions.WriteModuleImageText(
                        activeImage, ( string )uiInfo.Title, true ) );
            }

            using ( Image inactiveImage = ImageResourceHelper.GCCL_inaktiv )
            {
                uiInfo.DisabledImage = ImageAccess.Create(
                    ModuleImageDrawingFunctions.WriteModuleImageText(
                        inactiveImage, ( string )uiInfo.Title, false ) );
            }

            uiInfo.SortValue = 400;
            this.UIInfo = uiInfo;
        }

        /// <summary>
        /// Created after Revision1 is set, since static field initializers run in declaration
        /// order.
        /// </summary>
        public static readonly GcclModuleType Instance = new GcclModuleType();
    }
}
