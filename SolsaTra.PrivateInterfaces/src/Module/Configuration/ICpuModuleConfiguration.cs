/*
 * Extends module configuration for head configuration data with a second load that also takes a
 * stream. Saving is split into PrepareSaveConfiguration, which returns the data, and
 * SaveConfiguration2, which writes to a stream.
 */
using System.IO;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.Head;

namespace SolsaTra.PrivateInterfaces.Module.Configuration
{
    public interface ICpuModuleConfiguration : IModuleConfiguration<HeadModuleConfigurationData>
    {
        void LoadConfiguration2(ILoadContext context, HeadModuleConfigurationData configuration, Stream stream);

        HeadModuleConfigurationData PrepareSaveConfiguration();

        void SaveConfiguration2(Stream stream);
    }
}
