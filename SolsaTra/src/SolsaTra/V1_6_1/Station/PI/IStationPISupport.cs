/*
 * Asks the station whether bits from a module and SourceType are supported in logic.
 */
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.PI;

namespace SolsaTra.V1_6_1.Station.PI
{
    public interface IStationPISupport
    {
        bool SupportsBitsInLogic(IModule originatingModule, SourceType sourceType);
    }
}
