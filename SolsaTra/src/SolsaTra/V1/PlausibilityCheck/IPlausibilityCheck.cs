namespace SolsaTra.V1.PlausibilityCheck
{
    /// <summary>
    /// Interface that shall be implemented by all modules, that need
    /// plausibility checks.
    /// </summary>
    public interface IPlausibilityCheck
    {
        /// <summary>
        /// Execute the check and get results
        /// </summary>
        /// <param name="options">Options to consider for plausibility</param>
        /// <returns></returns>
        PlausibilityResultCollection CheckPlausibility(PlausibilityOptions options);
    }
}
