/*
 * Supplies the revision-1 register interface as a new concrete instance on each call.
 */
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;

namespace Norvatec.SyteVo.FSModule.Gccl.RI
{
    class GCC1ModuleRIFactory
    {      
        public static IGcclModuleRIRevision1 CreateRIRevision1()
        {
            // Nothing is cached, so separate callers never share one interface object.
            return new ExtendedFX0GCC1RegisterInterface_V0_01();
        }
    }
}
