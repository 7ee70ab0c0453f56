/*
 * CPU-side FlexiLoop contract that reports whether FlexiLoop is supported and is told which module
 * and which connections are involved when a FlexiLoop element is connected.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1_6_1.Module.FlexiLoop
{
    public interface IFlexiLoopCpu
    {
        bool SupportsFlexiLoop { get; }

        /// <summary>
        /// Connections arrive as one enumerable, so a single call covers every connection of the
        /// module.
        /// </summary>
        void OnFlexiLoopElementConnected(IModule module, IEnumerable<FlexiLoopConnection> connections);

        [System.Obsolete("This function shouldn't be used anymore. Instead, FlexiLoop double click must be handled by the station: it calls IInternalFlexiLoopCpu.OnFlexiLoopStringDoubleClicked().")]
        void OnFlexiLoopStringDoubleClicked(byte loopIndex);
    }
}
