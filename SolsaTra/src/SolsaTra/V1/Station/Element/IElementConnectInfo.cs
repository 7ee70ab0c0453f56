/*
 * Narrows connection info to one element, adding its FDT channel info and the connection info of
 * each of its sub-elements.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.ConnectableModule;
using SolsaTra.V1.Element;

namespace SolsaTra.V1.Station.Element
{
    public interface IElementConnectInfo : IConnectInfo
    {
        IElement Element { get; }
        FdtChannelInfo FdtChannelInfo { get; }
        IList<ISubElementConnectInfo> SubElementConnectInfos { get; }
    }
}
