/*
 * Extends the fast-shut-off manager with reading all FsoConfig entries as a sequence.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.FastShutOff;

namespace SolsaTra.PrivateInterfaces.Module.FastShutOff
{
    public interface IFastShutOffManager2 : IFastShutOffManager
    {
        IEnumerable<FsoConfig> ReadAllFsoConfigs();
    }
}
