/*
 * Exposes a module's function block descriptions as a sequence, with a FunctionBlocksChanged
 * event.
 */
using System.Collections.Generic;
using SolsaTra.V1_5_0.FunctionBlocks;

namespace SolsaTra.V1_5_0.Module.FunctionBlocks
{
    public interface IModuleWithFBs
    {
        IEnumerable<IFBDescription> FunctionBlocks { get; }

        event System.EventHandler FunctionBlocksChanged;
    }
}
