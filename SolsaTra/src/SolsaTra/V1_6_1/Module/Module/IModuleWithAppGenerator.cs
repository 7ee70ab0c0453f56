/*
 * For a given SourceType, returns the process image bits that are used, or not used, in the app
 * generator.
 */
using System.Collections.Generic;
using SolsaTra.V1.PI;

namespace SolsaTra.V1_6_1.Module.Module
{
    public interface IModuleWithAppGenerator
    {
        IEnumerable<IProcessImageBit> GetBitsThatAreUsedInAppGenerator(SourceType sourceType);
        IEnumerable<IProcessImageBit> GetBitsThatAreNotUsedInAppGenerator(SourceType sourceType);
    }
}
