/*
 * Extends IFastShutOffSupportingModule with a read-only sequence of FsoOutputBypassMode values.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.FastShutOff;

namespace SolsaTra.V1_3_2.Module.FastShutOff
{
    public interface IFastShutOffSupportingModule2 : IFastShutOffSupportingModule
    {
        IEnumerable<FsoOutputBypassMode> OutputBypassModes { get; }
    }
}
