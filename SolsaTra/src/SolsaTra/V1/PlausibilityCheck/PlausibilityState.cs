namespace SolsaTra.V1.PlausibilityCheck
{
    /// <summary>
    /// State of plausibility
    /// </summary>
    public enum PlausibilityState
    {
        /// <summary>
        /// Plausibility is bad
        /// </summary>
        Invalid,

        /// <summary>
        /// Module is plausible for its intended purpose
        /// but used parameters are incompatible with the station
        /// </summary>
        Incompatible,

        /// <summary>
        /// Everything is ok
        /// </summary>
        Valid
    }
}
