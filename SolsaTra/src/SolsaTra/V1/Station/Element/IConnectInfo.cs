/*
 * Describes one connectable module's connection state and per-element connection details; the
 * element and sub-element infos derive from this.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.ConnectableModule;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1.Station.Element
{
    public interface IConnectInfo
    {
        IConnectableModule Module { get; }
        IList<IElementConnectInfo> ElementConnectInfos { get; }
        bool IsConnected { get; }
    }
}
