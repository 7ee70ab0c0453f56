/*
 * Converts the gateway's register-interface blocks into module data and back. SaveConfiguration
 * packs the gateway's identity with the part 1 and part 2 device configurations and a UI byte
 * stream: first the subclass's own data, then the UI blocks. LoadConfiguration reads these parts
 * in the same order. _savedState is a snapshot of all block bytes, taken after build-up, after a
 * save and after a successful load, and IsModified compares the current bytes with it.
 */
using System.IO;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Common.Module;
using Norvatec.SyteVo.FSModule.Common.PlausibilityChecks;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using SolsaTra.V1.Implementations.Module.Online;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Versions;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Configuration
{
    /// <summary>
    /// The configuration of a gateway in the project: the device configuration (part 1 and 2 blocks) and
    /// the UI configuration (the gateway's own data, then the UI blocks). A configuration that the
    /// gateway refuses is not loaded; the refusal goes to the load context's plausibility results.
    /// </summary>
    public abstract class GWModuleConfiguration : IModuleConfiguration<IModuleData>, IBuilderAware
    {
        /// <summary>
        /// Holds the concatenated current bytes of the part 1, part 2 and UI blocks at the last
        /// snapshot. It stays null until OnBuiltUp sets it, so IsModified relies on build-up having
        /// run.
        /// </summary>
        private byte[] _savedState;

        [ServiceDependency]
        public IGatewayRIRevision1 RI { get; set; }

        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        [ServiceDependency]
        public CpuToNetworkContext CpuToNetworkContext { get; set; }

        public AssemblyFileVersion CurrentAssemblyFileVersion
        {
            // GetType() gives the concrete subclass, so this is the version of the subclass's
            // assembly, not of the assembly holding this base class.
            get { return new AssemblyFileVersion(GetType().Assembly); }
        }

        /// <summary>The blocks differ from those last saved or loaded.</summary>
        public bool IsModified
        {
            // The comparison is byte by byte. A byte changed and then changed back counts as
            // unmodified, while any change in a block's length counts as modified.
            get { return !_savedState.SequenceEqual(GetState()); }
        }

        public IModuleData SaveConfiguration()
        {
            var moduleData = new ModuleData
            {
                Classification = Gateway.Type.Classification,
                TypeCode = Gateway.Type.TypeCode,
                ToolVersion = Gateway.Type.ToolVersion,
                FirmwareVersion = Gateway.FirmwareVersion,
                ModuleAddress = Gateway.ModuleAddress,
                RIRevision = Gateway.RIRevision,
                IsDefined = true,
                Configuration = new ModuleDataConfiguration
                {
                    GatewayPart1Configuration = SaveGWPart1Configuration(),
                    GatewayPart2Configuration = SaveGWPart2Configuration(),
                    UIConfiguration = new UIConfiguration { BinaryData = SaveUIConfiguration() }
                }
            };
            // The snapshot is taken after the blocks are serialized, so IsModified is false right
            // after a save.
            _savedState = GetState();
            return moduleData;
        }

        public void LoadConfiguration(ILoadContext context, IModuleData configuration)
        {
            // The subclass data is read first because SaveUIConfiguration wrote it first.
            // Afterwards the stream position sits at the start of the UI blocks, which LoadBlocks
            // reads from there.
            using (var stream = new MemoryStream(configuration.Configuration.UIConfiguration.BinaryData))
            {
                NewerVersionLoadedPlausibility refusal = LoadGWSpecificUIConfiguration(stream);
                // On refusal nothing else is loaded: not the UI blocks, not the device blocks.
                // _savedState keeps its previous snapshot.
                if (refusal != null)
                {
                    refusal.Description = GetPlausibilityReportChapterTitle();
                    context.PlausibilityResults.Add(refusal);
                    return;
                }
                ModuleConfigurationHelper.LoadBlocks(stream, RI.UIConfigurationBlocks);
            }
            ModuleConfigurationHelper.LoadDeviceConfiguration(RI.GWPart1ConfigurationBlocks, configuration.Configuration.GatewayPart1Configuration);
            ModuleConfigurationHelper.LoadDeviceConfiguration(RI.GWPart2ConfigurationBlocks, configuration.Configuration.GatewayPart2Configuration);
            // The subclass hook runs once all three block sets hold the loaded values, and before
            // the routing batch.
            AfterLoadingConfiguration();
            // an empty batch brings the device routing (and the head's copy) up to date with the loaded routings
            CpuToNetworkContext.Batch.StartBatch();
            CpuToNetworkContext.Batch.EndBatch();
            // The snapshot comes last, so the loaded values count as unmodified, including
            // anything the batch may have written.
            _savedState = GetState();
        }

        public void OnBuiltUp(string id)
        {
            _savedState = GetState();
        }

        public void OnTearingDown()
        {
        }

        protected abstract DeviceConfiguration SaveGWPart1Configuration();

        protected abstract DeviceConfiguration SaveGWPart2Configuration();

        /// <summary>Reads what <see cref="SaveGWSpecificUIConfiguration"/> wrote; a result refuses the configuration.</summary>
        protected abstract NewerVersionLoadedPlausibility LoadGWSpecificUIConfiguration(Stream stream);

        protected abstract void SaveGWSpecificUIConfiguration(Stream stream);

        protected abstract string GetPlausibilityReportChapterTitle();

        protected virtual void AfterLoadingConfiguration()
        {
        }

        private byte[] SaveUIConfiguration()
        {
            using (var stream = new MemoryStream())
            {
                // This write order must match the read order in LoadConfiguration: subclass data
                // first, then the UI blocks.
                SaveGWSpecificUIConfiguration(stream);
                ModuleConfigurationHelper.SaveBlocks(stream, RI.UIConfigurationBlocks);
                return stream.ToArray();
            }
        }

        private byte[] GetState()
        {
            // The concatenation order is fixed as part 1, then part 2, then UI. For example,
            // blocks of 4, 2 and 10 bytes give a 16-byte state array.
            return RI.GWPart1ConfigurationBlocks.Concat(RI.GWPart2ConfigurationBlocks).Concat(RI.UIConfigurationBlocks)
                .SelectMany(b => b.CurrentBinaryData).ToArray();
        }
    }
}
