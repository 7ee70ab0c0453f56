/*
 * Holds a module's stored configuration as settable properties; the class is marked Serializable
 * so it can be saved with the project data, which needs every property's type to be serializable
 * as well.
 */
using System;
using TypeCode = SolsaTra.V1.Module.ModuleType.TypeCode;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Versions;

namespace SolsaTra.V1.Implementations.Module.Online
{
    /// <summary>The stored configuration of a module, kept with the station's project data.</summary>
    [Serializable]
    public class ModuleData : IModuleData
    {
        public ModuleClassification Classification { get; set; }
        public ModuleDataConfiguration Configuration { get; set; }
        public bool IsDefined { get; set; }
        public FirmwareVersion FirmwareVersion { get; set; }
        public byte ModuleAddress { get; set; }
        public RIRevision RIRevision { get; set; }
        public ToolVersion ToolVersion { get; set; }
        /// <summary>
        /// TypeCode resolves to the module-type TypeCode of the alias above rather than
        /// System.TypeCode, because an alias is looked up before types from imported namespaces.
        /// </summary>
        public TypeCode TypeCode { get; set; }
    }
}
