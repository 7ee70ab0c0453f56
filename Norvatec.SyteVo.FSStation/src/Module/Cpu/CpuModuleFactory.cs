/*
 * Supplies the single CPU module type to the module manager, both as a plain type list and as an
 * FDT module type for a fixed list of SolsaTra versions. The FDT type is offered only when the
 * type's catalogue entry is present and supported. It creates CpuModule instances either for a
 * given revision or from scanned register blocks; in the scan case the firmware version picks the
 * revision.
 */
using System.Collections.Generic;
using FSModuleManager;
using Norvatec.SyteVo.FSStation.Station.Online;
using SolsaTra;
using SolsaTra.PrivateInterfaces.Module.Factory;
using SolsaTra.V1.Implementations.ModuleManager;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;

namespace Norvatec.SyteVo.FSStation.Module.Cpu
{
    /// <summary>Offers the head (CPU) module type to the module manager and creates CPU modules for the station.</summary>
    public sealed class CpuModuleFactory : IFdtModuleTypeProvider, ICpuModuleFactory
    {
        public IEnumerable<IModuleType> ModuleTypes
        {
            // A new one-element array on each call, always holding the shared CpuModuleType
            // instance.
            get { return new IModuleType[] { CpuModuleType.Instance }; }
        }

        public string Title
        {
            get { return CpuModuleType.Instance.FdtCatalogInfo.FdtName; }
        }

        public string Version
        {
            get { return CpuModuleType.Instance.FdtCatalogInfo.Version; }
        }

        public IModule CreateModule(IModuleType type, ModuleRevision revision)
        {
            return new CpuModule(type, revision);
        }

        /// <summary>A CPU with the firmware (block 22) and hardware release (block 12) of the scanned blocks.</summary>
        public IModule CreateModuleForScan(IModuleType type, IDictionary<int, byte[]> scannedBlockContents)
        {
            // Wraps the scanned block contents, keyed by block number, to read the version fields
            // from them.
            var blocks = new CpuRegisterInterface(scannedBlockContents);
            // The firmware version is read only when the software-release block was scanned;
            // otherwise it is null.
            FirmwareVersion firmwareVersion = scannedBlockContents.ContainsKey(blocks.SwRelease.BlockNr) ? blocks.FirmwareVersion : null;
            // Without firmware the highest revision is used (called with false); with firmware,
            // the revision matching it. HardwareVersion is set from the blocks in both cases.
            return new CpuModule(type, firmwareVersion == null ? type.GetHighestRevision(false) : type.GetRevision(firmwareVersion))
            {
                FirmwareVersion = firmwareVersion,
                HardwareVersion = blocks.HardwareVersion
            };
        }

        IEnumerable<IFdtModuleType> IFdtModuleTypeProvider.ModuleTypes
        {
            get
            {
                // An iterator, checked on each enumeration: with no catalogue entry, or one that
                // is not supported, it yields nothing.
                if (CpuModuleType.Instance.FdtCatalogInfo != null && CpuModuleType.Instance.FdtCatalogInfo.IsSupported)
                {
                    yield return new FdtModuleType(CpuModuleType.Instance, new[]
                    {
                        SolsaTraVersions.V1, SolsaTraVersions.V1_3_2, SolsaTraVersions.V1_4_0, SolsaTraVersions.V1_4_1,
                        SolsaTraVersions.V1_5_0, SolsaTraVersions.V1_6_0, SolsaTraVersions.V1_6_1, SolsaTraVersions.V1_6_2,
                        SolsaTraVersions.V1_6_3
                    });
                }
            }
        }
    }
}
