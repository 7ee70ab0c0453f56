using System.Collections.Generic;
using SolsaTra.V1.Station.Cml;

namespace SolsaTra.V1_5_0.Station.Cml
{
    public interface IStationCml2 : IStationCml
    {
        /// <summary>
        /// Gets the addresses of a module. (The first address is the "main address", all others are always higher.)
        /// </summary>
        /// <param name="module">The module.</param>
        IEnumerable<byte> GetModuleAddresses(SolsaTra.V1.Module.Module.IModule module);

        /// <summary>
        /// Gets the module with a specific address.
        /// </summary>
        /// <param name="moduleAddress">The module address.</param>
        /// <param name="alsoReturnShadowModule">Get the shadow module if <c>true</c>.</param>
        SolsaTra.V1.Module.Module.IModule GetModule(byte moduleAddress, bool alsoReturnShadowModule);
    }
}
