namespace SolsaTra.V1.ChannelParameter
{
    /// <summary>
    /// Channel parameters with a value-type of <typeparamref name="TValue"/>.
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    public interface IValueChannelParameter<TValue> : IChannelParameter, IBaseValueChannelParameter<TValue> where TValue : struct
    {
        /// <summary>
        /// Gets the default value of this parameter that the client should use if the client must
        /// access the <see cref="IBaseValueChannelParameter{TValue}.CurrentValue"/> but <see cref="IChannelParameter.Mandatory"/> is set to <b>false</b>.
        /// </summary>
        /// <value>The default value.</value>
        TValue DefaultValue { get; set; }
    }
}
