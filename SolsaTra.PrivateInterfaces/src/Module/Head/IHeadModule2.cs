/*
 * Extends the head module with setting an application name and with asking whether bits from a
 * module and source type are supported in logic.
 */
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.PI;

namespace SolsaTra.PrivateInterfaces.Module.Head
{
    public interface IHeadModule2 : IHeadModule
    {
        void SetApplicationName(string applicationName);

        bool SupportsBitsInLogic(IModule originatingModule, SourceType sourceType);
    }
}
