/*
 * Combines ILogicEditor with IDocumentation and maps a set of PI bit IDs to BitUsageOnPage
 * results.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Report;

namespace SolsaTra.V1_5_0.Module.Head
{
    public interface ILogicEditor2 : ILogicEditor, IDocumentation
    {
        IEnumerable<BitUsageOnPage> GetUsageOnPages(IEnumerable<int> piBitIds);
    }
}
