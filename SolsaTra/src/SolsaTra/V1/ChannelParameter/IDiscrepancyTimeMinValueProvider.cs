namespace SolsaTra.V1.ChannelParameter
{
    /// <summary>
    /// Use this interface to dynamically determine the minumum discrepancy time that's allowed
    /// </summary>
    public interface IDiscrepancyTimeMinValueProvider
    {
        /// <summary>
        /// Gets the dynamic min value for the <see cref="IMinMaxChannelParameter{TValue}.MinValue"/> property.
        /// </summary>
        /// <param name="discrepancyTimeParameter">The parameter we need to calculate the dynamic value for.</param>
        int? GetMinimumAllowedValue(IDiscrepancyTimeParameter discrepancyTimeParameter);
    }
}
