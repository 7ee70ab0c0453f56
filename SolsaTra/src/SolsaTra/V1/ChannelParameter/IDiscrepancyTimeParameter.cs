namespace SolsaTra.V1.ChannelParameter
{
    /// <summary>
    /// Use this interface to define the min and max value of the discrepancy time.
    /// </summary>
    public interface IDiscrepancyTimeParameter : IMinMaxChannelParameter<int>, IErroneousChannelParameter
    {
        /// <summary>
        /// Allows you to set a provider that dynamically determines the min-value for the <see cref="IMinMaxChannelParameter{TValue}.MinValue"/> property.
        /// 
        /// If none is set, the <see cref="IMinMaxChannelParameter{TValue}.MinValue"/> property may return statically determined min value.
        /// </summary>
        /// <param name="provider"></param>
        void SetMinValueProvider(IDiscrepancyTimeMinValueProvider provider);
    }
}
