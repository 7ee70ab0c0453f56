/*
 * Adds a save-time plausibility check that takes PlausibilityOptions and returns a
 * PlausibilityResultCollection.
 */
using SolsaTra.V1.PlausibilityCheck;
using SolsaTra.V1_3_2.PlausibilityCheck;

namespace SolsaTra.V1_6_1.PlausibilityCheck
{
    public interface IPlausibilityCheck3 : IPlausibilityCheck2
    {
        PlausibilityResultCollection CheckPlausibilityForSave(PlausibilityOptions options);
    }
}
