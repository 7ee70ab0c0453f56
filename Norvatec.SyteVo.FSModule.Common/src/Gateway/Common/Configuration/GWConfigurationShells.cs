using System;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSReporting.Infrastructure;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.PlausibilityCheck;
using SolsaTra.V1_5_0.Module.Configuration;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Configuration
{
    // Plausibility, import/export and change tracking of a gateway come with a later work item; built
    // with the module, they do nothing yet.

    public abstract class GWPlausibilityCheck : IPlausibilityCheck
    {
        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        public abstract PlausibilityResultCollection CheckPlausibility(PlausibilityOptions options);

        /// <summary>Adds the implausible routings to the chapter; true if there are any.</summary>
        protected bool CheckRoutingsForPlausibility(Chapter chapter)
        {
            return false;
        }
    }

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
