/*
 * Declares running plausibility checks for verification with the given options, returning a result
 * collection.
 */
using SolsaTra.V1.PlausibilityCheck;

namespace SolsaTra.PrivateInterfaces.Station
{
    public interface IStationPlausibilityCheck
    {
        PlausibilityResultCollection CheckPlausibilitiesForVerify(PlausibilityOptions options);
    }
}
