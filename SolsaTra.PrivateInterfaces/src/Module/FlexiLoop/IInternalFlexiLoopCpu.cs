/*
 * Extends the FlexiLoop CPU with serializing and deserializing a loop by address as a string. It
 * also imports a loop config under a new address using a connect ID mapping, and offers
 * double-click and tooltip hooks on a loop connection. Finally it lists the elements that are
 * connected to nodes.
 */
using System.Collections.Generic;
using Infragistics.Win.UltraWinToolTip;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1_6_1.Module.FlexiLoop;

namespace SolsaTra.PrivateInterfaces.Module.FlexiLoop
{
    public interface IInternalFlexiLoopCpu : IFlexiLoopCpu
    {
        string SerializeLoop(int loopAddress);

        void DeserializeLoop(int loopAddress, string loopConfig);

        void ImportLoop(int originalLoopAddress, int newLoopAddress, string loopConfig, ConnectIdMappingCollection bitIdMappings);

        void OnFlexiLoopStringDoubleClicked(FlexiLoopConnection connection, out bool handled);

        UltraToolTipInfo GetToolTipInfo(FlexiLoopConnection connection);

        IEnumerable<IElement> GetElementsThatAreConnectedToNodes();
    }
}
