using System;
using System.Linq;
using Norvatec.SyteVo.FSModule.Common.Properties;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.Misc.Utils;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSReporting.Infrastructure;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.PlausibilityCheck;
using SolsaTra.V1_5_0.Module.Configuration;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Configuration
{
    /// <summary>
    /// The plausibility check of a gateway. Its routings are implausible if a field block byte is routed that the
    /// configured network does not use, or if the head finds a routed CPU byte it does not have.
    /// </summary>
    public abstract class GWPlausibilityCheck : IPlausibilityCheck
    {
        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        [ServiceDependency]
        public CpuToNetworkContext CpuToNetworkContext { get; set; }

        [ServiceDependency]
        public IGatewaySupportingHead Head { get; set; }

        public abstract PlausibilityResultCollection CheckPlausibility(PlausibilityOptions options);

        /// <summary>Adds the implausible routings to the chapter; true if there are any.</summary>
        protected bool CheckRoutingsForPlausibility(Chapter chapter)
        {
            FBProvider fieldBlocks = CpuToNetworkContext.FieldBlockProvider;
            var findings = new ReportTable();
            foreach (FBByteLocation fbByte in fieldBlocks.AllFieldBlockBytes.Where(b => !fieldBlocks.IsVisible(b) && CpuToNetworkContext.Router.GetRouting(b) != null))
            {
                findings.Rows.Add(new[] { StringHelper.Format(ResourceHelper.GetString("cl1RoutedByteNotUsed"), CpuToNetworkContext.OffsetProvider.GetCpuToNetworkOffset(fbByte)) });
            }
            string headFindings = Head.CheckRoutingsForPlausibility(Gateway);
            if (!string.IsNullOrEmpty(headFindings))
            {
                findings.Rows.Add(new[] { headFindings });
            }
            if (findings.Rows.Count == 0)
            {
                return false;
            }
            chapter.ContentGenerators.Add(findings);
            return true;
        }
    }

    // Import/export and change tracking of a gateway: built with the module, no job of the tree reaches them.

    public class GWImportExportModule : IImportExportModule2
    {
        public PlausibilityResultCollection ValidateImportConfig(string configuration)
        {
            throw new NotSupportedException();
        }

        public string Export()
        {
            throw new NotSupportedException();
        }

        public bool Import(string configuration, ConnectIdMappingCollection subElementIdMappings)
        {
            throw new NotSupportedException();
        }

        public ConnectIdMappingCollection GetPIBitIDMappings()
        {
            throw new NotSupportedException();
        }
    }

    public class GWConfigurationChangeTracking
    {
    }
}
