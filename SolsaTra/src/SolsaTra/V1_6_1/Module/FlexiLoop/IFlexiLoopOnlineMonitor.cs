/*
 * Receives FlexiLoopOnlineMonitorState values as one enumerable in a single call.
 */
using System.Collections.Generic;

namespace SolsaTra.V1_6_1.Module.FlexiLoop
{
    public interface IFlexiLoopOnlineMonitor
    {
        void SetOnlineMonitorStates(IEnumerable<FlexiLoopOnlineMonitorState> states);
    }
}
