/*
 * Exposes a sequence of GPProItem values through one read-only property.
 */
using System.Collections.Generic;

namespace SolsaTra.V1_3_2.GPPro
{
    public interface IGPProItemProvider
    {
        IEnumerable<GPProItem> Items { get; }
    }
}
