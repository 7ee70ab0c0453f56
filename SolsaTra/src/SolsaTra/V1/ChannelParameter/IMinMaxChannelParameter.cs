namespace SolsaTra.V1.ChannelParameter
{
    /// <summary>
    /// Clients must check CurrentValue against MinValue, MaxValue and a non-null Interval before
    /// setting it. When Mandatory is false, -1 may stand for an unset value, so range checks must
    /// allow it even if it lies below MinValue.
    /// </summary>
    public interface IMinMaxChannelParameter<TValue> : IValueChannelParameter<TValue> where TValue : struct
    {
        /// <summary>
        /// Gets the interval in which the respective parameter may be changed.
        /// 
        /// Values of <see cref="IBaseValueChannelParameter{TValue}.CurrentValue"/> that do not match this interval 
        /// must not be set by the client.
        /// </summary>
        /// <value>The interval.</value>
        TValue? Interval { get; set; }

        /// <summary>
        /// Gets the maximum value of this parameter.
        /// 
        /// Clients must not set a value of <see cref="IBaseValueChannelParameter{TValue}.CurrentValue"/> wich is
        /// greater than this value.
        /// </summary>
        /// <value>The maximum value.</value>
        TValue MaxValue { get; set; }

        /// <summary>
        /// Gets the minimum value of this parameter.
        /// 
        /// Clients must not set a value of <see cref="IBaseValueChannelParameter{TValue}.CurrentValue"/> which is
        /// smaller than this value.
        /// </summary>
        /// <value>The minumum value.</value>
        /// <remarks>This respects another parameter of <see cref="IChannelParameter" /> interface: Mandatory.
        /// If <see cref="IChannelParameter.Mandatory" /> is false, this method should support a value "-1" to indicate that the parameter is not set
        /// or used for this configuration a value.</remarks>
        TValue MinValue { get; set; }
    }
}
