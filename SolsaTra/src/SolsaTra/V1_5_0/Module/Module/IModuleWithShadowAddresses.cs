/*
 * A module that also carries BOM info, where the module address and the list of shadow addresses
 * are set together in a single call.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1_5_0.Module.Module
{
    public interface IModuleWithShadowAddresses : IModule, IObjectWithBomInfo
    {
        void SetModuleAddresses(byte moduleAddress, IList<byte> shadowAddresses);
    }
}
