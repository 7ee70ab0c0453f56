/*
 * Reads from and writes to connectable modules, with overloads that pick the target by module,
 * connection endpoint, element or sub-element, plus one call that reads from all modules.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.ConnectableModule;

namespace SolsaTra.V1_5_0.Station.Element
{
    public interface IChannelOperations
    {
        void ReadFromAllModules();
        void ReadFromModule(IConnectableModule module);
        void ReadFromModule(ConnectionEndpoint endpoint);
        void ReadFromModule(IElement elem);
        void ReadFromModule(ISubElement subElem);
        void WriteToModule(IConnectableModule module);
        void WriteToModule(ConnectionEndpoint endpoint);
        void WriteToModule(IElement elem);
        void WriteToModule(ISubElement subElem);
    }
}
