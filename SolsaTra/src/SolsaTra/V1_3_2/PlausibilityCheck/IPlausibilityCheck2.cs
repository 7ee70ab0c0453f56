using SolsaTra.V1.PlausibilityCheck;

namespace SolsaTra.V1_3_2.PlausibilityCheck
{
    public interface IPlausibilityCheck2 : IPlausibilityCheck
    {
        /// <summary>
        /// Checks the plausibility for a verify.
        /// </summary>
        PlausibilityResultCollection CheckPlausibilityForVerify(PlausibilityOptions options);

        /// <summary>
        /// Checks the plausibility for reports.
        /// </summary>
        PlausibilityResultCollection CheckPlausibilityForReport(PlausibilityOptions options);
    }
}
