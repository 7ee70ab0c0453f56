/*
 * Lets a module return extra IBomInfo entries through GetAdditionalBomInfos.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;

namespace SolsaTra.V1_6_1.Module.Bom
{
    public interface IModuleWithAdditionalBomEntries
    {
        IEnumerable<IBomInfo> GetAdditionalBomInfos();
    }
}
